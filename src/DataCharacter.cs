using System.Collections.Generic;
using UnityEngine;

// A hero's stats as the hero enters a battle (level 0): its Data_Cha row, the items it wears with
// their bonuses and its point upgrades, summed as BaseUnit and UnitPlayer sum them.
public class DataCharacter
{
	Data_ChaRow mRow;
	Data_Cha_ItemRow mItems = new Data_Cha_ItemRow();
	Dictionary<eUPGRADE_TYPE, float> mUpgrade = new Dictionary<eUPGRADE_TYPE, float>();

	public DataCharacter(string heroId)
	{
		mRow = TableManager._DATA_CHA.GetRow(heroId);

		foreach (ePART_TYPE part in System.Enum.GetValues(typeof(ePART_TYPE)))
		{
			DataItem item = DataItem.GetItem(heroId, part);
			if (item.hasData)
			{
				mItems.Sum(item.mRow, item.mBonus);
			}
		}

		foreach (Data_Cha_PointUpgradeRow row in TableExtensions.GetList(TableManager._DATA_CHA_POINTUPGRADE, heroId))
		{
			float value = row.m_Upvalue * GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
			if (mUpgrade.ContainsKey(row.GetUpgradeType()))
			{
				mUpgrade[row.GetUpgradeType()] += value;
			}
			else
			{
				mUpgrade.Add(row.GetUpgradeType(), value);
			}
		}
	}

	// The stat as the hero's screens show it: attack speed with two decimals, move speed as it is,
	// the others rounded up.
	public string GetTypeValue(eLEVEL_TYPE type)
	{
		if (null == mRow)
		{
			return string.Empty;
		}

		float value = mRow.GetValue(type) + mItems.GetValue(type);
		switch (type)
		{
		case eLEVEL_TYPE.ATTACK_SPEED:
			return (0f == mRow.m_AttackSPD ? 1f : value).ToString("F2");
		case eLEVEL_TYPE.MOVE_SPEED:
			return value.ToString();
		}
		return (Mathf.CeilToInt(value) + Mathf.CeilToInt(GetUpgrade(type))).ToString();
	}

	float GetUpgrade(eLEVEL_TYPE type)
	{
		eUPGRADE_TYPE upgrade;
		switch (type)
		{
		case eLEVEL_TYPE.ATTACK: upgrade = eUPGRADE_TYPE.P_ATK_UP; break;
		case eLEVEL_TYPE.MAX_HP: upgrade = eUPGRADE_TYPE.P_HP_UP; break;
		case eLEVEL_TYPE.SHIELD: upgrade = eUPGRADE_TYPE.P_BARRIER_UP; break;
		case eLEVEL_TYPE.HP_REGEN: upgrade = eUPGRADE_TYPE.P_REGEN_UP; break;
		case eLEVEL_TYPE.CRI_CHANCE: upgrade = eUPGRADE_TYPE.P_CRI_UP; break;
		case eLEVEL_TYPE.CRI_DAMAGE: upgrade = eUPGRADE_TYPE.P_CRIDAM_UP; break;
		default: return 0f;
		}
		float value;
		mUpgrade.TryGetValue(upgrade, out value);
		return value;
	}
}
