/*
 * Shows the ad reward given in Params for 1.5 seconds, then hides itself. The count text comes
 * from GetAdsRewardCount, and both icon sprite names are built from the enum's integer value.
 */
using UnityEngine;
using System.Collections;

public class PopupADReward : PopupBase {

	public class Params : IParam
	{
		public eAD_REWARD_TYPE type;
		public Params(eAD_REWARD_TYPE t) {type = t;}
	}

	public UISprite spIconS;
	public UISprite spIconM;
	public UILabel txtCount;

	public override bool IsKeyClose {get {return false;}}

	void Start()
	{
	}
	
	protected override void OnShow(IParam param)
	{
		eAD_REWARD_TYPE type = CAST_PARAM<Params>(param).type;

		txtCount.text = "+" + GameManager.GetAdsRewardCount(type);
		spIconS.spriteName = STR.To("POPUP_AD_REWARD_ICON_S_", (int)type);
		spIconM.spriteName = STR.To("POPUP_AD_REWARD_ICON_M_", (int)type);

		StartCoroutine(coHide());
	}

	protected override void OnHide ()
	{
	}

	IEnumerator coHide()
	{
		yield return new WaitForSeconds(1.5f);

		Hide();
	}
}
