// The table Data_Shop_Armor_Pre (Resources/CSV/Data_Shop_Armor_Pre.csv).
public class Data_Shop_Armor_PreList : TableList<int, Data_Shop_ItemRow>
{
}
