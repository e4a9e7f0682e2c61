/*
 * Purchase confirmation for a shop package. OnShow takes the row and callback from Params and
 * fills the icon, title and description from the row. Buy invokes the callback with true before
 * closing, and Cancel closes without calling it, so this popup never passes false.
 */
using System;
using UnityEngine;
using Sd;
using Sd.Tools;

/// <summary>
/// パッケージ購入
/// </summary>
public class PopupPackageBuy : PopupBase {
	// インスペクタ設定.
	public UIButton btnCancel;      // ポップアップを閉じる.
	public UIButton btnBuy;         // 購入確認.
	public UISprite spIcon;         // アイコンスプライト.
	public UILabel txtTitle;        // パッケージ文字列.
	public UILabel txtContent;      // パッケージ説明.
	public UILabel txtCaution;      // 確認事項.

	protected Params mParams;       // 表示データ.

	public class Params : IParam {
		public Data_Shop_CashRow mRow;
		public Action<bool> EventReturn;
		public Params(Data_Shop_CashRow row, Action<bool> eve) {
			mRow = row;
			EventReturn = eve;
		}
	}

	/// <summary>
	/// Valid only after OnShow has set mParams.
	/// </summary>
	private Data_Shop_CashRow dataRow { get { return mParams.mRow; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	void Start() {
		btnCancel.SetEventOnClick(a => {
			Hide();
		});
		btnBuy.SetEventOnClick(go => {
			if( mParams != null ) {
				// EventReturn is called without a null check, so Params must carry a callback.
				mParams.EventReturn(true);
			}
			Hide();
		});
		txtCaution.text = STR.POPUP_PACKAGE_CAUTION;
	}

	/// <summary>
	/// 表示処理.
	/// </summary>
	protected override void OnShow(IParam param) {
		mParams = CAST_PARAM<Params>(param);

		spIcon.spriteName = dataRow.m_Icon;

		txtTitle.text = STR.To(dataRow.m_Title);

		txtContent.text = STR.To(dataRow.m_Text);
	}

	/// <summary>
	/// 非表示処理.
	/// </summary>
	protected override void OnHide() {
	}
}
