// The outcome of an ad the SDK was asked to show.
public enum eADS_RESULT
{
	FINISHED,
	FAILED,
}
