/*
 * A confirmation popup for refreshing the shop list with cash, which shows the refresh price. OK
 * hides the popup and then calls the callback passed in Params, and Cancel only hides it.
 */
using System;
using UnityEngine;

public class PopupShopRefresh : PopupBase
{
    public class Params : PopupBase.IParam
    {
        public Action EventResultOK;

        public Params(Action eve)
        {
            EventResultOK = eve;
        }
    }

    public UILabel txtTitle;
    public UILabel txtInfo;
    public UILabel txtCash;
    public UIButton btnOK;
    public UIButton btnCancel;
    protected Params mParams;

    void Start()
    {
        txtTitle.text = STR.SYS_POPUP_SHOP_LIST_REFRESH_CASH_TITLE;
        txtInfo.text = STR.SYS_POPUP_SHOP_LIST_REFRESH_CASH_INFO;
        txtCash.text = GameManager.REFRESH_PRICE.ToString();

        btnOK.SetEventOnClick((go) =>
        {
            Hide();

            // mParams is set only in OnShow, so OK expects the popup to have been opened with a
            // Params that holds a callback.
            mParams.EventResultOK();
        });

        btnCancel.SetEventOnClick((go) =>
        {
            Hide();
        });
    }

    protected override void OnShow(IParam param)
    {
        mParams = CAST_PARAM<Params>(param);
    }

    protected override void OnHide() { }
}
