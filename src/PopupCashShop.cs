/*
 * Builds a scrolling cash shop from the shop table and lets the player pick one entry and buy it,
 * with the purchase path chosen by the entry's type. OnShow refreshes the cash label, builds the
 * list if it is empty, clears the selection, then sets the three tab toggles and scrolls to the
 * requested type. Every entry sits in one grid ordered by m_Order, so a tab only moves the scroll
 * bar. mSelectItem controls whether the buy button is enabled, and it is cleared after each buy
 * attempt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupCashShop : PopupBase
{
	public class Params : IParam
	{
		public eCASH_SHOP_TYPE mType;

		public Params(eCASH_SHOP_TYPE t)
		{
			mType = t;
		}
	}

	public UIButton btnClose;
	public UIButton btnBuy;
	public UILabel txtCash;
	public UILabel txtClearAds;
	public GameObject prefabItem;
	public GameObject goNotice;

	public UIToggle tgPackage;
	public UIToggle tgCash;
	public UIToggle tgCoin;
	public UIScrollView viewScroll;
	public UIGrid gridList;
	public UIScrollBar barScroll;

	List<UICashShopListItem> mListItem = new List<UICashShopListItem>();
	UICashShopListItem mSelectItem;

	void Start()
	{
		btnClose.SetEventOnClick((go) => { Hide(); });
		btnBuy.SetEventOnClick(EventTabBuy);

		tgCash.SetEventOnClick((go) => { UpdatePosition(eCASH_SHOP_TYPE.CASH); });
		tgCoin.SetEventOnClick((go) => { UpdatePosition(eCASH_SHOP_TYPE.EXCHANGE); });
		tgPackage.SetEventOnClick((go) => { UpdatePosition(eCASH_SHOP_TYPE.NOR_PACKAGE); });

		txtClearAds.text = STR.SYS_UI_CASH_CLEAR_ADS;
	}

	void OnEnable()
	{
		// The handler is added on enable and removed on disable, so the cash label only follows
		// cash changes while the popup is active.
		GameManager.ACCOUNT.EventChangeTotalCash += EventChangeTotalCash;
	}

	void OnDisable()
	{
		GameManager.ACCOUNT.EventChangeTotalCash -= EventChangeTotalCash;
	}

	void EventChangeTotalCash()
	{
		txtCash.text = GameManager.ACCOUNT.totalCash.ToString("N0");
	}

	protected override void OnShow(IParam param)
	{
		EventChangeTotalCash();

		CreateItem();
		EventTabItem(null);

		eCASH_SHOP_TYPE type = CAST_PARAM<Params>(param).mType;

		tgCash.value = (type == eCASH_SHOP_TYPE.CASH);
		tgCoin.value = (type == eCASH_SHOP_TYPE.EXCHANGE);
		tgPackage.value = (type == eCASH_SHOP_TYPE.NOR_PACKAGE);

		UpdatePosition(type);

		goNotice.SetActive(GameManager.isFreeModeAds && GameManager.isStageAds);

		if (SDKManager.hasProduct == false)
		{
			PopupMessageBox.Show(STR.POPUP_NOT_READY_SHOP);
		}
	}

	protected override void OnHide()
	{
	}

	/// <summary>
	/// Package types scroll to the top (0) and exchange to the bottom (1). Cash scrolls to the
	/// number of package rows divided by one less than the bar's step count. For example, 10 items
	/// give numberOfSteps 7 and fStep 6, and 3 package rows give 3 / 6 = 0.5. Any other type leaves
	/// the bar where it is.
	/// </summary>
	void UpdatePosition(eCASH_SHOP_TYPE type)
	{
		// numberOfSteps is set at the end of CreateItem, so this value is only meaningful after
		// the list has been built.
		float fStep = barScroll.numberOfSteps - 1;
		float fCount = (float)mListItem.FindAll((a) => { return a.dataRow.m_Type == (int)eCASH_SHOP_TYPE.NOR_PACKAGE || a.dataRow.m_Type == (int)eCASH_SHOP_TYPE.HERO_PACKAGE; }).Count;

		switch (type)
		{
			case eCASH_SHOP_TYPE.NOR_PACKAGE:
			case eCASH_SHOP_TYPE.HERO_PACKAGE:
				barScroll.value = 0.0f;
				break;
			case eCASH_SHOP_TYPE.CASH:
				barScroll.value = fCount / fStep;
				break;
			case eCASH_SHOP_TYPE.EXCHANGE:
				barScroll.value = 1.0f;
				break;
		}
	}

	void CreateItem()
	{
		// The selection is reset on every show, even when the existing list is reused, so the buy
		// button starts disabled.
		mSelectItem = null;
		btnBuy.isEnabled = mSelectItem != null;

		// The list is built once per popup instance. On later shows SetData is not called again,
		// so existing entries are not re-checked for sold-out.
		if (mListItem.Count > 0)
		{
			return;
		}

		List<Data_Shop_CashRow> listShopCash = new List<Data_Shop_CashRow>(TableManager._DATA_SHOP_CASH.m_Data.Values);

		listShopCash.Sort((a, b) =>
		{
			return a.m_Order.CompareTo(b.m_Order);
		});

		foreach (var row in listShopCash)
		{
			GameObject go = GameObject.Instantiate(prefabItem);
			UICashShopListItem item = go.GetComponent<UICashShopListItem>();

			item.SetData(row);

			// Sold-out rows are destroyed right away, so mListItem and the step count only include
			// entries that are on sale.
			if (item.isSoldout)
			{
				GameObject.Destroy(go);
				continue;
			}

			go.transform.parent = gridList.transform;
			item.SetGrid(gridList);
			item.SetScrollView(viewScroll);
			item.EventTab = EventTabItem;

			mListItem.Add(item);
		}

		gridList.Reposition();
		viewScroll.ResetPosition();

		// UpdatePosition divides by this value minus one.
		barScroll.numberOfSteps = mListItem.Count - 3;
	}

	/// <summary>
	/// Passing null clears every highlight and disables buy. List entries call this with themselves
	/// through EventTab.
	/// </summary>
	void EventTabItem(UICashShopListItem item)
	{
		mSelectItem = item;

		foreach (var a in mListItem)
		{
			a.Select(a == item);
		}

		btnBuy.isEnabled = mSelectItem != null;
	}

	void EventTabBuy(GameObject go)
	{
		if (null == mSelectItem)
		{
			return;
		}

		Data_Shop_CashRow row = mSelectItem.dataRow;

		if (row == null)
		{
			return;
		}

		// Cash and normal packages go straight to a store purchase. Hero packages first open a
		// package popup whose callback starts the purchase. Exchange asks yes or no before
		// spending cash for gold.
		switch ((eCASH_SHOP_TYPE)row.m_Type)
		{
			case eCASH_SHOP_TYPE.CASH:
			case eCASH_SHOP_TYPE.NOR_PACKAGE:
				{
					SDKManager.Purchase(row.ProductId());
				}
				break;
			case eCASH_SHOP_TYPE.HERO_PACKAGE:
				{
					PopupPackageBuy.Params param = new PopupPackageBuy.Params(row, (tf) =>
					{
						SDKManager.Purchase(row.ProductId());
					});

					PopupManager.ActivePopup<PopupPackageBuy>(param);
				}
				break;
			case eCASH_SHOP_TYPE.EXCHANGE:
				{
					PopupMessageBoxYN.Show(STR.SYS_POPUP_USE_CASH.Replace("[#CASH]", row.m_Price.ToString()), (tf) =>
					{
						// When UseCash returns false nothing is tracked, paid or shown. Tracking
						// and the reward only follow a successful spend.
						if (tf && GameManager.UseCash(row.m_Price))
						{
							AnalyticsManager.GemTrackingUse(row.m_Price, eTRACKING_TYPE.goldExchange, eTRACKING_ID.goldExchange(row.m_GetGold));

							GameManager.Payment(row);
							PopupMessageBox.Show(STR.POPUP_CASH_EXCHANGE.Replace("[#CASH]", row.m_Price.ToString()).Replace("[#COIN]", row.m_GetGold.ToString()));
						}
					});
				}
				break;
		}

		// The selection is cleared right after dispatch, before any popup is answered. The
		// callbacks captured row, so they still have the entry.
		EventTabItem(null);
	}
}
