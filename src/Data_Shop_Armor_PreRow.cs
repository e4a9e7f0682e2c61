// An item that the armour shop of level m_ShopRank sells for cash, with its weight.
public class Data_Shop_Armor_PreRow
{
	public int m_UniqueIndex;
	public int m_ShopRank;
	public int m_ItemIndex;
	public int m_Chance;
}
