using System.Collections.Generic;

// The table Data_MonGroup (Resources/CSV/Data_MonGroup.csv).
public class Data_MonGroupList : TableList<int, Data_MonGroupRow>
{
	// The monsters of a group.
	public List<Data_MonGroupRow> GetListForGroup(int group)
	{
		return FindAll(row => row.m_Group == group);
	}
}
