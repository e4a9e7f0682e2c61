/*
 * Pause dialog that reports resume as true and exit as false to the callback given to Show,
 * delivering it from OnHide after either button closes the popup.
 */
using System;
using UnityEngine;
using Sd;

/// <summary>
/// ポーズ時のダイアログ.
/// </summary>
public class PopupPause : PopupBase {
	public UILabel txtMessage;
	public UIButton btnResume;
	public UIButton btnExit;
	private bool mResult;
	protected Params mParam;

	public class Params : IParam {
		public string message;
		public Action<bool> EventReturn;
		public Params(string msg, Action<bool> eve) { message = msg; EventReturn = eve; }
	}

	/// <summary>
	/// 初期化.
	/// </summary>
    void Start() {
		btnResume.SetEventOnClick(go => {
			mResult = true;
			Hide();
		});
		btnExit.SetEventOnClick(go => {
			mResult = false;
			Hide();
		});
	}

	/// <summary>
	/// 表示処理.
	/// </summary>
	protected override void OnShow(IParam param) {
		mParam = CAST_PARAM<Params>(param);
		// Any close that skips both buttons reports true, the opposite default from
		// PopupMessageBoxYN.
		mResult = true;		// 破棄したい時は×ボタンを押してもらう.
		txtMessage.text = mParam.message;
	}

	/// <summary>
	/// 非表示処理.
	/// </summary>
	protected override void OnHide() {
		// Skips the call when the callback is null or OnHide runs before OnShow.
		if (mParam != null && mParam.EventReturn != null) {
			mParam.EventReturn(mResult);
		}
	}

	/// <summary>
	/// 汎用ボタン有りメッセージ.
	/// </summary>
	static public void Show(string msg, Action<bool> result) {
	    PopupManager.ActivePopup<PopupPause>(new Params(msg, result));
	}
}
