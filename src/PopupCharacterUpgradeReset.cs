/*
 * Resets all of the selected character's upgrades in exchange for premium currency. Both the price
 * and the returned points come from the upgrade-point row of the current level, computed as one
 * plus the sum of the row upgrades. PopupCharacterUpgrade uses the same rule, so the text set in
 * OnShow matches what the OK button charges.
 */
using UnityEngine;

public class PopupCharacterUpgradeReset : PopupBase
{
    public UIButton btnClose;
    public UIButton btnOK;
    public UILabel txtPoint;
    public UILabel txtContent;

    void Start()
    {
        btnClose.SetEventOnClick(a => Hide());
        btnOK.SetEventOnClick(a =>
        {
            var ChaUpgradeList = TableManager._DATA_CHA_POINTUPGRADE.GetList(BattleManager.SELECT_CHARACTER);
            int upgradeLevel = 1;
            foreach (var row in ChaUpgradeList)
            {
                upgradeLevel += GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
            }

            var pointrow = TableManager._DATA_UPGRADEPOINT.GetRow(upgradeLevel);
            // With no row for the current level, nothing is charged or reset.
            if (pointrow == null)
                return;

            // Upgrades are zeroed and points returned only when UseCash reports success; otherwise
            // the popup stays open.
            if (GameManager.UseCash(pointrow.m_ResetGem))
            {
                foreach (var row in ChaUpgradeList)
                {
                    GameManager.CHARACTER.SetUpgrade(row.m_UniqueIndex, 0);
                }
                GameManager.ACCOUNT.totalUpPoint += pointrow.m_ReturnPoint;

                Hide();
            }
        });
    }

    protected override void OnShow(IParam param)
    {
        UpdateText();
    }

    protected override void OnHide()
    {
    }

    private void UpdateText()
    {
        var ChaUpgradeList = TableManager._DATA_CHA_POINTUPGRADE.GetList(BattleManager.SELECT_CHARACTER);
        int upgradeLevel = 1;
        foreach (var row in ChaUpgradeList)
        {
            upgradeLevel += GameManager.CHARACTER.GetUpgrade(row.m_UniqueIndex);
        }

        var pointrow = TableManager._DATA_UPGRADEPOINT.GetRow(upgradeLevel);
        // With no row, the labels keep whatever text they held before.
        if (pointrow == null)
            return;

        txtContent.text = STR.SYS_POP_POINT_UPGRADE_RESET_INFO.Replace("[#VALUE]", pointrow.m_ResetGem.ToString());
        txtPoint.text = pointrow.m_ReturnPoint.ToString();
    }
}
