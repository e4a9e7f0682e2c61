/*
 * One row of the point-upgrade list (a Data_Cha_PointUpgradeRow): the upgrade's name, its level and
 * the value it gives. In UPGRADE mode its button passes this item to EventTabUpgrade; in VIEW mode
 * the button is hidden and the row is only shown.
 */
using UnityEngine;
using System;

public class UICharacterUpgradeListItem : MonoBehaviour
{
	public enum eTYPE
	{
		VIEW,
		UPGRADE,
	}

	public UIButton btnUpgrade;
	public UILabel txtName;
	public UILabel txtLevel;
	public UILabel txtValue;

	public Data_Cha_PointUpgradeRow dataRow;

	public Action<UICharacterUpgradeListItem> EventTabUpgrade;

	void Start()
	{
		btnUpgrade.SetEventOnClick((go) => { if (null != EventTabUpgrade) EventTabUpgrade(this); });
	}

	public void SetData(Data_Cha_PointUpgradeRow row, eTYPE type)
	{
		dataRow = row;
		Show(row, txtName, txtLevel, txtValue);
		btnUpgrade.SetActive(type == eTYPE.UPGRADE);
	}

	// Shows the upgrade's name, its level and the value it gives (as UICharacterUpgradeCard shows them too);
	// answers the level.
	public static int Show(Data_Cha_PointUpgradeRow row, UILabel txtName, UILabel txtLevel, UILabel txtValue)
	{
		int level = GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
		txtName.text = STR.To("SYS_POINT_UPGRADE_", row.GetUpgradeType());
		txtLevel.text = "LV" + level;
		txtValue.text = "+" + (row.m_Upvalue * level);
		return level;
	}
}
