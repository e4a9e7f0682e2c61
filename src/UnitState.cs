using UnityEngine;
using System.Collections.Generic;

// A unit's state machine with its status effects. Timed conditions (eCONDITION) and the burn, stun
// and knockback flags run out by themselves; each status puts its State_* on the unit: Stun and
// Knockback as the current state, Burn, Marker and the angel wing as global states.
public class UnitState : StateMachine
{
	public bool isBurn;
	public bool isKnockback;
	public bool isSlow;
	public bool isStun;
	public bool isWeb;

	public int markerDamage;
	public int markerStack;

	// Seconds left for each condition.
	private Dictionary<eCONDITION, float> mConditions = new Dictionary<eCONDITION, float>();

	private float mBurnTime;
	private float mStunTime;
	private float mKnockbackTime;

	public bool HaveCondition(eCONDITION condition)
	{
		return mConditions.ContainsKey(condition);
	}

	public void RemoveCondition(eCONDITION condition)
	{
		mConditions.Remove(condition);

		if (condition == eCONDITION.MARKER)
		{
			markerStack = 0;
			markerDamage = 0;
		}
	}

	// Invulnerable for time seconds.
	public void OnAngelWing(float time)
	{
		float left;
		mConditions.TryGetValue(eCONDITION.ANGEL_WING, out left);
		mConditions[eCONDITION.ANGEL_WING] = Mathf.Max(left, time);

		if (false == HaveGlobalState(TFSM<State_Angel>.Name))
		{
			AddGlobalState(TFSM<State_Angel>.GetObject());
		}
	}

	// Burns for time seconds, percent of max HP as true damage each second.
	public void OnBurn(float time, float percent)
	{
		if (false == owner.isAlive)
		{
			return;
		}

		isBurn = true;
		mBurnTime = Mathf.Max(mBurnTime, time);

		if (false == HaveGlobalState(TFSM<State_Burn>.Name))
		{
			AddGlobalState(TFSM<State_Burn>.GetObject(), percent * 0.01f);
		}
	}

	// Pushed over dis along -dir at power units a second.
	public void OnKnockback(Vector3 dir, float dis, float power)
	{
		if (false == owner.isAlive || owner.immuneKnockback || power <= 0f)
		{
			return;
		}

		isKnockback = true;
		mKnockbackTime = dis / power;

		SetCurrentState(TFSM<State_Knockback>.GetObject(), new State_Knockback.Params(dir, dis, power));
	}

	// Marked for time seconds with stack marks that hold damage.
	public void OnMarker(int time, int stack, int damage)
	{
		if (false == owner.isAlive)
		{
			return;
		}

		markerStack = stack;
		markerDamage = damage;
		mConditions[eCONDITION.MARKER] = time;

		if (false == HaveGlobalState(TFSM<State_Marker>.Name))
		{
			AddGlobalState(TFSM<State_Marker>.GetObject(), new State_Marker.Param(stack, damage));
		}
	}

	public void OnStun(float time)
	{
		if (false == owner.isAlive || owner.immuneStun)
		{
			return;
		}

		mStunTime = Mathf.Max(mStunTime, time);

		if (false == isStun)
		{
			isStun = true;
			SetCurrentState(TFSM<State_Stun>.GetObject());
		}
	}

	protected override void Update()
	{
		base.Update();

		float dt = Time.deltaTime;

		if (mConditions.Count > 0)
		{
			foreach (eCONDITION c in new List<eCONDITION>(mConditions.Keys))
			{
				mConditions[c] -= dt;
				if (mConditions[c] <= 0f)
				{
					RemoveCondition(c);
				}
			}
		}

		if (isBurn && (mBurnTime -= dt) <= 0f)
		{
			isBurn = false;
		}

		if (isStun && (mStunTime -= dt) <= 0f)
		{
			isStun = false;
		}

		if (isKnockback && (mKnockbackTime -= dt) <= 0f)
		{
			isKnockback = false;
		}
	}
}
