// A monster (no column is read).
public class Data_MonRow
{
	public string m_UniqueIndex;
}
