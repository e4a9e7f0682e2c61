/*
 * Confirms a building upgrade. OnShow reads the type and level of the building given in Params,
 * loads the rows for the current and next level, and fills in icons, levels, prices and messages.
 * It then shows one of three panels, depending on whether materials and account level are enough.
 * btnYes plays an effect, hands the next-level row to GameManager.BUILD.Upgrade and closes the
 * popup.
 */
using System;
using UnityEngine;

public class PopupUpgrade : PopupBase
{
   //------------------------------------------------------------
   // struct
   //------------------------------------------------------------
   public class Params : IParam
   {
      /// <summary>
      /// Index of the building in GameManager.BUILD whose upgrade is shown.
      /// </summary>
      public int mIndex;
      public Params(int index)
      {
         mIndex = index;
      }
   }
   //------------------------------------------------------------
   // variable
   //------------------------------------------------------------
   public UILabel txtPrevLevel;
   public UILabel txtNextLevel;
   public UISprite spPrevIcon;
   public UISprite spNextIcon;
   public UIBuildPrice uiPrice;
   public UIBuildPrice uiFailPrice;
   public UILabel txtMessage;
   public UILabel txtMessageLvFail01;
   public UILabel txtMessageLvFail02;
   public UILabel txtMessageMatFail;
   public UIButton btnYes;
   public UIButton[] btnHides;

   protected Params mParams;
   public GameObject goCan;
   public GameObject goCannot;
   public GameObject goFailLv;

   /// <summary>
   /// Reads mParams, so it is only valid after OnShow has cast the parameter.
   /// </summary>
   int mIndex { get { return mParams.mIndex; } }

   private eBUILD_TYPE mType;
   private int mLevel;
   /// <summary>
   /// Rows for the current level and for level + 1; the upgrade applies mNextRow.
   /// </summary>
   private Data_BuildRow mPrevRow, mNextRow;

   //------------------------------------------------------------
   // method
   //------------------------------------------------------------
   void Start()
   {
      foreach (var item in btnHides)
         item.SetEventOnClick((GameObject go) => { Hide(); });

      btnYes.SetEventOnClick((GameObject go) =>
      {
         GameManager.PlayFX("fx_building");
         GameManager.BUILD.Upgrade(mIndex, mNextRow);

         Hide();
      });

      txtMessageMatFail.text = STR.SYS_UI_POPUP_UPGRADE_MAT_FAIL;
   }

   protected override void OnShow(IParam param)
   {
      mParams = CAST_PARAM<Params>(param);
      mType = GameManager.BUILD.GetType(mIndex);
      mLevel = GameManager.BUILD.GetLevel(mIndex);

      mPrevRow = TableManager._DATA_BUILD.GetRow(mType, mLevel);
      mNextRow = TableManager._DATA_BUILD.GetRow(mType, mLevel + 1);

      spPrevIcon.spriteName = mPrevRow.m_Icon;
      spNextIcon.spriteName = mNextRow.m_Icon;

      txtPrevLevel.text = mPrevRow.m_Level.ToString();
      txtNextLevel.text = mNextRow.m_Level.ToString();

      uiPrice.SetData(mNextRow);
      uiFailPrice.SetData(mNextRow);

      // "[#GRADE]" is replaced with the next level, so a level-3 building reads 4.
      txtMessage.text = STR.To("BUILD_UPGRADE_", mPrevRow.m_Type).Replace("[#GRADE]", (mLevel + 1).ToString());

      //업그레이드 실패 필수 건물 설명
      txtMessageLvFail01.text = STR.SYS_POPUP_BUILD_UPGRADE_FAIL_01;

      //업그레이드 실패 필요 레벨 
      txtMessageLvFail02.text = STR.SYS_POPUP_BUILD_UPGRADE_FAIL_02.Replace("[#LEVEL]", mNextRow.m_UnlockLevel.ToString());


      var isMatEnough = true;
      // The account level must be at least the next row's m_UnlockLevel.
      var isBuildLevelEnough = GameManager.ACCOUNT.accountLevel >= mNextRow.m_UnlockLevel;


      //자원이 부족한 경우
      if (GameManager.GetMaterial((eITEM_INDEX)mNextRow.m_MatIndex1) < mNextRow.m_MatCount1 ||
         GameManager.GetMaterial((eITEM_INDEX)mNextRow.m_MatIndex2) < mNextRow.m_MatCount2 ||
         GameManager.GetMaterial((eITEM_INDEX)mNextRow.m_MatIndex3) < mNextRow.m_MatCount3)
      {
         isMatEnough = false;
      }

      // A level shortfall wins: if both level and materials fall short, only goFailLv shows.
      goCan.SetActive(isMatEnough && isBuildLevelEnough);
      goFailLv.SetActive(!isBuildLevelEnough);
      goCannot.SetActive(!isMatEnough && isBuildLevelEnough);
   }

   protected override void OnHide() 
   {
      
   }
}
