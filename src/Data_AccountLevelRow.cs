// An account level: the exp it needs to reach the next and the rewards of a free video at it.
public class Data_AccountLevelRow
{
	public int m_Level;
	public int m_AccountEXP;
	public int m_AdsCoin;
	public int m_AdsGem;
	public int m_AdsMaterial;
}
