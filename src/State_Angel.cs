/*
 * Global state that shows a spinning wing effect at the owner's "ui_point" transform and asks to
 * be removed once the owner loses the ANGEL_WING condition. The rotation is kept in rotate and
 * reapplied each frame, so the wing keeps turning at 180 degrees per second.
 */
using UnityEngine;

public class State_Angel : TFSM<State_Angel>
{
	private GameObject	goEffect;
	private Transform	mTrans;
	private Quaternion	rotate = Quaternion.identity;

	public override void Enter ()
	{
		goEffect = GameObject.Instantiate( MonoBehaviourSingleton<InGameObjectManager>.instance.iconAngelWing );
		mTrans = goEffect.transform;
		mTrans.parent = mOwner.GetTransformByName( "ui_point" );
		mTrans.localPosition = Vector3.zero;
	}

	public override bool Execute ()
	{
		if( !mOwner.fsm.HaveCondition( eCONDITION.ANGEL_WING ) )
			mOwner.fsm.RemoveGlobalState( this );

		if( mTrans )
		{
			mTrans.rotation = rotate;
			mTrans.Rotate( Vector3.up, Time.deltaTime * 180.0f );

			rotate = mTrans.rotation;
		}

		return base.Execute ();
	}

	public override void Exit ()
	{
		if( goEffect )
			GameObject.DestroyImmediate( goEffect );
	}
}
