/*
 * Drives the game end to end with scripted GameRun steps (taps on object paths, waits in seconds,
 * touches, drags and keys), then checks BattleManager, GameManager, UnitMonster and the texts on
 * screen. Colosseum and Trial build entry runs on GameRun.Garrison, and BattleTests.Stage and
 * BattleTests.PlayUntil supply the stage entry and the play loop. Each test disposes its run in a
 * using block. The checked values are statics shared across the game, such as the battle level and
 * Time.timeScale, so each assertion sits right after the steps that bring its state about.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle's buffs, time limit, level-ups, pause and its other modes, from the start.
public class BattleModeTests
{
	/// <summary>
	/// Start button of the stage alarm. Every entry helper stops just before it, so a test can
	/// check the alarm's message before tapping this itself.
	/// </summary>
	const string Alarm = "tap PopupStageAlarm(Clone)/btnStart";

	// The colosseum built on slot 2 and entered, up to its alarm.
	static GameRun Colosseum()
	{
		// The final eight-second wait covers the load, so the run comes back with the alarm
		// already up.
		return GameRun.Garrison(ShopTests.ColosseumOnSlot2).Do(ShopTests.Colosseum).Do("tap PopupColosseumEnter(Clone)/btnStart", "wait 8");
	}

	// The hero trial of the third hero in the list, loaded, up to its alarm.
	static GameRun Trial(GameRun run)
	{
		// In this save the hero picked here is Gawain, so reordering the hero grid changes which
		// hero both trial tests play.
		return run.Do("tap btnCharacter", "tap gridList/prefabItem(Clone)/btnToggle #3", "tap PopupCharacterSelect(Clone)/btnExperience", "wait 8");
	}

	/// <summary>
	/// Reads BattleManager.player on every get, so it follows revivals and reloads. The cast throws
	/// if the player is not a UnitPlayer.
	/// </summary>
	static UnitPlayer Hero { get { return (UnitPlayer)BattleManager.player; } }

	[Fact]
	public void TheBattleTutorialShowsBeforeTheFirstBattleUntilItIsTurnedOff()
	{
		using (var run = new GameRun().Start())
		{
			run.Do("wait 3", "tap btnN", "tap btnStart", "wait 1", "tap btnSkip", "wait 8");
			// A new save's first battle is the tutorial stage, not the stage picked in the
			// garrison.
			Assert.Equal(BattleManager.TUTORIAL_STAGE, BattleManager.SELECT_STAGE);
			Assert.Contains("\"Drag to move your hero.\"", run.Shown("PopupTutorialBattle(Clone)/txtTutorialText"));
			// The tutorial comes first, so the alarm is not shown yet.
			Assert.Null(run.Shown("PopupStageAlarm(Clone)/txtMessage"));
			// Ticking the box before continuing is what turns isBattleTutorial off.
			run.Do("tap tgDontShowNext", "tap bgContinue", "wait 1");
			Assert.False(TutorialManager.isBattleTutorial);
			run.Do(Alarm, "wait 1");
			Assert.Equal(eGAME_STATE.PALYING, BattleManager.gameState);
			// The tutorial's hero plays at level 5.
			Assert.Equal(5, Hero.GetLevel(eLEVEL_TYPE.ATTACK));
		}
	}

	[Fact]
	public void BackPausesTheBattleWhichResumesOrQuitsToADefeat()
	{
		using (var run = BattleTests.Stage())
		{
			// With timeScale at 0, the exact equality after two more seconds shows that
			// elapsedTime does not move while paused.
			run.Do(Alarm, "wait 1", "key Escape", "wait 1");
			Assert.Contains("\"Leave the battle? This counts as a defeat.\"", run.Shown("PopupPause(Clone)/txtMessage"));
			Assert.Equal(0f, Time.timeScale);
			float time = BattleManager.elapsedTime;
			run.Do("wait 2");
			Assert.Equal(time, BattleManager.elapsedTime);
			run.Do("tap PopupPause(Clone)/btnResume", "wait 1");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(BattleManager.elapsedTime > time);
			// Exiting from the pause ends the game as a defeat, and stage 1 is stored as DEFEAT.
			run.Do("key Escape", "wait 1", "tap PopupPause(Clone)/btnExit", "wait 2");
			Assert.Equal(eGAME_STATE.OVER, BattleManager.gameState);
			Assert.Contains("[result_defeat]", run.Shown("PopupResult(Clone)/goDefeatMessage"));
			Assert.Equal(eSTAGE_STATE.DEFEAT, GameManager.STAGE.GetStageState(1));
		}
	}

	[Fact]
	public void TheLastMinuteIsWarnedAndThenAngryMonstersComeAndTheApocalypseFiresAtTheHero()
	{
		// The trial's three minutes, the hero holding a charge among the monsters (it shoots not).
		using (var run = Trial(GameRun.Garrison()))
		{
			// The touch is never released, so the hero holds a charge and never shoots. In the
			// three-minute trial, 118 seconds leave 62, which is still before the last-minute
			// warning. The next 3 seconds cross into it, at 121 seconds.
			run.Do(Alarm, "touch 640 360", "wait 118");
			Assert.Null(run.Shown("warningTime/spText"));
			run.Do("wait 3");
			Assert.Contains("[warning_apocalypse_1]", run.Shown("warningTime/spText"));
			Assert.False(BattleManager.isAngryMode);
			// Sixty more seconds, 181 in all, pass the time limit. The battle then turns angry
			// instead of ending.
			run.Do("wait 60");
			Assert.True(BattleManager.isAngryMode);
			Assert.Equal(50, BattleManager.MAX_MONSTER);
			Assert.NotNull(run.Shown("warningAngry/spText"));
			// The second wave, which waited for the field to be empty, comes at once, angry.
			Assert.Equal(6, UnitMonster.referenceCount);
			Assert.Contains(UnitMonster.mMonsterList, m => m.isAngry);
			// The Apocalypse's shots, each half the hero's HP, end it at once among monsters of level 0.
			run.Do("wait 5");
			Assert.NotNull(run.Shown("PopupGameOver(Clone)/btnExit"));
		}
	}

	[Fact]
	public void BuffsBoughtWithCashOrAVideoBeforeAClearedStageAreInForceInItsBattle()
	{
		// Stage 1 is cleared so that the buffs are offered, and 15 cash is added. The cash buff
		// costs 10, leaving 5.
		using (var run = BattleTests.Stage(() => { GameManager.STAGE.SetStageState(1, eSTAGE_STATE.CLEAR); GameManager.AddMaterial(eITEM_INDEX.CASH, 15); }))
		{
			run.Do(Alarm, "wait 1");
			Assert.Contains("\"Time bonus: more time for the stage.\"", run.Shown("buff1/txtItemComment"));
			Assert.Contains("\"10\"", run.Shown("btnEnableCash1/txtCashCost"));
			// A second video is there once the first has closed and another has loaded.
			run.Do("tap btnEnableCash1", "tap PopupMessageBoxYN(Clone)/btnOK", "tap btnShowAds0", "wait 1", "tap btnShowAds2", "wait 1");
			// Only the cash buff cost anything: 15 - 10 = 5, and the two videos were free. That
			// makes three buffs enabled.
			Assert.Equal(5, GameManager.ACCOUNT.totalCash);
			Assert.Equal(3, run.Texts("txtEnable").Count);
			run.Do("tap PopupReadyForBattle(Clone)/btnClose", "wait 1");
			// Five more minutes; the goblins' materials come from where they fall, and the orc's ten coins count twice.
			Assert.Contains("\"9:59\"", run.Shown("PanelBattle(Clone)/txtTime"));
			// PlayUntil stops at the third kill, which is all of wave 1.
			BattleTests.PlayUntil(run, () => BattleManager.monsterkill == 3);
			Assert.Equal(2, (int)BattleManager.gainMaterial);
			Assert.Equal(20, (int)BattleManager.gainCoin);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<InGameItem>());
		}
	}

	[Fact]
	public void OnceStage30IsClearedTheBuffsAreOfferedBeforeAnUnclearedStage()
	{
		// Only stage 30 is cleared, so the selected stage 1 is not. The ready popup appears
		// anyway.
		using (var run = BattleTests.Stage(() => GameManager.STAGE.SetStageState(30, eSTAGE_STATE.CLEAR)))
		{
			run.Do(Alarm, "wait 1");
			Assert.False(GameManager.STAGE.IsClearStage(BattleManager.SELECT_STAGE));
			Assert.NotNull(run.Shown("PopupReadyForBattle(Clone)/btnClose"));
		}
	}

	[Fact]
	public void KillsLevelTheHeroUpAPickedCardRaisesItsStatAndTheFourthLevelDealsSpecialCards()
	{
		using (var run = Colosseum())
		{
			run.Do(Alarm, "wait 1");
			// PlayUntil checks its condition before each Step, so it stops here before Step can
			// pick a card itself.
			BattleTests.PlayUntil(run, () => PopupLevelUpNor.instance.isShow);
			run.Do("wait 1");
			// A level-up pauses the game until a card is picked.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(3, run.Texts("PopupLevelUpNor/listCard/txtName").Distinct().Count());
			// The card's stat and promised value are read before the tap, because picking it
			// raises the hero's level.
			UISkillCard card = PopupLevelUpNor.instance.listCard[1];
			eLEVEL_TYPE type = card.mRow.LevelType();
			string next = card.txtNextValue.text;
			run.Do("tap PopupLevelUpNor/listCard/spSelect #1", "wait 3");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1, Hero.GetLevel(type));
			// The card of the stat now shows as its current value what it promised.
			card.SetData(card.mRow, Hero);
			Assert.Equal(next, card.txtPrevValue.text);

			// Fighting goes on, with Step picking a normal card at each level-up, until the
			// special popup shows at level 4.
			BattleTests.PlayUntil(run, () => PopupLevelUpSp.instance.isShow);
			Assert.Equal(4, BattleManager.level);
			Data_Cha_SpLevelRow special = PopupLevelUpSp.instance.listCard[0].mRow;
			// The special card dealt belongs to the hero in play.
			Assert.Equal(Hero.dataRow.m_UniqueIndex, special.m_Target);
			run.Do("tap PopupLevelUpSp/listCard/spSelect", "wait 3");
			Assert.Equal(1, Hero.GetLevelSp(special.LevelType()));
		}
	}

	[Fact]
	public void AHolyWarOffersBuffsAlwaysAndOneRevivalByCashAndNoRetry()
	{
		// 20 cash is exactly one paid revival, since the balance is 0 after it.
		using (var run = GameRun.Garrison(() => GameManager.AddMaterial(eITEM_INDEX.CASH, 20)))
		{
			// The ready popup is offered even though this save has no cleared stage.
			run.Do("tap btnBattle", "tap btnHolyWar", "tap btnHolyWarStart", "wait 8", Alarm, "wait 1");
			Assert.NotNull(run.Shown("PopupReadyForBattle(Clone)/btnClose"));
			run.Do("tap PopupReadyForBattle(Clone)/btnClose", "wait 1");
			// With fight false the finger stays down, so the hero never shoots and falls to the
			// monsters.
			BattleTests.PlayUntil(run, () => run.Shown("PopupGameOver(Clone)/btnExit") != null, false);
			Assert.Contains("\"Revivals left: 1\"", run.Shown("txtRemainRevival"));
			// A holy war offers no coin revival, only the cash one.
			Assert.Null(run.Shown("btnContinueCoin"));
			run.Do("tap btnContinueCash", "wait 1");
			Assert.Equal(0, GameManager.ACCOUNT.totalCash);
			// After the paid revival the hero falls again. With the one revival spent, the result
			// follows without a game-over popup.
			BattleTests.PlayUntil(run, () => run.Find<PopupResult>() != null, false);
			Assert.Null(run.Shown("PopupGameOver(Clone)/btnExit"));
			run.Do("wait 3");
			Assert.Contains("\"1/1\"", run.Shown("PopupResult(Clone)/txtDefeated"));
			Assert.Null(EngineLoop.Find("btnRetry1"));
		}
	}

	[Fact]
	public void TheColosseumsWavesGoOnUntilTheHeroFallsAndItsPointsGoToTheLeaderboard()
	{
		using (var run = Colosseum())
		{
			// The colosseum's alarm names its time limit, not a number of waves.
			Assert.Contains("\"Survive as long as you can in 10:00!\"", run.Shown("PopupStageAlarm(Clone)/txtMessage"));
			run.Do(Alarm, "wait 1");
			// The hero fights, with Step picking the cards, until it falls. This must happen
			// within PlayUntil's 150 steps.
			BattleTests.PlayUntil(run, () => run.Shown("PopupGameOver(Clone)/btnExit") != null);
			// A wave number past maxWave shows that waves kept coming after the listed ones ran
			// out.
			Assert.True(BattleManager.wave > BattleManager.maxWave);
			// Monsters grow with the wave; the boss waits for wave 10.
			Assert.Contains(UnitMonster.mMonsterList, m => m.GetLevel(eLEVEL_TYPE.ATTACK) >= 3);
			Assert.DoesNotContain(UnitMonster.mMonsterList, m => m.unitType == eUNIT_TYPE.BOSS_1);
			int points = BattleManager.point;
			run.Do("tap PopupGameOver(Clone)/btnExit", "wait 3");
			Assert.Contains("\"" + BattleManager.wave + "\"", run.Shown("goClearWave/txtClearWave"));
			long best = 0;
			// best stays 0 until the callback runs, so the short wait comes before it is compared.
			SDKManager.GPGS.LoadScores(score => best = score.value);
			run.Do("wait 0.1");
			// Requiring points > 0 keeps the equality from passing when both are 0.
			Assert.True(points > 0);
			Assert.Equal(points, best);
		}
	}

	[Fact]
	public void ATrialPlaysTheHeroAtLevel5AgainstLevel0MonstersToAClearForNoEnergy()
	{
		using (var run = Trial(GameRun.Garrison()))
		{
			Assert.Contains("\"Try Gawain at level 5!\"", run.Shown("PopupStageAlarm(Clone)/txtMessage"));
			run.Do(Alarm, "wait 1");
			// A trial opens no ready popup, so no buffs are offered.
			Assert.Null(run.Shown("PopupReadyForBattle(Clone)/btnClose"));
			Assert.IsType<UnitGawain>(Hero);
			Assert.Equal(5, Hero.GetLevel(eLEVEL_TYPE.ATTACK));
			Assert.All(UnitMonster.mMonsterList, m => Assert.Equal(0, m.GetLevel(eLEVEL_TYPE.ATTACK)));
			// Fights until the result appears. The level-5 hero beats the level-0 monsters.
			BattleTests.PlayUntil(run, () => run.Find<PopupResult>() != null);
			run.Do("wait 8");
			Assert.Contains("[result_clear]", run.Shown("PopupResult(Clone)/goClearMessage"));
			// The result counts the coins the account received: those left on the ground stay there.
			Assert.Contains("\"" + GameManager.ACCOUNT.totalCoin + "\"", run.Shown("PopupResult(Clone)/txtGainCoin"));
			Assert.True(GameManager.STAGE.IsClearStage(BattleManager.EXPERIENCE_STAGE));
			// Energy is still at its maximum: the trial cost none.
			Assert.Equal(GameManager.MAX_ENERGY, GameManager.GetEnergy());
			// The selected hero is still "1", so the trial did not leave Gawain selected.
			Assert.Equal("1", BattleManager.SELECT_CHARACTER);
		}
	}

	[Fact]
	public void TheAbsorbPopupTellsTheBuffAndOnlyCancelClosesIt()
	{
		using (var run = GameRun.Garrison())
		{
			// The popup is opened directly with a null parameter, with no battle running.
			PopupManager.ActivePopup<PopupAbsorb>(new PopupAbsorb.Params(null));
			run.Do("wait 0.1");
			Assert.Contains("\"Absorb: items that monsters drop come to you from anywhere on the field.\"", run.Shown("PopupAbsorb(Clone)/txtInfo"));
			Assert.Contains("\"The effect lasts for this battle only.\"", run.Shown("PopupAbsorb(Clone)/txtWarn"));
			run.Do("tap PopupAbsorb(Clone)/btnBuy");
			Assert.True(PopupManager.IsActive<PopupAbsorb>());
			run.Do("tap PopupAbsorb(Clone)/btnCancel");
			Assert.False(PopupManager.IsActive<PopupAbsorb>());
		}
	}

	// The rules the tests above rest on.

	[Fact]
	public void ABuffIsRefusedForTooLittleCashAndBuffsLastOneBattle()
	{
		using (var run = BattleTests.Stage(() => { GameManager.STAGE.SetStageState(1, eSTAGE_STATE.CLEAR); GameManager.AddMaterial(eITEM_INDEX.CASH, 5); }))
		{
			// 5 cash is below the buff's price of 10, so confirming brings the shop offer instead
			// of a purchase.
			run.Do(Alarm, "wait 1", "tap btnEnableCash1", "tap PopupMessageBoxYN(Clone)/btnOK");
			Assert.Contains("\"Not enough gems. Go to the shop?\"", run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			run.Do("tap PopupMessageBoxYN(Clone)/btnCancel");
			Assert.Equal(5, GameManager.ACCOUNT.totalCash);
			// Cancelling spends nothing and enables no buff.
			Assert.Empty(run.Texts("txtEnable"));
			run.Do("tap btnShowAds1", "wait 1", "tap PopupReadyForBattle(Clone)/btnClose", "wait 1");
			// The video buff alone also brings the stage to ten minutes, shown as 9:59 one second
			// in.
			Assert.Contains("\"9:59\"", run.Shown("PanelBattle(Clone)/txtTime"));
			// Quit and played again: the buff is gone.
			run.Do("key Escape", "wait 1", "tap PopupPause(Clone)/btnExit", "wait 3", "tap goTopRetry/btnRetry1", "wait 8", Alarm, "wait 1");
			Assert.Empty(run.Texts("txtEnable"));
			run.Do("tap PopupReadyForBattle(Clone)/btnClose", "wait 1");
			// Without the buff the stage's own 5:00 shows as 4:59 one second in.
			Assert.Contains("\"4:59\"", run.Shown("PanelBattle(Clone)/txtTime"));
		}
	}

	[Fact]
	public void TheTutorialsLevelUpsDealOnlySpecialCardsAndAPickedOneNeverAgain()
	{
		using (var run = new GameRun().Start())
		{
			// Same new-save opening as the first test, except that tgDontShowNext is left
			// unticked.
			run.Do("wait 3", "tap btnN", "tap btnStart", "wait 1", "tap btnSkip", "wait 8", "tap bgContinue", "wait 1", Alarm, "wait 1");
			BattleTests.PlayUntil(run, () => PopupLevelUpSp.instance.isShow);
			Data_Cha_SpLevelRow picked = PopupLevelUpSp.instance.listCard[0].mRow;
			run.Do("tap PopupLevelUpSp/listCard/spSelect", "wait 3");
			BattleTests.PlayUntil(run, () => PopupLevelUpSp.instance.isShow);
			Assert.Equal(2, BattleManager.level);
			Assert.DoesNotContain(PopupLevelUpSp.instance.listCard, c => c.mRow.m_UniqueIndex == picked.m_UniqueIndex);
			// The tutorial deals no normal cards at all.
			Assert.False(PopupLevelUpNor.instance.isShow);
			// With only as many left as there are cards, the next level-up deals none and the play goes on.
			BattleManager.AddExp(BattleManager.nextExp - BattleManager.exp);
			run.Do("tap PopupLevelUpSp/listCard/spSelect", "wait 4");
			Assert.Equal(3, BattleManager.level);
			Assert.False(PopupLevelUpSp.instance.isShow);
			// The game is unpaused even though no card was dealt for level 3.
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
