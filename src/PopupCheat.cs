/*
 * A developer panel that edits account currencies, materials and level, rewrites building and
 * stage state, and reloads scenes. Its controls appear only when the key stored in PlayerPrefs
 * under CHEAT_KEY equals a fixed string. OnShow copies the current values into the inputs, and
 * Update writes every parseable input back to the account each frame, so typed values take effect
 * at once. Several buttons reload the garrison scene after changing stored data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupCheat : PopupBase
{
    public UIWidget btnHide;
    public GameObject goCheatUI;
    public UIInput inputCoin;
    public UIInput inputCash;
    public UIInput inputMedal;
    public UIInput inputPoint;
    public UIInput inputMat2;
    public UIInput inputMat3;
    public UIInput inputMat4;
    public UIInput inputMat5;
    public UIInput inputAccountLv;

    public UIButton btnRestart;
    public UIButton btnReadyBuild;
    public UIButton btnStageClear;
    public UIButton btnClearBuild;
    public UIButton btnStageReset;
    public UIButton btnSoundTool;
    public UIButton btnResetAll;
    public UIToggle tgSoundTest;

    void Start()
    {
        btnHide.SetEventOnClick(go =>
        {
            Hide();
        });
        btnRestart.SetEventOnClick(go =>
            {
                SceneManager.LoadScene(GameManager.SCENE_GARRISON);
            });

        btnReadyBuild.SetEventOnClick(go =>
            {
                // For each building slot with a table row for its type and level, sets the wave to
                // the row's build wave if it is under construction or to its reward wave if it is
                // complete.
                for (int i = 0; i < GameManager.BUILD.MAX_BUILD; ++i)
                {
                    var buildtype = GameManager.BUILD.GetType(i);
                    var buildlevel = GameManager.BUILD.GetLevel(i);
                    var state = GameManager.BUILD.GetState(i);
                    var row = TableManager._DATA_BUILD.GetRow(buildtype, buildlevel);
                    if (row == null) continue;

                    if (state == eBUILD_STATE.CONSTRUCT)
                        GameManager.BUILD.SetWave(i, row.m_BuildWave);
                    if (state == eBUILD_STATE.COMPLETE)
                        GameManager.BUILD.SetWave(i, row.m_RewardWave);
                }

                SceneManager.LoadScene(GameManager.SCENE_GARRISON);
            });
        btnStageClear.SetEventOnClick(go =>
            {
                // Marks every stage in the stage table as cleared; the stage reset button sets
                // them all back to NEW.
                foreach (var row in TableManager._DATA_STAGE_INFO.m_Data.Values)
                {
                    GameManager.STAGE.SetStageState(row.m_UniqueIndex, eSTAGE_STATE.CLEAR);
                }
            });
        btnClearBuild.SetEventOnClick(go =>
            {
                for (int i = 0; i < GameManager.BUILD.MAX_BUILD; ++i)
                {
                    // Each slot is destroyed and then set to locked.
                    GameManager.BUILD.Distroy(i);
                    GameManager.BUILD.SetState(i, eBUILD_STATE.LOCK);
                }
            });
        btnStageReset.SetEventOnClick(go =>
            {
                foreach (var row in TableManager._DATA_STAGE_INFO.m_Data.Values)
                {
                    GameManager.STAGE.SetStageState(row.m_UniqueIndex, eSTAGE_STATE.NEW);
                }
            });

        btnSoundTool.SetEventOnClick(go =>
        {
			SceneManager.LoadScene(GameManager.SCENE_SOUND);
        });
        btnResetAll.SetEventOnClick(go =>
            {
                // Deletes every PlayerPrefs key, including the stored cheat key, before resetting
                // data and reloading.
                PlayerPrefs.DeleteAll();
                GameManager.DataReset();
                SceneManager.LoadScene(GameManager.SCENE_GARRISON);
            });

        // Sound test mode is stored as 1 or 0.
        tgSoundTest.value = GameManager.SOUND_TEST_MODE == 1;
        tgSoundTest.SetEventOnClick(go =>
            {
                GameManager.SOUND_TEST_MODE = tgSoundTest.value ? 1 : 0;
            });
    }

    protected override void OnShow(IParam param)
    {
        // Inputs must be filled here because Update writes them back every frame; stale text would
        // otherwise overwrite the account.
        inputAccountLv.value = GameManager.ACCOUNT.accountLevel.ToString();
        inputCoin.value = GameManager.ACCOUNT.totalCoin.ToString();
        inputCash.value = GameManager.ACCOUNT.totalCash.ToString();
        inputMedal.value = GameManager.ACCOUNT.totalMedal.ToString();
        inputPoint.value = GameManager.ACCOUNT.totalUpPoint.ToString();
        inputMat2.value = GameManager.GetMaterial(eITEM_INDEX.MAT_202).ToString();
        inputMat3.value = GameManager.GetMaterial(eITEM_INDEX.MAT_203).ToString();
        inputMat4.value = GameManager.GetMaterial(eITEM_INDEX.MAT_204).ToString();
        inputMat5.value = GameManager.GetMaterial(eITEM_INDEX.MAT_205).ToString();
     }

    protected override void OnHide()
    {
     }


    void Update()
    {
        // Checked every frame, so a key set elsewhere shows the panel without reopening it.
        goCheatUI.SetActive(isCheatEnable);
        if (isCheatEnable == false)
            return;

        // Each input that parses as an int overwrites its value every frame, while empty or
        // non-numeric text changes nothing: "150" sets totalCoin to 150, but "abc" leaves it as it
        // is.
        int value = 0;
        if (int.TryParse(inputCoin.value, out value)) GameManager.ACCOUNT.totalCoin = value;
        if (int.TryParse(inputCash.value, out value)) GameManager.ACCOUNT.totalCash = value;
        if (int.TryParse(inputMedal.value, out value)) GameManager.ACCOUNT.totalMedal = value;
        if (int.TryParse(inputPoint.value, out value)) GameManager.ACCOUNT.totalUpPoint = value;
        if (int.TryParse(inputMat2.value, out value)) GameManager.SetMaterial(eITEM_INDEX.MAT_202, value);
        if (int.TryParse(inputMat3.value, out value)) GameManager.SetMaterial(eITEM_INDEX.MAT_203, value);
        if (int.TryParse(inputMat4.value, out value)) GameManager.SetMaterial(eITEM_INDEX.MAT_204, value);
        if (int.TryParse(inputMat5.value, out value)) GameManager.SetMaterial(eITEM_INDEX.MAT_205, value);
        if (int.TryParse(inputAccountLv.value, out value))
        {
            // A level is accepted only if the account level table has a row for it; a typed level
            // with no row is ignored.
            var row = TableManager._DATA_ACCOUNTLEVEL.GetRow(value);
            if (row != null)
                GameManager.ACCOUNT.accountLevel = value;
        }
    }

    /// <summary>
    /// True only on an exact, case-sensitive match of the stored key.
    /// </summary>
    public static bool isCheatEnable
    {
        get
        {
            return cheatkey == "CHEAT_KEY_PLACEHOLDER";
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs, so it persists across launches until deleted.
    /// </summary>
    public static string cheatkey
    {
        get
        {
            return PlayerPrefs.GetString("CHEAT_KEY");
        }
        set
        {
            PlayerPrefs.SetString("CHEAT_KEY", value);
        }
    }

}
