// The steps of a first play in their order, saved as PLAY_STEP (the next step to report).
public enum ePLAY_STEP
{
	title,
	openning,
	battle_start,
	battle_finish,
	garrison,
	build,
}
