/*
 * Runs the title screen. Start logs the game start and hides the start button, and a coroutine
 * shows it two seconds later, after the locale's terms popup. The first tap while SHOW_OPENNING is
 * set clears it and loads the opening scene; otherwise the garrison scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PanelTitle : PanelBase
{
	public UIWidget btnStart;

	void Start()
	{
        AnalyticsManager.GameStart();
        AnalyticsManager.CheckAndPlayStep(ePLAY_STEP.title);

		btnStart.SetEventOnClick((go) =>
		{
            AnalyticsManager.GameStartComplete();

            if (GameManager.SHOW_OPENNING)
			{
				GameManager.SHOW_OPENNING = false;
				SceneManager.LoadScene(GameManager.SCENE_OPENING);
			}
			else
			{
				SceneManager.LoadScene(GameManager.SCENE_GARRISON);
			}
		});

		btnStart.SetActive(false);
		StartCoroutine(coShowOpenningButton());

	}

	IEnumerator coShowOpenningButton()
	{
		yield return new WaitForSeconds(2f);

		switch (SHString._Localize)
		{
		case SHString.eLocalize.KOR:
			if (GameManager.ACCESS_TERMS_KOR == false)
			{
				PopupManager.ActivePopup<PopupAccessTerms>(PopupBase.EMPTY);

				// Yields to the end of the frame before polling, then waits each frame until the
				// KOR terms popup closes; the global popup below is not waited for.
				yield return new WaitForEndOfFrame();
				while (PopupManager.IsActive<PopupAccessTerms>())
				{
					yield return null;
				}
			}
			break;
		default:
			if (GameManager.ACCESS_TERMS_GLOBAL == false)
				PopupManager.ActivePopup<PopupAccessTermsGlobal>(PopupBase.EMPTY);
			break;
		}

		btnStart.SetActive(true);
	}

	protected override void OnShow(PanelParam param)
	{
	}

	protected override void OnHide()
	{
	}
}
