/*
 * Runs a shop popup that shows a saved, randomly rolled stock of eight items for one building,
 * previews a picked item against the item equipped in the same part, and buys it for coins or
 * cash. OnShow reads the building's type, level, table row and wave count, and these fill the save
 * key and the chance tables that UpdateShopList uses to load or reroll the stock. Each list icon's
 * tap handler stores the selection in mSelectItem, and UpdatePreview, coBuyProcess and BuyItem all
 * read it. Paid and free restocks both clear the selection and reroll, and UpdateRefreshUI chooses
 * between them by comparing the wave count with the row's reward wave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PopupWeaponShop : PopupBase
{
	public class Params : PopupBase.IParam
	{
		public int mIndex;

		public Params( int index )
		{
			mIndex = index;
		}
	}
	
	public UILabel txtTitle;
	public UILabel txtShopLevel;
	public UILabel txtMyCoin;
	public UILabel txtPrice;
	public UILabel txtRefreshPrice;
	public UILabel txtRefreshMessage;

	public UISprite spCharacterIcon;
	public UISprite spIconPrice;
	public UILabel txtCharacterName;

	public UIItemIcon iconEquip;
	public UILabel txtEquipStat;
	public UILabel txtEquipRank;
	public UILabel txtEquipRankName;
	public UILabel txtEquipRankValue;
	
	public GameObject goEquipOn;
	public GameObject goEquipOff;

	public GameObject goSelectOn;
	public GameObject goSelectOff;

	public UIItemIcon iconSelect;
	public UILabel txtSelectStat;
	public UILabel txtSelectRank;
	public UILabel txtSelectRankName;
	public UILabel txtSelectRankValue;

	public UIButton btnClose;
	public UIButton btnRefresh;
	public UIButton btnRefresh_Free;
	public UIButton btnBuy;
	public UIGrid	girdList;
	public GameObject prefabItem;
	
	public UILabel	txtFreeRefresh;
	public UILabel	txtCashRefresh;
	public UILabel	txtSelectItem;
	public UILabel	txtEquipEmpty;

	/// <summary>
	/// Number of distinct slots taken from the current character's normal table when a restock is
	/// paid with cash; an ordinary reroll takes one.
	/// </summary>
	const int CASH_ITEM_MAX = 2;
	
	eBUILD_TYPE mType;
	int 		mLevel;
	int			mWave;
	Data_BuildRow mRow;

	Params mParams;
	List<UIWeaponListItem> mIconList = new List<UIWeaponListItem>();
	UIWeaponListItem mSelectItem = null;

	int mIndex{ get { return mParams.mIndex; } }

	void Start()
	{
		btnClose.SetEventOnClick( (GameObject go)=>{ this.Hide(); });
		btnRefresh.SetEventOnClick( this.EventTabRefresh );
		btnRefresh_Free.SetEventOnClick( this.EventTabRefreshFree );
		btnBuy.SetEventOnClick( this.EventTabBuy );

		txtRefreshPrice.text	= GameManager.REFRESH_PRICE.ToString();

		txtFreeRefresh.text		= STR.SYS_UI_BTN_FREE_REFRESH;
		txtCashRefresh.text		= STR.SYS_UI_BTN_CASH_REFRESH;
		txtSelectItem.text		= STR.SYS_UI_POPUP_WEAPONSHOP_SELECT_ITEM;
		txtEquipEmpty.text		= STR.SYS_UI_POPUP_WEAPONSHOP_EQUIP_EMPTY;
	}

	void EventTabRefresh( GameObject go )
	{
		// The cash is charged inside the confirmation callback, and the selection is cleared and
		// the stock rerolled only when UseCash returns true.
		PopupManager.ActivePopup<PopupShopRefresh>( new PopupShopRefresh.Params( delegate() {
			if( GameManager.UseCash( GameManager.REFRESH_PRICE ) )
			{
				AnalyticsManager.GemTrackingUse( GameManager.REFRESH_PRICE, eTRACKING_TYPE.shopRefresh, eTRACKING_ID.refreshItemShop );
				mSelectItem = null;
				UpdatePreview ();
				UpdateShopList(true, true);
			}
		}) );
	}

	void EventTabRefreshFree( GameObject go )
	{	
		// Rerolls without the cash flag, so only one slot comes from the current character's
		// table, then reads the wave again after GetReward so the refresh buttons and message
		// match its current value.
		mSelectItem = null;
		UpdatePreview ();
		UpdateShopList(true);
		
		GameManager.BUILD.GetReward( mIndex, mRow );
		mWave = GameManager.BUILD.GetWave( mIndex );
		UpdateRefreshUI();
	}

	void EventTabBuy( GameObject go )
	{
		StopCoroutine( coBuyProcess() );
		StartCoroutine( coBuyProcess() );
	}

	/// <summary>
	/// Asks up to three confirmations in order: buying for a character other than the selected one,
	/// buying an item whose coin price is at most the equipped item's, and spending cash. The
	/// coroutine waits while the yes/no box is active, and a "no" ends it before anything is
	/// charged.
	/// </summary>
	IEnumerator coBuyProcess()
	{
		if( null == mSelectItem )
			yield break;

		// A slot already sold is not sold again.
		if( GameManager.IsSoldOut( mIndex, mSelectItem.itemSlot ) )
			yield break;

		var itemData = mSelectItem.itemData;
		if( false == itemData.hasData )
			yield break;

		DataItem prevItem = DataItem.GetItem( itemData.mRow.m_UnitStyle, (ePART_TYPE)itemData.mRow.m_Part );
		if( itemData.mRow.m_UnitStyle != BattleManager.SELECT_CHARACTER )
		{
			bool yn = false;
			PopupMessageBoxYN.Show( STR.SYS_SHOP_CHARACTER_WARNING, (bool tf)=>{ yn = tf; } );
			while( PopupManager.IsActive<PopupMessageBoxYN>() )
				yield return null;
			if( false == yn )
				yield break;
		}
		
		if( prevItem.hasData && prevItem.coinPrice >= itemData.coinPrice )
		{
			bool yn = false;
			PopupMessageBoxYN.Show( STR.SYS_SHOP_GRADE_WARNING, (bool tf)=>{ yn = tf; } );
			while( PopupManager.IsActive<PopupMessageBoxYN>() )
				yield return null;
			if( false == yn )
				yield break;
		}
		
		// The cash prompt appears only when the account holds enough cash; otherwise BuyItem is
		// called with no prompt and the result of UseCash decides the purchase.
		if( mSelectItem.isCashItem && mSelectItem.cashPrice <= GameManager.ACCOUNT.totalCash )
		{
			bool yn = false;
			PopupMessageBoxYN.Show( STR.SYS_POPUP_USE_CASH.Replace( "[#CASH]", mSelectItem.cashPrice.ToString() ), (bool tf)=>{ yn = tf; } );
			while( PopupManager.IsActive<PopupMessageBoxYN>() )
				yield return null;
			if( false == yn )
				yield break;
		}
		BuyItem();
	}

	void BuyItem()
	{
		if( null == mSelectItem )
			return;

		var item = mSelectItem.itemData;
		if( false == item.hasData )
			return;

		// The currency is charged first, and the sold-out marking, equipping and refund happen
		// only when that charge succeeds.
		bool purchaseFlag = false;
		if( mSelectItem.isCashItem )
		{
			purchaseFlag = GameManager.UseCash( mSelectItem.cashPrice );
			if( purchaseFlag )
			{
				AnalyticsManager.GemTrackingUse( mSelectItem.cashPrice, eTRACKING_TYPE.itemShop, eTRACKING_ID.item(mSelectItem.dataRow) );
			}
		}
		else
		{
			purchaseFlag = GameManager.UseCoin( mSelectItem.coinPrice );
		}
		
		if( purchaseFlag )
		{
			int price = 0;
			DataItem prevItem = DataItem.GetItem( item.mRow.m_UnitStyle, (ePART_TYPE)item.mRow.m_Part );
			if( null != prevItem )
			{
				// Refunds a tenth of the replaced item's coin price, rounded up; for example, a
				// price of 1234 gives 123.4, which becomes 124 coins.
				price = Mathf.CeilToInt( prevItem.coinPrice * 0.10f );
				GameManager.AddCoin( price );
			}
			
			// The slot is marked sold both on the icon and through GameManager, so that
			// UpdateShopList shows it sold out after a reload. The new item then replaces the
			// equipped one in its part.
			mSelectItem.SoldOut( true );
			GameManager.SoldOut( mIndex, mSelectItem.itemSlot );
			GameManager.PlayFX( "fx_equip" );
			DataItem.SetItem( item );
			mSelectItem = null;
			UpdatePreview ();

			PopupManager.ActivePopup<PopupPaid>( new PopupPaid.Params(price) );
		}
	}

	protected override void OnShow( IParam param )
	{
		// The type, level and row must be set before UpdateShopList, because SAVE_KEY and
		// GetChanceData read mType and mLevel.
		mParams	= this.CAST_PARAM<Params>( param );

		mType	= GameManager.BUILD.GetType( mIndex );
		mLevel	= GameManager.BUILD.GetLevel( mIndex );
		mRow	= TableManager._DATA_BUILD.GetRow( mType, mLevel );
		mWave	= GameManager.BUILD.GetWave( mIndex );

		txtMyCoin.text	= GameManager.ACCOUNT.totalCoin.ToString("N0");
		txtShopLevel.text	= mLevel.ToString ();
		txtTitle.text		= STR.To( "BUILD_NAME_", mRow.m_Type );
		spCharacterIcon.spriteName = string.Empty;
		txtCharacterName.text = string.Empty;

		goSelectOn.SetActive( false );
		goSelectOff.SetActive( true );
		
		mSelectItem	= null;
		UpdateEquipInfo( null );
		// Passing false keeps the saved stock, and a reroll happens only when nothing could be
		// loaded.
		UpdateShopList(false);
		UpdateRefreshUI();
		UpdatePreview ();
	}

	void UpdateRefreshUI()
	{
		// Below the row's reward wave only the paid refresh is shown, and at or above it only the
		// free one.
		btnRefresh.SetActive(mWave < mRow.m_RewardWave);
		btnRefresh_Free.SetActive(mWave >= mRow.m_RewardWave);
		txtRefreshMessage.text = STR.SYS_SHOP_WAVE_REFRESH.Replace("[#WAVE]", mWave.ToString()).Replace("[#TOTAL]", mRow.m_RewardWave.ToString());
	}

	/// <summary>
	/// Builds a key of the form SHOP_LIST_&lt;type&gt;_&lt;index&gt;_&lt;level&gt;. Because the
	/// level is part of the key, a building at a new level reads from a new key and so gets a fresh
	/// stock.
	/// </summary>
	public static string MakeSaveKey( eBUILD_TYPE type, int index, int level )
	{
		var sb = new System.Text.StringBuilder ();
		sb.Append ("SHOP_LIST_");
		sb.Append( type );
		sb.Append ("_");
		sb.Append( index );
		sb.Append ("_");
		sb.Append( level );
		return sb.ToString();
	}

	string SAVE_KEY
	{
		get{ return MakeSaveKey( mType, mIndex, mLevel ); }
	}

	int SHOP_LIST_MAX { get { return 8; } }

	/// <summary>
	/// Creates the eight list icons on the first call only. It then loads the stock from the
	/// encrypted save, where slot i is stored as the pair key_itemidx&lt;i&gt; and
	/// key_bouns&lt;i&gt;, and a slot is read only when both keys are present. When refresh is set
	/// or no slot loaded, it rolls and saves a new stock.
	/// </summary>
	void UpdateShopList(bool refresh, bool isCash = false)
	{
		if( 0 == mIconList.Count ) {
			for ( int i=0 ; i<SHOP_LIST_MAX ; ++i )
			{
				var unit = Instantiate( prefabItem );
				unit.transform.parent = this.girdList.transform;
				unit.name = typeof(UIWeaponListItem).Name + i.ToString("d2");
				mIconList.Add( unit.GetComponent<UIWeaponListItem>() );
			}
			girdList.Reposition();
		}

		var dct = new Dictionary<string, object> ();
		List<DataItem>	list = new List<DataItem>();
		var saveString = EncryptedPlayerPrefs.GetString( SAVE_KEY );
		var saved = saveString.jsonDeserialize ();
		if( null != saved ) {
			for( int i=0 ; i<SHOP_LIST_MAX ; ++i ) {
				const string IDX = "key_itemidx";
				const string BOU = "key_bouns";
				if( saved.ContainsKey( IDX + i ) && saved.ContainsKey( BOU + i ) ) {
					int itemIdx = saved.GetInt( IDX+i );
					int bounus = saved.GetInt( BOU+i );
					list.Add( new DataItem( itemIdx, bounus ) );
				}
			}
		}

		if( refresh || 0 == list.Count )
		{
			list.Clear ();

			List<CChanceData<int>> normalChance = GetChanceData();
			CChanceData<int> normalTable = normalChance[0];
			CChanceData<int> currCharacterNormalTable = normalChance[1];
			List<CChanceData<int>> premiumChance = GetChanceData(true);
			CChanceData<int> premiumTable = premiumChance[0];
			CChanceData<int> currCharacterPremiumTable = premiumChance[1];

			dct.Clear ();
			HashSet<int> cashIndexSet = new HashSet<int>();
			while( true )
			{
				// Draws distinct indices from 2 to 7 (Random.Range with ints leaves out 8) until
				// the set holds two indices for a cash restock or one otherwise. Duplicate draws
				// do not grow the set.
				if( isCash && cashIndexSet.Count == CASH_ITEM_MAX ) break;
				if( !isCash && cashIndexSet.Count == 1 ) break;
				cashIndexSet.Add(Random.Range(2, SHOP_LIST_MAX));
			}
			for( int i=0 ; i<SHOP_LIST_MAX ; ++i )
			{
				// Choice Data Where, This time Table
				CChanceData<int> tableData = null;
				// Slot 0 draws from the premium table filtered to the current character, slot 1
				// from the full premium table, the indices in the set from the current character's
				// normal table, and all other slots from the full normal table.
				if (i == 0)
				{
					tableData = currCharacterPremiumTable;
				}
				else if (i == 1)
				{
					tableData = premiumTable;
				}
				else if (cashIndexSet.Contains(i)) 
				{
					tableData = currCharacterNormalTable;
				}
				else
				{
					tableData = normalTable;
				}

				// But, Table is Empty: the slot is left empty (no item has index 0)
				int index = 0;
				if( tableData._Count != 0 ) {
					index = tableData.GetRandom();
				}
				int bouns = GetRandomBouns( i );

				dct.Add( "key_itemidx"+i, index );
				dct.Add( "key_bouns"+i, bouns );
				
				list.Add( new DataItem( index, bouns ) );
			}
			// The rolled pairs are saved under SAVE_KEY, so that OnShow can restore the same stock
			// later without rolling again.
			GameManager.Restock( mIndex );
			EncryptedPlayerPrefs.SetString( SAVE_KEY, LC.MiniJSON.Json.Serialize( dct ) );
		}
		// Only the entries after the first two are sorted, so the two premium slots stay at the
		// top.
		list.Sort( 2, list.Count-2, new DataItemComparer() );
		for( int i=0 ; i<list.Count ; ++i )
		{
			var item = list[i];
			if( null == item ) {
				mIconList[i].SetEmpty();
			}
			else {
				mIconList[i].SetData( item, i );
			}

			mIconList[i].Select( false );
			mIconList[i].SoldOut( GameManager.IsSoldOut( mIndex, i ) );
			// The handler makes the tapped icon the selection and highlights it alone among the
			// list icons.
			mIconList[i].EventTab = (UIWeaponListItem a)=>
			{
				mSelectItem = a;
				UpdatePreview();
				foreach( var unit in mIconList )
					unit.Select( unit == a );
			};
		}

		for( int i=list.Count ; i<SHOP_LIST_MAX ; ++i ) {
			mIconList[i].SetEmpty();
		}
	}

	int minBonus = -20;
	int maxBonus = 50;
	/// <summary>
	/// Slot 0 always gets 100 and slot 1 gets an integer from 50 to 99. Any other slot takes the
	/// smallest of three random values (a sine curve over -20..70, -20..51 and -10..71) and of
	/// maxBonus, rounds it up and keeps it at minBonus or above, so the result lies between -20 and
	/// 50 and leans low. For example, 30 degrees gives 25, and with 10.3 and 40 the minimum is
	/// 10.3, which rounds up to 11.
	/// </summary>
	int GetRandomBouns( int idx )
	{
		if( 0 == idx ) {
			return 100;
		} else if( 1 == idx ) {
			return Random.Range(50, 100);
		}
		else {
			float r1 =  Mathf.Sin( Mathf.Deg2Rad * Random.Range( 0, 91)) * 90 - 20;
			float r2 =  Random.Range( -20f, 51.0f );
			float r3 =  Random.Range( -10f, 71.0f );
			float lowest = Mathf.Min( maxBonus, r1, r2, r3 );
			return Mathf.Max ( minBonus, Mathf.CeilToInt( lowest ) );
		}
	}

	void UpdatePreview()
	{
		// With no usable selection the buy button is disabled. Otherwise UpdateSelectInfo enables
		// it according to the balance of the item's currency.
		if( null == mSelectItem || false == mSelectItem.itemData.hasData )
		{
			goSelectOn.SetActive( false );
			goSelectOff.SetActive( true );
			btnBuy.isEnabled = false;
			return;
		}

		goSelectOn.SetActive( true );
		goSelectOff.SetActive( false );

		var select = mSelectItem.itemData;
		// Compares the selection with whatever is equipped in the same part for the item's unit
		// style.
		var equipItem = DataItem.GetItem( select.mRow.m_UnitStyle, (ePART_TYPE)select.mRow.m_Part );
		UpdateEquipInfo(equipItem);
		UpdateSelectInfo ();
		UpdateCharacter( select.mRow.m_UnitStyle );
	}

	void UpdateCharacter(string key)
	{
		var row = TableManager._DATA_CHA.GetRow( key );
		// An unknown character key clears the portrait and the name rather than showing stale
		// values.
		if( null == row) {
			spCharacterIcon.spriteName = string.Empty;
			txtCharacterName.text = string.Empty;
			return;
		}

		spCharacterIcon.spriteName = UIFace.To( row.m_Face, UIFace.eFACE.HAPPY );
		txtCharacterName.text = STR.To("SYS_CHARACTER_NAME_", row.m_UniqueIndex );
	}

	void UpdateEquipInfo( DataItem item )
	{
		// A null item and an item with no data both show the empty equip panel.
		bool hasItem = null != item && item.hasData;
		goEquipOn.SetActive( hasItem );
		goEquipOff.SetActive( false == hasItem );

		if( false == hasItem ) {
			iconEquip.SetEmpty();
			txtEquipStat.text = string.Empty;
			txtEquipRank.text = string.Empty;
			txtEquipRankName.text = string.Empty;
			txtEquipRankValue.text = string.Empty;
			return;
		}

		var row = item.mRow;

		iconEquip.SetData( item );
		txtEquipStat.text = row.ToValueString( item.mBonus );
		txtEquipRank.text = row.m_Rank.ToString();
		txtEquipRankName.text = row.ToTypeString ();
		txtEquipRankValue.text = row.ToFixedValueString ();
	}

	void UpdateSelectInfo()
	{
		var select = mSelectItem.itemData;

		spIconPrice.spriteName = mSelectItem.priceSpriteName;

		var row = select.mRow;
		// A selection with no table row shows price 0 and empty stats, and leaves the buy button
		// unchanged.
		if( null == row ) {
			txtPrice.text = "0";
			iconSelect.SetEmpty();
			txtSelectStat.text = string.Empty;
			txtSelectRankName.text = string.Empty;
			txtSelectRank.text = string.Empty;
			txtSelectRankValue.text = string.Empty;
			return;
		}

		iconSelect.SetData( select );
		txtSelectStat.text = row.ToValueString( select.mBonus );
		txtSelectRank.text = row.m_Rank.ToString();
		txtSelectRankName.text = row.ToTypeString ();
		txtSelectRankValue.text = row.ToFixedValueString ();
		txtPrice.text = mSelectItem.price.ToString("N0");
		
		if(mSelectItem.isCashItem)
		{
			// The button is enabled only when the balance of the item's own currency, cash or
			// coins, covers its price.
			btnBuy.isEnabled = mSelectItem.cashPrice <= GameManager.ACCOUNT.totalCash;	
		}
		else
		{
			btnBuy.isEnabled = mSelectItem.coinPrice <= GameManager.ACCOUNT.totalCoin;
		}
	}

	/// <summary>
	/// Returns two tables. Entry 0 holds every shop row whose rank equals the shop level and whose
	/// item index exists in the item table. Entry 1 holds the subset of those whose item belongs to
	/// the selected character. Both use the row's chance as the weight. Building types other than
	/// the armour and weapon shops leave both tables empty.
	/// </summary>
	List<CChanceData<int>> GetChanceData( bool premium = false )
	{
		string chaKey = BattleManager.SELECT_CHARACTER;
		List<CChanceData<int>> chanceData = new List<CChanceData<int>>();
		chanceData.Add(new CChanceData<int>());
		chanceData.Add(new CChanceData<int>());

		switch(mType)
		{
		case eBUILD_TYPE.ARMOR_SHOP:
			if (premium)
			{
				foreach(var row in TableManager._DATA_SHOP_ARMOR_PRE.m_Data.Values)
				{
					if (row.m_ShopRank != mLevel)
						continue;
					var item = TableManager._DATA_CHA_ITEM.GetRow(row.m_ItemIndex);
					if (item == null)
						continue;
					chanceData[0].AddData(row.m_ItemIndex, row.m_Chance);
					if (item.m_UnitStyle == chaKey)
						chanceData[1].AddData(row.m_ItemIndex, row.m_Chance);
				}
			}
			else
			{
				foreach(var row in TableManager._DATA_SHOP_ARMOR.m_Data.Values)
				{
					if (row.m_ShopRank != mLevel)
						continue;
					var item = TableManager._DATA_CHA_ITEM.GetRow(row.m_ItemIndex);
					if (item == null)
						continue;
					chanceData[0].AddData(row.m_ItemIndex, row.m_Chance);
					if (item.m_UnitStyle == chaKey)
						chanceData[1].AddData(row.m_ItemIndex, row.m_Chance);
				}
			}
			break;

		case eBUILD_TYPE.WEAPON_SHOP:
			if (premium)
			{
				foreach(var row in TableManager._DATA_SHOP_WEAPON_PRE.m_Data.Values)
				{
					if (row.m_ShopRank != mLevel)
						continue;
					var item = TableManager._DATA_CHA_ITEM.GetRow(row.m_ItemIndex);
					if (item == null)
						continue;
					chanceData[0].AddData(row.m_ItemIndex, row.m_Chance);
					if (item.m_UnitStyle == chaKey)
						chanceData[1].AddData(row.m_ItemIndex, row.m_Chance);
				}
			}
			else
			{
				foreach(var row in TableManager._DATA_SHOP_WEAPON.m_Data.Values)
				{
					if (row.m_ShopRank != mLevel)
						continue;
					var item = TableManager._DATA_CHA_ITEM.GetRow(row.m_ItemIndex);
					if (item == null)
						continue;
					chanceData[0].AddData(row.m_ItemIndex, row.m_Chance);
					if (item.m_UnitStyle == chaKey)
						chanceData[1].AddData(row.m_ItemIndex, row.m_Chance);
				}
			}
			break;
		}
		return chanceData;
	}

	protected override void OnHide()
	{
	}

	/// <summary>
	/// Subscribes while the popup is enabled and unsubscribes on disable, so that the coin label
	/// follows the balance, including the refund after a purchase.
	/// </summary>
	void OnEnable()
	{
		GameManager.ACCOUNT.EventChangeTotalCoin += this.EventCoinChange;
	}

	void OnDisable()
	{
		GameManager.ACCOUNT.EventChangeTotalCoin -= this.EventCoinChange;
	}

	void EventCoinChange()
	{
		txtMyCoin.text	= GameManager.ACCOUNT.totalCoin.ToString("N0");
	}
}
