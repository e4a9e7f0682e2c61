/*
 * Shows one account-level reward row and passes taps to the callback given in SetData. The row's
 * look comes from comparing its unique index with the account level and from checking whether the
 * reward is already held.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragScrollView))]
public class UIKingdomInfoListItem : MonoBehaviour {
	
	public UISprite	spIcon;
	public UIButton	btnMain;
	public GameObject goComplete;
	public GameObject goTouch;
	
	public UILabel txtTitle;
	public UILabel txtContent;
	
	protected System.Action<UIKingdomInfoListItem> mEventTab;
	
	public Data_AccountBonusRow	dataRow{
		get; protected set;
	}
	
	void Start () {

		btnMain.SetEventOnClick( (go) => {
			
			// Taps before SetData has run are ignored.
			if( null == dataRow )return;

			if( null != mEventTab )
			{
				mEventTab( this );
			}
		});
	}
	

	public void SetData( Data_AccountBonusRow row, System.Action<UIKingdomInfoListItem> eve )
	{
		dataRow = row;

		mEventTab = eve;

		// The unique index acts as the required account level, so a row with index 5 is enabled
		// from level 5 up. goComplete shows when the row is enabled and the reward is not yet
		// held, and goTouch shows when it is enabled and the reward is already held. A locked row
		// shows neither.
		bool enable = dataRow.m_UniqueIndex <= GameManager.ACCOUNT.accountLevel;
		bool notReceived = !GameManager.ACCOUNT.HaveAccountReward( dataRow.m_UniqueIndex );

		spIcon.spriteName = row.m_Icon;
		btnMain.isEnabled = enable;
		goComplete.SetActive( enable  && notReceived );
		goTouch.SetActive( enable && !notReceived );

		txtTitle.text = STR.To( row.m_Title );
		txtContent.text = STR.To( row.m_Reward );
	}
	
	
	public void SetGrid( UIGrid grid )
	{
		this.transform.parent = grid.transform;
	}
	
	public void SetScrollView( UIScrollView view )
	{
		GetComponent<UIDragScrollView>().scrollView = view;
	}
}
