/*
 * Gawain's normal shot spins its visual while flying. With N_SHOT_UPGRADE it lands a second hit
 * worth 30 percent of the first, rounded up.
 */
using UnityEngine;

public class BulletGawainN : BaseBullet {

    public Transform rotateObject;

    public override void UpdateMove()
    {
        // 1800 degrees per second is five turns per second about the object's local x axis;
        // rotateObject must be assigned.
        rotateObject.Rotate(Vector3.right, Time.deltaTime * 1800);

        base.UpdateMove();
    }
    
    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        PlayHitEffect(target);
        BaseUnit.DamageParam damageParam = owner.GetDamageParam(target, mData.isSkill);
        target.TakeDamage(damageParam);
        if (owner.HaveSp(eSPECIAL_TYPE.N_SHOT_UPGRADE))
        {
            // Cloning leaves the first hit's parameters unchanged; a 100-damage hit gives a second
            // hit of 30.
            BaseUnit.DamageParam secondHit = damageParam.Clone() as BaseUnit.DamageParam;
            secondHit.damage = Mathf.CeilToInt(secondHit.damage * 0.3f);

            target.TakeDamage(secondHit);
        }
    }
}
