// Heroes: buying and selecting, the info, the trial battle, point upgrades and their reset.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HeroTests
{
	/// <summary>
	/// Path prefixes for the hero select, info and upgrade popups.
	/// </summary>
	const string Select = "PopupCharacterSelect(Clone)/", Info = "PopupCharacterInfo(Clone)/", Upgrade = "PopupCharacterUpgrade(Clone)/";

	// A run from the start to the garrison; after it the upgrade counts, which the game keeps in a static that outlives
	// a test's save, are cleared.
	static void InGarrison(System.Action<GameRun> play)
	{
		// The finally block runs even when an assertion fails, so that no test leaves upgrade
		// counts for the next one.
		try
		{
			using (var run = new GameRun().ToGarrison())
				play(run);
		}
		finally
		{
			// Every point-upgrade row is set back to 0, not only the rows the test touched.
			foreach (Data_Cha_PointUpgradeRow row in TableManager._DATA_CHA_POINTUPGRADE.m_Data.Values)
				GameManager.CHARACTER.SetUpgrade(row.m_UniqueIndex, 0);
		}
	}

	[Fact]
	public void ASecondHeroIsBoughtWithCashSelectedAndStandsInTheCamp()
	{
		InGarrison(run =>
		{
			Assert.NotNull(EngineLoop.Find("lancelot(Clone)"));
			// 300 cash is Mordred's exact price, so buying leaves 0; the refusal test uses 299.
			GameManager.ACCOUNT.totalCash = 300;
			run.Do("tap btnCharacter", "tap gridList/prefabItem(Clone)/btnToggle #2");
			Assert.Equal("Mordred", run.Text(Select + "txtName"));
			run.Do("tap " + Select + "btnBuy", "tap PopupMessageBoxYN(Clone)/btnOK", "tap " + Select + "btnChange", "wait 1");
			Assert.Equal(eCHARACTER_STATE.UNLOCK, GameManager.CHARACTER.GetCharacterState("2"));
			Assert.Equal(0, GameManager.ACCOUNT.totalCash);
			Assert.Equal("2", BattleManager.SELECT_CHARACTER);
			Assert.NotNull(EngineLoop.Find("mordred(Clone)"));
			// Selecting Mordred replaces Lancelot in the camp.
			Assert.Null(EngineLoop.Find("lancelot(Clone)"));
		});
	}

	[Fact]
	public void TheInfoShowsTheHerosStatsWithTheItemItWearsOnItsPart()
	{
		InGarrison(run =>
		{
			// The stored item is expected to appear on equipment slot 2 with +6, while slot 0
			// shows as empty.
			DataItem.SetItem(new DataItem(103, 20));
			run.Do("tap btnCharacterInfo");
			Assert.Equal("300", run.Text(Info + "txtHp"));
			Assert.Equal("26", run.Text(Info + "txtAtk"));
			Assert.Equal("2.00", run.Text(Info + "txtAtkSpd"));
			Assert.Equal("+6", run.Text(Info + "uiEquips/2/txtEquipStat"));
			Assert.Contains("[item_lancelot_weapon]", run.Shown(Info + "uiEquips/2/iconEquip/spIcon"));
			Assert.NotNull(EngineLoop.Find(Info + "uiEquips/0/goNone"));
			Assert.Null(EngineLoop.Find(Info + "uiEquips/2/goNone"));
		});
	}

	[Fact]
	public void TheTrialPlaysALockedHeroOnStage999AndSpendsNoEnergy()
	{
		InGarrison(run =>
		{
			// The fourth hero in the list is locked but can be tried; the trial loads the battle
			// scene on EXPERIENCE_STAGE.
			run.Do("tap btnCharacter", "tap gridList/prefabItem(Clone)/btnToggle #3", "tap " + Select + "btnExperience", "wait 5");
			Assert.Equal(GameManager.SCENE_BATTLE, SceneManager.GetActiveScene().name);
			Assert.Equal(BattleManager.EXPERIENCE_STAGE, BattleManager.SELECT_STAGE);
			Assert.NotNull(run.Find<UnitGawain>());
			// The trial leaves the selected hero and the energy unchanged.
			Assert.Equal("1", BattleManager.SELECT_CHARACTER);
			Assert.Equal(GameManager.MAX_ENERGY, GameManager.GetEnergy());
		});
	}

	[Fact]
	public void APickedCardRaisesItsRowForTheNextLevelsPointsAndTheInfoShowsIt()
	{
		InGarrison(run =>
		{
			GameManager.ACCOUNT.totalUpPoint = 5;
			run.Do("tap btnCharacterUpgrade");
			Assert.NotNull(run.Shown("PopupCharacterUpgradeGuide(Clone)/txtTitle"));
			run.Do("tap tgDoNotShowAgain", "tap PopupCharacterUpgradeGuide(Clone)/btnClose");
			Assert.False(GameManager.SHOW_UPGRADE_GUIDE);

			// card1 raises row 11 to 1 and costs 1 of the 5 points; the wait lets the card
			// animation finish and close the list.
			run.Do("tap btnUpgrade", "tap card1/btnBG", "wait 4");
			Assert.Equal(1, GameManager.CHARACTER.GetUpgrade(11));
			Assert.Equal("4", run.Text(Upgrade + "txtUpPoint"));
			Assert.Equal("LV1", run.Text(Upgrade + "txtUpgradeLevel"));
			Assert.Null(EngineLoop.Find("goCardList"));

			run.Do("tap btnUpgradeState");
			// Row 11 at level 1 adds 20 HP, so the info's 300 HP becomes 320.
			Assert.Equal("+20", run.Texts("prefabUpgradeItem(Clone)/txtValue")[1]);
			run.Do("tap " + Upgrade + "btnClose", "tap btnCharacterInfo");
			Assert.Equal("320", run.Text(Info + "txtHp"));
		});
	}

	[Fact]
	public void AResetTakesItsCashZeroesTheRowsAndReturnsThePoints()
	{
		InGarrison(run =>
		{
			GameManager.SHOW_UPGRADE_GUIDE = false;
			// Two rows at level 1 are two points to refund, and the reset takes all 10 cash.
			GameManager.CHARACTER.SetUpgrade(11, 1);
			GameManager.CHARACTER.SetUpgrade(12, 1);
			GameManager.ACCOUNT.totalCash = 10;
			run.Do("tap btnCharacterUpgrade", "tap btnUpgradeReset");
			Assert.Equal("2", run.Text("PopupCharacterUpgradeReset(Clone)/txtPoint"));
			run.Do("tap PopupCharacterUpgradeReset(Clone)/btnOK");
			Assert.Equal(0, GameManager.ACCOUNT.totalCash);
			Assert.Equal(2, GameManager.ACCOUNT.totalUpPoint);
			Assert.Equal(0, GameManager.CHARACTER.GetUpgrade(11) + GameManager.CHARACTER.GetUpgrade(12));
			// With both rows at 0, HP is back to the base 300.
			Assert.Equal("300", run.Text(Upgrade + "txtHp"));
			Assert.Null(EngineLoop.Find("PopupCharacterUpgradeReset(Clone)"));
		});
	}

	[Fact]
	public void TooLittleCashRefusesTheHeroAndTheResetAndOffersTheCashShop()
	{
		InGarrison(run =>
		{
			GameManager.SHOW_UPGRADE_GUIDE = false;
			// One cash short of Mordred's 300.
			GameManager.ACCOUNT.totalCash = 299;
			run.Do("tap btnCharacter", "tap gridList/prefabItem(Clone)/btnToggle #2", "tap " + Select + "btnBuy", "tap PopupMessageBoxYN(Clone)/btnOK");
			Assert.Equal(STR.SYS_POPUP_NOT_ENOUGH_CASH, run.Text("PopupMessageBoxYN(Clone)/txtMessage"));
			Assert.Equal(eCHARACTER_STATE.LOCK, GameManager.CHARACTER.GetCharacterState("2"));
			Assert.Equal("1", BattleManager.SELECT_CHARACTER);
			run.Do("tap PopupMessageBoxYN(Clone)/btnOK");
			Assert.NotNull(run.Find<PopupCashShop>());

			GameManager.CHARACTER.SetUpgrade(11, 2);
			// 9 cash is not enough for the reset, so row 11 stays at 2 and no points come back.
			GameManager.ACCOUNT.totalCash = 9;
			run.Do("key Escape", "tap " + Select + "btnClose", "tap btnCharacterUpgrade", "tap btnUpgradeReset", "tap PopupCharacterUpgradeReset(Clone)/btnOK");
			Assert.Equal(STR.SYS_POPUP_NOT_ENOUGH_CASH, run.Text("PopupMessageBoxYN(Clone)/txtMessage"));
			Assert.Equal(2, GameManager.CHARACTER.GetUpgrade(11));
			Assert.Equal(9, GameManager.ACCOUNT.totalCash);
			Assert.Equal(0, GameManager.ACCOUNT.totalUpPoint);
		});
	}

	[Fact]
	public void AFreeHeroIsLockedBelowItsLevelAndChosenWithoutPayOnceReached()
	{
		InGarrison(run =>
		{
			// The second hero shows LV2 in place of a price, and below that level the buy button
			// opens nothing.
			run.Do("tap btnCharacter", "tap gridList/prefabItem(Clone)/btnToggle #1", "tap " + Select + "btnBuy");
			Assert.Equal("LV2", run.Texts("prefabItem(Clone)/txtPrice")[1]);
			Assert.Null(run.Find<PopupMessageBoxYN>());
			Assert.Null(EngineLoop.Find(Select + "btnChange"));

			GameManager.ACCOUNT.accountLevel = 2;
			// At level 2 the change button selects hero "3" without any payment.
			run.Do("tap " + Select + "btnClose", "tap btnCharacter", "tap gridList/prefabItem(Clone)/btnToggle #1", "tap " + Select + "btnChange");
			Assert.Equal("3", BattleManager.SELECT_CHARACTER);
			Assert.Equal(eCHARACTER_STATE.UNLOCK, GameManager.CHARACTER.GetCharacterState("3"));
		});
	}

	[Fact]
	public void TheStatsSumTheItemsAtTheirBonusAndEachUpgradeOnItsOwnStatOfItsOwnHero()
	{
		InGarrison(run =>
		{
			DataItem.SetItem(new DataItem(102, -20));
			DataItem.SetItem(new DataItem(104, 100));
			// One level on each of these rows, together with the two items, gives the stat values
			// expected below.
			foreach (int row in new[] { 10, 11, 12, 13, 14, 15, 16, 21 })
				GameManager.CHARACTER.SetUpgrade(row, 1);
			run.Do("tap btnCharacterInfo");
			string[] shown = { "txtHp", "txtAtk", "txtDef", "txtHpRegen", "txtCriChance", "txtCriDamage", "txtMoveSpd", "txtAtkSpd" };
			Assert.Equal(new[] { "360", "22", "60", "6", "11", "155", "90", "2.00" }, shown.Select(l => run.Text(Info + l)));
		});
	}

	[Fact]
	public void UpgradingNeedsTheNextLevelsPointsAndStopsAtTheLastLevel()
	{
		InGarrison(run =>
		{
			GameManager.SHOW_UPGRADE_GUIDE = false;
			run.Do("tap btnCharacterUpgrade", "tap btnUpgrade");
			// With 0 points the next level's single point is shown in red, and no card list opens.
			Assert.Equal("1", run.Text(Upgrade + "txtNextUpgradePoint"));
			Assert.Equal(Color.red, run.Find<PopupCharacterUpgrade>().txtNextUpgradePoint.color);
			Assert.Null(EngineLoop.Find("goCardList"));

			// Row 11 at 9 is the last level, so even 99 points open no cards, and the reset price
			// reads 50.
			GameManager.CHARACTER.SetUpgrade(11, 9);
			GameManager.ACCOUNT.totalUpPoint = 99;
			run.Do("tap btnUpgrade");
			Assert.Equal("-", run.Text(Upgrade + "txtNextUpgradePoint"));
			Assert.Equal("50", run.Text(Upgrade + "txtResetPrice"));
			Assert.Null(EngineLoop.Find("goCardList"));
		});
	}

	[Fact]
	public void ACardIsPaidOnceForTwoTapsAndNothingWhenTheListIsClosedFirst()
	{
		InGarrison(run =>
		{
			GameManager.SHOW_UPGRADE_GUIDE = false;
			GameManager.ACCOUNT.totalUpPoint = 5;
			// Two quick taps on card0 and one on card2 pay a single card: one of rows 10 or 12
			// rises by 1 and one point is spent.
			run.Do("tap btnCharacterUpgrade", "tap btnUpgrade", "tap card0/btnBG", "tap card0/btnBG", "tap card2/btnBG", "wait 4");
			Assert.Equal(1, GameManager.CHARACTER.GetUpgrade(10) + GameManager.CHARACTER.GetUpgrade(12));
			Assert.Equal(4, GameManager.ACCOUNT.totalUpPoint);

			// Closing the list before the pick completes pays nothing, so both the row and the
			// points stay as they were.
			run.Do("tap btnUpgrade", "tap card0/btnBG", "wait 1", "tap btnHideCardList", "wait 4");
			Assert.Equal(1, GameManager.CHARACTER.GetUpgrade(10));
			Assert.Equal(4, GameManager.ACCOUNT.totalUpPoint);
		});
	}
}
