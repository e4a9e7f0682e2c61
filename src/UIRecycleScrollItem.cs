using UnityEngine;
using System;

/// <summary>
/// Holds the data index shown by one pooled list entry and passes index changes to a callback,
/// which fires only while the recorded maximum count is above the index.
/// </summary>
public class UIRecycleScrollItem : MonoBehaviour
{
	protected int mIndex;
	protected int mMaxCount;

	protected Action<GameObject, int> _EventIndexChanged;

	public int Index
	{
		get { return mIndex; }
		set 
		{ 
			if( mIndex != value )
			{
				if( ( mMaxCount > value ) && null != _EventIndexChanged )
				{
					_EventIndexChanged( gameObject, value );
				}
			}

			mIndex = value; 
		}
	}

	/// <summary>
	/// Always stores the callback, and fires it once when index is below maxCount.
	/// </summary>
	public void Init(int index, int maxCount, string itemname, Action<GameObject, int> eve )
	{		
		mIndex = index;

		mMaxCount = maxCount;

		gameObject.name = itemname; 

		_EventIndexChanged = eve;

		if( mMaxCount > mIndex && null != _EventIndexChanged )
		{
			_EventIndexChanged( gameObject, mIndex );				
		}
	}
}
