/*
 * Gives this hero a narrow fanned shot and a one-volley charged shot. While charging, OnCharge
 * shows a direction marker. OnChargeShot removes the marker, sets CHARGE_BUST and LOCK_ON and
 * records the charge level. The next OnAnimationAttack then fires skill bullets carrying that
 * level, shakes the camera and clears both flags. Normal hits on targets whose fsm reports isWeb
 * deal 1.5x damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitMordred : UnitPlayer
{
	public GameObject prefabShotEffect1;	
	public GameObject prefabShotEffect2;	
	public GameObject prefabDirection;	
	
	public float angle = 5;
	protected GameObject mSkillDirection = null;
	/// <summary>
	/// Kept separately from chargeLevel so the skill volley uses the level reached when the charge
	/// was released.
	/// </summary>
	private int mSkillLevel = 0;

	public override void OnAnimationAttack ()
	{
		EffectManager.instance.PlayEffect( prefabShotEffect1, pointToEffect );
		if( HasFlag( eFlAG.CHARGE_BUST) ){
			// Resetting the attack timer after the skill volley makes the next normal attack wait
			// a full delay.
			attackElapsed = 0;
			SkillShot();
			RemoveFlag( eFlAG.CHARGE_BUST );
			RemoveFlag( eFlAG.LOCK_ON );
		}else{
			NormalShot();
		}
		base.OnAnimationAttack ();
	}

	public void NormalShot()
	{
		int cnt = shotCount;
		int mid = cnt / 2;
		for( int i =0;i<cnt ;++i)
		{
			BaseBullet bullet = GetBullet( false );
			
			BulletParam param = new BulletParam( this, false );

			if( cnt % 2 == 1){
				param.direction = Quaternion.AngleAxis( (mid - i ) * angle, Vector3.up ) * forward;
			}else{
				// Even counts shift by half of angle: two bullets go out at 2.5 and -2.5 degrees
				// with the default 5.
				param.direction = Quaternion.AngleAxis( (mid - i) * angle - angle * 0.5f, Vector3.up ) * forward;
			}
			param.startpos = pointToShot;
			bullet.Shot( param );
		}
	}

	public void SkillShot()
	{
		int cnt = shotCount;
		int mid = cnt / 2;
		for( int i =0;i<cnt ;++i)
		{
			BaseBullet bullet = GetBullet( true );
			
			BulletParam param = new BulletParam( this, true );

			if( cnt % 2 == 1){
				param.direction = Quaternion.AngleAxis( (mid - i ) * angle, Vector3.up ) * forward;
			}else{
				param.direction = Quaternion.AngleAxis( (mid - i) * angle - angle * 0.5f, Vector3.up ) * forward;
			}
			param.startpos = pointToShot;
			// Passes the stored charge level to each skill bullet.
			param.charge = mSkillLevel;
			bullet.Shot( param );
		}

		GameCamera.Shake(0.2f);
	}
	
	public override void OnChargeShot (Vector3 dir)
	{
		if( chargeLevel > 0){
			GameManager.PlayFX( dataRow.m_SklSound );
			if( null != mSkillDirection){
				Destroy(mSkillDirection);
			}

			AddFlag( eFlAG.CHARGE_BUST );
			AddFlag( eFlAG.LOCK_ON );
			mSkillLevel = chargeLevel;
		}
		
		base.OnChargeShot (dir);
	}

	IEnumerator coReadyToShotEffect( int level, float time )
	{
		List<GameObject> effects = new List<GameObject>();
		int count = level + 1;
		for( int i = 0; i < count; ++i )
		{
			if( i < 0 || i >= prefabChargeEffect.Count )
				continue;
			
			GameObject go = Instantiate( prefabChargeEffect[i] );
			go.transform.position = pointToShot;
			effects.Add( go );
		}
		
		yield return new WaitForSeconds( time );
		
		foreach( GameObject fe in effects )
		{
			DestroyImmediate( fe );
		}
	}

	public override DamageParam GetDamageParam (BaseUnit target, bool isSkill, bool isTrue)
	{
		DamageParam p = base.GetDamageParam (target, isSkill, isTrue);
		if( !isSkill && target.fsm.isWeb ){
			// Only normal shots get the bonus: 11 damage becomes ceil(16.5) = 17.
			p.damage = Mathf.CeilToInt( p.damage * 1.5f);
		}
		return p;
	}

	public override void PlayAnimationChargeBust ()
	{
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
	
	public override void OnCharge (Vector3 dir)
	{
		// The null check creates the marker once per charge; OnChargeShot and OnActionDead destroy
		// it.
		if( chargeLevel > 0 && null == mSkillDirection)
		{
			mSkillDirection = Instantiate( prefabDirection );
			mSkillDirection.transform.parent = cachedTransform;
			mSkillDirection.transform.localPosition = Vector3.zero;
			mSkillDirection.transform.localRotation = Quaternion.identity;
		}
		
		base.OnCharge (dir);
	}

	public override void OnActionDead ()
	{
		if( null != mSkillDirection){
			Destroy(mSkillDirection);
		}
		base.OnActionDead ();
	}
}
