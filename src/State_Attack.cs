/*
 * Holds a unit in place for one attack cycle: it plays the attack animation on entry, falls back
 * to idle_01 when that clip ends, and turns toward the target while idling. Once attackDelay
 * seconds have passed since entry, it hands control back through OnReturnState.
 */
using UnityEngine;

public class State_Attack : TFSM< State_Attack >
{
    float	attackElapsed		= 0.0f;
    Transform	target			= null;
    
    public State_Attack()
    {
    }
    
    public override void Enter()
    {
        // Reset on every entry, so each attack waits the full attackDelay.
        attackElapsed   = 0.0f;
        mOwner.PlayAnimation( mOwner.ANIMATION_IDLE_ATTACK,     false, QueueMode.PlayNow );
        target          = GetData< Transform >();
    }
    
    public override bool Execute()
    {
        attackElapsed   += Time.deltaTime;
        
        // idle 시 idle_01로 복귀.
        if ( false == mOwner.animation.isPlaying ) {
            mOwner.PlayAnimation( mOwner.ANIMATION_IDLE_01, false, QueueMode.PlayNow );
        }
        
        // For example, with attackDelay 1.2 and frames of about 0.016 seconds, the unit returns on
        // roughly the 75th frame.
        if ( mOwner.attackDelay <= attackElapsed ) {
            mOwner.OnReturnState();
        }
        // 그 전까지는 대상을 향해 바라본다.
        else if ( mOwner.playAnimationName == mOwner.ANIMATION_IDLE_01 ) {
            mOwner.LookAt( target.position - mOwner.position, mOwner.rotateSpeed );
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
