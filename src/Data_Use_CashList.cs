// The table Data_Use_Cash (Resources/CSV/Data_Use_Cash.csv).
public class Data_Use_CashList : TableList<int, Data_Use_CashRow>
{
	// The price in cash of that use, 0 if the table has none.
	public int GetValue(eUSE_CASH_TYPE type)
	{
		Data_Use_CashRow row = GetRow((int)type);
		return null == row ? 0 : row.m_Value;
	}
}
