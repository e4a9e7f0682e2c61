/*
 * Deals level-up cards and pauses play while they are shown. Show deals from a shuffled queue that
 * holds each level row five times, giving each card a different name. Picking a card levels the
 * player, plays an effect and hides the popup. Time scale follows the fade alpha: it stays 0 while
 * the cards are fully shown and for two real seconds after a pick, then returns to 1.
 */
using LC.MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent( typeof( TweenAlpha ) )]
public class PopupLevelUpNor : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one referenced.
	/// </summary>
	public static PopupLevelUpNor instance;

	public TweenAlpha twMain;
	public bool isShow;
	public List<UISkillCard> listCard;
	
	bool isSelect;
	float restartTime;

	bool mSelectInput;
	int mSelectNumber;

	List<Data_Cha_NorLevelRow> mQueue = new List<Data_Cha_NorLevelRow>();

	void Awake()
	{
		instance = this;
		twMain = GetComponent<TweenAlpha>();
	}

	void Start()
	{
		if ( null != twMain )
		{
			twMain.enabled = false;
			twMain.value = 0f;
		}
	}

	public void Show()
	{
		this.isSelect = false;

		// Counts the distinct rows left, stopping once there are more than cards. The queue
		// refills unless there are strictly more distinct rows than cards.
		HashSet<int> idxList = new HashSet<int>();
		foreach( Data_Cha_NorLevelRow row in mQueue ) {
			idxList.Add( row.m_UniqueIndex );
			if( idxList.Count > listCard.Count ) break;
		}

		if( idxList.Count <= listCard.Count ) {
			mQueue.Clear();
			foreach( Data_Cha_NorLevelRow row in TableManager._DATA_CHA_NORLEVEL.m_Data.Values ) {
				// Five copies of every row are added, then each position is swapped with a random
				// one.
				for( int n = 0; n < 5; n++ ) {
					mQueue.Add( row );
				}
			}

			for( int i = 0; i < mQueue.Count; i++ ) {
				int a = UnityEngine.Random.Range( 0, mQueue.Count );
				Data_Cha_NorLevelRow temp = mQueue[i];
				mQueue[i] = mQueue[a];
				mQueue[a] = temp;
			}
		}

		HashSet<string> nameList = new HashSet<string>();

		foreach (UISkillCard card in this.listCard) {

			
			// Finds the first queue entry whose name has not been dealt in this Show. With a queue
			// of A, A, B, the first card takes A and the second skips A to take B.
			int pick = 0;
			for( int i = 0; i < mQueue.Count; i++ ) {
				if( !nameList.Contains( mQueue[pick].m_Name ) ) break;
				pick++;
			}

			nameList.Add( mQueue[pick].m_Name );
			card.SetData( mQueue[pick], BattleManager.player );
			card.ResetAnimation(1);
			card._EventTabSelect = new Action<UISkillCard>( SelectCard );

			// The dealt entry is removed, so it cannot come up again until the queue refills.
			mQueue.RemoveAt( pick );
		}

		this.twMain.value = 0f;
		this.twMain.ResetToBeginning();
		this.twMain.PlayForward();
		this.isShow = true;
	}

	public void OnAnimationFinish()
	{
		foreach( UISkillCard card in listCard ) {
			card.Show();
		}
	}

	void Select(int index)
	{
		// isSelect blocks any second pick until the next Show resets it.
		if (true == this.isSelect) return;

		UISkillCard selectCard = this.listCard[index];

		this.isSelect = true;

		BattleManager.player.LevelUp( selectCard.mRow.LevelType() );
		GameManager.PlayFX( "fx_levelup" );
		Hide();

        foreach (UISkillCard card in this.listCard) {
            card.SelectionAnimation(card == selectCard);
		}
    }

	void Update() {
		if( this.isShow ) {
			if( twMain ) {
				// Play slows as the popup fades in: alpha 0.3 gives time scale 0.7, and alpha 1
				// gives a full pause.
				Time.timeScale = Mathf.Max( 0, 1f - twMain.value );
			}
		}
		else {
			// Real time is used because time scale 0 freezes scaled time. For one second the alpha
			// holds at 1. After that it falls as 2 minus the elapsed time; for example, 1.25
			// seconds gives 0.75. At 2 seconds it reaches 0 and time scale returns to 1.
			float diff = Time.realtimeSinceStartup - this.restartTime;
			if( twMain.value > 0 && diff >= 1f ) {
				twMain.value = 2f - diff;
				twMain.value = Mathf.Max( 0, twMain.value );
				if (twMain.value <= 0)
				{
					Time.timeScale = 1;
				}
			}
		}

		UpdateJoystick();
	}

	public void Hide()
	{
		this.isShow = false;
		// Starts the countdown from full alpha and a full pause, so Update can fade out and resume
		// play.
		this.twMain.value = 1f;
		Time.timeScale = 0f;
		this.restartTime = Time.realtimeSinceStartup;
	}

	void UpdateJoystick() {
	}

	/// <summary>
	/// Highlights one card by number, wrapping a negative number once; for example, -1 with 3 cards
	/// selects card 2.
	/// </summary>
	void SelectStick ( int num )
	{
        this.mSelectNumber = num;
        this.mSelectInput = true;

        // 범위 조정
        if (0 > this.mSelectNumber)
        {
            this.mSelectNumber += this.listCard.Count;
        }

		for ( int i = 0; i < this.listCard.Count; ++i )
		{
			this.listCard[i].Selection( this.mSelectNumber == i );
		}
	}

    /// <summary>
    /// Assigned to every card in Show. It levels the player with the tapped card's row, then plays
    /// the selection animation, marking only that card as chosen.
    /// </summary>
    private void SelectCard(UISkillCard a) {
		if (true == this.isSelect) return;

		this.isSelect = true;

		BattleManager.player.LevelUp( a.mRow.LevelType() );
		GameManager.PlayFX( "fx_levelup" );
		Hide();

		foreach (UISkillCard card in this.listCard) {
			card.SelectionAnimation(card == a);
		}
    }
}
