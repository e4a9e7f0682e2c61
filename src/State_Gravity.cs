/*
 * Pulls a unit toward a point passed in as the state's data while the run animation plays. Over
 * totalElapsed seconds it moves the unit along a curve-shaped path. Only the per-frame change in
 * the lerped point is added to the transform, so other movement applied in the same frames is
 * kept.
 */
using UnityEngine;

public class State_Gravity : TFSM< State_Gravity >
{
    Vector3					startPoint		    = Vector3.zero;
    Vector3					targetPoint		    = Vector3.zero;
    Vector3					prevPoint		    = Vector3.zero;
    float					elapsed             = 0.0f;
    /// <summary>
    /// Rises from 0 to 1 over normalised time, starting with slope 1 and ending with slope 3, so
    /// the pull speeds up as it nears the target.
    /// </summary>
    public AnimationCurve	curve               = new AnimationCurve( new Keyframe( 0.0f, 0.0f, 1.0f, 0.0f),
                                                                      new Keyframe( 1.0f, 1.0f, 3.0f, 1.0f) );
    float	totalElapsed                = 1.0f;
    
    public State_Gravity()
    {
    }
    
    public override void Enter()
    {
        startPoint          = mOwner.position;
        targetPoint         = (Vector3)data;
        prevPoint           = startPoint;
        elapsed             = 0.0f;
        
        mOwner.PlayAnimation( mOwner.ANIMATION_RUN, false, QueueMode.PlayNow );
    }
    
    public override bool Execute()
    {
        elapsed         += Time.deltaTime;
        
        if ( totalElapsed > 0.0f ) {
            // Past the last key, the curve and the clamp both hold t at 1, so after totalElapsed
            // the unit stays put at the target point.
            float   t   = Mathf.Min( 1.0f, curve.Evaluate( elapsed / totalElapsed ) );
            Vector3 p   = Vector3.Lerp( startPoint, targetPoint, t );
            
            mOwner.cachedTransform.position     += p - prevPoint;
            
            prevPoint       = p;
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
