/*
 * An enemy unit that waits for a player and for play to begin, then fires one bullet every 0.3
 * seconds while angry mode is on. Its HP and shield mirror the player's, and its damage is derived
 * from them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Apocalypse : BaseUnit
{
    public BulletInfo bulletMain;

    // Use this for initialization
    protected override void Start()
    {
        StartCoroutine(coStart());
    }

    IEnumerator coStart()
    {
        // Both waits must pass in this order before firing starts, because GetBulletParam reads
        // BattleManager.player.position.
        while (null == BattleManager.player)
            yield return null;

        while (BattleManager.gameState != eGAME_STATE.PALYING)
            yield return null;

        for (; ; )
        {
            if (BattleManager.isAngryMode)
            {
                // Each shot builds a fresh BulletParam, so every bullet gets a new random heading.
                bulletMain.Get().Shot(GetBulletParam());
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    public override int maxHP { get { return BattleManager.player.maxHP; } }
    public override int maxShield { get { return BattleManager.player.maxShield; } }

    public override BulletParam GetBulletParam()
    {
        var param = new BulletParam(this, false);
        cachedTransform.Rotate(Vector3.up, UnityEngine.Random.Range(0.0f, 360.0f));
        param.direction = forward;
        // The start point sits 300 units back along the firing direction from the player-relative
        // target, so the bullet travels toward that point.
        param.startpos = pointToShot + BattleManager.player.position - forward * 300;

        return param;
    }

    public override DamageParam GetDamageParam(BaseUnit target, bool isSkill, bool isTrue)
    {
        var param = new DamageParam();
        // Example: maxHP 1000 and maxShield 400 give 1000, which is halved to 500 damage; integer
        // division drops any remainder.
        param.damage = Mathf.Max(maxHP, maxShield);
        param.damage /= 2;
        return param;
    }

}
