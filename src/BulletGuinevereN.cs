/*
 * Guinevere's normal shot may stun a target that survives the hit for two seconds.
 */
using UnityEngine;

public class BulletGuinevereN : BaseBullet {

    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        base.OnTakeDamage(target, owner);

        if (target.isAlive)
        {
            // Random.Range with int bounds returns 0 to 99, so specialPointValue 25 stuns on 25 of
            // every 100 rolls.
            if (owner.specialPointValue > Random.Range(0, 100))
            {
                target.fsm.OnStun(2.0f);
            }
        }


    }

}
