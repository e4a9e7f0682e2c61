// A hero or a monster. m_Resource is its prefab, whose last part names its Unit class.
public class Data_ChaRow : Data_StatRow
{
	public string m_UniqueIndex;
	public string m_HeroName;
	// A unit placed without a row (the stage's Apocalypse) is not on the heroes' side.
	public int m_Type = (int)eUNIT_TYPE.MONSTER_1;
	public string m_Resource;
	public string m_Face;
	public float m_RotateSPD;
	public float m_ChargeTime;
	public float m_Skill_Coe;
	public int m_Point;
	public string m_AtkSound;
	public string m_HitSound;
	public string m_SklSound;
	public string m_DeathSound;

	public bool IsPlayerble()
	{
		return (eUNIT_TYPE)m_Type == eUNIT_TYPE.PLAYER;
	}
}
