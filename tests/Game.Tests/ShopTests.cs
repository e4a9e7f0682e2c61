/*
 * Drives the garrison's weapon, medal and cash shops and the colosseum entry through scripted taps
 * and waits in a GameRun. After each sequence it checks the account's coin, cash and medal totals,
 * the items worn, the sold-out flags and the popups shown. Each test seeds money or buildings in
 * the callback given to GameRun.Garrison, so the shop opens on that state. The tap arrays lead to
 * each shop, while HeroCoinItem and ShopStock read the open weapon shop's slots so that prices and
 * stock are compared without naming items. The static GoogleIAB.testPayment stub is reset to null
 * in finally, so it cannot carry into later tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The weapon and armour shops, the colosseum entry and medal shop, the cash shop and the restore of purchases.
// A new save has the armour shop on slot 0 and the weapon shop on slot 1; the colosseum is seeded on slot 2.
public class ShopTests
{
	// A slot's shop and entry buttons sit in the menu that its label opens.
	internal static readonly string[] WeaponShop = { "tap UIBuildInfo(Clone)/btnMenu #1", "tap menuStore/btnActions" },
		Colosseum = { "tap UIBuildInfo(Clone)/btnMenu #2", "tap menuColosseum/btnColosseumEnter" },
		MedalShop = { "tap UIBuildInfo(Clone)/btnMenu #2", "tap menuColosseum/btnActions" };
	/// <summary>
	/// The number appended after "#" picks which cash shop item button is tapped, as in CashItem +
	/// "2".
	/// </summary>
	const string CashItem = "tap prefabItem(Clone)/btnBG #", CashBuy = "tap PopupCashShop(Clone)/btnBuy";

	/// <summary>
	/// Adds to the saved materials rather than setting them. Zero defaults let a test name only the
	/// currencies it needs.
	/// </summary>
	static void Money(int coin = 0, int cash = 0, int medal = 0)
	{
		GameManager.AddMaterial(eITEM_INDEX.COIN, coin);
		GameManager.AddMaterial(eITEM_INDEX.CASH, cash);
		GameManager.AddMaterial(eITEM_INDEX.MEDAL, medal);
	}

	/// <summary>
	/// Puts a finished colosseum on slot 2, which the Colosseum and MedalShop sequences open
	/// through the second menu button.
	/// </summary>
	internal static void ColosseumOnSlot2() { BuildingTests.Slot2(eBUILD_TYPE.COLOSSEUM, eBUILD_STATE.COMPLETE); }

	// A slot of the open shop that sells an item of the selected hero for coins.
	static UIWeaponListItem HeroCoinItem(GameRun run)
	{
		// Skips cash slots and other heroes' items, so the item bought is one the selected hero
		// wears. First throws if the shop has no such slot.
		return run.Find<PopupWeaponShop>().GetComponentsInChildren<UIWeaponListItem>()
			.First(i => !i.isCashItem && i.dataRow.m_UnitStyle == BattleManager.SELECT_CHARACTER);
	}

	static string ShopStock(GameRun run)
	{
		// Joins each slot's index and bonus in child order. Two slots with index 12, bonus 0 and
		// index 15, bonus 2 give "12:0,15:2", so any change of stock changes the string.
		return string.Join(",", run.Find<PopupWeaponShop>().GetComponentsInChildren<UIWeaponListItem>().Select(i => i.itemData.mIndex + ":" + i.itemData.mBonus));
	}

	[Fact]
	public void AnItemBoughtWithCoinsInTheWeaponShopIsWornByTheHero()
	{
		using (var run = GameRun.Garrison(() => Money(coin: 1000)))
		{
			run.Do(WeaponShop).Do("wait 1");
			Assert.Contains("Weapon Shop", run.Shown("PopupWeaponShop(Clone)/txtTitle"));
			var item = HeroCoinItem(run);
			run.Do("tap " + item.name + "/btnBG", "tap PopupWeaponShop(Clone)/btnBuy", "wait 1");

			Assert.Equal(1000 - item.coinPrice, GameManager.ACCOUNT.totalCoin);
			Assert.Equal(item.itemData.mIndex, DataItem.GetItem(BattleManager.SELECT_CHARACTER, ePART_TYPE.WEAPON).mIndex);
			// The goNotReturn message is the no-refund branch of PopupPaid; goHaveReturn is
			// checked in the weaker-item test.
			Assert.NotNull(run.Shown("PopupPaid(Clone)/goNotReturn/txtNotReturnMessage"));
			Assert.True(item.goSoldOut.activeSelf);
		}
	}

	[Fact]
	public void TheColosseumEntryShowsMedalsAndCostAndStartsItsBattleForEnergy()
	{
		using (var run = GameRun.Garrison(() => { ColosseumOnSlot2(); Money(medal: 7); }))
		{
			run.Do(Colosseum).Do("wait 1");
			// Shown quotes a label's text, so the expected value carries escaped quotes.
			Assert.Contains("\"7\"", run.Shown("PopupColosseumEnter(Clone)/txtMedal"));
			Assert.Contains("\"-1\"", run.Shown("PopupColosseumEnter(Clone)/txtEnergyCost"));
			Assert.Contains("Monster Lv.1", run.Shown("PopupColosseumEnter(Clone)/txtMonsterLevel"));

			run.Do("tap PopupColosseumEnter(Clone)/btnStart", "wait 1");
			Assert.Equal(GameManager.SCENE_BATTLE, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Equal(401, BattleManager.SELECT_STAGE);
			// Energy falls by exactly the one point shown as the cost.
			Assert.Equal(GameManager.MAX_ENERGY - 1, GameManager.GetEnergy());
		}
	}

	[Fact]
	public void AMedalItemIsBoughtWithMedalsAndSoldOut()
	{
		using (var run = GameRun.Garrison(() => { ColosseumOnSlot2(); Money(cash: 10, medal: 100); }))
		{
			run.Do(MedalShop).Do("wait 1");
			// List entry 1 matches UIMedalListItem01, tapped below; entry 0 is the special slot
			// tested on its own.
			var item = run.Find<PopupColosseumShop>().mItemList[1];
			var got = (eITEM_INDEX)item.dataRow.m_ItemIndex;
			// The count is read before buying, so the gain is checked against what the account
			// already held.
			int had = GameManager.GetMaterial(got);
			run.Do("tap UIMedalListItem01/btnBG", "tap PopupColosseumShop(Clone)/btnBuy", "wait 1");

			Assert.Equal(100 - item.dataRow.m_Price, GameManager.ACCOUNT.totalMedal);
			Assert.Equal(had + item.dataRow.m_Count, GameManager.GetMaterial(got));
			Assert.True(item.isSoldOut);
			Assert.Contains("thank you.", run.Shown("PopupMessageBox(Clone)/txtMessage"));

			// A slot chosen before a paid refresh is chosen no more: Buy then buys nothing.
			int medals = GameManager.ACCOUNT.totalMedal;
			// Slot 2 is chosen before the paid refresh. After the refresh Buy takes no medals,
			// while the refresh itself takes REFRESH_PRICE from the 10 cash.
			run.Do("tap PopupMessageBox(Clone)/btnOK", "tap UIMedalListItem02/btnBG", "tap PopupColosseumShop(Clone)/btnRefresh",
				"tap PopupShopRefresh(Clone)/btnOK", "wait 1", "tap PopupColosseumShop(Clone)/btnBuy", "wait 1");
			Assert.Equal(10 - GameManager.REFRESH_PRICE, GameManager.ACCOUNT.totalCash);
			Assert.Equal(medals, GameManager.ACCOUNT.totalMedal);
		}
	}

	[Fact]
	public void APurchaseFailsUnpaidAndTheGoldExchangePaysCashForCoins()
	{
		using (var run = GameRun.Garrison(() => Money(cash: 100)))
		{
			// No payment stub is set here, so buying item 2 fails. Cash stays 100, no payment is
			// counted and free-mode ads stay on.
			run.Do("tap PanelMain(Clone)/btnCash", "wait 1", CashItem + "2", CashBuy, "wait 1");
			Assert.Equal(100, GameManager.ACCOUNT.totalCash);
			Assert.Equal(0, GameManager.GetPaymentCount(3));
			Assert.True(GameManager.isFreeModeAds);

			// Item 4 exchanges gems for coins. After the Yes box, all 100 cash become 20000 coins.
			run.Do(CashItem + "4", CashBuy, "tap PopupMessageBoxYN(Clone)/btnOK", "wait 1");
			Assert.Equal(0, GameManager.ACCOUNT.totalCash);
			Assert.Equal(20000, GameManager.ACCOUNT.totalCoin);
			Assert.Contains("100 gems for 20000 gold", run.Shown("PopupMessageBox(Clone)/txtMessage"));

			// Item 1 opens the package confirmation instead of buying at once.
			run.Do("tap PopupMessageBox(Clone)/btnOK", CashItem + "1", CashBuy, "wait 1");
			Assert.NotNull(run.Find<PopupPackageBuy>());
		}
	}

	[Fact]
	public void APaidPurchaseGrantsItsGoodsOnceAndEndsFreeModeAds()
	{
		// Any requested sku comes back as a completed in-app purchase, so billing succeeds without
		// a store.
		GoogleIAB.testPayment = sku => new GooglePurchase { productId = sku, type = "inapp" };
		try
		{
			using (var run = GameRun.Garrison())
			{
				run.Do("tap PanelMain(Clone)/btnCash", "wait 1", CashItem + "1", CashBuy, "tap PopupPackageBuy(Clone)/btnBuy", "wait 1");
				Assert.Equal(100, GameManager.ACCOUNT.totalCash);
				Assert.Equal(eCHARACTER_STATE.UNLOCK, GameManager.CHARACTER.GetCharacterState("7"));
				Assert.Equal(1, GameManager.GetPaymentCount(2));
				Assert.False(GameManager.isFreeModeAds);
			}
		}
		finally { GoogleIAB.testPayment = null; }
	}

	[Fact]
	public void APurchasePaidButNotDeliveredIsGrantedAtTheNextStartOnce()
	{
		using (var run = GameRun.Garrison())
		{
			GoogleIAB.testPayment = sku => new GooglePurchase { productId = sku, type = "inapp" };
			// The stub is cleared before Start, so the 550 cash can only come from the start-up
			// granting the purchase already recorded.
			try { SDKManager.Purchase("cash_550"); }
			finally { GoogleIAB.testPayment = null; }
			run.Start().Do("wait 1");
			Assert.Equal(550, GameManager.ACCOUNT.totalCash);
			// A second start leaves 550, not 1100, so the purchase is granted once.
			run.Start().Do("wait 1");
			Assert.Equal(550, GameManager.ACCOUNT.totalCash);
		}
	}

	// Rules and branches the shops rest on.

	[Fact]
	public void BuyingAWeakerItemAsksFirstThenRefundsATenthOfTheWornItemsPrice()
	{
		using (var run = GameRun.Garrison(() => Money(coin: 1000)))
		{
			// This worn weapon costs more than the shop's item, which makes the purchase count as
			// weaker and brings up the Yes/No box.
			var worn = new DataItem(103, 100); // the first hero's weapon, dearer than any in a level 1 shop
			DataItem.SetItem(worn);
			run.Do(WeaponShop).Do("wait 1");
			var item = HeroCoinItem(run);
			run.Do("tap " + item.name + "/btnBG", "tap PopupWeaponShop(Clone)/btnBuy", "wait 1");
			Assert.Contains("weaker", run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			// Cancel leaves the 1000 coins untouched.
			run.Do("tap PopupMessageBoxYN(Clone)/btnCancel", "wait 1");
			Assert.Equal(1000, GameManager.ACCOUNT.totalCoin);

			run.Do("tap PopupWeaponShop(Clone)/btnBuy", "wait 1", "tap PopupMessageBoxYN(Clone)/btnOK", "wait 1");
			// The refund is a tenth of the worn price, rounded up: a price of 455 gives 45.5, so
			// 46 coins come back.
			int refund = Mathf.CeilToInt(worn.coinPrice * 0.1f);
			Assert.Equal(1000 - item.coinPrice + refund, GameManager.ACCOUNT.totalCoin);
			Assert.Contains("\"" + refund + "\"", run.Shown("PopupPaid(Clone)/goHaveReturn/txtPrice"));
		}
	}

	[Fact]
	public void ABoughtSlotStaysSoldOutUntilTheRefreshThatIsFreeAtAFullWave()
	{
		// A wave count of 5 makes the free refresh available, so the paid btnRefresh is hidden
		// until that refresh is used.
		using (var run = GameRun.Garrison(() => { Money(coin: 1000); EncryptedPlayerPrefs.SetInt("BUILD_WAVE_1", 5); }))
		{
			run.Do(WeaponShop).Do("wait 1");
			string item = HeroCoinItem(run).name, stock = ShopStock(run);
			// Closing and reopening the shop shows that stock and sold-out marks persist.
			run.Do("tap " + item + "/btnBG", "tap PopupWeaponShop(Clone)/btnBuy", "wait 1", "tap PopupPaid(Clone)/btnClose",
				"tap PopupWeaponShop(Clone)/btnClose", "wait 1").Do(WeaponShop).Do("wait 1");
			Assert.Equal(stock, ShopStock(run));
			Assert.True(run.Find<PopupWeaponShop>().transform.Find("girdList/" + item).GetComponent<UIWeaponListItem>().goSoldOut.activeSelf);
			Assert.Null(run.Shown("PopupWeaponShop(Clone)/btnRefresh"));
			// The sold slot chosen again sells nothing.
			int coins = GameManager.ACCOUNT.totalCoin;
			run.Do("tap " + item + "/btnBG", "tap PopupWeaponShop(Clone)/btnBuy", "wait 1");
			Assert.Null(run.Find<PopupMessageBoxYN>());
			Assert.Null(run.Find<PopupPaid>());
			Assert.Equal(coins, GameManager.ACCOUNT.totalCoin);

			// The free refresh restocks every slot, resets the wave count to 0 and brings back the
			// paid refresh button.
			run.Do("tap PopupWeaponShop(Clone)/btnRefresh_Free", "wait 1");
			Assert.NotEqual(stock, ShopStock(run));
			Assert.DoesNotContain(run.Find<PopupWeaponShop>().GetComponentsInChildren<UIWeaponListItem>(), i => i.goSoldOut.activeSelf);
			Assert.Equal(0, GameManager.BUILD.GetWave(1));
			Assert.Contains("0/5", run.Shown("PopupWeaponShop(Clone)/txtRefreshMessage"));
			Assert.NotNull(run.Shown("PopupWeaponShop(Clone)/btnRefresh"));
		}
	}

	[Fact]
	public void TooLittleCashLeavesTheCashSlotUnbuyableAndThePaidRefreshLeadsToTheCashShop()
	{
		// Four cash is too little both for the cash slot UIWeaponListItem00 and for a paid
		// refresh.
		using (var run = GameRun.Garrison(() => Money(cash: 4)))
		{
			run.Do(WeaponShop).Do("wait 1");
			string stock = ShopStock(run);
			run.Do("tap UIWeaponListItem00/btnBG", "tap PopupWeaponShop(Clone)/btnBuy", "wait 1");
			Assert.False(run.Find<PopupWeaponShop>().btnBuy.isEnabled);
			Assert.Null(run.Find<PopupMessageBoxYN>());

			// The failed refresh offers the cash shop, and neither cash nor stock changes.
			run.Do("tap PopupWeaponShop(Clone)/btnRefresh", "tap PopupShopRefresh(Clone)/btnOK", "wait 1");
			Assert.Contains("Not enough gems", run.Shown("PopupMessageBoxYN(Clone)/txtMessage"));
			run.Do("tap PopupMessageBoxYN(Clone)/btnOK", "wait 1");
			Assert.NotNull(run.Find<PopupCashShop>());
			Assert.Equal(4, GameManager.ACCOUNT.totalCash);
			Assert.Equal(stock, ShopStock(run));
		}
	}

	[Fact]
	public void TheMedalShopsSpecialSlotSellsItsSpecialCountASoldSlotNoMoreAndTooFewMedalsNothing()
	{
		using (var run = GameRun.Garrison(() => { ColosseumOnSlot2(); Money(medal: 30); }))
		{
			run.Do(MedalShop).Do("wait 1");
			// The special slot charges m_SpecialPrice and grants m_SpecialCount, not the normal
			// price and count.
			var special = run.Find<PopupColosseumShop>().mItemList[0];
			var got = (eITEM_INDEX)special.dataRow.m_ItemIndex;
			int had = GameManager.GetMaterial(got);
			run.Do("tap UIMedalListItem00/btnBG", "tap PopupColosseumShop(Clone)/btnBuy", "tap PopupMessageBox(Clone)/btnOK");
			Assert.Equal(30 - special.dataRow.m_SpecialPrice, GameManager.ACCOUNT.totalMedal);
			Assert.Equal(had + special.dataRow.m_SpecialCount, GameManager.GetMaterial(got));

			// Buying the sold slot again leaves the medals unchanged.
			run.Do("tap UIMedalListItem00/btnBG", "tap PopupColosseumShop(Clone)/btnBuy", "wait 1");
			Assert.Equal(30 - special.dataRow.m_SpecialPrice, GameManager.ACCOUNT.totalMedal);

			// Medals are zeroed directly, so slot 1 fails with a message and is not marked sold
			// out.
			GameManager.ACCOUNT.totalMedal = 0;
			run.Do("tap UIMedalListItem01/btnBG", "tap PopupColosseumShop(Clone)/btnBuy", "wait 1");
			Assert.Contains("Not enough medals", run.Shown("PopupMessageBox(Clone)/txtMessage"));
			Assert.False(run.Find<PopupColosseumShop>().mItemList[1].isSoldOut);
		}
	}

	[Fact]
	public void TheColosseumWithTooLittleEnergyOffersARechargeInsteadOfTheBattle()
	{
		// With energyTime set to now, Start opens the energy recharge popup and the scene stays in
		// the garrison.
		using (var run = GameRun.Garrison(() => { ColosseumOnSlot2(); GameManager.energyTime = DateTime.Now; }))
		{
			run.Do(Colosseum).Do("wait 1", "tap PopupColosseumEnter(Clone)/btnStart", "wait 1");
			Assert.NotNull(run.Find<PopupADEnergyCharge>());
			Assert.Equal(GameManager.SCENE_GARRISON, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
	}
}
