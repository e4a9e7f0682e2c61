/*
 * Gives this hero a normal attack of shotCount bullets fired straight ahead 0.1 s apart, and an
 * instant charged fan of short-lived skill bullets. The fan uses 30-degree steps around the unit's
 * own position. Its size comes from chargeShotCount, and an upgrade adds two more fans 0.4 s
 * apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitLancelot : UnitPlayer
{
	public int[] chargeShotCount = new int[]{1, 1, 3, 5};

	public override void OnAnimationAttack ()
	{
		int cnt = shotCount;
		for( int i = 0;i<cnt;++i)
		{
			StartCoroutine( coDelayShot(i * 0.1f ) );
		}
		base.OnAnimationAttack ();
	}

	IEnumerator coDelayShot( float time )
	{
		yield return new WaitForSeconds( time );
		BaseBullet bullet = GetBullet( false );
		
		BulletParam param = new BulletParam( this, false );
		param.direction = forward;
		param.startpos = pointToShot;
		bullet.Shot( param );
	}

	public override void OnChargeShot (Vector3 dir)
	{
		if( chargeLevel > 0 ){
			ShotSkill( chargeShotCount[chargeLevel] );
			if( HaveSp( eSPECIAL_TYPE.S_SHOT_UP_2 ) ){
				for(int i =0;i<2;++i){
					// Extra volleys follow at 0.4 s and 0.8 s, each with the same bullet count and
					// its own sound.
					StartCoroutine( coDelaySkillShot( (i+1) * 0.4f, chargeShotCount[chargeLevel] ) );
				}
			}
		}
		base.OnChargeShot (dir);
	}

	IEnumerator coDelaySkillShot( float delay, int cnt )
	{
		yield return new WaitForSeconds( delay );
		ShotSkill( cnt );
	}

	void ShotSkill( int cnt )
	{
		int mid = cnt / 2;
		float angle = 30.0f;

		for( int i =0;i<cnt;++i)
		{
			BaseBullet bullet = bulletSkill.Get();
			// A 0.2 s lifetime keeps the skill bullets short-ranged.
			bullet.lifeTime = 0.2f;
			BulletParam param = new BulletParam( this, true );
			// The fan has no even-count offset; the table's counts are odd, so level 3 gives 60,
			// 30, 0, -30 and -60 degrees.
			param.direction = Quaternion.AngleAxis( (mid - i ) * angle, Vector3.up ) * forward;
			param.startpos = position;
			bullet.Shot( param );
		}
		GameManager.PlayFX( dataRow.m_SklSound );
	}

	protected void OnChargeBustEnd()
	{
	}

	protected override void UpdateChargeEffect ()
	{
		UpdateChargeEffect( GetDamagePoint() );
	}
}
