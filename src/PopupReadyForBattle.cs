/*
 * Lets the player add one of three in-battle buffs before a fight, paying either cash or by
 * watching an ad. Slot 0, 1 and 2 map to ABSORB, TIME_BONUS and GOLD_BONUS, and each slot has its
 * own ad, cash and already-enabled buttons. The click handlers find which slot was pressed by
 * comparing the clicked object to those buttons. After a buff is granted, UpdateButton refreshes
 * the buttons so the ad and cash choices give way to the enabled marker.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/************************************************************************/
/* 베틀 시작 준비 팝업                                                    */
/************************************************************************/
public class PopupReadyForBattle : PopupBase
{
    public UIButton btnClose;

    /// <summary>
    /// Label arrays are filled by index in Start, so element i belongs to buff slot i.
    /// </summary>
    public UILabel[] txtItemComment;
    public UILabel[] txtCashCost;
    public UILabel[] txtEnable;

    public UIButton btnShowAds0;
    public UIButton btnEnableCash0;
    public UIButton btnEnabled0;

    public UIButton btnShowAds1;
    public UIButton btnEnableCash1;
    public UIButton btnEnabled1;

    public UIButton btnShowAds2;
    public UIButton btnEnableCash2;
    public UIButton btnEnabled2;

    private void Start()
    {
        btnClose.SetEventOnClick((go) =>
            {
                Hide();
            });

        for (int i = 0; i < txtItemComment.Length; i++)
        {
            // The string key is built from the index, so slot 0 reads "TXT_BATTLE_BUFF_BONUS_0"
            // and so on.
            txtItemComment[i].text = STR.To("TXT_BATTLE_BUFF_BONUS_", i);
        }

        for (int i = 0; i < txtCashCost.Length; i++)
        {
            txtCashCost[i].text = GameManager.BATTLE_BUFF_PRICE.ToString();
        }

        for (int i = 0; i < txtEnable.Length; i++)
        {
            txtEnable[i].text = STR.TXT_BATTLE_BUFF_DONE;
        }

        // All three cash buttons share one handler and all three ad buttons share another; the
        // handlers use the clicked GameObject to tell the slots apart.
        btnEnableCash0.SetEventOnClick(EventTabCash);
        btnEnableCash1.SetEventOnClick(EventTabCash);
        btnEnableCash2.SetEventOnClick(EventTabCash);
        btnShowAds0.SetEventOnClick(EventTabAds);
        btnShowAds1.SetEventOnClick(EventTabAds);
        btnShowAds2.SetEventOnClick(EventTabAds);
    }

    protected override void OnShow(IParam param) 
    {
        // The buttons are rebuilt on every show, so buffs granted while the popup was hidden are
        // reflected.
        UpdateButton();
    }
    protected override void OnHide() { }

    /// <summary>
    /// For each slot, the ad and cash buttons are visible only while the buff is absent, and the
    /// enabled button only once it is present, so exactly one of the two states shows per slot.
    /// </summary>
    void UpdateButton()
    {
        btnShowAds0.SetActive   ( (BattleManager.HaveBuff(eIN_GAME_BUFF.ABSORB) == false));
        btnEnableCash0.SetActive( (BattleManager.HaveBuff(eIN_GAME_BUFF.ABSORB) == false));
        btnEnabled0.SetActive   ( (BattleManager.HaveBuff(eIN_GAME_BUFF.ABSORB) == true));

        btnShowAds1.SetActive   ( (BattleManager.HaveBuff(eIN_GAME_BUFF.TIME_BONUS) == false));
        btnEnableCash1.SetActive( (BattleManager.HaveBuff(eIN_GAME_BUFF.TIME_BONUS) == false));
        btnEnabled1.SetActive   ( (BattleManager.HaveBuff(eIN_GAME_BUFF.TIME_BONUS) == true));

        btnShowAds2.SetActive   ( (BattleManager.HaveBuff(eIN_GAME_BUFF.GOLD_BONUS) == false));
        btnEnableCash2.SetActive( (BattleManager.HaveBuff(eIN_GAME_BUFF.GOLD_BONUS) == false));
        btnEnabled2.SetActive   ( (BattleManager.HaveBuff(eIN_GAME_BUFF.GOLD_BONUS) == true));
    }

    void EventTabCash(GameObject go)
    {
        eIN_GAME_BUFF buff = eIN_GAME_BUFF.NONE;

        if (go == btnEnableCash0.gameObject)
            buff = eIN_GAME_BUFF.ABSORB;
        if (go == btnEnableCash1.gameObject)
            buff = eIN_GAME_BUFF.TIME_BONUS;
        if (go == btnEnableCash2.gameObject)
            buff = eIN_GAME_BUFF.GOLD_BONUS;

        // A click from any object other than the three cash buttons leaves buff at NONE and does
        // nothing.
        if (buff == eIN_GAME_BUFF.NONE)
            return;

        PopupMessageBoxYN.Show(STR.SYS_POPUP_USE_CASH.Replace("[#CASH]", GameManager.BATTLE_BUFF_PRICE.ToString()),
                               (tf) =>
        {
            // The buff is granted only when the player confirms and UseCash returns true;
            // declining or failing to pay leaves everything unchanged.
            if (tf && GameManager.UseCash(GameManager.BATTLE_BUFF_PRICE))
            {
                BattleManager.AddBuff(buff);
                UpdateButton();
                AnalyticsManager.GemTrackingUse(GameManager.BATTLE_BUFF_PRICE, eTRACKING_TYPE.battleBuff, eTRACKING_ID.battleBuff((int)buff));
            }
        });
    }

    void EventTabAds(GameObject go)
    {
        eIN_GAME_BUFF buff = eIN_GAME_BUFF.NONE;

        if (go == btnShowAds0.gameObject)
            buff = eIN_GAME_BUFF.ABSORB;
        if (go == btnShowAds1.gameObject)
            buff = eIN_GAME_BUFF.TIME_BONUS;
        if (go == btnShowAds2.gameObject)
            buff = eIN_GAME_BUFF.GOLD_BONUS;


        // On FINISHED the buff is granted at once. On FAILED a message box is shown and the buff
        // is still granted when that box is closed. Any other result grants nothing.
        SDKManager.MOPUB.ShowInterstitial((e) =>
        {
            switch (e)
            {
                case eADS_RESULT.FINISHED:
                    BattleManager.AddBuff(buff);
                    UpdateButton();
                    break;

                case eADS_RESULT.FAILED:
                    PopupMessageBox.Show(STR.POPUP_AD_FAIL_BUFF,
                        () =>
                        {
                            BattleManager.AddBuff(buff);
                            UpdateButton();
                        });
                    break;
            }
        });
    }
}
