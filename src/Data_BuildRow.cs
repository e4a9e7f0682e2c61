// A building at one level: what it costs (eITEM_INDEX and count), the battle waves it takes to build,
// and what it gives every m_RewardWave waves (a mill's material; a bank's percent; a colosseum's stage).
public class Data_BuildRow
{
	public int m_UniqueIndex;
	public int m_Type;
	public int m_Level;
	public int m_UnlockLevel;
	public string m_Icon;
	public int m_MatIndex1;
	public int m_MatCount1;
	public int m_MatIndex2;
	public int m_MatCount2;
	public int m_MatIndex3;
	public int m_MatCount3;
	public int m_BuildWave;
	public int m_CashBuild;
	public int m_RewardIndex;
	public int m_RewardCount;
	public int m_RewardWave;

	public eBUILD_TYPE BuildType()
	{
		return (eBUILD_TYPE)m_Type;
	}

	// Whether collecting gives m_RewardCount of the item m_RewardIndex.
	public bool HaveReward()
	{
		return m_RewardIndex > 0 && m_RewardCount > 0;
	}
}
