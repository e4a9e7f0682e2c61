// The start's prefab contents for the battle's modes and popups: the battle panel's warnings, the ready-for-battle
// popup's three buffs, the battle tutorial's three texts and its tap to continue, and 02_BattleScene's level-up popups
// with their cards.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterBattleModes()
	{
		EngineLoop.RegisterPrefab("PanelBattle", go => {
			go.GetComponent<PanelBattle>().warnings = new[] { Warning(go, "warningBoss", null), Warning(go, "warningTime", "warning_apocalypse_1"), Warning(go, "warningAngry", "warning_apocalypse_0") };
		});
		EngineLoop.RegisterPrefab("PopupReadyForBattle", go => {
			var popup = go.GetComponent<PopupReadyForBattle>();
			popup.txtItemComment = new UILabel[3];
			popup.txtCashCost = new UILabel[3];
			popup.txtEnable = new UILabel[3];
			BuffRow(popup, 0, out popup.btnShowAds0, out popup.btnEnableCash0, out popup.btnEnabled0);
			BuffRow(popup, 1, out popup.btnShowAds1, out popup.btnEnableCash1, out popup.btnEnabled1);
			BuffRow(popup, 2, out popup.btnShowAds2, out popup.btnEnableCash2, out popup.btnEnabled2);
		});
		EngineLoop.RegisterPrefab("PopupTutorialBattle", go => {
			var popup = go.GetComponent<PopupTutorialBattle>();
			popup.txtTutorialText = new UILabel[3];
			for (int i = 0; i < 3; ++i)
				popup.txtTutorialText[i] = Child<UILabel>(go.transform, "txtTutorialText");
			// Its background closes it on a tap ("Tap to continue").
			Child<UIButton>(go.transform, "bgContinue").onClick.Add(new EventDelegate(popup, "Hide"));
		});
	}

	// The row of buff i (ABSORB, TIME_BONUS, GOLD_BONUS): its text, the ad button, the cash button with its price, and
	// the mark shown once the buff is in force.
	static void BuffRow(PopupReadyForBattle popup, int i, out UIButton ads, out UIButton cash, out UIButton enabled)
	{
		Transform row = Group(popup.transform, "buff" + i).transform;
		popup.txtItemComment[i] = Child<UILabel>(row, "txtItemComment");
		ads = Child<UIButton>(row, "btnShowAds" + i);
		cash = Child<UIButton>(row, "btnEnableCash" + i);
		popup.txtCashCost[i] = Child<UILabel>(cash.transform, "txtCashCost");
		enabled = Child<UIButton>(row, "btnEnabled" + i);
		popup.txtEnable[i] = Child<UILabel>(enabled.transform, "txtEnable");
	}

	// A warning, hidden until shown. The time warnings are pictures: the label that UIWarning fills with the boss
	// warning's text is not shown on them.
	static UIWarning Warning(GameObject panel, string name, string picture)
	{
		var warning = Child<UIWarning>(panel.transform, name);
		warning.gameObject.SetActive(false);
		if (picture == null)
			return warning;
		Sprite(warning.transform, "spText", picture);
		warning.txtWarning = Child<UILabel>(warning.transform, "txtWarning");
		warning.txtWarning.gameObject.SetActive(false);
		return warning;
	}

	// 02_BattleScene's level-up popups: each fades its panel in with its TweenAlpha, whose end turns the three cards
	// of listCard face up (OnAnimationFinish).
	static void LevelUpPopups()
	{
		var nor = Root<PopupLevelUpNor>();
		nor.listCard = LevelUpPopup<UISkillCard>(nor);
		var sp = Root<PopupLevelUpSp>();
		sp.listCard = LevelUpPopup<UISkillCardSp>(sp);
	}

	static List<T> LevelUpPopup<T>(MonoBehaviour popup) where T : Component
	{
		popup.gameObject.AddComponent<UIPanel>();
		var fade = popup.GetComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;
		fade.enabled = false;
		fade.onFinished.Add(new EventDelegate(popup, "OnAnimationFinish"));
		var cards = new List<T>();
		for (int i = 0; i < 3; ++i)
			cards.Add(Child<T>(popup.transform, "listCard"));
		return cards;
	}
}
