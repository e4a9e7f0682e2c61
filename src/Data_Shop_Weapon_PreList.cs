// The table Data_Shop_Weapon_Pre (Resources/CSV/Data_Shop_Weapon_Pre.csv).
public class Data_Shop_Weapon_PreList : TableList<int, Data_Shop_ItemRow>
{
}
