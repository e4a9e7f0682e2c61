// The mode of a stage (Data_Stage_Info.m_GameMode). STAGE is the normal mode under its other name.
public enum eGAME_MODE
{
	NORMAL = 0,
	STAGE = 0,
	HOLYWAR = 1,
	INFINITE = 2,
	EXPERIENCE = 3,
}
