/*
 * Asks one yes/no question. Either answer sets ACCESS_TERMS_GLOBAL, so PanelTitle stops showing
 * the popup, and the answer only decides whether PUSH_ALARM is on or off.
 */
using UnityEngine;

public class PopupAccessTermsGlobal : PopupBase {

	public UIButton btnY;
	public UIButton btnN;

	public UILabel txtMessage;

	public override bool IsKeyClose {get {return false;}}

	// Use this for initialization
	void Start ()
	{
		txtMessage.text = STR.POPUP_ACCESS_TERMS_GLOBAL;

		btnY.SetEventOnClick((a)=>
		{
			GameManager.PUSH_ALARM = true;
			GameManager.ACCESS_TERMS_GLOBAL = true;
			Hide();
		});

		btnN.SetEventOnClick((a)=>
		{
			GameManager.PUSH_ALARM = false;
			GameManager.ACCESS_TERMS_GLOBAL = true;
			Hide();
		});
	}

	protected override void OnShow(IParam param)
	{
	}

	protected override void OnHide()
	{
	}
}
