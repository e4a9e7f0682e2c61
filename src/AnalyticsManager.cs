/*
 * Sends gameplay, economy, save/load and intro events to the GameAnalytics SDK through static
 * methods. Each method checks isIgnore first and returns without sending anything when it is true.
 * Stage events take the current stage and player character ids from BattleManager. When the stage
 * row or the player's data row is missing, those ids become empty strings inside the event names.
 * Progress through ePLAY_STEP is stored in PlayerPrefs, so a step that was already reported is not
 * sent again in later sessions.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class AnalyticsManager
{
	/// <summary>
	/// 0 means not evaluated yet, 1 means skip reporting and 2 means report. The value is set once
	/// and kept for the rest of the process, so later changes to ad mode or cash do not change the
	/// decision.
	/// </summary>
	private static int mCheckState = 0;
	static string battleStageIndex
	{
		get
		{
            if (BattleManager.stageInfoRow == null)
            {
                return string.Empty;
            }
			return BattleManager.stageInfoRow.m_UniqueIndex.ToString();
		}
	}
	static string battleCharIndex
	{
		get
		{
            if (null == BattleManager.player || BattleManager.player.dataRow == null)
            {
                return string.Empty;
            }

			return BattleManager.player.dataRow.m_UniqueIndex.ToString();
		}
	}
	
	public static bool isIgnore
	{
		get
		{
			// The condition is evaluated only on the first read. For example, with free ad mode on
			// and totalCash at 150000, the state becomes 1 and every later call skips reporting.
			if( mCheckState == 0 )
			{
				mCheckState = 2;
				if( GameManager.isFreeModeAds && GameManager.ACCOUNT.totalCash > 100000 )
				{
					mCheckState = 1;
				}
			}
			return mCheckState == 1;
		}
	}
	
	/// stage
	public static void StageStart()
	{
		if( isIgnore )
			return;
		
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Battle", battleStageIndex );
		GameAnalytics.NewDesignEvent( "stageStartCharacter:Battle:" + battleStageIndex + ":" + battleCharIndex );
	}
	public static void StageResult( bool isClear )
	{
		if( isIgnore )
			return;
		
		if( isClear )
		{
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Battle", battleStageIndex );
		}
		else
		{
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Battle", battleStageIndex );
		}
		
		// Sends 1 for a clear and 0 for a failure under the same ":Complete" name, so the average
		// of this value over plays is the stage's clear rate.
		GameAnalytics.NewDesignEvent("WinningRate:Battle:" + battleStageIndex + ":Complete", isClear ? 1 : 0 );
		
		if( isClear )
		{
			GameAnalytics.NewDesignEvent("DefeatCount:Battle:" + battleStageIndex + ":Complete", BattleManager.revivalCount );
			GameAnalytics.NewDesignEvent("skillUse:Battle:" + battleStageIndex + ":Complete", BattleManager.chargeShotCount );
			// isFirstPlay is set in BattleManager.InitializeGameData when the stage had not been
			// cleared before. The extra TryBattle event is therefore sent only for attempts at an
			// uncleared stage.
			if( BattleManager.isFirstPlay )
			{
				GameAnalytics.NewDesignEvent("skillUse:TryBattle:" + battleStageIndex + ":Complete", BattleManager.chargeShotCount );
			}
		}
		else
		{
			GameAnalytics.NewDesignEvent("DefeatCount:Battle:" + battleStageIndex + ":Fail", BattleManager.revivalCount );
			GameAnalytics.NewDesignEvent("skillUse:Battle:" + battleStageIndex + ":Fail", BattleManager.chargeShotCount );
			if( BattleManager.isFirstPlay )
			{
				GameAnalytics.NewDesignEvent("skillUse:TryBattle:" + battleStageIndex + ":Fail", BattleManager.chargeShotCount );
			}
		}
		GameAnalytics.NewDesignEvent( "stageclearCharacter:Battle:" + battleStageIndex + ":" + battleCharIndex );
	}
	
	/// declear step
	static public ePLAY_STEP playStep
	{
		get
		{
			return (ePLAY_STEP)PlayerPrefs.GetInt( "PLAY_STEP" );
		}
		set
		{
			PlayerPrefs.SetInt( "PLAY_STEP", (int)value );
		}
	}

	public static void CheckAndPlayStep( ePLAY_STEP step )
	{
		if( isIgnore )
			return;
		
		// Only steps at or past the stored step are reported. PlayerPrefs returns 0 when the key
		// is absent, so the first call reports every step from value 0. For example, stored 2 and
		// step 5 sends 2, 3, 4 and then 5, and stores 6. Stored 6 and step 3 sends nothing.
		if( playStep <= step )
		{
			for( ePLAY_STEP i=playStep; i<step; ++i )
			{
				GameAnalytics.NewDesignEvent( "playStep:progress:" + i.ToString() );
			}
			GameAnalytics.NewDesignEvent( "playStep:progress:" + step.ToString() );
			// Storing step+1 means that a repeated call with the same step finds playStep greater
			// than step and sends nothing.
			playStep = step+1;
		}
	}

	/// material
	protected static string ItemToCurrency( eITEM_INDEX index )
	{
		// Any index not listed here returns an empty string, and that empty string is still passed
		// on as the currency name.
		switch( index )
		{
		case eITEM_INDEX.COIN:
			return "Gold";
		case eITEM_INDEX.MAT_202:
			return "Grain";
		case eITEM_INDEX.MAT_203:
			return "Metal";
		case eITEM_INDEX.MAT_204:
			return "Wood";		
		case eITEM_INDEX.MAT_205:
			return "Opal";
		case eITEM_INDEX.CASH:
			return "GEM";		
		case eITEM_INDEX.MEDAL:
			return "Medal";
		default:
			return string.Empty;
		}
	}
		
	public static void AddMaterial( eITEM_INDEX index, int value )
	{
		if( isIgnore )
			return;
		
		// Mathf.Abs makes the amount positive whatever its sign, so the direction comes only from
		// the flow type: Source here and Sink in UseMaterial. The item type and id arguments are
		// the literal strings shown.
		GameAnalytics.NewResourceEvent( GAResourceFlowType.Source, ItemToCurrency( index ), Mathf.Abs(value), "resourceType", "resourceId" );
	}
	public static void UseMaterial( eITEM_INDEX index, int value )
	{
		if( isIgnore )
			return;
		
		GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, ItemToCurrency( index ), Mathf.Abs(value), "resourceType", "resourceId" );
	}
	public static void GemTrackingAdd( int amount, eTRACKING_TYPE itemType, string itemId )
	{
		if( isIgnore )
			return;
		
		// Gem events always use the "GEM" currency. The item type name and the id come from the
		// caller.
		GameAnalytics.NewResourceEvent( GAResourceFlowType.Source, ItemToCurrency( eITEM_INDEX.CASH ), Mathf.Abs(amount), itemType.ToString(), itemId );
	}
	public static void GemTrackingUse( int amount, eTRACKING_TYPE itemType, string itemId )
	{
		if( isIgnore )
			return;
		
		GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, ItemToCurrency( eITEM_INDEX.CASH ), Mathf.Abs( amount ), itemType.ToString(), itemId );
	}
	
	public static void Save( bool isStart )
	{
		if( isIgnore )
			return;
		
		GameAnalytics.NewDesignEvent( isStart ? "Save:Start" : "Save:Complete" );
	}
	public static void Load( bool isStart )
	{
		if( isIgnore )
			return;
		
		GameAnalytics.NewDesignEvent( isStart ? "Load:Start" : "Load:Complete" );
	}
    
    public static void GameStart()
    {
		if( isIgnore )
			return;
		
        GameAnalytics.NewDesignEvent( "gameStartButton:Start" );
    }
    
    public static void GameStartComplete()
    {
		if( isIgnore )
			return;
		
        GameAnalytics.NewDesignEvent( "gameStartButton:Complete" );
    }
    
    public static void OpenningStart()
    {
		if( isIgnore )
			return;
		
        GameAnalytics.NewDesignEvent( "Animation:Start" );
    }
    
    public static void OpenningComplete()
    {
		if( isIgnore )
			return;
		
        GameAnalytics.NewDesignEvent( "Animation:Complete" );
    }
    
    public static void OpenningSkip()
    {
		if( isIgnore )
			return;
		
        GameAnalytics.NewDesignEvent( "Animation:Skip" );
    }
}
