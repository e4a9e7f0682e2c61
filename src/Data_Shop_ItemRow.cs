// An item that the weapon or armour shop of level m_ShopRank sells, with its weight: a row of Data_Shop_Weapon and
// Data_Shop_Armor, and of their _Pre tables for the slots sold for cash.
public class Data_Shop_ItemRow
{
	public int m_UniqueIndex;
	public int m_ShopRank;
	public int m_ItemIndex;
	public int m_Chance;
}
