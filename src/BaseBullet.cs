/*
 * Pooled projectile that moves along its forward axis, decides what it touched, and applies hit
 * sound, knockback and damage to opposing units. Shot resets the object for reuse and starts a
 * lifetime timer, and Update moves it each frame. Trigger events run CheckObject and then
 * CheckTarget, which leads to OnHit, OnTakeKnockback and OnTakeDamage. damagedList is shared by
 * these steps and by subclasses to track pierced units. Hide(true) ends a shot by deactivating the
 * object, or by destroying it once Desroy has been called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class BaseBullet : MonoBehaviour
{
    public bool isActive { get { return gameObject.activeInHierarchy; } }

    [SerializeField, HideInInspector]
    public BulletParam mData;
    protected Transform mTransform;
    public Transform cachedTransform
    {
        get
        {
            if (null == mTransform)
            {
                mTransform = transform;
            }
            return mTransform;
        }
    }

    public float speed;                     // 계속 포워드로 움직이는 값

    public float lifeTime;                  // 생존시간.

    public GameObject prefabHitEffect;      // 타격이펙트.

    [HideInInspector]
    public Transform trEffectPoint;         // 이펙트 표시 포인트.
    [HideInInspector]
    public Transform trShadow;              // 그림자.

    /// <summary>
    /// Number of units the bullet passes through before it vanishes on the next one. With 2, the
    /// first and second units go into damagedList and the third hides the bullet (see OnHit).
    /// </summary>
    public int penetrate;                   // n회 이상 충돌 시 사라짐.
    public float knockback;                 // 넉백수치.

    public bool clearParticle = true;       // 총알이 재활용 되면 파티클을 초기화 해야 하나. 

    /// <summary>
    /// Units already hit during the current shot, which CheckTarget skips. Shot clears it, some
    /// subclasses also clear it on a timer, and some insert the owner as a bounce marker.
    /// </summary>
    protected List<BaseUnit> damagedList = new List<BaseUnit>();   // 예외처리 리스트.

    private ParticleSystem[] mParticleSystems;

    private bool isDestroy;

    public bool isAttack;                  // 공격기 파티클 출력 후 삭제
    /// <summary>
    /// Child transforms keyed by name, built once in Awake and read by GetTransformByName and
    /// GetPositionByName.
    /// </summary>
    public Dictionary<string, Transform> _TRS = new Dictionary<string, Transform>();

    public virtual void Awake()
    {
        // The map must be filled before the shadow and the effect point are looked up in it.
        FindChildTransformAll();

        trShadow = GetTransformByName("shadow");
        trEffectPoint = GetTransformByName("ef_point");

        // Particle systems are cached only if clearParticle is set at Awake time, so turning it on
        // later leaves Shot nothing to reset.
        if (clearParticle)
        {
            mParticleSystems = this.GetComponentsInChildren<ParticleSystem>();
        }
    }

    public virtual void Shot(BulletParam data)
    {
        gameObject.SetActive(true);
        mData = data;
        cachedTransform.position = mData.startpos;
        // Facing the point one direction vector ahead makes forward equal to the shot direction,
        // which UpdateMove then follows.
        cachedTransform.LookAt(mData.direction + cachedTransform.position);

        damagedList.Clear();

        if (null != trShadow)
        {
            Vector3 v = cachedTransform.position;
            v.y = 0.1f;
            trShadow.transform.position = v;
        }

        // Restarts the cached particles from time zero so a reused bullet does not show its
        // previous trail.
        if (mParticleSystems != null && clearParticle)
        {
            foreach (ParticleSystem ps in mParticleSystems)
            {
                ps.time = 0;
                ps.Clear();
                ps.Play();
            }
        }

        // Cancels any lifetime timer left from an earlier shot of this pooled object before
        // starting a fresh one.
        StopAllCoroutines();
        StartCoroutine(coWaitForHide());
    }

    protected virtual void Update()
    {
        if (!isActive)
        {
            return;
        }

        UpdateMove();
    }

    public virtual void UpdateMove()
    {
        // Advances speed units per second; at speed 20 and 60 frames per second that is about 0.33
        // per frame.
        cachedTransform.position += Time.deltaTime * cachedTransform.forward * speed;

        if (cachedTransform.position.y <= 0)
        {
            Hide(true);
        }
    }

    protected virtual IEnumerator coWaitForHide()
    {
        // The single fixed step before the delay makes the total lifetime slightly longer than
        // lifeTime.
        yield return new WaitForFixedUpdate();
        yield return new WaitForSeconds(lifeTime);
        Hide(true);
    }

    public virtual void Hide(bool tf)
    {
        if (tf)
        {
            // After Desroy has been called, the next Hide(true) destroys the object instead of
            // returning it to the pool.
            if (isDestroy)
            {
                Destroy(gameObject);
                return;
            }
            // This stops the pending lifetime timer; Hide(false) only reactivates the object and
            // leaves coroutines untouched.
            StopAllCoroutines();
        }
        gameObject.SetActive(!tf);
    }

    /// <summary>
    /// An inactive bullet is destroyed at once; an active one is destroyed on its next Hide(true).
    /// </summary>
    public void Desroy()
    {
        isDestroy = true;
        if (!isActive)
        {
            Destroy(gameObject);
        }
    }

    // Physics Event.
    public virtual void OnTriggerEnter(Collider other)
    {
        // CheckTarget still runs after CheckObject has hidden the bullet, because deactivating the
        // object does not end this call.
        CheckObject(other);
        CheckTarget(other);
    }

    public virtual void OnTriggerStay(Collider other)
    {
    }

    public virtual void OnTriggerExit(Collider other)
    {
    }

    protected virtual void CheckObject(Collider other)
    {
        VoxelMesh voxelMesh = other.GetComponent<VoxelMesh>();
        if (null == voxelMesh)
        {
            return;
        }
        // Blocking voxels stop ordinary bullets and show an effect at the bullet's effect point;
        // bullets with isAttack set pass through.
        if (!voxelMesh.canBullet && !isAttack)
        {
            Hide(true);

            ShowEffect(trEffectPoint);
        }
    }

    protected virtual void CheckTarget(Collider other)
    {
        // Rejects missing units, the shooter, untargetable units, units on the shooter's side (the
        // same isMonster value as mData), dead units and units already hit this shot.
        BaseUnit owner = mData.owner;
        BaseUnit target = other.GetComponent<BaseUnit>();
        if (null == target || target == owner)
        {
            return;
        }

        if (!target.canTarget)
        {
            return;
        }

        if (mData.isMonster == target.isMonster)
        {
            return;
        }

        if (!target.isAlive)
        {
            return;
        }

        if (damagedList.Contains(target))
        {
            return;
        }

        OnHit(owner, target);
    }


    protected virtual void OnHit(BaseUnit owner, BaseUnit target)
    {
        // While pierce slots remain, the target is recorded. Once they are used up, the bullet
        // hides unless the target's dodge flag is set. In both cases the knockback and damage
        // below still apply.
        if (penetrate > damagedList.Count)
        {
            damagedList.Add(target);
        }
        else if (!target.dodge)
        {
            Hide(true);
        }

        if ((bool)owner)
        {
            GameManager.PlayFX(owner.dataRow.m_HitSound);
        }

        OnTakeKnockback(target);
        OnTakeDamage(target, owner);
    }

    public virtual void PlayHitEffect(BaseUnit target)
    {
        // Bullets with isAttack show the effect on the target, at its damage_point child when it
        // has one; other bullets show it at their own effect point.
        if (isAttack)
        {
            if(target.HaveTransformName("damage_point"))
            {
                ShowEffect(target.GetTransformByName("damage_point"));
            }
            else
            {
                ShowEffect(target.cachedTransform);
            }

        }
        else
        {
            ShowEffect(trEffectPoint);
        }
    }

    protected virtual void OnTakeKnockback(BaseUnit target)
    {
        if (knockback > 0f)
        {
            // Passes the reversed travel direction; only a positive knockback value has any
            // effect.
            target.TakeKnockback(mData.direction.normalized * -1.0f, knockback, 200f);
        }
    }

    protected virtual void OnTakeDamage(BaseUnit target, BaseUnit owner)
    {
        PlayHitEffect(target);
        // With no owner, the hit deals a new DamageParam that carries only mData.defaultDamage;
        // otherwise the owner builds the parameters for this target.
        if (null == owner)
        {
            BaseUnit.DamageParam damageParam = new BaseUnit.DamageParam();
            damageParam.damage = mData.defaultDamage;
            target.TakeDamage(damageParam);
        }
        else
        {
            target.TakeDamage(owner.GetDamageParam(target, mData.isSkill));
        }
    }

    public void ShowEffect(Transform tr)
    {
        // Does nothing when no hit effect prefab is set or the anchor transform is missing.
        if (!prefabHitEffect || !tr)
        {
            return;
        }

        EffectManager.instance.PlayEffect(prefabHitEffect, tr.position);
    }

    public Transform GetTransformByName(string key)
    {
        if (_TRS.ContainsKey(key))
            return _TRS[key];
        return null;
    }

    public Vector3 GetPositionByName(string key)
    {
        if (_TRS.ContainsKey(key))
            return _TRS[key].position;
        return Vector3.zero;
    }

    protected void FindChildTransformAll()
    {
        // The result includes this object's own transform. For duplicate names the first one found
        // is kept, and children that are inactive at Awake are left out.
        Transform[] TRs = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < TRs.Length; i++)
        {
            if (_TRS.ContainsKey(TRs[i].name))
                continue;
            _TRS.Add(TRs[i].name, TRs[i]);
        }
    }
}
