// A staff credit (no column is read).
public class String_StaffRow
{
	public string m_UniqueIndex;
}
