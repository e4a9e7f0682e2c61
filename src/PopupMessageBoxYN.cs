/*
 * Yes/no dialog: OK and Cancel set mResult to true or false and close the popup, and OnHide passes
 * that value to the callback given to Show.
 */
using System;
using UnityEngine;
using Sd;

/// <summary>
/// はい　いいえ　ダイアログ
/// </summary>
public class PopupMessageBoxYN : PopupBase {
	public UILabel txtMessage;
	public UIButton btnOK;
	public UIButton btnCancel;
	private bool mResult;
	protected Params mParam;

	public class Params : IParam {
		public string message;
		public Action<bool> EventReturn;
		public Params(string msg, Action<bool> eve) { message = msg; EventReturn = eve; }
	}

	public override bool IsMultiply { get { return true; } }

    void Start() {
		btnOK.SetEventOnClick(go => {
			mResult = true;
			Hide();
		});
		btnCancel.SetEventOnClick(go => {
			mResult = false;
			Hide();
		});
	}
	
	protected override void OnShow(IParam param) {
		mParam = CAST_PARAM<Params>(param);
		// Reset on each show, so a close that goes through neither button reports false.
		mResult = false;
		txtMessage.text = mParam.message;
	}
	
	protected override void OnHide() {
		// Skips the call when no callback was given or OnHide runs before OnShow.
		if( mParam != null && mParam.EventReturn != null ) {
			mParam.EventReturn(mResult);
		}
	}

	/// <summary>
	/// 汎用ボタン有りメッセージ
	/// </summary>
	static public void Show(string msg, Action<bool> result)
	{
	    PopupManager.ActivePopup<PopupMessageBoxYN>(new Params(msg, result));
	}
}
