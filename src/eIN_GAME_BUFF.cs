// A buff bought before a battle; its value is the index of the buff's button (0 to 2).
public enum eIN_GAME_BUFF
{
	NONE = -1,
	ABSORB = 0,
	TIME_BONUS = 1,
	GOLD_BONUS = 2,
}
