using System.Collections.Generic;

// Orders a shop's items from the dearest to the cheapest in coins.
public class DataItemComparer : IComparer<DataItem>
{
	public int Compare(DataItem a, DataItem b)
	{
		return b.coinPrice.CompareTo(a.coinPrice);
	}
}
