/*
 * Arthur's special shot checks units both on entry and while they stay inside it, and it ignores
 * voxel walls. A repeating timer clears damagedList every 0.25 seconds so each unit can be hit
 * again. S_SHOT_UP_2 adds a one-second stun.
 */
using UnityEngine;
using System.Collections;

public class BulletArthurS : BaseBullet
{

    public override void Shot(BulletParam data)
    {
        base.Shot(data);

        // base.Shot has already stopped every coroutine, so any clearing loop from a previous shot
        // has ended before this one starts.
        StopCoroutine(coClearAttackList());
        StartCoroutine(coClearAttackList());
    }

    public override void OnTriggerEnter(Collider other)
    {
        CheckTarget(other);
    }

    public override void OnTriggerStay(Collider other)
    {
        CheckTarget(other);
    }

    protected override void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        if (owner.HaveSp(eSPECIAL_TYPE.S_SHOT_UP_2))
        {
            target.fsm.OnStun(1.0f);
        }
        base.OnTakeDamage(target, owner);
    }


    IEnumerator coClearAttackList()
    {
        yield return new WaitForSeconds(0.25f);

        damagedList.Clear();

        yield return coClearAttackList();

    }

}
