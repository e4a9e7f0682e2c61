/*
 * Restarts every UITweener under this object each time it is enabled, unless Replay is off, and
 * records the longest delay plus duration as maxPlayingTime for a player that sequences these
 * objects. Start also fills each child label with text from STR.To, keyed by orderIndex and the
 * label's position in the list.
 */
using UnityEngine;

public class UIScreenTweener : MonoBehaviour
{
	public enum eCUT_IN_TYPE
	{
		NORMAL,
	}
	
	public enum eCUT_OUT_TYPE
	{
		NORMAL,
	}
	
	public float startDelay;

	public eCUT_IN_TYPE cutin;
	
	public eCUT_OUT_TYPE cutout;

	public int orderIndex;

	public float maxPlayingTime { get; protected set; }
	
	UITweener[] mTweener;	

	UILabel[] txtLabel;
	//==================================================
	public bool Replay = true;
	//==================================================
	// Use this for initialization
	void Awake ()
	{
		mTweener = GetComponentsInChildren<UITweener>( );

		foreach( UITweener tw in mTweener )
		{
			// Example: tweens with delay 0.5 and duration 1, and with delay 0 and duration 2, give
			// 2.
			maxPlayingTime = Mathf.Max( maxPlayingTime, tw.delay + tw.duration );
		}

		txtLabel = GetComponentsInChildren<UILabel>( );
	}


	void Start( )
	{
		// On first activation OnEnable has already run, so Play runs twice; each call restarts the
		// tweens from the beginning.
		Play( );

		for( int i = 0 ; i < txtLabel.Length ; ++i )
		{
			txtLabel[i].text = STR.To("CUT_SCENE_TEXT_", orderIndex, "_", i );
		}

	}
	
	void OnEnable( ) 
	{
		Play( );
	}

	void OnDisable( )
	{		
	}
	
	
	public void Play( )	
	{
		if( !Replay) return;
		
		if( null == mTweener )
		{
			return;
		}
		
		foreach( UITweener tw in mTweener )
		{
			if( !tw )
			{
				continue;
			}
			
			tw.ResetToBeginning();
			tw.PlayForward();			
		}
	}
}
