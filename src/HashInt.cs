namespace RalriBex
{
	/// <summary>
	/// An int value of the battle counters; converts to and from int.
	/// </summary>
	public struct HashInt
	{
		int mValue;

		public HashInt(int value)
		{
			mValue = value;
		}

		public static implicit operator int(HashInt h)
		{
			return h.mValue;
		}

		public static implicit operator HashInt(int value)
		{
			return new HashInt(value);
		}

		public override string ToString()
		{
			return mValue.ToString();
		}
	}
}
