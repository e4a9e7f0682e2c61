// The table Data_Mon (Resources/CSV/Data_Mon.csv).
public class Data_MonList : TableList<string, Data_MonRow>
{
}
