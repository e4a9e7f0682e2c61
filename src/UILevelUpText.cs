/*
 * Spawns a level-up text prefab at the screen spot of a world position, parents it under the
 * damage UI when one exists, and destroys it two seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class UILevelUpText : MonoBehaviour {

	public static void Show( Vector3 pos )
	{
		GameObject go = GameObject.Instantiate( Resources.Load("Prefabs/UI/UILevelUpText") ) as GameObject;

		UIDamageManager dm = FindObjectOfType<UIDamageManager>();
		if( dm )
		{
			go.transform.parent = dm.transform;
		}

		// The point goes through GameCamera.uiCamera to screen space and back through the NGUI
		// camera with depth zeroed, so the text sits on the UI plane.
		Vector3 tp = GameCamera.uiCamera.WorldToScreenPoint( pos );
		tp.z = 0;
		
		go.transform.position = UICamera.mainCamera.ScreenToWorldPoint( tp );
	}

	// Use this for initialization
	void Start () {

		StartCoroutine(coHide());
	}

	IEnumerator coHide()
	{
		yield return new WaitForSeconds(2f);

		DestroyImmediate( this.gameObject );
	}

}
