/*
 * Shows account info: the selected character's face, the GPGS name, the account level, an
 * experience bar, and a reward list with one item per account-level row. Tapping an item claims
 * its reward when the level is reached and the reward is still unclaimed. A coroutine plays the
 * effect, waits 1.5 seconds, then grants the items and records the claim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupKingdomInfo : PopupBase {
	public UIButton btnClose;
	public UISprite spIcon;
	public UILabel txtGoogleID;
	public UILabel txtLevel;
	public UILabel txtExpPer;
	public UIProgressBar barExp;
	public UIScrollView viewScroll;
	public UIGrid gridList;
	public GameObject prefabItem;
	List<UIKingdomInfoListItem> mItemList = new List<UIKingdomInfoListItem>();
	/// <summary>
	/// Indexes claimed while this popup exists. It is never cleared, so taps during the 1.5-second
	/// wait cannot start a second claim.
	/// </summary>
	HashSet<int> mReciveList = new HashSet<int>();

	void Start() {
		btnClose.SetEventOnClick( ( GameObject go ) => {
			Hide();
		});
	}

	protected override void OnShow( IParam param )
	{
		InitializeList();
		Data_ChaRow cha = TableManager._DATA_CHA.GetRow( BattleManager.SELECT_CHARACTER );
		if( null != cha ) {
			spIcon.spriteName = UIFace.To( cha.m_Face, UIFace.eFACE.NORMAL );
		}
		txtGoogleID.text = SDKManager.GPGS.GetNameGPGS();
		txtLevel.text = STR.SYS_TEXT_KINGDOM_LV.Replace( "[#LEVEL]", GameManager.ACCOUNT.accountLevel.ToString() );

		UpdateExp();
	}

	protected override void OnHide()
	{
	}

	void InitializeList() {
		if( mItemList.Count > 0 ) return;

		foreach( Data_AccountBonusRow row in TableManager._DATA_ACCOUNTBONUS.m_Data.Values ) {
			GameObject newObj = Instantiate( prefabItem );
			newObj.transform.parent = gridList.transform;

			UIKingdomInfoListItem item = newObj.GetComponent<UIKingdomInfoListItem>();
			item.SetData( row, EventTabRecive );
			item.SetGrid( gridList );
			item.SetScrollView( viewScroll );

			mItemList.Add( item );
		}

		gridList.Reposition();
		viewScroll.ResetPosition();
	}

	void EventTabRecive( UIKingdomInfoListItem item ) {
		Data_AccountBonusRow row = item.dataRow;

		// The row's unique index serves as the level required to claim it; for example, index 5
		// can be claimed at account level 5 or higher.
		bool canRecive = row.m_UniqueIndex <= GameManager.ACCOUNT.accountLevel;
		bool canReward = GameManager.ACCOUNT.HaveAccountReward( row.m_UniqueIndex );

		// 체크~
		if( canRecive == false || canReward == false || mReciveList.Contains( row.m_UniqueIndex ) ) return;

	
		// The index is marked before the wait, so the guard above holds at once.
		mReciveList.Add( row.m_UniqueIndex );

		StopCoroutine( coWaitForReward( item, row ) );
		StartCoroutine( coWaitForReward( item, row ) );
	}

	IEnumerator coWaitForReward( UIKingdomInfoListItem item, Data_AccountBonusRow row ) {
		eITEM_INDEX itemidx = (eITEM_INDEX)row.m_ItemIndex;
		int count = row.m_ItemCount;

		// A NONE row grants and records nothing, but its index stays in mReciveList, so later taps
		// on it are ignored.
		if( itemidx != eITEM_INDEX.NONE ) {
			// At most 20 effect icons play, while the text shows the full count; for example, 50
			// items give 20 icons and the text 50.
			for( int i = 0; i < Mathf.Min( count,20 ); i++ ) {
				UIMaterialManager.Show( itemidx,item.btnMain.transform.position );
			}
			UIMaterialManager.ShowText( itemidx,count,1.5f );
			yield return new WaitForSeconds( 1.5f );

			GameManager.AddMaterial( itemidx,count );
			GameManager.ACCOUNT.ReciveAccountReward( row.m_UniqueIndex );
			if( itemidx == eITEM_INDEX.CASH ) {
				AnalyticsManager.GemTrackingAdd(count, eTRACKING_TYPE.achievement, eTRACKING_ID.accountReward );
			}
			
			// Rebinding with a null callback stops the claimed item from calling back.
			item.SetData( row, null );
		}
	}

	void UpdateExp() {
		float expPer = 0f;
		int curExp = 0;
		int maxExp = 0;

		// The loop runs once and uses break as an early exit. A missing row or a zero requirement
		// leaves 0 and avoids dividing by zero. For example, 30 of 120 gives 0.25, shown as about
		// 25 percent followed by "(30/120)".
		while( true ) {
			Data_AccountLevelRow levelRow = TableManager._DATA_ACCOUNTLEVEL.GetRow( GameManager.ACCOUNT.accountLevel );
			if( levelRow == null ) break;
			if( levelRow.m_AccountEXP == 0 ) break;

			curExp = GameManager.ACCOUNT.accountExp;
			maxExp = levelRow.m_AccountEXP;
			expPer = curExp * 1f / maxExp;
			break;
		}
		txtExpPer.text = expPer.ToString( "p0" ) + "(" + curExp + "/" + maxExp + ")";
		barExp.value = expPer;
	}
}
