/*
 * Plays item-pickup feedback through one scene instance. Show takes a pooled UIMaterialDrop, flies
 * it along a cubic Bezier from the pickup point to the counter transform for that item, and then
 * hides it. ShowText takes a pooled UIRewardText after a delay and pops up a count over the same
 * counter. The static entry points do nothing until Awake has stored the instance, and items with
 * no counter slot, or with a slot past the end of trMaterial, are dropped silently.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMaterialManager : MonoBehaviour {

	/// <summary>
	/// Progress rises by deltaTime divided by this value, so 1.5 makes a flight take about 1.5 s
	/// from pickup to counter.
	/// </summary>
	public const float		ANIMATION_SPEED = 1.5f;

	protected static UIMaterialManager	instance{
		get; set;
	}

	public GameObject		prefabObject;
	public Transform[]		trMaterial;
	public AnimationCurve	dropSpeedCurve;
	
	protected List<UIMaterialDrop>	mQueue = new List<UIMaterialDrop>();

	protected List<UIRewardText>	mQueueText = new List<UIRewardText>();

	public GameObject 				prefabObjectText;	

	void Awake () {
		// The last instance to wake becomes the target of the static calls.
		instance = this;
	}

	public static void Show( eITEM_INDEX idx, Vector3 startpos )
	{
		if( null == instance ) return;

		instance.AddMaterial( idx, startpos );
	}

	/// <summary>
	/// Maps an item to its slot in trMaterial. Any other item gives -1, which callers treat as
	/// having no counter.
	/// </summary>
	public int MaterialToIndex( eITEM_INDEX idx )
	{
		switch( idx )
		{
		case eITEM_INDEX.COIN: return 0;
		case eITEM_INDEX.CASH: return 1;
		case eITEM_INDEX.MAT_202: return 2;
		case eITEM_INDEX.MAT_203: return 3;
		case eITEM_INDEX.MAT_204: return 4;
		case eITEM_INDEX.MAT_205: return 5;
		}

		return -1;
	}


	void AddMaterial( eITEM_INDEX idx, Vector3 startpos )
	{
		int index = MaterialToIndex(idx);
		if( index < 0 || index >= trMaterial.Length )return;

		// Reuses the first inactive drop; a new one is created only when every pooled drop is
		// still flying or fading.
		UIMaterialDrop ui = mQueue.Find( a=> !a.isActive );

		if( null == ui )
		{
			GameObject go = GameObject.Instantiate( prefabObject );
			go.transform.parent = transform;
			ui = go.GetComponent<UIMaterialDrop>();
			mQueue.Add(ui);
		}

		ui.Show( idx, startpos );

		StartCoroutine(coAnimation( ui, startpos, trMaterial[index].position));
	}

	IEnumerator coAnimation( UIMaterialDrop ui, Vector3 startpos, Vector3 endpos )
	{
		// Picks a random direction that is mostly sideways and downward: x is in -5..5 and y in
		// -1..-0.5 before normalising, so (5, -0.5) becomes about (0.995, -0.0995).
		Vector3 dir = Vector3.zero;
		dir.x = Random.Range(-1f,1f) * 5;
		dir.y = Random.Range(-0.5f,-1f);
		dir.Normalize();
		// 급락.
    	Vector3 droppos = startpos + dir * Random.Range(100f,200f);
    	BezierData bezier = new BezierData();

    	// The control point sits 30% of the way to the drop point and is pushed down by up to 200
    	// more, so the path dips before heading for the counter. The curve runs start, mid, drop
    	// point, counter.
    	Vector3 mid = Vector3.Lerp(startpos, droppos, 0.3f);
    	mid.y += dir.y * 200;
    	bezier.Bezier( startpos, mid, droppos, endpos );

		float elapsed = 0;
		// endpos is read once when the flight starts, so the curve ends where the counter was at
		// that moment. The curve is sampled at dropSpeedCurve(elapsed), so the easing comes from
		// that curve asset.
		while( elapsed < 1 )
		{
			elapsed += (Time.deltaTime / ANIMATION_SPEED);
			ui.transform.position = bezier.GetPointAtTime( dropSpeedCurve.Evaluate(elapsed) );
			yield return true;
		}

		ui.Hide();
	}

	/// <summary>
	/// Holds the four control points; call Bezier before sampling, or every sampled point is zero.
	/// </summary>
	public struct BezierData
	{
	    private Vector3 p0;
	    private Vector3 p1;
	    private Vector3 p2;
	    private Vector3 p3;
	
	    public void Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
	    {
	        p0 = v0;
	        p1 = v1;
	        p2 = v2;
	        p3 = v3;
	    }
	
	    /// <summary>
	    /// Cubic Bezier in Bernstein form: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3. At
	    /// t=0 it gives p0, at t=1 it gives p3, and at t=0.5 the weights are 0.125, 0.375, 0.375
	    /// and 0.125.
	    /// </summary>
	    public Vector3 GetPointAtTime(float t)
	    {
	        float at = 1f - t;
	        float t2 = t * t;
	        float at2 = at * at;
	        float at3 = at2 * at;
	        float t3 = t2 * t;
	        Vector3 point = at3 * p0;
	        point += 3 * at2 * t * p1;
	        point += 3 * at * t2 * p2;
	        point += t3 * p3;
	        return point;
	    }
	}


	/// <summary>
	/// The default delay equals ANIMATION_SPEED, so with default values the count appears about
	/// when a drop started at the same moment reaches its counter.
	/// </summary>
	public static void ShowText( eITEM_INDEX idx, int count, float delay = ANIMATION_SPEED )
	{
		if( null == instance ) return;
		
		instance.ShowRewardText( idx, count, delay );
	}

	void ShowRewardText( eITEM_INDEX idx, int count, float delay )
	{
		StartCoroutine( coDelayShowText( idx, count, delay ) );
	}

	IEnumerator coDelayShowText( eITEM_INDEX idx, int count, float delay )
	{
		yield return new WaitForSeconds(delay);

		// The slot is checked after the wait, so an item with no counter still uses up the delay
		// before it is dropped.
		int index = MaterialToIndex(idx);
		if( index < 0 || index >= trMaterial.Length )yield break;

		UIRewardText ui = mQueueText.Find( a=> !a.isActive );
		if( null == ui )
		{
			GameObject go = GameObject.Instantiate( prefabObjectText );
			go.transform.parent = transform;
			ui = go.GetComponent<UIRewardText>();
			mQueueText.Add(ui);
		}

		ui.Show( trMaterial[index].position, count, Color.white );
	}

}
