/*
 * One product of the cash shop (a Data_Shop_Cash row): its icon, title and price, the price in cash
 * for a gold exchange and the store's price for the rest. A hero package whose hero is already
 * unlocked is sold out. A tap on the background passes this item to EventTab.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIDragScrollView))]
public class UICashShopListItem : MonoBehaviour
{
	public UIButton btnBG;
	public UISprite spIcon;
	public UILabel txtTitle;
	public UILabel txtPrice;
	public GameObject goSelect;

	public Data_Shop_CashRow dataRow;
	public bool isSoldout;

	public Action<UICashShopListItem> EventTab;

	void Start()
	{
		btnBG.SetEventOnClick((go) => { if (null != EventTab) EventTab(this); });
	}

	public void SetData(Data_Shop_CashRow row)
	{
		dataRow = row;

		eCASH_SHOP_TYPE type = (eCASH_SHOP_TYPE)row.m_Type;
		isSoldout = type == eCASH_SHOP_TYPE.HERO_PACKAGE && GameManager.CHARACTER.GetCharacterState(row.m_GetChar) == eCHARACTER_STATE.UNLOCK;

		spIcon.spriteName = row.m_Icon;
		txtTitle.text = STR.To(row.m_Title);
		txtPrice.text = (type == eCASH_SHOP_TYPE.EXCHANGE) ? row.m_Price.ToString("N0") : SDKManager.GetPrice(row.ProductId());
	}

	public void Select(bool tf)
	{
		goSelect.SetActive(tf);
	}

	public void SetGrid(UIGrid grid)
	{
		transform.parent = grid.transform;
	}

	public void SetScrollView(UIScrollView view)
	{
		GetComponent<UIDragScrollView>().scrollView = view;
	}
}
