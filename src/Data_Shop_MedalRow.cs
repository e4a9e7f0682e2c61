// An item that the colosseum shop of level m_ShopRank sells for medals, with its weight.
public class Data_Shop_MedalRow
{
	public int m_UniqueIndex;
	public int m_ShopRank;
	public int m_Chance;
	public int m_ItemIndex;
	public string m_Icon;
	public int m_Count;
	public int m_Price;
	public int m_SpecialCount;
	public int m_SpecialPrice;
}
