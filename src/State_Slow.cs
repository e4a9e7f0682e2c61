/*
 * Marks a slowed unit with a frost icon at its ui_point and a blue tint. Each frame it asks the
 * fsm to remove this global state once isSlow turns false. Exit destroys the icon and removes the
 * same tint it added.
 */
using UnityEngine;

public class State_Slow : TFSM< State_Slow >
{
    private	GameObject	goEffect = null;

    /// <summary>
    /// One shared colour, so every AddSubColor from this state is matched by a RemoveSubColor of an
    /// equal value.
    /// </summary>
    private	static	Color	color	    = new Color( 0.0f, 0.4f, 1.0f );
    
    public State_Slow()
    {
    }
    
    public override void Enter()
    {
        goEffect = Object.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.iconFrost );
        goEffect.transform.parent           = mOwner.GetTransformByName( "ui_point" );
        goEffect.transform.localPosition    = Vector3.zero;
        
        mOwner.AddSubColor( color );
    }
    
    public override bool Execute()
    {
        if ( false == mOwner.fsm.isSlow ) {
            mOwner.fsm.RemoveGlobalState( this );
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
        // 이펙트 정리.
        if ( goEffect ) {
            Object.DestroyImmediate( goEffect );
        }

        mOwner.RemoveSubColor( color );
    }
}
