// A monster level (no column is read).
public class Data_MonLvRow
{
	public int m_Level;
}
