/*
 * Shows the stats, description and equipment of the character in BattleManager.SELECT_CHARACTER.
 * Start fills the fixed labels once. Each show builds a fresh DataCharacter, fills eight stat
 * labels from it, then fills each equipment slot with the item DataItem.GetItem returns for that
 * character and slot part.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupCharacterInfo : PopupBase
{
	public UIButton btnClose;

	public UILabel txtHp;
	public UILabel txtAtk;
	public UILabel txtDef;
	public UILabel txtMoveSpd;
	public UILabel txtAtkSpd;
	public UILabel txtCriChance;
	public UILabel txtCriDamage;
	public UILabel txtHpRegen;
	public UILabel txtContent;
	public UILabel txtEquipInfo;

	public UILabel[] txtEquipEmptys;

	/// <summary>
	/// Rebuilt on every show, so the stats always follow the current selection and not the one from
	/// an earlier show.
	/// </summary>
	protected DataCharacter mData;

	[Serializable]
	public class UIEquipInfo
	{
		public UIItemIcon iconEquip;
		public UILabel txtEquipStat;
		public UILabel txtEquipRank;
		public UILabel txtEquipRankName;
		public UILabel txtEquipRankValue;
		public GameObject goNone;
		public GameObject goInfo;

		/// <summary>
		/// A null row means the slot is empty: only goNone is shown and the icon and labels are
		/// left as they were. Otherwise the icon and four labels are filled from the item and its
		/// row.
		/// </summary>
		public void UpdateEquipInfo(DataItem item)
		{
			Data_Cha_ItemRow row = item.mRow;

			goNone.SetActive(row == null);
			goInfo.SetActive(row != null);

			iconEquip.SetActive(row != null);

			if (row == null)
			{
				return;
			}

			iconEquip.SetData(item);

			txtEquipStat.text = row.ToValueString(item.mBonus);
			txtEquipRank.text = row.m_Rank.ToString();
			txtEquipRankName.text = row.ToTypeString();
			txtEquipRankValue.text = row.ToFixedValueString();
		}
	}

	public List<UIEquipInfo> uiEquips;

	void Start()
	{
		btnClose.SetEventOnClick((go) => { Hide(); });
		txtEquipInfo.text = STR.SYS_UI_POPUP_CHAR_INFO_EQUIP_INFO;

		foreach (var label in txtEquipEmptys)
		{
			label.text = STR.SYS_UI_POPUP_CHAR_INFO_EQUIP_EMPTY;
		}
	}

	protected override void OnShow(IParam param)
	{
		mData = new DataCharacter(BattleManager.SELECT_CHARACTER);

		UpdateHeroInfo();
		UpdateEquipInfo();
	}

	protected override void OnHide()
	{
	}

	void UpdateHeroInfo()
	{
		txtContent.text = STR.To("SYS_CHARACTER_INFO_", BattleManager.SELECT_CHARACTER);

		txtHp.text = mData.GetTypeValue(eLEVEL_TYPE.MAX_HP);
		txtAtk.text = mData.GetTypeValue(eLEVEL_TYPE.ATTACK);
		txtDef.text = mData.GetTypeValue(eLEVEL_TYPE.SHIELD);
		txtMoveSpd.text = mData.GetTypeValue(eLEVEL_TYPE.MOVE_SPEED);
		txtAtkSpd.text = mData.GetTypeValue(eLEVEL_TYPE.ATTACK_SPEED);
		txtCriChance.text = mData.GetTypeValue(eLEVEL_TYPE.CRI_CHANCE);
		txtCriDamage.text = mData.GetTypeValue(eLEVEL_TYPE.CRI_DAMAGE);
		txtHpRegen.text = mData.GetTypeValue(eLEVEL_TYPE.HP_REGEN);
	}

	void UpdateEquipInfo()
	{
		// Slot i maps to a part through GameManager.IndexOfPart(i), so the order of uiEquips
		// decides which part each widget shows.
		for (int i = 0; i < uiEquips.Count; i++)
		{
			uiEquips[i].UpdateEquipInfo(DataItem.GetItem(BattleManager.SELECT_CHARACTER, GameManager.IndexOfPart(i)));
		}
	}
}
