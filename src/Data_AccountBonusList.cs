// The table Data_AccountBonus (Resources/CSV/Data_AccountBonus.csv).
public class Data_AccountBonusList : TableList<int, Data_AccountBonusRow>
{
}
