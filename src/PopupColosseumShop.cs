/*
 * Runs a medal shop tied to one building slot. OnShow reads the slot's type, level and wave and
 * loads the matching build row. It then fills the item slots either from a saved list or from a
 * fresh weighted draw. Stock and per-slot sold-out flags are kept in encrypted player prefs under
 * a key built from slot index and level, so each level of each building has its own stock. Buying
 * spends medals and marks the slot sold out. Refreshing redraws every slot, paid with cash below
 * the reward wave or free once the wave reaches it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;


public class PopupColosseumShop : PopupBase
{
	public UILabel txtShopLevel;
	public UILabel txtMyMedal;
	public UILabel txtShopNotice;
	public UILabel txtRefreshPrice;
	public UILabel txtRefreshMessage;
	public UIButton btnClose;
	public UIButton btnRefresh;
	public UIButton btnRefresh_Free;
	public UIButton btnBuy;
	public List<UIMedalListItem> mItemList = new List<UIMedalListItem>();
	public UILabel txtFreeRefresh;
	public UILabel txtCashRefresh;

	eBUILD_TYPE mType;
	int mLevel;
	int mWave;
	/// <summary>
	/// Set in OnShow; UpdateRefreshUI and the free refresh both read it, so OnShow must run before
	/// either.
	/// </summary>
	Data_BuildRow mRow;

	public class Params : PopupBase.IParam {
		public int mIndex;
		public Params( int index ) {
			mIndex = index;
		}
	}
	Params mParams;
	int mIndex {
		get { return mParams.mIndex; }
	}

	UIMedalListItem mSelectItem;

	// Use this for initialization
	void Start ()
	{
		btnClose.SetEventOnClick( ( GameObject go ) => {
			Hide();
		});
		btnRefresh.SetEventOnClick( EventTabRefresh );
		btnRefresh_Free.SetEventOnClick( EventTabRefreshFree );
		btnBuy.SetEventOnClick( EventTabBuy );

		txtRefreshPrice.text = GameManager.REFRESH_PRICE.ToString();
		txtFreeRefresh.text = STR.SYS_UI_BTN_FREE_REFRESH;
		txtCashRefresh.text = STR.SYS_UI_BTN_CASH_REFRESH;
		txtShopNotice.text = STR.SYS_SHOP_MEDAL_NOTICE;
	}

	void EventTabRefresh( GameObject go ) {

		
		PopupShopRefresh.Params param = new PopupShopRefresh.Params( () => {
			// Stock is redrawn and cash tracked only when the cash charge succeeds; a failed
			// charge leaves the shop as it was.
			if( GameManager.UseCash( GameManager.REFRESH_PRICE ) ) {
				mSelectItem = null;
				UpdateShopList( true );
				AnalyticsManager.GemTrackingUse(GameManager.REFRESH_PRICE, eTRACKING_TYPE.shopRefresh, eTRACKING_ID.refreshColosseumShop );
			}
		}  );
		
		PopupManager.ActivePopup<PopupShopRefresh>( param );
	}

	void EventTabRefreshFree( GameObject go ) {
		// The selection is cleared because the slots are about to hold different rows.
		mSelectItem = null;				
		UpdateShopList( true );

		GameManager.BUILD.GetReward( mIndex,mRow );
		// The wave is read again after GetReward so the buttons follow whatever state that call
		// leaves.
		mWave = GameManager.BUILD.GetWave( mIndex );
		UpdateRefreshUI();
	}

	void EventTabBuy( GameObject go ) {
		if( null == mSelectItem ) return;

		Data_Shop_MedalRow row = mSelectItem.dataRow;
		// Nothing happens for a slot with no row or one already sold out, so a second tap cannot
		// buy twice.
		if( null == row || mSelectItem.isSoldOut ) return;

		if( true == GameManager.UseMedal( mSelectItem.itemPrice ) ) {
			GameManager.AddMaterial( row.m_ItemIndex, mSelectItem.itemCount );
			// The saved flag is written before the item shows sold out, so it persists if the
			// popup closes right away.
			SetSoldOut( mSelectItem.itemSlot,true );
			mSelectItem.SetSoldOut();
			mSelectItem = null;
			PopupMessageBox.Show( "thank you." );
		}
	}

	protected override void OnShow( PopupBase.IParam param )
	{

		mParams = CAST_PARAM<Params>( param );

		mType		= GameManager.BUILD.GetType( mIndex );
		mLevel		= GameManager.BUILD.GetLevel( mIndex );
		mRow		= TableManager._DATA_BUILD.GetRow( mType, mLevel );
		mWave		= GameManager.BUILD.GetWave( mIndex );

		txtMyMedal.text = GameManager.ACCOUNT.totalMedal.ToString( "N0" );
		this.txtShopLevel.text = mLevel.ToString();

		// 선택 아이템 Reset
		mSelectItem = null;

		UpdateShopList( false );
		UpdateRefreshUI();
	}

	void UpdateRefreshUI() {
		// Exactly one button shows. With m_RewardWave 10 and wave 7 the cash button is active; at
		// wave 10 or more the free one is.
		btnRefresh.SetActive( mWave < mRow.m_RewardWave );
		btnRefresh_Free.SetActive( mWave >= mRow.m_RewardWave );
		txtRefreshMessage.text = STR.SYS_SHOP_WAVE_REFRESH.Replace( "[#WAVE]", mWave.ToString() ).Replace( "[#TOTAL]", mRow.m_RewardWave.ToString() );
	}

	string SAVE_KEY {
		get {
			StringBuilder sb = new StringBuilder();
			sb.Append( "SHOP_LIST_MEDAL_" );
			// For example, index 3 at level 2 gives "SHOP_LIST_MEDAL_3_2", and slot flags append
			// "_0", "_1" and so on. An upgraded building starts with an empty key and so gets a
			// fresh draw.
			sb.Append( mIndex ); sb.Append( "_" ); sb.Append( mLevel );
			return sb.ToString();
		}
	}
	bool IsSoldOut( int idx ) {
		return EncryptedPlayerPrefs.GetInt( SAVE_KEY + "_" + idx ) == 1;
	}

	void SetSoldOut( int idx, bool tf ) {
		EncryptedPlayerPrefs.SetInt( SAVE_KEY + "_" + idx, tf ? 1 : 0 );
	}
	void UpdateShopList( bool refresh ) {
		List<int> idxList = new List<int>();
		string saveString = EncryptedPlayerPrefs.GetString( SAVE_KEY );
		// The saved JSON holds one row index per slot under "key_itemidx" plus the slot number. If
		// nothing parses, the list stays empty and a new draw follows.
		Dictionary<string,object> jsonResult = saveString.jsonDeserialize();
		if( null != jsonResult ) {
			for( int i=0; i < mItemList.Count; ++i ) {
				idxList.Add( jsonResult.GetInt( "key_itemidx" + i ) );
			}
		}

		if( refresh || idxList.Count == 0 ) {
			idxList.Clear();

			CChanceData<Data_Shop_MedalRow> chance = GetChanceData();

			Dictionary<string,object> saveData = new Dictionary<string, object>();
			

			for( int i=0; i < mItemList.Count; ++i ) {
				// Each draw is independent, so the same row can fill more than one slot.
				Data_Shop_MedalRow row = chance.GetRandom();
				idxList.Add( row.m_UniqueIndex );
				saveData.Add( "key_itemidx" + i, row.m_UniqueIndex );

				// Clearing the flags makes every newly drawn slot buyable.
				SetSoldOut( i, false );
			}

			EncryptedPlayerPrefs.SetString( SAVE_KEY,LC.MiniJSON.Json.Serialize( saveData ) );
		}

		for( int i=0; i < idxList.Count; ++i ) {
			Data_Shop_MedalRow row = TableManager._DATA_SHOP_MEDAL.GetRow( idxList[i] );
			if( null == row ) {
				// An index no longer found in the table shows as sold out rather than as an item.
				mItemList[i].SetSoldOut();
			}
			else {
				mItemList[i].SetData( row,i,IsSoldOut(i) );
			}
			mItemList[i].Select(false);

			// The handler is assigned, not added, so repeated updates do not stack. A tap selects
			// that item and highlights only it.
			mItemList[i].EventTab = ( UIMedalListItem a ) => {
                this.mSelectItem = a;
                foreach (UIMedalListItem item in this.mItemList) {
                    item.Select( item == a);
			    }
                
			};
		}
	}

	/// <summary>
	/// Builds a weighted pool of only the rows whose shop rank equals the building level, with
	/// m_Chance as each row's weight.
	/// </summary>
	CChanceData<Data_Shop_MedalRow> GetChanceData() {
		CChanceData<Data_Shop_MedalRow> chance = new CChanceData<Data_Shop_MedalRow>();
		foreach( var item in TableManager._DATA_SHOP_MEDAL.m_Data.Values ) {
			if( item.m_ShopRank != mLevel ) continue;

			chance.AddData( item,item.m_Chance );
		
		}
		return chance;
	}

	protected override void OnHide()
	{
	}

	void OnEnable() {
		// Subscribing only while enabled keeps a hidden popup from updating its label and avoids
		// duplicate handlers.
		GameManager.ACCOUNT.EventChangeTotalMedal += EventMedalChange;
	}

	void OnDisable() {
		GameManager.ACCOUNT.EventChangeTotalMedal -= EventMedalChange;
	}

	void EventMedalChange() {
		this.txtMyMedal.text = GameManager.ACCOUNT.totalMedal.ToString( "N0" );
	}
}
