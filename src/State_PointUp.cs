/*
 * Shows a spinning icon at the unit's ui_point while the POINT_UP condition holds. Each frame it
 * asks the fsm to drop this global state once the condition is gone, and Exit destroys the icon.
 */
using UnityEngine;

public class State_PointUp : TFSM< State_PointUp >
{
    GameObject  	goEffect    = null;
    Transform		mTrans      = null;
    Quaternion		rotate      = Quaternion.identity;
    
    public State_PointUp()
    {
    }
    
    public override void Enter()
    {
        goEffect        = Object.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.iconPointUp );
        mTrans          = goEffect.transform;
        mTrans.parent   = mOwner.GetTransformByName( "ui_point" );
        mTrans.localPosition    = Vector3.zero;
    }
    
    public override bool Execute()
    {
        if ( false == mOwner.fsm.HaveCondition( eCONDITION.POINT_UP ) ) {
            mOwner.fsm.RemoveGlobalState( this );
        }
        
        // 회전.
        if ( mTrans ) {
            // Reapplies the saved rotation, turns it 180 degrees per second about the up axis, and
            // saves it again, so the spin carries on from this state's own value.
            mTrans.rotation     = rotate;
            mTrans.Rotate( Vector3.up, Time.deltaTime * 180.0f );
            rotate              = mTrans.rotation;
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
        // 이펙트 정리.
        if ( goEffect ) {
            Object.DestroyImmediate( goEffect );
        }
    }
}
