using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The battle's buffs, time limit, level-ups, pause and its other modes (jobs B3, B5, B9, B10, B13-B17), from the start.
public class BattleModeTests
{
	const string Alarm = "tap PopupStageAlarm(Clone)/btnStart";

	// A saved game past the opening with the tutorials' popups turned off (seed sets up more), in the garrison.
	static GameRun Garrison(Action seed = null)
	{
		var run = new GameRun();
		PlayerPrefs.SetInt("GARRISON_TUTORIAL", 1);
		PlayerPrefs.SetInt("BATTLE_TUTORIAL", 1);
		if (seed != null) seed();
		return run.ToGarrison();
	}

	// The first stage chosen in the garrison and loaded, up to its alarm.
	static GameRun Stage(Action seed = null)
	{
		return Garrison(seed).Do("tap btnBattle", "wait 1", "tap btnStart", "wait 8");
	}

	static UnitPlayer Hero { get { return (UnitPlayer)BattleManager.player; } }

	[Fact]
	public void B16_TheBattleTutorialShowsBeforeTheFirstBattleUntilItIsTurnedOff()
	{
		using (var run = new GameRun().Start())
		{
			run.Do("wait 3", "tap btnStart", "wait 1", "tap btnSkip", "wait 8");
			Assert.Equal(BattleManager.TUTORIAL_STAGE, BattleManager.SELECT_STAGE);
			Assert.Contains("\"Drag to move your hero.\"", run.Shown("PopupTutorialBattle(Clone)/txtTutorialText"));
			Assert.Null(run.Shown("PopupStageAlarm(Clone)/txtMessage"));
			run.Do("tap tgDontShowNext", "tap bgContinue", "wait 1");
			Assert.False(TutorialManager.isBattleTutorial);
			run.Do(Alarm, "wait 1");
			Assert.Equal(eGAME_STATE.PALYING, BattleManager.gameState);
			// The tutorial's hero plays at level 5.
			Assert.Equal(5, Hero.GetLevel(eLEVEL_TYPE.ATTACK));
		}
	}

	[Fact]
	public void B10_BackPausesTheBattleWhichResumesOrQuitsToADefeat()
	{
		using (var run = Stage())
		{
			run.Do(Alarm, "wait 1", "key Escape", "wait 1");
			Assert.Contains("\"Leave the battle? This counts as a defeat.\"", run.Shown("PopupPause(Clone)/txtMessage"));
			Assert.Equal(0f, Time.timeScale);
			float time = BattleManager.elapsedTime;
			run.Do("wait 2");
			Assert.Equal(time, BattleManager.elapsedTime);
			run.Do("tap PopupPause(Clone)/btnResume", "wait 1");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(BattleManager.elapsedTime > time);
			run.Do("key Escape", "wait 1", "tap PopupPause(Clone)/btnExit", "wait 2");
			Assert.Equal(eGAME_STATE.OVER, BattleManager.gameState);
			Assert.Contains("[result_defeat]", run.Shown("PopupResult(Clone)/goDefeatMessage"));
			Assert.Equal(eSTAGE_STATE.DEFEAT, GameManager.STAGE.GetStageState(101));
		}
	}

	// The hero trial of the third hero in the list, loaded, up to its alarm.
	static GameRun Trial(GameRun run)
	{
		return run.Do("tap btnCharacter", "tap gridList/prefabItem(Clone)/btnToggle #3", "tap PopupCharacterSelect(Clone)/btnExperience", "wait 8");
	}

	[Fact]
	public void B5_TheLastMinuteIsWarnedAndThenAngryMonstersComeAndTheApocalypseFiresAtTheHero()
	{
		// The trial's three minutes, the hero standing among the monsters.
		using (var run = Trial(Garrison()))
		{
			run.Do(Alarm, "wait 118");
			Assert.Null(run.Shown("warningTime/spText"));
			run.Do("wait 3");
			Assert.Contains("[warning_apocalypse_1]", run.Shown("warningTime/spText"));
			Assert.False(BattleManager.isAngryMode);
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
}
