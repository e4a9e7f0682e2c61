// A stat that a level raises (the m_Type of Data_Cha_NorLevel and Data_Cha_Item).
public enum eLEVEL_TYPE
{
	ATTACK,
	DEFENCE,
	SHIELD,
	MAX_HP,
	HP_REGEN,
	ATTACK_SPEED,
	MOVE_SPEED,
	CRI_CHANCE,
	CRI_DAMAGE,
	EXP,
}
