/*
 * Entry screen for a colosseum stage, opened with a Params holding a stage index and a level.
 * OnShow fills the labels from the params, the account's medals and the stage table's energy cost.
 * It fills score and rank later, when the Google Play Games score callback arrives. The start
 * button checks energy against the same stage row and either opens the energy charge popup or
 * loads the battle scene for that stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;

public class PopupColosseumEnter : PopupBase
{
    public class Params : IParam
    {
        public int mStageIndex;
        public int mLevel;

        public Params(int stageindex, int lv)
        {
            mStageIndex = stageindex;
            mLevel = lv;
        }
    }

    public UIButton btnClose;
    public UIButton btnStart;

    public UILabel txtLevel;
    public UILabel txtPoint;
    public UILabel txtRank;
    public UILabel txtComment;
    public UILabel txtMonsterLevel;
    public UILabel txtMedal;
    public UILabel txtEnergyCost;

    /// <summary>
    /// Set in OnShow and read by the start button, so the button needs OnShow to have run first.
    /// </summary>
    protected Params mParams;

    void Start()
    {
        btnClose.SetEventOnClick(go => Hide());
        btnStart.SetEventOnClick(go =>
            {
                var row = TableManager._DATA_STAGE_INFO.GetRow(mParams.mStageIndex);
                if (row != null )
                {
                    // Too little energy opens the energy charge popup instead of starting the
                    // battle.
                    if (GameManager.GetEnergy() < row.m_Energy)
                    {
                        PopupManager.ActivePopup<PopupADEnergyCharge>();
                    }
                    else
                    {
                        // The stage index is stored before loading so the battle scene can read
                        // it; Unity applies LoadScene at the end of the frame, so the energy use
                        // below still runs.
                        BattleManager.SELECT_STAGE = mParams.mStageIndex;
                        SceneManager.LoadScene(GameManager.SCENE_BATTLE);

                        GameManager.UseEnergy(row.m_Energy);
                    }
                }
                else
                {
                        PopupMessageBox.Show("Can't Entered Colosseum - " + mParams.mStageIndex);
                }
            });
    }

    protected override void OnShow(IParam param)
    {
        mParams = CAST_PARAM<Params>(param);

        txtComment.text = STR.SYS_COLOSSEUM_COMMENT;
        txtMonsterLevel.text = "SYS_COLOSSEUM_MONSTER_LEVEL_".To(mParams.mLevel);

        // Defaults shown until the score callback arrives, and kept if it never does.
        txtPoint.text = "0";
        txtRank.text = string.Empty;

        txtLevel.text = mParams.mLevel.ToString();

        txtMedal.text = GameManager.ACCOUNT.totalMedal.ToString();

        SDKManager.GPGS.LoadScores(data =>
        {
            txtPoint.text = data.value.ToString();
            // Ranks above 9999 are capped in the text, so a rank of 12000 shows as 9999+.
            if (data.rank > 9999)
            {
                txtRank.text = STR.SYS_UI_RANK.Replace("[#RANK]", "9999+");
            }
            else
            {
                txtRank.text = STR.SYS_UI_RANK.Replace("[#RANK]", data.rank.ToString());
            }
        });

        var row = TableManager._DATA_STAGE_INFO.GetRow(mParams.mStageIndex);
        if (row != null )
        {
            // The cost is shown negated as a deduction: an m_Energy of 5 shows as -5.
            txtEnergyCost.text = ((-row.m_Energy).ToString());
        }
    }

    protected override void OnHide()
    { }

}
