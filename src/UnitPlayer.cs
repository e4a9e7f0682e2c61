/*
 * Player unit that keeps its move, attack and charge status as bit flags in mState and turns them
 * each frame into animations, charge effects and the shield effect. Its stats add upgrade totals
 * that OnCreate builds from the point-upgrade table and the character's upgrade levels. While any
 * shield remains, damage goes to the shield at half rate; otherwise it goes to HP. Heals and
 * shield gains are queued and shown one every 0.1 s by coTextUI. HP regenerates every 5 seconds
 * while below max, and AutoFocus picks the nearest living monster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitPlayer : BaseUnit
{
	/// <summary>
	/// Values are powers of two, so several can be set at once in mState and tested with a bitwise
	/// AND.
	/// </summary>
	public enum eFlAG
	{
		MOVE		= 1,
		ATTACK		= 2,
		READY_ATTACK= 4,
		CHARGE		= 8,
		CHARGE_BUST = 16,
		CHARGE_SHOT = 32,
		DEATH		= 64,
		LOCK_ON		= 128,
	}

	public class DamageUIInfo
	{

		public int value;
		public Color color;

		public DamageUIInfo( int v, Color cr )
		{
			value	= v;
			color	= cr;
		}
	}

	public BulletInfo bulletNormal;

	public BulletInfo bulletPower;

	public BulletInfo bulletSkill;

	public List<GameObject> prefabChargeEffect;

	protected GameObject mRunEffect;

	protected GameObject mShieldEffect;

	/// <summary>
	/// Damage multiplier per shot level; a level past the end leaves AttackDamage unscaled.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public float[] mShotPower = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };

	/// <summary>
	/// shotCount indexes this by shotLevel directly, so shotLevel must be less than its length.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public int[] mShotCount = new int[] { 1, 1, 1, 1 };

	protected eFlAG mState;

	/// <summary>
	/// Flipped before each run attack, so run attacks alternate between the two run-attack clips.
	/// </summary>
	protected bool attackMotionTurn = true;

	/// <summary>
	/// Summed upgrade value per type, filled by CreateUpgradeData; GetUpgradeValue reads a missing
	/// type as 0.
	/// </summary>
	protected Dictionary<eUPGRADE_TYPE, float> mUpgrade = new Dictionary<eUPGRADE_TYPE, float>();

	public virtual float AUTO_FOCUS_DISTANCE { get { return 200; } }

	/// <summary>
	/// Seconds gathered toward the next 5-second regen tick; it is reset while HP is full.
	/// </summary>
	private float			hpRegenTime;

	/// <summary>
	/// Pending heal and shield gains for coTextUI to show, oldest first.
	/// </summary>
	private List< DamageUIInfo > mUIQueue = new List< DamageUIInfo >();

	/// <summary>
	/// Charge effect instances made by UpdateChargeEffect; all are destroyed once CHARGE is
	/// cleared.
	/// </summary>
	private List< GameObject > mChargeEffect = new List< GameObject >();
	private BaseUnit mFocusTarget;





	public override string ANIMATION_IDLE_01 { get { return "B_idle01"; } }

	public override string ANIMATION_IDLE_02 { get { return "B_idle02"; } }

	public override string ANIMATION_IDLE_ATTACK { get { return "B_idle_attack"; } }

	public override string ANIMATION_IDLE_CHARGE { get { return "B_idle_charge"; } }

	public override string ANIMATION_DEATH { get { return "Death"; } }

	public override string ANIMATION_RUN { get { return "Run"; } }

	public override string ANIMATION_RUN_ATTACK { get { return attackMotionTurn ? ANIMATION_RUN_ATTACK_01 : ANIMATION_RUN_ATTACK_02; } }

	public override string ANIMATION_RUN_ATTACK_01 { get { return "Run_attack01"; } }

	public override string ANIMATION_RUN_ATTACK_02 { get { return "Run_attack02"; } }

	public override string ANIMATION_RUN_CHARGE { get { return "Run_charge"; } }





	/// <summary>
	/// Upgrade values are rounded up before they are added, so an ATK upgrade of 2.1 adds 3.
	/// </summary>
	public override int AttackDamageForValue { get { return base.AttackDamageForValue + Mathf.CeilToInt( GetUpgradeValue( eUPGRADE_TYPE.P_ATK_UP ) ); } }

	public override int maxShield { get { return base.maxShield + Mathf.CeilToInt( GetUpgradeValue( eUPGRADE_TYPE.P_BARRIER_UP ) ); } }

	public override int maxHP { get { return base.maxHP + Mathf.CeilToInt( GetUpgradeValue( eUPGRADE_TYPE.P_HP_UP ) ); } }

	public override int criChanceForValue { get { return base.criChanceForValue + Mathf.CeilToInt( GetUpgradeValue( eUPGRADE_TYPE.P_CRI_UP ) ); } }

	public override int criDamage { get { return base.criDamage + Mathf.CeilToInt( GetUpgradeValue( eUPGRADE_TYPE.P_CRIDAM_UP ) ); } }

	public override int HpRegen { get { return base.HpRegen + Mathf.CeilToInt( GetUpgradeValue( eUPGRADE_TYPE.P_REGEN_UP ) ); } }

	/// <summary>
	/// Unlike the stats above, this adds no base value; it is only the rounded-up upgrade total.
	/// </summary>
	public override float specialPointValue { get { return Mathf.CeilToInt( GetUpgradeValue( eUPGRADE_TYPE.P_SP_UP_01 ) ); } }

	/// <summary>
	/// Created on first access at the unit's transform; it stays null when the manager has no
	/// prefab, so callers check for null.
	/// </summary>
	protected GameObject runEffect
	{
		get
		{
			if( null == mRunEffect && MonoBehaviourSingleton<InGameObjectManager>.instance.prefabRunDust )
			{
				mRunEffect						= GameObject.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.prefabRunDust );
				mRunEffect.transform.parent		= cachedTransform;
				mRunEffect.transform.localPosition= Vector3.zero;
			}
			return mRunEffect;
		}
	}

	/// <summary>
	/// Built like runEffect, but parented to the damage point.
	/// </summary>
	protected GameObject shieldEffect
	{
		get
		{
			if( null == mShieldEffect && MonoBehaviourSingleton<InGameObjectManager>.instance.prefabShield )
			{
				mShieldEffect						= GameObject.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.prefabShield );
				mShieldEffect.transform.parent		= GetDamagePoint();
				mShieldEffect.transform.localPosition= Vector3.zero;
			}
			return mShieldEffect;
		}
	}

	public override int AttackDamage
	{
		get
		{
			// Example: a base of 10 with a multiplier of 1.25 gives 12.5, which rounds up to 13.
			float damage = base.AttackDamage;
			if( shotLevel < mShotPower.Length )
				damage *= mShotPower[ shotLevel ];
			return Mathf.CeilToInt( damage );
		}
	}

	public int shotCount
	{
		get{ return mShotCount[ shotLevel ]; }
	}

	/// <summary>
	/// Setting ORs the bit in and clearing ANDs with its complement, so other flags are left as
	/// they are.
	/// </summary>
	public void SetFlag( eFlAG state, bool tf )
	{
		if( tf )
			mState |= state;
		else
			mState &= ~state;
	}

	public void AddFlag( eFlAG state )	{ SetFlag( state, true ); }

	public void RemoveFlag( eFlAG state )	{ SetFlag( state, false ); }

	public bool HasFlag( eFlAG state )	{ return ( mState & state ) != 0; }

	protected override void Start ()
	{
		// coTextUI starts a new copy of itself after each message, so this one call keeps the
		// popup loop running.
		StartCoroutine( coTextUI() );
		base.Start();
	}

	protected virtual void OnEnable()
	{
		// Subscribing on enable and unsubscribing on disable keeps the static event from reaching
		// a disabled unit.
		BattleManager.EventMonsterKill += EventMonsterKill;
	}

	protected virtual void OnDisable()
	{
		BattleManager.EventMonsterKill -= EventMonsterKill;
	}

	protected override void OnCreate()
	{
		// Items and upgrades are loaded before hp and shield are set, because maxHP and maxShield
		// include the upgrade values.
		ClearItemTable();
		CreateUpgradeData();

		foreach( ePART_TYPE type in System.Enum.GetValues( typeof( ePART_TYPE ) ) )
		{
			DataItem item = DataItem.GetItem( dataRow.m_UniqueIndex, type );

			AddItemTable( item );
		}

		hp		= maxHP;
		shield	= maxShield;
		base.OnCreate();
	}

	protected override void OnLevelUp( eLEVEL_TYPE type )
	{
		if( type == eLEVEL_TYPE.SHIELD )
			shield = maxShield;
		
		base.OnLevelUp( type );
	}

	private void EventMonsterKill()
	{
		if( HaveSp( eSPECIAL_TYPE.SHIELD_ENEMY_KILL ) )
			shield = Mathf.Max( 1, Mathf.Min( maxShield, shield + maxShield * 0.02f ) );
	}

	public override void OnMoveStart ()
	{
		AddFlag( eFlAG.MOVE );

		if( null != runEffect )
			runEffect.SetActive( true );
	}

	public override void OnMove ( Vector3 dir )
	{
		// Movement input is ignored during knockback.
		if( fsm.isKnockback ) return;

		position += dir * Time.deltaTime * moveSpeed;

		// Facing follows movement only when no attack, charge, charge burst or lock-on is steering
		// it.
		if( !HasFlag( eFlAG.ATTACK ) && !HasFlag( eFlAG.CHARGE )
			&& !HasFlag( eFlAG.CHARGE_BUST ) && !HasFlag( eFlAG.LOCK_ON ) )
			LookAt( dir );
	}

	public override void OnMove ( Transform target )
	{
	}

	public override void OnMoveEnd ()
	{
		RemoveFlag( eFlAG.MOVE );

		if( null != runEffect )
			runEffect.SetActive( false );
	}

	public override void OnAttackStart ()
	{
		// READY_ATTACK is cleared so that a new attack does not fire a shot left over from the
		// last one at once.
		RemoveFlag( eFlAG.READY_ATTACK ); 
		AddFlag( eFlAG.ATTACK );
	}

	public override void OnAttack ( Vector3 dir )
	{
		if( HasFlag( eFlAG.CHARGE_BUST ) )
			return;

		// UpdateAttackTime caps attackElapsed at attackDelay, so this leaves it near 0 and raises
		// READY_ATTACK at most once per delay; UpdateAnimation consumes the flag to play one
		// attack clip.
		if( attackElapsed >= attackDelay )
		{
			attackElapsed -= attackDelay;

			AddFlag( eFlAG.READY_ATTACK );
		}

		if( !HasFlag( eFlAG.LOCK_ON ) )
			LookAt( dir );
	}

	public override void OnAttackEnd( Vector3 dir )
	{
		RemoveFlag( eFlAG.ATTACK );
	}

	public override void OnChargeStart ()
	{
		chargeElapsed = 0;
		AddFlag( eFlAG.CHARGE );
		UIFace.ShowFace( UIFace.eFACE.ANGRY, faceUIName );
	}

	public override void OnCharge ( Vector3 dir )
	{
		if( !HasFlag( eFlAG.CHARGE_BUST ) )
		{
			// Charge time grows per frame up to chargeMax and does not grow while CHARGE_BUST is
			// set.
			chargeElapsed = Mathf.Min( chargeElapsed + Time.deltaTime, chargeMax );
		}

		if( !HasFlag( eFlAG.LOCK_ON ) )
			LookAt( dir );
	}

	public override void OnChargeEnd ( Vector3 dir )
	{
		// The shot fires before chargeElapsed is reset, so OnChargeShot overrides see the final
		// charge time.
		OnChargeShot( dir );
		chargeElapsed = 0;
		RemoveFlag( eFlAG.CHARGE );
		UIFace.ShowFace( UIFace.eFACE.NORMAL, faceUIName );
	}

	public override void TakeKnockback( Vector3 dir, float dis, float power )
	{
		// A new knockback is ignored while one is already running.
		if( fsm.isKnockback ) return;

		base.TakeKnockback( dir, dis, power );
	}

	public virtual void OnChargeShot( Vector3 dir )
	{
	}

	public virtual void OnUpdateAttackController( Vector3 dir, float strenght )
	{
	}

	public override void OnRevival ()
	{
		chargeBust	= 0;
		// Clears every flag at once, DEATH included.
		mState		= 0;

		UIFace.ShowFace( UIFace.eFACE.NORMAL, faceUIName );
		UpdateAnimation();
	}

	protected override void Update ()
	{
		UpdateHp();
		UpdateAnimation();
		UpdateChargeEffect();
		UpdateShieldEffect();

		UpdateAttackTime();

		base.Update ();
	}

	private void UpdateAttackTime()
	{
		// Caps at attackDelay: with delay 0.5, elapsed 0.48 and a 0.05 s frame it reaches 0.53,
		// and the next frame sets it to 0.5.
		if( attackElapsed < attackDelay )
			attackElapsed += Time.deltaTime;
		else
			attackElapsed = attackDelay;
	}

	private void UpdateHp()
	{
		if( !isAlive ) return;

		// The timer runs only below max HP, so after a hit taken at full HP the first regen waits
		// a full 5 seconds.
		if( maxHP == hp )
		{
			hpRegenTime = 0;
		}
		else
		{
			hpRegenTime += Time.deltaTime;

			if( hpRegenTime >= 5.0f )
			{
				// Subtracting keeps leftover time, and the heal is clamped: with maxHP 100, hp 98
				// and HpRegen 5 the heal is 2.
				hpRegenTime -= 5.0f;

				int before	= hp;
				int after	= Mathf.Min( maxHP, hp + HpRegen );
				TakeHeal( after - before );
			}
		}
	}

	private void UpdateShieldEffect()
	{
		if( shieldEffect == null ) return;

		// Shows the effect while shield is above 0 and hides it at 0 or below, acting only when
		// the state changes.
		if( !shieldEffect.activeInHierarchy && shield > 0 )
			shieldEffect.SetActive( true );

		if( shieldEffect.activeInHierarchy && shield <= 0 )
			shieldEffect.SetActive( false );
	}

	public override void TakeHeal( int value )
	{
		// Queued rather than shown directly, so several gains in one frame appear 0.1 s apart.
		mUIQueue.Add( new DamageUIInfo( value, Color.green ) );

		base.TakeHeal( value );
	}

	public override void RecoveryShield( int value )
	{
		mUIQueue.Add( new DamageUIInfo( value, Color.cyan ) );

		base.RecoveryShield( value );
	}

	private IEnumerator coTextUI()
	{
		// Waits frame by frame until an entry exists, shows the oldest one with a plus sign,
		// pauses, then starts a new copy of itself for the next entry.
		while( mUIQueue.Count == 0 )
			yield return null;

		UIDamageManager.Show( position, "+" + mUIQueue[ 0 ].value, mUIQueue[ 0 ].color );

		mUIQueue.RemoveAt( 0  );

		yield return new WaitForSeconds( 0.1f );

		StartCoroutine( coTextUI() );
	}

	public override void TakeDamage ( DamageParam p )
	{
		// With ANGEL_WING the hit is ignored entirely, base handling included.
		if( fsm.HaveCondition( eCONDITION.ANGEL_WING ) ) return;

		OnTakeDamage( p.damage );

		if( hp <= 0  )
		{
			UIFace.ShowFace( UIFace.eFACE.DEATH, faceUIName );
			AddFlag( eFlAG.DEATH );
			OnActionDead();
		}
		else
		{
			UIFace.ShowFace( UIFace.eFACE.PAIN, faceUIName );
		}

		base.TakeDamage( p );
	}

	public virtual void OnTakeDamage( int dmg )
	{
		if( shield > 0 )
		{
			// Example: with shield 20 a hit of 7 becomes ceil(3.5) = 4, leaving 16; a hit larger
			// than the remaining shield still lowers only the shield.
			dmg			= Mathf.CeilToInt( dmg * 0.5f );
			shield		-= dmg;
			UIDamageManager.Show( position, "-" + dmg, Color.cyan );
		}
		else
		{
			hp		-= dmg;
			UIDamageManager.Show( position, "-" + dmg, Color.red );
		}
	}

	public override void OnAnimationAttack ()
	{
		GameManager.PlayFX( dataRow.m_AtkSound );
	}

	public override void OnAnimationDeath ()
	{
		GameManager.PlayFX( dataRow.m_DeathSound );
	}

	public virtual void PlayAnimationIdleAttack()
	{
		PlayAnimation( ANIMATION_IDLE_ATTACK, false, QueueMode.PlayNow );
	}

	public virtual void PlayAnimationRunAttack()
	{
		// Flipped before ANIMATION_RUN_ATTACK is read, so the first call plays Run_attack02 and
		// the next Run_attack01.
		attackMotionTurn = !attackMotionTurn;
		PlayAnimation( ANIMATION_RUN_ATTACK, false, QueueMode.PlayNow );
	}

	public virtual void PlayAnimationChargeBust()
	{
	}

	/// <summary>
	/// Matches by substring of the clip name, so both run-attack clips and the idle attack clip
	/// count.
	/// </summary>
	public bool isAttackAnimation { get { return playAnimationName.Contains( "Run_attack" ) || playAnimationName.Contains( "B_idle_attack" ); } }

	protected virtual void UpdateAnimation()
	{
		if( maxHP == 0 )
			return;

		if( !isAlive )
		{
			if( ANIMATION_DEATH != playAnimationName )
				PlayAnimation( ANIMATION_DEATH, false, QueueMode.PlayNow );
			return;
		}

		// Order of priority: charge burst, then charge, then attack, then plain run; the standing
		// branch below uses the same order with idle clips.
		if( HasFlag( eFlAG.MOVE ) )
		{
			if( HasFlag( eFlAG.CHARGE_BUST ) )
				PlayAnimationChargeBust();
			else if( HasFlag( eFlAG.CHARGE ) )
				PlayAnimation( ANIMATION_RUN_CHARGE, false, QueueMode.PlayNow );
			else if( HasFlag( eFlAG.ATTACK ) )
			{
				// A new attack clip starts only when no attack clip is current and READY_ATTACK is
				// set, and the flag is then consumed; once an attack clip has finished, running
				// resumes.
				if( !isAttackAnimation )
				{
					if( HasFlag( eFlAG.READY_ATTACK ) )
					{
						PlayAnimationRunAttack();
						RemoveFlag( eFlAG.READY_ATTACK );
					}
					else
						PlayAnimation( ANIMATION_RUN, false, QueueMode.PlayNow );
				}
				else if( !animation.isPlaying )
					PlayAnimation( ANIMATION_RUN, false, QueueMode.PlayNow );
			}
			else
				PlayAnimation( ANIMATION_RUN, false, QueueMode.PlayNow );
		}
		else
		{
			if( HasFlag( eFlAG.CHARGE_BUST ) )
				PlayAnimationChargeBust();
			else if( HasFlag( eFlAG.CHARGE ) )
				PlayAnimation( ANIMATION_IDLE_CHARGE, false, QueueMode.PlayNow );
			else if( HasFlag( eFlAG.ATTACK ) )
			{
				if( !isAttackAnimation )
				{
					if( HasFlag( eFlAG.READY_ATTACK ) )
					{
						PlayAnimationIdleAttack();
						RemoveFlag( eFlAG.READY_ATTACK );
					}
					else
						PlayAnimation( ANIMATION_IDLE_01, false, QueueMode.PlayNow );
				}
				else if( !animation.isPlaying )
					PlayAnimation( ANIMATION_IDLE_01, false, QueueMode.PlayNow );
			}
			else
				PlayAnimation( ANIMATION_IDLE_01, false, QueueMode.PlayNow );
		}
	}

	protected virtual void UpdateChargeEffect()
	{
		UpdateChargeEffect( GetEffectPoint() );
	}

	protected void UpdateChargeEffect( Transform parent )
	{
		// Leaving CHARGE destroys all charge effects at once.
		if( !HasFlag( eFlAG.CHARGE ) )
		{
			if( mChargeEffect.Count > 0 )
			{
				foreach( GameObject effect in mChargeEffect )
					DestroyImmediate( effect );
				mChargeEffect.Clear();
			}
			return;
		}

		int level = chargeLevel;

		// Effects are only ever added: when chargeLevel rises above the count, all but the last
		// existing effect are hidden. For example, count 2 and level 3 hide index 0, keep index 1
		// and create index 2.
		if( mChargeEffect.Count < level )
		{
			for( int i = 0; i < mChargeEffect.Count - 1; ++i )
			{
				if( mChargeEffect[ i ] && mChargeEffect[ i ].activeInHierarchy )
					mChargeEffect[ i ].SetActive( false );
			}

			for( int i = mChargeEffect.Count; i < level; ++i )
			{
				// Levels that have no prefab are skipped.
				if( i < 0 || i >= prefabChargeEffect.Count )
					continue;

				var effect				=  GameObject.Instantiate( prefabChargeEffect[ i ] );
				effect.transform.parent= parent;
				effect.transform.localPosition = Vector3.zero;

				mChargeEffect.Add( effect );
			}
		}
	}

	public BaseBullet GetBullet( bool skill )
	{
		// The skill bullet comes first; the power bullet is used only with N_SHOT_UPGRADE and an
		// active bulletPower.
		if( skill )
			return bulletSkill.Get();
		else if( HaveSp( eSPECIAL_TYPE.N_SHOT_UPGRADE ) && bulletPower.isActive )
			return bulletPower.Get();
		else
			return bulletNormal.Get();
	}

	public override void OnReturnState()
	{
		if( !isAlive ) return;

		// A living unit goes back to State_Custom, which starts on the state machine's next
		// Update.
		fsm.SetCurrentState( TFSM<State_Custom>.GetObject(), null );
	}

	/// <summary>
	/// True only for a living target within AUTO_FOCUS_DISTANCE (200 unless overridden).
	/// </summary>
	public bool isAutoFocus { get { return null != mFocusTarget && mFocusTarget.isAlive && Vector3.Distance( mFocusTarget.position, position ) <= AUTO_FOCUS_DISTANCE; } }

	public bool AutoFocus()
	{
		// Keeps a valid target; otherwise takes the nearest living monster, or clears the target
		// when none is alive.
		if( isAutoFocus ) return true;

		// Works on a copy, so filtering and sorting leave the shared monster list unchanged.
		var closeMonsters = new List<BaseUnit>( UnitMonster.mMonsterList.ToArray() );
		closeMonsters.RemoveAll( r => !r.isAlive );

		if( closeMonsters.Count > 0 )
		{
			closeMonsters.Sort( ( a, b ) => {
				var aDist = Vector3.Distance( a.position, position );
				var bDist = Vector3.Distance( b.position, position );
				return aDist.CompareTo( bDist );
			} );

			mFocusTarget  = closeMonsters[ 0 ];
		}
		else
			mFocusTarget = null;

		return isAutoFocus;
	}

	public void AutoLookAt( float speed )
	{
		if( isAutoFocus )
			LookAt( mFocusTarget.position - pointToShot, speed );
	}

	protected void CreateUpgradeData()
	{
		mUpgrade.Clear();

		// Each row adds m_Upvalue times the character's level for that row, summed per type: rows
		// of 1.5 at levels 2 and 1 give 4.5.
		List< Data_Cha_PointUpgradeRow > upgradeList = TableExtensions.GetList( TableManager._DATA_CHA_POINTUPGRADE, dataRow.m_UniqueIndex );

		foreach( Data_Cha_PointUpgradeRow cur in upgradeList )
		{
			int realLevel	= GameManager.CHARACTER.GetUpgrade( cur.m_UniqueIndex );
			float upValue	= cur.m_Upvalue * realLevel;

			eUPGRADE_TYPE type = cur.GetUpgradeType();

			if( mUpgrade.ContainsKey( type ) )
				mUpgrade[ type ] += upValue;
			else
				mUpgrade.Add( type, upValue );
		}
	}

	public float GetUpgradeValue( eUPGRADE_TYPE type )
	{
		if( mUpgrade.ContainsKey( type ) )
			return mUpgrade[ type ];
		else
			return 0;
	}
}
