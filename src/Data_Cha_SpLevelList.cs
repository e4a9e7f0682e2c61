// The table Data_Cha_SpLevel (Resources/CSV/Data_Cha_SpLevel.csv).
public class Data_Cha_SpLevelList : TableList<int, Data_Cha_SpLevelRow>
{
}
