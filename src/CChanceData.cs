using System.Collections.Generic;

/// <summary>
/// Weighted random choice: each entry is drawn with the chance of its weight over the sum of weights.
/// </summary>
public class CChanceData<T>
{
	List<T> mData = new List<T>();
	List<int> mChance = new List<int>();
	int mTotal = 0;

	public int _Count { get { return mData.Count; } }

	public void AddData(T data, int chance)
	{
		mData.Add(data);
		mChance.Add(chance);
		mTotal += chance;
	}

	public T GetRandom()
	{
		int r = UnityEngine.Random.Range(0, mTotal);
		for (int i = 0; i < mData.Count; ++i)
		{
			if (r < mChance[i])
				return mData[i];
			r -= mChance[i];
		}
		return default(T);
	}
}
