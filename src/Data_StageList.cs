using System.Collections.Generic;

// The table Data_Stage (Resources/CSV/Data_Stage.csv).
public class Data_StageList : TableList<int, Data_StageRow>
{
	// The spawns of a stage's waves.
	public List<Data_StageRow> GetListForStage(int stageIndex)
	{
		return FindAll(row => row.m_StageIndex == stageIndex);
	}
}
