/*
 * Builds a Unity unit component whose stats come from a character data row, a level table row and
 * summed item rows. Those stats are then changed by conditions read from the attached UnitState.
 * Create must run before the stats mean anything: it installs the rows, sets every level type to
 * one value, and fills hp and shield from the derived maxima. Combat goes through GetDamageParam,
 * which rolls damage and crits from attacker and target stats, and through virtual hooks such as
 * TakeDamage and OnAttack, which do little or nothing here. BulletParam copies a shooter's damage,
 * and BulletInfo pools bullet instances from one prefab. Awake indexes child transforms by name
 * for shot, effect and damage points, and material color helpers drive hit flashes and tinted sub
 * colors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries what a fired projectile needs: start point, direction, charge, owner, and a damage value
/// copied from the owner when it is built.
/// </summary>
[System.Serializable]
public class BulletParam
{
	public Vector3 startpos;

	// 데미지
	public int defaultDamage { get; protected set; }

	// 방향
	public Vector3 direction;

	// 충전량
	public int charge { get; set; }

	//------------------------------------------

	// 몬스터 불렛인지
	public bool isMonster { get; protected set; }

	// 스킬 불렛인지
	public bool isSkill { get; protected set; }

	//------------------------------------------

	// 발사자
	public BaseUnit owner;

	/// <summary>
	/// Private, so every instance goes through the owner constructor below.
	/// </summary>
	private BulletParam() { }

	public BulletParam(BaseUnit o, bool skill)
	{
		owner = o;
		isSkill = skill;

		// With a null owner, defaultDamage stays 0 and isMonster stays false. Otherwise the damage
		// is read once here, so buffs or level-ups that happen after the shot don't change it.
		if (null != o)
		{
			defaultDamage = isSkill ? o.SkillDamage : o.AttackDamage;
			isMonster = o.isMonster;
		}
	}
}

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UnitState))]
[RequireComponent(typeof(NavMeshAgent))]
public class BaseUnit : MonoBehaviour
{
	/// <summary>
	/// Pools instances of a single prefab. The list only grows, and entries whose isActive is false
	/// are handed out again.
	/// </summary>
	[System.Serializable]

	// 총알 정보.
	public class BulletInfo
	{
		public GameObject prefab;

		protected List<BaseBullet> queue = new List<BaseBullet>();

		public bool isActive { get { return prefab != null; } }

		/// <summary>
		/// Returns null when no prefab is set. Otherwise it returns the first inactive pooled
		/// bullet, or instantiates and records a new one. The returned bullet is not marked active
		/// here, so until its isActive reads true, another Get can return the same instance.
		/// </summary>
		public BaseBullet Get()
		{
			if (null == prefab)
			{
				return null;
			}

			BaseBullet bullet = queue.Find(a => !a.isActive);
			if (null == bullet)
			{
				bullet = GameObject.Instantiate(prefab).GetComponent<BaseBullet>();
				queue.Add(bullet);
			}

			return bullet;
		}

		/// <summary>
		/// Iterates a copy of the list, calls Desroy on each bullet, then empties the pool so the
		/// next Get instantiates afresh.
		/// </summary>
		public void Clear()
		{
			foreach (BaseBullet b in queue.ToArray())
			{
				b.Desroy();
			}

			queue.Clear();
		}
	}

	/// <summary>
	/// All three fields are value types, so the MemberwiseClone copy shares nothing with the
	/// original.
	/// </summary>
	public class DamageParam : System.ICloneable
	{
		public int damage;

		public bool isCritical;

		public bool isTrueDamage;

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// Input to Create; level becomes the starting level of every eLEVEL_TYPE.
	/// </summary>
	public class BaseUnitParam
	{
		public Data_ChaRow chaRow;

		public Data_Cha_baseLevelRow levelRow;

		public int level;
	}

	// 충전 레벨
	private const float CHARGE_LEVEL_1 = 0.2f;
	private const float CHARGE_LEVEL_2 = 0.5f;
	private const float CHARGE_LEVEL_3 = 1f;

	// 캐릭터 기초 데이터
	private Data_ChaRow mDataRow = new Data_ChaRow();

	// 캐릭터 레벨업 수치.
	private Data_Cha_baseLevelRow mLevelDataRow = new Data_Cha_baseLevelRow();

	// 캐릭터 아이템 수치.
	private Data_Cha_ItemRow mItemRow = new Data_Cha_ItemRow();

	// 캐릭터가 가지고 있는 수치 레벨.
	private Dictionary<eLEVEL_TYPE, int> mLevelData = new Dictionary<eLEVEL_TYPE, int>();

	/// <summary>
	/// Levels of special traits, read through GetLevelSp and HaveSp, where a missing key counts as
	/// level 0. Unlike mLevelData, these add nothing to GetLevelValue.
	/// </summary>
	private Dictionary<eSPECIAL_TYPE, int> mSpLevelData = new Dictionary<eSPECIAL_TYPE, int>();

	// 아이템 들의 수치
	private Dictionary<eLEVEL_TYPE, float> mItemLevelValues = new Dictionary<eLEVEL_TYPE, float>();

	// 아이템 레벨링 합.
	private Dictionary<eLEVEL_TYPE, int> mItemRankValues = new Dictionary<eLEVEL_TYPE, int>();


	// 잡다한 트랜스폼.
	public Dictionary<string, Transform> _TRS = new Dictionary<string, Transform>();

	// 색상정보.
	private List<Color> mColorList = new List<Color>();

	/*
	 * Animation Name
	 */
	public virtual string ANIMATION_IDLE_01 { get; set; }			// 평소 1번째 애니메이션.
	public virtual string ANIMATION_IDLE_02 { get; set; }			// 평소 2번째 애니메이션.
	public virtual string ANIMATION_IDLE_ATTACK { get; set; }		// 공격 시작 할 때 애니메이션.

	public virtual string ANIMATION_IDLE_CHARGE { get; set; }		// 차징 할 때 애니메이션.

	public virtual string ANIMATION_DEATH { get; set; }				// 죽을 때 애니메이션.

	public virtual string ANIMATION_RUN { get; set; }				// 달리기.
	public virtual string ANIMATION_RUN_ATTACK { get; set; }		// 달리면서 공격.

	public virtual string ANIMATION_RUN_ATTACK_01 { get; set; }
	public virtual string ANIMATION_RUN_ATTACK_02 { get; set; }

	public virtual string ANIMATION_RUN_CHARGE { get; set; }		// 달리면서 차징.
					/*
					 * Animation Name END
					 */
	public string playAnimationName { get; protected set; }

	/*
	 * Componant
	 */
	protected BoxCollider mCollider;

	/// <summary>
	/// The component is looked up once and then cached. If it is absent, the lookup repeats on
	/// every access and yields null; the getters below follow the same pattern.
	/// </summary>
	public new BoxCollider collider
	{
		get
		{
			if (null == mCollider)
			{
				mCollider = this.GetComponent<BoxCollider>();
			}

			return mCollider;
		}
	}

	protected Animation mAnimation;

	public new Animation animation
	{
		get
		{
			if (null == mAnimation)
			{
				mAnimation = this.GetComponent<Animation>();
			}

			return mAnimation;
		}
	}

	protected NavMeshAgent mAgent;

	public NavMeshAgent agent
	{
		get
		{
			if (null == mAgent)
			{
				mAgent = this.GetComponent<NavMeshAgent>();
			}

			return mAgent;
		}
	}

	protected UnitState mFSM;

	public UnitState fsm
	{
		get
		{
			if (null == mFSM)
			{
				mFSM = this.GetComponent<UnitState>();
			}

			return mFSM;
		}
	}

	protected GameObject mGameObject;

	public new GameObject cachedGameObject
	{
		get
		{
			if (null == mGameObject)
			{
				mGameObject = this.gameObject;
			}

			return mGameObject;
		}
	}

	protected Transform mTransform;

	public new Transform cachedTransform
	{
		get
		{
			if (null == mTransform)
			{
				mTransform = this.transform;
			}

			return mTransform;
		}
	}

	/// <summary>
	/// Reads and writes the world position through the cached transform.
	/// </summary>
	public Vector3 position { get { return cachedTransform.position; } set { cachedTransform.position = value; } }

	public Vector3 forward { get { return cachedTransform.forward; } }

	public SkinnedMeshRenderer meshRenderer;

	public GameObject prefabSpawnEffect;		// 등장 이펙트.

	public GameObject prefabDeathEffect;		// 사망 이펙트.

	/*
	 * Componant END
	 */

	/*
	 * 스테이터스
	 */
	public BaseUnit targetUnit { get; set; }				// 타겟이 된 유닛.

	public int hp { get; set; }									// 현재 체력.
	/// <summary>
	/// The shot count is the level of the N_SHOT_COUNT special trait, so it is 0 until LevelUpSp
	/// raises it.
	/// </summary>
	public int shotLevel
	{
		get
		{
			return GetLevelSp(eSPECIAL_TYPE.N_SHOT_COUNT);
		}
	}

	public bool isAlive { get { return hp > 0; } }

	public virtual bool immuneStun { get { return false; } }	// 구속 면역
	public virtual bool immuneKnockback { get { return false; } }	// 넉백 면역

	public virtual bool dodge { get { return false; } }

	public virtual float specialPointValue { get { return 0f; } }

	/// <summary>
	/// Base, item and level values are summed and then rounded up. For example, 100 + 20 + 7.5
	/// gives 128. The stat getters below use the same pattern.
	/// </summary>
	public virtual int maxHP
	{
		get
		{
			return Mathf.CeilToInt(dataRow.m_HP + itemRow.m_HP + GetLevelValue(eLEVEL_TYPE.MAX_HP));
		}
	}

	public virtual int HpRegen
	{
		get
		{
			return Mathf.CeilToInt(dataRow.m_HP_Regen + itemRow.m_HP_Regen + GetLevelValue(eLEVEL_TYPE.HP_REGEN));
		}
	}

	public virtual int AttackDamageForValue
	{
		get
		{
			return Mathf.CeilToInt(dataRow.m_ATK + itemRow.m_ATK + GetLevelValue(eLEVEL_TYPE.ATTACK));
		}
	}

	/// <summary>
	/// The condition multiplies after rounding, and the result is rounded up again. An
	/// ATK_DMG_UP_50 unit with 11 attack gets ceil(16.5) = 17.
	/// </summary>
	public virtual int AttackDamage
	{
		get
		{
			float value = AttackDamageForValue;
			
			if (fsm.HaveCondition(eCONDITION.ATK_DMG_UP_50))
			{
				value *= 1.5f;
			}

			return Mathf.CeilToInt(value);
		}
	}

	/// <summary>
	/// Uses the conditioned AttackDamage, so attack buffs also raise skill damage.
	/// </summary>
	public virtual int SkillDamage { get { return Mathf.CeilToInt(AttackDamage * dataRow.m_Skill_Coe); } }	// 회란 스킬 데미지.

	public virtual int criChance { get { return criChanceForValue; } }

	public virtual int criChanceForValue { get { return Mathf.CeilToInt(dataRow.m_Cri_Prob + itemRow.m_Cri_Prob + GetLevelValue(eLEVEL_TYPE.CRI_CHANCE)); } }

	public virtual int criDamage { get { return Mathf.CeilToInt(dataRow.m_Cri_DMG + itemRow.m_Cri_DMG + GetLevelValue(eLEVEL_TYPE.CRI_DAMAGE)); } }

	public virtual int defence { get { return Mathf.CeilToInt(dataRow.m_DEF + itemRow.m_DEF + GetLevelValue(eLEVEL_TYPE.DEFENCE)); } }		// 방어력

	public virtual int maxShield { get { return Mathf.CeilToInt(dataRow.m_Shield + itemRow.m_Shield + GetLevelValue(eLEVEL_TYPE.SHIELD)); } }		// 방어막
	public virtual float shield { get; set; }									// 현재 방어막

	public virtual int exp { get { return Mathf.CeilToInt(dataRow.m_Exp + GetLevelValue(eLEVEL_TYPE.EXP)); } }
	public float moveSpeedForValue { get { return dataRow.m_MoveSPD + itemRow.m_MoveSPD + GetLevelValue(eLEVEL_TYPE.MOVE_SPEED); } }				// 이속. 수치만.
	/// <summary>
	/// SLOW_80 takes precedence over SLOW_50; they never stack. The speed buff applies on top of
	/// either, and web comes last. For example, 10 with SLOW_50 and MOVE_SPD_UP_50 gives 7.5; if
	/// webbed, an immuneStun unit drops to 3.75 and any other unit stops.
	/// </summary>
	public virtual float moveSpeed
	{
		get
		{
			float v = moveSpeedForValue;

			if(fsm.HaveCondition(eCONDITION.SLOW_80))
			{
				v *= 0.2f;
			}
			else if(fsm.HaveCondition(eCONDITION.SLOW_50))
			{
				v *= 0.5f;
			}
			if (fsm.HaveCondition(eCONDITION.MOVE_SPD_UP_50))
			{
				v *= 1.5f;
			}

			if (fsm.isWeb)
			{
				if (immuneStun)
				{
					v *= 0.5f;
				}
				else
				{
					v = 0f;
				}
			}

			return v;
		}
	}


    public virtual int score { get { return dataRow.m_Point; } }				// 처치 점수

	public float attackSpeedForValue
	{
		get
		{
			// A base attack speed of 0 yields 1, ignoring item and level bonuses.
			if (0f == dataRow.m_AttackSPD)
			{
				return 1f;
			}
			return dataRow.m_AttackSPD + itemRow.m_AttackSPD + GetLevelValue(eLEVEL_TYPE.ATTACK_SPEED);
		}
	}			// 공속 수치만.
	public virtual float attackSpeed
	{
		get
		{
			float v = attackSpeedForValue;

			if (fsm.HaveCondition(eCONDITION.ATK_SPD_UP_50))
			{
				v *= 1.5f;
			}

			return v;
		}
	}			// 공속.

	/// <summary>
	/// Delay in seconds per attack. A base speed of 2 with ATK_SPD_UP_50 becomes 3, giving about
	/// 0.33. A zero base speed gives a fixed 1.
	/// </summary>
	public virtual float attackDelay { get { return 0f == dataRow.m_AttackSPD ? 1f : 1f / attackSpeed; } }			// 공격 딜레이.
	public float attackElapsed { get; set; }

	public virtual float chargeMax { get { return dataRow.m_ChargeTime; } }

	public virtual float rotateSpeed { get { return dataRow.m_RotateSPD; } }				// 회전 값.

	public virtual bool canTarget { get { return true; } }

	// 차지 레벨
	public int chargeLevel
	{
		// Elapsed time is taken as a fraction of chargeMax, capped at 1, and compared against 20%,
		// 50% and 100%. With chargeMax 2 and 1.2 seconds charged, the fraction is 0.6, which gives
		// level 2. A zero chargeMax always gives level 0.
		get
		{
			if (0f == chargeMax)
			{
				return 0;
			}

			float v = Mathf.Min(1f, chargeElapsed / chargeMax);
			if (v >= CHARGE_LEVEL_3)
			{
				return 3;
			}
			else if (v >= CHARGE_LEVEL_2)
			{
				return 2;
			}
			else if (v >= CHARGE_LEVEL_1)
			{
				return 1;
			}

			return 0;
		}
	}

	// 현재 진행 된 차지 레벨.
	public float chargeProgress
	{
		// Reports progress inside the current level's band, not across the whole charge. With
		// chargeMax 2 and 1.2 elapsed, the level is 2 and the band is 1.0 to 2.0, so the result is
		// 0.2. At level 3 it is 1.
		get
		{
			float s = 0f;
			float e = 1f;
			if (0 == chargeLevel)
			{
				s = 0f;
				e = chargeMax * CHARGE_LEVEL_1;
			}
			else if(1 == chargeLevel)
			{
				s = chargeMax * CHARGE_LEVEL_1;
				e = chargeMax * CHARGE_LEVEL_2;
			}
			else if( 2 == chargeLevel )
			{
				s = chargeMax * CHARGE_LEVEL_2;
				e = chargeMax * CHARGE_LEVEL_3;
			}
			else
			{
				return 1f;
			}

			// [s~e]
			return (chargeElapsed - s) / (e - s);
		}
	}

	public float chargeElapsed { get; protected set; }

	public float chargeBust { get; protected set; }
	public virtual float chargeBustMax { get; protected set; }

	/*
	 * 	스테이터스 끝
	 */

	//------------------------------
	//------------------------------

	public virtual Vector3 pointToShot
	{
		get
		{
			// Falls back to Vector3.zero, the world origin, when the child named p_shot01 was not
			// indexed.
			return GetPositionByName("p_shot01");
		}
	}

	public virtual Vector3 pointToEffect
	{
		get
		{
			return GetPositionByName("ef_point01");
		}
	}

	/*
	 * 정보
	 */
	public eUNIT_TYPE unitType { get { return (eUNIT_TYPE)dataRow.m_Type; } }

	/// <summary>
	/// Both flags read mDataRow directly, so they change only through Create.
	/// </summary>
	public bool isMonster { get { return !mDataRow.IsPlayerble(); } }
	public bool isPlayer { get { return mDataRow.IsPlayerble(); } }

	public string faceUIName { get { return dataRow.m_Face; } }

	// 캐릭터 데이터.
	public Data_ChaRow dataRow { get { return mDataRow; } }
	// 레벨 업 데이터.
	public Data_Cha_baseLevelRow levelRow { get { return mLevelDataRow; } }
	// 아이템 부착 데이터
	public Data_Cha_ItemRow itemRow { get { return mItemRow; } }
	/*
	 * 정보 끝
	 */
	//------------------------------
	//------------------------------
	//------------------------------

	#region Unity Function

	// Use this for initialization
	protected virtual void Start()
    {
		
	}

	// Awake is called when the script instance is being loaded.
	protected virtual void Awake()
	{
		// Children are indexed before Start, so the named-point lookups work from then on.
		FindChildTransformAll();
	}

	// Update is called once per frame
	protected virtual void Update()
	{

	}

	#endregion

	//------------------------------
	#region 캐릭터에게 들어오는 액션
	/// <summary>
	/// 캐릭터에게 들어오는 액션
	/// </summary>

	// 이동 연출 시작.
	public virtual void OnMoveStart() { }
	// 이동.
	public virtual void OnMove(Vector3 dir) { }
	public virtual void OnMove(Transform target) { }
	// 이동이 끝이 나게 되면.
	public virtual void OnMoveEnd() { }

	public virtual void OnShot() { }

	// 공격 연출의 시작.
	public virtual void OnAttackStart() { }
	public virtual void OnAttack(Vector3 dir) { }
	public virtual void OnAttackEnd(Vector3 dir) { }

	// 차지 연출의 시작.
	public virtual void OnChargeStart() { }
	public virtual void OnCharge(Vector3 dir) { }
	public virtual void OnChargeEnd(Vector3 dir) { }

	// 기본상태로 복귀.
	public virtual void OnReturnState() { }

	// 죽을때
	public virtual void OnActionDead() { }

	// 부활할때
	public virtual void OnRevival() { }

	// 근접 공격 애니메이션 할 때.
	public virtual void OnAnimationAttack() { }
	// 죽을 때 애니메이션.
	public virtual void OnAnimationDeath() { }
	public virtual void OnAnimationDisappear() { }

	#endregion
	//------------------------------
	#region

	// 캐릭터로부터 발사될 프로젝틸 데이터.
	// 중립 캐릭터에서는 사용 X
	public virtual BulletParam GetBulletParam()
	{
		// The base unit fires nothing; callers get null unless an override supplies data.
		return null;
	}
	#endregion

	//-------------------------------------------

	#region 레벨 시스템.
	public void SetLevelAll(int lv)
	{
		// Sets every enum value, not only the keys already present, and leaves characterLevel
		// untouched.
		foreach (eLEVEL_TYPE type in System.Enum.GetValues(typeof(eLEVEL_TYPE)))
		{
			SetLevel(type, lv);
		}
	}

	public int characterLevel { get; set; }

	/// <summary>
	/// A missing type starts at 0. Each call raises both that type's level and characterLevel by
	/// one, then runs the OnLevelUp hook.
	/// </summary>
	public void LevelUp(eLEVEL_TYPE type)
	{
		if (false == mLevelData.ContainsKey(type))
		{
			mLevelData.Add(type, 0);
		}

		characterLevel += 1;
		mLevelData[type] += 1;

		OnLevelUp(type);
	}

	protected virtual void OnLevelUp(eLEVEL_TYPE type)
	{
	}

	/// <summary>
	/// Shares the characterLevel counter with LevelUp, so it counts levels of both kinds.
	/// </summary>
	public void LevelUpSp(eSPECIAL_TYPE type)
	{
		if (false == mSpLevelData.ContainsKey(type))
		{
			mSpLevelData.Add(type, 0);
		}

		characterLevel += 1;
		mSpLevelData[type] += 1;

		OnLevelUpSp(type);
	}

	protected virtual void OnLevelUpSp(eSPECIAL_TYPE type)
	{

	}

	/// <summary>
	/// Overwrites the level outright. Unlike LevelUp, it does not touch characterLevel or call a
	/// hook.
	/// </summary>
	public void SetLevel(eLEVEL_TYPE type, int lv)
	{
		if (false == mLevelData.ContainsKey(type))
		{
			mLevelData.Add(type, lv);
		}
		else
		{
			mLevelData[type] = lv;
		}
	}

	public int GetLevel(eLEVEL_TYPE type)
	{
		if (false == mLevelData.ContainsKey(type))
		{
			return 0;
		}

		return mLevelData[type];
	}

	public int GetLevelSp(eSPECIAL_TYPE type)
	{
		if (false == mSpLevelData.ContainsKey(type))
		{
			return 0;
		}

		return mSpLevelData[type];
	}

	public bool HaveSp(eSPECIAL_TYPE type)
	{
		return GetLevelSp(type) > 0;
	}

	/// <summary>
	/// For example, a level table value of 2 plus 0.5 from items at level 4 gives 10. At level 0,
	/// item fixed values add nothing through this path.
	/// </summary>
	public float GetLevelValue(eLEVEL_TYPE type, int level)
	{
		// 기초 능력치에 아이템 능력치를 붙여 레벨을 곱한다.
		return ((levelRow.GetValue(type) + GetItemLevelValue(type)) * level);
	}

	public float GetLevelValue(eLEVEL_TYPE type)
	{
		return GetLevelValue(type, GetLevel(type));
	}

	// 레벨 계급.
	public float GetLevelRank(eLEVEL_TYPE type)
	{
		// Ranks of 1 and 2 from two items of the same type give 4.
		return GetItemLevelRank(type) + 1;	// 기본 계급 스타는 1.
	}

	// 아이템 레벨링 가져오기.
	protected float GetItemLevelValue(eLEVEL_TYPE type)
	{
		if (mItemLevelValues.ContainsKey(type))
		{
			return mItemLevelValues[type];
		}
		return 0f;
	}

	// 아이템 레벨링 등급 가져오기.
	protected float GetItemLevelRank(eLEVEL_TYPE type)
	{
		if (mItemRankValues.ContainsKey(type))
		{
			return mItemRankValues[type];
		}
		return 0f;
	}

	/// <summary>
	/// Replaces the summed item row and both per-type item sums, so every stat drops back to base
	/// plus level values.
	/// </summary>
	public void ClearItemTable()
	{
		mItemRow = new Data_Cha_ItemRow();
		mItemLevelValues.Clear();
		mItemRankValues.Clear();
	}

	/// <summary>
	/// Items without a row are ignored. Fixed value and rank are added under the row's level type,
	/// and the row is also summed into mItemRow, so one item affects both the flat stats and the
	/// per-level multiplier.
	/// </summary>
	public void AddItemTable(DataItem item)
	{
		Data_Cha_ItemRow row = item.mRow;
		if (null == row)
		{
			return;
		}

		eLEVEL_TYPE levelType = row.LevelType();

		if (mItemLevelValues.ContainsKey(levelType))
		{
			mItemLevelValues[levelType] += row.m_FixedValue;
		}
		else
		{
			mItemLevelValues.Add(levelType, row.m_FixedValue);
		}

		if (mItemRankValues.ContainsKey(levelType))
		{
			mItemRankValues[levelType] += row.m_Rank;
		}
		else
		{
			mItemRankValues.Add(levelType, row.m_Rank);
		}


		// 보너스 포함해서 기초 데이터를 생성함.
		mItemRow.Sum(row, item.mBonus);
	}

	#endregion

	//-----------------------------

	#region 캐릭터 행동 인터페이스
	//--------------------------------------------------------
	//--------------------------------------------------------
	/*
	 * 캐릭터 행동 인터페이스
	 */
	// HP가 감소하며 연출이 추가됨.
	public virtual void TakeDamage(DamageParam p)
	{
		// Dead units ignore the hit. This version changes neither hp nor shield; it only restarts
		// the white flash, stopping a running one first so that two flashes don't overlap.
		if(false == isAlive)
		{
			return;
		}

		if (null != mDamagedColor)
		{
			base.StopCoroutine(mDamagedColor);
		}
		mDamagedColor = coDamagedColor();
		base.StartCoroutine(mDamagedColor);
	}

	public virtual void TakeHeal(int value)
	{
		if(false == isAlive)
		{
			return;
		}

		// Heals are capped at maxHP, and dead units cannot be healed.
		hp = System.Math.Min(maxHP, hp + value);
	}

	public virtual void RecoveryShield(int value)
	{
		if(false == isAlive)
		{
			return;
		}

		// The int and float mix resolves to the float overload of Math.Min, capped at maxShield.
		shield = System.Math.Min(maxShield, shield + value);
	}

	public virtual void TakeKnockback(Vector3 dir, float dis, float power)
	{
		if (false == isAlive)
		{
			return;
		}

		// Knockback is handed to the state machine, and only for living units.
		fsm.OnKnockback(dir, dis, power);
	}

	/// <summary>
	/// The target is read for defence unless isTrue, and for its hp only when SHOT_ENEMY_CRI is
	/// held.
	/// </summary>
	public virtual DamageParam GetDamageParam(BaseUnit target, bool isSkill, bool isTrue = false)
	{
		DamageParam param = new DamageParam();
		// Random.Range(0, 100) compared with criChance makes criChance roughly a percentage.
		param.isCritical = Random.Range(0f, 100f) < criChance;
		param.isTrueDamage = isTrue;

		if(HaveSp(eSPECIAL_TYPE.SHOT_ENEMY_CRI) && target.hp == target.maxHP)
		{
			param.isCritical = true;
		}
		else if(HaveSp(eSPECIAL_TYPE.SHOT_MINE_CRI) && hp == maxHP)
		{
			param.isCritical = true;
		}

		int baseDamage = isSkill ? SkillDamage : AttackDamage;
		// The base damage rolls between 80% and 120%. Defence then subtracts, with a floor of 1,
		// and a crit scales by criDamage percent. For example, a roll of 110 against defence 30
		// gives 80, and a crit with criDamage 150 gives 120.
		baseDamage = Mathf.CeilToInt(Random.Range(baseDamage * 0.8f, baseDamage * 1.2f));
		if (false == isTrue)
		{
			baseDamage = Mathf.Max(1, baseDamage - target.defence);
		}

		if (param.isCritical)
		{
			param.damage = Mathf.CeilToInt(criDamage * baseDamage * 0.01f);
		}
		else
		{
			param.damage = baseDamage;
		}


		return param;
	}

	/// <summary>
	/// Installs the rows, clears the per-type item sums, and sets every level. hp and shield are
	/// filled afterwards, because maxHP and maxShield read those values. mItemRow is not replaced
	/// here and still feeds the stats.
	/// </summary>
	public void Create(BaseUnitParam p)
	{
        mDataRow = p.chaRow;
		mLevelDataRow = p.levelRow;

		// 아이템 제거.
		mItemLevelValues.Clear();
		mItemRankValues.Clear();

		characterLevel = 1;
		SetLevelAll(p.level);

		hp = maxHP;
		shield = maxShield;

		OnCreate();
	}

	protected virtual void OnCreate() { }

	#endregion

	//--------------------------------------------------------
	#region 방향
	//--------------------------------------------------------
	/*
	 * 방향.
	 */
	public bool LookAt(Vector3 look)
	{
		return LookAt(look, rotateSpeed);
	}

	/// <summary>
	/// The vertical part is dropped before comparing. Returns false when already facing the target
	/// or when the direction is zero; otherwise it turns by at most speed degrees per second this
	/// frame and returns true.
	/// </summary>
	public bool LookAt(Vector3 look, float speed)
	{
		look.y = 0f;
		float angle = ContAngle(forward, look.normalized);
		if (0f == angle || Vector3.zero == look)
		{
			return false;
		}

		//---------------------

		Quaternion to = Quaternion.LookRotation(new Vector3(look.x, 0f, look.z));
		cachedTransform.rotation = Quaternion.RotateTowards(cachedTransform.rotation, to, speed * Time.deltaTime);

		return true;
	}

	/// <summary>
	/// Turns the unsigned 0 to 180 angle into 0 to 360, so a target 90 degrees to the left reads
	/// 270. Values just under 360 wrap to near 0.
	/// </summary>
	public float ContAngle(Vector3 fwd, Vector3 targetDir)
	{
		float angle = Vector3.Angle(fwd, targetDir);

		if (AngleDir(fwd, targetDir, Vector3.up) == -1)
		{
			angle = 360.0f - angle;
			if (angle > 359.9999f) angle -= 360.0f;
			return angle;
		}
		return angle;
	}

	/// <summary>
	/// Returns 1 when the target is to the right of fwd around up, -1 when it is to the left, and 0
	/// when the two are parallel.
	/// </summary>
	public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);

		if (dir > 0.0)
		{
			return 1;
		}
		else if (dir < 0.0)
		{
			return -1;
		}
		return 0;
	}
	#endregion

	//--------------------------------------------------------
	#region 애니메이션
	//--------------------------------------------------------
	/*
	 * 애니메이션 연출
	 */
	public void PlayAnimation(string key, bool force = false, QueueMode mode = QueueMode.PlayNow)
	{
		// Replaying the current clip is skipped unless force is set. A missing clip is logged and
		// leaves playAnimationName unchanged.
		if (playAnimationName == key && false == force)
		{
			return;
		}

		AnimationClip clip = animation.GetClip(key);
		if (null == clip)
		{
			Debug.Log("clip not found (" + this.name + "-" + key + ")");
			return;
		}

		playAnimationName = key;

		animation.Play(key);
	}

	// 애니메이션 스피드 조절.
	public void SetAnimationSpeed(string name, float speed)
	{
		// Unity's bool conversion makes this false when the Animation component is missing or
		// destroyed.
		if (false == animation)
		{
			return;
		}

		AnimationClip clip = animation.GetClip(name);
		if (null == clip)
		{
			return;
		}

		animation[name].speed = speed;
	}

	// 전체 스피드 조절.
	public void SetAnimationSpeedForSec(string name, float sec)
	{
		if (false == animation)
		{
			return;
		}

		AnimationClip clip = animation.GetClip(name);
		if (null == clip)
		{
			return;
		}

		// The speed works out to about the clip length divided by sec. A 1.5-second clip at 30 fps
		// is 45 frames, so fitting it into 0.5 seconds gives speed 3.
		int frame = (int)(clip.length * clip.frameRate);
		animation[name].speed = frame / clip.frameRate / sec;
	}
	#endregion

	//--------------------------------------------------------
	#region 잡다한 기능.
	//--------------------------------------------------------
	public Transform GetTransformByName(string key)
	{
		if (_TRS.ContainsKey(key))
		{
			return _TRS[key];
		}

		return null;
	}

	/// <summary>
	/// Returns Vector3.zero for unknown names, so callers cannot tell a missing point from a point
	/// at the origin.
	/// </summary>
	public Vector3 GetPositionByName(string key)
	{
		if (_TRS.ContainsKey(key))
		{
			return _TRS[key].position;
		}

		return Vector3.zero;
	}

	public bool HaveTransformName(string key)
	{
		return _TRS.ContainsKey(key);
	}

	/// <summary>
	/// Includes this object's own transform. When names repeat, the first one found keeps the key
	/// and later ones are skipped.
	/// </summary>
	protected void FindChildTransformAll()
	{
		Transform[] childs = this.transform.GetComponentsInChildren<Transform>();
		for (int n = 0; n < childs.Length; ++n)
		{
			if (_TRS.ContainsKey(childs[n].name))
			{
				continue;
			}

			_TRS.Add(childs[n].name, childs[n]);
		}
	}

	public virtual Transform GetShotPoint()
	{
		return GetTransformByName("p_shot01");
	}

	public virtual Transform GetEffectPoint()
	{
		return GetTransformByName("ef_point01");
	}

	public virtual Transform GetDamagePoint()
	{
		return GetTransformByName("damage_point");
	}
	#endregion

	//--------------------------------------------------------
	#region 이펙트
	//--------------------------------------------------------
	private IEnumerator mDamagedColor = null;
	/// <summary>
	/// Flashes white for 0.075 seconds, then restores mBaseColor.
	/// </summary>
	private IEnumerator coDamagedColor()
	{
		SetColor(Color.white);
		yield return new WaitForSeconds(0.075f);
		SetColor(mBaseColor);
	}

	protected virtual Color mBaseColor { get { return Color.black; } }

	public void SetColor(Color cr)
	{
		if (null != meshRenderer)
		{
			// Accessing Renderer.material gives this renderer its own material instance.
			meshRenderer.material.SetColor("_Color", cr);
		}
	}

	/// <summary>
	/// Keeps the base color and changes only its alpha.
	/// </summary>
	public void SetAlpha(float a)
	{
		Color cr = mBaseColor;
		cr.a = a;
		SetColor(cr);
	}

	/// <summary>
	/// Colors are kept without duplicates, and the newest one is applied at once. As a result,
	/// removing a color clears it even if it was added twice.
	/// </summary>
	public void AddSubColor(Color cr)
	{
		if (false == mColorList.Contains(cr))
		{
			mColorList.Add(cr);
		}

		SetSubColor(cr);
	}

	/// <summary>
	/// After removal, the most recently added remaining color is shown, or white when none is left.
	/// </summary>
	public void RemoveSubColor(Color cr)
	{
		mColorList.Remove(cr);

		if (mColorList.Count > 0)
		{
			SetSubColor(mColorList[mColorList.Count - 1]);
		}
		else
		{
			SetSubColor(Color.white);
		}
	}

	protected void SetSubColor(Color cr)
	{
		if (null != meshRenderer)
		{
			meshRenderer.material.SetColor("_SubColor", cr);
		}
	}

	public void SetSubColor(Color cr, float time)
	{
		// Tints for time seconds and then removes the tint through the same list, so overlapping
		// timed tints fall back to whichever is still listed.
		base.StartCoroutine(coSubColor(cr, time));
	}

	private IEnumerator coSubColor(Color cr, float time)
	{
		AddSubColor(cr);

		yield return new WaitForSeconds(time);

		RemoveSubColor(cr);
	}

	#endregion

	/// <summary>
	/// Every BaseUnit reports true unless a subclass overrides this.
	/// </summary>
	public virtual bool isCollision { get { return true; } }
}
