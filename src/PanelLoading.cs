using UnityEngine;

/// <summary>
/// The loading panel: the scenes write their progress into txtText and fade mainObject out when done.
/// </summary>
public class PanelLoading : PanelBase
{
	public UILabel txtText;
	public GameObject mainObject;
}
