// The table Data_Level (Resources/CSV/Data_Level.csv).
public class Data_LevelList : TableList<int, Data_LevelRow>
{
}
