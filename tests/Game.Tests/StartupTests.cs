// Start-up, opening, terms and the sound test scene, and the title's popups and strings, each from
// the start.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartupTests
{
	static string Scene() { return SceneManager.GetActiveScene().name; }

	static string Text(string key) { return TableManager._STRING_SYSTEM.GetRow(key).m_Eng; }

	// The title over scene 0, its music and panel; the back key stacks the quit box on the global
	// terms, which it cannot close; No closes the box alone, Yes quits.
	[Fact]
	public void TheTitleComesUpAndItsBackKeyAsksToQuit()
	{
		using (var run = new GameRun())
		{
			run.Start().Do("wait 3");
			Assert.Equal("bgm_title", LcAudio.instance.bgmName);
			Assert.IsType<PanelTitle>(PanelManager._ActivePanel);
			run.Do("key Escape", "wait 0.1");
			Assert.EndsWith("\"" + Text("SYS_POPUP_GAME_EXIT") + "\"", run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			run.Do("tap PopupMessageBoxYN(Clone)/btnCancel");
			Assert.Null(run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			Assert.NotNull(run.Shown("PopupAccessTermsGlobal(Clone)/txtMessage"));
			run.Do("key Escape", "wait 0.1", "tap PopupMessageBoxYN(Clone)/btnOK");
			Assert.True(EngineLoop.quit);
		}
	}

	// The products of the cash shop are queried from billing, and an opened push notification queues its gift.
	[Fact]
	public void TheStartSetsUpBillingAndPush()
	{
		using (var run = new GameRun())
		{
			SDKManager.mSkus = new System.Collections.Generic.List<GoogleSkuInfo>();
			run.Start().Do("wait 3");
			var products = TableManager._DATA_SHOP_CASH.m_Data.Values.Select(r => r.m_ID_GooglePlay).Where(id => id != "" && id != "0");
			Assert.Equal(products, SDKManager.mSkus.Select(s => s.productId));
			try
			{
				run.Do("push 2=50");
				Assert.Contains(SDKManager.giftList, g => g.index == 2 && g.count == 50);
			}
			finally { SDKManager.giftList.Clear(); }
		}
	}

	// The first-play support: a new account gets the two shops built on slots 0 and 1 where they are empty; a slot in
	// use keeps its building, and an account with experience gets none.
	[Fact]
	public void AFirstPlayGetsTheTwoShopsOnEmptySlotsOnly()
	{
		using (var run = new GameRun())
		{
			GameManager.BUILD.SetType(1, eBUILD_TYPE.GOLD_BANK);
			PlayerPrefs.Save();
			run.Start().Do("wait 1");
			Assert.Equal(eBUILD_TYPE.ARMOR_SHOP, GameManager.BUILD.GetType(0));
			Assert.Equal(eBUILD_STATE.COMPLETE, GameManager.BUILD.GetState(0));
			Assert.Equal(eBUILD_TYPE.GOLD_BANK, GameManager.BUILD.GetType(1));
		}
		using (var run = new GameRun())
		{
			GameManager.ACCOUNT.accountExp = 5;
			PlayerPrefs.Save();
			run.Start().Do("wait 1");
			Assert.Equal(eBUILD_TYPE.NONE, GameManager.BUILD.GetType(0));
		}
	}

	// The first start button leads to the opening, the start button of a later run to the garrison.
	[Fact]
	public void TheStartButtonShowsTheOpeningOnceThenGoesToTheGarrison()
	{
		using (var run = new GameRun())
		{
			run.Start().Do("wait 3", "tap btnN", "tap btnStart", "wait 1");
			Assert.Equal(GameManager.SCENE_OPENING, Scene());
			run.Start().Do("wait 3", "tap btnStart", "wait 6");
			Assert.Equal(GameManager.SCENE_GARRISON, Scene());
		}
	}

	// The cuts show their texts one after another, then a first run goes to the tutorial battle, on a stage map
	// whose editor-only capture camera has turned itself off.
	[Fact]
	public void TheOpeningPlaysItsCutsThenAFirstRunFightsTheTutorial()
	{
		using (var run = new GameRun())
		{
			run.Start().Do("wait 3", "tap btnN", "tap btnStart", "wait 1");
			Assert.EndsWith("\"" + Text("CUT_SCENE_TEXT_0_1") + "\"", run.Shown("Cut0/txtLabel1"));
			run.Do("wait 3");
			Assert.Null(run.Shown("Cut0/txtLabel1"));
			Assert.EndsWith("\"" + Text("CUT_SCENE_TEXT_1_0") + "\"", run.Shown("Cut1/txtLabel0"));
			run.Do("wait 4");
			Assert.Equal(GameManager.SCENE_BATTLE, Scene());
			Assert.Equal(BattleManager.TUTORIAL_STAGE, PlayerPrefs.GetInt("SELECT_STAGE", 0));
			Assert.Equal(0, PlayerPrefs.GetInt("FIRST_OPENNING", 1));
			Assert.False(EngineLoop.Roots().Single(r => r.name == "CaptureCamera").activeSelf);
		}
	}

	// The opening's other ends: skipped when replayed, it goes to the garrison; an account above level 1 never gets
	// the tutorial, and the back key skips too.
	[Fact]
	public void AnOpeningSkippedOrSeenAboveLevelOneGoesToTheGarrison()
	{
		using (var run = new GameRun())
		{
			PlayerPrefs.SetInt("FIRST_OPENNING", 0);
			PlayerPrefs.Save();
			run.Start().Do("wait 3", "tap btnN", "tap btnStart", "wait 1", "tap btnSkip", "wait 6");
			Assert.Equal(GameManager.SCENE_GARRISON, Scene());
		}
		using (var run = new GameRun())
		{
			GameManager.ACCOUNT.accountLevel = 2;
			PlayerPrefs.Save();
			run.Start().Do("wait 3", "tap btnN", "tap btnStart", "wait 1", "key Escape", "wait 6");
			Assert.Equal(GameManager.SCENE_GARRISON, Scene());
			Assert.Equal(1, PlayerPrefs.GetInt("FIRST_OPENNING", 1));
		}
	}

	// In Korean the terms come up over the title; the back key does not close them, OK works only once both
	// required agreements are checked; the push choice and the agreement are kept, and a later run is not asked.
	[Fact]
	public void KoreanTermsNeedBothRequiredAgreementsAndAreKept()
	{
		using (var run = new GameRun())
		{
			PlayerPrefs.SetInt("LANGUAGE", (int)SHString.eLocalize.KOR);
			PlayerPrefs.Save();
			try
			{
				// A tap on the title before the terms come up starts nothing.
				run.Start().Do("wait 1", "tap btnStart", "wait 2");
				Assert.NotNull(run.Find<PanelTitle>());
				run.Do("key Escape", "wait 0.1", "tap btnCancel");
				Assert.EndsWith("<off>", run.Shown("PopupAccessTerms(Clone)/tgAccess0"));
				Assert.Contains("개인정보 처리방침", run.Shown("viewPrivacyPolicy/prefabTextItem(Clone)"));
				Assert.Contains("이용약관", run.Shown("viewTermsOfService/prefabTextItem(Clone)"));
				run.Do("tap tgAccess0", "tap PopupAccessTerms(Clone)/btnOK", "tap btnStart", "wait 1");
				Assert.False(GameManager.ACCESS_TERMS_KOR);
				Assert.NotNull(run.Find<PanelTitle>());
				run.Do("tap tgAccess1", "tap tgAccessPush", "tap PopupAccessTerms(Clone)/btnOK");
				Assert.True(GameManager.ACCESS_TERMS_KOR);
				Assert.False(GameManager.PUSH_ALARM);
				Assert.Null(run.Shown("PopupAccessTerms(Clone)/btnOK"));
				run.Start().Do("wait 3");
				Assert.False(PopupManager.IsActive<PopupAccessTerms>());
				Assert.False(PopupManager.IsActive<PopupAccessTermsGlobal>());
			}
			finally { SDKManager.EnablePush = true; }
		}
	}

	// Outside Korea the title asks once whether to receive push notifications; the answer is kept.
	[Fact]
	public void GlobalTermsAskForPushOnce()
	{
		using (var run = new GameRun())
		{
			try
			{
				run.Start().Do("wait 3");
				Assert.EndsWith("\"" + Text("POPUP_ACCESS_TERMS_GLOBAL") + "\"", run.Shown("PopupAccessTermsGlobal(Clone)/txtMessage"));
				run.Do("tap btnN");
				Assert.True(GameManager.ACCESS_TERMS_GLOBAL);
				Assert.False(GameManager.PUSH_ALARM);
				run.Start().Do("wait 3");
				Assert.False(PopupManager.IsActive<PopupAccessTermsGlobal>());
			}
			finally { SDKManager.EnablePush = true; }
		}
	}

	// The texts, by a fixed key and by a key built from parts, come from the strings table in the saved
	// language.
	[Fact]
	public void TextsFollowTheSavedLanguage()
	{
		using (var run = new GameRun())
		{
			PlayerPrefs.SetInt("LANGUAGE", (int)SHString.eLocalize.KOR);
			PlayerPrefs.SetInt("ACCESS_TERMS_KOR", 1);
			PlayerPrefs.Save();
			run.Start().Do("wait 3", "key Escape", "wait 0.1");
			Assert.EndsWith("\"게임을 종료하시겠습니까?\"", run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			run.Do("tap btnCancel", "tap btnStart", "wait 1");
			Assert.EndsWith("\"왕국은 평화로웠습니다.\"", run.Shown("Cut0/txtLabel0"));
		}
	}

	static void ToSoundTest(GameRun run)
	{
		run.Start().Do("wait 3");
		SceneManager.LoadScene(GameManager.SCENE_SOUND);
		run.Do("wait 1");
	}

	// The sound test: the heroes are listed (no monsters), a tap spawns one at level 1 and its attack plays; another tap
	// replaces it; the exit goes to the garrison.
	[Fact]
	public void TheSoundTestListsHeroesSpawnsOneAttacksAndExits()
	{
		using (var run = new GameRun())
		{
			ToSoundTest(run);
			Assert.EndsWith("\"Lancelot\\n(1)\" (tap)", run.Shown("grCharacter/1"));
			Assert.Null(run.Shown("grCharacter/101"));
			run.Do("tap grCharacter/1", "wait 1", "tap btnAttack", "wait 0.1");
			var hero = run.Find<UnitLancelot>();
			Assert.Equal(1, hero.characterLevel);
			Assert.True(hero.isAttackAnimation);
			Assert.Null(run.Shown("btnSkill"));
			run.Do("tap grCharacter/6", "wait 0.1");
			Assert.False(hero.isAlive);
			Assert.NotNull(run.Find<UnitGawain>());
			run.Do("tap btnExit", "wait 6");
			Assert.Equal(GameManager.SCENE_GARRISON, Scene());
		}
	}

	// The sound test's keys: W moves the hero, Q turns it, F9 hides the interface and shows it again.
	[Fact]
	public void TheSoundTestKeysMoveTurnAndHideTheInterface()
	{
		using (var run = new GameRun())
		{
			ToSoundTest(run);
			run.Do("tap grCharacter/1", "wait 0.1", "key W", "key Q", "key F9", "wait 0.1");
			var hero = run.Find<UnitLancelot>().transform;
			Assert.True(hero.localPosition.z > 0f);
			Assert.NotEqual(Quaternion.identity, hero.rotation);
			Assert.Null(run.Shown("btnExit"));
			run.Do("key F9", "wait 0.1");
			Assert.NotNull(run.Shown("btnExit"));
		}
	}
}
