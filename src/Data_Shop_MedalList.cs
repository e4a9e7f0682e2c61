// The table Data_Shop_Medal (Resources/CSV/Data_Shop_Medal.csv).
public class Data_Shop_MedalList : TableList<int, Data_Shop_MedalRow>
{
}
