// A price in cash (m_UniqueIndex is an eUSE_CASH_TYPE).
public class Data_Use_CashRow
{
	public int m_UniqueIndex;
	public int m_Value;
}
