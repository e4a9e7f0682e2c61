/*
 * A pooled flying icon for a picked-up material. Show resets and places it, and Hide fades it out
 * and then deactivates it, so isActive turns false and the pool can reuse it.
 */
using UnityEngine;
using System.Collections;

public class UIMaterialDrop : MonoBehaviour {

	public UISprite spIcon;

	public bool isActive{
		get{
			return gameObject.activeInHierarchy;
		}
	}
	
	/// <summary>
	/// Alpha, scale and child particles are reset on every call, because a reused instance still
	/// has the faded, enlarged state that Hide left.
	/// </summary>
	public void Show( eITEM_INDEX idx, Vector3 pos )
	{
		gameObject.SetActive( true );

		spIcon.spriteName = GameManager.ItemToSpriteName(idx);
		spIcon.alpha = 1f;
		spIcon.transform.localScale = Vector3.one;

		transform.position = pos;

		var particles = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particle in particles)
		{
			particle.time = 0;
			particle.Clear();
			particle.Play();
		}
	}

	/// <summary>
	/// Fades to zero and grows to 1.5 over 0.5 s, and the coroutine deactivates the object after
	/// the same 0.5 s.
	/// </summary>
	public void Hide()
	{
		TweenAlpha.Begin( spIcon.gameObject, 0.5f, 0 );
		TweenScale.Begin( spIcon.gameObject, 0.5f, new Vector3(1.5f,1.5f,1.5f) );

		StartCoroutine(coWaitForHide(0.5f));
	}

	IEnumerator coWaitForHide( float time )
	{
		yield return new WaitForSeconds( time ); 
		gameObject.SetActive( false );
	}
}
