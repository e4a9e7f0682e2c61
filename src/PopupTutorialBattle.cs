/*
 * Shows the battle tutorial texts and a "don't show again" toggle bound to
 * TutorialManager.isBattleTutorial.
 */
using UnityEngine;

public class PopupTutorialBattle : PopupBase
{
   //------------------------------------------------------------
   // variable
   //------------------------------------------------------------
   public UIToggle tgDontShowNext;
   public UILabel txtDoNotShowAgain;
   public UILabel txtContinueToTab;
   public UILabel[] txtTutorialText;

   //------------------------------------------------------------
   // method
   //------------------------------------------------------------
   void Start()
   {
      // The toggle is the inverse of the flag: when it is checked, isBattleTutorial becomes false.
      tgDontShowNext.value = !TutorialManager.isBattleTutorial;
      tgDontShowNext.SetEventOnClick((GameObject go) => { TutorialManager.isBattleTutorial = !tgDontShowNext.value; });

      // Label i gets the text for the TUTORIAL_BATTLE_TEXT_ key with i, counting from 0.
      for (var i = 0; i < txtTutorialText.Length; i++)
         txtTutorialText[i].text = STR.To("TUTORIAL_BATTLE_TEXT_", i);
      txtDoNotShowAgain.text = STR.SYS_TEXT_DO_NOT_SHOW_AGAIN;
      txtContinueToTab.text = STR.SYS_TEXT_CONTINUE_TO_TAB;
   }

   protected override void OnShow(IParam param)
   {

   }

   protected override void OnHide()
   {

   }
}
