/*
 * A state with no behaviour: Enter and Exit are empty, and Execute only returns the base result.
 */
using UnityEngine;

public class State_Custom : TFSM< State_Custom >
{
    public State_Custom()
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
