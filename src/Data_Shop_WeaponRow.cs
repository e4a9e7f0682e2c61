// An item that the weapon shop of level m_ShopRank sells, with its weight.
public class Data_Shop_WeaponRow
{
	public int m_UniqueIndex;
	public int m_ShopRank;
	public int m_ItemIndex;
	public int m_Chance;
}
