/// <summary>
/// Supplies fixed and derived id strings for tracking events. battleBuff maps 0 to 2 to the named
/// buff ids and any other value to "buff" plus the number. goldExchange uses integer division by
/// 1000, so 20000 gives "goldExchange20k" and 2500 gives "goldExchange2k". unlockCharacter maps
/// four character indices to named ids and any other index to "unlockCharacter" plus the index.
/// item and build look up a string-table row by a key built from the row's fields and return its
/// m_Eng text, with build appending the level. Both return an empty string when the row or the
/// string entry is missing.
/// </summary>
public class eTRACKING_ID
{
	public static string pushGem = "pushGem";
	public static string accountReward = "accountReward";
	public static string watchVideo = "watchVideo";
	public static string goldExchange20k = "goldExchange20k";
	public static string goldExchange100k = "goldExchange100k";
	public static string goldExchange200k = "goldExchange200k";	
	public static string battleRevival = "battleRevival";
	public static string unlockMordred = "unlockMordred";
	public static string unlockGawain = "unlockGawain";
	public static string unlockVivian = "unlockVivian";
	public static string unlockMorganleFay = "unlockMorganleFay";
	public static string refreshColosseumShop = "refreshColosseumShop";
	public static string refreshItemShop = "refreshItemShop";
	public static string energyMax = "energyMax";
	
	/// buff
	public static string buffAbsorb = "buffAbsorb";
    public static string buffApocalypse = "buffApocalypse";
    public static string buffGoldBonus = "buffGoldBonus";
	public static string battleBuff( int value )
	{
		switch( value )
		{
		case 0: return buffAbsorb;
		case 1: return buffApocalypse;
		case 2: return buffGoldBonus;
		}
		return "buff" + value; 
	}
	
	/// etc.
	public static string goldExchange( int value )
	{
		return "goldExchange" + value/1000 + "k";
	}
	public static string unlockCharacter( string charindex )
	{
		switch( charindex )
		{
		case "2":
			return unlockMordred;
		case "6":
			return unlockGawain;
		case "7":
			return unlockVivian;
		case "8":
			return unlockMorganleFay;
		}
		return "unlockCharacter" + charindex;
	}

	public static string item( Data_Cha_ItemRow row )
	{
        if (row == null)
        {
            return string.Empty;
        }
        var getRow = TableManager._STRING_SYSTEM.GetRow("ITEM_NAME_" + row.m_UnitStyle + "_" + row.m_Rare + "_" + row.m_Part);
        if( getRow == null )
		{
			return string.Empty;
		}
		return getRow.m_Eng;
	}
	
	public static string build( Data_BuildRow row, int lv )
	{
        if (row == null)
        {
            return string.Empty;
        }
        var getRow = TableManager._STRING_SYSTEM.GetRow("BUILD_NAME_" + row.m_Type);
        if( getRow == null )
		{
			return string.Empty;
		}
		return getRow.m_Eng + lv;
	}
}
