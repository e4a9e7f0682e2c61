/*
 * Restores energy in one of two ways. A finished rewarded video adds one energy and closes the
 * popup, and a failed one shows a message and keeps it open. Paying ENERGY_PRICE in cash after a
 * yes/no confirmation fills energy and logs the gem use.
 */
using UnityEngine;

public class PopupADEnergyCharge : PopupBase {

	public UIButton btnAds;
	public UIButton btnCash;
	public UIButton btnClose;

	public UILabel txtTitle;
	public UILabel txtPrice;

	// Use this for initialization
	void Start () {
		btnClose.SetEventOnClick((go)=>
		{
			Hide();
		});

		btnAds.SetEventOnClick((go)=>
		{
			SDKManager.MOPUB.ShowRewardedVideo((e)=>
			{
				switch (e)
				{
				case eADS_RESULT.FINISHED:
					GameManager.AddEnergy(1);
					Hide();
					break;
				case eADS_RESULT.FAILED:
					PopupMessageBox.Show(STR.POPUP_AD_FAIL);
					break;
				}
			});
		});

		btnCash.SetEventOnClick((go)=>
		{
			PopupMessageBoxYN.Show(STR.SYS_POPUP_USE_CASH.Replace("[#CASH]", GameManager.ENERGY_PRICE.ToString()),(tf)=>
			{
				if (tf)
				{
					// If UseCash returns false, nothing changes and the popup stays open.
					if (GameManager.UseCash(GameManager.ENERGY_PRICE))
					{
						GameManager.FullEnergy();

						Hide();

						AnalyticsManager.GemTrackingUse (GameManager.ENERGY_PRICE, eTRACKING_TYPE.energyMax, eTRACKING_ID.energyMax);
					}
				}
			});
		});

		txtTitle.text = STR.SYS_POPUP_ENERGY_CHARGE;
		txtPrice.text = GameManager.ENERGY_PRICE.ToString();
	}

	protected override void OnShow(IParam param)
	{

	}

	protected override void OnHide ()
	{
	}
}
