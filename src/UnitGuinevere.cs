/*
 * Gives this hero a fanned normal shot and a timed charged mode. In that mode each attack
 * animation fires one auto-aimed skill bullet and the run and attack animations speed up. Charge
 * time shrinks with attack-speed levels. An upgrade adds distance-scaled damage. OnChargeShot sets
 * the timer and speeds from the per-level tables, and Update counts it down. When the timer ends,
 * OnChargeBustEnd clears the flags and resets the speeds.
 */
using UnityEngine;

public class UnitGuinevere : UnitPlayer
{
	public GameObject prefabShotEffect1;	
	public GameObject prefabShotEffect2;	

	public float angle = 17.0f;

	public override float chargeMax{
		get{
			float chargeValue = base.chargeMax;
			// Each ATTACK_SPEED level removes 3% of the base charge time: at level 5 the charge
			// takes 85% as long.
			return chargeValue - chargeValue * GetLevel( eLEVEL_TYPE.ATTACK_SPEED ) * 0.03f;
		}
	}

	public override float moveSpeed
	{
		get{
			float speed = base.moveSpeed;
			// Both the upgrade and an active charge bust are needed for the 1.5x speed.
			if( HaveSp( eSPECIAL_TYPE.S_SHOT_UP_1 ) && HasFlag( eFlAG.CHARGE_BUST ) ){
				speed *= 1.5f;	
			}
			return speed;
		}
	}

	public float[] chargeShotSpeed = new float[]{1, 1.2f, 1.8f, 2.5f };
	public float[] chargeShotTime = new float[]{ 0, 2, 3, 4 };

	public override void OnAnimationAttack ()
	{
		if( HasFlag( eFlAG.CHARGE_BUST ) ){
			// AutoFocus success sets LOCK_ON, which stops OnUpdateAttackController from turning
			// the unit by stick input during the bust.
			if( AutoFocus() ){
				AutoLookAt( rotateSpeed * 10 );
				AddFlag( eFlAG.LOCK_ON );
			}else{
				RemoveFlag( eFlAG.LOCK_ON );
			}

			EffectManager.instance.PlayEffect( prefabShotEffect2 , pointToEffect );
			BaseBullet bullet = GetBullet( true );
			
			BulletParam param = new BulletParam( this, true );
			param.direction = forward;
			param.startpos = pointToShot;
			// Upgraded skill bullets get one penetration.
			bullet.penetrate = HaveSp( eSPECIAL_TYPE.S_SHOT_UP_2) ? 1 : 0;
			bullet.Shot( param );
		}else{
			EffectManager.instance.PlayEffect( prefabShotEffect1 , pointToEffect );
			int cnt = shotCount;
			int mid = cnt / 2;
			for( int i =0;i<cnt;++i)
			{
				BaseBullet bullet = GetBullet( false );
				BulletParam param = new BulletParam( this, false );
				if( cnt % 2 == 1){
					param.direction = Quaternion.AngleAxis( (mid - i ) * angle, Vector3.up ) * forward;
				}else{
					// Even counts shift by half of angle, so two bullets go out at 8.5 and -8.5
					// degrees with the default 17.
					param.direction = Quaternion.AngleAxis( (mid - i) * angle - angle * 0.5f, Vector3.up ) * forward;
				}
				param.startpos = pointToShot;
				bullet.Shot( param );
			}
		}
		base.OnAnimationAttack ();
	}

	public override void OnUpdateAttackController (Vector3 dir, float strenght)
	{
		if( HasFlag( eFlAG.CHARGE_BUST ) ){
			if( !HasFlag( eFlAG.LOCK_ON ) ){
				if( dir != Vector3.zero ){
					LookAt( dir );
				}
			}
		}
		
		base.OnUpdateAttackController (dir, strenght);
	}


	public override void PlayAnimationChargeBust ()
	{
		// Plays the run attack while moving, or the idle attack while standing, and falls back to
		// run or idle once nothing is playing.
		if( HasFlag( eFlAG.MOVE ) ){
			if( !isAttackAnimation ){
				PlayAnimationRunAttack();
			}
			if( !animation.isPlaying ){
				PlayAnimation( ANIMATION_RUN, false, QueueMode.PlayNow);
			}
		}
		else{
			PlayAnimation(ANIMATION_IDLE_ATTACK, false, QueueMode.PlayNow );
			if( !animation.isPlaying ){
				PlayAnimation(ANIMATION_IDLE_01, false, QueueMode.PlayNow);
			}
		}
		base.PlayAnimationChargeBust ();
	}

	public override void OnChargeShot (Vector3 dir)
	{
		if( chargeLevel > 0){
			// chargeShotTime and chargeShotSpeed share the chargeLevel index: level 3 lasts 4 s,
			// or 6 s with S_SHOT_UP_1, at 2.5x animation speed.
			chargeBust = chargeShotTime[ chargeLevel ];
			chargeBustMax = chargeShotTime[ chargeLevel ];
			if( HaveSp( eSPECIAL_TYPE.S_SHOT_UP_1) )
			{
				chargeBust *= 1.5f;
				chargeBustMax *= 1.5f;
			}
			AddFlag( eFlAG.CHARGE_BUST );
			SetAnimationSpeed( ANIMATION_IDLE_ATTACK, chargeShotSpeed[chargeLevel]);
			SetAnimationSpeed( ANIMATION_RUN_ATTACK_01, chargeShotSpeed[chargeLevel]);
			SetAnimationSpeed( ANIMATION_RUN_ATTACK_02, chargeShotSpeed[chargeLevel]);
		}
		base.OnChargeShot (dir);
	}

	protected void OnChargeBustEnd()
	{
		RemoveFlag( eFlAG.CHARGE_BUST );
		RemoveFlag( eFlAG.LOCK_ON );
		SetAnimationSpeed( ANIMATION_RUN_ATTACK_01, 1 );
		SetAnimationSpeed( ANIMATION_RUN_ATTACK_02, 1 );
		SetAnimationSpeed( ANIMATION_IDLE_ATTACK, 1);
	}

	protected override void Update ()
	{
		if( HasFlag( eFlAG.CHARGE_BUST ) ){
			chargeBust-=Time.deltaTime;
			if( chargeBust <= 0){
				OnChargeBustEnd();
			}
		}
		base.Update ();
	}

	public override DamageParam GetDamageParam (BaseUnit target, bool isSkill, bool isTrue)
	{
		DamageParam p = base.GetDamageParam (target, isSkill, isTrue);

		if( HaveSp( eSPECIAL_TYPE.N_SHOT_UPGRADE ))
		{
			float len = Vector3.Distance(target.position, position);
			// The bonus fraction is distance times 0.01, capped at 50: a target 300 units away
			// takes 100 + ceil(100*3) = 400.
			p.damage += Mathf.CeilToInt( p.damage * Mathf.Min( 50.0f, len* 0.01f));
		}

		return p;
	}
}
