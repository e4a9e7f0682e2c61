/*
 * Lists the playable characters in shop order and lets the player select one. Unlocked characters
 * can be made active, locked ones can be bought with cash, and any selected character can be tried
 * in the experience stage. OnShow builds the table and the list once, selects the entry matching
 * BattleManager.SELECT_CHARACTER, then refreshes lock states, list toggles, highlights, the info
 * panel and equipment. A toggle click replaces mSelectItem and refreshes the same views. A
 * successful buy unlocks the character through GameManager.CHARACTER and makes it active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PopupCharacterSelect : PopupBase
{
	public UIButton btnClose;
	public UIButton btnChange;
	public UIButton btnExperience;
	public UIButton btnBuy;

	public UILabel txtName;
	public UILabel txtContent;

	public UILabel txtExperience;
	public UILabel txtBuy;
	public UILabel txtChange;

	public UIGrid gridList;
	public GameObject[] goInfoType;
	public GameObject prefabItem;

	public UILabel txtEquipInfo;
	public UILabel[] txtEquipEmptys;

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

	protected List<UICharacterItem> mListItem = new List<UICharacterItem>();

	UICharacterItem mSelectItem;

	// Table
	List<Data_ChaRow> mTableList = new List<Data_ChaRow>();

	void Start()
	{
		btnClose.SetEventOnClick((go) => { Hide(); });
		btnChange.SetEventOnClick((go) =>
		{
			if (null != mSelectItem)
			{
				// The popup closes whether or not anything is selected. The active character only
				// changes when there is a selection.
				BattleManager.SELECT_CHARACTER = mSelectItem.dataRow.m_UniqueIndex;
			}

			Hide();
		});

		btnBuy.SetEventOnClick((go) =>
		{
			if (null != mSelectItem)
			{
				PopupMessageBoxYN.Show(STR.SYS_POPUP_BUY_CHARACTER.Replace("[#CASH]", mSelectItem.shopRow.m_CashPrice.ToString()), (tf) =>
				{
					if (tf)
					{
						// Index and price are read from mSelectItem when the dialog is answered,
						// not when the button was pressed.
						string index = mSelectItem.dataRow.m_UniqueIndex;
						int iCashPrice = mSelectItem.shopRow.m_CashPrice;

						// If UseCash fails, the state, the selection and the views all stay
						// unchanged.
						if (GameManager.UseCash(iCashPrice))
						{
							GameManager.CHARACTER.SetCharacterState(index, eCHARACTER_STATE.UNLOCK);
							BattleManager.SELECT_CHARACTER = index;

							UpdateCharacterState();
							UpdateHeroInfo();
							UpdateHeroFace();
							UpdateSelectInfo();

							AnalyticsManager.GemTrackingUse(iCashPrice, eTRACKING_TYPE.characterShop, eTRACKING_ID.unlockCharacter(index));
						}
					}
				});
			}
		});

		btnExperience.SetEventOnClick((go) =>
		{
			if (null != mSelectItem)
			{
				// The experience stage and character are set, then the battle scene is loaded
				// directly. SELECT_CHARACTER is left as it was.
				BattleManager.SELECT_STAGE = BattleManager.EXPERIENCE_STAGE;
				BattleManager.EXPERIENCE_CHARACTER = mSelectItem.dataRow.m_UniqueIndex;

				SceneManager.LoadScene(GameManager.SCENE_BATTLE);
			}
		});

		txtExperience.text = STR.SYS_UI_BNT_EXPERIENCE;
		txtBuy.text = STR.SYS_UI_BNT_BUY;
		txtChange.text = STR.SYS_UI_BNT_CHANGE;

		txtEquipInfo.text = STR.SYS_UI_POPUP_CHAR_INFO_EQUIP_INFO;

		foreach (var label in txtEquipEmptys)
		{
			label.text = STR.SYS_UI_POPUP_CHAR_INFO_EQUIP_EMPTY;
		}
	}

	protected override void OnShow(IParam param)
	{
		InitializeTable();

		CreateList();

		// Find returns null when no entry matches, and the update methods below each handle a null
		// selection.
		mSelectItem = mListItem.Find((a) => { return a.dataRow.m_UniqueIndex == BattleManager.SELECT_CHARACTER; });

		UpdateCharacterState();
		UpdateHeroInfo();
		UpdateHeroFace();
		UpdateSelectInfo();
		UpdateEquipInfo();
	}

	protected override void OnHide()
	{
	}

	void UpdateHeroInfo()
	{
		for (int i = 0; i < mListItem.Count; i++)
		{
			mListItem[i].UpdateInfo();
			mListItem[i].btnToggle.value = (mSelectItem == mListItem[i]);
			// The click handler is registered again on every call. It finds the clicked entry by
			// comparing its toggle's GameObject with go.
			mListItem[i].btnToggle.SetEventOnClick((go) =>
			{
				mSelectItem = mListItem.Find((a) => { return a.btnToggle.gameObject == go; });

				UpdateCharacterState();
				UpdateHeroFace();
				UpdateSelectInfo();
				UpdateEquipInfo();
			});
		}
	}

	void UpdateHeroFace()
	{
		for (int i = 0; i < mListItem.Count; i++)
		{
			if (mListItem[i].dataRow == null)
			{
				continue;
			}

			mListItem[i].Select(mSelectItem == mListItem[i]);
		}
	}

	void UpdateSelectInfo()
	{
		// With no selection only the name and content are blanked. The info panels and buttons
		// keep their last state.
		if (null == mSelectItem ||
			mSelectItem.dataRow == null)
		{
			txtName.text = string.Empty;
			txtContent.text = string.Empty;

			return;
		}

		string index = mSelectItem.dataRow.m_UniqueIndex;
		Data_Shop_CharacterRow shopRow = mSelectItem.shopRow;

		txtName.text = STR.To("SYS_CHARACTER_NAME_", index);
		txtContent.text = STR.To("SYS_CHARACTER_INFO_", index);

		// Element 0 is shown for unlocked characters and element 1 for locked ones, so goInfoType
		// needs at least two entries.
		goInfoType[0].SetActive(mSelectItem.isUnLock);
		goInfoType[1].SetActive(!mSelectItem.isUnLock);

		btnBuy.SetActive(!mSelectItem.isUnLock);
		// Buying needs a positive price, so a locked character priced at zero shows a disabled buy
		// button.
		btnBuy.isEnabled = (shopRow.m_CashPrice > 0);

		btnChange.SetActive(mSelectItem.isUnLock);
	}

	/// <summary>
	/// Runs once per instance. It keeps rows where IsPlayerble is true and sorts them by shop
	/// m_Order.
	/// </summary>
	void InitializeTable()
	{
		if (mTableList.Count > 0)
		{
			return;
		}

		foreach (Data_ChaRow row in TableManager._DATA_CHA.m_Data.Values)
		{
			if (row.IsPlayerble() == false)
			{
				continue;
			}

			mTableList.Add(row);
		}

		mTableList.Sort((a, b) =>
		{
			Data_Shop_CharacterRow shopA = TableManager._DATA_SHOP_CHARACTER.GetRow(a.m_UniqueIndex);
			Data_Shop_CharacterRow shopB = TableManager._DATA_SHOP_CHARACTER.GetRow(b.m_UniqueIndex);

			if (shopA == null ||
				shopB == null)
			{
				// false sorts before true, so rows with a shop entry come first. For example, if A
				// has an entry and B does not, false.CompareTo(true) is -1 and A comes first. Two
				// rows without entries compare equal.
				return (shopA == null).CompareTo(shopB == null);
			}

			return shopA.m_Order.CompareTo(shopB.m_Order);
		});
	}

	/// <summary>
	/// Only rows with a shop entry are touched. A locked row becomes unlocked when its shop level
	/// and price are both zero, or when it is the selected entry and that entry reports isUnLock.
	/// </summary>
	void UpdateCharacterState()
	{
		foreach(Data_ChaRow row in mTableList)
		{
			string index = row.m_UniqueIndex;
			Data_Shop_CharacterRow shopRow = TableManager._DATA_SHOP_CHARACTER.GetRow(index);

			if (shopRow == null)
			{
				continue;
			}

			eCHARACTER_STATE state = GameManager.CHARACTER.GetCharacterState(index);

			if (state == eCHARACTER_STATE.LOCK)
			{
				if (shopRow.m_Level == 0 &&
					shopRow.m_CashPrice == 0)
				{
					state = eCHARACTER_STATE.UNLOCK;
				}

				if (mSelectItem != null &&
					mSelectItem.dataRow.m_UniqueIndex == shopRow.m_UniqueIndex &&
					mSelectItem.isUnLock)
				{
					state = eCHARACTER_STATE.UNLOCK;
				}
			}

			// The state is written back even when it is unchanged.
			GameManager.CHARACTER.SetCharacterState(index, state);
		}
	}

	void UpdateEquipInfo()
	{
		// With no selection the equipment slots keep whatever they last showed.
		if (mSelectItem == null || 
			mSelectItem.dataRow == null)
		{
			return;
		}

		for (int i = 0; i < uiEquips.Count; i++)
		{
			uiEquips[i].UpdateEquipInfo(DataItem.GetItem(mSelectItem.dataRow.m_UniqueIndex, GameManager.IndexOfPart(i)));
		}
	}

	/// <summary>
	/// Built once, with one entry per table row in table order. OnShow relies on this when it looks
	/// up the selection by unique index.
	/// </summary>
	void CreateList()
	{
		if (mListItem.Count > 0)
		{
			return;
		}

		for (int i = 0; i < mTableList.Count; i++)
		{
			GameObject charObject = GameObject.Instantiate(prefabItem);
			charObject.transform.parent = gridList.transform;

			UICharacterItem charItem = charObject.GetComponent<UICharacterItem>();
			charItem.SetData(mTableList[i]);

			mListItem.Add(charItem);
		}

		gridList.Reposition();
	}
}
