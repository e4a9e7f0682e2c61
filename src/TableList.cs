using System;
using System.Collections.Generic;

// A data table whose rows are kept by the value of their first column.
public class TableList<TKey, TRow> : BaseTableList where TRow : new()
{
	public Dictionary<TKey, TRow> m_Data = new Dictionary<TKey, TRow>();

	public override void SetRow(string line)
	{
		TRow row = ParseRow<TRow>(line);
		m_Data[(TKey)Columns(typeof(TRow))[0].GetValue(row)] = row;
	}

	// The row of that key, or null.
	public TRow GetRow(TKey key)
	{
		TRow row;
		m_Data.TryGetValue(key, out row);
		return row;
	}

	// The rows that match, in the order of the file.
	protected List<TRow> FindAll(Predicate<TRow> match)
	{
		return new List<TRow>(m_Data.Values).FindAll(match);
	}
}
