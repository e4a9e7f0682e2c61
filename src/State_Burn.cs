/*
 * Burns a unit as a global state: it shows a spinning icon, tints the unit red, and deals true
 * damage once per second until the fsm reports isBurn false and removes the state. The damage is a
 * fraction of max HP taken from the state's data. Exit destroys the icon and takes the same red
 * back off.
 */
using UnityEngine;

public class State_Burn : TFSM< State_Burn >
{
    float	            elapsed		= 0.0f;
    GameObject  	goEffect    = null;
    Transform		mTrans      = null;
    float	            tic			= 1.0f;
    BaseUnit.DamageParam	dmg	        = new BaseUnit.DamageParam();
    Quaternion		rotate      = Quaternion.identity;
    
    public State_Burn()
    {
    }
    
    public override void Enter()
    {
        // 즉시 사용.
        goEffect        = Object.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.iconBurn );
        mTrans          = goEffect.transform;
        mTrans.parent   = mOwner.GetTransformByName( "ui_point" );
        mTrans.localPosition    = Vector3.zero;
        
        // data is read as a fraction of maxHP and rounded up, so maxHP 250 with data 0.03 gives
        // 7.5, dealt as 8 per tick.
        dmg.damage      = Mathf.CeilToInt( mOwner.maxHP * (float)data );
        dmg.isTrueDamage    = true;
        elapsed         = 0.0f;
        
        mOwner.AddSubColor( Color.red );
    }
    
    public override bool Execute()
    {
        elapsed         += Time.deltaTime;
        
        if ( elapsed >= tic ) {
            // Subtracting tic instead of zeroing keeps the leftover time, so 1.3 seconds carries
            // 0.3 toward the next tick.
            elapsed     -= tic;
            
            mOwner.TakeDamage( dmg );
        }
        
        // 회전.
        if ( mTrans ) {
            mTrans.rotation     = rotate;
            // Spins at 270 degrees per second, faster than the other status icons.
            mTrans.Rotate( Vector3.up, Time.deltaTime * 270.0f );
            rotate              = mTrans.rotation;
        }
        
        if ( false == mOwner.fsm.isBurn ) {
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
        
        mOwner.RemoveSubColor( Color.red );
    }
}
