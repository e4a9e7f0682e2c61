// The table Data_Cha_Item (Resources/CSV/Data_Cha_Item.csv).
public class Data_Cha_ItemList : TableList<int, Data_Cha_ItemRow>
{
}
