/*
 * Lancelot's normal shot burns targets under N_SHOT_UPGRADE and lives longer by specialPointValue
 * percent of its normal range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletLancelotN : BaseBullet
{
	protected override void OnHit(BaseUnit owner, BaseUnit target)
	{
		base.OnHit(owner, target);

		if (owner.HaveSp(eSPECIAL_TYPE.N_SHOT_UPGRADE))
		{
			target.fsm.OnBurn(3f, 2f);
		}
	}

	protected override IEnumerator coWaitForHide()
	{
		float time = this.lifeTime;
		if (this.mData != null && null != this.mData.owner)
		{
			float defalt_distance = this.speed * this.lifeTime;
			float upgrad_distance = defalt_distance * this.mData.owner.specialPointValue * 0.01f;

			// This equals lifeTime times (1 + specialPointValue / 100). For example, lifeTime 1
			// with specialPointValue 50 gives 1.5 seconds at any nonzero speed.
			time = (defalt_distance + upgrad_distance) / this.speed;
		}

		yield return new WaitForFixedUpdate();
		yield return new WaitForSeconds(time);
		this.Hide(true);
	}
}
