// The table Data_Shop_Cash (Resources/CSV/Data_Shop_Cash.csv).
public class Data_Shop_CashList : TableList<int, Data_Shop_CashRow>
{
}
