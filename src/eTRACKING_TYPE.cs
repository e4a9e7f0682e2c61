// The reason of a gem source or sink sent to analytics (by name).
public enum eTRACKING_TYPE
{
	achievement,
	adReward,
	battleBuff,
	cashShop,
	characterShop,
	energyMax,
	finishBuild,
	goldExchange,
	inBattle,
	itemShop,
	pushGift,
	shopRefresh,
}
