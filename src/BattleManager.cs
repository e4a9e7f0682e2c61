/*
 * Holds the static state of one battle. This covers the stage and character selection stored in
 * PlayerPrefs, the per-run counters, the play clock and the set of in-game buffs.
 * InitializeGameData resets the run state before a battle. The WaveRoot component is found lazily
 * and supplies the wave numbers and the time limit; remaining time, the angry-mode flags and the
 * monster cap are derived from them. KillMonster updates the kill count, score and experience and
 * then raises EventMonsterKill. AnalyticsManager and WaveRoot read this state directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleManager
{
	public static readonly int EXPERIENCE_STAGE = 999;
	public static readonly int TUTORIAL_STAGE = 99900;

	public const float ANGRY_MODE_WARNING = 60;
	public const int MAX_REVIVE_COUNT = 3;

	public static string EXPERIENCE_CHARACTER;

    public static string SELECT_CHARACTER
    {
        get
        {
            return PlayerPrefs.GetString("SELECT_CHARACTER", "1");
        }
        set
        {
            PlayerPrefs.SetString("SELECT_CHARACTER", value);
        }
    }
    public static int SELECT_STAGE
    {
        get
        {
            // Falls back to TUTORIAL_STAGE when nothing has been stored.
            return PlayerPrefs.GetInt("SELECT_STAGE", TUTORIAL_STAGE);
        }
        set
        {
            PlayerPrefs.SetInt("SELECT_STAGE", value);
        }
    }

    public static Data_Stage_InfoRow stageInfoRow
    {
        get
        {
            // The table is read on every access and can return null when SELECT_STAGE has no row.
            // gameMode and AnalyticsManager check for that null.
            return TableManager._DATA_STAGE_INFO.GetRow(SELECT_STAGE);
        }
    }

	public static eITEM_INDEX stageDropMaterial
	{
		get
		{
			// Requires a stage row for SELECT_STAGE, because the row is dereferenced without a
			// check.
			return (eITEM_INDEX)stageInfoRow.m_DropItem;
		}
	}

	public static int level = 0;
	public static int exp = 0;
    public static RalriBex.HashInt nextExp;
	
    public static float elapsedTime { get; protected set; }
	
	// plya time
    public static float remainTime
    {
        get
        {
			// Clamped so the result is never negative. For example, a limit of 600 and 550 elapsed
			// gives 50, which is at most 60, so the warning is on but angry mode is not. With no
			// WaveRoot the limit is 0, so angry mode is on.
			return Mathf.Max( 0, limitTime - elapsedTime );
        }
    }
    
    public static bool isAngryWarning
    {
        get
        {
            return remainTime <= ANGRY_MODE_WARNING;
        }
    }

    public static bool isAngryMode
    {
        get
        {
            return remainTime <= 0;
        }
    }

	public static bool waveAlert = false;
    public static string waveAlertIcon;
    
    public static void UpdatePlayTime()
    {
        // The clock advances only while something calls this each frame.
        elapsedTime += Time.deltaTime;
    }
    
    public static int MAX_MONSTER
    {
        get
        {
			// Angry mode raises the concurrent monster cap from 30 to 50. WaveRoot waits on this
			// cap before placing each monster.
			if( isAngryMode )
				return 50;
            return 30;
        }
    }
    
    public static int REVIVAL_MAX
    {
        get
        {
			if( gameMode == eGAME_MODE.HOLYWAR )
				return 1;
            return MAX_REVIVE_COUNT;
        }
    }
	
	/// <summary>
	/// Must run before a battle starts. It clears ingameBuff, so buffs for a run have to be added
	/// after this call.
	/// </summary>
	public static void InitializeGameData()
	{
		level = 0;
		exp = 0;
		nextExp = 0;
		elapsedTime = 0;
		monsterkill = 0;
		gainCoin = 0;
		gainMaterial = 0;
		point = 0;
		revivalCount = 0;
		chargeShotCount = 0;
	
		gameState = eGAME_STATE.READY;
		ingameBuff.Clear();
		
        // level was reset above, so GetNextExp returns the experience needed for level 1.
        nextExp = GetNextExp();
		
		isFirstPlay = !GameManager.STAGE.IsClearStage( SELECT_STAGE );
	}
	
	/////////////////////////////////////////////////////////////////////////////////
	// game play data
	public static RalriBex.HashInt gainCoin { get; protected set; }
	public static RalriBex.HashInt gainMaterial { get; protected set; }
	public static RalriBex.HashInt point;
	public static RalriBex.HashInt revivalCount;
	public static eGAME_STATE gameState { get; protected set; }
	public static RalriBex.HashInt monsterkill { get; protected set; }
	public static int chargeShotCount { get; protected set; }
	public static bool isFirstPlay { get; protected set; }
	
	protected static WaveRoot mWaveRoot = null;
	public static WaveRoot waveRoot
	{
		get
		{
			// Returns null outside play mode. Otherwise the first instance found is cached.
			// Unity's null comparison treats a destroyed instance as null, so a destroyed instance
			// triggers a new search.
			if( !Application.isPlaying )
				return null;
			
			if( null == mWaveRoot )
				mWaveRoot = GameObject.FindObjectOfType<WaveRoot>();
			return mWaveRoot;
		}
	}
	
	public static int wave
	{
		get
		{
			// Unity's bool check is also false for a destroyed object, so wave reads as 0 whenever
			// no live WaveRoot exists.
			if( !waveRoot )
				return 0;
			return waveRoot.playWave;
		}
	}
	public static int maxWave
	{
		get
		{
			if( !waveRoot )
				return 0;
			return waveRoot.maxWave;
		}
	}
	
	public static eGAME_MODE gameMode
	{
		get
		{
			// Falls back to NORMAL when there is no stage row, so REVIVAL_MAX still has a value.
			if (stageInfoRow == null)
			{
				return eGAME_MODE.NORMAL;
			}
			return (eGAME_MODE)stageInfoRow.m_GameMode;
		}
	}
	
	/// in game buff
	public static HashSet<eIN_GAME_BUFF> ingameBuff = new HashSet<eIN_GAME_BUFF>();
	public static bool HaveBuff( eIN_GAME_BUFF e )
	{
		return ingameBuff.Contains( e );
	}
	public static void AddBuff( eIN_GAME_BUFF e )
	{
		ingameBuff.Add( e );
	}
	
	public static float limitTime
	{
		get
		{
			if( !waveRoot )
				return 0.0f;
			return waveRoot.limitTime;
		}
	}
	
	/// battle action
	public static BaseUnit player;	
	public static void SetPlayer( BaseUnit unit )
	{
		player = unit;
	}
	
	public static void AddExp( int value )
	{
        exp += value;
	}
	public static void AddPoint( int value )
	{
        // Requires player to have been set through SetPlayer. The POINT_UP condition doubles the
        // score added, so 50 becomes 100.
        if (player.fsm.HaveCondition(eCONDITION.POINT_UP))
        {
            point += value * 2;
        }
        else
        {
            point += value;
        }
	}
	public static void GainCoin( int value )
	{
		gainCoin += value;
	}
	public static void GainMaterial( int value )
	{
		gainMaterial += value;
	}
	
	public static void ChangeGameState( eGAME_STATE state )
	{
		gameState = state;
	}
	
	public static Action EventMonsterKill;
	
	public static void KillMonster( UnitMonster monster )
	{
		if( null == monster )
			return;
		
		monsterkill++;
		
		AddPoint( monster.score );
		AddExp( monster.exp );
		
		// Raised after the counters are updated, so handlers see the new kill count, points and
		// experience.
		if( EventMonsterKill != null )
			EventMonsterKill();
	}
	
    public static int GetNextExp()
    {
		// Looks up the row for the next level. Returns 0 when the table has no row for it, for
		// example past the last level.
		Data_LevelRow row = TableManager._DATA_LEVEL.GetRow( level+1 );
        if( row == null )
        {
            return 0;
        }
        return row.m_NEED_EXP;
	}
    
    public static void LevelUp(eLEVEL_TYPE type)
    {
        player.LevelUp(type);
    }
    
    public static void ChargeShotCountUp()
    {
        chargeShotCount++;
    }
}
