// The kind of a unit (Data_Cha.m_Type); PLAYER marks a playable hero.
public enum eUNIT_TYPE
{
	PLAYER = 0,
	MONSTER_1 = 1,
	MONSTER_2 = 2,
	BOSS_1 = 3,
	BOX = 4,
}
