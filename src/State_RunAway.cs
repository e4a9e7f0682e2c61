/*
 * Makes a unit flee from a target for three seconds and then hand control back through
 * OnReturnState. The flight direction is fixed on entry, pointing from the target to the unit.
 * Every frame the agent is re-aimed ten units further along that line from where it now stands, so
 * it never arrives and keeps running.
 */
using UnityEngine;

public class State_RunAway : TFSM< State_RunAway >
{
    Transform   target         = null;
    float                           runningTime     = 0.0f;
    Vector3                         runDirection;

    private UnityEngine.NavMeshAgent agent
    {
        get { return mOwner.agent; }
    }
    
    public State_RunAway()
    {
    }
    
    public override void Enter()
    {
        target          = GetData< Transform >();
        runDirection    = ( mOwner.position - target.position ).normalized;
        runningTime     = 0.0f;
        
        if ( agent.enabled && agent.isOnNavMesh ) {
            agent.Resume();
        }
    }
    
    public override bool Execute()
    {
        mOwner.PlayAnimation( mOwner.ANIMATION_RUN, false, QueueMode.PlayNow );

        if ( agent.enabled && agent.isOnNavMesh ) {
            agent.speed         = mOwner.moveSpeed;
            // The turn rate is twice moveSpeed; for example, moveSpeed 4 gives speed 4, angular
            // speed 8 and acceleration 4.
            agent.angularSpeed  = mOwner.moveSpeed * 2.0f;
            agent.acceleration  = mOwner.moveSpeed;

            agent.SetDestination( agent.transform.position + runDirection * 10.0f );
            agent.Resume();
        }

        runningTime     += Time.deltaTime;
        // Returning false here, after OnReturnState, ends this frame's Execute without the base
        // call.
        if ( runningTime >= 3.0f ) {
            mOwner.OnReturnState();
            return false;
        }

        return base.Execute();
    }
    
    public override void Exit()
    {
        if ( agent.enabled && agent.isOnNavMesh ) {
            agent.velocity = Vector3.zero;
            agent.Stop();
        }
    }
}
