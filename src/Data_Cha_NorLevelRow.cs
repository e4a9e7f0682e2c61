// A card of the normal level-up: the stat it raises (m_Type, an eLEVEL_TYPE).
public class Data_Cha_NorLevelRow
{
	public int m_UniqueIndex;
	public int m_Type;
	public string m_Name;
	public string m_Comment;
	public string m_Icon;
	public string m_StatName;
	public string m_StatValue;

	public eLEVEL_TYPE LevelType()
	{
		return (eLEVEL_TYPE)m_Type;
	}
}
