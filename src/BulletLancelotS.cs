/*
 * Lancelot's barrier shot hides bullets from other owners that it touches and pierces up to 100
 * units. It stuns units and knocks them along the direction toward the bullet, farther the closer
 * they are. Whenever it is hidden, it grants the shooter a shield based on the number of units
 * hit.
 */
using UnityEngine;

public class BulletLancelotS : BaseBullet {

    public override void OnTriggerEnter(Collider other)
    {
        // Other bullets are removed before this bullet's own voxel and unit checks run.
        CheckBullet(other);
        base.OnTriggerEnter(other);
    }

    void CheckBullet(Collider other)
    {
        BaseBullet bullet = other.GetComponent<BaseBullet>();

        if (null == bullet)
        {
            return;
        }

        // Bullets from the same shooter and bullets with isAttack are left alone; a bullet from
        // any other owner is hidden.
        if (bullet.mData.owner == mData.owner)
        {
            return;
        }

        if (bullet.isAttack)
        {
            return;
        }

        bullet.Hide(true);
    }

    protected override void OnHit(BaseUnit owner, BaseUnit target)
    {
        // 방벽이라서 관통 무한으로.
        this.penetrate = 100;
        base.OnHit(owner, target);
    }
    
    protected override void OnTakeKnockback(BaseUnit target)
    {
        if (knockback > 0f)
        {
            // Closer units get larger values. At distance 30 this is 70, and with S_SHOT_UP_2 and
            // SHIELD level 3 it becomes 170.
            float dist = 100 - Vector3.Distance(cachedTransform.position, target.position);

            if (mData.owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_1))
            {
                target.fsm.OnStun(10.0f);
            }
            else
            {
                target.fsm.OnStun(2.0f);
            }

            if (mData.owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_2))
            {
                dist *= 2;
                dist += mData.owner.GetLevel(eLEVEL_TYPE.SHIELD) * 10;
            }
                
            target.TakeKnockback((cachedTransform.position - target.position).normalized, dist, 800f);
        }
    }

    public override void Hide(bool tf)
    {
        // Runs on every Hide call; for example, 4 units hit with HP_REGEN level 2 gives 12.
        int recoveryShield = damagedList.Count * (mData.owner.GetLevel(eLEVEL_TYPE.HP_REGEN) + 1);
        if (recoveryShield > 0)
        {
            mData.owner.RecoveryShield(recoveryShield);
        }

        base.Hide(tf);
    }
}
