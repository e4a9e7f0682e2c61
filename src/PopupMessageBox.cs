/*
 * Message box with one OK button. Show wraps the text and an optional callback in Params, OnShow
 * keeps them and sets the label, and OK closes the popup, after which OnHide runs the callback if
 * one was given.
 */
using System;
using UnityEngine;
using Sd;

public class PopupMessageBox : PopupBase
{
	public UILabel txtMessage;
	public UIButton btnOK;
	protected Params mParams;

	public class Params : IParam
	{
		public string message;
		public Action EventHide;
		public Params(string msg) { message = msg; EventHide = null; }
		public Params(string msg, Action eve) { message = msg; EventHide = eve; }
	}

	public override bool IsMultiply { get { return true; } }

	void Start()
	{
		btnOK.SetEventOnClick(go => {
			Hide();
		});
	}

	protected override void OnShow(IParam param)
	{
		mParams = CAST_PARAM<Params>(param);
		txtMessage.text = mParams.message;
	}

	protected override void OnHide()
	{
		// mParams is null if OnHide runs before any OnShow, and the one-argument Show leaves the
		// callback null; both cases skip the call.
		if( mParams != null && mParams.EventHide != null ) {
			mParams.EventHide();
		}
	}

	/// <summary>
	/// 汎用ボタン有りメッセージ
	/// </summary>
	static public void Show(string msg)
	{
		PopupManager.ActivePopup<PopupMessageBox>(new Params(msg));
	}

    /// <summary>
    /// 汎用ボタン有りメッセージ
    /// </summary>
    static public void Show(string msg, Action eve) {
        PopupManager.ActivePopup<PopupMessageBox>(new Params(msg, eve));
    }
  }
