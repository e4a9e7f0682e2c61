// The table Data_Shop_Character (Resources/CSV/Data_Shop_Character.csv).
public class Data_Shop_CharacterList : TableList<string, Data_Shop_CharacterRow>
{
}
