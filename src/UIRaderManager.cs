/*
 * Hands out UIMonsterIcon instances for monster targets through a static Show, which does nothing
 * until a manager has woken.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRaderManager : MonoBehaviour {

	protected static UIRaderManager	instance;

	public GameObject		prefabObject;
	public float 		dot;
	public Vector3  check;

	protected List<UIMonsterIcon>	mQueue = new List<UIMonsterIcon>();


	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public static void Show( UnitMonster target )
	{
		if( null == instance )return;

		instance.ShowUI( target );
	}

	public void ShowUI( UnitMonster target )
	{
		// Reuses the first icon that has deactivated itself, or else adds a new one parented here.
		// A target that is already shown gets a second icon, because nothing checks for
		// duplicates.
		UIMonsterIcon ui = mQueue.Find( a=> !a.isActive );
		if( null == ui )
		{
			GameObject go = GameObject.Instantiate( prefabObject );
			go.transform.parent = transform;
			ui = go.GetComponent<UIMonsterIcon>();
			mQueue.Add(ui);
		}
		
		ui.SetTarget(target);
	}

}
