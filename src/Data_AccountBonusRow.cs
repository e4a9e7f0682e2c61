// An account level reward; m_UniqueIndex is the account level that may claim it.
public class Data_AccountBonusRow
{
	public int m_UniqueIndex;
	public int m_ItemIndex;
	public int m_ItemCount;
	public string m_Icon;
	public string m_Title;
	public string m_Reward;
}
