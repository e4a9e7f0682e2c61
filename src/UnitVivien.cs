/*
 * Player variant whose charge shot is an area skill. While charging, a marker at "skill_point"
 * grows from scale 50 to 200 with charge progress. Releasing starts a coroutine that plays Skill01
 * and, after a delay, damages each living monster within half the marker's width, once or
 * sometimes twice.
 */
using UnityEngine;
using System.Collections;

public class UnitVivien : UnitPlayer
{
	public GameObject	prefabHitEffect;
	public GameObject	prefabSkillArea;
	public GameObject[]	prefabSkillEffect;

	protected GameObject	mSkillAreaEffect;

	private Vector3 startSize	= new Vector3( 50f, 50f, 50f );
	private Vector3 endSize		= new Vector3( 200f, 200f, 200f );

	public override float chargeMax
	{
		get
		{
			// S_SHOT_UP_1 halves the time needed for a full charge.
			if( HaveSp( eSPECIAL_TYPE.S_SHOT_UP_1 ) )
				return base.chargeMax * 0.5f;
			return base.chargeMax;
		}
	}

	public override void OnAnimationAttack ()
	{
		var bullet = GetBullet( false );
		BulletParam param = new BulletParam( this, false );
		param.direction = forward;
		param.startpos = pointToShot;

		bullet.Shot( param );

		base.OnAnimationAttack();
	}

	public override void OnChargeStart ()
	{
		base.OnChargeStart ();
	}

	public override void OnCharge ( Vector3 dir )
	{
		// The marker appears only once chargeLevel is above 0; with chargeElapsed 1 of chargeMax 2
		// its scale is 125.
		if( chargeLevel > 0  )
		{
			if( null == mSkillAreaEffect )
			{
				mSkillAreaEffect			= GameObject.Instantiate( prefabSkillArea );
				mSkillAreaEffect.transform.parent = GetTransformByName( "skill_point" );
				mSkillAreaEffect.transform.localPosition = Vector3.zero;
			}

			mSkillAreaEffect.transform.localScale		= Vector3.Lerp( startSize, endSize, chargeElapsed / chargeMax );
		}
		base.OnCharge(dir);
	}

	public override void OnChargeShot ( Vector3 dir )
	{
		if( chargeLevel > 0 )
		{
			var size = Vector3.Lerp( startSize, endSize, chargeElapsed / chargeMax );
			// The radius is half the marker scale, so a full charge of 200 gives 100; the position
			// is taken at release.
			StartCoroutine( coStartSkillDamage( chargeLevel, GetPositionByName( "skill_point" ), size.x / 2 ) );
		}
		base.OnChargeShot(dir);
	}

	protected override void UpdateAnimation ()
	{
		// Keeps the base logic from replacing Skill01 while it plays.
		if( playAnimationName == "Skill01" && animation.isPlaying ) return;

		base.UpdateAnimation();
	}

	private IEnumerator coStartSkillDamage( int level, Vector3 pos, float area )
	{
		PlayAnimation( "Skill01", false, QueueMode.PlayNow );

		// Detached so the marker stays at the cast spot while the unit moves.
		if( null != mSkillAreaEffect )
			mSkillAreaEffect.transform.parent = null;
	
		yield return new WaitForSeconds( 0.6f );

		int count = 1;

		// specialPointValue acts as a percent chance of a second hit: Random.Range gives 0 to 99,
		// so a value of 30 hits on 0 to 29, which is 30%.
		if( specialPointValue > Random.Range( 0, 100 ) )
			count = 2;

		// 2연타
		for( int i = 0 ; i < count ; ++i )
		{
			// Each hit's visual is chosen by charge level when a prefab exists for that level.
			if( level > 0 && level <= prefabSkillEffect.Length )
			{
				var skill_effect = Instantiate( prefabSkillEffect[ level - 1 ], pos, Quaternion.identity ) as GameObject;
				Destroy( skill_effect, 3.0f );
			}

			yield return new WaitForSeconds( 0.4f );

			GameCamera.Shake( 0.2f );

			if( null != mSkillAreaEffect )
				Destroy( mSkillAreaEffect );

			// damage
			foreach( var enemy in UnitMonster.mMonsterList )
			{
				if( !enemy.isAlive ) continue;

				float distance = Vector3.Distance( enemy.position, pos );

				if( distance > area ) continue;

				if( enemy.HaveTransformName( "damage_point" ) )
					ShowDmgEffect( enemy.GetTransformByName( "damage_point" ) );
				else
					ShowDmgEffect( enemy.cachedTransform );

				BaseUnit.DamageParam param = GetDamageParam( enemy, true, false );

				// Slowed monsters take triple damage, or five times with S_SHOT_UP_2.
				if( enemy.fsm.isSlow )
					param.damage *= HaveSp( eSPECIAL_TYPE.S_SHOT_UP_2 ) ? 5 : 3;

				enemy.TakeDamage( param );
			}

			GameManager.PlayFX( dataRow.m_SklSound );

			yield return new WaitForSeconds( 0.2f );
		}
	}

	public void ShowDmgEffect( Transform tr  )
	{
		if( !prefabHitEffect || !tr ) return;

		MonoBehaviourSingleton< EffectManager >.instance.PlayEffect( prefabHitEffect, tr.position );
	}

	public override void OnActionDead ()
	{
		// Removes a marker that is still present when the unit dies.
		if( null != mSkillAreaEffect )
			Destroy( mSkillAreaEffect );
		base.OnActionDead ();
	}
}
