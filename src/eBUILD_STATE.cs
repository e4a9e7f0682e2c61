// The state of a building slot, saved as BUILD_STATE_<slot>. A slot never saved reads 0: locked.
public enum eBUILD_STATE
{
	NONE = 0,
	LOCK = 0,
	BLANK = 1,
	CONSTRUCT = 2,
	COMPLETE = 3,
}
