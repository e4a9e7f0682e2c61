using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the child UIScreenTweener objects one after another. Awake hides them all, then a
/// coroutine started in Start shows each one after its startDelay, hides it again after its
/// maxPlayingTime, and finally clears isPlaying.
/// </summary>
public class UIScreenPlayer : MonoBehaviour
{
	UIScreenTweener[] mTweener;

	public bool isPlaying = true;
	
	void Awake()
	{
		mTweener = GetComponentsInChildren<UIScreenTweener>();
		
		foreach( UIScreenTweener tw in mTweener )
		{
			tw.gameObject.SetActive( false );
		}
	}

	//==================================================
	// Use this for initialization
	void Start ()
	{
		StartCoroutine( coPlaying() );
	}	

	

	IEnumerator coPlaying()
	{
		isPlaying = true;

		foreach(UIScreenTweener tw in mTweener )
		{
			yield return new WaitForSeconds( tw.startDelay );
			tw.gameObject.SetActive( true );

			// maxPlayingTime is read after activation, by which time the tweener's Awake has
			// computed it.
			yield return new WaitForSeconds( tw.maxPlayingTime );
			tw.gameObject.SetActive( false );
		}

		isPlaying = false;
	} // coPlaying
}
