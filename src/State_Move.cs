/*
 * Counts frame time in elapsed and returns false from Execute once it exceeds waiting_time, half a
 * second; Enter and Exit do nothing.
 */
using UnityEngine;

public class State_Move : TFSM< State_Move >
{
    float	elapsed		        = 0.0f;
    float	waiting_time        = 0.5f;
    
    public State_Move()
    {
    }
    
    public override void Enter()
    {
    }
    
    public override bool Execute()
    {
        elapsed         += Time.deltaTime;
        
        if ( elapsed > waiting_time ) {
            return false;
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
