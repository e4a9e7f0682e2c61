/*
 * Displays one entry of an item list built from a DataItem and a slot index. It fills in the name,
 * rarity, price and icons, or shows a locked empty look when the item has no row. Slots below 2
 * are priced in premium currency through GetCashPrice, and other slots use the coin price.
 * Clicking the background raises EventTab with this entry. Select and SoldOut switch the selection
 * and sold-out overlays.
 */
using System;
using UnityEngine;


public class UIWeaponListItem : MonoBehaviour
{
    public UIButton         btnBG;

    public UILabel          txtItemName;
    public UILabel          txtRare;
    public UILabel          txtPrice;

    public UISprite         spIcon;
    public UISprite         spIconPrice;

    public UIStateToggle    tgBG;
    public UIStateToggle    tgFrame;

    public DataItem         itemData;

    public GameObject       goItemIcon;
    public GameObject       goLock;
    public GameObject       goPremium;
    public GameObject       goPremiumSelect;
    public GameObject       goSoldOut;
    public GameObject       goProduct;
    public GameObject       goHightLight;
    public GameObject       goMyItem;
    public UISprite         spCharacterIcon;


    public System.Action<UIWeaponListItem> EventTab;

    public Data_Cha_ItemRow dataRow { get { return itemData.mRow; } }
    public int itemSlot { get; protected set; }

    /// <summary>
    /// Slots 0 and 1 count as cash items. This choice drives price, priceSpriteName, goPremium and
    /// whether Select disables the button.
    /// </summary>
    public bool isCashItem { get { return itemSlot < 2; } }
    public int cashPrice { get { return itemData.GetCashPrice(itemSlot); } }
    public int coinPrice { get { return itemData.coinPrice; } }
    public int price { get { return isCashItem ? cashPrice : coinPrice; } }
    public string priceSpriteName { get { return GameManager.ItemToSpriteName(isCashItem ? eITEM_INDEX.PREMIUM : eITEM_INDEX.CHIP); } }

    void Start()
    {
        btnBG.SetEventOnClick(go => { if (null != EventTab) EventTab(this); });
    }

    public void SetData(DataItem data, int slot)
    {
        itemData = data;
        itemSlot = slot;

        // With no row, the entry goes to its empty, locked state and UpdateMyIcon is skipped.
        if (null == dataRow)
        {
            SetEmpty();
            return;
        }

        txtItemName.text = GetItemName(dataRow);
        txtRare.text = dataRow.m_Rare.ToString();
        // "N0" adds digit grouping and drops decimals, so 12500 becomes "12,500" in a culture that
        // uses commas.
        txtPrice.text = price.ToString("N0");
        spIconPrice.spriteName = priceSpriteName;
        spIcon.spriteName = dataRow.m_ItemIcon;

        tgBG.SetToggleState(dataRow.RankUI());
        tgFrame.SetToggleState(data.frameUI);

        goPremium.SetActive(isCashItem);
        // The highlight appears only for frameUI values of 4 or more.
        goHightLight.SetActive(data.frameUI >= 4);

        goItemIcon.SetActive(true);
        goLock.SetActive(false);

        UpdateMyIcon();
    }

    void UpdateMyIcon()
    {
        if (null == dataRow)
            return;

        // goMyItem shows only when the item's unit style equals the selected character. It is
        // forced off if that character has no table row.
        goMyItem.SetActive(dataRow.m_UnitStyle == BattleManager.SELECT_CHARACTER);
        var selectedChara = TableManager._DATA_CHA.GetRow(BattleManager.SELECT_CHARACTER);
        if (null == selectedChara)
        {
            goMyItem.SetActive(false);
            return;
        }

        var equipped = DataItem.GetItem(itemData.mRow.m_UnitStyle, (ePART_TYPE)itemData.mRow.m_Part);
        // The face is NORMAL when an item is already equipped for this unit style and part and
        // costs at least as many coins as this one. Otherwise, including when nothing is equipped,
        // the face is HAPPY.
        if (equipped.hasData && equipped.coinPrice >= itemData.coinPrice)
        {
            spCharacterIcon.spriteName = selectedChara.m_Face.To(UIFace.eFACE.NORMAL);
        }
        else
        {
            spCharacterIcon.spriteName = selectedChara.m_Face.To(UIFace.eFACE.HAPPY);
        }
    }

    string GetItemName(Data_Cha_ItemRow row)
    {
        System.Text.StringBuilder stm = new System.Text.StringBuilder();

        // The name text is two lines: a key built from unit style, rarity and part, then a line
        // from the type. Both read dataRow, not the row argument.
        stm.Append("ITEM_NAME_".To(dataRow.m_UnitStyle, "_", dataRow.m_Rare, "_", dataRow.m_Part));
        stm.AppendLine();
        stm.Append("ITEM_TYPE_".To(dataRow.m_Type));

        return stm.ToString();
    }

    public void SetEmpty()
    {
        txtRare.text = "0";
        spIcon.spriteName = string.Empty;
        txtItemName.text = string.Empty;
        txtPrice.text = "0";

        // Toggle state 0 and the lock overlay mark an unfilled slot.
        tgBG.SetToggleState(0);
        tgFrame.SetToggleState(0);
        goItemIcon.SetActive(false);

        goLock.SetActive(true);
        goPremium.SetActive(false);
    }

    public void Select(bool tf)
    {
        // The button is disabled only while a non-cash item is selected. A selected premium item
        // stays clickable.
        btnBG.isEnabled = !(tf && !isCashItem);
        goPremiumSelect.SetActive(tf);
    }

    public void SoldOut(bool tf)
    {
        // The sold-out and product overlays are always opposites.
        goSoldOut.SetActive(tf);
        goProduct.SetActive(!tf);
    }
}
