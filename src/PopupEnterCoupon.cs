/*
 * Takes a coupon code: OK sends the typed text to CouponManager.UseCoupon and leaves the popup
 * open, and only Close hides it.
 */
using UnityEngine;

public class PopupEnterCoupon : PopupBase {
	public UIInput inText;
	public UILabel txtTitle;
	public UIButton btnOK;
	public UIButton btnClose;

	void Start() {
		btnOK.SetEventOnClick( ( GameObject go ) => {
			CouponManager.UseCoupon( this.inText.value );
		});
		btnClose.SetEventOnClick( ( GameObject go ) => {
			Hide();
		});
		txtTitle.text = STR.SYS_POPUP_COUPON_CONTENT;
	}

	protected override void OnShow( IParam param )
	{
	}

	protected override void OnHide()
	{
	}


}
