/*
 * Gives this hero attack damage and crit chance that grow as its HP drops, a two-muzzle staggered
 * fan for normal shots, and a charged aura that damages and heals. OnChargeShot starts a timed
 * CHARGE_BUST, spawns the aura effect and picks its length from chargeShotTime. While the flag is
 * set, Update pulses area damage four times a second and halves incoming damage. Update also
 * clears the flags and the aura when the timer runs out, while coPlayFX loops the skill sound.
 */
using UnityEngine;
using System.Collections;

public class UnitGawain : UnitPlayer
{
	public float[] chargeShotTime = new float[]{ 0, 2, 5, 10 };

	public override int AttackDamage
	{
		get{
			float fBase = base.AttackDamage;
			// hpFactor is the fraction of HP missing, floored at 0 when hp exceeds maxHP; at half
			// HP a base of 100 gives 100 + 100*0.5*0.5 = 125, and at full HP the base is
			// unchanged.
			float hpFactor = Mathf.Max(0, 1.0f - hp / (maxHP * 1.0f));
			return Mathf.CeilToInt( fBase + fBase * hpFactor * 0.5f);
		}
	}
	public override int criChance{
		get{
			float fBase = base.criChance;
			float hpFactor = Mathf.Max(0, 1.0f - hp / (maxHP * 1.0f));
			return Mathf.CeilToInt( fBase + fBase * hpFactor * 0.5f);
		}
	}

	/// <summary>
	/// Captured by OnAnimationAttack and reused by OnAnimationAttack2, so the second event fires
	/// along the same direction and needs the first to have run.
	/// </summary>
	Vector3 shotDirection;
	Vector3 shotPoint1;
	Vector3 shotPoint2;

	public GameObject prefabHitEffect;

	public GameObject prefabSkillEffect1;
	public GameObject prefabSkillEffect2;
	float chargeDamageTic = 0;
	protected GameObject mSkillEffect;

	protected override void Start ()
	{
		StartCoroutine( coPlayFX() );
		base.Start ();
	}

	public override void OnAnimationAttack ()
	{
		shotDirection = forward;
		shotPoint1 = GetPositionByName("p_shot01");
		shotPoint2 = GetPositionByName("p_shot02");
		ShotNormal( shotDirection, shotPoint1, shotCount );
		base.OnAnimationAttack ();
	}

	public void OnAnimationAttack2()
	{
		ShotNormal( shotDirection, shotPoint2 , shotCount);
		base.OnAnimationAttack ();
	}

	void ShotNormal( Vector3 direction, Vector3 point , int cnt)
	{
		// Odd counts centre one bullet; even counts shift by half a step: cnt 3 gives 8, 0, -8
		// degrees and cnt 4 gives 12, 4, -4, -12.
		int mid = cnt / 2;
		float angle = 8.0f;
		
		for( int i =0;i<cnt;++i)
		{
			
			BulletParam param = new BulletParam( this, false );
			if( cnt % 2 == 1){
				param.direction = Quaternion.AngleAxis( (mid - i ) * angle, Vector3.up ) * direction;
			}else{
				param.direction = Quaternion.AngleAxis( (mid - i) * angle - angle * 0.5f, Vector3.up ) * direction;
			}
			param.startpos = point;
			// Bullets leave 0.1 s apart; direction and start point are fixed now, but each bullet
			// is taken from the pool only when it fires.
			StartCoroutine( coDelayShot(i * 0.1f, param) );
		}
	}
	
	IEnumerator coDelayShot( float time , BulletParam p)
	{
		yield return new WaitForSeconds( time );
		BaseBullet bullet = GetBullet( false );
		bullet.Shot( p );
	}

	protected override void Update ()
	{
		if( HasFlag( eFlAG.CHARGE_BUST ) )
		{
			// 차지탄
			chargeBust-=Time.deltaTime;
			// The tick value changes every 0.25 s of countdown, so damage pulses four times a
			// second; because chargeDamageTic starts at 0, the first frame always pulses.
			if( Mathf.CeilToInt( chargeBust * 4 ) != chargeDamageTic ){
				chargeDamageTic = Mathf.CeilToInt( chargeBust * 4 );
				
				float damageRange = 40.0f;
				if( HaveSp( eSPECIAL_TYPE.S_SHOT_UP_2 )){
					damageRange *= 1.5f;
				}
				int totalDamage = 0;
				foreach( BaseUnit monster in UnitMonster.mMonsterList ){
					if( !monster.isAlive ){
						continue;
					}
					
					float len = Vector3.Distance( monster.position, position );
					if( len > damageRange ){
						continue;
					}
					
					if( monster.HaveTransformName( "damage_point" )){
						ShowEffect( monster.GetTransformByName( "damage_point" ));
					}else{
						ShowEffect( monster.cachedTransform );
					}
					DamageParam p =GetDamageParam( monster, true, false );
					totalDamage += p.damage;
					monster.TakeDamage( p );
					// Knockback strength is damageRange minus distance, so a monster 10 units away
					// inside a 40 range gets 30 and one at the edge gets almost none.
					monster.TakeKnockback( (position - monster.position).normalized, damageRange - len, 100);
				}

				if( totalDamage > 0 && specialPointValue > 0){
					// Heals specialPointValue percent of the pulse's total damage: 200 damage at
					// 10 heals ceil(20) = 20.
					int heal = Mathf.CeilToInt( totalDamage * specialPointValue * 0.01f);
					if( heal > 0){
						TakeHeal( heal );
					}
				}
			}
			
			// With this upgrade, random-direction single shots fire at half the normal attack
			// delay while the aura lasts; cnt 1 makes ShotNormal's spread angle zero.
			if( HaveSp( eSPECIAL_TYPE.S_SHOT_UP_1) && attackElapsed * 2.0f >= attackDelay )
			{
				attackElapsed = 0;
				for(int i=0;i<shotCount;++i)
				{
					Vector3 shotDir = Quaternion.AngleAxis( Random.Range( 0.0f, 360.0f), Vector3.up ) * forward;
					Vector3 startPos = base.transform.position;
					startPos.y = pointToShot.y;
					ShotNormal( shotDir.normalized, startPos, 1 );
				}
			}

			if( chargeBust <= 0 ){
				RemoveFlag( eFlAG.CHARGE_BUST );
				RemoveFlag( eFlAG.LOCK_ON );
				if( null != mSkillEffect){
					Destroy(mSkillEffect);
				}
			}
		}
		base.Update ();
	}

	public void ShowEffect( Transform tr)
	{
		if( null == prefabHitEffect || null == tr ){
			return;
		}

		EffectManager.instance.PlayEffect(prefabHitEffect, tr.position) ;
	}

	public override void OnActionDead ()
	{
		// The aura ends with the hero.
		RemoveFlag( eFlAG.CHARGE_BUST );
		RemoveFlag( eFlAG.LOCK_ON );
		if( null != mSkillEffect){
			Destroy(mSkillEffect);
		}
		base.OnActionDead ();
	}

	protected override void UpdateChargeEffect ()
	{
		UpdateChargeEffect( GetDamagePoint() );
	}

	public override void OnChargeShot (Vector3 dir)
	{
		if( chargeLevel > 0 && !HasFlag(eFlAG.CHARGE_BUST) ){
			AddFlag( eFlAG.CHARGE_BUST );
			AddFlag( eFlAG.LOCK_ON );
			// chargeLevel indexes chargeShotTime, so level 2 lasts 5 s; the CHARGE_BUST check
			// stops a new charge from restarting an aura that is still running.
			chargeBustMax = chargeBust = chargeShotTime[ chargeLevel ];
			chargeDamageTic = 0;
			SetAnimationSpeed("Skill01", 1.5f);
			PlayAnimation("Skill01", false, QueueMode.PlayNow );
		
			mSkillEffect = Instantiate( HaveSp(eSPECIAL_TYPE.S_SHOT_UP_2) ? prefabSkillEffect2 : prefabSkillEffect1);
			mSkillEffect.transform.parent = cachedTransform;
			mSkillEffect.transform.localPosition = Vector3.zero;
		}
		base.OnChargeShot (dir);
	}

	public override void PlayAnimationChargeBust ()
	{
	}

	public override void OnTakeDamage (int dmg)
	{
		float multi = 1.0f;
		if( HasFlag( eFlAG.CHARGE_BUST ) ){
			multi = 0.5f;
		}
		// While the aura runs, damage is halved and rounded up: 15 becomes 8.
		base.OnTakeDamage (Mathf.CeilToInt(dmg*multi));
	}

	IEnumerator coPlayFX()
	{
		// Waits for the unit to be alive, then repeats the skill sound for its clip length for as
		// long as CHARGE_BUST is set.
		while( !isAlive ){
			yield return null;
		}

		while( HasFlag( eFlAG.CHARGE_BUST ) ){
			AudioClip clip = GameManager.PlayFX( dataRow.m_SklSound );
			if( null != clip){
				yield return new WaitForSeconds( clip.length );
			}else{
				yield return null;
			}
		}
		// After the aura ends it waits a frame and starts itself again to watch for the next
		// charge shot.
		yield return new WaitForEndOfFrame();
		StartCoroutine( coPlayFX() );
	}
}
