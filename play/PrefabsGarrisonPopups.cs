// The start's prefab contents for the garrison's popups: the stage choice's stage and difficulty entries (radio groups)
// and energy pips, the cheat popup's controls inside its hidden group, the garrison tutorial's background that closes it,
// and the option popup's Game Center toggle in its group and language buttons.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGarrisonPopups()
	{
		EngineLoop.RegisterPrefab("PopupStageSelect", go => {
			var popup = go.GetComponent<PopupStageSelect>();
			// One entry a stage group of Data_Stage_Info, one a difficulty (3 stages a group).
			// Each list's toggles are one radio group.
			popup.uiStages = new List<PopupStageSelect.UIStage>();
			// A stage's NEW dot and lock show by their sprites; a difficulty's unlock text sits in its lock.
			int groups = TableManager._DATA_STAGE_INFO.m_Data.Values.Max(row => row.m_StageGroup);
			for (int i = 0; i < groups; ++i)
			{
				var stage = new PopupStageSelect.UIStage { btnToggle = Radio(go.transform, "uiStages", i, 1) };
				stage.spNew = Sprite(stage.btnToggle.transform.parent, "spNew", "ico_new");
				stage.spLock = Sprite(stage.btnToggle.transform.parent, "spLock", "ico_lock");
				popup.uiStages.Add(stage);
			}
			popup.uiDifficults = new List<PopupStageSelect.UIDifficult>();
			for (int i = 0; i < 3; ++i)
			{
				var difficult = new PopupStageSelect.UIDifficult { btnToggle = Radio(go.transform, "uiDifficults", i, 2) };
				Nest(difficult, difficult.btnToggle.transform.parent, "goLock", "txtUnlockText");
				popup.uiDifficults.Add(difficult);
			}
			EnergyPips(Field(popup, "goEnergyFill"));
		});
		EngineLoop.RegisterPrefab("PopupCheat", go => {
			// Every control but the close button sits in goCheatUI, which shows only with the cheat key.
			var controls = typeof(PopupCheat).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
				.Select(f => f.Name).Where(n => n != "btnHide" && n != "goCheatUI");
			Nest(go.GetComponent<PopupCheat>(), "goCheatUI", controls.ToArray());
		});
		EngineLoop.RegisterPrefab("PopupTutorialGarrison", go => {
			// The background: a tap beside the toggle closes the tutorial ("Tap to continue").
			Child<UIButton>(go.transform, "bgContinue").onClick.Add(new EventDelegate(go.GetComponent<PopupTutorialGarrison>(), "Hide"));
		});
		EngineLoop.RegisterPrefab("PopupOption", go => {
			Nest(go.GetComponent<PopupOption>(), "goGameCenterLogin", "btnGameCenter");
			var grid = Child<UIGrid>(go.transform, "gridLanguage");
			go.GetComponent<PopupOption>().gridLanguage = grid;
			foreach (SHString.eLocalize language in System.Enum.GetValues(typeof(SHString.eLocalize)))
			{
				var toggle = Child<UIToggle>(grid.transform, "btn" + language);
				toggle.group = 3;
				Child<UILabel>(toggle.transform, "txt");
			}
		});
	}

	// The toggle of a list's i-th entry, at the path where the entry's other fields are put (list/i/btnToggle).
	static UIToggle Radio(Transform parent, string list, int i, int group)
	{
		Transform holder = parent.Find(list) ?? Group(parent, list).transform;
		var toggle = Child<UIToggle>(Group(holder, i.ToString()).transform, "btnToggle");
		toggle.group = group;
		return toggle;
	}
}
