/*
 * Lets the player pick a stage group and difficulty, or a holy-war stage drawn from mHolyWarDatas,
 * then spends energy and loads the battle scene. OnShow builds mGroupToList from the stage table
 * once, then refreshes the difficulty toggles, the group toggles and the start button. Each
 * refresh reads the current group and level from PlayerPrefs through selectGroup and selectLevel.
 * Clicking a group or difficulty toggle writes its index back to PlayerPrefs and repaints the
 * widgets that depend on it. Update redraws the energy display every frame, and the up-point label
 * follows an account event while the popup is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupStageSelect : PopupBase
{
   //------------------------------------------------------------
   // variable
   //------------------------------------------------------------
   public UIButton btnClose;
   public UIButton btnStart;
   public UILabel txtTitle;
   public UIButton btnHolyWar;
   public UIButton btnHolyWarArrow;
   public UILabel txtHolyWar;
   /// <summary>
   /// Entry i stands for the stage at position i of the selected group's sorted list, and
   /// selectLevel stores that position.
   /// </summary>
   public List<UIDifficult> uiDifficults;
   /// <summary>
   /// Entry i stands for mGroupToList key i, which holds the table rows whose m_StageGroup is i +
   /// 1.
   /// </summary>
   public List<UIStage> uiStages;
   public GameObject goEnergyFill;
   public GameObject goEnergyEmpty;
   public UILabel txtEnergyEmtpy;
   public UIWidget btnEnergy;
   public UILabel txtEnergyCost;
   public UICenterOnChild viewCenter;
   public UIButton btnStageSelectBack;
   public UILabel txtUpPoint;
   //홀리워
   public UILabel txtHolyWarIntro;
   public UILabel txtHolyWarCaution;
   public UILabel txtHolyWarTip;
   public UIButton btnHolyWarStart;
   public UILabel txtHolyWarEnergy;

   //------------------------------------------------------------
   // struct
   //------------------------------------------------------------
   [System.Serializable]
   public class UIDifficult
   {
      public UIToggle btnToggle;
      public GameObject goLock;
      public GameObject goNext;
      public UILabel txtRecommend;
      public UILabel txtUnlockText;

      /// <summary>
      /// Locking also hides goNext, but unlocking leaves it as it was, so callers set goNext
      /// themselves before calling this.
      /// </summary>
      public void Lock(bool tf, string text)
      {
         goLock.SetActive(tf);
         txtUnlockText.text = text;
         if (tf == true)
            goNext.SetActive(false);
      }

      public void Select(bool tf)
      {
         btnToggle.value = tf;
      }
   }
   [System.Serializable]
   public class UIStage
   {
      public UIToggle btnToggle;
      public UILabel txtName;
      public UISprite spNew;
      public UISprite spLock;
   }

   //------------------------------------------------------------
   // cache -- holy war
   //------------------------------------------------------------
   private Data_Stage_InfoRow mHolyWarStageInfo;
   private CChanceData<Data_Stage_InfoRow> mHolyWarDatas = new CChanceData<Data_Stage_InfoRow>();
   /// <summary>
   /// The first read fills the pool with every stage row whose GameMode is HOLYWAR, each with
   /// weight 10, and later reads return the same row until the field is set to null.
   /// </summary>
   private Data_Stage_InfoRow holyWarStageInfo
   {
      get
      {
         // While no holy-war row has been added, the table is scanned again on every read.
         if(mHolyWarDatas._Count == 0)
         {
            foreach(var item in TableManager._DATA_STAGE_INFO.m_Data.Values)
            {
               var stageMode = item.GameMode();
               if (stageMode != eGAME_MODE.HOLYWAR)
                  continue;
               mHolyWarDatas.AddData(item, 10);
            }
         }

         if(mHolyWarStageInfo == null)
         {
            mHolyWarStageInfo = mHolyWarDatas.GetRandom();
         }

         return mHolyWarStageInfo;
      }
      set
      {
         mHolyWarStageInfo = value;
      }
   }

   //------------------------------------------------------------
   // cache -- stage
   //------------------------------------------------------------
   private List<UIEnergy> mEnergyList = new List<UIEnergy>();
   /// <summary>
   /// Maps a zero-based group index (m_StageGroup - 1) to that group's rows, sorted by
   /// m_StageIndex.
   /// </summary>
   private Dictionary<int, List<Data_Stage_InfoRow>> mGroupToList = new Dictionary<int, List<Data_Stage_InfoRow>>();

   //------------------------------------------------------------
   // method
   //------------------------------------------------------------
   void Start()
   {
      btnClose.SetEventOnClick((GameObject a) => { Hide(); });
      btnStart.SetEventOnClick((GameObject a) =>
      {
         // The result is null when the saved group or level lies outside the table, and then
         // nothing happens.
         var info = GetStageInfo();
         if (info == null)
            return;

         // When energy is short, the ad energy-charge popup opens instead of the battle.
         if(GameManager.GetEnergy() < info.m_Energy)
         {
            PopupManager.ActivePopup<PopupADEnergyCharge>();
            return;
         }

         // SELECT_STAGE carries the chosen row's m_UniqueIndex into the battle scene.
         BattleManager.SELECT_STAGE = info.m_UniqueIndex;
         SceneManager.LoadScene(GameManager.SCENE_BATTLE, LoadSceneMode.Single);
         GameManager.UseEnergy(info.m_Energy);
      });
      btnClose.SetEventOnClick((GameObject a) => { Hide(); });
      btnEnergy.SetEventOnClick((GameObject go) =>
      {
         // The charge popup opens only while energy is not exactly MAX_ENERGY.
         if (GameManager.GetEnergy() != GameManager.MAX_ENERGY)
            PopupManager.ActivePopup<PopupADEnergyCharge>();
      });

      //홀리워
      btnHolyWar.SetEventOnClick((GameObject a) => 
      {
         txtTitle.text = STR.SYS_POPUP_HOLY_WAR_TITLE;

         // Page 1 of viewCenter holds the holy-war panel, and page 0 holds the stage panel.
         viewCenter.CenterOn(1, false);

         var holyWarInfo = holyWarStageInfo;
         if (holyWarInfo == null)
            return;

         // The cost is shown negated, so an m_Energy of 5 reads "-5".
         txtHolyWarEnergy.text = (-holyWarInfo.m_Energy).ToString();
      });

      txtHolyWar.text = STR.SYS_UI_BTN_HOLY_WAR;

      //스테이지 버튼으로 나가기
      btnStageSelectBack.SetEventOnClick((GameObject a) => 
      {
         txtTitle.text = STR.SYS_POPUP_STAGE_SELECT_TITLE;

         viewCenter.CenterOn(0, false);
      });

      //자원 획득 텍스트
      txtHolyWarIntro.text = STR.SYS_POPUP_HOLY_WAR_INTRO;
      txtHolyWarCaution.text = STR.SYS_POPUP_HOLY_WAR_CAUTION;
      txtHolyWarTip.text = STR.SYS_POPUP_HOLY_WAR_TIP;

      // Same steps as btnStart, but with holyWarStageInfo, the row whose cost the holy-war button
      // showed.
      btnHolyWarStart.SetEventOnClick((GameObject a) =>
      {
         var info = holyWarStageInfo;
         if (info == null)
            return;

         if (GameManager.GetEnergy() < info.m_Energy)
         {
            PopupManager.ActivePopup<PopupADEnergyCharge>();
            return;
         }

         BattleManager.SELECT_STAGE = info.m_UniqueIndex;
         SceneManager.LoadScene(GameManager.SCENE_BATTLE, LoadSceneMode.Single);
         GameManager.UseEnergy(info.m_Energy);
      });
   }

   void Update()
   {
      // Polled every frame so that the recovery countdown keeps ticking.
      UpdateEnergy();
   }

   protected override void OnShow(IParam param)
   {
      // Clearing the cached row makes the next holy-war read draw a fresh stage for this showing.
      holyWarStageInfo = null;
      // The table must be built first, because every refresh below reads mGroupToList.
      InitializeTable();
      UpdateStageDifficult();
      UpdateStageInfo();
      UpdateStartButton();

      // Sets the label now, because the event fires only when the total changes.
      EventUpPointChange();
   }

   protected override void OnHide()
   {
      
   }

   /// <summary>
   /// Kept in PlayerPrefs, so the choice survives a restart; it defaults to group 0.
   /// </summary>
   int selectGroup
   {
      get
      {
         return PlayerPrefs.GetInt("SELECT_STAGE_GROUP", 0);
      }
      set
      {
         PlayerPrefs.SetInt("SELECT_STAGE_GROUP", value);
      }
   }

   /// <summary>
   /// The key includes the group, for example "SELECT_STAGE_LEVLE_2", so each group remembers its
   /// own difficulty.
   /// </summary>
   int selectLevel
   {
      get
      {
         return PlayerPrefs.GetInt("SELECT_STAGE_LEVLE_" + selectGroup, 0);
      }
      set
      {
         PlayerPrefs.SetInt("SELECT_STAGE_LEVLE_" + selectGroup, value);
      }
   }

   //------------------------------------------------------------
   // up point
   //------------------------------------------------------------
   void OnEnable()
   {
      // Subscribing here and unsubscribing in OnDisable keeps the label updated only while the
      // popup is enabled.
      GameManager.ACCOUNT.EventChangeTotalUpPoint += EventUpPointChange;
   }
   void OnDisable()
   {
      GameManager.ACCOUNT.EventChangeTotalUpPoint -= EventUpPointChange;
   }
   void EventUpPointChange()
   {
      txtUpPoint.text = GameManager.ACCOUNT.totalUpPoint.ToString();
   }

   void UpdateEnergy()
   {
      var cur = GameManager.GetEnergy();

      goEnergyFill.SetActive(cur > 0);
      goEnergyEmpty.SetActive(cur == 0);
      if (cur == 0)
      {
         // Countdown to the next recovery: with ENERGY_RECOVERY 600, energyTime 10:00:00 and a
         // current time of 10:03:15, the remaining 6:45 shows as "06:45". Hours are not shown.
         var next = GameManager.energyTime.AddSeconds(GameManager.ENERGY_RECOVERY);
         var remain = next - DateTime.Now;
         txtEnergyEmtpy.text = remain.Minutes.ToString("d2") + ":" + remain.Seconds.ToString("d2");
      }
      else
      {
         // The UIEnergy children are collected on first use, and icon i is lit while i < cur; with
         // cur 3, the first three are lit.
         if (mEnergyList.Count == 0)
            mEnergyList.AddRange(goEnergyFill.GetComponentsInChildren<UIEnergy>());

         for (var i = 0; i < mEnergyList.Count; i++)
            mEnergyList[i].Show(i < cur);
      }
   }

   void UpdateStageInfo()
   {
      for (var i = 0; i < uiStages.Count; i++)
      {
         uiStages[i].btnToggle.value = selectGroup == i;
         // The handler finds the group by the clicked object, not by i, and saves it before
         // repainting.
         uiStages[i].btnToggle.SetEventOnClick((GameObject go) =>
                 {
                    selectGroup = uiStages.FindIndex((UIStage a) => a.btnToggle.gameObject == go);
                    UpdateStageDifficult();
                    UpdateStartButton();
                 });

         // The group title comes from the STAGE_TITLE_ key with the one-based group number.
         uiStages[i].txtName.text = STR.To("STAGE_TITLE_", i + 1);
         bool isNew = false;
         var lockCount = 0;
         var stageCount = mGroupToList.ContainsKey(i) ? mGroupToList[i].Count : 0;
         for (var j = 0; j < stageCount; j++)
         {
            var data = mGroupToList[i][j];
            // A stage is locked when it names a prerequisite (m_Unlock nonzero) that has not been
            // cleared.
            var isLock = data.m_Unlock != 0 && (!GameManager.STAGE.IsClearStage(data.m_Unlock));
            // Only unlocked stages can mark the group as new, and checking stops at the first new
            // one.
            if (isNew == false && (!isLock))
               isNew = GameManager.STAGE.IsNewStage(data.m_UniqueIndex);

            lockCount += isLock ? 1 : 0;
         }

         uiStages[i].spNew.SetActive(isNew);
         // The lock icon shows when every stage is locked; a group with no rows gives 0 == 0 and
         // also shows locked.
         uiStages[i].spLock.SetActive(lockCount == stageCount);
      }
   }

   void UpdateStageDifficult()
   {
      var groupIndex = selectGroup;
      // A group with no rows locks every difficulty toggle.
      if (mGroupToList.ContainsKey(groupIndex) == false)
      {
         Debug.Log("stage group is missing : " + groupIndex);
         for (var i = 0; i < uiDifficults.Count; i++)
            uiDifficults[i].Lock(true, "table is missing");
         return;
      }

      // Only as many toggles as there are both rows and widgets are filled; with 3 rows and 4
      // widgets, widget 3 is locked by the loop below.
      var listCount = Mathf.Min(mGroupToList[groupIndex].Count, uiDifficults.Count);
      for (var i = 0; i < listCount; i++)
      {
         var data = mGroupToList[groupIndex][i];
         var isLock = data.m_Unlock != 0 && (GameManager.STAGE.IsClearStage(data.m_Unlock) == false);
         var isClear = GameManager.STAGE.IsClearStage(data.m_UniqueIndex);

         // goNext marks a stage that is reachable but not yet cleared; it is set before Lock,
         // which hides it when locked.
         uiDifficults[i].goNext.SetActive(!isLock && !isClear);
         uiDifficults[i].Lock(isLock, STR.To("STAGE_UNLOCK_TEXT_", data.m_UniqueIndex));
         uiDifficults[i].Select(selectLevel == i);
         uiDifficults[i].txtRecommend.text = data.m_Recommend.ToString();
         // The handler is reassigned on each refresh and finds the level by the clicked object.
         uiDifficults[i].btnToggle.SetEventOnClick((GameObject go) =>
         {
            selectLevel = uiDifficults.FindIndex((UIDifficult a) => a.btnToggle.gameObject == go);
            UpdateStartButton();
         });
      }
      for (var i = listCount; i < uiDifficults.Count; i++)
         uiDifficults[i].Lock(true, "table is missing");
   }

   void UpdateStartButton()
   {
      var info = GetStageInfo();
      // The loop only serves as a breakable block: each break disables the button, and only an
      // existing stage whose prerequisite is cleared enables it and shows its negated cost.
      while (true)
      {
         if (info == null)
            break;

         if (info.m_Unlock > 0 && GameManager.STAGE.IsClearStage(info.m_Unlock) == false)
            break;

         btnStart.isEnabled = true;
         txtEnergyCost.text = (-info.m_Energy).ToString();
         return;
      }
      btnStart.isEnabled = false;
   }

   Data_Stage_InfoRow GetStageInfo()
   {
      return GetStageInfo(selectGroup, selectLevel);
   }

   Data_Stage_InfoRow GetStageInfo(int group, int level)
   {
      if (mGroupToList.ContainsKey(group) == false)
         return null;
      // The result is null when the level index reaches the group's row count, for example level 3
      // in a group with 3 rows.
      if (mGroupToList[group].Count < 0 || mGroupToList[group].Count <= level)
         return null;

      return mGroupToList[group][level];
   }

   void InitializeTable()
   {
      // The table is built only once; later showings reuse the same lists.
      if (mGroupToList.Count == 0)
      {
         foreach (var data in TableManager._DATA_STAGE_INFO.m_Data.Values)
         {
            // Groups are one-based in the table, so group 1 goes to key 0.
            int key = data.m_StageGroup - 1;
            if (mGroupToList.ContainsKey(key) == false)
               mGroupToList.Add(key, new List<Data_Stage_InfoRow>());
            mGroupToList[key].Add(data);
            // Re-sorting after each add leaves every list ordered by m_StageIndex once the loop
            // ends.
            mGroupToList[key].Sort((Data_Stage_InfoRow a, Data_Stage_InfoRow b) => a.m_StageIndex.CompareTo(b.m_StageIndex));
         }
      }
   }
}
