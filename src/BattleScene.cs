/*
 * Drives one battle from loading to defeat. Start runs a fixed chain of coroutines: it loads the
 * stage scene additively, spawns the player unit at the wave root's spawn point, fades out the
 * loading panel, then shows the tutorial, alarm and ready popups one after another. After that
 * ReadyToPlay switches the state to playing. It also starts two watcher coroutines: one turns
 * gathered experience into level-ups with popup choices, and one waits for the main unit to die
 * and offers a limited number of revivals. State is shared through static BattleManager fields,
 * and Time.timeScale is frozen while the exit popup is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 전투 씬의 Main 클래스.
public class BattleScene : MonoBehaviour
{
	#region enum

	public enum eREVIVAL_TYPE
	{
		FREE_ADS,
		CASH
	}

	#endregion


	#region members / properties

	/// <summary>
	/// Levels whose remainder modulo this step equals step minus one (4, 9, 14, ...) are the
	/// candidates for the special level-up popup.
	/// </summary>
	public const int SP_LEVEL_STEP = 5;

	/// <summary>
	/// Stage index whose clear, in stage mode, also enables the ready popup on stages not yet
	/// cleared.
	/// </summary>
	private int READY_FOR_BATTLE_STAGE = 30;

	public GameController controller
    {
        get { return GameController.instance; }
    }

    public GameCamera gameCamera
    {
        get { return GameCamera.instance; }
    }

	protected WaveRoot mWaveRoot;
	/// <summary>
	/// Looked up by scene search on first use and cached afterwards; while the cache is null each
	/// read searches again.
	/// </summary>
	public WaveRoot waveRoot
	{
		get
		{
			if(null == mWaveRoot)
			{
				mWaveRoot = FindObjectOfType<WaveRoot>();
			}
			return mWaveRoot;
		}
	}

	/// <summary>
	/// Set in LoadCharacter; coCheckForGameOver waits for it to become non-null and then for it to
	/// die.
	/// </summary>
	protected BaseUnit mainUnit;

    #endregion

    #region loading

    private PanelLoading mLoadingPanel;
	private UILabel mLoadingText { get { return mLoadingPanel.txtText; } }
	
	private void Awake()
	{
		GameManager.SetUpQualityMode();
	}

	private IEnumerator Start()
	{		
		//전면광고 캐싱
		SDKManager.MOPUB.RequestAds();

		PanelManager.ActivePanel<PanelLoading>();
		// The panel may not be available as the active panel in the frame it is requested, so it
		// is polled once per frame until the cast succeeds.
		while(mLoadingPanel == null)
		{
			mLoadingPanel = PanelManager._ActivePanel as PanelLoading;
			yield return null;
		}

		mLoadingText.text = "Loading..0%";

		BattleManager.InitializeGameData();

		//로딩 순서가 중요해서 코루틴을 분리..
		yield return LoadScene();
		yield return LoadCharacter();

		System.GC.Collect();
		yield return null;

		mLoadingText.text = "Loading..100%";

		UIFrameBoss.Hide();

		AnalyticsManager.CheckAndPlayStep(ePLAY_STEP.battle_start);

		yield return FadeIn();

		PanelManager.ActivePanel<PanelBattle>();

        yield return ShowTutorial();
        yield return ShowAlram();
		yield return ShowBattleReady();

		ReadyToPlay();

		AnalyticsManager.StageStart();
	}

	private IEnumerator LoadScene()
	{
		mLoadingText.text = "Loading..0%";

		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(
			BattleManager.stageInfoRow.m_SceneName, 
			UnityEngine.SceneManagement.LoadSceneMode.Additive);

		while(async.isDone == false)
		{
			// progress runs from 0 to 1, so 0.9 is shown as Loading..90%.
			float progress = async.progress * 100.0f;
			mLoadingText.text = "Loading.." + Mathf.RoundToInt(progress) + "%";
			yield return true;
		}

		GameManager.PlayBGM(BattleManager.stageInfoRow.m_BGM, true);
    }

	private IEnumerator LoadCharacter()
	{
		mLoadingText.text = "Loading..100%";

		// Experience mode swaps in a fixed character; the chosen id keys both the character table
		// and the base-level table.
		String charIndex = BattleManager.SELECT_CHARACTER;
		if(BattleManager.gameMode == eGAME_MODE.EXPERIENCE)
		{
			charIndex = BattleManager.EXPERIENCE_CHARACTER;
		}

		Vector3 spawnpos = waveRoot.trSpawnPoint.position;
		Data_ChaRow dataRow = TableManager._DATA_CHA.GetRow(charIndex);
		Data_Cha_baseLevelRow levelRow = TableManager._DATA_CHA_BASELEVEL.GetRow(charIndex);
		GameObject go = Instantiate(Resources.Load(dataRow.m_Resource), spawnpos, Quaternion.identity) as GameObject;
		go.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));

		mainUnit = go.GetComponent<BaseUnit>();
		BaseUnit.BaseUnitParam p = new BaseUnit.BaseUnitParam();
		p.level = 0;
		p.chaRow = dataRow;
		p.levelRow = levelRow;
		mainUnit.Create(p);
		UIFace.ShowFace(UIFace.eFACE.NORMAL, mainUnit);
		controller.SetMainCharactor(mainUnit);
		controller.SetCamera(gameCamera, go.transform.position);
		
		// Experience mode and the tutorial stage both start the unit at level 5 on all stats with
		// full HP and shield; this has to follow Create, which is given level 0.
		if(BattleManager.gameMode == eGAME_MODE.EXPERIENCE)
		{
			mainUnit.SetLevelAll(5);
			mainUnit.hp = mainUnit.maxHP;
			mainUnit.shield = mainUnit.maxShield;
		}
		if(BattleManager.stageInfoRow.m_UniqueIndex == BattleManager.TUTORIAL_STAGE)
		{
			mainUnit.SetLevelAll(5);
			mainUnit.hp = mainUnit.maxHP;
			mainUnit.shield = mainUnit.maxShield;
		}

		//클래스 멤버에 Get 방식으로 하면 너무 느려서. Static 으로..
		BattleManager.SetPlayer(mainUnit);

		yield return new WaitForEndOfFrame();
	}

	private IEnumerator FadeIn()
	{
		// One second pause, then the loading panel alpha tweens to zero over 0.5 s; the second
		// wait matches the tween so PanelBattle appears after it ends.
		yield return new WaitForSeconds(1.0f);
		float fade = 0.5f;
		TweenAlpha.Begin(mLoadingPanel.mainObject.gameObject, fade, 0.0f);
		yield return new WaitForSeconds(fade);
	}

	private IEnumerator ShowAlram()
	{
		PopupManager.ActivePopup<PopupStageAlarm>();
		// Waits for the end of the frame so the popup counts as active before polling for it to
		// close.
		yield return new WaitForEndOfFrame();
		while(PopupManager.IsActive<PopupStageAlarm>())
		{
			yield return null;
		}
	}

	private IEnumerator ShowBattleReady()
	{
		// True in stage mode when this stage or stage READY_FOR_BATTLE_STAGE is cleared, and
		// always in holy war mode; other modes skip the popup.
		if((BattleManager.gameMode == eGAME_MODE.STAGE && (GameManager.STAGE.IsClearStage(BattleManager.stageInfoRow.m_UniqueIndex) || GameManager.STAGE.IsClearStage(READY_FOR_BATTLE_STAGE)))
			|| BattleManager.gameMode == eGAME_MODE.HOLYWAR)
		{
			PopupManager.ActivePopup<PopupReadyForBattle>();
			yield return new WaitForEndOfFrame();
			while(PopupManager.IsActive<PopupReadyForBattle>())
			{
				yield return null;
			}
		}
	}

	private IEnumerator ShowTutorial()
	{
		if(TutorialManager.isBattleTutorial)
		{
			PopupManager.ActivePopup<PopupTutorialBattle>();
			while(PopupManager.IsActive<PopupTutorialBattle>())
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Also called by Revival after StopAllCoroutines, which is how both watchers are restarted.
	/// </summary>
	private void ReadyToPlay()
	{
		StartCoroutine(coCheckForLevelUp());
		StartCoroutine(coCheckForGameOver());
		BattleManager.ChangeGameState(eGAME_STATE.PALYING);
	}
    #endregion

	private void Update()
	{
		if(BattleManager.gameState == eGAME_STATE.PALYING)
		{
			BattleManager.UpdatePlayTime();
		}
	}

    private void LateUpdate()
    {
		// Escape fires on key release, joystick button 1 on press.
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
		{
			KeyEscape();
		}
	}

    #region LevelUp

	private void OnApplicationPause(bool pause)
	{
		// Only pausing the app during play opens the exit popup; resuming does nothing here.
		if(BattleManager.gameState == eGAME_STATE.PALYING && pause == true)
		{
			ShowBattleExitPopup();
		}
	}

	private void ShowBattleExitPopup()
	{
		// Freezes game time while the popup is open; the callback restores it to 1 whichever
		// choice is made, and a false result ends the battle as a defeat.
		Time.timeScale = 0.0f;
		PopupPause.Show(STR.SYS_POPUP_BATTLE_EXIT, (resume) =>	{
			Time.timeScale = 1.0f;
			if (resume == false)	{
				BattleManager.ChangeGameState(eGAME_STATE.OVER);
				PopupResult.ShowDefeat();
			}
		});
	}

	private IEnumerator coCheckForLevelUp()
	{
		yield return new WaitForEndOfFrame();
		BaseUnit player = BattleManager.player;

		int maxSpUp = 0;
		// Counts special-level rows that target the player's character; used below to decide
		// whether another special upgrade remains.
		foreach(Data_Cha_SpLevelRow r in TableManager._DATA_CHA_SPLEVEL.m_Data.Values)
		{
			if(r.m_Target == player.dataRow.m_UniqueIndex)
			{
				maxSpUp++;
			}
		}

		if (BattleManager.exp >= BattleManager.nextExp)
		{
			// Experience can build up during other states; the level-up waits until play resumes.
			while(BattleManager.gameState != eGAME_STATE.PALYING)
			{
				yield return null;
            }

            //레벨업 해주고, 경험치 넘어가는거 계산
            int nextLevel = BattleManager.level + 1;
			int maxLevel = BattleManager.stageInfoRow.m_MaxLevel;
			int stageIndex = BattleManager.stageInfoRow.m_UniqueIndex;

			// A positive max level holds the level-up once nextLevel reaches it: with maxLevel 10
			// a level-9 player waits here, so levels stop at 9. Zero means no cap.
			while(maxLevel > 0 && maxLevel <= nextLevel)
			{
				yield return null;
			}

			BattleManager.level = nextLevel;
            // Surplus experience carries over: exp 120 against nextExp 100 leaves 20.
            BattleManager.exp -= BattleManager.nextExp;
			BattleManager.nextExp = BattleManager.GetNextExp();
			BattleManager.ChangeGameState(eGAME_STATE.LEVEL_UP);

            //레벨업 연출
            GameManager.PlayFX("fx_levelup");
			player.hp = player.maxHP;
			UILevelUpText.Show(player.position);				
			UIFace.ShowFace(UIFace.eFACE.HAPPY, player);
            yield return new WaitForSeconds(1.0f);

			//우선순위 : 튜토리얼 -> 특수 스텟 강화 -> 기본 스텟 강화
			bool isSpLv = ((BattleManager.level % SP_LEVEL_STEP) == (SP_LEVEL_STEP - 1));
			bool haveSpLv = ((maxSpUp - 1) > (BattleManager.level / SP_LEVEL_STEP));
			bool isTutorial = (stageIndex == BattleManager.TUTORIAL_STAGE);

			if((isSpLv && haveSpLv) || isTutorial)
			{
				PopupLevelUpSp.instance.Show();
				while(PopupLevelUpSp.instance.isShow)
				{
					yield return null;
				}
			}
			else
			{
				PopupLevelUpNor.instance.Show();
				while(PopupLevelUpNor.instance.isShow)
				{
					yield return null;
				}
			}

			BattleManager.ChangeGameState(eGAME_STATE.PALYING);
			player.hp = player.maxHP;
		}

		// Starts a fresh copy of this check, so polling continues until StopAllCoroutines ends the
		// chain.
		StartCoroutine(coCheckForLevelUp());
	}

	private IEnumerator coCheckForGameOver()
	{
		yield return new WaitForEndOfFrame();
		while(mainUnit == null)
		{
			yield return null;
		}
		while(mainUnit.isAlive == true)
		{
			yield return null;
		}
		BattleManager.ChangeGameState(eGAME_STATE.OVER);

		// Stops the level-up chain along with the other coroutines on this component, so no
		// level-up popup opens during the game-over flow.
		StopAllCoroutines();

		// Below the revival limit the player may continue for cash or a rewarded video; otherwise
		// defeat is shown directly.
		if(BattleManager.revivalCount < BattleManager.REVIVAL_MAX)
		{
			PopupManager.ActivePopup<PopupGameOver>(
				new PopupGameOver.Params()
				{
					EventTabContinueCash = ()=>
					{
						// Revives only when the cash payment succeeds; the spend is then reported
						// to analytics.
						if(GameManager.UseCash(GameManager.REVIVAL_PRICE) == true)
						{
							Revival(eREVIVAL_TYPE.CASH);

							AnalyticsManager.GemTrackingUse(GameManager.REVIVAL_PRICE, eTRACKING_TYPE.inBattle, 
															eTRACKING_ID.battleRevival);
						}
					},
					EventTabContinueAds = ()=>
					{
						SDKManager.MOPUB.ShowRewardedVideo((eADS_RESULT e)=>
						{
							// A finished video revives, a failed one revives after the message is
							// dismissed, and any other result does nothing.
							switch(e)
							{
								case eADS_RESULT.FINISHED:
									Revival(eREVIVAL_TYPE.FREE_ADS);
									break;
								case eADS_RESULT.FAILED:
									PopupMessageBox.Show(STR.POPUP_AD_FAIL_REVIVAL, ()=>
									{
										Revival(eREVIVAL_TYPE.FREE_ADS);
									});
									break;
							}
						});
					}
				});
		}
		else
		{
			PopupResult.ShowDefeat();
		}
	}

	private void Revival(eREVIVAL_TYPE type)
	{
		BattleManager.revivalCount++;
		controller.Reset();
		BaseUnit player = BattleManager.player;

		switch(type)
		{
			case eREVIVAL_TYPE.FREE_ADS:
				// Ad revival gives half HP (maxHP 100 gives 50) and a 10 s angel wing; cash
				// revival gives full HP, refills the shield and gives 30 s.
				player.hp = player.maxHP / 2;
				player.fsm.OnAngelWing(10.0f);
				break;
			case eREVIVAL_TYPE.CASH:
				player.hp = player.maxHP;
				player.shield = player.maxShield;
				player.fsm.OnAngelWing(30.0f);
				break;
		}

		player.OnRevival();

		//높은 스펙의 부활 연출의 배려.
		//플레이어를 중심으로 밀어내기.
		foreach(BaseUnit monster in UnitMonster.mMonsterList)
		{
			// Each monster closer than 200 units gets a knockback of 200 minus its distance along
			// the monster-to-player direction, so one 50 units away gets 150.
			float distance = Vector3.Distance(monster.position, player.position);
			if(distance < 200.0f)
			{
				Vector3 direction = (player.position - monster.position).normalized;
				monster.fsm.OnKnockback(direction, (200.0f - distance), 200.0f);
			}
		}

		//게임오버창 닫아주고. 다시 체크 시작
		PopupManager.ClosePopup<PopupGameOver>();
		// Restarts the level-up and game-over watchers and returns the state to playing.
		ReadyToPlay();

		//배경음악 다시 틀어주기.
		GameManager.PlayBGM(BattleManager.stageInfoRow.m_BGM, true);
	}
	#endregion

    #region Keyboard Event

	protected void KeyEscape()
	{
		// An open popup is closed first and consumes the key.
		if(PopupManager.CloseLast(true))
		{
			return;
		}

		if(PopupManager.IsActive<PopupGameOver>())
		{
			PopupGameOver p = PopupManager.GetInstance<PopupGameOver>();
			// Simulates a click on the exit button so that button's own handler runs.
			UICamera.Notify(p.btnExit.gameObject, "OnClick", null);
		}
		else if(PopupManager.IsActive<PopupResult>())
		{
			PopupResult p = PopupManager.GetInstance<PopupResult>();
            // Only the first exit button that is active in the hierarchy is clicked.
            foreach(UIButton b in p.btnExit)
            {
                if(b.gameObject.activeInHierarchy)
                {
					UICamera.Notify(b.gameObject, "OnClick", null);
                    return;
                }
            }
		}		
		else if(BattleManager.gameState == eGAME_STATE.PALYING)
		{
			// With no popup open during play, Escape offers to leave the battle.
			ShowBattleExitPopup();
		}
	}

    #endregion
}
