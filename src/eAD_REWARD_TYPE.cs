// The reward of a free reward video; its value names the texts POPUP_AD_REWARD_<value>.
public enum eAD_REWARD_TYPE
{
	GOLD_50,
	GOLD_100,
	GOLD_150,
	GEM_50,
	GEM_100,
	GEM_150,
	ITEM_202,
	ITEM_203,
	ITEM_204,
	ITEM_205,
}
