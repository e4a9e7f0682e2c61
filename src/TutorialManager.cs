/*
 * Stores battle and garrison tutorial flags in PlayerPrefs: a missing key or 0 reads as pending,
 * and setting false writes 1.
 */
using UnityEngine;

public class TutorialManager
{
	public static eTUTORIAL_STEP _TUTORIAL_STEP = eTUTORIAL_STEP.DIALOGUE; 
	
	//전투튜토리얼 // 주둔지 튜토리얼
	public static bool isBattleTutorial
	{
		get { return PlayerPrefs.GetInt("BATTLE_TUTORIAL", 0) == 0; }
		set { PlayerPrefs.SetInt("BATTLE_TUTORIAL", value ? 0 : 1); }
	}
	public static bool isGarrisonTutorial
	{
		get { return PlayerPrefs.GetInt("GARRISON_TUTORIAL", 0) == 0; }
		set { PlayerPrefs.SetInt("GARRISON_TUTORIAL", value ? 0 : 1); }
	}
}
