using UnityEngine;

// An item with its bonus percent (-20 to 100): one of a shop's stock, or the one a hero wears on a part.
// A hero's item on each part is saved as EQUIP_ITEM_<hero>_<part> and EQUIP_BONUS_<hero>_<part>.
public class DataItem
{
	public int mIndex;
	public int mBonus;
	public Data_Cha_ItemRow mRow;
	public bool hasData;
	public int coinPrice;
	// The state of the bonus frame: 0 below bonus 0, then 1, 2 from 20, 3 from 50, 4 at 100.
	public int frameUI;

	public DataItem(int index, int bonus)
	{
		mIndex = index;
		mBonus = bonus;
		mRow = TableManager._DATA_CHA_ITEM.GetRow(index);
		hasData = null != mRow;
		if (hasData)
		{
			coinPrice = Mathf.CeilToInt(mRow.m_Price * (100 + bonus) * 0.01f);
		}
		frameUI = bonus >= 100 ? 4 : bonus >= 50 ? 3 : bonus >= 20 ? 2 : bonus >= 0 ? 1 : 0;
	}

	// The price in cash in a shop's cash slots (0 and 1): the item's cash price at bonus 100, less
	// for a smaller bonus.
	public int GetCashPrice(int slot)
	{
		if (false == hasData)
		{
			return 0;
		}
		return Mathf.CeilToInt(mRow.m_CashPrice * (100 + mBonus) * 0.005f);
	}

	// The item the hero wears on that part; hasData is false where it wears none.
	public static DataItem GetItem(string unitStyle, ePART_TYPE part)
	{
		string key = unitStyle + "_" + part;
		return new DataItem(EncryptedPlayerPrefs.GetInt("EQUIP_ITEM_" + key), EncryptedPlayerPrefs.GetInt("EQUIP_BONUS_" + key));
	}

	// Puts the item on its hero's part, in place of the one there.
	public static void SetItem(DataItem item)
	{
		string key = item.mRow.m_UnitStyle + "_" + (ePART_TYPE)item.mRow.m_Part;
		EncryptedPlayerPrefs.SetInt("EQUIP_ITEM_" + key, item.mIndex);
		EncryptedPlayerPrefs.SetInt("EQUIP_BONUS_" + key, item.mBonus);
	}
}
