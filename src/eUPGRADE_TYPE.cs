// The stat a point upgrade raises (Data_Cha_PointUpgrade.m_Type).
public enum eUPGRADE_TYPE
{
	P_ATK_UP,
	P_HP_UP,
	P_BARRIER_UP,
	P_REGEN_UP,
	P_CRI_UP,
	P_CRIDAM_UP,
	P_SP_UP_01,
}
