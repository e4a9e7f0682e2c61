/*
 * Runs the monster waves for the current stage as a scene component. SetStage loads the stage's
 * wave rows sorted by wave and step, indexes the spawn areas by name, and fills the queue. The
 * normal, experience and holy-war modes queue every row at once; infinite mode starts empty and
 * refills with a random wave. While the battle is playing, UpdateWave starts the queue head when
 * its trigger fires. StartWave then passes the row to SpawnMonster, which runs one coroutine per
 * monster. Pending-spawn counters hold back new triggers and the clear check until those
 * coroutines finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveRoot : MonoBehaviour
{
	public enum eTRIGGER_START
	{
		TIME,
		EMPTY,
		LOOP_BOSS
	}
	
	public enum eWAVE_TYPE
	{
		ONCE,
		LOOP,
	}
	
	public Transform trSpawnPoint = null;
	
	public List<WaveArea> areaList = new List<WaveArea>();
	
	/// <summary>
	/// Holds the row just started. ClearWave resets it on the next UpdateWave, after which the next
	/// queued row can be considered.
	/// </summary>
	protected Data_StageRow mPlayStageRow = null;
	/// <summary>
	/// mWaveList holds every row of the stage in sorted order. mWaveQueue holds the rows still to
	/// start, with the head at index 0.
	/// </summary>
	protected List<Data_StageRow> mWaveList = new List<Data_StageRow>();
	protected List<Data_StageRow> mWaveQueue = new List<Data_StageRow>();
	
	protected Data_Stage_InfoRow mStageInfoRow = null;

	/// <summary>
	/// Grows only while a row waits at the head of the queue, and resets whenever a wave starts.
	/// </summary>
	private float waveElapsedTime;

	public int playWave
	{
		get; protected set;
	}
	public int maxWave
	{
		get; protected set;
	}
	
    public float limitTime
    {
		get
		{
			if( mStageInfoRow == null )
				return 0.0f;
			
			// TIME_BONUS adds 300 to the table limit, so 600 becomes 900.
			if( BattleManager.HaveBuff( eIN_GAME_BUFF.TIME_BONUS ) )
				return mStageInfoRow.m_LimitTime + 300;
			
			return mStageInfoRow.m_LimitTime;
		}
    }
	
	protected eGAME_MODE gameMode
	{
		get
		{
			return mStageInfoRow.GameMode();
		}
	}
	protected Dictionary<string, WaveArea> mSpawnArea = new Dictionary<string, WaveArea>();
	
	/// <summary>
	/// Countdown before the first wave. SetStage sets it to 0 for the finite modes.
	/// </summary>
	private float mStartDelay = 10.0f;
			
	void Start()
	{
		SetStage( BattleManager.stageInfoRow );
	}
	public void SetStage( Data_Stage_InfoRow row )
	{
		mStageInfoRow = row;

		playWave = 1;
		
		mWaveList.Clear();
		mWaveList.AddRange( TableManager._DATA_STAGE.GetListForStage( row.m_StageIndex ) );
		// Sorting by wave and then by step puts the earliest row first. For example, (2,1), (1,3),
		// (1,1) becomes (1,1), (1,3), (2,1). The last row then holds the highest wave number,
		// which is used for maxWave.
		mWaveList.Sort( delegate( Data_StageRow a, Data_StageRow b )
		{
			if( a.m_Wave == b.m_Wave )
				return a.m_Step.CompareTo( b.m_Step );
			return a.m_Wave.CompareTo( b.m_Wave );
		});
		
		if( mWaveList.Count > 0 )
			maxWave = mWaveList[mWaveList.Count-1].m_Wave;
		
		switch( gameMode )
		{
		case eGAME_MODE.NORMAL:
		case eGAME_MODE.EXPERIENCE:
		case eGAME_MODE.HOLYWAR:
			mWaveQueue.Clear();
			mWaveQueue.AddRange( mWaveList );
			mStartDelay = 0.0f;
			break;
		case eGAME_MODE.INFINITE:
			mWaveQueue.Clear();
			mStartDelay = 5.0f;	// 처음 시작점에서 기다리는 시간
			break;
		}		
		
		// Null entries are skipped. When several areas share a name, the first one wins.
		foreach( WaveArea area in areaList )
		{
			if( null == area )
				continue;
			
			if( mSpawnArea.ContainsKey( area.name ) )
				continue;
			
			mSpawnArea.Add( area.name, area );
		}
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		if( BattleManager.gameState == eGAME_STATE.PALYING )
		{
			UpdateWave();
		}
	}
	
	void OnGUI()
	{
	}	
	/// <summary>
	/// Waits for the end of the frame and then polls once per frame. The clear popup is shown only
	/// when no currency-type item is left in the scene; other item types do not delay it.
	/// </summary>
	IEnumerator coDelayClear()
	{
		yield return new WaitForEndOfFrame();
		
		while(true)
		{
			var items = GameObject.FindObjectsOfType<InGameItem>();
			if( items.Length == 0 )
				break;
			
			if( Array.FindAll( items, IsMustGetItem ).Length == 0 )
				break;
			
			yield return null;
			
		}
		
		PopupResult.ShowClear();
	}
	bool IsMustGetItem( InGameItem a )
	{
		if( null == a )
			return false;
		switch( a.itemType )
		{
		case eITEM_INDEX.COIN:
		case eITEM_INDEX.MAT_202:
		case eITEM_INDEX.MAT_203:
		case eITEM_INDEX.MAT_204:
		case eITEM_INDEX.MAT_205:
		case eITEM_INDEX.CASH:
		case eITEM_INDEX.MEDAL:
			return true;
		}
		return false;
	}
	protected void UpdateWave()
	{
		// Reached when the queue is empty and no spawn coroutine is still pending.
		if( mWaveQueue.Count <= 0 && !isSpawning )
		{
			if( gameMode == eGAME_MODE.NORMAL || gameMode == eGAME_MODE.HOLYWAR )
			{
				if( isEmptyMonster )
				{
					// Switching the state to CLEAR stops Update from calling this method, so the
					// clear is handled only once.
					if( BattleManager.gameState == eGAME_STATE.PALYING )
					{
						GameManager.BUILD.WaveUp();
						BattleManager.ChangeGameState( eGAME_STATE.CLEAR );
						StartCoroutine( coDelayClear() );
					}
				}
			}
			
			if( gameMode == eGAME_MODE.EXPERIENCE )
			{
				if( isEmptyMonster )
				{
					if( BattleManager.gameState == eGAME_STATE.PALYING )
					{
						BattleManager.ChangeGameState( eGAME_STATE.CLEAR );
						PopupResult.ShowClear();
					}
				}
			}
			
			if( gameMode == eGAME_MODE.INFINITE )
			{
				// Refills only while the field is under the monster cap. The wave is picked at
				// random from 1 to maxWave: with maxWave 4, Range(0,4) gives 0 to 3, and adding 1
				// gives 1 to 4.
				if( UnitMonster.referenceCount < BattleManager.MAX_MONSTER )
				{
					mWaveQueue.Clear();
					int idx = UnityEngine.Random.Range( 0, maxWave )+1;
					mWaveQueue.AddRange( mWaveList.FindAll( delegate(Data_StageRow r) {
						return r.m_Wave == idx;
					} ) );
					
					var boss = UnitMonster.mMonsterList.FindAll( a=>a.unitType == eUNIT_TYPE.BOSS_1 );
											
					// Rows with a BOSS end trigger are dropped before wave 10 and while a BOSS_1
					// monster is alive.
					if( ( boss != null && boss.Count > 0 ) || ( playWave < 10 ) )
					{
						mWaveQueue.RemoveAll( r=> r.m_EndTrigger == "BOSS" );
					}
					
					// playWave counts the refills. It also scales monster level and shortens TIME
					// triggers in infinite mode.
					if( mWaveQueue.Count > 0 )
						playWave++;
				}				
			}
			return;
		}
		
		// The countdown runs only after the queue has rows, because an empty queue returns above.
		if( mStartDelay > 0 )
		{
			mStartDelay -= Time.deltaTime;
			return;
		}
		
		if( mPlayStageRow == null && mWaveQueue.Count > 0 )
		{
			Data_StageRow stageRow = mWaveQueue[0];
			
			waveElapsedTime += Time.deltaTime;
			
			if( CheckStartTrigger( stageRow.m_StartTrigger, stageRow.m_StartTriggerValue ) )
			{
				waveElapsedTime = 0.0f;
				StartWave( eWAVE_TYPE.ONCE );
			}
			
			// A LOOP_BOSS row restarts without leaving the queue every value seconds while a boss
			// exists or is being announced. Once neither is true, the row is removed so the queue
			// can move on.
			if( stageRow.m_StartTrigger.Contains( eTRIGGER_START.LOOP_BOSS.ToString() ) )
			{
				var boss = UnitMonster.mMonsterList.FindAll( a=>a.unitType == eUNIT_TYPE.BOSS_1 );
				
				if( ( boss != null && boss.Count > 0 ) || isBossSpawning )
				{
					float value = 0.0f;
					float.TryParse( stageRow.m_StartTriggerValue, out value );

					if( value <= waveElapsedTime )
					{
						waveElapsedTime = 0.0f;
						StartWave( eWAVE_TYPE.LOOP );
					}
				}
				else if( mWaveQueue.Count > 0 )
				{
					mWaveQueue.RemoveAt( 0 );
				}
			}
			
		}
		else
		{
			// Clears the started row one frame after StartWave, so rows start at most every other
			// frame.
			ClearWave();
		}
	}
	
	protected bool CheckStartTrigger( string trigger, string value )
	{
		// Pending spawns block this check, so no row starts through it while earlier monsters are
		// still being placed.
		if( isSpawning )
			return false;
		
		// In angry mode every queued row starts as soon as spawning finishes, whatever its trigger
		// time.
		if( BattleManager.isAngryMode )
			return true;
		
		// Triggers are matched with Contains, so one row can carry both TIME and EMPTY and starts
		// when either condition holds.
		if( trigger.Contains( eTRIGGER_START.TIME.ToString() ) )
		{
			float triggerTime = 0.0f;
			float.TryParse( value, out triggerTime );
			
			if( gameMode == eGAME_MODE.INFINITE )
			{
				// Shortens the trigger time by playWave percent, capped at 90. For example, 20 s
				// at wave 5 gives 20 − 20×5×0.01 = 19 s, and at wave 100 gives 2 s.
				triggerTime -= triggerTime * Mathf.Min( 90, playWave ) * 0.01f;
			}
			
			
			if( triggerTime <= waveElapsedTime )
				return true;
		}
		if( trigger.Contains( eTRIGGER_START.EMPTY.ToString() ) )
		{
			if( isEmptyMonster )
				return true;
		}
		return false;
	}
	
	protected bool isEmptyMonster
	{
		get
		{
			return UnitMonster.referenceCount == 0;
		}
	}
	
	protected void StartWave( eWAVE_TYPE type )
	{
		if( mWaveQueue.Count <= 0 )
			return;
				
		mPlayStageRow = mWaveQueue[0];
		
		// ONCE removes the row from the queue. LOOP leaves it at the head so it can repeat.
		if( eWAVE_TYPE.ONCE == type )
			mWaveQueue.RemoveAt( 0 );
		
		SpawnMonster( mPlayStageRow );
		if( gameMode == eGAME_MODE.NORMAL || gameMode == eGAME_MODE.HOLYWAR )
		{
			// In the finite modes the wave counter follows the started row, and BUILD.WaveUp is
			// called once per change of wave number.
			if( playWave != mPlayStageRow.m_Wave )
			{
				playWave = mPlayStageRow.m_Wave;
				GameManager.BUILD.WaveUp();
			}
		}
	}
	
	protected void ClearWave()
	{
		mPlayStageRow = null;
	}
	
	/// <summary>
	/// mDropCount counts monsters given the stage's drop item and is only ever incremented.
	/// mSpawnCount counts coroutines still pending. mBossSpawnCount counts alert monsters that have
	/// not finished their warning.
	/// </summary>
	private int mDropCount = 0;
	private int mSpawnCount = 0;
	private int mBossSpawnCount = 0;
	
	// 몬스터 생성
	private List<Data_MonGroupRow> mMonsterList = new List<Data_MonGroupRow>();
	protected void SpawnMonster( Data_StageRow stageRow )
	{
		var row = stageRow;
		
		mMonsterList.Clear();
		mMonsterList.AddRange( TableManager._DATA_MONGROUP.GetListForGroup( row.m_MonGroup ) );
		
		// When the area name is unknown, the whole row is logged and skipped.
		if( mSpawnArea.ContainsKey( row.m_SpawnAreaName ) == false )
		{
			Debug.Log( "spawn area not found : " +row.m_SpawnAreaName );
			return;
		}
		
		WaveArea areaSelect = mSpawnArea[row.m_SpawnAreaName];
		// FOLLOW_PLAYER first moves the area onto the player. STATIC_RANDOM picks a random STATIC
		// area instead, and keeps the named area if there are none.
		switch( areaSelect.type )
		{
		case WaveArea.eTYPE.FOLLOW_PLAYER:
			if( BattleManager.player )
				areaSelect.transform.position = BattleManager.player.transform.position;
			break;
		case WaveArea.eTYPE.STATIC_RANDOM:
			List<WaveArea> staticAreaList = areaList.FindAll( r=> r.type == WaveArea.eTYPE.STATIC );
			int random = UnityEngine.Random.Range( 0, staticAreaList.Count );
			if( staticAreaList.Count > random )
				areaSelect = staticAreaList[random];
			break;
		}
		
        int spawnTime = 0;
		foreach( Data_MonGroupRow monRow in mMonsterList )
		{
			// A chance of 0 or less always spawns. Otherwise the roll is 0 to 99 and the row is
			// skipped when the roll exceeds the chance, so a chance of 30 passes for rolls 0 to
			// 30, which is 31 in 100.
			if( monRow.m_Chance != 0 && monRow.m_Chance > 0 )
			{
				if( UnityEngine.Random.Range( 0, 100 ) > monRow.m_Chance )
					continue;
			}				
			
			var chaRow = TableManager._DATA_CHA.GetRow( monRow.m_Index );
			if( chaRow == null )
			{
				Debug.Log( "monster not found : " + monRow.m_Index );
				continue;
			}
			
			for( int i=0; i<monRow.m_Count; ++i )
			{
				// Once the stage's drop maximum is reached, further monsters carrying that item
				// are not spawned at all.
				if( monRow.m_DropItem == mStageInfoRow.m_DropItem && mStageInfoRow.m_DropItemMax > 0 )
				{
					if( mStageInfoRow.m_DropItemMax <= mDropCount )
						continue;
					mDropCount++;
				}
				// spawnTime grows by one per monster, so the nth monster waits n end-of-frame
				// yields and the spawns spread over several frames.
				StartCoroutine( coMakeMonster( spawnTime++, areaSelect.RandomPostion(), chaRow, stageRow, monRow ) );
			}

		}
	}
	
	private bool isSpawning
	{
		get
		{
			return mSpawnCount > 0;
		}
	}
	private bool isBossSpawning
	{
		get
		{
			return mBossSpawnCount > 0;
		}
	}
	
	protected IEnumerator coMakeMonster( int delay, Vector3 pos, Data_ChaRow chaRow, Data_StageRow stageRow, Data_MonGroupRow monRow )
	{
		// The counters rise before any waiting, so isSpawning is true from the moment the
		// coroutine starts. The missing-resource return and the normal end both lower them.
		mSpawnCount++;
		if( monRow.m_Alert != 0 )
			mBossSpawnCount++;
		
		for( int i=0; i<delay; ++i )
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Waits while the field is at the cap, which is 30, or 50 in angry mode.
		while( UnitMonster.referenceCount >= BattleManager.MAX_MONSTER )
		{
			yield return null;
		}
		
		var resource = Resources.Load( chaRow.m_Resource );
		if( null == resource )
		{
			mSpawnCount--;
			if( monRow.m_Alert != 0 )
				mBossSpawnCount--;
			Debug.Log( "resource not found : " + chaRow.m_Resource );
			yield break;
		}
		
		// Alert rows set the HUD alert flag and icon and hold the spawn for 3 seconds. During that
		// time isBossSpawning keeps a LOOP_BOSS row active.
		if( monRow.m_Alert != 0 )
		{
            BattleManager.waveAlert = true;
            BattleManager.waveAlertIcon = monRow.m_AlertImage;

			yield return new WaitForSeconds( 3.0f );
			mBossSpawnCount--;
		}
		
        var go = GameObject.Instantiate(resource) as GameObject;
		var target = BattleManager.player;
		
		var monster = go.GetComponent<UnitMonster>();
		monster.Spawn( target, pos, monRow.m_LifeTime );
		monster.SetDropInfo( monRow.m_DropItem, monRow.m_DropCount );
		monster.cachedTransform.LookAt( target.position );
		
		if( monRow.m_Scale != 0 )
		{
			var scale = go.transform.localScale;
			scale *= monRow.m_Scale;
			go.transform.localScale = scale;
		}
		
        var p = new BaseUnit.BaseUnitParam();

		// In the finite modes the level is m_LevelAngry in angry mode, or otherwise a random value
		// from min to max inclusive; the +1 is needed because the int Range excludes its upper
		// bound. In infinite mode the random level is multiplied by playWave and, in angry mode,
		// by m_LevelAngry. For example, min 2, max 4, a roll of 3 at wave 5 gives 15, and 30 with
		// m_LevelAngry 2.
		if( gameMode == eGAME_MODE.NORMAL || gameMode == eGAME_MODE.HOLYWAR )
		{
			p.level = BattleManager.isAngryMode ?
				stageRow.m_LevelAngry :
					UnityEngine.Random.Range( stageRow.m_MinLevel, stageRow.m_MaxLevel + 1 );
		}

		if( gameMode == eGAME_MODE.INFINITE )
		{
			p.level = UnityEngine.Random.Range( stageRow.m_MinLevel, stageRow.m_MaxLevel + 1 ) * playWave;
            if (BattleManager.isAngryMode)
            {
                p.level *= stageRow.m_LevelAngry;
            }
		}
        p.chaRow = chaRow;
        p.levelRow = TableManager._DATA_CHA_BASELEVEL.GetRow(chaRow.m_UniqueIndex);
		
        monster.Create(p);
        monster.isAngry = BattleManager.isAngryMode;
		
		// Lowered only after Create, so the clear check cannot run between instantiating a monster
		// and setting it up.
		mSpawnCount--;
        UIRaderManager.Show(monster);
	}
}
