/*
 * A popup with no behaviour of its own, since OnShow and OnHide are both empty.
 */
using UnityEngine;

public class PopupTutorial : PopupBase 
{
	//------------------------------------------------------------
	// method
	//------------------------------------------------------------
	protected override void OnShow(IParam param)
	{

	}

	protected override void OnHide()
	{

	}
}
