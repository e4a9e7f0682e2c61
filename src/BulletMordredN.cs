/*
 * Mordred's normal shot stacks a marker on each target and stores the accumulated damage. A hit on
 * a target already at MAX_STACK deals the stored damage as critical true damage, plays
 * prefabStackEffect and removes the marker.
 */
using UnityEngine;

public class BulletMordredN : BaseBullet
{
	public GameObject prefabStackEffect;

	int MAX_STACK = 3;

    // Set Marker --> TrueDamage.
    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
		int markerStack = target.fsm.markerStack;
		int markerAccumulatedDamage = target.fsm.markerDamage;

		BaseUnit.DamageParam damageParam = owner.GetDamageParam(target, mData.isSkill);

		// 방랑자 특성 적용
		if (owner.HaveSp(eSPECIAL_TYPE.N_SHOT_UPGRADE))
        {
            // OnHit has already added this target, so the first unit gets no bonus and each later
            // unit adds 10 percent, capped at 50. The third unit hit turns 100 into 120.
            float multiplier = Mathf.Min(damagedList.Count - 1, 5) * 0.1f;
            damageParam.damage += Mathf.CeilToInt(damageParam.damage * multiplier);
        }

        // 표식 대미지 증가 적용
        if (owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_1))
        {
            // Adds 20 percent per existing stack: 120 at two stacks becomes 168.
            float multiplier = markerStack * 0.2f;
            damageParam.damage += Mathf.CeilToInt(damageParam.damage * multiplier);
        }

        // 마킹 대상에 크리티컬시 3배
        if(damageParam.isCritical && owner.specialPointValue > Random.Range(0,100))
        {
            // Three times the current damage: 168 becomes 504.
            damageParam.damage *= 3;
        }

		target.TakeDamage(damageParam);
		PlayHitEffect(target);

		// The first three hits move stacks 0, 1 and 2 up to 1, 2 and 3. The fourth hit triggers
		// the burst, and its own damage is not passed to OnMarker.
		if (markerStack >= MAX_STACK)
		{
			TakeTrueDamage(target,owner);
			target.fsm.RemoveCondition(eCONDITION.MARKER);
		}
		else
		{
			// Passes a first value that grows by one per stack, then the new stack count, then the
			// running damage total including this hit.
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
			// Under S_SHOT_UP_2 the burst doubles the stored marker damage.
			damageParam.damage = target.fsm.markerDamage * 2;
		}
		else
		{
			damageParam.damage = target.fsm.markerDamage;
		}

		target.TakeDamage(damageParam);
		Transform tr = target.GetTransformByName("damage_point");
		if(null == tr)
		{
			tr = target.cachedTransform;
		}

		EffectManager.instance.PlayEffect(prefabStackEffect, tr.position);
	}
}
