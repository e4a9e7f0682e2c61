using System.Collections.Generic;

// The table Data_Cha_PointUpgrade (Resources/CSV/Data_Cha_PointUpgrade.csv).
public class Data_Cha_PointUpgradeList : TableList<int, Data_Cha_PointUpgradeRow>
{
	// The upgrades of a hero.
	public List<Data_Cha_PointUpgradeRow> GetList(string charIndex)
	{
		return FindAll(row => row.m_CharIndex == charIndex);
	}
}
