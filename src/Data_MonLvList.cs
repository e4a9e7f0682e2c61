// The table Data_MonLv (Resources/CSV/Data_MonLv.csv).
public class Data_MonLvList : TableList<int, Data_MonLvRow>
{
}
