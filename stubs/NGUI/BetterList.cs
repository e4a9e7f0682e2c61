// Stand-in for NGUI: BetterList<T>, the list that widget geometry is filled into (only what the game calls).
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 32 : size * 2);
		buffer[size++] = item;
	}
}
