// The start's registration of the garrison's scenes: 01_GarrisonScene and the camp (03_CampScene) loaded on top.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterGarrison()
	{
		EngineLoop.RegisterScene(GameManager.SCENE_GARRISON, () => {
			var garrison = Root<GarrisonScene>();
			garrison.prefabBuildInfo = (GameObject)Resources.Load("Prefabs/UI/UIBuildInfo");
			Root<UIMaterialManager>();
			Root<UIBuildInfoHideAll>();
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
