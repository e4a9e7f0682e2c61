/*
 * Drives the garrison's building slots end to end through GameRun and checks both the screen lines
 * and the slot values that GameManager.BUILD stores. Most tests seed a save before the start,
 * often through Slot2, which writes every stored value of slot 2, then tap UI paths and compare
 * what is shown with the stored type, state, level and wave. Seeding runs before the garrison
 * loads, so seeded values are in place when the camp is built. Values changed after the start,
 * such as accountLevel, are still seen by later taps. The later tests cover refusals: energy
 * arithmetic, wave counting, missing materials, kingdom level, gems and stage locks.
 */
using System;
using UnityEngine;
using Xunit;

// The garrison's camp, HUD, energy and buildings. A new save has the armour shop on slot 0 and the
// weapon shop on slot 1, slot 2 can be unlocked, slots 3-7 wait for stages; battle waves are GameManager.BUILD.WaveUp,
// which WaveRoot runs at each new wave.
public class BuildingTests
{
	/// <summary>
	/// Taps the menu button of slot 2's label; the #n suffix picks the nth match, as #0 and #1
	/// reach slots 0 and 1 elsewhere in this file.
	/// </summary>
	const string Slot2Menu = "tap UIBuildInfo(Clone)/btnMenu #2";

	/// <summary>
	/// Writes all four stored values of slot 2 so that a test can start from any building state;
	/// level defaults to 1 and the wave counter to 0.
	/// </summary>
	internal static void Slot2(eBUILD_TYPE type, eBUILD_STATE state, int level = 1, int wave = 0)
	{
		GameManager.BUILD.SetType(2, type);
		GameManager.BUILD.SetState(2, state);
		GameManager.BUILD.SetLevel(2, level);
		GameManager.BUILD.SetWave(2, wave);
	}

	[Fact]
	public void TheGarrisonLoadsTheCampWithALabelPerSlotTheirBuildingsTheHeroAndTheMainPanel()
	{
		using (var run = GameRun.Garrison())
		{
			// One label per slot, slots 0 to 7, whether the slot is built, blank or locked.
			Assert.Equal(8, UnityEngine.Object.FindObjectsOfType<UIBuildInfo>().Length);
			Assert.Contains("[build_armor_shop_1]", run.Shown("UIBuildInfo(Clone)/btnMenu/spBuildIcon"));
			Assert.NotNull(EngineLoop.Find("BuildArea1/build_weapon_shop_1(Clone)"));
			Assert.NotNull(EngineLoop.Find("lancelot(Clone)"));
			// A new save holds no coins.
			Assert.Contains("\"0\"", run.Shown("PanelMain(Clone)/txtCoin"));
		}
	}

	[Fact]
	public void TheHudShowsCoinsCashMaterialsLevelExpEnergyAndTheNewDots()
	{
		using (var run = GameRun.Garrison(() => {
			GameManager.AddMaterial(eITEM_INDEX.COIN, 1234);
			GameManager.AddMaterial(eITEM_INDEX.CASH, 56);
			// MAT_202 to MAT_205 receive 1, 2, 3 and 4, so each HUD label gets its own distinct
			// value to check.
			for (int i = 0; i < 4; ++i) GameManager.AddMaterial(eITEM_INDEX.MAT_202 + i, i + 1);
			GameManager.ACCOUNT.accountLevel = 2;
			GameManager.ACCOUNT.accountExp = 50;
		}))
		{
			// The expected text is built with the same N0 format, so the group separator follows
			// the current culture instead of being fixed here.
			Assert.Contains("\"" + 1234.ToString("N0") + "\"", run.Shown("txtCoin"));
			Assert.Contains("\"56\"", run.Shown("txtCash"));
			for (int i = 0; i < 4; ++i) Assert.Contains("\"" + (i + 1) + "\"", run.Shown("txtMaterial" + (202 + i)));
			Assert.Contains("\"2\"", run.Shown("PanelMain(Clone)/txtLevel"));
			// 50 exp at level 2 is expected to read as 25 %.
			Assert.Contains("\"25 %\"", run.Shown("txtExpPer"));
			// A new save is at full energy, so all eight pips are filled.
			Assert.Equal(8, run.Screen().FindAll(l => l.Contains("goEnergyFill/Energy")).Count);
			Assert.NotNull(run.Shown("btnCharacter/spNewHero"));
			Assert.NotNull(run.Shown("btnKingdomInfo/spNewKingdomInfo"));
		}
	}

	[Fact]
	public void AtZeroEnergyTheCountdownShowsAndEnergyGainedFillsThePips()
	{
		// energyTime is when energy last stood at zero: 60 seconds is far short of the 900 a point
		// takes, so energy is still 0 and the countdown starts from 15:00.
		using (var run = GameRun.Garrison(() => GameManager.energyTime = DateTime.Now.AddSeconds(-60)))
		{
			Assert.Null(run.Shown("goEnergyFill/Energy0/goFill"));
			// 900 − 60 = 840 seconds leaves 14:00; the pattern also accepts 13:xx so that a slow
			// start does not fail the test.
			Assert.Matches("\"1[34]:[0-5][0-9]\"", run.Shown("goEnergyEmpty/txtEnergyEmtpy"));

			GameManager.AddEnergy(3);
			// The HUD needs a frame to redraw after AddEnergy.
			run.Do("wait 0.1");
			Assert.Null(run.Shown("txtEnergyEmtpy"));
			Assert.Equal(3, run.Screen().FindAll(l => l.Contains("goEnergyFill/Energy")).Count);
		}
	}

	[Fact]
	public void AnOpenSlotIsUnlockedAndOffersABuilding()
	{
		using (var run = GameRun.Garrison())
		{
			run.Do("tap btnUnLock", "wait 0.5");
			Assert.Contains("A new building slot is open!", run.Shown("PopupMessageBox(Clone)/txtMessage"));
			Assert.Equal(eBUILD_STATE.BLANK, GameManager.BUILD.GetState(2));
			Assert.NotNull(run.Shown("UIBuildInfo(Clone)/goBtnAdd/btnAdd"));
			Assert.Null(run.Shown("btnUnLock"));
		}
	}

	[Fact]
	public void ABuildingIsConstructedAndItsMaterialsLeaveTheHud()
	{
		// Slot 2 is set to BLANK directly, so the test skips the unlock step; 500 coins and 5 of
		// MAT_202 cover the first list entry.
		using (var run = GameRun.Garrison(() => { GameManager.AddMaterial(eITEM_INDEX.COIN, 500); GameManager.AddMaterial(eITEM_INDEX.MAT_202, 5); GameManager.BUILD.SetState(2, eBUILD_STATE.BLANK); }))
		{
			run.Do("tap btnAdd", "wait 0.5", "tap UIBuildListItem(Clone)/btnBuy #0", "wait 0.5", "tap PopupConstruction(Clone)/goCan/btnYes", "wait 0.5");
			// 500 → 400 coins and 5 → 3 of MAT_202: the first building in the list, which the next
			// assertions show is the weapon shop, costs 100 coins and 2 of MAT_202.
			Assert.Contains("\"400\"", run.Shown("txtCoin"));
			Assert.Contains("\"3\"", run.Shown("txtMaterial202"));
			Assert.Equal(eBUILD_TYPE.WEAPON_SHOP, GameManager.BUILD.GetType(2));
			// Construction counts battle waves from 0 and needs 2.
			Assert.Contains("\"wave 0/2\"", run.Shown("goBuildProgress/txtProgress"));
			Assert.NotNull(EngineLoop.Find("BuildArea2/build_weapon_shop_1(Clone)"));
			Assert.Null(run.Find<PopupBuilding>());
		}
	}

	[Fact]
	public void ABuildingUnderConstructionIsBuiltAfterItsBattleWaves()
	{
		// One WaveUp in the seed runs a wave before the garrison loads, which is enough for the
		// mill to be shown as built.
		using (var run = GameRun.Garrison(() => { Slot2(eBUILD_TYPE.GRAIN_MILL, eBUILD_STATE.CONSTRUCT); GameManager.BUILD.WaveUp(); }))
		{
			Assert.Contains("Built!", run.Shown("goBuildComplete/txtBuildComplete"));
			run.Do("tap btnComplete", "wait 0.5");
			Assert.Equal(eBUILD_STATE.COMPLETE, GameManager.BUILD.GetState(2));
			// Once built, the mill's production counter starts again at 0 of 2 waves.
			Assert.Contains("\"0/2\"", run.Shown("goBuildInfo/txtProgress"));
		}
	}

	[Fact]
	public void AFullMillsProductionIsCollectedIntoTheHud()
	{
		// The mill starts one wave into production; the seeded WaveUp brings it to 2 of 2, the
		// full count, so the Ready! label shows.
		using (var run = GameRun.Garrison(() => { Slot2(eBUILD_TYPE.GRAIN_MILL, eBUILD_STATE.COMPLETE, wave: 1); GameManager.BUILD.WaveUp(); }))
		{
			Assert.Contains("Ready!", run.Shown("goProductComplete/txtProductComplete"));
			// The collect animation needs the longer wait before the material count updates.
			run.Do("tap btnComplete", "wait 2");
			Assert.Contains("\"3\"", run.Shown("txtMaterial202"));
			// Collecting resets the production wave to 0, which also removes the collect button.
			Assert.Equal(0, GameManager.BUILD.GetWave(2));
			Assert.Null(run.Shown("btnComplete"));
		}
	}

	[Fact]
	public void ABuildingIsUpgradedForItsNextLevelsPriceAndBuiltAgain()
	{
		using (var run = GameRun.Garrison(() => {
			GameManager.AddMaterial(eITEM_INDEX.COIN, 200);
			GameManager.AddMaterial(eITEM_INDEX.MAT_203, 2);
			Slot2(eBUILD_TYPE.GRAIN_MILL, eBUILD_STATE.COMPLETE);
		}))
		{
			// Set after the start because the upgrade needs kingdom level 2; the tap that follows
			// reads the changed value.
			GameManager.ACCOUNT.accountLevel = 2;
			run.Do(Slot2Menu, "tap menuProduct/btnUpgrades", "wait 0.5", "tap PopupUpgrade(Clone)/goCan/btnYes", "wait 0.5");
			Assert.Equal(2, GameManager.BUILD.GetLevel(2));
			Assert.Equal(eBUILD_STATE.CONSTRUCT, GameManager.BUILD.GetState(2));
			// 200 → 50 coins and 2 → 0 of MAT_203: the level-2 mill costs 150 coins and 2 of
			// MAT_203, and the upgrade goes back through construction at wave 0.
			Assert.Contains("\"50\"", run.Shown("txtCoin"));
			Assert.Contains("\"0\"", run.Shown("txtMaterial203"));
			Assert.Contains("\"wave 0/2\"", run.Shown("goBuildProgress/txtProgress"));
		}
	}

	[Fact]
	public void ABuildingIsDestroyedWithoutRefundAndItsSlotIsBlankAgain()
	{
		using (var run = GameRun.Garrison())
		{
			// Slot 1 holds the weapon shop from a new save; the popup name is spelled as the game
			// spells it.
			run.Do("tap UIBuildInfo(Clone)/btnMenu #1", "tap menuStore/btnDestroy", "wait 0.5", "tap PopupDistroy(Clone)/btnYes", "wait 0.5");
			Assert.Equal(eBUILD_TYPE.EMPTY, GameManager.BUILD.GetType(1));
			Assert.Equal(eBUILD_STATE.BLANK, GameManager.BUILD.GetState(1));
			Assert.Null(EngineLoop.Find("BuildArea1/build_weapon_shop_1(Clone)"));
			Assert.NotNull(run.Shown("goBtnAdd/btnAdd"));
			// Destroying pays nothing back, so coins stay at the new save's 0.
			Assert.Contains("\"0\"", run.Shown("txtCoin"));
		}
	}

	[Fact]
	public void AGoldBanksMenuShowsItsBonusAndTheNextLevels()
	{
		using (var run = GameRun.Garrison(() => Slot2(eBUILD_TYPE.GOLD_BANK, eBUILD_STATE.COMPLETE)))
		{
			run.Do(Slot2Menu);
			// Level 1 bank gives +10% gold, and the menu previews level 2's +20%.
			Assert.Contains("Gold +10%", run.Shown("menuBonus/txtBonusValue"));
			Assert.Contains("Next: Gold +20%", run.Shown("menuBonus/txtBonusNextValue"));
			// A bank has no production to collect, so no collect button shows.
			Assert.Null(run.Shown("btnComplete"));
		}
	}

	// Rules and refusals.

	[Fact]
	public void EnergyComesBackOneEvery900SecondsUpToEightAndIsSpentFromThere()
	{
		// Started without the garrison, because only GameManager's values are checked here.
		using (new GameRun().Start())
		{
			// 3 × 900 + 30 = 2730 seconds since empty gives 3 whole points; the extra 30 seconds
			// do not make a fourth.
			GameManager.energyTime = DateTime.Now.AddSeconds(-3 * 900 - 30);
			Assert.Equal(3, GameManager.GetEnergy());
			GameManager.AddEnergy(2);
			Assert.Equal(5, GameManager.GetEnergy());
			GameManager.UseEnergy(1);
			Assert.Equal(4, GameManager.GetEnergy());

			// A day is 86400 / 900 = 96 points' worth, which is capped at 8.
			GameManager.energyTime = DateTime.Now.AddDays(-1);
			Assert.Equal(8, GameManager.GetEnergy());
			GameManager.UseEnergy(1);
			Assert.Equal(7, GameManager.GetEnergy());

			// Ten seconds after empty, energy is 0, so spending 1 must leave energyTime exactly as
			// it was.
			DateTime empty = DateTime.Now.AddSeconds(-10);
			GameManager.energyTime = empty;
			GameManager.UseEnergy(1);
			Assert.Equal(empty.ToString(), GameManager.energyTime.ToString());
			GameManager.FullEnergy();
			Assert.Equal(8, GameManager.GetEnergy());
		}
	}

	[Fact]
	public void BattleWavesStopAtTheBuildAndRewardWavesAndPassEmptySlots()
	{
		using (new GameRun().Start())
		{
			Slot2(eBUILD_TYPE.GRAIN_MILL, eBUILD_STATE.CONSTRUCT);
			GameManager.BUILD.SetState(0, eBUILD_STATE.COMPLETE);
			GameManager.BUILD.SetType(0, eBUILD_TYPE.GEMSTONE_MINE);
			// Slot 1 is emptied, so its wave counter must not move.
			GameManager.BUILD.Distroy(1);
			// After five waves the mill under construction is expected at 1, the finished gemstone
			// mine on slot 0 at 3, and the empty slot 1 at 0.
			for (int i = 0; i < 5; ++i) GameManager.BUILD.WaveUp();
			Assert.Equal(1, GameManager.BUILD.GetWave(2));
			Assert.Equal(3, GameManager.BUILD.GetWave(0));
			Assert.Equal(0, GameManager.BUILD.GetWave(1));
		}
	}

	[Fact]
	public void ConstructionIsRefusedWithTooFewMaterialsAndLockedBuildingsCannotBeChosen()
	{
		using (var run = GameRun.Garrison(() => { GameManager.AddMaterial(eITEM_INDEX.COIN, 500); GameManager.BUILD.SetState(2, eBUILD_STATE.BLANK); }))
		{
			run.Do("tap btnAdd", "wait 0.5");
			// Five entries can be bought, and one entry shows the Kingdom Lv.2 lock.
			Assert.Equal(5, run.Screen().FindAll(l => l.EndsWith("UIBuildListItem(Clone)/btnBuy (tap)")).Count);
			Assert.Contains("Kingdom Lv.2", run.Shown("UIBuildListItem(Clone)/goDisable/txtLock"));

			// 500 coins but no MAT_202, so the first entry is refused and only OK is offered.
			run.Do("tap UIBuildListItem(Clone)/btnBuy #0", "wait 0.5");
			Assert.Contains("Not enough materials", run.Shown("PopupConstruction(Clone)/goCannot/txtCaution"));
			Assert.Null(run.Shown("btnYes"));
			run.Do("tap PopupConstruction(Clone)/goCannot/btnOK", "wait 0.5");
			Assert.Equal(eBUILD_STATE.BLANK, GameManager.BUILD.GetState(2));
			// The refusal takes nothing, and the slot stays BLANK.
			Assert.Contains("\"500\"", run.Shown("txtCoin"));
		}
	}

	[Fact]
	public void UpgradeIsRefusedBelowItsKingdomLevelOrWithTooFewMaterialsAndNotOfferedAtTheTopLevel()
	{
		// Slot 0 is put at level 10 so that its store menu can be checked for the missing upgrade
		// button; 1000 coins are enough on their own, so the later refusal comes from materials.
		using (var run = GameRun.Garrison(() => { GameManager.AddMaterial(eITEM_INDEX.COIN, 1000); Slot2(eBUILD_TYPE.GRAIN_MILL, eBUILD_STATE.COMPLETE); GameManager.BUILD.SetLevel(0, 10); }))
		{
			// A new save is kingdom level 1, so the upgrade popup opens on its level failure.
			run.Do(Slot2Menu, "tap menuProduct/btnUpgrades", "wait 0.5");
			Assert.Contains("Kingdom Lv.2", run.Shown("PopupUpgrade(Clone)/goFailLv/txtMessageLvFail02"));
			Assert.Null(run.Shown("btnYes"));

			GameManager.ACCOUNT.accountLevel = 2;
			// At level 2 the popup now fails on the missing MAT_203, and the mill stays at level
			// 1.
			run.Do("tap goFailLv/btnOK", Slot2Menu, "tap menuProduct/btnUpgrades", "wait 0.5");
			Assert.NotNull(run.Shown("PopupUpgrade(Clone)/goCannot/txtMessageMatFail"));
			Assert.Null(run.Shown("btnYes"));
			Assert.Equal(1, GameManager.BUILD.GetLevel(2));

			// At level 10 slot 0's menu offers destroy and no upgrade.
			run.Do("tap goCannot/btnOK", "tap UIBuildInfo(Clone)/btnMenu #0");
			Assert.NotNull(run.Shown("menuStore/btnDestroy"));
			Assert.Null(run.Shown("menuStore/btnUpgrades"));
		}
	}

	[Fact]
	public void ConstructionFinishesAtOnceForCashAndNotWithoutIt()
	{
		// 3 gems against a price of 5, so the first finish request is refused.
		using (var run = GameRun.Garrison(() => { GameManager.AddMaterial(eITEM_INDEX.CASH, 3); Slot2(eBUILD_TYPE.GRAIN_MILL, eBUILD_STATE.CONSTRUCT); }))
		{
			run.Do(Slot2Menu, "tap btnReadySoon", "wait 0.5");
			Assert.Contains("Use 5 gems?", run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			run.Do("tap PopupMessageBoxYN(Clone)/btnOK", "wait 0.5");
			Assert.Contains("Not enough gems", run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			Assert.Equal(0, GameManager.BUILD.GetWave(2));

			// 3 + 4 = 7 gems; paying 5 leaves the 2 checked below and finishes construction at
			// once.
			GameManager.AddMaterial(eITEM_INDEX.CASH, 4);
			run.Do("tap PopupMessageBoxYN(Clone)/btnCancel", Slot2Menu, "tap btnReadySoon", "wait 0.5", "tap PopupMessageBoxYN(Clone)/btnOK", "wait 0.5");
			Assert.Contains("\"2\"", run.Shown("txtCash"));
			Assert.NotNull(run.Shown("goBuildComplete/txtBuildComplete"));
		}
	}

	[Fact]
	public void ASlotWaitsForItsStageAndOpensOnceTheStageIsCleared()
	{
		using (var run = GameRun.Garrison())
		{
			// The first lock button belongs to slot 3, the first slot that waits for a stage.
			run.Do("tap UIBuildInfo(Clone)/btnLock #0", "wait 0.5");
			Assert.Contains("Clear stage 1 ", run.Shown("PopupMessageBox(Clone)/txtMessage"));

			GameManager.STAGE.SetStageState(1, eSTAGE_STATE.CLEAR);
			// The garrison is reloaded so that the cleared stage is read; unlock #1 is slot 3's,
			// since slot 2's unlock button comes first.
			run.ToGarrison().Do("tap btnUnLock #1", "wait 0.5");
			Assert.Equal(eBUILD_STATE.BLANK, GameManager.BUILD.GetState(3));
		}
	}
}
