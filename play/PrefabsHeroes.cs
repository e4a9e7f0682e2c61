// The start's prefab contents for the hero screens: the lists that the hero popups index or fill by count, and the
// buttons and groups that hold their labels.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterHeroes()
	{
		EngineLoop.RegisterPrefab("PopupCharacterSelect", go => {
			var popup = go.GetComponent<PopupCharacterSelect>();
			// [0] shows while the hero is unlocked, [1] while it is locked.
			popup.goInfoType = new[] { Group(go.transform, "goInfoUnlock"), Group(go.transform, "goInfoLock") };
			popup.uiEquips = EquipSlots<PopupCharacterSelect.UIEquipInfo>();
			Nest(popup, "btnBuy", "txtBuy");
			Nest(popup, "btnChange", "txtChange");
			Nest(popup, "btnExperience", "txtExperience");
		});
		EngineLoop.RegisterPrefab("PopupCharacterInfo", go => {
			go.GetComponent<PopupCharacterInfo>().uiEquips = EquipSlots<PopupCharacterInfo.UIEquipInfo>();
		});
		EngineLoop.RegisterPrefab("PopupCharacterUpgrade", go => {
			var popup = go.GetComponent<PopupCharacterUpgrade>();
			// One card for each of a hero's upgrade rows (Data_Cha_PointUpgrade has seven a hero), in the card list's grid.
			Nest(popup, "goCardList", "girdCardList");
			Nest(popup, "goUpgradeEnable", "txtUpgradeAble");
			Nest(popup, "goUpgradeDisable", "txtUpgradeUnAble");
			for (int i = 0; i < 7; ++i)
				popup.mCardList.Add(Child<UICharacterUpgradeCard>(popup.girdCardList.transform, "card" + i));
		});
	}

	// The four equipped parts (head, body, weapon, leg); their fields are filled as placeholders.
	static List<T> EquipSlots<T>() where T : new()
	{
		return new List<T> { new T(), new T(), new T(), new T() };
	}
}
