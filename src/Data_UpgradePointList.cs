// The table Data_UpgradePoint (Resources/CSV/Data_UpgradePoint.csv).
public class Data_UpgradePointList : TableList<int, Data_UpgradePointRow>
{
}
