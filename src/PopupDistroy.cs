/*
 * Confirms demolishing the building in one slot. OnShow reads the slot's type and level to find
 * the row for the icon. Yes hides the popup, then passes the slot index to the build manager's
 * Distroy.
 */
using UnityEngine;


public class PopupDistroy : PopupBase
{
	public UISprite spIcon;
	public UILabel txtLevel;
	public UILabel txtNotice;
	public UIButton btnYes;
	public UIButton btnNo;

	private eBUILD_TYPE mType;
	private int mLevel;
	public class Params : PopupBase.IParam {
		public int mIndex;
		public Params( int index ) {
			mIndex = index;
		}
	}
	protected Params mParams;
	int mIndex {
		get { return mParams.mIndex; }
	}
	private Data_BuildRow mRow;

	private void Start() {

		btnNo.SetEventOnClick( ( GameObject go ) => {
			Hide();
		});

		btnYes.SetEventOnClick( ( GameObject go ) => {
			Hide();
			// mParams still holds the index after Hide, because it is only replaced by the next
			// OnShow.
			GameManager.BUILD.Distroy( mParams.mIndex );
		});

		txtNotice.text = STR.SYS_UI_POPUP_DISTROY_NOTICE;
	}

	protected override void OnShow( PopupBase.IParam param )
	{
		mParams = CAST_PARAM<Params>( param );
		mType = GameManager.BUILD.GetType( mIndex );
		mLevel = GameManager.BUILD.GetLevel( mIndex );
		mRow = TableManager._DATA_BUILD.GetRow( mType, mLevel );

		spIcon.spriteName = mRow.m_Icon;
		txtLevel.text = mLevel.ToString();
	}

	protected override void OnHide()
	{
	}
}
