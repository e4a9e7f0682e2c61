// The start's registration of the battle's scenes: 02_BattleScene and each stage map (Data_Stage_Info.m_SceneName)
// loaded on top, with its WaveRoot, the spawn areas that Data_Stage names, and the Apocalypse unit.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterBattle()
	{
		EngineLoop.RegisterScene(GameManager.SCENE_BATTLE, () => {
			Root<BattleScene>();
			Root<GameController>();
			Root<GameCamera>();
			Root<EffectManager>();
			Root<InGameObjectManager>();
			LevelUpPopups();
			Root<UIDamageManager>();
			Root<UIFrameBoss>();
			Root<UIRaderManager>();
			UIRoot();
		});
		// The stage table read on its own: TableManager's object would belong to no scene before the start.
		var stages = new Data_Stage_InfoList();
		TableManager.LoadTable(TableManager.MEDIA_PATH + "Data_Stage_Info", stages);
		var maps = new HashSet<string>();
		foreach (var row in stages.m_Data.Values)
			if (maps.Add(row.m_SceneName))
				EngineLoop.RegisterScene(row.m_SceneName, StageMap);
	}

	static void StageMap()
	{
		var wave = Root<WaveRoot>();
		// The ground is a little above 0, below which bullets end.
		wave.transform.position = new Vector3(0f, 1f, 0f);
		var areas = new[] {
			new { name = "AREA_PLAYER", type = WaveArea.eTYPE.FOLLOW_PLAYER, pos = Vector3.zero },
			new { name = "AREA_01", type = WaveArea.eTYPE.STATIC, pos = new Vector3(-300f, 0f, 300f) },
			new { name = "AREA_02", type = WaveArea.eTYPE.STATIC, pos = new Vector3(300f, 0f, 300f) },
			new { name = "AREA_RANDOM", type = WaveArea.eTYPE.STATIC_RANDOM, pos = Vector3.zero },
		};
		foreach (var a in areas)
		{
			var area = Child<WaveArea>(wave.transform, a.name);
			area.type = a.type;
			area.transform.localPosition = a.pos;
			wave.areaList.Add(area);
		}
		var apocalypse = Root<Apocalypse>();
		Point(apocalypse.gameObject, "p_shot01", new Vector3(0f, 10f, 0f));
		apocalypse.bulletMain = Shots("BulletApocalypse");
		Root<CaptureCamera>();
	}
}
