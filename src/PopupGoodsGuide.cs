/*
 * Shows fixed guide text. Start fills the title, content and four material lines once, and OnShow
 * changes nothing between shows.
 */
using UnityEngine;

public class PopupGoodsGuide : PopupBase {
	public UIWidget btnClose;
	public UILabel txtTitle;
	public UILabel txtContent;
	public UILabel txtMat1;
	public UILabel txtMat2;
	public UILabel txtMat3;
	public UILabel txtMat4;

	void Start() {
		btnClose.SetEventOnClick( ( GameObject a ) => { Hide(); } );
		txtTitle.text = STR.SYS_POPUP_GOODS_GUIDE_TITLE;
		txtContent.text = STR.SYS_POPUP_GOODS_GUIDE_CONTENT;
		txtMat1.text = STR.SYS_POPUP_GOODS_GUIDE_ITEM_1;
		txtMat2.text = STR.SYS_POPUP_GOODS_GUIDE_ITEM_2;
		txtMat3.text = STR.SYS_POPUP_GOODS_GUIDE_ITEM_3;
		txtMat4.text = STR.SYS_POPUP_GOODS_GUIDE_ITEM_4;	}

	protected override void OnShow( PopupBase.IParam param )
	{
	}

	protected override void OnHide()
	{
	}
}
