/*
 * Fades a newly spawned unit in from transparent over waiting_time seconds, then hands control
 * back through OnReturnState. Exit forces full opacity and plays the unit's spawn effect at its
 * position.
 */
using UnityEngine;

public class State_Spawn : TFSM< State_Spawn >
{
    float	elapsed		        = 0.0f;
    float	waiting_time        = 1.0f;
    
    public State_Spawn()
    {
    }
    
    public override void Enter()
    {
        elapsed         = 0.0f;
        
        mOwner.SetAlpha( 0.0f );
    }
    
    public override bool Execute()
    {
        elapsed         += Time.deltaTime;
        
        // Alpha rises linearly; 0.4 seconds in gives 0.4 with the one-second wait.
        mOwner.SetAlpha( ( elapsed / waiting_time ) );
        
        if ( elapsed > waiting_time ) {
            mOwner.SetAlpha( 1.0f );
            
            mOwner.OnReturnState();
            return false;
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
        mOwner.SetAlpha( 1.0f );
        
        MonoBehaviourSingleton<EffectManager>.instance.PlayEffect( mOwner.prefabSpawnEffect, mOwner.position );
    }
}
