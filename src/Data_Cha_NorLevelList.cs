// The table Data_Cha_NorLevel (Resources/CSV/Data_Cha_NorLevel.csv).
public class Data_Cha_NorLevelList : TableList<int, Data_Cha_NorLevelRow>
{
}
