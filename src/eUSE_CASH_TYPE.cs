// A price in cash (the m_UniqueIndex of Data_Use_Cash).
public enum eUSE_CASH_TYPE
{
	ENERGY,
	REVIVAL,
	BATTLE_BUFF,
	SHOP_REFRESH,
}
