/*
 * Pushes a unit back for a set distance and then hands control back through OnReturnState. Enter
 * turns the Params data into start and end points and a duration. Execute moves the transform by
 * the frame-to-frame change along a curve, so other movement in the same frames is kept.
 */
using UnityEngine;

public class State_Knockback : TFSM< State_Knockback >
{
    /// <summary>
    /// direction points away from where the unit is pushed, distance is in world units, and power
    /// is distance covered per second.
    /// </summary>
    public class Params
    {
        public Vector3	direction	= Vector3.zero;
        public float	distance	= 0.0f;
        public float	power		= 0.0f;
        
        public Params( Vector3 dir, float dis, float p )
        {
            direction	= dir;
            distance    = dis;
            power       = p;
        }
    };

    Vector3					targetPoint		= Vector3.zero;
    Vector3					startPoint		= Vector3.zero;
    Vector3					prevPoint		= Vector3.zero;
    float					elapsed			= 0.0f;
    AnimationCurve			curve			= new AnimationCurve(   new Keyframe( 0.0f, 1.0f ),
                                                                    new Keyframe( 0.2f, 0.95f, -1.2f, -1.3f ),
                                                                    new Keyframe( 0.55f, 0.1f, -1.5f, -1.0f ),
                                                                    new Keyframe( 1.0f, 0.0f ) );
    float					totalElapsed   	= 1.0f;
    
    public State_Knockback()
    {
    }
    
    public override void Enter()
    {
        targetPoint     = startPoint = mOwner.position;
        
        Params  param           = (Params)data;
        if ( param != null ) {
            // Duration is distance over power; for example, 3 units at power 6 gives 0.5 seconds.
            // Without Params, the target equals the start, so the unit does not move and returns
            // after the previous duration.
            totalElapsed    = param.distance / param.power;
            targetPoint     -= param.direction * param.distance;
        }
        
        prevPoint       = startPoint;
        elapsed         = 0.0f;
    }
    
    public override bool Execute()
    {
        elapsed         += Time.deltaTime;
        
        if ( totalElapsed > 0.0f ) {
            // The curve falls from 1 to 0 and the lerp runs from targetPoint to startPoint, so the
            // unit leaves the start slowly, moves fastest mid-way, and settles at the target.
            float   t   = Mathf.Min( 1.0f, curve.Evaluate( elapsed / totalElapsed ) );
            Vector3 p   = Vector3.Lerp( targetPoint, startPoint, t );
            
            mOwner.cachedTransform.position     += p - prevPoint;
            
            prevPoint       = p;
        }
        
        if ( elapsed >= totalElapsed ) {
            // 처리 완료.
            mOwner.OnReturnState();
        }
        
        return base.Execute();
    }
    
    public override void Exit()
    {
    }
}
