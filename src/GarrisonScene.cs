/*
 * Runs the garrison town scene. Start shows a loading panel, loads the camp scene additively,
 * builds one info label per build area, spawns the selected main character, fades the loader out
 * and opens the main panel. Each frame, Update respawns the main character when the selection
 * changes and slides the camp camera after the scroll transform, repositioning the character info
 * and build labels when the camera moves. Build update events refresh the matching label, pending
 * gifts are shown one popup at a time, and Escape closes the last popup or asks to quit.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarrisonScene : MonoBehaviour
{
    protected BuildRoot mBuildRoot = null;
    /// <summary>
    /// Found lazily on first use and then cached; a null result is looked up again on the next
    /// access.
    /// </summary>
    public BuildRoot buildRoot { get { if (null == mBuildRoot) mBuildRoot = FindObjectOfType<BuildRoot>(); return mBuildRoot; } }

    public Transform trCameraScroll;
    public Transform trBuildInfos;
    public Transform trCharacterInfo;

    string lastMainCharacter = string.Empty;
    List<GameObject> mainObjectList = new List<GameObject>();

    protected List<UIBuildInfo> uiBuildInfo = new List<UIBuildInfo>();
    List<Data_ChaRow> mTableList = new List<Data_ChaRow>();

    void Awake()
    {
        Time.timeScale = 1f;
        GameManager.SetUpQualityMode();
    }

    IEnumerator Start()
    {
        SDKManager.MOPUB.RequestAds();
        SDKManager.RequestPurchase();

        GameManager.PlayBGM("bgm_maintown");

        PanelManager.ActivePanel<PanelLoading>(null);

        PanelLoading loading = null;
        // Polls each frame until PanelManager reports a PanelLoading as the active panel, because
        // its text label is needed below.
        while (loading == null)
        {
            loading = PanelManager._ActivePanel as PanelLoading;
            yield return null;
        }
        var txtProgress = loading.txtText;
        txtProgress.text = "Loading..0%";

        yield return null;

        GC.Collect();

        var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameManager.SCENE_CAMP, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        while (!async.isDone)
        {
            // The label shows load progress as a rounded percentage; for example, progress 0.456
            // becomes "Loading..46%".
            float progress = async.progress * 100.0f;
            txtProgress.text = "Loading.." + Mathf.RoundToInt(progress) + "%";
            yield return true;
        }

        // Label creation and buildRoot.Create run only after the additive camp scene load has
        // completed.
        CreateBuildUI();

        yield return null;
        txtProgress.text = "Loading..100%";

        buildRoot.Create();

        yield return null;

        UpdateMainCharacter();

        yield return null;

        yield return new WaitForSeconds(1.0f);

        float fade = 0.5f;
        TweenAlpha.Begin(loading.mainObject.gameObject, fade, 0f);

        yield return new WaitForSeconds(fade);

        PanelManager.ActivePanel<PanelMain>();

        if (TutorialManager.isGarrisonTutorial)
        {
            PopupManager.ActivePopup<PopupTutorialGarrison>();
        }

        // Analytics
        AnalyticsManager.CheckAndPlayStep(ePLAY_STEP.garrison);

        StartCoroutine(this.coUpdateGift());
    }

    void Update()
    {
        UpdateMainCharacter();
        UpdateCamera();
    }

    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            this.KeyEscape();
        }
        if (Input.GetKeyDown(KeyCode.F12))
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameManager.SCENE_TITLE, UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }

    void OnEnable()
    {
        GameManager.BUILD.EventUpdate += EventBuildUpdate;
    }

    void OnDisable()
    {
        GameManager.BUILD.EventUpdate -= EventBuildUpdate;
    }

    GameObject goMainCharacter { get { return mainObjectList.Count <= 0 ? null : mainObjectList[0]; } }

    public void UpdateMainCharacter()
    {
        // Called every frame: an empty selection defaults to "1", and nothing happens while the
        // selection matches the one already spawned.
        if (string.IsNullOrEmpty(BattleManager.SELECT_CHARACTER))
        {
            BattleManager.SELECT_CHARACTER = "1";
        }
        if (lastMainCharacter == BattleManager.SELECT_CHARACTER)
            return;

        // Every object in the list is destroyed, not just the main one, so a selection change also
        // clears characters added by MakeOtherCharacter.
        for (int i = 0; i < mainObjectList.Count; ++i)
        {
            if (null != mainObjectList[i])
                DestroyImmediate(mainObjectList[i]);
        }
        mainObjectList.Clear();

        // lastMainCharacter is updated before the prefab load, so a missing prefab leaves no
        // character and is not retried until the selection changes.
        lastMainCharacter = BattleManager.SELECT_CHARACTER;
        Data_ChaRow cha = TableManager._DATA_CHA.GetRow(lastMainCharacter);
        var prefab = Resources.Load("Prefabs/Camp/character/" + cha.m_Face);
        if (null == prefab)
            return;
        mainObjectList.Add(Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject);
        goMainCharacter.transform.localPosition = new Vector3(0f, 0f, -30f);
    }

    void MakeOtherCharacter()
    {
        this.InitializeTable();

        // Side characters alternate around the centre at z -55: with the main character already at
        // index 0, the x positions run 40, -40, 80, -80 and so on.
        Vector3 localPos = new Vector3(0f, 0f, -55f);
        for (int i = 0; i < mTableList.Count; ++i)
        {
            string key = mTableList[i].m_UniqueIndex;
            if (key == lastMainCharacter)
                continue;

            Data_Shop_CharacterRow shopCharacterRow = TableManager._DATA_SHOP_CHARACTER.GetRow(key);
            if (shopCharacterRow == null)
                continue;

            eCHARACTER_STATE state = GameManager.CHARACTER.GetCharacterState(key);
            if (eCHARACTER_STATE.UNLOCK == state)
            {
                var prefab = Resources.Load("Prefabs/Camp/character/" + mTableList[i].m_Face);
                if (null == prefab)
                    continue;

                if (mainObjectList.Count % 2 == 1)
                {
                    localPos.x = Mathf.Abs(localPos.x) + 40f;
                }
                else
                {
                    localPos.x *= -1f;
                }

                var instanceObject = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                instanceObject.transform.localPosition = localPos;
                instanceObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                mainObjectList.Add(instanceObject);
            }
        }
    }

    void UpdateCamera()
    {
        if (CampCamera.mainCamera == null)
            return;

        var cam = CampCamera.mainCamera.transform;

        var pos = cam.position;
        // The camera's x follows the scroll transform at a tenth of its x; for example, a scroll x
        // of 250 puts the camera at x 25.
        pos.x = trCameraScroll.position.x * 0.1f;
        if (cam.position != pos)
        {
            cam.position = pos;

            this.OnScrollCamera(); //!! for opti
        }
    }

    System.Collections.IEnumerator coUpdateGift()
    {
        // Waits until a gift is queued, then handles only the first one; every path restarts this
        // coroutine for the next gift.
        while (SDKManager.giftList.Count == 0)
            yield return null;

        var gift = SDKManager.giftList[0];
        eITEM_INDEX eItemIndex = (eITEM_INDEX)gift.index;
        if (eItemIndex != eITEM_INDEX.NONE)
        {
            string szMsg = STR.POPUP_PUSH_GIFT.Replace("[#ITEM]", STR.To("SYS_ITEM_", gift.index)).Replace("[#COUNT]", gift.count.ToString());

            PopupMessageBox.Show(szMsg, () =>
            {
                // Removal by unique id happens only when the popup callback runs, so the gift
                // stays queued until then.
                SDKManager.giftList.RemoveAll(a => a.unique == gift.unique);

                GameManager.AddMaterial(eItemIndex, gift.count);
                if (eItemIndex == eITEM_INDEX.CASH)
                {
                    AnalyticsManager.GemTrackingAdd(gift.count, eTRACKING_TYPE.pushGift, eTRACKING_ID.pushGem);
                }

                StartCoroutine(this.coUpdateGift());
            });
        }
        else
        {
            // A gift whose item is NONE is dropped with no popup and no reward.
            SDKManager.giftList.RemoveAll(a => a.unique == gift.unique);
            StartCoroutine(this.coUpdateGift());
        }
    }

    void OnScrollCamera()
    {
        if (goMainCharacter != null && (bool)CampCamera.mainCamera)
        {
            // character info
            var characterPos = goMainCharacter.transform.position;
            var characterUIPos = CampToUIPosition(characterPos);
            // The character info keeps a UI world y of 0 and only follows the character
            // horizontally.
            characterUIPos.y = 0f;

            trCharacterInfo.position = characterUIPos;
        }

        // build info
        for (int i = 0; i < uiBuildInfo.Count; ++i)
        {
            UIBuildInfo info = uiBuildInfo[i];
            // Labels and build areas are matched by index; a missing area leaves its label where
            // it was.
            BuildArea area = buildRoot.GetArea(i);
            if (null == area)
                continue;

            var trBuildInfoPos = area.trUINamePoint.position;

            info.transform.localPosition = CampToUIPosition(trBuildInfoPos);
        }
    }

    void EventBuildUpdate(int idx)
    {
        // Refreshes the label for that slot when one exists; when the slot has just entered
        // CONSTRUCT, Restock is called for it.
        if (uiBuildInfo.Count > idx && idx >= 0)
            uiBuildInfo[idx].SetData(idx);

        eBUILD_STATE state = GameManager.BUILD.GetState(idx);
        if (state == eBUILD_STATE.CONSTRUCT)
        {
            GameManager.Restock(idx);
        }
    }

    public GameObject prefabBuildInfo;
    void CreateBuildUI()
    {
        // build info
        while (buildRoot.GetCount() > uiBuildInfo.Count)
        {
            GameObject go = Instantiate<GameObject>(prefabBuildInfo);
            go.transform.parent = trBuildInfos;
            uiBuildInfo.Add(go.GetComponent<UIBuildInfo>());
        }

        for (int i = 0; i < uiBuildInfo.Count; ++i)
        {
            uiBuildInfo[i].SetData(i);

            BuildArea area = buildRoot.GetArea(i);
            if (null == area)
                continue;

            uiBuildInfo[i].transform.localPosition = CampToUIPosition(area.trUINamePoint.position);
        }
    }

    Vector3 CampToUIPosition(Vector3 pos)
    {
        // Projects a camp world point to screen space and then into the UI camera's world space;
        // the Vector2 drops screen depth, so the UI point is computed at depth 0.
        Vector2 windowPos = CampCamera.mainCamera.WorldToScreenPoint(pos);
        return UICamera.mainCamera.ScreenToWorldPoint(windowPos);
    }

    protected void KeyEscape()
    {
        // Escape first closes the last popup through PopupManager; only when nothing was closed
        // does it ask to quit.
        if (PopupManager.CloseLast(true))
            return;

        PopupMessageBoxYN.Show(STR.SYS_POPUP_GAME_EXIT, (b) => { if (b) Application.Quit(); });
    }

    void InitializeTable()
    {
        if (mTableList.Count > 0)
            return;

        foreach (Data_ChaRow itemRow in TableManager._DATA_CHA.m_Data.Values)
        {
            if (!itemRow.IsPlayerble())
                continue;

            mTableList.Add(itemRow);
        }

        mTableList.Sort((a, b) =>
        {
            Data_Shop_CharacterRow ar = TableManager._DATA_SHOP_CHARACTER.GetRow(a.m_UniqueIndex);
            Data_Shop_CharacterRow br = TableManager._DATA_SHOP_CHARACTER.GetRow(b.m_UniqueIndex);
            // When either row lacks a shop entry, the comparer returns -1 and a is placed first.
            if (ar == null || br == null)
                return -1;
            return ar.m_Order.CompareTo(br.m_Order);
        });
    }
}
