using UnityEngine;

// An item of a hero (m_UnitStyle) for one part (ePART_TYPE). Its stats count in full at bonus 0;
// each level of its stat (m_Type, an eLEVEL_TYPE) grows by m_FixedValue more. m_Price is in coins.
public class Data_Cha_ItemRow : Data_StatRow
{
	public int m_UniqueIndex;
	public string m_UnitStyle;
	public int m_Part;
	public int m_Rare;
	public int m_Rank;
	public int m_Type;
	public float m_FixedValue;
	public string m_ItemIcon;
	public int m_Price;
	public int m_CashPrice;

	public eLEVEL_TYPE LevelType()
	{
		return (eLEVEL_TYPE)m_Type;
	}

	// The state of the rank frame: 0 for rank 1.
	public int RankUI()
	{
		return Mathf.Max(0, m_Rank - 1);
	}

	public string ToTypeString()
	{
		return STR.To("ITEM_TYPE_", m_Type);
	}

	public string ToFixedValueString()
	{
		return "+" + m_FixedValue;
	}

	// The item's stat with the bonus percent, e.g. 10 attack at bonus 20 gives "+12".
	public string ToValueString(int bonus)
	{
		return "+" + Mathf.CeilToInt(GetValue(LevelType()) * (100 + bonus) * 0.01f);
	}
}
