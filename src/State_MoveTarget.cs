/*
 * Chases a target with the nav agent and starts an attack when the owner reports a collision. Each
 * frame it either keeps following or stops and faces the target. It stops only when the target is
 * within sight, no blocking voxel lies in between, and the one-second grace timer has run out.
 * Exit halts the agent.
 */
using UnityEngine;
using System.Collections;

public class State_MoveTarget : TFSM< State_MoveTarget >
{
    /// <summary>
    /// Orders box-cast hits by the distance from mPosition to each hit object's transform, nearest
    /// first.
    /// </summary>
    public class TransformComparer : System.Collections.Generic.IComparer< RaycastHit >
    {
        private Vector3 mPosition;

        public TransformComparer( Vector3 pos )
        {
            mPosition = pos;
        }

        public int Compare( RaycastHit a, RaycastHit b )
        {
            if ( false == a.transform || false == b.transform ) {
                return ( false == a.transform ).CompareTo( false == b.transform );
            }

            float dist_A = Vector3.Distance( mPosition, a.transform.position );
            float dist_B = Vector3.Distance( mPosition, b.transform.position );

            return dist_A.CompareTo( dist_B );
        }
    };

    /// <summary>
    /// Copied from a UnitMonster owner on Enter; for other owners these keep their earlier values.
    /// </summary>
    float		sight				= 0.0f;
    Vector3		sightExtents		= Vector3.zero;

    private UnityEngine.NavMeshAgent agent
    {
        get { return mOwner.agent; }
    }
    
    Transform	target		    = null;
    float		safeFollowTime	= 0.0f;   // SightRange 안에 들어올 경우를 대비한 추가 추적 시간.
    
    public State_MoveTarget()
    {
    }
    
    public override void Enter()
    {
        target          = GetData< Transform >();
        
        UnitMonster monster = mOwner as UnitMonster;
        if ( monster != null ) {
            sight           = monster.sight;
            sightExtents    = monster.sightExtents;
        }
        
        if ( agent.enabled && agent.isOnNavMesh ) {
            agent.Resume();
        }
        Follow();
    }
    
    public override bool Execute()
    {
        bool isInCollisionRange     = mOwner.isCollision;
        if ( isInCollisionRange ) {
            mOwner.OnAttackStart();
        }
        else if ( agent.enabled && agent.isOnNavMesh ) {       
                bool	isInSightRange  = Vector3.Distance( target.position, mOwner.position ) <= sight;
            
                // Chase on while the target is out of sight, the line is blocked, or the grace
                // timer is running. Reaching here with the timer at zero arms it to one second, so
                // after any follow the unit keeps chasing for about a second before it may stop.
                if ( false == isInSightRange || CheckObject() || 0.0f < safeFollowTime ) {
                    Follow();
                    
                    if ( 0.0f >= safeFollowTime ) {
                        safeFollowTime  = 1.0f;
                    }
                    else {
                        safeFollowTime  -= Time.deltaTime;
                    }
                }
                else {
                    // Clears the velocity along with Stop, so the unit halts where it stands, then
                    // idles and turns toward the target.
                    agent.velocity = Vector3.zero;
                    mOwner.PlayAnimation( mOwner.ANIMATION_IDLE_01, false, QueueMode.PlayNow );
                    mOwner.LookAt( ( target.position - mOwner.position ).normalized, mOwner.rotateSpeed );
                    agent.Stop();
                }
        }

        return base.Execute();
    }
    
    /// <summary>
    /// Plays the run clip. When the agent is on the navmesh, it sets speed, turn rate and
    /// acceleration all to moveSpeed and re-aims the agent at the target's current position.
    /// </summary>
    void Follow()
    {
        mOwner.PlayAnimation( mOwner.ANIMATION_RUN, false, QueueMode.PlayNow );

        if ( agent.enabled && agent.isOnNavMesh ) {
            agent.speed         = mOwner.moveSpeed;
            agent.angularSpeed  = mOwner.moveSpeed;
            agent.acceleration  = mOwner.moveSpeed;

            agent.SetDestination( target.position );
            agent.Resume();
        }
    }

    /// <summary>
    /// Sweeps a box half the sight distance toward the target and walks the hits nearest first. It
    /// returns true at the first voxel that bullets cannot pass and false at the first player unit.
    /// Non-player units, other objects and an empty hit list all lead to false.
    /// </summary>
    bool CheckObject()
    {
        // 적과 나의 사이에 장애물이 존재하는지 확인.
        {
            Vector3     dir             = target.position - mOwner.position;
            RaycastHit[]	hits 		= Physics.BoxCastAll( mOwner.position, sightExtents, dir, mOwner.cachedTransform.rotation, sight * 0.5f );
            System.Array.Sort( hits, new TransformComparer( mOwner.position ) );
            
            foreach ( RaycastHit hit in hits ) {
                VoxelMesh voxel = hit.transform.GetComponent<VoxelMesh>();
                if ( null != voxel && false == voxel.canBullet ) {
                    return true;
                }
                
                BaseUnit    unit    = hit.transform.GetComponent< BaseUnit >();
                if ( unit == null ) {
                    continue;
                }
                
                if ( unit.isPlayer ) {
                    return false;
                }
            }
        }
        
        return false;
    }

    public override void Exit()
    {
        if ( agent.enabled && agent.isOnNavMesh ) {
            agent.velocity = Vector3.zero;
            agent.Stop();
        }
    }
}
