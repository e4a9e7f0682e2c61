// The table Data_KingdomBonus (Resources/CSV/Data_KingdomBonus.csv).
public class Data_KingdomBonusList : TableList<int, Data_KingdomBonusRow>
{
}
