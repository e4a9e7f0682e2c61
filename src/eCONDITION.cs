// A timed condition on a unit (UnitState).
public enum eCONDITION
{
	ANGEL_WING,
	ATK_DMG_UP_50,
	ATK_SPD_UP_50,
	MOVE_SPD_UP_50,
	POINT_UP,
	SLOW_50,
	SLOW_80,
	MARKER,
}
