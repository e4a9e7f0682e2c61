/*
 * Options screen that connects its toggles and buttons to game settings and services when it
 * starts. Start runs InitGame for sound, vibration, quality, tutorial, controller size, cloud save
 * and load, and the opening scene. It then runs InitLanguage for the language toggles and InitInfo
 * for login, links, contact mail, coupon and version text. OnShow and a refused language change
 * resync the language toggles, and Update copies the login state onto both login toggles every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Sd;

public class PopupOption : PopupBase
{
	// インスペクタ設定
	public UIButton btnHide;
	public UIWidget btnCheat;
	public UILabel[] txtGameMenu;
	public UIToggle tgTutorial;
	public UIToggle tgBGM;
	public UIToggle tgFX;
	public UIToggle tgVibrate;
	public UIToggle tgLowMode;
	public UIToggle tgPushAlarm;
	public UIToggle tgController;
	public UIButton btnSave;
	public UIButton btnLoad;
	public UIButton btnOpenning;
	public UILabel txtOpenning;
	public UIGrid gridLanguage;
	public UILabel txtGameVersion;
	public UILabel txtReview;
	public UIToggle btnGooglePlay;
	public UIToggle btnGameCenter;
    public UIButton btnFacebook;
    public UIButton btnReview;
    public UIButton btnContact;
	public UIButton btnCoupon;
	public GameObject goVirbrate;
	public GameObject goGooglePlayLogin;
	public GameObject goGameCenterLogin;

	[System.Serializable]
	public class UILanguageButton {
		public UIToggle btn;
		public UILabel txt;
	}
	public List<UILanguageButton> mLanguageList = new List<UILanguageButton>();

	void Start()
	{
		btnHide.SetEventOnClick(go => {
			Hide();
		});
		btnCheat.SetActive(false);
		goGooglePlayLogin.SetActive(Application.platform==RuntimePlatform.Android);
		goGameCenterLogin.SetActive(Application.platform==RuntimePlatform.IPhonePlayer);
		
		InitGame();
		InitLanguage();
		InitInfo();
	}

	protected override void OnShow(IParam param) {
		UpdateLanguageButtons();
	}

	protected override void OnHide()
	{
	}

	void Update() {
		btnGooglePlay.value = SDKManager.GPGS.isLogin;
		btnGameCenter.value = SDKManager.GPGS.isLogin;
	}

	void UpdateLanguageButtons()
	{
		for( int i = 0; i < mLanguageList.Count; ++i ) {
			// Toggle i is on only when the current language enum equals i, so the list order must
			// match eLocalize.
			mLanguageList[i].btn.value = SHString._Localize == (SHString.eLocalize)i;
		}
	}

	void InitGame()
	{
		for (int i = 0; i < txtGameMenu.Length; ++i) {
			if (null == txtGameMenu[i]) continue;
			txtGameMenu[i].text = STR.To("SYS_UI_GAME_OPTION_", i);
		}
		// Tutorial, vibrate, low mode and push alarm are inverted: each shows checked when its
		// setting is off, and each click writes back the negation.
		tgTutorial.value = !TutorialManager.isBattleTutorial;
		tgTutorial.SetEventOnClick(go => {
			TutorialManager.isBattleTutorial = !tgTutorial.value;
		});

		// Checked means muted: BGM volume is 0 when checked and 1 otherwise.
		tgBGM.value = (LcAudio._VolumeBGM == 0);
		tgBGM.SetEventOnClick(go => {
			LcAudio._VolumeBGM = tgBGM.value ? 0 : 1;
		});
		
		// Same mute pattern, but unmuting sets the FX volume to 0.6.
		tgFX.value = (LcAudio._VolumeFX == 0);
		tgFX.SetEventOnClick(go => {
			LcAudio._VolumeFX = tgFX.value ? 0 : 0.6f;
		});
		
		tgVibrate.value = !GameManager.VIBRATION;
		tgVibrate.SetEventOnClick(go => {
			GameManager.VIBRATION = !tgVibrate.value;
		});

		tgLowMode.value = !GameManager.LOW_MODE;
		tgLowMode.SetEventOnClick( go => {
			GameManager.LOW_MODE = !tgLowMode.value;
            GameManager.SetUpQualityMode();
		});

		tgPushAlarm.value = !GameManager.PUSH_ALARM;
		tgPushAlarm.SetEventOnClick( go => {
			GameManager.PUSH_ALARM = !tgPushAlarm.value;
		});

		// Checked only for an exact 1.5 scale; any other stored size shows unchecked, and a click
		// sets 1.5 or 1.0.
		tgController.value = GameController.CONTROLLER_SIZE == 1.5f;
		tgController.SetEventOnClick( go => {
			GameController.CONTROLLER_SIZE = tgController.value ? 1.5f : 1.0f;		});

		btnSave.SetEventOnClick(go => {
			// Save and load both ask for confirmation and reach CloudManager only while the GPGS
			// login is active; otherwise a notice is shown.
			if( SDKManager.GPGS.isLogin ) {
				PopupMessageBoxYN.Show(STR.POPUP_SAVE_DATA, yn => {
					if( yn ) {
						CloudManager.SaveToCloud();
					}
				});
			} else {
				PopupMessageBox.Show(STR.POPUP_NEED_GOOGLEPLAY_LOGIN);
			}
		});
		btnLoad.SetEventOnClick(go => {
			if( SDKManager.GPGS.isLogin ) {
				PopupMessageBoxYN.Show(STR.POPUP_LOAD_DATA, yn => {
					if( yn ) {
						CloudManager.LoadFromCloud();
					}
				});
			} else {
				PopupMessageBox.Show(STR.POPUP_NEED_GOOGLEPLAY_LOGIN);
			}
		});
		btnOpenning.SetEventOnClick(go => {
			GameManager.SHOW_OPENNING = false;
			UnityEngine.SceneManagement.SceneManager.LoadScene(GameManager.SCENE_OPENING);
		});
		txtOpenning.text = STR.TXT_SHOW_OPENNING;
		goVirbrate.SetActive(!GameManager.IS_IPAD);
	}

	void InitLanguage()
	{
		// Built once, because mLanguageList keeps its entries; a list already filled in the
		// inspector skips this.
		if( mLanguageList.Count == 0 ) {
			var toggles = gridLanguage.GetComponentsInChildren<UIToggle>();
			var lang = (int)SHString._Localize;
			for( int i = 0; i < toggles.Length; ++i ) {
				var button = new UILanguageButton();
				button.txt = toggles[i].GetComponentInChildren<UILabel>();
				button.txt.text = STR.To("SYS_UI_LANGUAGE_", i);
				button.btn = toggles[i];
				// Toggles at or beyond SuppotedLanguageCount are hidden, and toggle order defines
				// the language index.
				button.btn.SetActive(SHString.SuppotedLanguageCount > i);
				button.btn.value = lang == i;
				button.btn.SetEventOnClick(go => {
					// The clicked entry is found by its GameObject; -1 means it is not in the
					// list.
					int idx = mLanguageList.FindIndex(r => r.btn.gameObject == go);
					if( idx != -1 && SHString._Localize != (SHString.eLocalize)idx ) {
						// 言語切替え.
						PopupMessageBoxYN.Show(STR.POPUP_LANGUAGE_CHANGE, tf => {
							if( tf ) {
								// On confirm the language is stored and the title scene loads; on
								// refusal the toggles are reset to the current language.
								SHString._Localize = (SHString.eLocalize)idx;
								UnityEngine.SceneManagement.SceneManager.LoadScene(GameManager.SCENE_TITLE);
							} else {
								UpdateLanguageButtons();
							}
						});
					}
				});
				mLanguageList.Add(button);
			}
			gridLanguage.Reposition();
		}
	}

	void InitInfo()
	{
		btnGooglePlay.SetEventOnClick(go => {
			if (!SDKManager.GPGS.isLogin) {
				SDKManager.GPGS.Login();
			}
		});
		// Both login toggles start the same GPGS login, and Update resets their checked state from
		// isLogin.
		btnGameCenter.SetEventOnClick(go => {
			if (!SDKManager.GPGS.isLogin) {
				SDKManager.GPGS.Login();
			}
		});
        btnFacebook.SetEventOnClick(go => {
            Application.OpenURL(STR.SYS_URL_FACEBOOK);
        });
        btnReview.SetEventOnClick(go => {
            Application.OpenURL(STR.SYS_URL_REVIEW_GOOGLE_PLAY);
        });
        btnContact.SetEventOnClick(go => {
            string uri = "mailto:" + STR.SYS_URL_SUPPOT + "?subject=suppot&body=can you type here";

            //having "+" letter cause bug on ipad
            uri = uri.Replace("+", "%20");

            Application.OpenURL(uri);
        });
		// The coupon button is shown only on Android, like the Google Play login group.
		btnCoupon.SetActive(Application.platform==RuntimePlatform.Android);
		btnCoupon.SetEventOnClick( go => {
			PopupManager.ActivePopup<PopupEnterCoupon>();
		});
		txtReview.text = STR.SYS_UI_REVIEW;
		// BuildManager.instance must exist when Start runs.
		txtGameVersion.text = "Ver " + BuildManager.instance.GAME_VERSION;
	}
}
