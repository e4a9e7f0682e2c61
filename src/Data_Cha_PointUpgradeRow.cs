// A point upgrade of a hero (m_CharIndex): each of its levels adds m_Upvalue to its stat (m_Type).
public class Data_Cha_PointUpgradeRow
{
	public int m_UniqueIndex;
	public string m_CharIndex;
	public int m_Type;
	public float m_Upvalue;

	public eUPGRADE_TYPE GetUpgradeType()
	{
		return (eUPGRADE_TYPE)m_Type;
	}
}
