/*
 * A state that does nothing on entry or exit and never ends itself.
 */
using UnityEngine;

public class State_Angry : TFSM<State_Angry>
{
	public override void Enter ()
	{
	}

	public override bool Execute ()
	{
		return base.Execute ();
	}

	public override void Exit ()
	{
	}
}
