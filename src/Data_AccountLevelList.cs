// The table Data_AccountLevel (Resources/CSV/Data_AccountLevel.csv).
public class Data_AccountLevelList : TableList<int, Data_AccountLevelRow>
{
}
