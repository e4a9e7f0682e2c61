/*
 * Confirms a build for the row the caller passes. It shows the icon and price, then checks all
 * three materials against stock. If all are enough, the group with Yes and No shows; otherwise the
 * group with only OK shows. Yes passes the row to the caller's callback before hiding; the popup
 * itself spends nothing.
 */
using UnityEngine;
using System;


public class PopupConstruction : PopupBase
{
	public UISprite spIcon;
	public UIBuildPrice uiPrice;
	public UIBuildPrice uiFailPrice;
	public UILabel txtNotice;
	public UILabel txtCaution;
	public GameObject goCan;
	public GameObject goCannot;
	public UIButton btnYes;
	public UIButton btnNo;
	public UIButton btnOK;

	public class Params : PopupBase.IParam {
		public Data_BuildRow row;
		public Action<Data_BuildRow> EventTabYes;
	}
	protected Params mParams;
	public Data_BuildRow mRow {
		get { return mParams.row; }
	}

	private void Start() {
		btnNo.SetEventOnClick( ( GameObject go ) => {
			Hide();
		});

		btnOK.SetEventOnClick( ( GameObject go ) => {
			Hide();
		});

		btnYes.SetEventOnClick( ( GameObject go ) => {
			if( mParams.EventTabYes != null ) mParams.EventTabYes( mRow );
			Hide();
		});
		txtNotice.text = STR.SYS_UI_POPUP_CONSTRUCT_NOTICE;
		txtCaution.text = STR.SYS_UI_POPUP_CONSTRUCT_MAT_FAIL;
	}

	protected override void OnShow( PopupBase.IParam param )
	{
		mParams = CAST_PARAM<Params>( param );

		spIcon.spriteName = mRow.m_Icon;
		uiPrice.SetData( mRow );
		uiFailPrice.SetData( mRow );

		// A material passes when the held count is at least the required count; for example,
		// holding 5 of 5 passes.
		bool can1 = GameManager.GetMaterial( (eITEM_INDEX)mRow.m_MatIndex1 ) >= mRow.m_MatCount1;
		bool can2 = GameManager.GetMaterial( (eITEM_INDEX)mRow.m_MatIndex2 ) >= mRow.m_MatCount2;
		bool can3 = GameManager.GetMaterial( (eITEM_INDEX)mRow.m_MatIndex3 ) >= mRow.m_MatCount3;

		goCan.SetActive( can1 && can2 && can3 );
		goCannot.SetActive( !(can1 && can2 && can3) );
	}

	protected override void OnHide()
	{
	}
}
