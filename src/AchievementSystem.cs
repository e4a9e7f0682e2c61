/*
 * Reports achievement progress through Unity's Social API, based on the account level, the build
 * slots and the cleared stages. A coroutine waits for the local user to authenticate and then runs
 * all three checks once. After that, every build update event reruns the slot check, and the
 * static checks can also be called from elsewhere. Each check does nothing while the user is
 * unauthenticated, and Report records finished achievements in PlayerPrefs so they are not sent
 * again.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementSystem : MonoBehaviour
{
    static bool isLogin { get { return UnityEngine.Social.localUser.authenticated; } }

    System.Collections.IEnumerator Start()
    {
        // Polls once per frame until authentication succeeds; if it never does, none of the checks
        // run from here.
        while (!isLogin)
            yield return null;

        CheckLevel();
        CheckSlot();
        CheckStage();
    }

    void OnEnable()
    {
        GameManager.BUILD.EventUpdate += EventContruction;
    }

    void OnDisable()
    {
        GameManager.BUILD.EventUpdate -= EventContruction;
    }

    public static void CheckLevel()
    {
        if (!isLogin)
            return;

        // Each level goal gets a percentage capped at 100: at level 15 the three reports are 100,
        // 75 and 50.
        float progress = (float)GameManager.ACCOUNT.accountLevel;

        Report("ACHIEVEMENT_ID_LEVEL_10", Mathf.Min(progress / 10f, 1f) * 100f); //! level 10
        Report("ACHIEVEMENT_ID_LEVEL_20", Mathf.Min(progress / 20f, 1f) * 100f);
        Report("ACHIEVEMENT_ID_LEVEL_30", Mathf.Min(progress / 30f, 1f) * 100f);
    }
    public static void CheckSlot()
    {
        if (!isLogin)
            return;

        // Counts every slot whose state is not NONE, so slots under construction count too; with
        // three such slots the slot goals get 100, 75 and 37.5.
        float progress = 0f;
        for (int i = 0; i < GameManager.BUILD.MAX_BUILD; ++i)
        {
            var state = GameManager.BUILD.GetState(i);
            var level = GameManager.BUILD.GetLevel(i);
            if (state != eBUILD_STATE.NONE)
                ++progress;
            if (level == 10 && state == eBUILD_STATE.COMPLETE)
            {
                if (GameManager.BUILD.GetType(i) == eBUILD_TYPE.WEAPON_SHOP)
                {
                    Report("ACHIEVEMENT_ID_WEAPON_SHOP_MAX", 100f);
                }
                else if (GameManager.BUILD.GetType(i) == eBUILD_TYPE.ARMOR_SHOP)
                {
                    Report("ACHIEVEMENT_ID_ARMOR_SHOP_MAX", 100f);
                }
                else if (GameManager.BUILD.GetType(i) == eBUILD_TYPE.COLOSSEUM)
                {
                    Report("ACHIEVEMENT_ID_COLOSSEUM_MAX", 100f);
                }
            }
        }


        Report("ACHIEVEMENT_ID_SLOT_2", Mathf.Min(progress / 2f, 1f) * 100f);  //! slot
        Report("ACHIEVEMENT_ID_SLOT_4", Mathf.Min(progress / 4f, 1f) * 100f);
        Report("ACHIEVEMENT_ID_SLOT_8", Mathf.Min(progress / 8f, 1f) * 100f);
    }
    public static void CheckStage()
    {
        if (!isLogin)
            return;

        if (GameManager.STAGE.IsClearStage(40))
        {
            Report("ACHIEVEMENT_ID_STAGE_40", 100f);
        }
        if (GameManager.STAGE.IsClearStage(41))
        {
            Report("ACHIEVEMENT_ID_STAGE_41", 100f);
        }
        if (GameManager.STAGE.IsClearStage(42))
        {
            Report("ACHIEVEMENT_ID_STAGE_42", 100f);
        }
        if (GameManager.STAGE.IsClearStage(43))
        {
            Report("ACHIEVEMENT_ID_STAGE_43", 100f);
        }
        if (GameManager.STAGE.IsClearStage(44))
        {
            Report("ACHIEVEMENT_ID_STAGE_44", 100f);
        }
    }

    void EventContruction(int idx)
    {
        CheckSlot();
    }

    static void Report(string key, float progress)
    {
        // PlayerPrefs.GetInt returns 0 for an unknown key, so only keys marked done in the
        // callback below are skipped.
        if (PlayerPrefs.GetInt(key) == 1)
            return;

        Social.ReportProgress(key, progress, (bool success) =>
        {
            // The key is marked done only for a full report the platform accepted, so partial
            // progress keeps being sent again.
            if (progress >= 100f && success)
            {
                PlayerPrefs.SetInt(key, 1);
            }
        });
    }
}
