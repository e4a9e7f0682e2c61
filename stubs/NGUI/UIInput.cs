// Stand-in for NGUI: UIInput, a text field that keeps its value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	[SerializeField] string mValue = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }

	// The field that typed text goes to: the one tapped last.
	public static UIInput selection;

	void OnClick() { selection = this; }
}
