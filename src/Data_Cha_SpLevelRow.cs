// A card of the special level-up of a hero (m_Target): the special it gives (m_Type).
public class Data_Cha_SpLevelRow
{
	public int m_UniqueIndex;
	public string m_Target;
	public int m_Type;
	public string m_Name;
	public string m_Comment2;
	public string m_Icon;

	public eSPECIAL_TYPE LevelType()
	{
		return (eSPECIAL_TYPE)m_Type;
	}
}
