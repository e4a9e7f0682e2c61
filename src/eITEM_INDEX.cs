// Goods and materials (the item indices of the tables), counted under TOTAL_MAT_<name>.
// PREMIUM and CHIP are the cash and the coin under their other names.
public enum eITEM_INDEX
{
	UNKNOWN = -1,
	NONE = 0,
	COIN = 1,
	CHIP = 1,
	CASH = 2,
	PREMIUM = 2,
	MEDAL = 3,
	UP_POINT = 4,
	MAT_202 = 202,
	MAT_203 = 203,
	MAT_204 = 204,
	MAT_205 = 205,
}
