// The table Data_Shop_Weapon (Resources/CSV/Data_Shop_Weapon.csv).
public class Data_Shop_WeaponList : TableList<int, Data_Shop_ItemRow>
{
}
