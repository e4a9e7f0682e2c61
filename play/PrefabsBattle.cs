// The battle's prefab contents: each hero's body, shot points, attack clips with the events that fire its shots, and
// bullets; the bullets' trigger boxes, speed and range; the monsters' bodies; the result's groups.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterBattlePrefabs()
	{
		Hero("UnitLancelot", "BulletLancelotN", "BulletLancelotS");
		Hero("UnitMordred", "BulletMordredN", "BulletMordredS");
		Hero("UnitGuinevere", "BulletGuinevereN", "BulletGuinevereS");
		Hero("UnitGawain", "BulletGawainN", "BulletGawainN", "OnAnimationAttack2");
		Hero("UnitVivien", "BulletRicochet", "BulletRicochet");
		Hero("UnitMorgan", "BulletMorgan", "BulletMorgan");
		foreach (string name in new[] { "BulletLancelotN", "BulletMordredN", "BulletGuinevereN", "BulletGawainN", "BulletRicochet", "BulletMorgan" })
			Bullet(name, 200f, 1f, 0, 0f);
		foreach (string name in new[] { "BulletLancelotS", "BulletMordredS", "BulletGuinevereS" })
			Bullet(name, 200f, 1f, 3, 30f);
		// Fired by the Apocalypse from 300 away, across the hero.
		Bullet("BulletApocalypse", 300f, 2f, 0, 0f);
		foreach (string name in new[] { "UnitMonster", "UnitGolem", "UnitBoss" })
			EngineLoop.RegisterPrefab(name, go => Body(go, name == "UnitBoss" ? 2f : 1f));

		// The result: its clear or defeat banner, the groups that show the clear time or the wave reached and each
		// bonus with its label, and the top bar with exit and retry (exit alone where no retry is offered).
		EngineLoop.RegisterPrefab("PopupResult", go => {
			var result = go.GetComponent<PopupResult>();
			result.goClearMessage = Sprite(go.transform, "goClearMessage", "result_clear").gameObject;
			result.goDefeatMessage = Sprite(go.transform, "goDefeatMessage", "result_defeat").gameObject;
			Nest(result, "goClearTime", "txtClearTime");
			Nest(result, "goClearWave", "txtClearWave");
			Nest(result, "goBonusPoint", "txtBonusPoint");
			Nest(result, "goBonusCoin", "txtBonusCoin");
			Nest(result, "goBonusMaterial", "txtBonusMaterial");
			Nest(result, "goTopRetry", "btnRetry1");
			Nest(result, "btnRetry1", "txtEnergy");
			result.btnExit = new[] { Child<UIButton>(result.goTopRetry.transform, "btnExit"), Child<UIButton>(Field(result, "goTopOnly").transform, "btnExit") };
		});
	}

	// The clips whose events fire the hero's normal shot: OnAnimationAttack (and Gawain's second muzzle).
	static readonly string[] attackClips = { "B_idle_attack", "Run_attack01", "Run_attack02" };

	static void Hero(string name, string normal, string skill, string secondEvent = null)
	{
		EngineLoop.RegisterPrefab(name, go => {
			Body(go, 1f);
			Point(go, "p_shot01", new Vector3(-2f, 10f, 8f));
			Point(go, "p_shot02", new Vector3(2f, 10f, 8f));
			Point(go, "ef_point01", new Vector3(0f, 10f, 8f));
			Point(go, "skill_point", new Vector3(0f, 0f, 30f));
			var animation = go.AddComponent<Animation>();
			foreach (string clipName in attackClips)
			{
				// A short swing (0.3 s), so that the attack speed sets the pace.
				var clip = new AnimationClip { name = clipName };
				clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 0f)));
				clip.AddEvent(new AnimationEvent { functionName = "OnAnimationAttack", time = 0.1f });
				if (secondEvent != null) clip.AddEvent(new AnimationEvent { functionName = secondEvent, time = 0.2f });
				animation.AddClip(clip, clipName);
			}
			var hero = go.GetComponent<UnitPlayer>();
			hero.bulletNormal = Shots(normal);
			hero.bulletPower = Shots(normal);
			hero.bulletSkill = Shots(skill);
			var morgan = hero as UnitMorgan;
			if (morgan != null)
			{
				morgan.texCircles = new Texture[4];
				for (int i = 0; i < 4; ++i) morgan.texCircles[i] = Resources.Load<Texture>("Texture/circle_" + i);
			}
		});
	}

	static BaseUnit.BulletInfo Shots(string bullet)
	{
		return new BaseUnit.BulletInfo { prefab = (GameObject)Resources.Load("Prefabs/Bullet/" + bullet) };
	}

	static void Bullet(string name, float speed, float lifeTime, int penetrate, float knockback)
	{
		EngineLoop.RegisterPrefab(name, go => {
			var bullet = go.GetComponent<BaseBullet>();
			bullet.speed = speed;
			bullet.lifeTime = lifeTime;
			bullet.penetrate = penetrate;
			bullet.knockback = knockback;
			var box = go.GetComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(6f, 6f, 6f);
		});
	}

	// A unit's box (10 wide, 20 high, times size) standing on the ground, and the point where hits show.
	static void Body(GameObject go, float size)
	{
		var box = go.GetComponent<BoxCollider>();
		box.center = new Vector3(0f, 10f, 0f) * size;
		box.size = new Vector3(10f, 20f, 10f) * size;
		Point(go, "damage_point", box.center);
	}

	static void Point(GameObject go, string name, Vector3 at)
	{
		Group(go.transform, name).transform.localPosition = at;
	}
}
