/*
 * Webs a unit as a global state. It shows a spinning icon and a grey tint, deals optional true
 * damage once per second as a fraction of max HP from the state's data, and halts the nav agent
 * unless the unit is immune to stun. It asks the fsm to remove it once isWeb turns false, and Exit
 * undoes the icon, tint and halt.
 */
using UnityEngine;

public class State_Web : TFSM< State_Web >
{
    GameObject  	    goEffect    = null;
    Transform		mTrans      = null;
    float	            elapsed		= 0.0f;
    Quaternion		rotate      = Quaternion.identity;
    float	            tic			= 1.0f;
    BaseUnit.DamageParam	dmg	        = new BaseUnit.DamageParam();
    Color                   bodyColor   = Color.gray;
    
    public State_Web()
    {
    }
    
    public override void Enter()
    {
        // 즉시 사용.
        goEffect = Object.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.iconWeb );
        mTrans          = goEffect.transform;
        mTrans.parent   = mOwner.GetTransformByName( "ui_point" );
        mTrans.localPosition    = Vector3.zero;
        // Rounded up, so maxHP 120 with data 0.01 gives 1.2 and deals 2 per tick; data of zero
        // gives no damage, and the tick below never fires.
        dmg.damage              = Mathf.CeilToInt( mOwner.maxHP * (float)data );
        dmg.isTrueDamage        = true;
        
        elapsed         = 0.0f;

        mOwner.AddSubColor( bodyColor );

        // Velocity is cleared along with Stop, so the unit is held where it stands.
        if ( mOwner.agent && false == mOwner.immuneStun ) {
            mOwner.agent.velocity = Vector3.zero;
            mOwner.agent.Stop();
        }
    }
    
    public override bool Execute()
    {
        elapsed         += Time.deltaTime;
        
        if ( elapsed >= tic && dmg.damage > 0 ) {
            elapsed     -= tic;
            
            mOwner.TakeDamage( dmg );
        }
        
        // 회전.
        if ( mTrans ) {
            mTrans.rotation     = rotate;
            mTrans.Rotate( Vector3.up, Time.deltaTime * 180.0f );
            rotate              = mTrans.rotation;
        }
        
        if ( false == mOwner.fsm.isWeb ) {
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
        
        mOwner.RemoveSubColor( bodyColor );

        // Resumes only under the same check as Enter, so a stun-immune unit's agent is left as it
        // was.
        if ( mOwner.agent && false == mOwner.immuneStun ) {
            mOwner.agent.Resume();
        }
    }
}
