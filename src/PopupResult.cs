/*
 * Shows the end-of-battle screen for a clear or a defeat and applies its rewards. OnShow fills the
 * stat labels, computes percentage bonuses from completed buildings and the kingdom, credits bonus
 * coin, material and account experience, updates the stage state and plays music. It then staggers
 * several count-up coroutines. These share the isCounting flag with a looping sound coroutine that
 * started in Start. The exit and retry buttons leave by loading a scene, and retry first checks
 * energy. ShowClear and ShowDefeat are the entry points that open the popup with the matching
 * Params.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/************************************************************************/
/* 게임결과 (Clear or Defeat)                                             */
/************************************************************************/
public class PopupResult : PopupBase
{
    public enum eRESULT_TYPE
    {
        DEFEAT,
        CLEAR,
    }

    /// <summary>
    /// Carries the result kind into OnShow, which casts the incoming IParam to this type.
    /// </summary>
    public class Params : PopupBase.IParam
    {
        public eRESULT_TYPE clearType;

        public Params(eRESULT_TYPE type)
        {
            clearType = type;
        }
    }

    public UIButton[] btnExit;
    public UIButton   btnRetry1;

    public GameObject goTopRetry;
    public GameObject goTopOnly;

    public UILabel txtEnergy;

    public UILabel txtPoint;
    public UILabel txtMonsterKill;
    public UILabel txtDefeated;
    public UILabel txtGainCoin;
    public UISprite spMaterialIcon;
    public UILabel txtGainMaterial;

    public GameObject goClearTime;
    public UILabel txtClearTime;

    public GameObject goClearWave;
    public UILabel txtClearWave;

    public GameObject goClearMessage;
    public GameObject goDefeatMessage;

    public UILabel txtBonusPoint;
    public GameObject goBonusPoint;
    public UILabel txtBonusCoin;
    public GameObject goBonusCoin;
    public UILabel txtBonusMaterial;
    public GameObject goBonusMaterial;

    public UISlider barExp;
    public UILabel txtAccountLevel;

    public GameObject goLevelUp;

    public GameObject goClearEffect;

    public UITexture texIcon;
    public UITexture texBG;
    protected Params mParams;

    /// <summary>
    /// Set by each step of a count-up and cleared when any count finishes; coCountFX polls it to
    /// decide when to play the counting sound.
    /// </summary>
    bool isCounting;

    /// <summary>
    /// Returns false, so key-triggered closing is turned off for this popup and the player must use
    /// its buttons.
    /// </summary>
    public override bool IsKeyClose { get { return false; } }

    void Start()
    {
		foreach(UIButton btn in btnExit)
        {
            btn.SetEventOnClick((go) =>
            {
                // The scene load is requested before the ad, so the ad is shown while the game
                // heads back to the garrison.
                SceneManager.LoadScene(GameManager.SCENE_GARRISON);

                /* 배틀에서 나왔을때 전면 광고 노출                                   */
                if (BattleManager.gameMode == eGAME_MODE.NORMAL &&
                    GameManager.isStageAds &&
                    GameManager.isFreeModeAds)
                {

                    SDKManager.MOPUB.ShowInterstitial((e) => { });
                }
            });
        }

        btnRetry1.SetEventOnClick((go) =>
        {
            int enegry = GameManager.GetEnergy();
            // If the stored energy is below the stage cost, the energy-charge popup opens instead
            // of a restart.
            if (enegry < BattleManager.stageInfoRow.m_Energy)
            {
                // 광고보기로 에너지 회복.
                PopupManager.ActivePopup<PopupADEnergyCharge>();
            }
            else
            {
                SceneManager.LoadScene(GameManager.SCENE_BATTLE);

                if(BattleManager.gameMode == eGAME_MODE.NORMAL &&
                    GameManager.isStageAds &&
                    GameManager.isFreeModeAds)
                {

                    SDKManager.MOPUB.ShowInterstitial((e) => { });
                }

				// Energy is deducted after the battle scene load is requested, by the stage's
				// m_Energy cost.
				GameManager.UseEnergy(BattleManager.stageInfoRow.m_Energy);
            }
        });

        StartCoroutine(coCountFX());
    }

    protected override void OnShow(IParam param)
    {
		mParams = CAST_PARAM<Params>(param);

        // Resets the time scale to normal speed so the timers and count-up coroutines run at real
        // speed.
        Time.timeScale = 1;

        goClearTime.SetActive(mParams.clearType == eRESULT_TYPE.CLEAR);
        goClearWave.SetActive(mParams.clearType == eRESULT_TYPE.DEFEAT);

        goClearMessage.SetActive(mParams.clearType == eRESULT_TYPE.CLEAR);
        goDefeatMessage.SetActive(mParams.clearType == eRESULT_TYPE.DEFEAT);

        // Formats elapsed seconds as minutes and seconds; 125.4 seconds becomes "02:05".
        txtClearTime.text = ((int)(BattleManager.elapsedTime / 60)).ToString("d2") + ":" +
                            ((int)(BattleManager.elapsedTime % 60)).ToString("d2");

		int bonusCoin;
        int bonusExp;
        int bonusMaterial;
        // Must run before the count-ups below, because it turns the coin and material percentages
        // into amounts that are added to the shown totals.
        UpdateBonus(out bonusCoin, out bonusExp, out bonusMaterial);
        switch(BattleManager.gameMode)
        {
            case eGAME_MODE.EXPERIENCE:
            case eGAME_MODE.NORMAL:
            case eGAME_MODE.HOLYWAR:
                txtClearWave.text = BattleManager.wave + " / " + BattleManager.maxWave;
                break;

            case eGAME_MODE.INFINITE:
                txtClearWave.text = BattleManager.wave.ToString();
                // In infinite mode the battle point total is also reported as a score to the
                // Google Play Games service.
                SDKManager.GPGS.ReportScore((int)BattleManager.point);
                break;
        }

        // The four count-ups start at 1, 2.5, 4 and 5.5 seconds, so the stats fill one after
        // another.
        float delay = 1f;
        StartCoroutine(coStartCountText(txtPoint, (int)BattleManager.point, delay));
        delay += 1.5f;
        StartCoroutine(coStartCountText(txtMonsterKill, (int)BattleManager.monsterkill, delay));
        delay += 1.5f;
        StartCoroutine(coStartCountText(txtGainCoin, (int)BattleManager.gainCoin + bonusCoin, delay));
        delay += 1.5f;
        StartCoroutine(coStartCountText(txtGainMaterial, (int)BattleManager.gainMaterial + bonusMaterial, delay));
        StartCoroutine(coEffect());

        txtDefeated.text = BattleManager.revivalCount + "/" + BattleManager.REVIVAL_MAX;
        spMaterialIcon.spriteName = GameManager.ItemToSpriteName(BattleManager.stageDropMaterial);

        Data_ChaRow player = TableManager._DATA_CHA.GetRow(BattleManager.player.dataRow.m_UniqueIndex);
		switch(mParams.clearType)
		{
            case eRESULT_TYPE.CLEAR:
                if (null != player) SetIcon(player.m_Face + "_clear");
                GameManager.PlayBGM("fx_win", false);

                GameManager.STAGE.SetStageState(BattleManager.SELECT_STAGE, eSTAGE_STATE.CLEAR);
                GameManager.STAGE.SetStageState(BattleManager.SELECT_STAGE, BattleManager.SELECT_CHARACTER, eSTAGE_STATE.CLEAR);

                break;

		    case eRESULT_TYPE.DEFEAT:
                if (null != player) SetIcon(player.m_Face + "_defeated");

                // On defeat the stage state is set to DEFEAT only when IsNewStage reports true for
                // the selected stage.
                if (GameManager.STAGE.IsNewStage(BattleManager.SELECT_STAGE))
                {
                    GameManager.STAGE.SetStageState(BattleManager.SELECT_STAGE, eSTAGE_STATE.DEFEAT);
                }

                GameManager.PlayBGM("fx_defeat", false);
				break;
		}
        UpdateBG();
        // Receives the experience bonus as a percentage, not an amount.
        UpdateExp(bonusExp);
        UpdateWaveUI();

        AnalyticsManager.StageResult(mParams.clearType == eRESULT_TYPE.CLEAR);
        AnalyticsManager.CheckAndPlayStep(ePLAY_STEP.battle_finish);

        int cost = BattleManager.stageInfoRow.m_Energy;
        // Retry is offered only for stages that cost energy and not in HOLYWAR mode; otherwise the
        // top bar with no retry button is shown.
        bool showRetryButton = cost > 0 && BattleManager.gameMode != eGAME_MODE.HOLYWAR;

        goTopRetry.SetActive(showRetryButton);
        goTopOnly.SetActive(!showRetryButton);

        txtEnergy.text = "-" + cost;
    }

    protected override void OnHide() { }

	/// <summary>
	/// The three outputs start as percentages. On a clear, completed POINT_BANK buildings add to
	/// the experience percentage and GOLD_BANK buildings add to the coin percentage, and the
	/// kingdom bonus adds coin and stage-material percentages. Coin and material are then turned
	/// into amounts and credited. Experience stays a percentage for UpdateExp. On a defeat all
	/// three stay zero and the bonus rows are hidden.
	/// </summary>
	void UpdateBonus(out int bonusCoin, out int bonusExp, out int bonusMaterial)
    {
        bonusCoin = 0;
        bonusMaterial = 0;
        bonusExp = 0;

        if (mParams.clearType == eRESULT_TYPE.CLEAR)
        {
            // 건물보너스
            for(int i=0; i<GameManager.BUILD.MAX_BUILD; ++i)
            {
		        // Buildings that are not complete give no bonus, and a missing table row for a
		        // type and level is skipped as well.
		        if (GameManager.BUILD.GetState(i) != eBUILD_STATE.COMPLETE)
			        continue;

                eBUILD_TYPE type = GameManager.BUILD.GetType(i);
                int level = GameManager.BUILD.GetLevel(i);
                Data_BuildRow row = TableManager._DATA_BUILD.GetRow(type, level);
                if (null == row)
                    continue;

                switch(row.BuildType())
                {
                    case eBUILD_TYPE.POINT_BANK:
                        bonusExp += row.m_RewardCount;
                        break;

                    case eBUILD_TYPE.GOLD_BANK:
                        bonusCoin += row.m_RewardCount;
                        break;
                }
            }

            Dictionary<eITEM_INDEX, int> kingdomBonus = GameManager.STAGE.GetKingdomBonus();
            if(kingdomBonus.ContainsKey(eITEM_INDEX.COIN))
            {
                bonusCoin += kingdomBonus[eITEM_INDEX.COIN];
            }
            if (kingdomBonus.ContainsKey(BattleManager.stageDropMaterial))
            {
                bonusMaterial += kingdomBonus[BattleManager.stageDropMaterial];
            }
        }

        goBonusPoint.SetActive(bonusExp > 0);
        if (bonusExp > 0)
            txtBonusPoint.text = "+" + bonusExp + "%";

        goBonusCoin.SetActive(bonusCoin > 0);
        if (bonusCoin > 0)
        {
            // The label shows the percentage, so it is written before the variable is overwritten
            // with an amount.
            txtBonusCoin.text = "+" + bonusCoin + "%";

            // Turns the percentage into coins, rounding up; 250 gained coins at 12 percent gives
            // 30 bonus coins.
            bonusCoin = Mathf.CeilToInt((int)BattleManager.gainCoin * bonusCoin * 0.01f);
            
            /* 보너스는 계정에 추가  */
            GameManager.ACCOUNT.totalCoin += bonusCoin;
        }

        goBonusMaterial.SetActive(bonusMaterial > 0);
        if (bonusMaterial > 0)
        {
            txtBonusMaterial.text = "+" + bonusMaterial + "%";

            bonusMaterial = Mathf.CeilToInt((int)BattleManager.gainMaterial * bonusMaterial * 0.01f);
            GameManager.AddMaterial(BattleManager.stageDropMaterial, bonusMaterial);
        }
	}

    /// <summary>
    /// Writes the same wave text that OnShow writes: current of max for wave-limited modes, and the
    /// wave reached alone for infinite mode.
    /// </summary>
    void UpdateWaveUI()
    {
        switch (BattleManager.gameMode)
        {
            case eGAME_MODE.EXPERIENCE:
            case eGAME_MODE.NORMAL:
            case eGAME_MODE.HOLYWAR:
                txtClearWave.text = BattleManager.wave + " / " + BattleManager.maxWave;
                break;

            case eGAME_MODE.INFINITE:
                txtClearWave.text = BattleManager.wave.ToString();
                break;
        }
    }

    /// <summary>
    /// A clear adds m_ClearExp, and wave progress adds m_WaveExp in proportion to waves past the
    /// first. For example, with m_WaveExp 40, maxWave 5 and wave 3, the wave part is 40/4*2 = 20.
    /// </summary>
    void UpdateExp(int bonus)
    {
        Data_Stage_InfoRow stageInfo = BattleManager.stageInfoRow;
        float wave = BattleManager.wave;
        float maxWave = BattleManager.maxWave;
        int startLevel = GameManager.ACCOUNT.accountLevel;
        // Level and experience are read before AddExp so the bar can animate from the old values
        // to the new.
        int startExp = GameManager.ACCOUNT.accountExp;

        int addExp = 0;

        if(mParams.clearType == eRESULT_TYPE.CLEAR)
        {
            addExp += stageInfo.m_ClearExp;
        }

        // With one wave or fewer, no wave experience is given, which also avoids dividing by zero.
        if(maxWave > 1)
        {
            float exp = stageInfo.m_WaveExp / (maxWave - 1);
            addExp += Mathf.CeilToInt(exp * (wave - 1));
        }

        // Applies the percentage bonus, rounding up; 120 experience with a 10 percent bonus
        // becomes 132.
        addExp += Mathf.CeilToInt(addExp * bonus * 0.01f);
        
        GameManager.ACCOUNT.AddExp(addExp);

        int endLevel = GameManager.ACCOUNT.accountLevel;
        int endExp = GameManager.ACCOUNT.accountExp;

        StartCoroutine(coUpdateExpBar(startLevel, endLevel, startExp, endExp));
    }

    void UpdateBG()
    {
        string path = string.Empty;

        if (mParams.clearType == eRESULT_TYPE.CLEAR)
        {
            path += "Texture/icon/result_bg01";
        }
        else if (mParams.clearType == eRESULT_TYPE.DEFEAT)
        {
            path += "Texture/icon/result_bg02";
        }

        texBG.SetTextureByPath(path);
    }

    /// <summary>
    /// Fills the bar at one full bar per second for each level gained, then shows the level-up
    /// marker for a second and resets the bar. At the end it fills the bar to endExp as a share of
    /// the end level's required experience.
    /// </summary>
    IEnumerator coUpdateExpBar(int startLevel, int endLevel, int startExp, int endExp)
    {
        Data_AccountLevelRow row = TableManager._DATA_ACCOUNTLEVEL.GetRow(startLevel);
        // The start fill is a share of the experience the start level requires, taken from the
        // account-level table.
        barExp.value = startExp / (float)row.m_AccountEXP;

        txtAccountLevel.text = startLevel.ToString();
        yield return new WaitForSeconds(1f);

        for (int i = startLevel; i<endLevel; ++i)
        {            
            while (barExp.value < 1)
            {
                barExp.value += Time.deltaTime;
                yield return null;
            }

            txtAccountLevel.text = (i + 1).ToString();
            goLevelUp.SetActive(true);
            yield return new WaitForSeconds(1f);
            goLevelUp.SetActive(false);
            barExp.value = 0;

            GameManager.PlayFX("fx_levelup");
        }

        yield return new WaitForEndOfFrame();

        row = TableManager._DATA_ACCOUNTLEVEL.GetRow(endLevel);
        float last = endExp / (float)row.m_AccountEXP;
        while (barExp.value < last)
        {
            barExp.value += Time.deltaTime;
            yield return null;
        }
        // The loop can step past the target in a single frame, so the bar is set to the exact end
        // ratio.
        barExp.value = last;
    }

    public void SetIcon(string path)
    {
        if (null != texIcon)
            texIcon.SetTextureByPath("Texture/icon/" + path);
    }

    /// <summary>
    /// Shows 0, waits the given delay, then counts up to value over frame steps, 30 by default.
    /// </summary>
    IEnumerator coStartCountText(UILabel label, int value, float delay, float frame = 30f)
    {
        label.text = "0";
        yield return new WaitForSeconds(delay);

        yield return coCountText(label, value, 0, frame);
    }

    /// <summary>
    /// Moves one step per frame by calling itself. Each step shows the rounded-up share
    /// value*frame/totalFrame, so 100 at frame 15 of 30 shows 50. A value of zero or less jumps
    /// straight to the final text.
    /// </summary>
    IEnumerator coCountText(UILabel label, int value, float frame, float totalFrame)
    {
        yield return new WaitForEndOfFrame();
        isCounting = true;
        if (frame < totalFrame && value > 0)
        {
            label.text = Mathf.CeilToInt((value * frame) / totalFrame).ToString("N0");
            yield return coCountText(label, value, frame + 1, totalFrame);
        }
        else
        {
            label.text = value.ToString("N0");
            isCounting = false;
            yield break;
        }
    }

    /// <summary>
    /// Waits until some count is running, plays the counting sound, waits for the clip's length and
    /// then starts itself again. The sound therefore repeats for as long as counts keep setting the
    /// flag.
    /// </summary>
    IEnumerator coCountFX()
    {
        while (isCounting == false)
        {
            yield return null;
        }

        AudioClip clip = GameManager.PlayFX("fx_exp");

        if(null != clip)
        {
            yield return new WaitForSeconds(clip.length);
        }

        yield return new WaitForEndOfFrame();

        StartCoroutine(coCountFX());
    }

    IEnumerator coEffect()
    {
        goClearEffect.SetActive(false);
        yield return new WaitForSeconds(1f);
        // The clear effect is hidden for the first second and then shown only for a clear.
        goClearEffect.SetActive( mParams.clearType == eRESULT_TYPE.CLEAR);
    }

	public static void ShowClear()
	{
		PopupManager.ActivePopup<PopupResult>(new PopupResult.Params(eRESULT_TYPE.CLEAR));
	}

	public static void ShowDefeat()
	{
		PopupManager.ActivePopup<PopupResult>(new PopupResult.Params(eRESULT_TYPE.DEFEAT));
	}
}
