/*
 * Pooled floating text. Show places it, sets the label and restarts every child tweener, and a
 * coroutine deactivates it two seconds later so that isActive reports it free again.
 */
using UnityEngine;
using System.Collections;

public class UIRewardText : MonoBehaviour {
	
	public UILabel txtItemCount;
	
	protected UITweener[]	tweeners;
	
	void Awake()
	{
		// Tweeners are gathered once when the object wakes, so tweeners added later are not
		// restarted.
		tweeners = GetComponentsInChildren<UITweener>();
	}
	
	public bool isActive{
		get{
			return gameObject.activeInHierarchy;
		}
	}

	/// <summary>
	/// The integer form adds a plus sign in front, so 25 shows as +25.
	/// </summary>
	public void Show( Vector3 pos, int count, Color cr )
	{
		Show( pos, "+" + count.ToString(), cr );
	}

	public void Show( Vector3 pos, string text, Color cr )
	{
		gameObject.SetActive( true );

		transform.position = pos;
		transform.localScale = Vector3.one;

		if( null != txtItemCount )
		{
			txtItemCount.color = cr;
			txtItemCount.text = text;
			txtItemCount.alpha = 1f;
		}

		foreach( UITweener ui in tweeners ){
			ui.ResetToBeginning();
			ui.PlayForward();
		}

		// Deactivation after two seconds does not depend on how long the tweens run.
		StartCoroutine(coHide());
	}
	
	IEnumerator coHide()
	{
		yield return new WaitForSeconds(2f);

		gameObject.SetActive( false );
	}
}
