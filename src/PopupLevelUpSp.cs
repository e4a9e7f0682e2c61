/*
 * Offers a choice of level-up cards, slowing the game to a stop while the popup fades in and
 * restarting it after a card is picked. Show fills a persistent queue with the player's rows,
 * shuffles it and binds the first rows to the cards. A tap applies that row's level-up, calls Hide
 * and drops the row from the queue. Update turns the tween alpha into Time.timeScale in both
 * directions, using the restartTime set by Hide for the fade-out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sd;

[RequireComponent(typeof(TweenAlpha))]
public class PopupLevelUpSp : MonoBehaviour {
    static public PopupLevelUpSp instance;

    public TweenAlpha twMain;
    public bool isShow;

    public List<UISkillCardSp> listCard;

    private bool isSelect = false;	// 選択済みフラグ.
    /// <summary>
    /// Kept in real time because Hide sets timeScale to 0.
    /// </summary>
    private float restartTime; // スローアニメ復帰時刻.
    
    private List<Data_Cha_SpLevelRow> mQueue = new List<Data_Cha_SpLevelRow>();       // 表示データ.

    //================================================================================
    // 共通
    //================================================================================

    /// <summary>
    /// 初期化.
    /// </summary>
    void Awake() {
        instance = this;
        twMain = GetComponent<TweenAlpha>();
    }

    void Start() {
        if (null != twMain) {
            twMain.enabled = false;
            twMain.value = 0.0f;
        }
    }

    /// <summary>
    /// ポップアップ表示.
    /// </summary>
    public void Show() {
        isSelect = false;

        {
            // Filled only when empty; picks remove rows, and the count check below stops showing
            // before picks could empty it.
            if (0 == mQueue.Count) {
                foreach (var row in TableManager._DATA_CHA_SPLEVEL.m_Data.Values) {
                    if (row.m_Target == BattleManager.player.dataRow.m_UniqueIndex) {
                        mQueue.Add(row);
                    }
                }
            }

            // Needs strictly more rows than cards, e.g. 3 cards and 3 rows return here with no
            // tween played.
            if (mQueue.Count <= listCard.Count) {
                isShow = false;     // 項目がなかったり少数の場合は表示しない.
                return;
            }

            // シャッフル.
            for (var i = 0; i < mQueue.Count; ++i) {
                // Integer Range excludes its maximum, so k is always a valid index to swap with.
                var k = UnityEngine.Random.Range(0, mQueue.Count);
                var t = mQueue[i];
                mQueue[i] = mQueue[k];
                mQueue[k] = t;
            }

            // タイプは連続かぶり禁止.
            if (mQueue.Count > 2) {
                // At most two passes, each moving the first row to the end when the first two
                // share m_Type; e.g. types A,A,B become A,B,…,A and the second pass changes
                // nothing.
                for (var i = 0; i < 2; ++i) {
                    if (mQueue[0].m_Type == mQueue[1].m_Type) {
                        mQueue.Add(mQueue[0]);
                        mQueue.RemoveAt(0);
                    }
                }
            }
        }

        // データ反映
        for (var i = 0; i < listCard.Count; ++i) {
            listCard[i].SetData(mQueue[i]);
            listCard[i].ResetAnimation();
            // isSelect lets only the first tap count until the next Show resets it.
            listCard[i]._EventTabSelect = (a) => {
                if (isSelect) return;
                isSelect = true;
                BattleManager.player.LevelUpSp(a.mRow.LevelType());
                GameManager.PlayFX("fx_levelup");
                Hide();

                // カードアニメ.
                foreach (var b in listCard) {
                    b.SelectionAnimation(b == a);
                }

                // 選択したものは除去する.
                mQueue.RemoveAll(b => { return b.m_UniqueIndex == a.mRow.m_UniqueIndex; });
            };
        }

        twMain.value = 0;
        twMain.ResetToBeginning();
        twMain.PlayForward();
        isShow = true;
    }

    /// <summary>
    /// 選択.
    /// </summary>
    private void Select(int index) {
        if (isSelect) return;
        var selectCard = listCard[index];
        isSelect = true;
        BattleManager.player.LevelUpSp(selectCard.mRow.LevelType());
        GameManager.PlayFX("fx_levelup");
        Hide();
    
        // カードアニメ.
        foreach (var a in listCard) {
            a.SelectionAnimation(a == selectCard);
        }
        
        // 選択したものは除去する.
        mQueue.RemoveAll(a => { return a.m_UniqueIndex == selectCard.mRow.m_UniqueIndex; });
    }

    /// <summary>
    /// 表示アニメーション終了.
    /// </summary>
    public void OnAnimationFinish() {
        // カードアニメ（閉じたやつ表側に向く動作）用フラグ.
        foreach (var a in listCard) {
            a.Show();
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    void Update() {
        if (isShow) {
            if (!!twMain) {    // ゲーム途中に無処理状態になっていたらゲームもアニメ開始する.
                // Alpha 0 keeps timeScale at 1 and alpha 1 stops the game; e.g. alpha 0.25 gives
                // 0.75.
                Time.timeScale = Mathf.Max(0,1.0f - twMain.value);
            }
        } else {
            // Time stays frozen for the first second after Hide, then alpha = 2 - t, e.g. t = 1.5
            // gives 0.5; at t >= 2 alpha reaches 0 and timeScale returns to 1.
            var t = Time.realtimeSinceStartup - restartTime;
            if ((twMain.value > 0) && (t >= 1)) {
                twMain.value = 2.0f - t;
                twMain.value = Mathf.Max(0, twMain.value);
                if (twMain.value <= 0) {
                    Time.timeScale = 1;
                }
            }
        }

        // コントローラ.
        UpdateJoystick();
    }

    /// <summary>
    /// ポップアップを消す.
    /// </summary>
    public void Hide() {
        isShow = false;
        // Alpha is pinned to 1 so Update's fade-out starts from full, and restartTime keeps
        // advancing because real time ignores timeScale.
        twMain.value = 1;
        Time.timeScale = 0;
        restartTime = Time.realtimeSinceStartup;
    }

    //================================================================================
    // 入力対応
    //================================================================================
    private bool mSelectInput;
    private int mSelectNumber;

    /// <summary>
    /// 入力更新.
    /// </summary>
    private void UpdateJoystick() {
    }

    /// <summary>
    /// 選択.
    /// </summary>
    private void SelectStick(int num) {
        mSelectNumber = num;
        mSelectInput = true;
        // Negative numbers wrap once by adding the card count, e.g. -1 with 3 cards highlights
        // card 2.
        if (mSelectNumber < 0) {
            mSelectNumber += listCard.Count;
        }
        for (var i = 0; i < listCard.Count; ++i) {
            listCard[i].Selection(mSelectNumber == i);
        }
    }
}
