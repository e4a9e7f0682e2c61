/*
 * One medal shop slot. SetData stores the row, slot number and sold-out flag and sets what is
 * visible, and a tap on the background passes this item to EventTab. The special slot uses the
 * row's special count and price in place of the normal ones.
 */
using UnityEngine;

public class UIMedalListItem : MonoBehaviour {

	public UIButton	btnBG;
	public UILabel 	txtItemName;
	public UILabel 	txtPrice;
	public UISprite	spIcon;
	public GameObject goProduct;
	public GameObject goSoldOut;

	public GameObject goSpecial;
	public GameObject goSpecialSelect;

	public System.Action<UIMedalListItem> EventTab;

	public Data_Shop_MedalRow dataRow{
		get;
		set;
	}

	public bool isSpecial{
		get{
			return ((int)eMEDAL_SHOP_SLOT.SPECIAL) == itemSlot;
		}
	}

	public bool isSoldOut{
		get; protected set;
	}
	
	public int itemSlot{
		get; protected set;
	}

	public int itemCount{
		get{
			return isSpecial ? dataRow.m_SpecialCount : dataRow.m_Count;
		}
	}

	public int itemPrice{
		get{
			return isSpecial ? dataRow.m_SpecialPrice : dataRow.m_Price;
		}
	}
	// Use this for initialization
	void Start () {

		btnBG.SetEventOnClick( (go) => {
			if( null != EventTab )
			{
				EventTab( this );
			}
		});
	}

	public void SetData( Data_Shop_MedalRow row, int slot, bool soldout )
	{
		dataRow = row;
		itemSlot = slot;
		isSoldOut = soldout;

		goSoldOut.SetActive( soldout );
		goProduct.SetActive( !soldout );

		goSpecial.SetActive( isSpecial && !isSoldOut );

		// Sold-out slots and a null row skip the text and icon, which keeps whatever an earlier
		// SetData wrote under the hidden product group.
		if( null == dataRow || soldout )return;

		txtItemName.text = GetItemName( dataRow );
		// N0 adds group separators and no decimals, so 12500 shows as 12,500 in an English
		// culture.
		txtPrice.text = itemPrice.ToString("N0");
		spIcon.spriteName = dataRow.m_Icon;

	}

	string GetItemName( Data_Shop_MedalRow row )
	{
		return STR.To( "ITEM_MEDAL_SHOP_LIST_", row.m_ItemIndex ).Replace("[#COUNT]",itemCount.ToString());
	}

	public void SetSoldOut()
	{
		isSoldOut = true;
		goSoldOut.SetActive( isSoldOut );
		goProduct.SetActive( !isSoldOut );
		goSpecial.SetActive( false );
	}

	/// <summary>
	/// Selecting disables the button for a normal slot but leaves a special slot clickable, and
	/// deselecting re-enables both. The select highlight follows tf in either case.
	/// </summary>
	public void Select( bool tf )
	{
		btnBG.isEnabled = !(tf && !isSpecial);
		goSpecialSelect.SetActive( tf );
	}

}
