/*
 * Offers revive choices after a defeat: a free ad-based continue, a paid continue, and an exit to
 * the defeat result. The caller supplies both continue actions, and the popup counts the free
 * revives used. Update shows or hides the free button every frame and moves the cash button to the
 * centre when the free one is hidden. The back key cannot close it.
 */
using UnityEngine;
using LC.MiniJSON;
using System;

public class PopupGameOver : PopupBase
{
	public UIButton btnContinueCoin;
	public UIButton btnContinueCash;
	public UIButton btnExit;
	public UILabel txtRemainRevival;
	public UILabel txtRevivalCost;

	public UILabel txtGameover;
	public UILabel txtFree;
	public UILabel txtFreeAds;
	public UILabel txtBuffFree;
	public UILabel txtBuffCash;
	public UILabel txtBacktoTop;

	public class Params : PopupBase.IParam {

		public Action EventTabContinueAds;
		public Action EventTabContinueCash;
	}
	protected Params mParams;

	/// <summary>
	/// Reset in OnShow only when the battle's revival count is 0, so it carries over between shows
	/// within one run.
	/// </summary>
	int mFreeRevivalCount = 0;

	public override bool IsKeyClose {
		get {
			return false;
		}
	}

	void Start()
	{
		btnContinueCoin.SetEventOnClick( ( GameObject go ) => {
            if( null != mParams ) {
			    // The free count grows only when an ad action was supplied.
			    if( mParams.EventTabContinueAds != null ) {
				    mParams.EventTabContinueAds();
				    ++mFreeRevivalCount;
			    }
            }
		});
		btnContinueCash.SetEventOnClick( ( GameObject go ) => {
            if (null != mParams) {
                if (mParams.EventTabContinueCash != null) {
                    mParams.EventTabContinueCash();
                }
            }
		});

		btnExit.SetEventOnClick( ( GameObject go ) => {
			Hide();
			PopupResult.ShowDefeat();
		});
		this.txtRevivalCost.text = GameManager.REVIVAL_PRICE.ToString();
		this.txtGameover.text = STR.POPUP_GAMEOVER_TEXT;
		this.txtFree.text = STR.POPUP_GAMEOVER_FREE;
		this.txtFreeAds.text = STR.POPUP_GAMEOVER_ADS;
		this.txtBuffFree.text = STR.POPUP_GAMEOVER_FREE_BUFF;
		this.txtBuffCash.text = STR.POPUP_GAMEOVER_CASH_BUFF;
		this.txtBacktoTop.text = STR.SYS_UI_BTN_BACK_TO_TOP;
	}

	void Update() {
		this.btnContinueCoin.SetActive( canFreeRevival );
		Vector3 pos = this.btnContinueCash.transform.position;
		pos.x = canFreeRevival ? 194f : 0f;
		this.btnContinueCash.transform.position = pos;
		pos = this.btnContinueCoin.transform.position;
		pos.x = canFreeRevival ? -194f : 0f;
		this.btnContinueCoin.transform.position = pos;
	}

	/// <summary>
	/// In HOLYWAR mode the count starts at 0 and only grows, so the free button stays hidden.
	/// Otherwise counts 0 and 1 pass, so after two free revives the count of 2 hides the button.
	/// </summary>
	bool canFreeRevival {
		get {
			// 성전인 경우 또는 firstTime일때 한번 있는 기회를 놓치기 때문에 -1로 체크한다.
			if( BattleManager.gameMode == eGAME_MODE.HOLYWAR ) {
				return mFreeRevivalCount < 0;
			}
			return mFreeRevivalCount <= 1;
		}
	}

	protected override void OnShow( PopupBase.IParam param )
	{
		mParams = CAST_PARAM<Params>( param );

		if( BattleManager.revivalCount == 0 ) {
			mFreeRevivalCount = 0;
		}

		// The remaining count is max minus used; for example, with a max of 3 and 1 used it shows
		// 2.
		this.txtRemainRevival.text = STR.SYS_POPUP_RETRY_COUNT.Replace( "[#COUNT]", (BattleManager.REVIVAL_MAX - BattleManager.revivalCount).ToString() );
	}

	protected override void OnHide()
	{
	}
}
