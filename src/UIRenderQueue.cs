/*
 * Ties a particle system's material render queue to the panel above it, setting it to the panel's
 * starting queue plus depth so the particles sort among that panel's widgets. It applies the value
 * once in Start, every frame when useForUpdate is set, and on each enable when useForEnable is
 * set.
 */
using UnityEngine;

public class UIRenderQueue : MonoBehaviour
{
	public int depth = 0;

	public bool useForEnable = false;
	public bool useForUpdate = false;

	public ParticleSystem mPs = null;
	public UIPanel mPanel = null;

	void Awake()
	{
		mPs = this.GetComponent<ParticleSystem>();
		mPanel = NGUITools.FindInParents<UIPanel>( this.gameObject );
	}

	// Use this for initialization
	void Start () 
	{
		SetRenderQueue();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if( useForUpdate )
		{
			SetRenderQueue();
		}
	}

	void OnEnable()
	{
		if( useForEnable )
		{
			mPs = this.GetComponent<ParticleSystem>();
			mPanel = NGUITools.FindInParents<UIPanel>( this.gameObject );
			SetRenderQueue();
		}
	}

	
	void SetRenderQueue()
	{
		if( null == mPs || null == mPanel )
		{
			return;
		}

		Material m = mPs.GetComponent<Renderer>().material;
		if( null == m )
		{
			return;
		}

		// Example: starting queue 3000 and depth 5 give 3005.
		m.renderQueue = mPanel.startingRenderQueue + depth;
	}
}
