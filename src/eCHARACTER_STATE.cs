// Whether a hero may be played, saved as CHARACTER_STATE_<hero>. A hero never saved reads 0: locked.
public enum eCHARACTER_STATE
{
	LOCK = 0,
	UNLOCK = 1,
}
