/*
 * Galahad's special shot adds damage scaled by charge under S_SHOT_UP_1 and heals the shooter by
 * specialPointValue percent of the final damage.
 */
using UnityEngine;

public class BulletGalahadS : BaseBullet {

    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        BaseUnit.DamageParam damageParam = owner.GetDamageParam(target, mData.isSkill);

        if (owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_1))
        {
            // Adds 30 percent per charge level, rounded up: 100 damage at charge 2 becomes 160.
            damageParam.damage += Mathf.CeilToInt(damageParam.damage * mData.charge * 0.3f);
        }

        if (owner.specialPointValue > 0)
        {
            // With 160 damage and specialPointValue 10, the shooter heals 16.
            int heal = Mathf.CeilToInt(damageParam.damage * owner.specialPointValue * 0.01f);
            if (heal > 0)
            {
                owner.TakeHeal(heal);
            }
        }

        target.TakeDamage(damageParam);
        PlayHitEffect(target);
    }

    /// <summary>
    /// Applies the same targetable, side and alive filters as CheckTarget, but uses the owner's
    /// isMonster and ignores damagedList. It then turns the unit using the reversed bullet forward,
    /// knocks it along the bullet-to-unit direction by their current distance, and stuns it for one
    /// second.
    /// </summary>
    public void OnHitAfter(Collider collider)
    {
        BaseUnit owner = mData.owner;
        BaseUnit target = collider.GetComponent<BaseUnit>();

        if (null == target || null == owner || target == owner)
        {
            return;
        }

        if (!target.canTarget)
        {
            return;
        }

        if (owner.isMonster == target.isMonster)
        {
            return;
        }

        if (!target.isAlive)
        {
            return;
        }

        float dist = Vector3.Distance(cachedTransform.position, target.position);
        Vector3 dir = (target.position - cachedTransform.position).normalized;

        target.LookAt(cachedTransform.forward * -1f, owner.rotateSpeed * 2);
        target.fsm.OnKnockback(dir, dist, 500);
        target.fsm.OnStun(1.0f);
    }
}
