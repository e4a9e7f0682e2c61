/*
 * Gives this hero upgradeable single normal bullets and a charged mode measured in bullets rather
 * than seconds. It can also trigger a chance-based 3-second speed buff. OnChargeShot fills
 * chargeBust from chargeShotCount, and each bullet fired in the bust uses up one, firing with
 * mChargeLevel as its charge. A circle mesh shows the current or stored charge level.
 */
using UnityEngine;

public class UnitMorgan : UnitPlayer
{
	public Texture[] texCircles;
	public MeshRenderer meshCircle;

	public override float AUTO_FOCUS_DISTANCE {
		get {
			return 0;
		}
	}

	float mMoveSpeedBuff = 0;

	public override float moveSpeed
	{
		get{
			if( mMoveSpeedBuff > 0){
				// mMoveSpeedBuff holds seconds left, counted down in Update; while any remain,
				// speed is 1.3x.
				return base.moveSpeed * 1.3f;
			}else{
				return base.moveSpeed;
			}
		}
	}

	int mChargeLevel = 0;
	int[] chargeShotCount = new int[]{0, 1, 3, 3};

	public override void OnAnimationAttack ()
	{
		int cnt = 1;

		// At charge level 2 with this upgrade, each attack fires three bullets, which uses up
		// level 2's three bust shots in one attack.
		if( HaveSp( eSPECIAL_TYPE.S_SHOT_UP_2 ) && mChargeLevel == 2){
			cnt = 3;
		}
		int level = GetLevelSp( eSPECIAL_TYPE.N_SHOT_UPGRADE );

		for(int i=0;i<cnt;++i ){
			BulletMorgan bullet = bulletNormal.Get() as BulletMorgan;
			
			BulletParam param = new BulletParam( this, false );
			param.startpos = pointToShot;
			param.direction = forward;
			param.charge = mChargeLevel;
			// At N_SHOT_UPGRADE level 2: speed 120, lifetime 6, sight 200.
			bullet.speed = 100 + level * 10;
			bullet.lifeTime = 5 + level * 0.5f;
			bullet.sight = 160 + level * 20;
			// Only charge level 2 bullets penetrate.
			bullet.penetrate = mChargeLevel == 2 ? 1 : 0 ;
			bullet.Shot( param );

			if( HasFlag( eFlAG.CHARGE_BUST ) ){
				chargeBust--;
				if( chargeBust <= 0 )
				{
					mChargeLevel = 0;		
					RemoveFlag( eFlAG.CHARGE_BUST );
				}
			}
		}
		base.OnAnimationAttack ();
	}

	public override void PlayAnimationChargeBust ()
	{
		// Subtracting the delay keeps the leftover time; READY_ATTACK makes the next animation an
		// attack instead of plain run or idle.
		if( attackElapsed >= attackDelay ){
			attackElapsed -= attackDelay;
			AddFlag( eFlAG.READY_ATTACK );
		}
		if( HasFlag( eFlAG.MOVE ) ){
			if( !isAttackAnimation ){
				if( HasFlag( eFlAG.READY_ATTACK ) ){
					PlayAnimationRunAttack();
					RemoveFlag( eFlAG.READY_ATTACK );
				}else{
					PlayAnimation( ANIMATION_RUN, false, QueueMode.PlayNow);
				}
			}
			else if( !animation.isPlaying ){
				PlayAnimation( ANIMATION_RUN, false, QueueMode.PlayNow);
			}
		}
		else{
			if( !isAttackAnimation )
			{
				if( HasFlag( eFlAG.READY_ATTACK ) ){
					PlayAnimationIdleAttack();
					RemoveFlag( eFlAG.READY_ATTACK );
				}else{
					PlayAnimation(ANIMATION_IDLE_01, false, QueueMode.PlayNow);
				}
			}
			else if( !animation.isPlaying ){
				PlayAnimation(ANIMATION_IDLE_01, false, QueueMode.PlayNow);
			}
		}
		base.PlayAnimationChargeBust ();
	}

	public override void OnChargeShot (Vector3 dir)
	{
		if( chargeLevel > 0 ){
			GameManager.PlayFX( dataRow.m_SklSound );
			// Filling the attack timer lets the first charged shot go out on the next animation
			// update.
			attackElapsed = attackDelay;
			mChargeLevel = chargeLevel;
			chargeBust = chargeBustMax = chargeShotCount[ chargeLevel ];
			AddFlag( eFlAG.CHARGE_BUST );

			// Random.Range with ints returns 0 to 99, so a specialPointValue of 25 gives a 25%
			// chance of the buff.
			if( specialPointValue > Random.Range(0, 100) ){
				mMoveSpeedBuff = 3;
			}
		}
		base.OnChargeShot (dir);
	}

	protected override void Update ()
	{
		base.Update ();
		UpdateCircle();

		if( mMoveSpeedBuff > 0){
			mMoveSpeedBuff -= Time.deltaTime;
		}
	}

	void UpdateCircle()
	{
		// While charging, the circle shows the live chargeLevel; otherwise it shows the level
		// stored for the bust.
		if( texCircles.Length > mChargeLevel)
		{
			if( HasFlag( eFlAG.CHARGE )){
				meshCircle.material.mainTexture = texCircles[ chargeLevel ];
			}else{
				meshCircle.material.mainTexture = texCircles[ mChargeLevel ];
			}
		}
	}
}
