// A product of the cash shop (m_Type, an eCASH_SHOP_TYPE): paid in the store, or m_Price cash for an
// exchange; it gives cash, gold, up-points and a hero.
public class Data_Shop_CashRow
{
	public int m_UniqueIndex;
	public int m_Type;
	public int m_Order;
	public string m_ID_GooglePlay;
	public int m_InCent;
	public int m_Price;
	public string m_Icon;
	public string m_Title;
	public string m_Text;
	public int m_GetCash;
	public int m_GetGold;
	public int m_GetPoint;
	public string m_GetChar;

	public string ProductId()
	{
		return m_ID_GooglePlay;
	}
}
