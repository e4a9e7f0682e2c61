// A monster of a wave's group (m_Group): m_Count of the Data_Cha row m_Index, each dropping
// m_DropCount of m_DropItem; m_Chance percent to come (0 always), m_LifeTime seconds (0 for ever).
public class Data_MonGroupRow
{
	public int m_UniqueIndex;
	public int m_Group;
	public string m_Index;
	public int m_Count;
	public int m_Chance;
	public int m_DropItem;
	public int m_DropCount;
	public float m_LifeTime;
	public float m_Scale;
	public int m_Alert;
	public string m_AlertImage;
}
