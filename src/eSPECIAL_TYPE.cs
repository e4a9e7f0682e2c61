// A special level-up of a hero (Data_Cha_SpLevel.m_Type).
public enum eSPECIAL_TYPE
{
	N_SHOT_COUNT,
	N_SHOT_UPGRADE,
	S_SHOT_UP_1,
	S_SHOT_UP_2,
	S_SHOT_UP_3,
	SHOT_ENEMY_CRI,
	SHOT_MINE_CRI,
	SHIELD_ENEMY_KILL,
}
