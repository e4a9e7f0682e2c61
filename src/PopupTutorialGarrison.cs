/*
 * Shows the garrison tutorial texts, with a toggle bound inversely to
 * TutorialManager.isGarrisonTutorial.
 */
using UnityEngine;

public class PopupTutorialGarrison : PopupBase
{
   //------------------------------------------------------------
   // variable
   //------------------------------------------------------------
   public UIToggle tgDontShowNext;
   public UILabel txtDoNotShowAgain;
   public UILabel txtContinueToTab;

   public UILabel[] txtTutorialText;

   void Start()
   {
      // When the toggle is checked, isGarrisonTutorial becomes false, and when it is unchecked,
      // the flag becomes true.
      tgDontShowNext.value = !TutorialManager.isGarrisonTutorial;
      tgDontShowNext.SetEventOnClick((GameObject go) => { TutorialManager.isGarrisonTutorial = !tgDontShowNext.value; });

      // Label i takes the TUTORIAL_GARRISON_TEXT_ key with i, starting at 0.
      for (var i = 0; i < txtTutorialText.Length; i++)
         txtTutorialText[i].text = STR.To("TUTORIAL_GARRISON_TEXT_", i);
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
