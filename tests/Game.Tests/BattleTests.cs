using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle from its loading to its result, from the garrison.
public class BattleTests
{
	// The first stage chosen in the garrison of a seeded save and loaded, up to its alarm.
	internal static GameRun Stage(System.Action seed = null)
	{
		return GameRun.Garrison(seed).Do("tap btnBattle", "wait 1", "tap btnStart", "wait 8");
	}

	// The same with its alarm closed.
	static GameRun Battle(System.Action seed = null)
	{
		return Stage(seed).Do("tap btnStart", "wait 1");
	}

	static UnitPlayer Hero { get { return (UnitPlayer)BattleManager.player; } }

	// About a second of play as a player would: pick a level-up card, walk to a dropped item once the wave is
	// down, or stand with the finger lifted (the hero shoots by itself).
	static void Step(GameRun run)
	{
		if (PopupLevelUpNor.instance.isShow) { run.Do("tap PopupLevelUpNor/listCard/spSelect", "wait 3"); return; }
		if (PopupLevelUpSp.instance.isShow) { run.Do("tap PopupLevelUpSp/listCard/spSelect", "wait 3"); return; }
		Vector3 at = Hero.position;
		InGameItem item = Object.FindObjectsOfType<InGameItem>().OrderBy(i => Vector3.Distance(i.transform.position, at)).FirstOrDefault();
		if (UnitMonster.referenceCount == 0 && item != null)
		{
			Walk(run, item.transform.position);
			return;
		}
		run.Do("wait 1");
	}

	// A short run toward a point of the field (up the screen is away from the camera, +z).
	static void Walk(GameRun run, Vector3 to)
	{
		Vector3 d = (to - Hero.position).normalized * 100f;
		run.Do("touch 640 360", string.Format(CultureInfo.InvariantCulture, "drag {0} {1}", 640 + d.x, 360 + d.z), "wait 0.3", "release");
	}

	// Plays until the condition holds (at most some game minutes), or only waits with the finger held down, where
	// it stays (the hero charges and shoots not: it is left to the monsters).
	internal static void PlayUntil(GameRun run, System.Func<bool> done, bool fight = true)
	{
		if (!fight) run.Do("touch 640 360");
		for (int i = 0; i < 150 && !done(); i++)
			if (fight) Step(run);
			else run.Do("wait 1");
		Assert.True(done());
	}

	// The hero is left at 1 HP without shield until the monsters end it and the game-over popup offers its buttons.
	static void Die(GameRun run, string button)
	{
		Hero.shield = 0;
		Hero.hp = 1;
		PlayUntil(run, () => run.Shown("PopupGameOver(Clone)/" + button) != null, false);
	}

	[Fact]
	public void TheStageChosenInTheGarrisonLoadsItsMapAndTheHeroAtTheSpawnPoint()
	{
		// Lancelot's HP point upgrade (row 11, 20 a level) at level 2, reset afterwards (the game keeps it in a static).
		try
		{
			using (var run = Stage(() => GameManager.CHARACTER.SetUpgrade(11, 2)))
			{
				Assert.NotNull(run.Shown("PopupStageAlarm(Clone)/txtMessage"));
				Assert.Equal(1, BattleManager.SELECT_STAGE);
				Assert.Equal("UnitLancelot(Clone)", Hero.name);
				Assert.Equal(BattleManager.waveRoot.trSpawnPoint.position, Hero.position);
				Assert.Equal(Hero.maxHP, Hero.hp);
				Assert.Contains("\"340/340\"", run.Shown("PanelBattle(Clone)/txtHP"));
			}
		}
		finally
		{
			GameManager.CHARACTER.SetUpgrade(11, 0);
		}
	}

	[Fact]
	public void TheStageAlarmTellsTheWavesAndTheTimeAndItsStartBeginsThePlay()
	{
		using (var run = Stage())
		{
			Assert.Contains("\"Clear 2 waves within 5:00!\"", run.Shown("PopupStageAlarm(Clone)/txtMessage"));
			run.Do("wait 5");
			Assert.Equal(eGAME_STATE.READY, BattleManager.gameState);
			run.Do("tap PopupStageAlarm(Clone)/btnStart", "wait 1");
			Assert.Null(run.Shown("PopupStageAlarm(Clone)/txtMessage"));
			Assert.Equal(eGAME_STATE.PALYING, BattleManager.gameState);
		}
	}

	[Fact]
	public void EachWaveSpawnsItsMonstersAtItsArea()
	{
		using (var run = Battle(() => BuildingTests.Slot2(eBUILD_TYPE.GRAIN_MILL, eBUILD_STATE.CONSTRUCT)))
		{
			// Wave 1 of stage 1: two goblins and an orc of level 1 at AREA_01.
			Vector3 area = EngineLoop.Find("WaveRoot/AREA_01").transform.position;
			Assert.Equal(new[] { "101", "101", "102" }, UnitMonster.mMonsterList.Select(m => m.dataRow.m_UniqueIndex).OrderBy(s => s));
			Assert.All(UnitMonster.mMonsterList, m => Assert.InRange(Vector3.Distance(m.position, area), 0f, 100f));
			Assert.All(UnitMonster.mMonsterList, m => Assert.Equal(1, m.GetLevel(eLEVEL_TYPE.ATTACK)));
			Assert.Equal(1, BattleManager.wave);
			PlayUntil(run, () => BattleManager.wave == 2);
			// A building under construction advances a wave with them.
			Assert.Equal(1, GameManager.BUILD.GetWave(2));
			// Wave 2 waits for the field to be empty, then brings three goblins.
			run.Do("wait 1");
			Assert.Equal(3, UnitMonster.referenceCount);
			Assert.All(UnitMonster.mMonsterList.Where(m => m.isAlive), m => Assert.Equal("101", m.dataRow.m_UniqueIndex));
		}
	}

	[Fact]
	public void ABossWaveIsWarnedOfBeforeItsBossComes()
	{
		// Stage 3 (the third of the first group, open once 2 is cleared): its wave 2 is an ogre with an alert.
		using (var run = Battle(() => { GameManager.STAGE.SetStageState(2, eSTAGE_STATE.CLEAR); PlayerPrefs.SetInt("SELECT_STAGE_LEVLE_0", 2); }))
		{
			Assert.Equal(3, BattleManager.SELECT_STAGE);
			PlayUntil(run, () => run.Shown("warningBoss/txtWarning") != null);
			Assert.Contains("\"Warning! A boss is coming!\"", run.Shown("warningBoss/txtWarning"));
			Assert.Null(run.Find<UnitBoss>());
			PlayUntil(run, () => run.Find<UnitBoss>() != null);
			Assert.Null(run.Shown("warningBoss/txtWarning"));
		}
	}

	[Fact]
	public void TheHeroRunsWhereTheFingerDragsAHeldFingerChargesAShotAndALiftedOneLeavesItShooting()
	{
		using (var run = Battle())
		{
			Vector3 start = Hero.position;
			run.Do("touch 640 360", "drag 640 460", "wait 1", "release");
			Assert.True(Hero.position.z > start.z + 50f);
			run.Do("touch 640 360", "wait 2");
			Assert.Equal(3, Hero.chargeLevel);
			run.Do("release", "wait 0.1");
			// Lancelot's full charge: a fan of five skill bullets.
			Assert.Equal(5, Object.FindObjectsOfType<BulletLancelotS>().Length);
			Assert.Equal(1, BattleManager.chargeShotCount);
			// The finger lifted, the hero stands and shoots the monsters that come into its reach.
			Assert.Equal(0, (int)BattleManager.point);
			PlayUntil(run, () => BattleManager.point > 0);
		}
	}

	// Guinevere's full charge speeds up her attacks standing as well as running, until the rapid mode ends.
	[Fact]
	public void GuineveresRapidModeSpeedsUpHerStandingAttacks()
	{
		using (var run = Battle(() => BattleManager.SELECT_CHARACTER = "3"))
		{
			run.Do("touch 640 360", "wait 2", "release", "wait 0.1");
			Assert.Equal(2.5f, Hero.animation[Hero.ANIMATION_IDLE_ATTACK].speed);
			run.Do("wait 5");
			Assert.Equal(1f, Hero.animation[Hero.ANIMATION_IDLE_ATTACK].speed);
		}
	}

	// Gawain's full charge holds an aura that wounds the monsters near him; it ends when he falls.
	[Fact]
	public void GawainsAuraEndsWhenHeFalls()
	{
		using (var run = Battle(() => BattleManager.SELECT_CHARACTER = "6"))
		{
			UnitMonster orc = UnitMonster.mMonsterList.First(m => m.dataRow.m_UniqueIndex == "102");
			int orcHp = orc.hp;
			run.Do("touch 640 360", "wait 3", "release");
			// The orc at his side takes the aura's pulses, until he falls.
			orc.transform.position = Hero.position + new Vector3(10f, 0f, 0f);
			run.Do("wait 0.3");
			Assert.InRange(orc.hp, 1, orcHp - 1);
			Hero.shield = 0;
			Hero.TakeDamage(new BaseUnit.DamageParam { damage = 100000 });
			orc.transform.position = Hero.position + new Vector3(10f, 0f, 0f);
			orcHp = orc.hp;
			run.Do("wait 1");
			Assert.False(Hero.isAlive);
			Assert.Equal(orcHp, orc.hp);
		}
	}

	[Fact]
	public void BulletsWoundMonstersAndMonstersStrikeTheHerosShieldFirst()
	{
		using (var run = Battle())
		{
			UnitMonster orc = UnitMonster.mMonsterList.First(m => m.dataRow.m_UniqueIndex == "102");
			int orcHp = orc.hp;
			PlayUntil(run, () => Hero.shield < Hero.maxShield, false);
			Assert.Equal(Hero.maxHP, Hero.hp);
			// The finger lifted, the hero shoots back.
			run.Do("release");
			PlayUntil(run, () => orc.hp < orcHp);
		}
	}

	[Fact]
	public void KillsGivePointsExpAndDropsThatTheHeroPicksUp()
	{
		using (var run = Battle())
		{
			PlayUntil(run, () => BattleManager.monsterkill >= 3);
			// Wave 1: two goblins (10 points each) and an orc (20), the orc dropping 10 coins.
			Assert.Equal(40, (int)BattleManager.point);
			Assert.Contains("\"40\"", run.Shown("PanelBattle(Clone)/txtPoint"));
			Assert.True(BattleManager.exp > 0 || BattleManager.level > 0);
			Assert.Equal(0, (int)BattleManager.gainCoin);
			InGameItem coins = Object.FindObjectsOfType<InGameItem>().Single(i => i.itemType == eITEM_INDEX.COIN);
			for (int i = 0; i < 30 && coins != null; i++)
				Walk(run, coins.transform.position);
			Assert.Equal(10, (int)BattleManager.gainCoin);
			Assert.Equal(10, GameManager.ACCOUNT.totalCoin);
		}
	}

	[Fact]
	public void AClearedStageEndsInItsResultAndItsRewardsShowInTheGarrison()
	{
		using (var run = Battle())
		{
			PlayUntil(run, () => run.Find<PopupResult>() != null);
			run.Do("wait 8");
			Assert.Contains("[result_clear]", run.Shown("PopupResult(Clone)/goClearMessage"));
			Assert.Null(run.Shown("goClearWave/txtClearWave"));
			Assert.Contains("\"6\"", run.Shown("PopupResult(Clone)/txtMonsterKill"));
			Assert.True(GameManager.STAGE.IsClearStage(1));
			run.Do("tap goTopRetry/btnExit", "wait 6");
			Assert.Contains("\"25\"", run.Shown("PanelMain(Clone)/txtCoin"));
			// Account exp: 50 for the clear and 20 for the waves past the first, of 100 for level 2.
			Assert.Contains("\"70 %\"", run.Shown("PanelMain(Clone)/txtExpPer"));
		}
	}

	[Fact]
	public void AHeroKilledIsOfferedARevivalAndThenEndsInDefeat()
	{
		using (var run = Battle())
		{
			Die(run, "btnContinueCoin");
			run.Do("tap PopupGameOver(Clone)/btnContinueCoin", "wait 1");
			Assert.Equal(Hero.maxHP / 2, Hero.hp);
			Assert.True(Hero.fsm.HaveCondition(eCONDITION.ANGEL_WING));
			Assert.Equal(eGAME_STATE.PALYING, BattleManager.gameState);
			run.Do("wait 10");
			Die(run, "btnExit");
			run.Do("tap PopupGameOver(Clone)/btnExit", "wait 3");
			Assert.Contains("[result_defeat]", run.Shown("PopupResult(Clone)/goDefeatMessage"));
			Assert.Contains("\"1 / 2\"", run.Shown("goClearWave/txtClearWave"));
			Assert.Contains("\"1/3\"", run.Shown("PopupResult(Clone)/txtDefeated"));
			Assert.Equal(eSTAGE_STATE.DEFEAT, GameManager.STAGE.GetStageState(1));
		}
	}

	// ---- the rules these tests rest on ----

	[Fact]
	public void DamageIsTheAttackWithinAFifthLessDefenceAndACriticalMultipliesIt()
	{
		using (var run = Battle())
		{
			UnitMonster goblin = UnitMonster.mMonsterList.First(m => m.dataRow.m_UniqueIndex == "101");
			int low = Mathf.Max(1, Mathf.CeilToInt(Hero.AttackDamage * 0.8f) - goblin.defence);
			int high = Mathf.Max(1, Mathf.CeilToInt(Hero.AttackDamage * 1.2f) - goblin.defence);
			var hits = Enumerable.Range(0, 300).Select(i => Hero.GetDamageParam(goblin, false)).ToList();
			Assert.All(hits.Where(h => !h.isCritical), h => Assert.InRange(h.damage, low, high));
			Assert.All(hits.Where(h => h.isCritical), h => Assert.InRange(h.damage, Mathf.CeilToInt(Hero.criDamage * low * 0.01f), Mathf.CeilToInt(Hero.criDamage * high * 0.01f)));
			Assert.InRange(hits.Count(h => h.isCritical), 1, 299);
			// True damage ignores defence.
			Assert.All(Enumerable.Range(0, 50), i => Assert.True(goblin.GetDamageParam(Hero, false, true).damage >= Mathf.CeilToInt(goblin.AttackDamage * 0.8f)));
		}
	}

	[Fact]
	public void TheShieldTakesHalfOfEachBlowUntilItIsGoneAndTheAngelWingTakesAll()
	{
		using (var run = Battle())
		{
			int hp = Hero.hp;
			Hero.shield = 10;
			Hero.TakeDamage(new BaseUnit.DamageParam { damage = 30 });
			Assert.Equal(-5f, Hero.shield);
			Assert.Equal(hp, Hero.hp);
			Hero.TakeDamage(new BaseUnit.DamageParam { damage = 30 });
			Assert.Equal(hp - 30, Hero.hp);
			Hero.fsm.OnAngelWing(5f);
			Hero.TakeDamage(new BaseUnit.DamageParam { damage = 30 });
			Assert.Equal(hp - 30, Hero.hp);
		}
	}

	[Fact]
	public void RevivalsAreTwoFreeThenPaidUpToThreeAndAFourthDeathEndsInDefeat()
	{
		using (var run = Battle(() => GameManager.ACCOUNT.totalCash = 100))
		{
			for (int i = 0; i < 2; i++)
			{
				Die(run, "btnContinueCoin");
				run.Do("tap PopupGameOver(Clone)/btnContinueCoin", "wait 12");
			}
			Die(run, "btnContinueCash");
			// The popup hides the free revival on its first frame.
			run.Do("wait 0.1");
			Assert.Null(run.Shown("PopupGameOver(Clone)/btnContinueCoin"));
			run.Do("tap PopupGameOver(Clone)/btnContinueCash", "wait 1");
			Assert.Equal(Hero.maxHP, Hero.hp);
			Assert.Equal(100 - GameManager.REVIVAL_PRICE, GameManager.ACCOUNT.totalCash);
			run.Do("wait 31");
			Hero.shield = 0;
			Hero.hp = 1;
			PlayUntil(run, () => run.Find<PopupResult>() != null, false);
			Assert.Null(run.Find<PopupGameOver>());
			Assert.Equal(3, (int)BattleManager.revivalCount);
		}
	}

	[Fact]
	public void APaidRevivalWithoutCashOffersTheCashShopAndRevivesNot()
	{
		using (var run = Battle())
		{
			Die(run, "btnContinueCash");
			run.Do("tap PopupGameOver(Clone)/btnContinueCash", "wait 1");
			Assert.NotNull(run.Find<PopupMessageBoxYN>());
			Assert.False(Hero.isAlive);
			Assert.Equal(0, (int)BattleManager.revivalCount);
		}
	}

	[Fact]
	public void BanksAndTheKingdomBonusAddToAClearedStagesCoinsAndAccountExp()
	{
		using (var run = Battle(() => {
			GameManager.BUILD.SetType(2, eBUILD_TYPE.GOLD_BANK);
			GameManager.BUILD.SetState(2, eBUILD_STATE.COMPLETE);
			GameManager.BUILD.SetType(3, eBUILD_TYPE.POINT_BANK);
			GameManager.BUILD.SetState(3, eBUILD_STATE.COMPLETE);
			GameManager.STAGE.SetStageState(1, eSTAGE_STATE.CLEAR);
			GameManager.STAGE.SetStageState(1, "1", eSTAGE_STATE.CLEAR);
			GameManager.ACCOUNT.accountExp = 90;
		}))
		{
			run.Do("tap PopupReadyForBattle(Clone)/btnClose", "wait 1");
			PlayUntil(run, () => run.Find<PopupResult>() != null);
			run.Do("wait 8");
			// 25 coins picked up, and 10 % (gold bank) + 5 % (Lancelot cleared stage 1) of them: 4.
			Assert.Contains("\"+15%\"", run.Shown("goBonusCoin/txtBonusCoin"));
			Assert.Equal(29, GameManager.ACCOUNT.totalCoin);
			// 70 exp and 10 % (point bank): 77, over the 100 of level 1.
			Assert.Equal(2, GameManager.ACCOUNT.accountLevel);
			Assert.Equal(67, GameManager.ACCOUNT.accountExp);
		}
	}

	[Fact]
	public void ADefeatInTheLastWaveGivesTheWavesExpAndLeavesAClearedStageCleared()
	{
		using (var run = Battle(() => GameManager.STAGE.SetStageState(1, eSTAGE_STATE.CLEAR)))
		{
			run.Do("tap PopupReadyForBattle(Clone)/btnClose", "wait 1");
			PlayUntil(run, () => BattleManager.wave == 2);
			Die(run, "btnExit");
			run.Do("tap PopupGameOver(Clone)/btnExit", "wait 3");
			Assert.Equal(20, GameManager.ACCOUNT.accountExp);
			Assert.Equal(eSTAGE_STATE.CLEAR, GameManager.STAGE.GetStageState(1));
		}
	}

	[Fact]
	public void RetryReloadsTheStageForItsEnergy()
	{
		using (var run = Battle())
		{
			PlayUntil(run, () => run.Find<PopupResult>() != null);
			run.Do("wait 8", "tap goTopRetry/btnRetry1", "wait 8");
			Assert.Equal(6, GameManager.GetEnergy());
			Assert.Contains("\"Clear 2 waves within 5:00!\"", run.Shown("PopupStageAlarm(Clone)/txtMessage"));
			Assert.Equal(0, (int)BattleManager.monsterkill);
		}
	}
}
