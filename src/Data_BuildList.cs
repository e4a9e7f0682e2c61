/*
 * Finds a building's row by its type and level.
 */
using System.Collections.Generic;

// The table Data_Build (Resources/CSV/Data_Build.csv).
public class Data_BuildList : TableList<int, Data_BuildRow>
{
	public Data_BuildRow GetRow(eBUILD_TYPE type, int level)
	{
		// Takes the first match in FindAll's order; null when nothing matches.
		List<Data_BuildRow> rows = FindAll(row => row.BuildType() == type && row.m_Level == level);
		return rows.Count > 0 ? rows[0] : null;
	}
}
