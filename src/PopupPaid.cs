/*
 * Payment result popup: Start sets its fixed texts once, and OnShow picks a panel from the coin
 * amount in Params.
 */
using UnityEngine;
using Sd;
using Sd.Tools;

/// <summary>
/// 課金時のポップアップ
/// </summary>
public class PopupPaid : PopupBase {
	public UIButton btnClose;
	public GameObject goHaveReturn;
	public GameObject goNotReturn;
	public UILabel txtTitle;
	public UILabel txtNotReturnMessage;
	public UILabel txtReturnMessage;
	public UILabel txtPrice;

	public class Params : IParam {
		public int mCoin;	// 単位.

		public Params(int coin) {
			mCoin = coin;
		} 
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Start() {
		btnClose.SetEventOnClick(a => {
			Hide();
		});
		txtTitle.text = STR.SYS_POPUP_PAID_TITLE;
		txtNotReturnMessage.text = STR.SYS_POPUP_PAID_BUY_ITEM;
		txtReturnMessage.text = STR.SYS_POPUP_PAID_RETURN_COIN;
	}

	/// <summary>
	/// 表示処理.
	/// </summary>
	protected override void OnShow(IParam param) {
		var p = CAST_PARAM<Params>(param);

		// A positive amount shows goHaveReturn and exactly zero shows goNotReturn; a negative
		// amount leaves both hidden. E.g. 50 shows goHaveReturn with a price of 50.
		goHaveReturn.SetActive(p.mCoin > 0);
		goNotReturn.SetActive(p.mCoin == 0);

		txtPrice.text = p.mCoin.ToString();
	}

	/// <summary>
	/// 非表示処理.
	/// </summary>
	protected override void OnHide() {
	}
}
