/*
 * Offers a rewarded video for a prize. OnShow stores the caller's Params and, when isRefresh is
 * set, draws mType from a weighted table, then shows that prize's count. Pressing show hides the
 * popup before the video plays and later passes the result and mType to EventResult.
 */
using UnityEngine;

public class PopupADView : PopupBase {

	public class Params : IParam
	{
		public bool isRefresh;
		public System.Action<eADS_RESULT, eAD_REWARD_TYPE> EventResult;

		public Params(bool refresh, System.Action<eADS_RESULT, eAD_REWARD_TYPE> eve)
		{
			isRefresh = refresh;
			EventResult = eve;
		}
	}

	public UIButton btnClose;
	public UIButton btnShow;

	public UILabel txtItem;
	public UILabel txtCancel;
	public UILabel txtShow;

	protected eAD_REWARD_TYPE mType;
	protected Params mParams;

	protected CChanceData<eAD_REWARD_TYPE> mChanceData = new CChanceData<eAD_REWARD_TYPE>();

	// Use this for initialization
	void Start ()
	{
		btnClose.SetEventOnClick((go)=>
		{
			Hide();
		});

		btnShow.SetEventOnClick((go)=>
		{
			Hide();

			SDKManager.MOPUB.ShowRewardedVideo((e)=>
			{
				if (mParams != null && mParams.EventResult != null)
				{
					mParams.EventResult(e, mType);
				}
			});
		});

		txtCancel.text = STR.SYS_UI_BNT_CANCEL;
		txtShow.text = STR.SYS_UI_BNT_SHOW_ADS;
	}

	protected override void OnShow(IParam param)
	{
		mParams = CAST_PARAM<Params>(param);
		if (mParams.isRefresh)
		{
			mType = GetRandom();
		}

		// With isRefresh false, mType keeps the value this instance held before.
		int count = GameManager.GetAdsRewardCount(mType);
		// The same count fills all three placeholders, so each reward type's text can use
		// whichever one it needs.
		txtItem.text = STR.To("POPUP_AD_REWARD_",(int)mType).Replace("[#GOLD]", count.ToString()).Replace("[#GEM]", count.ToString()).Replace("[#MAT]", count.ToString());
	}

	protected override void OnHide ()
	{
	}

	/// <summary>
	/// The weight table is filled once, on first use, with weights summing to 60; GOLD_50 carries
	/// 10 of them and GEM_150 carries 1.
	/// </summary>
	eAD_REWARD_TYPE GetRandom()
	{
		if (mChanceData._Count == 0)
		{
			mChanceData.AddData(eAD_REWARD_TYPE.GOLD_50, 10);
			mChanceData.AddData(eAD_REWARD_TYPE.GOLD_100, 8);
			mChanceData.AddData(eAD_REWARD_TYPE.GOLD_150, 5);

			mChanceData.AddData(eAD_REWARD_TYPE.ITEM_202, 7);
			mChanceData.AddData(eAD_REWARD_TYPE.ITEM_203, 7);
			mChanceData.AddData(eAD_REWARD_TYPE.ITEM_204, 7);
			mChanceData.AddData(eAD_REWARD_TYPE.ITEM_205, 7);

			mChanceData.AddData(eAD_REWARD_TYPE.GEM_50, 5);
			mChanceData.AddData(eAD_REWARD_TYPE.GEM_100, 3);
			mChanceData.AddData(eAD_REWARD_TYPE.GEM_150, 1);
		}

		return mChanceData.GetRandom();
	}
}
