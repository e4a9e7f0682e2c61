/*
 * Shows the selected character's stats and upgrade level and lets the player spend up-points on
 * one upgrade row at a time. OnShow loads the character's upgrade rows into mDataList, and every
 * other method indexes cards and list items by position in that list. The upgrade level is always
 * recomputed as one plus the sum of the per-row upgrade counts, then looked up in the
 * upgrade-point table for the next cost and the reset price. A purchase runs through the card-pick
 * coroutine, which raises a row and deducts points, while EventChangeTotalUpPoint refreshes every
 * label as long as the popup is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PopupCharacterUpgrade : PopupBase
{
    public UIButton btnClose;
    public UILabel txtCharacterName;
    public UISprite spCharacterIcon;
    public UILabel txtHp;
    public UILabel txtAtk;
    public UILabel txtDef;
    public UILabel txtMoveSpd;
    public UILabel txtAtkSpd;
    public UILabel txtCriChance;
    public UILabel txtCriDamage;
    public UILabel txtHpRegen;
    public UILabel txtTitle;
    public UILabel txtUpPoint;
    public GameObject goUpdgradeReady;
    public GameObject goUpdgradeList;
    public GameObject goUpgradeEnable;
    public GameObject goUpgradeDisable;

    public UILabel txtUpgradeLevel;
    public UILabel txtNextLevel;
    public UILabel txtUpgradeState;
    public UILabel txtUpgrade;
    public UILabel txtUpgradeAble;
    public UILabel txtUpgradeUnAble;
    public UILabel txtReset;
    public UILabel txtResetPrice;
    public UILabel txtNextUpgradePoint;

    public UIButton btnUpgrade;
    public UIButton btnUpgradeReset;
    public UIButton btnUpgradeState;
    public GameObject prefabUpgradeItem;
    public UIScrollView viewUpgradeList;
    public UIGrid girdUpgradeList;

    public UIGrid girdCardList;
    public GameObject goCardList;
    public UIButton btnHideCardList;


    /// <summary>
    /// Upgrade rows of the selected character, replaced on each OnShow; their order decides which
    /// card or list item shows which row.
    /// </summary>
    protected List<Data_Cha_PointUpgradeRow> mDataList = new List<Data_Cha_PointUpgradeRow>();
    /// <summary>
    /// Set while a card-pick animation runs so further taps are ignored; only HideUpgradeCard
    /// clears it.
    /// </summary>
    protected bool isUpgrade = false;
    /// <summary>
    /// Cards assigned in the inspector; only the first mDataList.Count of them get data, so rows
    /// beyond the card count never get a card.
    /// </summary>
    public List<UICharacterUpgradeCard> mCardList = new List<UICharacterUpgradeCard>();
    /// <summary>
    /// List items created on demand and reused; the list only grows, and surplus items are hidden.
    /// </summary>
    private List<UICharacterUpgradeListItem> mItemList = new List<UICharacterUpgradeListItem>();

    void Start()
    {
        btnClose.SetEventOnClick(a => Hide());
        txtTitle.text = STR.SYS_UI_BTN_CHARACTER_UPGRADE;
        txtNextLevel.text = STR.SYS_POP_POINT_UPGRADE_NEXT;
        txtUpgradeState.text = STR.SYS_POP_POINT_UPGRADE_STATE;
        txtUpgrade.text = STR.SYS_POP_POINT_UPGRADE_BUTTON;
        txtReset.text = STR.SYS_POP_POINT_UPGRADE_RESET;
        txtUpgradeAble.text = STR.SYS_POP_POINT_UPGRADE_ABLE;
        txtUpgradeUnAble.text = STR.SYS_POP_POINT_UPGRADE_UNABLE;

        btnUpgrade.SetEventOnClick(go => ShowUpgradeCard());
        btnUpgradeReset.SetEventOnClick(go => PopupManager.ActivePopup<PopupCharacterUpgradeReset>());
        btnUpgradeState.SetEventOnClick(go => ShowUpgradeList(UICharacterUpgradeListItem.eTYPE.VIEW));
        btnHideCardList.SetEventOnClick(go => HideUpgradeCard());
    }

    protected override void OnShow(IParam param)
    {
        // The rows must be loaded before the refresh below, because EventUpPointChange reads
        // mDataList to compute the level.
        mDataList = TableManager._DATA_CHA_POINTUPGRADE.GetList(BattleManager.SELECT_CHARACTER);
        HideUpgradeCard();
        ShowUpgradeInfo();
        // Called directly because the event only fires on later changes to the point total.
        EventUpPointChange();
        if (GameManager.SHOW_UPGRADE_GUIDE)
            PopupManager.ActivePopup<PopupCharacterUpgradeGuide>();
    }

    protected override void OnHide()
    {
        StopAllCoroutines();
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled popup does not refresh; OnDisable removes
        // the same handler.
        GameManager.ACCOUNT.EventChangeTotalUpPoint += EventUpPointChange;
    }

    void OnDisable()
    {
        GameManager.ACCOUNT.EventChangeTotalUpPoint -= EventUpPointChange;
    }

    void EventUpPointChange()
    {
        txtUpPoint.text = GameManager.ACCOUNT.totalUpPoint.ToString();
        UpdateCharacter();
        UpdateHeroInfo();
        UpdateUpgradeInfo();
    }

    private void ShowUpgradeCard()
    {
        // Stops a second tap from rebinding the cards and restarting the fade while the list is
        // already shown.
        if (goCardList.activeInHierarchy)
            return;

        for (int i = 0; i < mCardList.Count; i++)
        {
            // With 3 rows and 4 cards, cards 0 to 2 get data and card 3 is hidden.
            mCardList[i].SetActive((mDataList.Count > i));
            if (mDataList.Count > i)
            {
                mCardList[i].SetData(mDataList[i]);
                // Assigning rather than adding keeps one handler per card across repeated opens.
                mCardList[i].EventTabUpgrade = EventTabUpgrade;
            }
        }

        girdCardList.Reposition();

        goCardList.SetActive(true);
        // Begin starts a fade toward 0; from and to are overwritten next so the list fades in from
        // 0 to 1 over 0.2 s.
        TweenAlpha tw = TweenAlpha.Begin(goCardList, 0.2f, 0); ;
        tw.from = 0;
        tw.to = 1;
    }

    private void HideUpgradeCard()
    {
        isUpgrade = false;
        TweenAlpha.Begin(goCardList, 0.0f, 0);
        goCardList.SetActive(false);
        // Stopping coroutines cancels a card pick in progress, so closing the list early never
        // reaches the upgrade and point deduction at the end of coSelectCard.
        StopAllCoroutines();
    }

    private void ShowUpgradeList(UICharacterUpgradeListItem.eTYPE type)
    {
        goUpdgradeReady.SetActive(false);
        goUpdgradeList.SetActive(true);
        // Creates only the missing items: with 2 existing items and 5 rows, items for indexes 2 to
        // 4 are instantiated.
        for (int i = mItemList.Count; i < mDataList.Count; i++)
        {
            GameObject clone = Instantiate(prefabUpgradeItem);
            clone.transform.parent = girdUpgradeList.transform;
            mItemList.Add(clone.GetComponent<UICharacterUpgradeListItem>());
        }

        for (int i = 0; i < mItemList.Count; i++)
        {
            mItemList[i].SetActive((mDataList.Count > i));
            if (mDataList.Count > i)
            {
                mItemList[i].SetData(mDataList[i], type);
                mItemList[i].EventTabUpgrade = EventTabUpgrade;
            }
        }



        girdUpgradeList.Reposition();
        // Called after Reposition so the scroll view starts from the newly laid-out grid.
        viewUpgradeList.ResetPosition();
    }

    private void ShowUpgradeInfo()
    {
        goUpdgradeReady.SetActive(true);
        goUpdgradeList.SetActive(false);
    }

    private void UpdateUpgradeInfo()
    {
        // Starts at 1, so with no upgrades bought the level is 1 and the label shows LV0; upgrade
        // counts of 2, 0 and 1 give level 4, shown as LV3.
        int upgradeLevel = 1;
        foreach (var row in mDataList)
        {
            upgradeLevel += GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
        }

        txtUpgradeLevel.text = "LV" + (upgradeLevel - 1);



        // If the table has no row for the current level, upgrading is disabled, the reset price
        // shows 0 and the method stops.
        var pointrow = TableManager._DATA_UPGRADEPOINT.GetRow(upgradeLevel);
        if (pointrow == null)
        {
            btnUpgrade.isEnabled = false;
            txtResetPrice.text = "0";
            txtNextUpgradePoint.text = "-";

            goUpgradeEnable.SetActive(false);
            goUpgradeDisable.SetActive(true);

            return;
        }

        txtResetPrice.text = pointrow.m_ResetGem.ToString();

        // The next cost is the NeedPoint of the following level's row: at level 4 that is row 5;
        // if that row is missing, the cost shows "-" and the upgrade is disabled.
        var pointrownext = TableManager._DATA_UPGRADEPOINT.GetRow(upgradeLevel + 1);
        bool canUpgrade = (pointrownext != null) ? (pointrownext.m_NeedPoint <= GameManager.ACCOUNT.totalUpPoint) : false;

        if (pointrownext != null)
        {
            // Red marks a cost higher than the points held.
            txtNextUpgradePoint.color = (pointrownext.m_NeedPoint <= GameManager.ACCOUNT.totalUpPoint) ? Color.white : Color.red;
            txtNextUpgradePoint.text = pointrownext.m_NeedPoint.ToString();
        }
        else
        {
            txtNextUpgradePoint.text = "-";
        }

        btnUpgrade.isEnabled = canUpgrade;

        goUpgradeEnable.SetActive(canUpgrade);
        goUpgradeDisable.SetActive(!canUpgrade);
    }

    private void UpdateHeroInfo()
    {
        DataCharacter _data = new DataCharacter(BattleManager.SELECT_CHARACTER);
        txtHp.text = _data.GetTypeValue(eLEVEL_TYPE.MAX_HP);
        txtAtk.text = _data.GetTypeValue(eLEVEL_TYPE.ATTACK);
        txtDef.text = _data.GetTypeValue(eLEVEL_TYPE.SHIELD);
        txtMoveSpd.text = _data.GetTypeValue(eLEVEL_TYPE.MOVE_SPEED);
        txtAtkSpd.text = _data.GetTypeValue(eLEVEL_TYPE.ATTACK_SPEED);
        txtCriChance.text = _data.GetTypeValue(eLEVEL_TYPE.CRI_CHANCE);
        txtCriDamage.text = _data.GetTypeValue(eLEVEL_TYPE.CRI_DAMAGE);
        txtHpRegen.text = _data.GetTypeValue(eLEVEL_TYPE.HP_REGEN);
    }

    private void UpdateCharacter()
    {
        var uniqueIndex = BattleManager.SELECT_CHARACTER;
        var charData = TableManager._DATA_CHA.GetRow(uniqueIndex);
        if (charData == null)
        {
            spCharacterIcon.spriteName = string.Empty;
            txtCharacterName.text = string.Empty;
            return;
        }

        spCharacterIcon.spriteName = UIFace.To(charData.m_Face);
        txtCharacterName.text = "SYS_CHARACTER_NAME_".To(charData.m_UniqueIndex);
    }


    private void EventTabUpgrade(UICharacterUpgradeListItem item)
    {
        // List-item handler; it raises the row first and then recounts the level. The cost taken
        // is therefore that of the new level, the same row UpdateUpgradeInfo showed as the next
        // cost. For example, a sum of 3 becomes 4, the level becomes 5, and row 5's NeedPoint is
        // deducted.
        var upgradevalue = GameManager.CHARACTER.GetUpgrade(item.dataRow.m_UniqueIndex);
        GameManager.CHARACTER.SetUpgrade(item.dataRow.m_UniqueIndex, upgradevalue + 1);

        int upgradeLevel = 1;
        foreach (var row in mDataList)
        {
            upgradeLevel += GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
        }
        var pointrow = TableManager._DATA_UPGRADEPOINT.GetRow(upgradeLevel);
        if (pointrow == null)
            return;
        GameManager.ACCOUNT.totalUpPoint -= pointrow.m_NeedPoint;
        ShowUpgradeInfo();
    }

    private void EventTabUpgrade(UICharacterUpgradeCard item)
    {
        // Blocks taps on other cards while the pick animation runs.
        if (isUpgrade)
            return;

        isUpgrade = true;

        StartCoroutine(coSelectCard(item));
    }

    private IEnumerator coSelectCard(UICharacterUpgradeCard item)
    {
        yield return null;

        // Every card except the picked one slides 800 units up over 0.3 s.
        for (int i = 0; i < mCardList.Count; i++)
        {
            if (mCardList[i] == item)
                continue;
            var pos = mCardList[i].transform.localPosition;
            pos.y += 800;
            TweenPosition.Begin(mCardList[i].gameObject, 0.3f, pos);
        }

        yield return new WaitForSeconds(0.5f);

        {
            // Moves the picked card to Vector3.zero and polls each frame until the tween disables
            // itself on finishing.
            TweenPosition tw = TweenPosition.Begin(item.gameObject, 0.2f, Vector3.zero, true);
            while (tw.enabled)
                yield return null;
        }

        // Both effect tweens are rewound before playing, so a card used again replays them from
        // the start.
        item.twCardEffectScale.ResetToBeginning();
        item.twCardEffectScale.PlayForward();

        item.twCardEffectAlpha.ResetToBeginning();
        item.twCardEffectAlpha.PlayForward();

        item.goEffect.SetActive(true);
        GameManager.PlayFX("fx_levelup");
        // Waits on the scale tween only, then holds another 1.5 s before the upgrade is applied.
        while (item.twCardEffectScale.enabled)
            yield return null;

        yield return new WaitForSeconds(1.5f);

        // The purchase happens only after the whole animation, with the same level recount and
        // cost rule as the list-item handler.
        var upgradevalue = GameManager.CHARACTER.GetUpgrade(item.dataRow.m_UniqueIndex);
        GameManager.CHARACTER.SetUpgrade(item.dataRow.m_UniqueIndex, upgradevalue + 1);

        int upgradeLevel = 1;
        foreach (var row in mDataList)
        {
            upgradeLevel += GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
        }
        var pointrow = TableManager._DATA_UPGRADEPOINT.GetRow(upgradeLevel);
        if (pointrow == null)
            yield break;

        GameManager.ACCOUNT.totalUpPoint -= pointrow.m_NeedPoint;
        ShowUpgradeInfo();
        item.goEffect.SetActive(false);
        {
            // Fades the card list from 1 to 0 over 0.3 s and waits for it to finish;
            // HideUpgradeCard then clears isUpgrade.
            TweenAlpha tw = TweenAlpha.Begin(goCardList, 0.3f, 0); ;
            tw.from = 1;
            tw.to = 0;
            while (tw.enabled)
                yield return null;
        }


        HideUpgradeCard();

    }

}
