using UnityEngine;
using System.Collections.Generic;

// A monster of the waves. Spawn fades it in (State_Spawn), then it chases its target (State_MoveTarget)
// and strikes it whenever the target is within sight (State_Attack). At zero HP it counts as a kill,
// drops its item and dies (State_Death, then State_Disappear, then it is removed).
public class UnitMonster : BaseUnit
{
	// Every monster in the battle, dead ones until they are removed.
	public static List<UnitMonster> mMonsterList = new List<UnitMonster>();

	// Monsters spawned and still alive.
	public static int referenceCount = 0;

	public bool isAngry;

	// Reach: the monster stops chasing and strikes within this distance of its target.
	public float sight = 20f;

	// Half size of the box that checks the line of sight to the target.
	public Vector3 sightExtents = new Vector3(5f, 5f, 5f);

	private int mDropItem;
	private int mDropCount;

	// Seconds left before it leaves the battle by itself; 0 for never.
	private float mLifeTime;

	private bool mCounted;
	private bool mDisappear;

	public override string ANIMATION_IDLE_01 { get { return "Idle"; } }
	public override string ANIMATION_IDLE_ATTACK { get { return "Attack"; } }
	public override string ANIMATION_DEATH { get { return "Death"; } }
	public override string ANIMATION_RUN { get { return "Run"; } }

	public override bool isCollision
	{
		get
		{
			return null != targetUnit && targetUnit.isAlive && Vector3.Distance(targetUnit.position, position) <= sight;
		}
	}

	public void Spawn(BaseUnit target, Vector3 pos, float lifeTime)
	{
		targetUnit = target;
		position = pos;
		if (agent.enabled)
		{
			agent.Warp(pos);
		}

		mLifeTime = lifeTime;

		mMonsterList.Add(this);
		referenceCount++;
		mCounted = true;

		fsm.SetCurrentState(TFSM<State_Spawn>.GetObject());
	}

	public void SetDropInfo(int item, int count)
	{
		mDropItem = item;
		mDropCount = count;
	}

	protected override void Update()
	{
		base.Update();

		if (false == isAlive)
		{
			// The death clip has played out (in place of its end event).
			if (false == mDisappear && fsm._CurrentState is State_Death && false == animation.isPlaying)
			{
				OnAnimationDeath();
			}
			return;
		}

		if (mLifeTime > 0f)
		{
			mLifeTime -= Time.deltaTime;
			if (mLifeTime <= 0f)
			{
				hp = 0;
				Uncount();
				mDisappear = true;
				fsm.SetCurrentState(TFSM<State_Disappear>.GetObject());
			}
		}
	}

	protected virtual void OnDestroy()
	{
		mMonsterList.Remove(this);
		Uncount();
	}

	private void Uncount()
	{
		if (mCounted)
		{
			mCounted = false;
			referenceCount--;
		}
	}

	public override void OnReturnState()
	{
		if (false == isAlive)
		{
			return;
		}

		if (null == targetUnit)
		{
			fsm.SetCurrentState(TFSM<State_Idle>.GetObject());
			return;
		}

		fsm.SetCurrentState(TFSM<State_MoveTarget>.GetObject(), targetUnit.cachedTransform);
	}

	// A strike at the target: the attack pose held for attackDelay, the hit dealt now.
	public override void OnAttackStart()
	{
		if (false == isAlive)
		{
			return;
		}

		fsm.SetCurrentState(TFSM<State_Attack>.GetObject(), null == targetUnit ? cachedTransform : targetUnit.cachedTransform);

		if (isCollision)
		{
			GameManager.PlayFX(dataRow.m_AtkSound);
			targetUnit.TakeDamage(GetDamageParam(targetUnit, false));
		}
	}

	public override void TakeDamage(DamageParam p)
	{
		if (false == isAlive)
		{
			return;
		}

		base.TakeDamage(p);

		hp -= p.damage;
		if (hp > 0)
		{
			return;
		}

		hp = 0;
		BattleManager.KillMonster(this);
		MonoBehaviourSingleton<EffectManager>.instance.PlayEffect(prefabDeathEffect, position);
		DropItem();
		OnActionDead();
	}

	private void DropItem()
	{
		if (mDropCount <= 0 || (eITEM_INDEX)mDropItem == eITEM_INDEX.NONE)
		{
			return;
		}

		GameObject go = Instantiate(MonoBehaviourSingleton<InGameObjectManager>.instance.prefabItem, position, Quaternion.identity) as GameObject;
		InGameItem item = go.GetComponent<InGameItem>();
		item.itemType = (eITEM_INDEX)mDropItem;
		item.count = mDropCount;
	}

	public override void OnActionDead()
	{
		Uncount();
		fsm.SetCurrentState(TFSM<State_Death>.GetObject());
	}

	public override void OnAnimationDeath()
	{
		if (mDisappear)
		{
			return;
		}

		mDisappear = true;
		GameManager.PlayFX(dataRow.m_DeathSound);
		fsm.SetCurrentState(TFSM<State_Disappear>.GetObject());
	}

	public override void OnAnimationDisappear()
	{
		Destroy(gameObject);
	}
}
