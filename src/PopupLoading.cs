/*
 * Loading popup showing a message from the caller; the static Show opens it through PopupManager
 * with that text, and HidePopup closes the instance if PopupManager returns one.
 */
using UnityEngine;
using Sd;

public class PopupLoading : PopupBase {
	public UILabel txtMessage;

	/// <summary>
	/// Key input does not close it; it stays until hidden in code.
	/// </summary>
	public override bool IsKeyClose { get { return false; } }

	public class Params : IParam {
		public string message;

		public Params(string msg) { message = msg; }
	}

	protected override void OnShow(IParam param) {
		txtMessage.text = CAST_PARAM<Params>(param).message;
	}

	protected override void OnHide() {
	}

	/// <summary>
	/// メッセージボックスを出す.
	/// </summary>
	public static void Show(string msg) {
		PopupManager.ActivePopup<PopupLoading>(new Params(msg));
	}

	/// <summary>
	/// ロードポップアップを消す.
	/// </summary>
	public static void HidePopup() {
		var p = PopupManager.GetInstance<PopupLoading>();
		if( null != p ) {
			p.Hide(null);
		}
	}
}
