/*
 * Moves a monster straight at a target transform by editing its position directly, not through the
 * nav agent. It faces the target every frame and starts an attack once the owner reports a
 * collision.
 */
using UnityEngine;

public class State_MoveGhost : TFSM< State_MoveGhost >
{
    private UnityEngine.NavMeshAgent agent
    {
        get { return mOwner.agent; }
    }
    
    Transform	target		= null;
    
    public State_MoveGhost()
    {
    }
    
    public override void Enter()
    {
        target          = GetData< Transform >();
        
        mOwner.PlayAnimation( mOwner.ANIMATION_RUN, false, QueueMode.PlayNow );
    }
    
    public override bool Execute()
    {
        Vector3 dir = ( target.position - mOwner.position ).normalized;
        
        // Moves only while the target is at or beyond the monster's sight distance; the cast
        // requires the owner to be a UnitMonster.
        if ( Vector3.Distance( target.position, mOwner.position ) >= ( ( UnitMonster )mOwner ).sight ) {
            // 이동.
            mOwner.cachedTransform.position     += dir * Time.deltaTime * mOwner.moveSpeed;
        }

        // 바라 봄.
        mOwner.LookAt( dir, 360.0f );
        
        if ( mOwner.isCollision ) {
            mOwner.OnAttackStart();
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
