/*
 * Lists the level-1 building rows for the index in Params.mIndex. The row list and its items are
 * built once per instance and reused on later shows, with only the scroll position reset. Tapping
 * an item opens PopupConstruction; confirming there plays the effect, constructs the row at
 * mIndex, records the build play step and hides this popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupBuilding : PopupBase
{
	public class Params : IParam
	{
		public int mIndex;
		public Params(int index){mIndex = index;}
	}

	public UIButton btnHide;

	public UIScrollView scrView;
	public UIGrid gridList;
	public GameObject prefabListItem;

	protected Params mParams;
	List<Data_BuildRow> mDataList = new List<Data_BuildRow>();
	List<UIBuildListItem> mItemList = new List<UIBuildListItem>();

	void Start()
	{
		btnHide.SetEventOnClick((go)=>
		{
			Hide();
		});
	}

	protected override void OnShow(IParam param)
	{
		mParams = CAST_PARAM<Params>(param);
		CreateTable();
		CreateList();
	}

	protected override void OnHide()
	{
	}

	void CreateTable()
	{
		if (mDataList.Count == 0)
		{
			foreach (Data_BuildRow row in TableManager._DATA_BUILD.m_Data.Values)
			{
				if (row.m_Level == 1)
					mDataList.Add (row);
			}
		}
	}

	void CreateList()
	{
		if (mItemList.Count == 0)
		{
			foreach (Data_BuildRow row in mDataList)
			{
				GameObject go = GameObject.Instantiate(prefabListItem);
				go.transform.parent = gridList.transform;

				UIBuildListItem item = go.GetComponent<UIBuildListItem>();
				item.SetScrollView(scrView);
				item.SetData(row);
				item.EventTabBG = EventTabBG;

				mItemList.Add(item);
			}

			// The grid is laid out only when items are first created; ResetPosition below runs on
			// every show.
			gridList.Reposition();
		}

		scrView.ResetPosition();
	}

	void EventTabBG(UIBuildListItem item)
	{
		PopupManager.ActivePopup<PopupConstruction>(new PopupConstruction.Params()
		{
			row = item.mRow,
			EventTabYes = (row)=>
			{
				GameManager.PlayFX("fx_building");

				// mParams is read when the confirm fires, so it uses the index from the latest
				// OnShow.
				GameManager.BUILD.Construction(mParams.mIndex, row);
                
                AnalyticsManager.CheckAndPlayStep(ePLAY_STEP.build);

                Hide();
			}
		});
	}
}
