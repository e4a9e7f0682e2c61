/*
 * Shows a curse-stack marker on the unit while the MARKER condition holds, updating its count from
 * fsm.markerStack every frame. Once the condition is gone it asks the fsm to remove this global
 * state, and Exit destroys the marker object.
 */
using UnityEngine;

public class State_Marker : TFSM< State_Marker >
{
    public class Param
    {
        public int	stack   = 0;
        public int	damage  = 0;
        
        public Param( int st, int dmg )
        {
            stack   = st;
            damage  = dmg;
        }
    };
    
    CurseStack marker	    = null;
    
    public State_Marker()
    {
    }
    
    public override void Enter()
    {
        marker = Object.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.iconMarker ).GetComponent< CurseStack >();
        marker.transform.parent           = mOwner.transform;
        marker.transform.localPosition    = Vector3.zero;
        // Scaled to the nav agent's diameter, so a radius of 0.5 gives a scale of 1 and the marker
        // matches the unit's footprint.
        marker.transform.localScale       = Vector3.one * mOwner.agent.radius * 2.0f;
    }
    
    public override bool Execute()
    {
        if ( null != marker ) {
            marker.SetStack( mOwner.fsm.markerStack );
        }
        
        if ( false == mOwner.fsm.HaveCondition( eCONDITION.MARKER ) ) {
            mOwner.fsm.RemoveGlobalState( this );
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
        // 이펙트 정리.
        if ( marker ) {
            Object.DestroyImmediate( marker.gameObject );
        }
    }
}
