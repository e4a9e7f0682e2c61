using UnityEngine;

public class PopupTutorial : PopupBase 
{
	//------------------------------------------------------------
	// method
	//------------------------------------------------------------
	protected override void OnShow(IParam obj)
	{

	}

	protected override void OnHide()
	{

	}
}
