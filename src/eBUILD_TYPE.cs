// The building on a slot (Data_Build.m_Type), saved as BUILD_TYPE_<slot>. A slot never saved reads 0: empty.
public enum eBUILD_TYPE
{
	NONE = 0,
	EMPTY = 0,
	WEAPON_SHOP = 1,
	ARMOR_SHOP = 2,
	GOLD_BANK = 3,
	POINT_BANK = 4,
	GRAIN_MILL = 5,
	WOOD_MILL = 6,
	IRON_WORKS = 7,
	GEMSTONE_MINE = 8,
	COLOSSEUM = 9,
}
