/*
 * Galahad's normal shot. With N_SHOT_UPGRADE, a critical roll on the first unit hit makes every
 * later unit hit by the same shot critical as well.
 */
using UnityEngine;

public class BulletGalahadN : BaseBullet {

    bool isCritical;

    public override void Shot(BulletParam data)
    {
        base.Shot(data);

        isCritical = false;
    }

    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        if (owner.HaveSp(eSPECIAL_TYPE.N_SHOT_UPGRADE))
        {
            BaseUnit.DamageParam damageParam = owner.GetDamageParam(target, mData.isSkill);

            // OnHit has already added the target, so a count of 1 means the first recorded unit.
            // When no pierce slots are left the target is not added and keeps its own roll.
            if (damagedList.Count == 1)
            {
                isCritical = damageParam.isCritical;
            }
            else
            {
                if (isCritical)
                {
                    damageParam.isCritical = isCritical;
                }
            }

            target.TakeDamage(damageParam);
            PlayHitEffect(target);
        }
        else
        {
            base.OnTakeDamage(target, owner);
        }
    }
}
