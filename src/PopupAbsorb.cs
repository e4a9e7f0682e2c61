/*
 * Shows fixed absorb info and warning text, and hides on cancel. OnShow stores the caller's
 * Params, including its EventUpdateUI callback.
 */
using UnityEngine;

public class PopupAbsorb : PopupBase {

	public class Params : IParam
	{
		public System.Action EventUpdateUI;
		public Params(System.Action eve)
		{
			EventUpdateUI = eve;
		}
	}

	public UIButton btnBuy;
	public UIButton btnCancel;

	public UILabel txtInfo;
	public UILabel txtRemainCount;
	public UILabel txtWarn;

	protected Params mParams;

	// Use this for initialization
	void Start ()
	{
		btnCancel.SetEventOnClick((a)=>
		{
			Hide();
		});

		txtInfo.text = STR.POPUP_ABSORB_INFO;
		txtWarn.text = STR.POPUP_ABSORB_WARN;
	}

	protected override void OnShow(IParam param)
	{
		mParams = CAST_PARAM<Params>(param);
	}

	protected override void OnHide()
	{
	}
}
