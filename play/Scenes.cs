// The start's registration of what each scene holds (scenes are not written): the root objects, their components,
// and the few values the code reads from scene objects.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string FIRST = "InitScene";

	public static void Register()
	{
		EngineLoop.RegisterScene(FIRST, () => {
			Root<InitScene>();
			// On the SDK's object, which outlives the scene, so that it reports a sign-in and the slots in the garrison too.
			Root<SDKManager>().gameObject.AddComponent<AchievementSystem>();
		});
		EngineLoop.RegisterScene(GameManager.SCENE_TITLE, () => {
			Root<TitleScene>();
			UIRoot();
		});
		EngineLoop.RegisterScene(GameManager.SCENE_OPENING, () => {
			Root<OpeningScene>();
			UIRoot();
			var player = Root<UIScreenPlayer>();
			for (int i = 0; i < 2; ++i)
			{
				var cut = Child<UIScreenTweener>(player.transform, "Cut" + i);
				cut.orderIndex = i;
				var fade = cut.gameObject.AddComponent<TweenAlpha>();
				fade.duration = 3f;
				Child<UILabel>(cut.transform, "txtLabel0");
				Child<UILabel>(cut.transform, "txtLabel1");
			}
		});
		RegisterGarrison();
		RegisterBattle();
		RegisterBuildings();
		RegisterShops();
		RegisterHeroes();
		RegisterGarrisonPopups();
		RegisterBattlePrefabs();
		RegisterBattleModes();
		RegisterStartup();
		EngineLoop.RegisterScene(GameManager.SCENE_SOUND, () => {
			// The interface that F9 hides holds the hero list and the buttons; a list item is a button with its label.
			var sound = Root<SoundTestScene>();
			sound.goMainUI = Group(sound.transform, "goMainUI");
			Transform ui = sound.goMainUI.transform;
			sound.grCharacter = Child<UIGrid>(ui, "grCharacter");
			sound.btnAttack = Child<UIButton>(ui, "btnAttack");
			sound.btnSkill = Child<UIButton>(ui, "btnSkill");
			sound.btnExit = Child<UIButton>(ui, "btnExit");
			sound.prefabCharacterListItem = Child<UIButton>(sound.transform, "prefabCharacterListItem").gameObject;
			sound.prefabCharacterListItem.AddComponent<UILabel>();
			UIRoot();
		});
	}

	// Prefab contents and scene values that each part of the game needs, one file a part (play/Prefabs*.cs).
	static partial void RegisterBuildings();
	static partial void RegisterShops();
	static partial void RegisterHeroes();
	static partial void RegisterGarrisonPopups();
	static partial void RegisterBattlePrefabs();
	static partial void RegisterBattleModes();
	static partial void RegisterStartup();

	// A root object named after its component.
	static T Root<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	// An empty child: a group that the code shows and hides, or a point that it finds by name.
	static GameObject Group(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static T Child<T>(Transform parent, string name) where T : Component
	{
		return Group(parent, name).AddComponent<T>();
	}

	// NGUI's root: the camera that UICamera.mainCamera answers.
	static void UIRoot()
	{
		var root = new GameObject("UICamera");
		root.AddComponent<Camera>();
		root.AddComponent<UICamera>();
	}
}
