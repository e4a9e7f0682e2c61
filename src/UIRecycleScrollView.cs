/*
 * Shows a long list through a small pool of item objects that are reused as the scroll view moves.
 * Initialize sizes the pool from the clip area, parents copies of the prefab under the grid and
 * gives them consecutive indices. Update calls Reposition whenever the transform has moved;
 * Reposition moves items from one end of mItems to the other, reassigns their index and name, and
 * shifts the grid offset. mItems stays in ascending index order, and Reposition relies on that
 * order. The caller's callback fills each item with content whenever the item receives an index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(UIScrollView))]
public class UIRecycleScrollView : MonoBehaviour
{
	/// <summary>
	/// Active items in ascending index order; the first and last entries are the ones reused while
	/// scrolling.
	/// </summary>
	public List<UIRecycleScrollItem> 	mItems;

	[HideInInspector]
	public UIScrollView				mScrollView;
	
	
	
	protected UIRecycleGrid		mGrid;	



	protected Vector3	mStartPos;	

	protected int		mMaxSize;
	protected int		mItemSize;
	protected string	mItemName;
	protected string	mFormat;

	protected Transform		mTrans;
	
    protected Vector3 mLastPosition;
	
	/// <summary>
	/// Every instance created so far; it persists across Initialize calls and is emptied only by
	/// Destory.
	/// </summary>
	protected List<GameObject>	mObjectPool  = new List<GameObject>( );

	public int Count
	{
		get
		{
			return mItems.Count;
		}
	}

	void Awake( )
	{
		mScrollView = GetComponent<UIScrollView>();

		mGrid 		= GetComponentInChildren<UIRecycleGrid>( );

		if( null == mGrid )
		{
			Debug.LogError( "Need UIRecycleGrid !! " );
		}

		mTrans 		= transform;

		// Reference position from which GetScrollOffset measures the scroll distance.
		mStartPos	= mTrans.localPosition; 
	}

	
	/// <summary>
	/// Hides the pooled objects but keeps mItems and the pool as they are.
	/// </summary>
	public void Clear()
	{
		for( int i = 0; i < mObjectPool.Count ; ++i )
		{
			mObjectPool[i].SetActive( false );
		}
	}

	public void Destory( )
	{
		for( int i = 0; i < mObjectPool.Count ; ++i )
		{
			DestroyImmediate( mObjectPool[i] );
		}

		mObjectPool.Clear();
	}
	
	
	public void Initialize( GameObject prefab, int size, Action<GameObject, int> eve, bool resetpos = true, bool destoryprefab = false )
	{

		
		mMaxSize 					= size;
		mItemName 					= prefab.name;
		// Zero-padded number format: size 250 gives "d3", so index 7 is named with the prefab name
		// followed by 007.
		mFormat						= "d" + ( size.ToString() ).Length;
		
		if( mScrollView.canMoveVertically )
		{
			// Visible rows plus five spare rows: clip height 400 and cell height 80 give 5 + 5 =
			// 10 rows, and with maxPerLine 3 that makes 30 items, capped at size. When both
			// directions are allowed, the horizontal result wins.
			mItemSize		= (int)((mScrollView.panel.baseClipRegion.w /  mGrid.cellHeight )) + 5;
		}

		if( mScrollView.canMoveHorizontally )
		{
			mItemSize		= (int)((mScrollView.panel.baseClipRegion.z /  mGrid.cellWidth )) + 5;
		}

		mItemSize		*= Mathf.Max( 1, mGrid.maxPerLine );
		

		mItemSize		= Mathf.Min(mItemSize, size);

		if( destoryprefab )
		{
			Destory( );
		}
		
		// The pool only grows; each new copy gets a UIDragScrollView so that dragging it moves
		// this scroll view.
		for( int i = mObjectPool.Count ; i < mItemSize ; ++i )
		{
			GameObject o 		= GameObject.Instantiate( prefab );
			o.transform.parent 	= mGrid.transform;

			UIDragScrollView uiDrag = o.GetComponent<UIDragScrollView>();
			if( null == uiDrag )
			{
				uiDrag = o.AddComponent<UIDragScrollView>( );
			}

			uiDrag.scrollView = mScrollView;
			mObjectPool.Add( o );
		}

		for( int i = mItemSize ; i < mObjectPool.Count ; ++i )
		{
			mObjectPool[i].SetActive( false );
		}

		mItems.Clear( );

		if( resetpos )
		{
			mGrid.SetOffset(0);
			
			// Moves the content back to its start and shifts the panel clip offset by the same
			// distance, so the clip region stays aligned with the content.
			Vector3 v = mStartPos - mTrans.localPosition;

			Vector2 clipoffset = mScrollView.panel.clipOffset;

			clipoffset.x -= v.x;
			clipoffset.y -= v.y;
			
			mScrollView.panel.clipOffset = clipoffset;

			mTrans.localPosition 			= mStartPos;	
		}
		
		int scrolloffset 				= mGrid.positionOffset;		
		for( int i = 0 ; i < mItemSize ; ++i )
		{
			UIRecycleScrollItem item = mObjectPool[i].GetComponent<UIRecycleScrollItem>();

			if( null == item )
			{
				item = mObjectPool[i].AddComponent<UIRecycleScrollItem>();
			}

			// Example: offset 2 with maxPerLine 3 makes item 0 show index 6.
			int index = scrolloffset * mGrid.maxPerLine + i;
			item.SetActive( index < mMaxSize );
			item.Init( index, mMaxSize, IndexofName(index), eve );

			mItems.Add( item );
		}
		
		mGrid.Reposition();
	}


	void Update( ) 
	{
		// Compares world positions, so movement of any parent also triggers Reposition.
		if( mLastPosition == mTrans.position )
		{
			return;
		}

		Reposition();
	}

	public void Reposition( )
	{
		if( 0 == mItems.Count )
		{
			return;
		}

		mLastPosition 	= mTrans.position;


		int scrolloffset 	= GetScrollOffset();

		// Number of rows the view has crossed since the last offset.
		int v 				= Mathf.Abs( mGrid.positionOffset - scrolloffset);
		
		// Scroll down
		if( mGrid.positionOffset < scrolloffset )
		{
			//'v' is the difference between old 'positionOffset' and new.
			for( int i = 0 ; i < v ; ++i )
			{
				for( int j = 0 ; j < Mathf.Max(1, mGrid.maxPerLine) ; ++j )
				{
					// Scrolling down: the front item takes the index after the last item's and
					// moves to the end; indices at or beyond mMaxSize are hidden.
					int lastIndex = mItems[mItems.Count - 1].Index + 1;					
					

					UIRecycleScrollItem item 	= mItems[0];
					item.SetActive( lastIndex < mMaxSize );
					item.gameObject.name 		= IndexofName(lastIndex);
					item.Index 					= lastIndex;

					mItems.RemoveAt( 0 );		
					mItems.Add	   ( item );
				}
			}

			mGrid.SetOffset( scrolloffset );
		}
		else if( mGrid.positionOffset > scrolloffset ) // Scroll Up
		{
			//'v' is the difference between old 'positionOffset' and new.
			for( int i = 0 ; i < v ; ++i )
			{
				for( int j = 0 ; j < Mathf.Max(1, mGrid.maxPerLine) ; ++j )
				{
					// Scrolling up: the last item takes the index before the first item's and
					// moves to the front; once index 0 is reached the step is skipped and the
					// order stays unchanged.
					int firstIndex = mItems[0].Index - 1;

					if( firstIndex < 0 )
					{
						continue;
					}
					
					UIRecycleScrollItem item 	= mItems[mItems.Count - 1];
					item.SetActive( true );
					item.gameObject.name 		= IndexofName(firstIndex);
					item.Index 					= firstIndex;

					mItems.RemoveAt( mItems.Count - 1 );		
					mItems.Insert	   ( 0, item );
				}
			}

			mGrid.SetOffset( scrolloffset );
		}		
	}
	

	protected int GetScrollOffset()
	{
		if( mScrollView.canMoveVertically )
		{
			Vector3 v = mTrans.localPosition - mStartPos;		
			
			// Whole rows scrolled minus two, clamped to 0..mScrollCount: moving up 500 with cell
			// height 80 gives 6 - 2 = 4.
			int val = (int)(v.y / mGrid.cellHeight) - 2;
			val = Mathf.Max(0, val);
			val = Mathf.Min(mScrollCount, val);
			return val;
		}

		if( mScrollView.canMoveHorizontally )
		{
			// Horizontal scrolling moves the content left, so the distance is start minus current.
			Vector3 v = mStartPos - mTrans.localPosition;
			
			int val = (int)(v.x / mGrid.cellWidth ) - 2;
			val = Mathf.Max(0, val);
			val = Mathf.Min(mScrollCount, val);
			return val;
		}

		return 0;

	}

	protected int mScrollCount
	{
		get
		{
			if( 0 == mGrid.maxPerLine )
			{
				return (mMaxSize - mItemSize);
			}
			
			// Highest allowed row offset: 100 items, a pool of 30 and maxPerLine 3 give 70 / 3 + 1
			// = 24.
			return (mMaxSize - mItemSize) / mGrid.maxPerLine + 1;
		}
	}

	string IndexofName( int n)
	{
		return mItemName + n.ToString(mFormat);
	}
}
