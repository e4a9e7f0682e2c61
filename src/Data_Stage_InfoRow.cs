// A stage: its group and difficulty order, mode, map scene, cost, unlock, limits and rewards.
public class Data_Stage_InfoRow
{
	public int m_UniqueIndex;
	public int m_StageGroup;
	public int m_StageIndex;
	public int m_GameMode;
	public string m_SceneName;
	public string m_BGM;
	public int m_Energy;
	public int m_Unlock;
	public int m_Recommend;
	public int m_LimitTime;
	public int m_MaxLevel;
	public int m_DropItem;
	public int m_DropItemMax;
	public int m_ClearExp;
	public int m_WaveExp;

	public eGAME_MODE GameMode()
	{
		return (eGAME_MODE)m_GameMode;
	}
}
