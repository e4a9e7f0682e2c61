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
			Nest(info, "goBtnAdd", "btnAdd");
			Nest(info, "btnMenu", "spBuildIcon", "txtLevel");
			Transform buildInfo = Field(info, "goBuildInfo").transform;
			Nest(info, "goBuildProgress", "txtBuilding");
			info.txtProgress = new List<UILabel> { Child<UILabel>(buildInfo, "txtProgress"), Child<UILabel>(info.goBuildProgress.transform, "txtProgress") };
			Nest(info, "btnComplete", "goBuildComplete", "goProductComplete");
			Nest(info, "goBuildComplete", "txtBuildComplete");
			Nest(info, "goProductComplete", "txtProductComplete");
			info.spProductIcon = new List<UISprite> { Child<UISprite>(buildInfo, "spProductIcon"), Child<UISprite>(info.goProductComplete.transform, "spProductIcon") };
			Nest(info, "goRefreshFree", "txtRefresh");

			// The menus that btnMenu opens, hidden until then: one a kind of building, and the construction's.
			info.menuProgress = SlotMenu(t, "menuProgress");
			info.btnReadySoon = Child<UIButton>(info.menuProgress.goMenu.transform, "btnReadySoon");
			Nest(info, "btnReadySoon", "txtReadySoon", "txtCashReadyPrice");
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
			Nest(item, "goDisable", "txtLock");
		});

		// Yes only where every material is held; otherwise OK and the caution.
		EngineLoop.RegisterPrefab("PopupConstruction", go => {
			var popup = go.GetComponent<PopupConstruction>();
			Nest(popup, "goCan", "txtNotice", "uiPrice", "btnYes", "btnNo");
			Nest(popup, "goCannot", "txtCaution", "uiFailPrice", "btnOK");
			BuildPrice(popup.uiPrice);
			BuildPrice(popup.uiFailPrice);
		});
		EngineLoop.RegisterPrefab("PopupUpgrade", go => {
			var popup = go.GetComponent<PopupUpgrade>();
			Nest(popup, "goCan", "uiPrice", "btnYes");
			Nest(popup, "goCannot", "txtMessageMatFail", "uiFailPrice");
			Nest(popup, "goFailLv", "txtMessageLvFail01", "txtMessageLvFail02");
			BuildPrice(popup.uiPrice);
			BuildPrice(popup.uiFailPrice);
			popup.btnHides = new[] { Child<UIButton>(popup.goCan.transform, "btnNo"), Child<UIButton>(popup.goCannot.transform, "btnOK"), Child<UIButton>(popup.goFailLv.transform, "btnOK") };
		});

		// The HUD: the materials 202..205 in PanelMain's order, the energy pips (found with GetComponentsInChildren),
		// the countdown shown at zero energy, and the new-hero and new-reward dots on their buttons.
		EngineLoop.RegisterPrefab("PanelMain", go => {
			var main = go.GetComponent<PanelMain>();
			main.txtMaterial = new UILabel[4];
			for (int i = 0; i < 4; ++i)
				main.txtMaterial[i] = Child<UILabel>(go.transform, "txtMaterial" + (202 + i));
			EnergyPips(Field(main, "goEnergyFill"));
			Nest(main, "goEnergyEmpty", "txtEnergyEmtpy");
			Nest(main, "btnCharacter", "spNewHero");
			Nest(main, "btnKingdomInfo", "spNewKingdomInfo");
			main.spNewHero.spriteName = main.spNewKingdomInfo.spriteName = "ico_new";
			// Sign-in and sign-out sit in the Google menus that UpdateSocialMenu shows by the sign-in state.
			Nest(main, "goGameMenuGoogleSignIn", "btnSignIn");
			Nest(main, "goGameMenuGoogleSignOut", "btnSignOut");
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
	static void BuildPrice(UIBuildPrice price)
	{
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
	}
}
