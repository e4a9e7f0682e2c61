// The table Data_Cha_baseLevel (Resources/CSV/Data_Cha_baseLevel.csv).
public class Data_Cha_baseLevelList : TableList<string, Data_Cha_baseLevelRow>
{
}
