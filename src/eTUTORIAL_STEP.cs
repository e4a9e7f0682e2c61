// The step of the tutorial.
public enum eTUTORIAL_STEP
{
	DIALOGUE,
}
