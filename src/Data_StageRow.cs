// A spawn of a stage's waves (m_StageIndex): when it starts (TIME after m_StartTriggerValue seconds, EMPTY,
// LOOP_BOSS every m_StartTriggerValue seconds while a boss lives), the monster group, where and at which level.
public class Data_StageRow
{
	public int m_UniqueIndex;
	public int m_StageIndex;
	public int m_Wave;
	public int m_Step;
	public string m_StartTrigger;
	public string m_StartTriggerValue;
	public string m_EndTrigger;
	public string m_SpawnAreaName;
	public int m_MonGroup;
	public int m_MinLevel;
	public int m_MaxLevel;
	public int m_LevelAngry;
}
