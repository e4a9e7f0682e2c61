/*
 * NavMeshAgent-driven shot in which charge selects both the visible model child and the attack
 * type. Shot parks the agent at the start point. coWaitForStart then fades the model in over one
 * second with the collider off, after which the agent may move. UpdateMove chases the nearest
 * monster within sight. After lifeTime, the overridden coWaitForHide stops the agent and fades the
 * model out before hiding. Hits branch into plain damage, a web trap, repeated contact damage or
 * an area blast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(NavMeshAgent))]
public class BulletMorgan : BaseBullet
{
	protected BoxCollider mCollider;
	public new BoxCollider collider
	{
		get
		{
			if(null == mCollider)
			{
				mCollider = GetComponent<BoxCollider>();
			}
			return mCollider;
		}
	}

	protected NavMeshAgent mAgent;
	public NavMeshAgent agent
	{
		get
		{
			if(null == mAgent)
			{
				mAgent = GetComponent<NavMeshAgent >();
			}
			return mAgent;
		}
	}

	public GameObject[] mainObject;
	public GameObject[] prefabWebTrap;
	public GameObject prefabBombEffect;
	Color ALPHA_0 = new Color(0f, 0f, 0f, 0);
	Color ALPHA_1 = new Color(0f, 0f, 0f, 1);

	/// <summary>
	/// Candidate targets are kept between searches and refilled from the monster list only when
	/// empty.
	/// </summary>
	List<BaseUnit> mEnemys = new List<BaseUnit>();

	BaseUnit mTarget;

	public float sight;

	/// <summary>
	/// These values match mData.charge: 0 normal, 1 web, 2 dot, 3 bomb.
	/// </summary>
	public enum eATTACK_TYPE
	{
		NORMAL = 0,
		WEB,
		DOT,
		BOMB
	}

	public override void Shot(BulletParam data)
	{
		for (int i = 0; i < mainObject.Length; ++i)
		{
			mainObject[i].SetActive(i == data.charge);
		}

		base.Shot(data);

		// Zero speed and acceleration hold the agent still until coWaitForStart finishes the
		// fade-in.
		agent.speed = 0f;
		agent.acceleration = 0f;
		agent.angularSpeed = 360;
		agent.Stop();
		agent.Warp(data.startpos);

		// These coroutines must start after base.Shot, because its StopAllCoroutines would
		// otherwise cancel them.
		StopCoroutine(coWaitForStart());
		StartCoroutine(coWaitForStart());

		StopCoroutine(coClearAttackList());
		StartCoroutine(coClearAttackList());
	}

	public override void OnTriggerEnter(Collider other)
	{
		CheckTarget(other);
	}

	public override void OnTriggerStay(Collider other)
	{
		// Only the DOT type keeps damaging a unit that stays inside. Clearing damagedList every
		// 0.4 seconds limits this to one hit per unit per 0.4 seconds.
		if(this.attackType == eATTACK_TYPE.DOT)
			CheckTarget(other);
	}

	IEnumerator coWaitForStart()
	{
		mTarget = null;
		// The collider stays off during the fade-in so nothing is hit before the bullet starts
		// moving.
		collider.enabled = false;

		SkinnedMeshRenderer meshRenderer = null;

		for(int i = 0; i < this.mainObject.Length; ++i)
		{
			if(mainObject[i].activeInHierarchy == true)
				meshRenderer = mainObject[i].GetComponentInChildren<SkinnedMeshRenderer>();
		}
		
		float elapsed = 0f;
		while(elapsed < 1f)
		{
			elapsed += Time.deltaTime;
			if (null != meshRenderer)
            {
                // Color.Lerp clamps elapsed at 1, so alpha rises from 0 to 1 over about one
                // second.
                meshRenderer.material.SetColor("_Color", Color.Lerp(ALPHA_0, ALPHA_1, elapsed));
            }
			yield return null;
		}

		this.agent.speed = this.speed;
		this.agent.acceleration = this.speed;

		agent.Resume();
		collider.enabled = true;
	}
	
	IEnumerator coClearAttackList()
	{
		yield return new WaitForSeconds(0.4f);

		damagedList.Clear();

		yield return coClearAttackList();

	}

	protected override IEnumerator coWaitForHide()
	{
		yield return new WaitForFixedUpdate();
		yield return new WaitForSeconds(lifeTime);

		// The bullet stands still during the one-second fade-out, so it stays on screen about one
		// second past lifeTime.
		this.collider.enabled = false;
		this.agent.velocity = Vector3.zero;
		this.agent.Stop();

		SkinnedMeshRenderer meshRenderer = null;

		for(int i = 0; i < this.mainObject.Length; ++i)
		{
			if(mainObject[i].activeInHierarchy == true)
				meshRenderer = mainObject[i].GetComponentInChildren<SkinnedMeshRenderer>();
		}

		float elapsed = 0f;
		while(elapsed < 1f)
		{
			elapsed += Time.deltaTime;
			if (null != meshRenderer)
            {
                meshRenderer.material.SetColor("_Color", Color.Lerp(ALPHA_1, ALPHA_0, elapsed));
            }
			yield return null;
		}

		Hide(true);
	}

	protected override void OnHit(BaseUnit owner, BaseUnit target)
	{
		// Unlike the base version, the DOT type never hides when pierce slots run out, and a hit
		// without an owner applies no knockback or damage.
		if (penetrate > damagedList.Count)
		{
			damagedList.Add(target);
		}
		else if (!target.dodge && attackType != eATTACK_TYPE.DOT)
		{
			Hide(true);
		}

		if ((bool)owner)
		{
			GameManager.PlayFX(owner.dataRow.m_HitSound);
			OnTakeKnockback(target);
			OnTakeDamage(target, owner);
		}

	}

	void FindTarget()
	{
		mEnemys.RemoveAll(r => r == null);

		if (this.mEnemys.Count == 0)
		{
			this.mEnemys.AddRange(UnitMonster.mMonsterList.ToArray());
		}
		
		Vector3 myPos = this.cachedTransform.position;

		// Candidates beyond sight are dropped until the list empties and is refilled.
		mEnemys.RemoveAll(a => Vector3.Distance( a.position ,myPos) > this.sight);

		if(mEnemys.Count > 0)
		{		
			mEnemys.Sort((a, b) =>
			{
				float dist_a = Vector3.Distance(a.transform.position, this.cachedTransform.position);
				float dist_b = Vector3.Distance(b.transform.position, this.cachedTransform.position);
				return dist_a.CompareTo(dist_b);
			});

			this.mTarget = this.mEnemys[0];
		}
	}

	public override void UpdateMove()
	{
		// Once a target is set, the agent keeps following it; a search runs only while there is
		// none. The base forward motion and ground check are not used here.
		if (null != this.mTarget)
		{
			agent.SetDestination(this.mTarget.position);
		}
		else
		{
			FindTarget();
		}
	}

	eATTACK_TYPE attackType
	{
		get { return (eATTACK_TYPE)this.mData.charge; }
	}

	protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
	{
		switch(this.attackType)
		{
		case eATTACK_TYPE.NORMAL:
			base.OnTakeDamage(target, owner);
			break;
		case eATTACK_TYPE.WEB:
			{
				this.AttackTypeWeb(target, owner);
			}
			break;
		case eATTACK_TYPE.DOT:
			{
				this.AttackTypeDot(target, owner);
			}
			break;
		case eATTACK_TYPE.BOMB:
			{
				this.AttackTypeBomb(target, owner);
			}
			break;
		}
	}

	void AttackTypeWeb(BaseUnit target, BaseUnit owner)
	{
		// Places the trap at the bullet's position, and this type deals no direct damage.
		// S_SHOT_UP_1 selects the second trap prefab.
		Vector3 v = base.transform.position;

		bool webSp = owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_1);
		if (webSp)
		{
			GameObject.Instantiate(this.prefabWebTrap[1], v, Quaternion.identity);
		}
		else
		{
			GameObject.Instantiate(this.prefabWebTrap[0], v, Quaternion.identity);
		}


	}
	void AttackTypeDot(BaseUnit target, BaseUnit owner)
	{
		PlayHitEffect(target);
		target.TakeDamage(owner.GetDamageParam(target, mData.isSkill));
	}

	void AttackTypeBomb(BaseUnit target, BaseUnit owner)
	{
		GameCamera.Shake(0.2f);
		Vector3 v = base.transform.position;
		bool bombSp = owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_3);

		// S_SHOT_UP_3 halves the radius to 50 but adds a burn to each monster caught.
		float range = (bombSp) ? 50 : 100;

		// Every monster within range takes skill damage and gets its own effect, whether or not it
		// touched the bullet.
		foreach(BaseUnit monster in UnitMonster.mMonsterList)
		{
			if(Vector3.Distance(v, monster.position) > range)
				continue;

			monster.TakeDamage(owner.GetDamageParam(monster, true));
			EffectManager.instance.PlayEffect(this.prefabBombEffect, monster.position);

			if (bombSp)
			{
				monster.fsm.OnBurn(3, 2);
			}
		}
	}
}
