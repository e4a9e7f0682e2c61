/*
 * A state with no behaviour of its own: Enter and Exit are empty, and Execute only returns the
 * base result.
 */
using UnityEngine;

public class State_Freeze : TFSM< State_Freeze >
{
    public State_Freeze()
    {
    }
    
    public override void Enter()
    {
    }
    
    public override bool Execute()
    {
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
