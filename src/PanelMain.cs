/*
 * Drives the main lobby panel. Start wires the buttons to popups, URLs or SDKManager.GPGS calls,
 * fills the fixed labels, and sets the two "new" badges and the level bar once. Every frame,
 * Update refreshes currencies, material counts, energy and the platform social menu, and toggles
 * the free-reward button while isFreeAdsRefresh is set. Tapping the free-reward button opens
 * PopupADView with EventShowAds as its callback. A finished video hides the button, shows
 * PopupADReward and starts coWaitForReward, which credits the reward only after its pickup
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelMain : PanelBase
{
	public UIButton btnBattle;

	public UIButton btnCharacter;
	public UIWidget btnCharacterInfo;
	public UIButton btnCharacterUpgrade;

	public UIButton btnOption;
	public UIButton btnCommunity;

	public UIButton btnFreeCoin;

	public UIButton btnCashShop;

	public UIButton btnKingdomBonus;
	public UISprite btnKingdomInfo;

	public UISprite spNewKingdomInfo;

	public UIButton[] btnAchievement;
	public UIButton[] btnLeadboard;

	public UIButton[] btnMoreGame;

	public UIButton btnSignIn;
	public UIButton btnSignOut;

	public UIWidget btnEnergy;
	public UIButton btnCoin;
	public UIButton btnCash;
	public UIWidget btnMaterial;

	public UISprite spNewHero;

	public UILabel txtCoin;
	public UILabel txtCash;
	public UILabel txtLevel;
	public UILabel txtExpPer;

	public UIProgressBar barExp;

	public GameObject goEnergyFill;
	public GameObject goEnergyEmpty;
	public UILabel txtEnergyEmtpy;

	public UILabel txtCharacterUpgrade;

	public UILabel txtShowAds;

	public UILabel[] txtMaterial;

	public GameObject goGameMenuIOS;
	public GameObject goGameMenuGoogleSignIn;
	public GameObject goGameMenuGoogleSignOut;

	/// <summary>
	/// Starts true and is cleared on the first free-reward tap, and nothing here sets it back.
	/// While it is true, Update links btnFreeCoin to the ad load state and PopupADView draws a
	/// fresh reward type.
	/// </summary>
	bool isFreeAdsRefresh = true;

	/// <summary>
	/// Holds the UIEnergy children of goEnergyFill. They are gathered on the first frame with
	/// energy above zero and reused after that, and slot i lights when i &lt; energy.
	/// </summary>
	List<UIEnergy> mEnergyList = new List<UIEnergy>();

	void Start()
	{
		btnBattle.SetEventOnClick((go) =>
		{
			PopupManager.ActivePopup<PopupStageSelect>(PopupBase.EMPTY);
		});

		btnCharacter.SetEventOnClick((go) =>
		{
			// The badge is only recomputed in Start, so once cleared here it stays hidden while
			// this panel lives.
			spNewHero.SetActive(false);
			PopupManager.ActivePopup<PopupCharacterSelect>(PopupBase.EMPTY);
		});

		btnCharacterInfo.SetEventOnClick((go) =>
		{
			PopupManager.ActivePopup<PopupCharacterInfo>(PopupBase.EMPTY);
		});

		btnCharacterUpgrade.SetEventOnClick((go)=>
		{
			PopupManager.ActivePopup<PopupCharacterUpgrade>(PopupBase.EMPTY);
		});

		btnOption.SetEventOnClick((go) =>
		{
			PopupManager.ActivePopup<PopupOption>(PopupBase.EMPTY);
		});

		btnMaterial.SetEventOnClick((go)=>
		{
			PopupManager.ActivePopup<PopupGoodsGuide>(PopupBase.EMPTY);
		});

		btnCommunity.SetEventOnClick((go) =>
		{
			Application.OpenURL(STR.SYS_URL_COMMUNITY);
		});

		// Each lambda ignores its button, so every entry in the array runs the same action; the
		// achievement and leaderboard loops below work the same way.
		foreach (UIButton btn in btnMoreGame)
		{
			btn.SetEventOnClick((go) =>
			{
				Application.OpenURL(STR.SYS_URL_MORE_GAME);
			});
		}

		btnSignIn.SetEventOnClick((go) =>
		{
			SDKManager.GPGS.Login();
		});

		btnSignOut.SetEventOnClick((go) =>
		{
			SDKManager.GPGS.LogOut();
		});

		btnEnergy.SetEventOnClick((go)=>
		{
			// A tap does nothing when energy equals GameManager.MAX_ENERGY.
			if (GameManager.GetEnergy() != GameManager.MAX_ENERGY)
			{
				PopupManager.ActivePopup<PopupADEnergyCharge>(PopupBase.EMPTY);
			}
		});

		foreach (UIButton btn in btnAchievement)
		{
			btn.SetEventOnClick((go) =>
			{
				SDKManager.GPGS.ShowAchievementsUI();
			});
		}

		foreach (UIButton btn in btnLeadboard)
		{
			btn.SetEventOnClick((go) =>
			{
				SDKManager.GPGS.ShowLeaderboardUI();
			});
		}

		btnKingdomBonus.SetEventOnClick((go) =>
		{
			PopupManager.ActivePopup<PopupKingdomBonus>(PopupBase.EMPTY);
		});

		btnKingdomInfo.SetEventOnClick((go) =>
		{
			spNewKingdomInfo.SetActive(false);
			PopupManager.ActivePopup<PopupKingdomInfo>(PopupBase.EMPTY);
		});

		btnFreeCoin.SetEventOnClick((go) =>
		{
			// The flag is read into Params before it is cleared, so only the first opening asks
			// PopupADView to draw a new reward. Later openings pass false and skip that draw.
			PopupManager.ActivePopup<PopupADView>(new PopupADView.Params(isFreeAdsRefresh, EventShowAds));
			isFreeAdsRefresh = false;
		});

		btnCash.SetEventOnClick((go)=>
		{
			PopupManager.ActivePopup<PopupCashShop>(new PopupCashShop.Params(eCASH_SHOP_TYPE.CASH));
		});

		btnCashShop.SetEventOnClick((go) =>
		{
			PopupManager.ActivePopup<PopupCashShop>(new PopupCashShop.Params(eCASH_SHOP_TYPE.NOR_PACKAGE));
		});

		btnCoin.SetEventOnClick((go) =>
		{
			PopupManager.ActivePopup<PopupCashShop>(new PopupCashShop.Params(eCASH_SHOP_TYPE.EXCHANGE));
		});

		txtShowAds.text = STR.SYS_UI_BTN_SHOW_ADS;
		txtCharacterUpgrade.text = STR.SYS_UI_BTN_CHARACTER_UPGRADE;

		// Both badges and the account bar are computed here only, not per frame.
		UpdateNewHero();
		UpdateNewKingdomInfo();

		UpdateAccountInfo();
	}

	/// <summary>
	/// Result callback handed to PopupADView. Result values other than FINISHED and FAILED do
	/// nothing. On FINISHED, isFreeAdsRefresh is already false, so Update no longer turns
	/// btnFreeCoin back on after it is hidden here.
	/// </summary>
	void EventShowAds(eADS_RESULT result, eAD_REWARD_TYPE type)
	{
		switch (result)
		{
		case eADS_RESULT.FINISHED:
			btnFreeCoin.SetActive(false);
			PopupManager.ActivePopup<PopupADReward>(new PopupADReward.Params(type));

			StartCoroutine(coWaitForReward(type));
			break;
		case eADS_RESULT.FAILED:
			PopupMessageBox.Show(STR.POPUP_AD_FAIL);
			break;
		}
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void UpdateAccountInfo()
	{
		txtLevel.text = GameManager.ACCOUNT.accountLevel.ToString();

		float per = 0f;
		// A one-pass loop used as an early exit: a missing level row or a zero EXP requirement
		// leaves per at 0 and avoids dividing by zero. Example: accountExp 30 against m_AccountEXP
		// 120 gives 0.25, which "p0" prints as a whole-number percent and the bar takes as its
		// value.
		while (true)
		{
			Data_AccountLevelRow data = TableManager._DATA_ACCOUNTLEVEL.GetRow(GameManager.ACCOUNT.accountLevel);
			if( data == null )
				break;
			if( data.m_AccountEXP == 0 )
				break;

			per = (GameManager.ACCOUNT.accountExp * 1f) / (float)data.m_AccountEXP;
			break;
		}

		txtExpPer.text = per.ToString("p0");
		barExp.value = per;
	}

	/// <summary>
	/// Shows the badge when some shop character is LOCK, costs 0 cash and has m_Level at or below
	/// the account level. Rows with both level and price at zero are skipped, and the check at the
	/// loop's top stops after the first match. Example: at account level 7, a locked row with level
	/// 5 and price 0 lights the badge; at level 3 it does not.
	/// </summary>
	void UpdateNewHero()
	{
		bool isNew = false;

		foreach (Data_Shop_CharacterRow row in TableManager._DATA_SHOP_CHARACTER.m_Data.Values)
		{
			if( isNew )
				break;

			eCHARACTER_STATE state = GameManager.CHARACTER.GetCharacterState(row.m_UniqueIndex);
			if( state != eCHARACTER_STATE.LOCK )
				continue;

			if( row.m_Level == 0 && row.m_CashPrice == 0 )
				continue;

			isNew = (row.m_Level <= GameManager.ACCOUNT.accountLevel && row.m_CashPrice == 0);
		}

		spNewHero.SetActive(isNew);
	}

	/// <summary>
	/// Compares each bonus row's m_UniqueIndex directly with the account level. The badge lights at
	/// the first row at or below that level for which HaveAccountReward is true.
	/// </summary>
	void UpdateNewKingdomInfo()
	{
		bool isNew = false;

		int accountLevel = GameManager.ACCOUNT.accountLevel;

		foreach (Data_AccountBonusRow row in TableManager._DATA_ACCOUNTBONUS.m_Data.Values)
		{
			if( row.m_UniqueIndex > accountLevel )
				continue;

			if( GameManager.ACCOUNT.HaveAccountReward(row.m_UniqueIndex) == false )
				continue;


			isNew = true;
			break;
		}

		spNewKingdomInfo.SetActive(isNew);
	}

	/// <summary>
	/// These values are polled from GameManager every frame rather than pushed on change;
	/// base.Update runs last.
	/// </summary>
	public override void Update()
	{
		UpdateMaterialCount();
		UpdateTotalCash();
		UpdateTotalCoin();
		UpdateEnergy();
		UpdateSocialMenu();

		// Until the free video is first offered, its button shows whenever one has loaded.
		if (isFreeAdsRefresh)
			btnFreeCoin.SetActive(SDKManager.MOPUB.rewardedVideoState == SDKManager.MOPUB.eSTATE.LOADED);

		base.Update();
	}

	void UpdateTotalCash()
	{
		txtCash.text = GameManager.ACCOUNT.totalCash.ToString("N0");
	}

	void UpdateTotalCoin()
	{
		txtCoin.text = GameManager.ACCOUNT.totalCoin.ToString("N0");
	}

	void UpdateMaterialCount()
	{
		// Label i shows eITEM_INDEX.MAT_202 + i, so txtMaterial must follow the enum order
		// starting at MAT_202.
		for (int i = 0; i < txtMaterial.Length; i++)
		{
			txtMaterial[i].text = GameManager.GetMaterial(eITEM_INDEX.MAT_202 + i).ToString();
		}
	}

	void UpdateSocialMenu()
	{
		// On Android exactly one of sign-in or sign-out shows, chosen by isLogin; on platforms
		// other than iPhone and Android all three menus are hidden.
		goGameMenuIOS.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		goGameMenuGoogleSignIn.SetActive(Application.platform == RuntimePlatform.Android && SDKManager.GPGS.isLogin == false);
		goGameMenuGoogleSignOut.SetActive(Application.platform == RuntimePlatform.Android && SDKManager.GPGS.isLogin == true);
	}

	/// <summary>
	/// At zero energy the countdown target is energyTime plus ENERGY_RECOVERY seconds, and only the
	/// span's minutes and seconds are printed. Example: energyTime 10:00:00, ENERGY_RECOVERY 600
	/// and now 10:03:20 give 06:40.
	/// </summary>
	void UpdateEnergy()
	{
		int energy = GameManager.GetEnergy();
		goEnergyFill.SetActive(energy > 0);
		goEnergyEmpty.SetActive(energy == 0);

		if (energy == 0)
		{
			System.DateTime charge = GameManager.energyTime.AddSeconds(GameManager.ENERGY_RECOVERY);
			System.TimeSpan span = charge - System.DateTime.Now;

			txtEnergyEmtpy.text = span.Minutes.ToString("d2") + ":" + span.Seconds.ToString("d2");
		}
		else
		{
			if (mEnergyList.Count == 0)
			{
				// goEnergyFill was just activated above, and GetComponentsInChildren with no
				// argument skips inactive objects, so children are collected only when the fill is
				// visible.
				mEnergyList.AddRange(goEnergyFill.GetComponentsInChildren<UIEnergy>());
			}

			for (int i = 0; i < mEnergyList.Count; i++)
			{
				mEnergyList[i].Show(i < energy);
			}
		}
	}



	/// <summary>
	/// Maps the reward to the item it credits; an unmatched type stays UNKNOWN and grants nothing.
	/// Gem rewards are also reported to analytics after crediting.
	/// </summary>
	IEnumerator coWaitForReward(eAD_REWARD_TYPE type)
	{
		eITEM_INDEX itemIndex = eITEM_INDEX.UNKNOWN;
		switch (type)
		{
		case eAD_REWARD_TYPE.GEM_50: case eAD_REWARD_TYPE.GEM_100: case eAD_REWARD_TYPE.GEM_150:
			itemIndex = eITEM_INDEX.CASH;
			break;
		case eAD_REWARD_TYPE.GOLD_50 : case eAD_REWARD_TYPE.GOLD_100: case eAD_REWARD_TYPE.GOLD_150:
			itemIndex = eITEM_INDEX.COIN;
			break;
		case eAD_REWARD_TYPE.ITEM_202:
			itemIndex = eITEM_INDEX.MAT_202;
			break;
		case eAD_REWARD_TYPE.ITEM_203:
			itemIndex = eITEM_INDEX.MAT_203;
			break;
		case eAD_REWARD_TYPE.ITEM_204:
			itemIndex = eITEM_INDEX.MAT_204;
			break;
		case eAD_REWARD_TYPE.ITEM_205:
			itemIndex = eITEM_INDEX.MAT_205;
			break;
		}

		int count = GameManager.GetAdsRewardCount(type);
		if (itemIndex != eITEM_INDEX.UNKNOWN)
		{
			// Caps the effects at 15 while the text shows the full count; for example, a count of
			// 40 spawns 15 effects and shows 40.
			for (int i = 0; i < Mathf.Min(count, 15); i++)
			{
				UIMaterialManager.Show(itemIndex, Vector3.zero);
			}
			UIMaterialManager.ShowText(itemIndex, count, 1.5f);

			// Items are added only after the same 1.5 s the text is shown, so totals change once
			// the animation ends.
			yield return new WaitForSeconds(1.5f);

			GameManager.AddMaterial(itemIndex, count);

			if(itemIndex == eITEM_INDEX.CASH)
			{
				AnalyticsManager.GemTrackingAdd(count, eTRACKING_TYPE.adReward, eTRACKING_ID.watchVideo);
			}
		}
	}

	protected override void OnShow(PanelParam param)
	{
	}

	protected override void OnHide()
	{
	}
}
