/*
 * Builds the stage briefing text for the current game mode from BattleManager state and shows it
 * under a fixed speaker name. The start button only hides the popup.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/************************************************************************/
/* 스테이지 안내                                                         */
/************************************************************************/
public class PopupStageAlarm : PopupBase
{
    public UIButton btnStart;

    public UILabel txtName;
    public UILabel txtMessage;

    void Start()
    {
        txtName.text = STR.TXT_PINK_FAIRY;

        btnStart.SetEventOnClick((go) =>
        {
            Hide();
        });
    }

    protected override void OnShow(IParam param)
    {
        int time = BattleManager.stageInfoRow.m_LimitTime;
        // Splits the limit time into minutes and two-digit seconds; 90 seconds becomes "1:30".
        int min = time / 60;
        int sec = time % 60;
        int maxWave = BattleManager.maxWave;

        StringBuilder builder = new StringBuilder();

        switch(BattleManager.gameMode)
        {
            case eGAME_MODE.NORMAL:
            case eGAME_MODE.HOLYWAR:
                builder.Append(STR.POPUP_STAGE_ALARM_MESSAGE);
                // Normal and holy-war modes fill both the wave count and the time limit into the
                // template. Infinite mode fills only the time. Experience mode picks a whole
                // message by character index with no placeholders.
                builder.Replace("[#WAVE]", maxWave.ToString());
                builder.Replace("[#TIME]", min + ":" + sec.ToString("d2"));
                break;

            case eGAME_MODE.INFINITE:
                builder.Append(STR.POPUP_STAGE_ALARM_COLOSSEUM);
                builder.Replace("[#TIME]", min + ":" + sec.ToString("d2"));
                break;

            case eGAME_MODE.EXPERIENCE:
                builder.Append(STR.To("POPUP_STAGE_ALARM_EXPERIENCE_", BattleManager.EXPERIENCE_CHARACTER));
                break;
        }
        
        txtMessage.text = builder.ToString();
    }

    protected override void OnHide() { }
}
