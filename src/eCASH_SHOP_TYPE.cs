// The kind of a cash shop product (Data_Shop_Cash.m_Type); the packages (3, 4) are listed first.
public enum eCASH_SHOP_TYPE
{
	CASH = 1,
	EXCHANGE = 2,
	NOR_PACKAGE = 3,
	HERO_PACKAGE = 4,
}
