// The start's registration of what each scene holds (scenes are not written): the root objects, their components,
// and the few values the code reads from scene objects.
using System;
using System.Collections.Generic;
using System.Reflection;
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

	static UISprite Sprite(Transform parent, string name, string sprite)
	{
		var s = Child<UISprite>(parent, name);
		s.spriteName = sprite;
		return s;
	}

	// Puts the objects of the named fields under the object of the group field, each a child named after its field
	// carrying the field's type.
	static void Nest(Component c, string group, params string[] fields) { Nest(c, c.transform, group, fields); }

	// The same for the fields of a list's entry (a plain class), whose objects sit under at.
	static void Nest(object c, Transform at, string group, params string[] fields)
	{
		Transform g = Field(c, at, group).transform;
		foreach (string f in fields)
			Field(c, at, f).transform.SetParent(g, false);
	}

	static GameObject Field(Component c, string name) { return Field(c, c.transform, name); }

	// The object of a field of c: made (a child of at named after the field, carrying its type) if it is still empty.
	static GameObject Field(object c, Transform at, string name)
	{
		FieldInfo f = c.GetType().GetField(name);
		var value = f.GetValue(c) as UnityEngine.Object;
		if (value != null) return value is GameObject ? (GameObject)value : ((Component)value).gameObject;
		GameObject go = Group(at, name);
		f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)go : go.AddComponent(f.FieldType));
		return go;
	}

	// The energy pips under their group (UIEnergy, found with GetComponentsInChildren), each with its fill.
	static void EnergyPips(GameObject group)
	{
		for (int i = 0; i < GameManager.MAX_ENERGY; ++i)
		{
			var pip = Child<UIEnergy>(group.transform, "Energy" + i);
			pip.goFill = Sprite(pip.transform, "goFill", "ico_energy").gameObject;
		}
	}

	// NGUI's root: the camera that UICamera.mainCamera answers.
	static void UIRoot()
	{
		var root = new GameObject("UICamera");
		root.AddComponent<Camera>();
		root.AddComponent<UICamera>();
	}
}
