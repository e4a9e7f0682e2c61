// How a hero is had: free from account level m_Level, or for m_CashPrice cash.
public class Data_Shop_CharacterRow
{
	public string m_UniqueIndex;
	public int m_Order;
	public int m_Level;
	public int m_CashPrice;
}
