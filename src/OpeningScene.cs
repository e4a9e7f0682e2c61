/*
 * Plays the opening sequence, then leaves for the tutorial battle on the first run or for the
 * garrison otherwise. The end of playback, the skip button and Escape all lead to PlayGame, which
 * logs a skip or a completion to analytics before loading the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpeningScene : MonoBehaviour
{
    private bool isFirstOpenning
    {
        get
        {
            // A first run means the flag is unset or 1 and the account is still at level 1 or
            // below.
            return PlayerPrefs.GetInt("FIRST_OPENNING", 1) == 1 && GameManager.ACCOUNT.accountLevel <= 1;
        }
        set
        {
            PlayerPrefs.SetInt("FIRST_OPENNING", value ? 1 : 0);
        }
    }

    public UIWidget btnSkip;
    IEnumerator Start()
    {
        AnalyticsManager.OpenningStart();
        AnalyticsManager.CheckAndPlayStep(ePLAY_STEP.openning);

        GameManager.PlayBGM("bgm_openning");
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(0.1f);

        // The skip handler is wired only after a frame and 0.1 seconds have passed.
        btnSkip.SetEventOnClick((go) =>
        {
            this.PlayGame(true);
        });

        UIScreenPlayer player = FindObjectOfType<UIScreenPlayer>();
        yield return new WaitForEndOfFrame();
        // With no UIScreenPlayer in the scene, the opening ends right after the next frame.
        if (null != player)
        {
            while (player.isPlaying)
                yield return null;
        }
        yield return new WaitForEndOfFrame();

        this.PlayGame(false);
    }

    private void PlayGame(bool skip)
    {
        if (skip)
        {
            AnalyticsManager.OpenningSkip();
        }
        else
        {
            AnalyticsManager.OpenningComplete();
        }

        if (isFirstOpenning)
        {
            // The flag is cleared before loading, so every later opening goes to the garrison.
            isFirstOpenning = false;

            BattleManager.SELECT_STAGE = BattleManager.TUTORIAL_STAGE;
            UnityEngine.SceneManagement.SceneManager.LoadScene(GameManager.SCENE_BATTLE);
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(GameManager.SCENE_GARRISON);
        }
    }

    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            this.KeyEscape();
        }
    }

    protected void KeyEscape()
    {
        if (PopupManager.CloseLast(true))
            return;

        this.PlayGame(true);
    }
}
