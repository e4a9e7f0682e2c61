using System.Collections.Generic;

// Lookups on the data tables.
public static class TableExtensions
{
	// The point upgrades of a hero.
	public static List<Data_Cha_PointUpgradeRow> GetList(Data_Cha_PointUpgradeList table, string charIndex)
	{
		return table.GetList(charIndex);
	}
}
