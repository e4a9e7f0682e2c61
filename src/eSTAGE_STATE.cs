// The state of a stage, saved as STAGE_STATE_<stage>. A stage never played reads 0: new.
public enum eSTAGE_STATE
{
	NEW = 0,
	CLEAR = 1,
	DEFEAT = 2,
}
