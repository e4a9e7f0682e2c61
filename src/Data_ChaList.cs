// The table Data_Cha (Resources/CSV/Data_Cha.csv).
public class Data_ChaList : TableList<string, Data_ChaRow>
{
}
