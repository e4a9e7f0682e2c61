// The garrison's popups from the start: stage choice, energy, rewards, options, coupon, sign-in, push gifts, tutorial.
using System;
using System.Linq;
using OneSignalPush;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GarrisonPopupTests
{
	/// <summary>
	/// Name of the scene now active, used to tell whether a tap left the garrison.
	/// </summary>
	static string Active() { return SceneManager.GetActiveScene().name; }

	/// <summary>
	/// Sum of coins, cash and materials 202 to 205, so a test can detect that a reward paid
	/// anything without knowing which goods it paid.
	/// </summary>
	static int Materials()
	{
		int sum = GameManager.ACCOUNT.totalCoin + GameManager.ACCOUNT.totalCash;
		for (var i = eITEM_INDEX.MAT_202; i <= eITEM_INDEX.MAT_205; i++)
			sum += GameManager.GetMaterial(i);
		return sum;
	}

	[Fact]
	public void AStageIsChosenAndItsBattleLoadsWithTheEnergyPaid()
	{
		using (var run = new GameRun())
		{
			// The first stage and first difficulty are picked; the selected stage is numbered 1,
			// and one energy is paid.
			run.ToGarrison().Do("tap btnBattle", "tap uiStages/0/btnToggle", "tap uiDifficults/0/btnToggle",
				"tap PopupStageSelect(Clone)/btnStart", "wait 3");
			Assert.Equal(GameManager.SCENE_BATTLE, Active());
			Assert.Equal(1, BattleManager.SELECT_STAGE);
			Assert.Equal(GameManager.MAX_ENERGY - 1, GameManager.GetEnergy());
		}
	}

	[Fact]
	public void ALockedStageDoesNotStartAndTooLittleEnergyOpensTheRecharge()
	{
		using (var run = new GameRun())
		{
			// Spent before ToGarrison, so the save loads with no energy.
			GameManager.UseEnergy(GameManager.MAX_ENERGY);
			// The second stage is locked, so starting it does nothing, not even the recharge
			// popup.
			run.ToGarrison().Do("tap btnBattle", "tap uiStages/1/btnToggle", "tap PopupStageSelect(Clone)/btnStart");
			Assert.Null(run.Find<PopupADEnergyCharge>());
			// With 0 energy the open first stage is refused, and the recharge popup opens in the
			// garrison.
			run.Do("tap uiStages/0/btnToggle", "tap PopupStageSelect(Clone)/btnStart", "wait 1");
			Assert.Equal(GameManager.SCENE_GARRISON, Active());
			Assert.NotNull(run.Shown("PopupADEnergyCharge(Clone)/btnAds"));
			Assert.Equal(0, GameManager.GetEnergy());
		}
	}

	// A stage group that the table lacks keeps its entry locked, and the list shows.
	[Fact]
	public void AStageGroupTheTableLacksShowsLocked()
	{
		using (var run = new GameRun())
		{
			run.ToGarrison();
			// Group 2's rows are removed after the garrison loads but before the list opens;
			// ToList copies the rows first, because removing from the dictionary while enumerating
			// its Values throws.
			foreach (Data_Stage_InfoRow row in TableManager._DATA_STAGE_INFO.m_Data.Values.Where(r => r.m_StageGroup == 2).ToList())
				TableManager._DATA_STAGE_INFO.m_Data.Remove(row.m_UniqueIndex);
			run.Do("tap btnBattle");
			Assert.NotNull(run.Shown("uiStages/1/spLock"));
			Assert.Null(run.Shown("uiStages/0/spLock"));
		}
	}

	[Fact]
	public void TheHolyWarStartsAHolyWarStageForItsEnergy()
	{
		using (var run = new GameRun())
		{
			run.ToGarrison().Do("tap btnBattle", "tap btnHolyWar");
			// The energy label is read before the start; it shows the cost as a negative number,
			// so a cost of 3 reads as -3.
			string cost = run.Text("txtHolyWarEnergy");
			run.Do("tap btnHolyWarStart", "wait 3");
			Data_Stage_InfoRow row = TableManager._DATA_STAGE_INFO.GetRow(BattleManager.SELECT_STAGE);
			Assert.Equal(eGAME_MODE.HOLYWAR, row.GameMode());
			Assert.Equal((-row.m_Energy).ToString(), cost);
			Assert.Equal(GameManager.SCENE_BATTLE, Active());
			Assert.Equal(GameManager.MAX_ENERGY - row.m_Energy, GameManager.GetEnergy());
		}
	}

	[Fact]
	public void EnergyIsRechargedByTheAdAndByCash()
	{
		using (var run = new GameRun())
		{
			// 3 spent, then the ad returns 1, leaving MAX_ENERGY − 2.
			GameManager.UseEnergy(3);
			// ENERGY_PRICE plus 5 cash, so after one cash refill exactly 5 must remain.
			GameManager.AddMaterial(eITEM_INDEX.CASH, GameManager.ENERGY_PRICE + 5);
			run.ToGarrison().Do("tap btnEnergy", "tap PopupADEnergyCharge(Clone)/btnAds", "wait 0.5");
			Assert.Equal(GameManager.MAX_ENERGY - 2, GameManager.GetEnergy());
			run.Do("tap btnEnergy", "tap PopupADEnergyCharge(Clone)/btnCash", "tap PopupMessageBoxYN(Clone)/btnOK");
			Assert.Equal(GameManager.MAX_ENERGY, GameManager.GetEnergy());
			Assert.Equal(5, GameManager.ACCOUNT.totalCash);
		}
	}

	[Fact]
	public void EnergyForTooLittleCashIsRefusedAndTheShopOffered()
	{
		using (var run = new GameRun())
		{
			GameManager.UseEnergy(3);
			// The first OK confirms the purchase; with no cash, the second OK, on the refusal,
			// opens the cash shop.
			run.ToGarrison().Do("tap btnEnergy", "tap PopupADEnergyCharge(Clone)/btnCash", "tap PopupMessageBoxYN(Clone)/btnOK",
				"tap PopupMessageBoxYN(Clone)/btnOK", "wait 0.5");
			Assert.Equal(GameManager.MAX_ENERGY - 3, GameManager.GetEnergy());
			Assert.NotNull(run.Find<PopupCashShop>());
		}
	}

	[Fact]
	public void TheFreeRewardVideoPaysItsRewardAndHidesItsButton()
	{
		using (var run = new GameRun())
		{
			// After half a second the reward popup shows its count but has paid nothing; the later
			// wait lets the payment arrive.
			run.ToGarrison().Do("tap btnFreeCoin", "tap PopupADView(Clone)/btnShow", "wait 0.5");
			Assert.NotNull(run.Shown("PopupADReward(Clone)/txtCount"));
			Assert.Null(run.Shown("btnFreeCoin"));
			Assert.Equal(0, Materials());
			run.Do("wait 1.5");
			Assert.True(Materials() > 0);
		}
	}

	[Fact]
	public void AKingdomRewardIsClaimedOnceAndNotTwice()
	{
		using (var run = new GameRun())
		{
			// Level 2 is set before ToGarrison so that it is saved; only the level 2 reward can be
			// claimed.
			GameManager.ACCOUNT.accountLevel = 2;
			run.ToGarrison().Do("tap btnKingdomInfo", "tap prefabItem(Clone)/btnMain", "tap prefabItem(Clone)/btnMain",
				"tap prefabItem(Clone)/btnMain #1", "wait 2");
			Assert.Equal(500, GameManager.ACCOUNT.totalCoin);
			Assert.Equal(0, GameManager.ACCOUNT.totalCash); // the level 3 reward is not reached yet
			// A second claim in the same session, and another after a restart, must leave the 500
			// coins unchanged.
			run.Do("tap PopupKingdomInfo(Clone)/btnClose", "tap btnKingdomInfo", "tap prefabItem(Clone)/btnMain", "wait 2");
			run.ToGarrison().Do("tap btnKingdomInfo", "tap prefabItem(Clone)/btnMain", "wait 2");
			Assert.Equal(500, GameManager.ACCOUNT.totalCoin);
		}
	}

	[Fact]
	public void TheKingdomBonusShowsAHerosClearedStagesAndTheGoodsGuideItsText()
	{
		using (var run = new GameRun())
		{
			// Hero "1" clears stage 1, which is expected to give 5% gold and nothing to materials.
			GameManager.STAGE.SetStageState(1, "1", eSTAGE_STATE.CLEAR);
			run.ToGarrison().Do("tap btnKingdomBonus");
			Assert.Equal("5%", run.Text("txtBonusGold"));
			Assert.Equal("0%", run.Text("txtBonusMat1"));
			run.Do("tap PopupKingdomBonus(Clone)/btnClose", "tap btnMaterial");
			Assert.Equal(STR.SYS_POPUP_GOODS_GUIDE_CONTENT, run.Text("PopupGoodsGuide(Clone)/txtContent"));
		}
	}

	static bool[] Toggles(PopupOption o)
	{
		// The seven option toggles, in a fixed order, so that two snapshots can be compared entry
		// by entry.
		return new[] { o.tgTutorial.value, o.tgBGM.value, o.tgFX.value, o.tgVibrate.value, o.tgLowMode.value, o.tgPushAlarm.value, o.tgController.value };
	}

	[Fact]
	public void OptionsChangeAndSurviveARestart()
	{
		using (var run = new GameRun())
		{
			run.ToGarrison().Do("tap btnOption");
			bool[] first = Toggles(run.Find<PopupOption>());
			// Tapping each toggle once must flip every value, which the Zip comparison checks.
			run.Do("tap tgTutorial", "tap tgBGM", "tap tgFX", "tap tgVibrate", "tap tgLowMode", "tap tgPushAlarm", "tap tgController");
			bool[] changed = Toggles(run.Find<PopupOption>());
			// Restarting proves the changed values were saved and loaded back.
			run.ToGarrison().Do("tap btnOption");
			Assert.Equal(changed, Toggles(run.Find<PopupOption>()));
			Assert.DoesNotContain(true, first.Zip(changed, (a, b) => a == b));
			Assert.True(TutorialManager.isBattleTutorial); // a seeded save has seen it
			Assert.Equal(0f, LcAudio._VolumeBGM + LcAudio._VolumeFX);
			Assert.True(GameManager.VIBRATION);
			Assert.Equal(30, Application.targetFrameRate);
			Assert.False(OneSignal.subscribed);
			Assert.Equal(1.5f, GameController.CONTROLLER_SIZE);
		}
	}

	[Fact]
	public void TheCloudSaveIsLoadedBackAndBothNeedASignIn()
	{
		using (var run = new GameRun())
		{
			GameManager.AddMaterial(eITEM_INDEX.CASH, 50);
			// 50 cash is saved to the cloud, then a pushed gift of 30 raises cash to 80 before the
			// load.
			run.ToGarrison().Do("tap btnOption", "tap btnSave", "tap PopupMessageBoxYN(Clone)/btnOK", "wait 0.2", "push 2=30", "wait 0.2",
				"tap PopupMessageBox(Clone)/btnOK");
			Assert.Equal(80, GameManager.ACCOUNT.totalCash);
			// Loading restores the saved 50 and returns to the title.
			run.Do("tap btnLoad", "tap PopupMessageBoxYN(Clone)/btnOK", "wait 0.5");
			Assert.Equal(GameManager.SCENE_TITLE, Active());
			Assert.Equal(50, GameManager.ACCOUNT.totalCash);
			// Once signed out, loading is refused with a sign-in message.
			run.ToGarrison().Do("tap btnSignOut", "tap btnOption", "tap btnLoad");
			Assert.Equal(STR.POPUP_NEED_GOOGLEPLAY_LOGIN, run.Text("PopupMessageBox(Clone)/txtMessage"));
		}
	}

	[Fact]
	public void ALanguageChangeAskedFirstReloadsTheTitleInKorean()
	{
		using (var run = new GameRun())
		{
			// Cancel keeps English, and the Korean button stays unchecked.
			run.ToGarrison().Do("tap btnOption", "tap btnKOR", "tap PopupMessageBoxYN(Clone)/btnCancel");
			Assert.Equal(SHString.eLocalize.ENG, SHString._Localize);
			Assert.False(run.Find<PopupOption>().mLanguageList[1].btn.value);
			run.Do("tap btnKOR", "tap PopupMessageBoxYN(Clone)/btnOK", "wait 3");
			Assert.Equal(GameManager.SCENE_TITLE, Active());
			Assert.Equal(SHString.eLocalize.KOR, SHString._Localize);
			Assert.NotNull(run.Find<PopupAccessTerms>()); // the Korean terms, asked only in Korean
		}
	}

	[Fact]
	public void AGoodCouponPaysOnceAndASecondUseOrAnEmptyCodeIsRefused()
	{
		using (var run = new GameRun())
		{
			// An empty code is refused as invalid.
			run.ToGarrison().Do("tap btnOption", "tap btnCoupon", "tap PopupEnterCoupon(Clone)/btnOK");
			Assert.Equal(STR.To("SYS_POPUP_COUPON_INVALID"), run.Text("PopupMessageBox(Clone)/txtMessage"));
			// WELCOME pays 100 cash; entering it again is refused as already used.
			run.Do("tap PopupMessageBox(Clone)/btnOK", "tap inText", "type WELCOME", "tap PopupEnterCoupon(Clone)/btnOK",
				"tap PopupMessageBox(Clone)/btnOK", "tap PopupEnterCoupon(Clone)/btnOK");
			Assert.Equal(STR.To("SYS_POPUP_COUPON_USED"), run.Text("PopupMessageBox(Clone)/txtMessage"));
			Assert.Equal(100, GameManager.ACCOUNT.totalCash);
		}
	}

	[Fact]
	public void SignInOutAndTheAchievementsScreenAnswerThroughTheSignInService()
	{
		using (var run = new GameRun())
		{
			run.ToGarrison(); // a first start signs in on its own
			Assert.True(Social.localUser.authenticated);
			// Signing out swaps the sign-out button for the sign-in button.
			run.Do("tap btnSignOut");
			Assert.False(Social.localUser.authenticated);
			Assert.Null(run.Shown("btnSignOut"));
			Assert.NotNull(run.Shown("goGameMenuGoogleSignIn/btnSignIn"));
			run.Do("tap btnAchievement", "wait 0.1"); // signed out, it signs in first
			Assert.True(Social.localUser.authenticated);
			// The sign-in also tags the push account with the player's name.
			Assert.Equal("Player", OneSignal.tags["currentAccount"]);
		}
	}

	[Fact]
	public void AchievementsAreReportedOnceSignedInInTheGarrison()
	{
		using (var run = new GameRun())
		{
			// Turns off the automatic sign-in, so no achievement can be reported at the start.
			SDKManager.GPGS.NEW_LOGIN = false;
			run.ToGarrison();
			Assert.False(Social.localUser.authenticated);
			Assert.Equal(0, PlayerPrefs.GetInt("ACHIEVEMENT_ID_SLOT_2"));
			run.Do("tap btnSignIn", "wait 0.2");
			// Reported only after the manual sign-in.
			Assert.Equal(1, PlayerPrefs.GetInt("ACHIEVEMENT_ID_SLOT_2")); // the first run's two shops
		}
	}

	[Fact]
	public void APushGiftIsShownAndAddedInTheGarrison()
	{
		using (var run = new GameRun())
		{
			run.ToGarrison().Do("push 2=50", "wait 0.2");
			Assert.Contains("50", run.Text("PopupMessageBox(Clone)/txtMessage"));
			// The gift is added only when the message is confirmed.
			Assert.Equal(0, GameManager.ACCOUNT.totalCash);
			run.Do("tap PopupMessageBox(Clone)/btnOK");
			Assert.Equal(50, GameManager.ACCOUNT.totalCash);
		}
	}

	[Fact]
	public void PushesForThisVersionWithoutAnItemOrWhilePushIsOffGiveNothing()
	{
		using (var run = new GameRun())
		{
			// A push aimed at this game version, and a push for item 0, both give nothing.
			run.ToGarrison().Do("push ver=" + BuildManager.instance.GAME_VERSION + " 2=50", "push 0=50", "wait 0.2");
			// With push turned off, even a valid gift is ignored, and no gift is queued.
			run.Do("tap btnOption", "tap tgPushAlarm", "push 2=50", "wait 0.2");
			Assert.Null(run.Find<PopupMessageBox>());
			Assert.Empty(SDKManager.giftList);
		}
	}

	[Fact]
	public void TheGarrisonTutorialShowsUntilItIsToldNotTo()
	{
		using (var run = new GameRun())
		{
			// Set before ToGarrison, which keeps an existing value, so this save has not seen the
			// garrison tutorial.
			PlayerPrefs.SetInt("GARRISON_TUTORIAL", 0);
			run.ToGarrison().Do("key Escape");
			Assert.Null(run.Find<PopupTutorialGarrison>());
			// Closing with Escape does not stop the tutorial; only the don't-show toggle does.
			run.ToGarrison();
			Assert.NotNull(run.Shown("PopupTutorialGarrison(Clone)/txtTutorialText"));
			run.Do("tap tgDontShowNext", "tap bgContinue");
			run.ToGarrison();
			Assert.Null(run.Find<PopupTutorialGarrison>());
		}
	}

	// Nothing opens it.
	[Fact]
	public void TheRandomCoinRollsAndStopAddsTheNumberShown()
	{
		using (var run = new GameRun())
		{
			run.ToGarrison();
			PopupManager.ActivePopup<PopupRandomCoin>(PopupBase.EMPTY);
			run.Do("wait 0.2");
			// Read after the popup has settled, so the number on screen is the one that stop pays.
			int shown = int.Parse(run.Text("PopupRandomCoin(Clone)/txtCoin"));
			// PopupRandomCoin's number is the least of three draws, one a sine of 0..1 times 100..9999: 0 to 9999.
			Assert.InRange(shown, 0, 9999);
			run.Do("tap btnStop", "wait 0.2");
			Assert.Equal(shown, GameManager.ACCOUNT.totalCoin);
			Assert.NotNull(run.Shown("PopupRandomCoin(Clone)/btnClose"));
		}
	}

	// Nothing opens it.
	[Fact]
	public void TheCheatPopupKeepsItsControlsHiddenWithoutItsKey()
	{
		using (var run = new GameRun())
		{
			GameManager.AddMaterial(eITEM_INDEX.COIN, 7);
			run.ToGarrison();
			// Taps are sent without the key, so none of them should change the seven coins or the
			// stage state.
			PopupManager.ActivePopup<PopupCheat>(PopupBase.EMPTY);
			run.Do("wait 0.2", "tap btnStageClear", "tap btnResetAll");
			Assert.NotNull(run.Shown("PopupCheat(Clone)/btnHide"));
			Assert.DoesNotContain(run.Screen(), l => l.Contains("goCheatUI"));
			Assert.Equal(7, GameManager.ACCOUNT.totalCoin);
			Assert.False(GameManager.STAGE.IsClearStage(1));
		}
	}
}
