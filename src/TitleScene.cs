/*
 * Sets up the title scene. On Awake it seeds a brand-new account with two finished shops and keeps
 * the screen awake. Start then plays the title music, opens the title panel and starts a login
 * when auto login or new login is requested. Escape closes the last popup or asks to quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleScene : MonoBehaviour
{
    void Awake()
    {
        this.SuppotFirstPlay();

#pragma warning disable 0618
        //! disable screen saver!!
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
#pragma warning restore 0618
    }

    IEnumerator Start()
    {
        GameManager.PlayBGM("bgm_title");

        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);

        PanelManager.ActivePanel<PanelTitle>();

        if (SDKManager.GPGS.isLogin == false)
        {
            if (SDKManager.GPGS.AUTO_LOGIN || SDKManager.GPGS.NEW_LOGIN)
            {
                // NEW_LOGIN is cleared before Login, so it triggers only one attempt.
                SDKManager.GPGS.NEW_LOGIN = false;
                SDKManager.GPGS.Login();
            }
        }
    }

    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            this.KeyEscape();
        }
    }

    private void SuppotFirstPlay()
    {
        // A fresh account is level 1 with 0 exp; slot 0 gets the armor shop and slot 1 the weapon
        // shop, each only when that slot's type is still NONE.
        if (GameManager.ACCOUNT.accountLevel == 1
         && GameManager.ACCOUNT.accountExp == 0)
        {
            eBUILD_TYPE[] list = { eBUILD_TYPE.ARMOR_SHOP, eBUILD_TYPE.WEAPON_SHOP };
            for (int i = 0; i < list.Length; ++i)
            {
                var type = GameManager.BUILD.GetType(i);
                if (type == eBUILD_TYPE.NONE)
                {
                    GameManager.BUILD.SetType(i, list[i]);
                    GameManager.BUILD.SetState(i, eBUILD_STATE.COMPLETE);
                }
            }
        }
    }

    protected void KeyEscape()
    {
        if (PopupManager.CloseLast(true))
            return;

        PopupMessageBoxYN.Show(STR.SYS_POPUP_GAME_EXIT, (b) => { if (b) Application.Quit(); });
    }
}
