/*
 * Displays one building slot, identified by an index, and turns its taps into building actions.
 * SetData reads the slot's type, state, level and wave from GameManager.BUILD, looks up the
 * matching table row, and switches panels, buttons and labels from the three derived flags
 * isEmtpy, isComplete and isRefresh. Start wires the click handlers once, and they call back into
 * SetData or the Update helpers after changing building data. Every enabled instance sits in a
 * shared static list, so opening one slot's menu closes the others. Menus open and close through
 * their tweens, and a pending close is cancelled when the menu reopens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBuildInfo : MonoBehaviour
{
    public GameObject goBuildInfo;

    public GameObject goBtnAdd;
    public UIWidget btnAdd;
    public UIButton btnComplete;
    public UIWidget btnMenu;
    public UIWidget btnLock;
    public UIWidget btnUnLock;
    public UIButton btnReadySoon;

    public UILabel txtReadySoon;
    public UILabel txtCashReadyPrice;
    public UILabel txtBuilding;
    public UILabel txtBuildComplete;
    public UILabel txtProductComplete;
    public UILabel txtProduction;
    public UILabel txtRefresh;

    public GameObject goBuildProgress;
    public GameObject goBuildComplete;
    public GameObject goProductComplete;
    public GameObject goRefreshFree;

    public UILabel txtLevel;
    public UILabel txtBonusValue;
    public UILabel txtBonusNextValue;

    public UISprite spBuildIcon;
    public GameObject[] goStartEnable;

    [System.Serializable]
    public class UIMenu
    {
        public GameObject goMenu;
        public void Show() { goMenu.SetActive(true); UITweener[] tws = goMenu.GetComponentsInChildren<UITweener>(); foreach(UITweener fe in tws) fe.PlayForward(); }
        public void Hide() { goMenu.SetActive(false); }
        /// <summary>
        /// Plays every child tween in reverse and waits for the longest delay plus duration before
        /// deactivating. For example, tweens of 0.2+0.3 and 0+0.4 seconds give a wait of 0.5
        /// seconds.
        /// </summary>
        public IEnumerator coHide() { UITweener[] tws = goMenu.GetComponentsInChildren<UITweener>(); float maxduration = 0f; foreach (UITweener fe in tws) { fe.PlayReverse(); maxduration = Mathf.Max(maxduration, fe.delay + fe.duration); } yield return new WaitForSeconds(maxduration); Hide(); }
    };

    public UIMenu menuStore;
    public UIMenu menuBonus;
    public UIMenu menuProduct;
    public UIMenu menuColosseum;
    public UIMenu menuProgress;

    [HideInInspector] public eBUILD_TYPE mType;
    [HideInInspector] public eBUILD_STATE mState;
    [HideInInspector] public int mLevel = 0;
    [HideInInspector] public int mWave = 0;
    [HideInInspector] public Data_BuildRow mRow = null;

    public List<UIButton> btnUpgrades;
    public List<UIButton> btnDestroy;
    public List<UIButton> btnActions;
    public List<UILabel> txtProgress;
    public List<UISprite> spProductIcon;
    public UIButton btnColosseumEnter;

    // all list
    private static List<UIBuildInfo> mAllList = new List<UIBuildInfo>();
    public int mIndex { get; protected set; }
    /// <summary>
    /// A slot counts as empty when it has no table row, or its type or state is the enum default,
    /// or its state is BLANK.
    /// </summary>
    public bool isEmtpy { get { if (mRow == null) return true; if (mType == default(eBUILD_TYPE)) return true; if (mState == default(eBUILD_STATE)) return true; if (mState == eBUILD_STATE.BLANK) return true; return false; } }
    /// <summary>
    /// Ready to collect when construction has reached its build wave (for example m_BuildWave 5
    /// with mWave 5), or when a finished producer type (the two mills, iron works, gemstone mine)
    /// has reached its reward wave and has a reward item index above zero.
    /// </summary>
    public bool isComplete { get { if (isEmtpy) return false; switch (mState) { case eBUILD_STATE.CONSTRUCT: if (mRow.m_BuildWave <= mWave) return true; break; case eBUILD_STATE.COMPLETE: if (mRow.m_RewardWave <= mWave) { switch (mType) { case eBUILD_TYPE.GRAIN_MILL: case eBUILD_TYPE.WOOD_MILL: case eBUILD_TYPE.IRON_WORKS: case eBUILD_TYPE.GEMSTONE_MINE: if (mRow.m_RewardIndex > 0) return true; break; } } break; } return false; } }

    /// <summary>
    /// Only finished weapon and armor shops can be refreshed, once the current wave reaches the
    /// row's reward wave.
    /// </summary>
    public bool isRefresh { get { if (isEmtpy) return false; if (mState != eBUILD_STATE.COMPLETE) return false; if (mType != eBUILD_TYPE.ARMOR_SHOP && mType != eBUILD_TYPE.WEAPON_SHOP)return false; return (mRow.m_RewardWave <= mWave); } }

    // Use this for initialization
    private void Start()
    {
        NGUIExtensions.SetEventOnClick(btnAdd, delegate (GameObject go) { PopupManager.ActivePopup<PopupBuilding>(new PopupBuilding.Params(mIndex)); });
        NGUIExtensions.SetEventOnClick(btnComplete, delegate (GameObject go) {
            switch (mState)
            {
                case eBUILD_STATE.CONSTRUCT:
                    // Finishing construction is passed to the build manager along with the current
                    // row.
                    GameManager.BUILD.ConstructionComplete(mIndex, mRow);
                    break;
                case eBUILD_STATE.COMPLETE:
                    switch (mType)
                    {
                        case eBUILD_TYPE.GRAIN_MILL:
                        case eBUILD_TYPE.WOOD_MILL:
                        case eBUILD_TYPE.IRON_WORKS:
                        case eBUILD_TYPE.GEMSTONE_MINE:
                            // For producer types, one material effect is spawned per reward unit
                            // at the button's position. The complete marker and button are hidden
                            // at once so the reward can't be claimed twice, and GetReward runs
                            // only after the 1.5-second effect.
                            if (mRow.HaveReward())
                            {
                                eITEM_INDEX itemIndex = (eITEM_INDEX)mRow.m_RewardIndex;
                                int itemCount = mRow.m_RewardCount;
                                for(int i =0; i< itemCount; i++)
                                    UIMaterialManager.Show(itemIndex, btnComplete.transform.position);
                                goProductComplete.SetActive(false);
                                NGUIExtensions.SetActive(btnComplete, false);
                                StartCoroutine(coWaitForReward(1.5f)); // 1.5초후에 처리
                                UIMaterialManager.ShowText(itemIndex, itemCount, 1.5f);
                            }
                            break;
                        default:
                            // Other finished types collect straight away and refresh the product
                            // display at once.
                            GameManager.BUILD.GetReward(mIndex, mRow);
                            UpdateProductInfo();
                            break;
                    }
                    GameManager.PlayFX("fx_get_item");
                    break;
            }
        });
        // Opens this slot's menu and closes the menu of every other slot in the list.
        NGUIExtensions.SetEventOnClick(btnMenu, delegate (GameObject go) { foreach (UIBuildInfo bi in mAllList) { if (bi == this) bi.ShowMenu(); else { bi.HideMenu(); } } });
        // These four widgets forward drags and presses to the hide-all object, so touches that
        // start on them still reach it.
        InitCustomScrollEvent(btnUnLock.gameObject);
        InitCustomScrollEvent(btnLock.gameObject);
        InitCustomScrollEvent(btnMenu.gameObject);
        InitCustomScrollEvent(btnAdd.gameObject);

        NGUIExtensions.SetEventOnClick(btnReadySoon, delegate (GameObject go)
        {
            // Instant finish only applies while the slot is under construction.
            if (mRow == null || mState != eBUILD_STATE.CONSTRUCT) return;
            HideMenu();

            PopupMessageBoxYN.Show(STR.SYS_POPUP_USE_CASH.Replace("[#CASH]", mRow.m_CashBuild.ToString()), delegate (bool tf) {
                // Cash is spent only after the player confirms and UseCash succeeds. Setting the
                // wave to m_BuildWave makes isComplete true, and SetData redraws the slot.
                if (tf && GameManager.UseCash(mRow.m_CashBuild)) {
                    GameManager.BUILD.SetWave(mIndex, mRow.m_BuildWave);
                    SetData(mIndex);
                    AnalyticsManager.GemTrackingUse(mRow.m_CashBuild, eTRACKING_TYPE.finishBuild, eTRACKING_ID.build(mRow, mLevel));
                }
            });
        });
        foreach (UIButton btn in btnDestroy) NGUIExtensions.SetEventOnClick(btn, delegate (GameObject go) { HideMenu(); PopupManager.ActivePopup<PopupDistroy>(new PopupDistroy.Params(mIndex)); });
        foreach (UIButton btn in btnUpgrades) NGUIExtensions.SetEventOnClick(btn, delegate (GameObject go) { HideMenu(); PopupManager.ActivePopup<PopupUpgrade>(new PopupUpgrade.Params(mIndex)); });
        foreach (UIButton btn in btnActions) NGUIExtensions.SetEventOnClick(btn, EventTabAction);
        foreach (GameObject go in goStartEnable) go.SetActive(true);

        txtReadySoon.text = STR.SYS_UI_BTN_READY_SOON;
        txtBuilding.text = STR.SYS_UI_INFO_BUILDING;
        txtBuildComplete.text = STR.SYS_UI_INFO_BUILD_COMPLETE;
        txtProductComplete.text = STR.SYS_UI_INFO_PRODUCT_COMPLETE;
        txtProduction.text = STR.SYS_UI_INFO_PRODUCTION;
        txtRefresh.text = STR.SYS_SHOP_REFRESH;

        NGUIExtensions.SetEventOnClick(btnLock, delegate (GameObject go)
        {
            PopupMessageBox.Show(STR.To("BUILD_AREA_UNLOCK_TEXT_", mIndex));
        });
        NGUIExtensions.SetEventOnClick(btnUnLock, EventTabUnlock);
        NGUIExtensions.SetEventOnClick(btnColosseumEnter, EventTabColosseumEnter);

        // Starts the once-per-second check of the shop refresh state.
        StartCoroutine(coUpdateForSec());
    }
    /// <summary>
    /// Every second, switches a finished shop between its info panel and the free-refresh marker,
    /// then schedules itself again.
    /// </summary>
    private IEnumerator coUpdateForSec()
    {
        yield return new WaitForSeconds(1.0f);

        if (mType == eBUILD_TYPE.ARMOR_SHOP || mType == eBUILD_TYPE.WEAPON_SHOP)
        {
            if (mState == eBUILD_STATE.COMPLETE)
            {
                goBuildInfo.SetActive(!isRefresh);
                goRefreshFree.SetActive(isRefresh);
            }
        }
        StartCoroutine(coUpdateForSec());
    }
    /// <summary>
    /// Collects the producer reward after the material effect has had time to play.
    /// </summary>
    private IEnumerator coWaitForReward(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameManager.BUILD.GetReward(mIndex, mRow);
        UpdateProductInfo();
    }

    // all list esetup
    private void OnEnable()
    {
        // Destroyed instances compare equal to null in Unity, so they are dropped before this one
        // is added.
        mAllList.RemoveAll(delegate (UIBuildInfo r) { return r == null; });
        mAllList.Add(this);
    }
    public static void HideAll()
    {
        mAllList.RemoveAll(delegate (UIBuildInfo r) { return r == null; });
        foreach (UIBuildInfo bi in mAllList) { bi.HideMenu(); }
    }

    public void SetData(int idx)
    {
        mIndex = idx;

        int lockstage = 0;
        // The unlock stage comes from a string table entry. If it is missing or not a number,
        // TryParse leaves 0, which means the area has no lock.
        int.TryParse(STR.To("BUILD_AREA_UNLOCK_STAGE_", mIndex),out lockstage);

        mType = GameManager.BUILD.GetType(mIndex);
        mState = GameManager.BUILD.GetState(mIndex);
        mLevel = GameManager.BUILD.GetLevel(mIndex);
        mWave = GameManager.BUILD.GetWave(mIndex);

        mRow = TableManager._DATA_BUILD.GetRow(mType, mLevel);

        txtLevel.text = mLevel.ToString();

        // The area is locked only when it has an unlock stage that hasn't been cleared yet.
        bool locked = lockstage != 0 && !GameManager.STAGE.IsClearStage(lockstage);
        NGUIExtensions.SetActive(btnLock, locked);
        // The unlock button appears for an unlocked area whose state is still the enum default.
        // The add button needs the BLANK state instead.
        NGUIExtensions.SetActive(btnUnLock, mState == default(eBUILD_STATE) && !locked);
        goBtnAdd.SetActive(mState == eBUILD_STATE.BLANK && isEmtpy && !locked);


        // The panels are mutually exclusive: info for a finished building with nothing to collect
        // or refresh, progress while building, complete once the build wave is reached.
        goBuildInfo.SetActive(mState == eBUILD_STATE.COMPLETE && !isComplete && !isRefresh);
        goBuildProgress.SetActive(mState == eBUILD_STATE.CONSTRUCT && !isComplete);
        goBuildComplete.SetActive(mState == eBUILD_STATE.CONSTRUCT && isComplete);
        goRefreshFree.SetActive(isRefresh);
        NGUIExtensions.SetActive(btnComplete, isComplete);
        NGUIExtensions.SetActive(btnMenu, !isEmtpy && !isComplete);

        menuStore.Hide();
        // Upgrade buttons show only while the table has a row for the next level.
        Data_BuildRow nextRow = TableManager._DATA_BUILD.GetRow(mType, mLevel + 1);
        bool hasNextLevel = nextRow == null ? false : true;
        foreach (UIButton btn in btnUpgrades)
            NGUIExtensions.SetActive(btn, hasNextLevel);
            
        UpdateProgress();
        UpdateBonusValue();
        UpdateProductInfo();
    }
    /// <summary>
    /// Writes the progress text to every progress label and sets the building icon. Construction
    /// shows "wave 3/5". A producing building shows "3/8" without the prefix. A reached reward
    /// wave, or a row with no reward, leaves the text empty.
    /// </summary>
    private void UpdateProgress()
    {
        if (isEmtpy) return;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        switch (mState)
        {
            case eBUILD_STATE.CONSTRUCT:
                if (isComplete == false)
                {
                    sb.Append("wave ");
                    sb.Append(mWave);
                    sb.Append("/");
                    sb.Append(mRow.m_BuildWave);
                }
                break;
            case eBUILD_STATE.COMPLETE:
                if (mRow.m_RewardWave <= mWave)
                {
                }
                else
                {
                    if (mRow.HaveReward())
                    {
                        sb.Append(mWave);
                        sb.Append("/");
                        sb.Append(mRow.m_RewardWave);
                    }
                }
                break;
        }
        foreach (UILabel lbl in txtProgress) lbl.text = sb.ToString();
        spBuildIcon.spriteName = mRow.m_Icon;
    }
    private void UpdateBonusValue()
    {
        if (isEmtpy) return;

        // Fills the localized per-type template by replacing [#VALUE] with this level's reward
        // count.
        txtBonusValue.text = STR.To("BUILD_VALUE_", mRow.m_Type).Replace("[#VALUE]", mRow.m_RewardCount.ToString());
        Data_BuildRow nextRow = TableManager._DATA_BUILD.GetRow(mType, mLevel + 1);
        if (nextRow != null)
        {
            txtBonusNextValue.text = STR.To("BUILD_NEXTVALUE_", mRow.m_Type).Replace("[#VALUE]", nextRow.m_RewardCount.ToString());
        }
        else
        {
            // The last level has no next row, so a colored "(MAX)" marker in NGUI markup is shown
            // instead.
            txtBonusNextValue.text = "[6B533DFF](MAX)";
        }
    }
    private void UpdateProductInfo()
    {
        if (isEmtpy) return;

        foreach (UISprite sp in spProductIcon)
            sp.spriteName = GameManager.ItemToSpriteName(mRow.m_RewardIndex);
        // The product-complete marker appears only when a finished building has a reward ready.
        goProductComplete.SetActive(mState == eBUILD_STATE.COMPLETE && isComplete);
        txtCashReadyPrice.text = mRow.m_CashBuild.ToString();
    }

    // event tab action
    private void EventTabAction(GameObject go)
    {
        this.HideMenu();
        switch (mType)
        {
            case eBUILD_TYPE.WEAPON_SHOP:
            case eBUILD_TYPE.ARMOR_SHOP:
                PopupManager.ActivePopup<PopupWeaponShop>(new PopupWeaponShop.Params(mIndex));
                break;
            case eBUILD_TYPE.COLOSSEUM:
                PopupManager.ActivePopup<PopupColosseumShop>(new PopupColosseumShop.Params(mIndex));
                break;
        }
    }
    private void EventTabColosseumEnter(GameObject go)
    {
        // Passes the row's reward index and the current level to the colosseum entry popup.
        PopupManager.ActivePopup<PopupColosseumEnter>(new PopupColosseumEnter.Params(mRow.m_RewardIndex, mLevel));
    }
    private void EventTabUnlock(GameObject go)
    {
        // Moving the slot to BLANK makes it buildable. Listeners to EventUpdate are told which
        // index changed.
        GameManager.BUILD.SetState(mIndex, eBUILD_STATE.BLANK);
        if (GameManager.BUILD.EventUpdate != null) GameManager.BUILD.EventUpdate(mIndex);
        PopupMessageBox.Show(STR.To("BUILD_AREA_OPEN_MESSAGE_", mIndex));
    }

    // show/hide
    private bool isShowMenu = false;
    /// <summary>
    /// The running close coroutine, kept so that reopening can stop it.
    /// </summary>
    private IEnumerator mHideMenu = null;
    private void ShowMenu()
    {
        // A second tap on the menu button closes the open menu.
        if (isShowMenu) { this.HideMenu(); return; }
        isShowMenu = true;
        // A hide still running would close the menu shown again.
        if (null != mHideMenu) StopCoroutine(mHideMenu);

        // While under construction, the progress menu is shown no matter the type.
        if (mState == eBUILD_STATE.CONSTRUCT)
        {
            menuProgress.Show();
        }
        else

        {
            switch (mType)
            {
                case eBUILD_TYPE.WEAPON_SHOP:
                case eBUILD_TYPE.ARMOR_SHOP:
                    menuStore.Show();
                    break;
                case eBUILD_TYPE.GOLD_BANK:
                case eBUILD_TYPE.POINT_BANK:
                    menuBonus.Show();
                    break;
                case eBUILD_TYPE.GRAIN_MILL:
                case eBUILD_TYPE.WOOD_MILL:
                case eBUILD_TYPE.IRON_WORKS:
                case eBUILD_TYPE.GEMSTONE_MINE:
                    menuProduct.Show();
                    break;
                case eBUILD_TYPE.COLOSSEUM:
                    menuColosseum.Show();
                    break;
            }
        }
    }
    private void HideMenu()
    {
        // HideMenu chooses the menu by the current state and type, the same way ShowMenu does.
        if (!isShowMenu) return;
        isShowMenu = false;

        if (mState == eBUILD_STATE.CONSTRUCT)
        {
            mHideMenu = menuProgress.coHide();
            StartCoroutine(mHideMenu);
        }
        else
        switch (mType)
        {
            case eBUILD_TYPE.WEAPON_SHOP:
            case eBUILD_TYPE.ARMOR_SHOP:
                mHideMenu = menuStore.coHide();
                StartCoroutine(mHideMenu);
                break;
            case eBUILD_TYPE.GOLD_BANK:
            case eBUILD_TYPE.POINT_BANK:
                mHideMenu = menuBonus.coHide();
                StartCoroutine(mHideMenu);
                break;
            case eBUILD_TYPE.GRAIN_MILL:
            case eBUILD_TYPE.WOOD_MILL:
            case eBUILD_TYPE.IRON_WORKS:
            case eBUILD_TYPE.GEMSTONE_MINE:
                mHideMenu = menuProduct.coHide();
                StartCoroutine(mHideMenu);
                break;
            case eBUILD_TYPE.COLOSSEUM:
                mHideMenu = menuColosseum.coHide();
                StartCoroutine(mHideMenu);
                break;
        }
    }


    // forward drag/press events to the hide-all object
    private UIBuildInfoHideAll mHideMenuObject = null;
    private void InitCustomScrollEvent(GameObject targetObject)
    {
        // SendMessage with DontRequireReceiver forwards the event without error if the target has
        // no handler.
        UIEventListener listener = UIEventListener.Get(targetObject);
        if (listener)
        {
            listener.onDrag = (GameObject go, Vector2 vPos) =>
            {
                if (mHideMenuObject == null)
                    mHideMenuObject = FindObjectOfType<UIBuildInfoHideAll>();

                if (null != mHideMenuObject)
                    mHideMenuObject.gameObject.SendMessage("OnDrag", vPos, SendMessageOptions.DontRequireReceiver);
            };
            listener.onPress = (GameObject go, bool tf) =>
            {
                if (mHideMenuObject == null)
                    mHideMenuObject = FindObjectOfType<UIBuildInfoHideAll>();

                if (null != mHideMenuObject)
                    mHideMenuObject.gameObject.SendMessage("OnPress", tf, SendMessageOptions.DontRequireReceiver);
            };
        }
    }
}
