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

		int level = GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
		txtName.text = STR.To("SYS_POINT_UPGRADE_", row.GetUpgradeType());
		txtLevel.text = "LV" + level;
		txtValue.text = "+" + (row.m_Upvalue * level);

		btnUpgrade.SetActive(type == eTYPE.UPGRADE);
	}
}
