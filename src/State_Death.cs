/*
 * Plays the death animation on entry. If the unit's mesh renderer is not visible to any camera, it
 * calls OnAnimationDeath right away instead of letting the clip play out unseen.
 */
using UnityEngine;

public class State_Death : TFSM< State_Death > 
{
    public State_Death()
    {
    }
    
    public override void Enter()
    {
        mOwner.PlayAnimation( mOwner.ANIMATION_DEATH, false, QueueMode.PlayNow );
    }
    
    public override bool Execute()
    {
        // 화면 어디에도 보이지 않을 경우 바로 종료.
        if ( mOwner.meshRenderer && false == mOwner.meshRenderer.isVisible ) {
            mOwner.OnAnimationDeath();
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
