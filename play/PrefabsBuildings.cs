// The start's prefab contents for the garrison's buildings and HUD: the slot label (UIBuildInfo) with its groups and
// menus, the build list item, the build and upgrade popups' can/cannot groups and prices, PanelMain's four material
// counters, eight energy pips, the countdown under the empty group, and the sign-in and sign-out buttons in their menus.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterBuildings()
	{
		EngineLoop.RegisterPrefab("UIBuildInfo", go => {
			var info = go.GetComponent<UIBuildInfo>();
			Transform t = go.transform;
			info.goBtnAdd = Group(t, "goBtnAdd");
			info.btnAdd = Child<UIWidget>(info.goBtnAdd.transform, "btnAdd");
			info.btnMenu = Child<UIWidget>(t, "btnMenu");
			info.spBuildIcon = Child<UISprite>(info.btnMenu.transform, "spBuildIcon");
			info.txtLevel = Child<UILabel>(info.btnMenu.transform, "txtLevel");
			info.goBuildInfo = Group(t, "goBuildInfo");
			info.goBuildProgress = Group(t, "goBuildProgress");
			info.txtBuilding = Child<UILabel>(info.goBuildProgress.transform, "txtBuilding");
			info.txtProgress = new List<UILabel> { Child<UILabel>(info.goBuildInfo.transform, "txtProgress"), Child<UILabel>(info.goBuildProgress.transform, "txtProgress") };
			info.btnComplete = Child<UIButton>(t, "btnComplete");
			info.goBuildComplete = Group(info.btnComplete.transform, "goBuildComplete");
			info.txtBuildComplete = Child<UILabel>(info.goBuildComplete.transform, "txtBuildComplete");
			info.goProductComplete = Group(info.btnComplete.transform, "goProductComplete");
			info.txtProductComplete = Child<UILabel>(info.goProductComplete.transform, "txtProductComplete");
			info.spProductIcon = new List<UISprite> { Child<UISprite>(info.goBuildInfo.transform, "spProductIcon"), Child<UISprite>(info.goProductComplete.transform, "spProductIcon") };
			info.goRefreshFree = Group(t, "goRefreshFree");
			info.txtRefresh = Child<UILabel>(info.goRefreshFree.transform, "txtRefresh");

			// The menus that btnMenu opens, hidden until then: one a kind of building, and the construction's.
			info.menuProgress = SlotMenu(t, "menuProgress");
			info.btnReadySoon = Child<UIButton>(info.menuProgress.goMenu.transform, "btnReadySoon");
			info.txtReadySoon = Child<UILabel>(info.btnReadySoon.transform, "txtReadySoon");
			info.txtCashReadyPrice = Child<UILabel>(info.btnReadySoon.transform, "txtCashReadyPrice");
			info.menuStore = SlotMenu(t, "menuStore");
			info.menuBonus = SlotMenu(t, "menuBonus");
			info.txtBonusValue = Child<UILabel>(info.menuBonus.goMenu.transform, "txtBonusValue");
			info.txtBonusNextValue = Child<UILabel>(info.menuBonus.goMenu.transform, "txtBonusNextValue");
			info.menuProduct = SlotMenu(t, "menuProduct");
			info.txtProduction = Child<UILabel>(info.menuProduct.goMenu.transform, "txtProduction");
			info.menuColosseum = SlotMenu(t, "menuColosseum");
			info.btnColosseumEnter = Child<UIButton>(info.menuColosseum.goMenu.transform, "btnColosseumEnter");
			info.btnUpgrades = new List<UIButton>();
			info.btnDestroy = new List<UIButton>();
			foreach (UIBuildInfo.UIMenu menu in new[] { info.menuStore, info.menuBonus, info.menuProduct, info.menuColosseum })
			{
				info.btnUpgrades.Add(Child<UIButton>(menu.goMenu.transform, "btnUpgrades"));
				info.btnDestroy.Add(Child<UIButton>(menu.goMenu.transform, "btnDestroy"));
			}
			info.btnActions = new List<UIButton> { Child<UIButton>(info.menuStore.goMenu.transform, "btnActions"), Child<UIButton>(info.menuColosseum.goMenu.transform, "btnActions") };
		});

		EngineLoop.RegisterPrefab("PopupBuilding", go => {
			go.GetComponent<PopupBuilding>().prefabListItem = (GameObject)Resources.Load("Prefabs/UI/UIBuildListItem");
		});
		EngineLoop.RegisterPrefab("UIBuildListItem", go => {
			var item = go.GetComponent<UIBuildListItem>();
			item.uiMat1 = BuildMat(go.transform, "uiMat1");
			item.uiMat2 = BuildMat(go.transform, "uiMat2");
			item.uiMat3 = BuildMat(go.transform, "uiMat3");
			item.goDisable = Group(go.transform, "goDisable");
			item.txtLock = Child<UILabel>(item.goDisable.transform, "txtLock");
		});

		// Yes only where every material is held; otherwise OK and the caution.
		EngineLoop.RegisterPrefab("PopupConstruction", go => {
			var popup = go.GetComponent<PopupConstruction>();
			popup.goCan = Group(go.transform, "goCan");
			popup.txtNotice = Child<UILabel>(popup.goCan.transform, "txtNotice");
			popup.uiPrice = BuildPrice(popup.goCan.transform, "uiPrice");
			popup.btnYes = Child<UIButton>(popup.goCan.transform, "btnYes");
			popup.btnNo = Child<UIButton>(popup.goCan.transform, "btnNo");
			popup.goCannot = Group(go.transform, "goCannot");
			popup.txtCaution = Child<UILabel>(popup.goCannot.transform, "txtCaution");
			popup.uiFailPrice = BuildPrice(popup.goCannot.transform, "uiFailPrice");
			popup.btnOK = Child<UIButton>(popup.goCannot.transform, "btnOK");
		});
		EngineLoop.RegisterPrefab("PopupUpgrade", go => {
			var popup = go.GetComponent<PopupUpgrade>();
			popup.goCan = Group(go.transform, "goCan");
			popup.uiPrice = BuildPrice(popup.goCan.transform, "uiPrice");
			popup.btnYes = Child<UIButton>(popup.goCan.transform, "btnYes");
			popup.goCannot = Group(go.transform, "goCannot");
			popup.txtMessageMatFail = Child<UILabel>(popup.goCannot.transform, "txtMessageMatFail");
			popup.uiFailPrice = BuildPrice(popup.goCannot.transform, "uiFailPrice");
			popup.goFailLv = Group(go.transform, "goFailLv");
			popup.txtMessageLvFail01 = Child<UILabel>(popup.goFailLv.transform, "txtMessageLvFail01");
			popup.txtMessageLvFail02 = Child<UILabel>(popup.goFailLv.transform, "txtMessageLvFail02");
			popup.btnHides = new[] { Child<UIButton>(popup.goCan.transform, "btnNo"), Child<UIButton>(popup.goCannot.transform, "btnOK"), Child<UIButton>(popup.goFailLv.transform, "btnOK") };
		});

		// The HUD: the materials 202..205 in PanelMain's order, the energy pips (found with GetComponentsInChildren),
		// the countdown shown at zero energy, and the new-hero and new-reward dots on their buttons.
		EngineLoop.RegisterPrefab("PanelMain", go => {
			var main = go.GetComponent<PanelMain>();
			main.txtMaterial = new UILabel[4];
			for (int i = 0; i < 4; ++i)
				main.txtMaterial[i] = Child<UILabel>(go.transform, "txtMaterial" + (202 + i));
			main.goEnergyFill = Group(go.transform, "goEnergyFill");
			for (int i = 0; i < GameManager.MAX_ENERGY; ++i)
			{
				var pip = Child<UIEnergy>(main.goEnergyFill.transform, "Energy" + i);
				var fill = Child<UISprite>(pip.transform, "goFill");
				fill.spriteName = "ico_energy";
				pip.goFill = fill.gameObject;
			}
			main.goEnergyEmpty = Group(go.transform, "goEnergyEmpty");
			main.txtEnergyEmtpy = Child<UILabel>(main.goEnergyEmpty.transform, "txtEnergyEmtpy");
			main.btnCharacter = Child<UIButton>(go.transform, "btnCharacter");
			main.spNewHero = Child<UISprite>(main.btnCharacter.transform, "spNewHero");
			main.btnKingdomInfo = Child<UISprite>(go.transform, "btnKingdomInfo");
			main.spNewKingdomInfo = Child<UISprite>(main.btnKingdomInfo.transform, "spNewKingdomInfo");
			main.spNewHero.spriteName = main.spNewKingdomInfo.spriteName = "ico_new";
			// Sign-in and sign-out sit in the Google menus that UpdateSocialMenu shows by the sign-in state.
			main.goGameMenuGoogleSignIn = Group(go.transform, "goGameMenuGoogleSignIn");
			main.btnSignIn = Child<UIButton>(main.goGameMenuGoogleSignIn.transform, "btnSignIn");
			main.goGameMenuGoogleSignOut = Group(go.transform, "goGameMenuGoogleSignOut");
			main.btnSignOut = Child<UIButton>(main.goGameMenuGoogleSignOut.transform, "btnSignOut");
		});
	}

	static UIBuildInfo.UIMenu SlotMenu(Transform parent, string name)
	{
		var menu = new UIBuildInfo.UIMenu { goMenu = Group(parent, name) };
		menu.goMenu.SetActive(false);
		return menu;
	}

	static UIBuildListItem.UIMaterialInfo BuildMat(Transform parent, string name)
	{
		var mat = new UIBuildListItem.UIMaterialInfo { goMain = Group(parent, name) };
		mat.spIcon = Child<UISprite>(mat.goMain.transform, "spIcon");
		mat.txtCount = Child<UILabel>(mat.goMain.transform, "txtCount");
		return mat;
	}

	// A price of one, two or three materials: goTypeN holds the icons and counts of materials 1..N.
	static UIBuildPrice BuildPrice(Transform parent, string name)
	{
		var price = Child<UIBuildPrice>(parent, name);
		var types = new[] { price.goType1 = Group(price.transform, "goType1"), price.goType2 = Group(price.transform, "goType2"), price.goType3 = Group(price.transform, "goType3") };
		var icons = new[] { new List<UISprite>(), new List<UISprite>(), new List<UISprite>() };
		var counts = new[] { new List<UILabel>(), new List<UILabel>(), new List<UILabel>() };
		for (int n = 0; n < 3; ++n)
			for (int m = 0; m <= n; ++m)
			{
				icons[m].Add(Child<UISprite>(types[n].transform, "spIcon" + (m + 1)));
				counts[m].Add(Child<UILabel>(types[n].transform, "txtCount" + (m + 1)));
			}
		price.spIcon1 = icons[0].ToArray(); price.spIcon2 = icons[1].ToArray(); price.spIcon3 = icons[2].ToArray();
		price.txtCount1 = counts[0].ToArray(); price.txtCount2 = counts[1].ToArray(); price.txtCount3 = counts[2].ToArray();
		return price;
	}
}
