/*
 * Mordred's special shot follows the normal marker shot but scales knockback and damage by charge
 * level. Its marker burst deals four times the stored damage under S_SHOT_UP_2.
 */
using UnityEngine;

public class BulletMordredS : BaseBullet
{
	public GameObject prefabStackEffect;

	int MAX_STACK = 3;

	/// <summary>
	/// Both tables are indexed by mData.charge, so charge must stay within 0 to 3.
	/// </summary>
	public int[] LevelToKnockback = new int[] {0,80,100,150};
	public float[] LevelToDamage = new float[] {0f,1.0f,1.5f,2.5f};

	public override void Shot(BulletParam data)
	{
		base.Shot(data);

		// Set after base.Shot on every shot, so a reused bullet never keeps the previous charge's
		// knockback; charge 0 gives no knockback.
		knockback = LevelToKnockback[mData.charge];
	}

	// Set Marker --> TrueDamage.
	protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
	{
		int markerStack = target.fsm.markerStack;
		int markerAccumulatedDamage = target.fsm.markerDamage;

		BaseUnit.DamageParam damageParam = owner.GetDamageParam(target, mData.isSkill);
		// Charge 2 turns 40 damage into 60. Charge 0 zeroes the damage, and the percentage bonuses
		// below then add nothing.
		damageParam.damage = Mathf.CeilToInt(damageParam.damage * LevelToDamage[mData.charge]);

		// 방랑자 특성 적용
		if (owner.HaveSp(eSPECIAL_TYPE.N_SHOT_UPGRADE))
		{
			// Based on the units OnHit has recorded: 0 percent for the first unit, then 10 percent
			// more per unit, up to 50.
			float multiplier = Mathf.Min(damagedList.Count - 1, 5) * 0.1f;
			damageParam.damage += Mathf.CeilToInt(damageParam.damage * multiplier);
		}

		// 표식 대미지 증가 적용
		if (owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_1))
		{
			float multiplier = markerStack * 0.2f;
			damageParam.damage += Mathf.CeilToInt(damageParam.damage * multiplier);
		}

		// 마킹 대상에 크리티컬시 3배
		if (damageParam.isCritical && owner.specialPointValue > Random.Range(0, 100))
		{
			damageParam.damage *= 3;
		}

		target.TakeDamage(damageParam);

		PlayHitEffect(target);

		// A target already at stack 3 bursts and has its marker cleared instead of stacking
		// further.
		if (markerStack >= MAX_STACK)
		{
			TakeTrueDamage(target,owner);
			target.fsm.RemoveCondition(eCONDITION.MARKER);
		}
		else
		{
			target.fsm.OnMarker(3 + markerStack, markerStack + 1, markerAccumulatedDamage + damageParam.damage);
		}
	}

	void TakeTrueDamage(BaseUnit target, BaseUnit owner)
	{
		// 고유 특성
		BaseUnit.DamageParam damageParam = new BaseUnit.DamageParam();
		damageParam.isCritical = true;
		damageParam.isTrueDamage = true;


		if (owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_2))
		{
			damageParam.damage = target.fsm.markerDamage * 4;
		}
		else
		{
			damageParam.damage = target.fsm.markerDamage;
		}

		target.TakeDamage(damageParam);
		Transform tr = target.GetTransformByName("damage_point");
		if (null == tr)
		{
			tr = target.cachedTransform;
		}

		EffectManager.instance.PlayEffect(prefabStackEffect, tr.position);
	}
}
