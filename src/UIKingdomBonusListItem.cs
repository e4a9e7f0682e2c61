/*
 * Fills one scrollable list row with a character's face and four stage-clear bonuses. SetData
 * looks up the character row and, if it is found, passes each of the four stage/item/value triples
 * to its own UIData block. SetGrid and SetScrollView put the row under a grid and link its drag
 * script, so that dragging the row scrolls the view.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragScrollView))]
public class UIKingdomBonusListItem : MonoBehaviour {
	
	public UISprite spIcon;
	
	[System.Serializable]
	public class UIData
	{
		public UIButton btnMain;
		public UILabel txtTitle;
		public UILabel txtBonus;
		public GameObject goClear;
		
		/// <summary>
		/// Enables the button and clear marker only when this character has cleared the stage. It
		/// builds the title from the stage index and the bonus text from the material index, with
		/// the [#BONUS] token replaced by the amount; a bonus of 50 shows as 50 in place of the
		/// token.
		/// </summary>
		public void Set( string character, int stageidx, int material, int bonus )
		{

			bool isClear = GameManager.STAGE.IsClearStage( stageidx, character );
			
			btnMain.isEnabled = isClear;
			goClear.SetActive( isClear );
			
			txtTitle.text = STR.To( "SYS_UI_KINGDOM_BONUS_STAGE_", stageidx );
			txtBonus.text = STR.To( "SYS_UI_KINGDOM_BONUS_ITEM_", material ).Replace( "[#BONUS]", bonus.ToString() );
		}
	}
	
	public UIData data1;
	public UIData data2;
	public UIData data3;
	public UIData data4;
	
	// Use this for initialization
	void Start () {
	
	}

	public void SetData( Data_KingdomBonusRow row )
	{
		Data_ChaRow charow = TableManager._DATA_CHA.GetRow(row.m_CharIndex);
		// An unknown character index returns early and leaves the icon and all four blocks as they
		// were.
		if( null == charow )return;

		spIcon.spriteName = UIFace.To( charow.m_Face );

		data1.Set( row.m_CharIndex, row.m_ClearStage1, row.m_BonusItem1, row.m_BonusValue1 );
		data2.Set( row.m_CharIndex, row.m_ClearStage2, row.m_BonusItem2, row.m_BonusValue2 );
		data3.Set( row.m_CharIndex, row.m_ClearStage3, row.m_BonusItem3, row.m_BonusValue3 );
		data4.Set( row.m_CharIndex, row.m_ClearStage4, row.m_BonusItem4, row.m_BonusValue4 );
	}
	
	public void SetGrid( UIGrid grid )
	{
		this.transform.parent = grid.transform;
	}

	public void SetScrollView( UIScrollView view )
	{
		GetComponent<UIDragScrollView>().scrollView = view;
	}
	
	public void Refresh()
	{

	}
}
