/*
 * Fades a unit out over waiting_time seconds while it idles. It then forces alpha to zero, calls
 * OnAnimationDisappear and returns false from Execute.
 */
using UnityEngine;

public class State_Disappear : TFSM< State_Disappear >
{
    float	elapsed		        = 0.0f;
    float	waiting_time        = 1.0f;
    
    public State_Disappear()
    {
    }
    
    public override void Enter()
    {
        elapsed         = 0.0f;
        
        mOwner.PlayAnimation( mOwner.ANIMATION_IDLE_01, false, QueueMode.PlayNow );
    }
    
    public override bool Execute()
    {
        elapsed         += Time.deltaTime;
        
        // Alpha falls linearly; for example, 0.25 seconds in gives 0.75, and the branch below pins
        // it to exactly zero at the end.
        mOwner.SetAlpha( 1.0f - ( elapsed / waiting_time ) );
        
        if ( elapsed > waiting_time ) {
            mOwner.SetAlpha( 0.0f );
            
            mOwner.OnAnimationDisappear();
            return false;
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
