/*
 * Lists every kingdom bonus row and sums up the current bonus percentages for coin and four
 * materials. The list items are built once, on the first show. Each show refreshes every item and
 * rewrites the five summary labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupKingdomBonus : PopupBase {
	public UIButton btnClose;
	public UIScrollView viewScroll;
	public UIGrid gridList;
	public UILabel txtNotice;

	public GameObject prefabItem;
	List<UIKingdomBonusListItem> mItemList = new List<UIKingdomBonusListItem>();
	public UILabel txtBonusGold;
	public UILabel txtBonusMat1;
	public UILabel txtBonusMat2;
	public UILabel txtBonusMat3;
	public UILabel txtBonusMat4;

	void Start() {
		btnClose.SetEventOnClick( ( GameObject go ) => {
			Hide();
		});
		txtNotice.text = STR.SYS_UI_KINGDOM_BONUS_INFO;
	}

	protected override void OnShow( IParam param )
	{
		InitializeList();
		RefreshData();
	}

	protected override void OnHide()
	{
	}

	void InitializeList() {
		// Later shows reuse the items built the first time.
		if( mItemList.Count > 0 ) return;

		foreach( Data_KingdomBonusRow row in TableManager._DATA_KINGDOMBONUS.m_Data.Values ) {
			GameObject newObj = Instantiate( prefabItem );
			newObj.transform.parent = gridList.transform;

			UIKingdomBonusListItem item = newObj.GetComponent<UIKingdomBonusListItem>();
			item.SetData( row );
			item.SetGrid( gridList );
			item.SetScrollView( viewScroll );

			mItemList.Add( item );
		}

		// Reposition runs once, after every item is parented to the grid, so the layout and scroll
		// start cover the full list.
		gridList.Reposition();
		viewScroll.ResetPosition();
	}

	void RefreshData() {
		foreach( var item in mItemList ) {
			item.Refresh();
		}

		// Each label shows the bonus for one item as a percent, or "0%" when the key is missing;
		// for example, a COIN value of 15 gives "15%".
		Dictionary<eITEM_INDEX,int> bonus = GameManager.STAGE.GetKingdomBonus();

		eITEM_INDEX idx = eITEM_INDEX.COIN;
		if( bonus.ContainsKey( idx ) ) {
			txtBonusGold.text = bonus[idx] + "%";
		}
		else {
			txtBonusGold.text = "0%";
		}
		// The label order differs from the item order: the second label takes MAT_204 and the
		// third MAT_203.
		idx = eITEM_INDEX.MAT_202;
		if( bonus.ContainsKey( idx ) ) {
			txtBonusMat1.text = bonus[idx] + "%";
		}
		else {
			txtBonusMat1.text = "0%";
		}
		idx = eITEM_INDEX.MAT_204;
		if( bonus.ContainsKey( idx ) ) {
			txtBonusMat2.text = bonus[idx] + "%";
		}
		else {
			txtBonusMat2.text = "0%";
		}
		idx = eITEM_INDEX.MAT_203;
		if( bonus.ContainsKey( idx ) ) {
			txtBonusMat3.text = bonus[idx] + "%";
		}
		else {
			txtBonusMat3.text = "0%";
		}
		idx = eITEM_INDEX.MAT_205;
		if( bonus.ContainsKey( idx ) ) {
			txtBonusMat4.text = bonus[idx] + "%";
		}
		else {
			txtBonusMat4.text = "0%";
		}
	}
}
