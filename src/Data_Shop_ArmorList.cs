// The table Data_Shop_Armor (Resources/CSV/Data_Shop_Armor.csv).
public class Data_Shop_ArmorList : TableList<int, Data_Shop_ItemRow>
{
}
