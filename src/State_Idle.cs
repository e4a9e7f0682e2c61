/*
 * Plays idle_01 once on entry; each frame does nothing beyond the base Execute.
 */
using UnityEngine;

public class State_Idle : TFSM< State_Idle >
{
    public State_Idle()
    {
    }
    
    public override void Enter()
    {
        mOwner.PlayAnimation( mOwner.ANIMATION_IDLE_01, false, QueueMode.PlayNow );
    }
    
    public override bool Execute()
    {
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
