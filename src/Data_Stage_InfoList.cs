// The table Data_Stage_Info (Resources/CSV/Data_Stage_Info.csv).
public class Data_Stage_InfoList : TableList<int, Data_Stage_InfoRow>
{
}
