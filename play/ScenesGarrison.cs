// The start's registration of the garrison's scenes: 01_GarrisonScene and the camp (03_CampScene) loaded on top.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterGarrison()
	{
		EngineLoop.RegisterScene(GameManager.SCENE_GARRISON, () => {
			var garrison = Root<GarrisonScene>();
			garrison.prefabBuildInfo = (GameObject)Resources.Load("Prefabs/UI/UIBuildInfo");
			// Reward flights end at the HUD's counters, in MaterialToIndex's order: coin, cash, materials 202..205.
			var flights = Root<UIMaterialManager>();
			flights.trMaterial = new Transform[6];
			for (int i = 0; i < flights.trMaterial.Length; ++i)
				flights.trMaterial[i] = Group(flights.transform, "trMaterial" + i).transform;
			flights.dropSpeedCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			// The background: a tap on it hides the slots' menus.
			Root<UIBuildInfoHideAll>().gameObject.AddComponent<UIWidget>();
			UIRoot();
		});
		EngineLoop.RegisterScene(GameManager.SCENE_CAMP, () => {
			var root = Root<BuildRoot>();
			for (int i = 0; i < GameManager.BUILD.MAX_BUILD; ++i)
			{
				var area = Child<BuildArea>(root.transform, "BuildArea" + i);
				area.transform.localPosition = new Vector3(i * 100f, 0f, 0f);
			}
			Root<CampCamera>();
		});
	}
}
