/*
 * Places the grid's transform at one of nine anchor points inside the clip area of its parent
 * panel, so the first cell lands in the chosen corner, edge or center. Awake takes the grid from
 * the same object and the panel from the direct parent, then computes the position once. Nothing
 * computes it again, so later changes to the anchor or to the panel's clip region leave the
 * placement as it was.
 */
using UnityEngine;

[RequireComponent(typeof(UIRecycleGrid))]
public class UIRecycleGridAnchor : MonoBehaviour
{
	/// <summary>
	/// Nine positions; the value picks one case of the switch in UpdatePosition.
	/// </summary>
	public enum eANCHOR
	{
		TOP_LEFT,
		TOP_CENTER,
		TOP_RIGHT,

		MIDDLE_LEFT,
		MIDDLE_CENTER,
		MIDDLE_RIGHT,

		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT,
	}

	public eANCHOR anchor;
	
	protected UIRecycleGrid 	mGrid;	
	protected UIPanel			mPanel;


	void Awake()
	{
		// Without a parent there is no panel to anchor to, so both references stay null and
		// UpdatePosition returns early.
		if( false == transform.parent )
		{
			return;
		}

		mGrid 	= GetComponent<UIRecycleGrid>();

		mPanel 	= transform.parent.GetComponent<UIPanel>( );
		
		UpdatePosition( );
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// baseClipRegion holds center x, center y, width and height, and the left and right cases move
	/// half a cell inward from the clip edge. For example, width 400 and cellWidth 100 give x =
	/// -200 + 50 = -150 for the left column.
	/// </summary>
	void UpdatePosition( )
	{
		if( false == mGrid || false == mPanel )
		{
			return;
		}

		Vector3 v3 = Vector3.zero;
		switch( anchor )
		{
			// TOP
		case eANCHOR.TOP_LEFT:
			{
				// Top rows also add the clip center y and sit 5 units lower: height 300,
				// cellHeight 50 and center y 0 give 150 - 25 + 0 - 5 = 120.
				v3.x = -(mPanel.baseClipRegion.z / 2f) + (mGrid.cellWidth / 2f);
				v3.y = ( mPanel.baseClipRegion.w / 2f ) - (mGrid.cellHeight / 2f)
						+ mPanel.baseClipRegion.y - 5f;
			}
			break;
			
		case eANCHOR.TOP_CENTER:
			{
				v3.x = 0;
				v3.y = ( mPanel.baseClipRegion.w / 2f ) - (mGrid.cellHeight / 2f)
					+ mPanel.baseClipRegion.y - 5f;
			}
			break;
			
		case eANCHOR.TOP_RIGHT:
			{
				v3.x = (mPanel.baseClipRegion.z / 2f) - (mGrid.cellWidth / 2f);
				v3.y = ( mPanel.baseClipRegion.w / 2f ) - (mGrid.cellHeight / 2f)
						+ mPanel.baseClipRegion.y - 5f;
			}
			break;

			//MIDDLE
		case eANCHOR.MIDDLE_LEFT:
			{
				v3.x = -(mPanel.baseClipRegion.z / 2f) + (mGrid.cellWidth / 2f);
				v3.y = 0;
			}
			break;
			
		case eANCHOR.MIDDLE_CENTER:
			{
				v3.x = 0;
				v3.y = 0;
			}
			break;
			
		case eANCHOR.MIDDLE_RIGHT:
			{
				v3.x =(mPanel.baseClipRegion.z / 2f) - (mGrid.cellWidth / 2f);
				v3.y = 0;
			}
			break;

			//BOTTOM
		case eANCHOR.BOTTOM_LEFT:
			{
				v3.x = -(mPanel.baseClipRegion.z / 2f) + (mGrid.cellWidth / 2f);
				// Bottom rows sit a full cell height above the lower edge and do not add the clip
				// center y: height 300 and cellHeight 50 give -150 + 50 = -100.
				v3.y = -( mPanel.baseClipRegion.w / 2f ) + mGrid.cellHeight;
			}
			break;
			
		case eANCHOR.BOTTOM_CENTER:
			{
				v3.x = 0;
				v3.y = -( mPanel.baseClipRegion.w / 2f ) + mGrid.cellHeight;
			}
			break;
			
		case eANCHOR.BOTTOM_RIGHT:
			{
				v3.x = (mPanel.baseClipRegion.z / 2f) - (mGrid.cellWidth / 2f);
				v3.y = -( mPanel.baseClipRegion.w / 2f ) + mGrid.cellHeight;
			}
			break;
			
		}

		// Local to the parent, which is the panel whose clip region was measured.
		transform.localPosition = v3;
	}
}
