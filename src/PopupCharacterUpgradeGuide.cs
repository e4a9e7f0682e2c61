/*
 * Shows the upgrade guide with a toggle that writes the inverse of its value to
 * GameManager.SHOW_UPGRADE_GUIDE, the flag PopupCharacterUpgrade checks on every show before
 * opening this popup.
 */
using UnityEngine;

public class PopupCharacterUpgradeGuide : PopupBase
{
    public UISprite btnClose;
    public UILabel txtTitle;
    public UILabel txtContent;
    public UILabel txtDoNotShowAgain;
    public UIToggle tgDoNotShowAgain;

	void Start ()
    {
        btnClose.SetEventOnClick(a => Hide());
        txtTitle.text = STR.SYS_POP_POINT_UPGRADE_GUIDE_TITLE;
        txtContent.text = STR.SYS_POP_POINT_UPGRADE_GUIDE_CONTENT;
        // The toggle shows the inverse of the flag: checked means the guide will not open again.
        tgDoNotShowAgain.value = GameManager.SHOW_UPGRADE_GUIDE == false;
        tgDoNotShowAgain.SetEventOnClick(go =>
        {
            GameManager.SHOW_UPGRADE_GUIDE = !tgDoNotShowAgain.value;
        });
        txtDoNotShowAgain.text = STR.SYS_TEXT_DO_NOT_SHOW_AGAIN;
	}

    protected override void OnShow(IParam param)
    {
    }

    protected override void OnHide()
    {
    }
}
