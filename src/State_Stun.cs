/*
 * Shows a spinning stun icon at the unit's ui_point and holds idle_01 until the fsm reports isStun
 * false. It then hands control back through OnReturnState, and Exit destroys the icon.
 */
using UnityEngine;

public class State_Stun : TFSM< State_Stun >
{
    GameObject  	goEffect    = null;
    Transform		mTrans      = null;
    Quaternion		rotate      = Quaternion.identity;
    
    public State_Stun()
    {
    }
    
    public override void Enter()
    {
        goEffect        = Object.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.iconStun );
        mTrans          = goEffect.transform;
        mTrans.parent   = mOwner.GetTransformByName( "ui_point" );
        mTrans.localPosition    = Vector3.zero;
        
        mOwner.PlayAnimation( mOwner.ANIMATION_IDLE_01, false, QueueMode.PlayNow );
    }
    
    public override bool Execute()
    {
        // 회전.
        if ( mTrans ) {
            // Reapplies the saved rotation, turns it 180 degrees per second about the up axis, and
            // saves it again, so the spin carries on from this state's own value.
            mTrans.rotation     = rotate;
            mTrans.Rotate( Vector3.up, Time.deltaTime * 180.0f );
            rotate              = mTrans.rotation;
        }
        
        if ( false == mOwner.fsm.isStun ) {
            // 스턴 상태 종료.
            mOwner.OnReturnState();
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
