/*
 * Arthur's normal shot. At charge level 2 it doubles the damage and banks a shield amount, which
 * the shooter receives when the bullet is hidden. With N_SHOT_UPGRADE it also heals the shooter by
 * a tenth of each hit while the shooter is below max HP.
 */
using UnityEngine;

public class BulletArthurN : BaseBullet
{
    int recoveryShield;

    public override void Shot(BulletParam data)
    {
        recoveryShield = 0;
        base.Shot(data);
    }

    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        BaseUnit.DamageParam damageParam = owner.GetDamageParam(target, mData.isSkill);

        if(mData.charge == 2)
        {
            damageParam.damage *= 2;
            // Keeps the largest value over all hits; for example, 100 doubled damage with
            // specialPointValue 20 gives 20.
            recoveryShield = Mathf.Max(recoveryShield, Mathf.CeilToInt(owner.specialPointValue * damageParam.damage * 0.01f)); 
        }

        if(owner.HaveSp(eSPECIAL_TYPE.N_SHOT_UPGRADE))
        {
            if(owner.hp < owner.maxHP)
                owner.TakeHeal(Mathf.CeilToInt(damageParam.damage * 0.10f));
        }

        PlayHitEffect(target);
        target.TakeDamage(damageParam);
    }

    public override void Hide(bool tf)
    {
        if(recoveryShield > 0)
        {
            mData.owner.RecoveryShield(recoveryShield);
        }

        base.Hide(tf);
    }
}
