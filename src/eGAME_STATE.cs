// The state of a battle.
public enum eGAME_STATE
{
	READY,
	PALYING,
	LEVEL_UP,
	CLEAR,
	OVER,
}
