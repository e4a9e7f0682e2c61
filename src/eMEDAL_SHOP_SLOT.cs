// The medal shop slot that sells the special count at the special price.
public enum eMEDAL_SHOP_SLOT
{
	SPECIAL = 0,
}
