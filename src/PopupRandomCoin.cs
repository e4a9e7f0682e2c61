/*
 * Coin roulette: while it runs, each frame draws a new value for the label, and Stop freezes it,
 * adds it to the account's total coin and swaps the Stop button for Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sd;
using Sd.Tools;

public class PopupRandomCoin : PopupBase {
	public UIButton btnClose;
	public UIButton btnStop;
	public UILabel txtCoin;

	private bool isEnd = false;
	private int mValue = 0;

	/// <summary>
	/// 初期化.
	/// </summary>
	void Start() {
		btnClose.SetEventOnClick(go => {
			Hide();
		});
		btnStop.SetEventOnClick(go => {
			isEnd = true;
			// Stop hides itself right after adding, so one press credits the coins once.
			GameManager.ACCOUNT.totalCoin += mValue;
			btnClose.SetActive(true);
			btnStop.SetActive(false);
			txtCoin.text = mValue.ToString() + "\nGold Get!";
		});
	}

	/// <summary>
	/// 表示.
	/// </summary>
	protected override void OnShow(IParam param) {
		// Reset on each show so the roulette runs again with only Stop visible.
		isEnd = false;
		mValue = 0;
		btnClose.SetActive(false);
		btnStop.SetActive(true);
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	protected override void OnHide() {
	}

	/// <summary>
	/// ランダム更新.
	/// </summary>
	void Update() {
		if (isEnd) return;
		var max = 10000;
		List<int> candidates = new List<int>();
		candidates.Add(UnityEngine.Random.Range(100, max));
		// The minimum of three draws skews values low. The first and third draws give 100 to 9999
		// and 1000 to 9999. The sine of 0 to 1 is at most about 0.84, so the scaled, rounded-up
		// middle draw can fall to 0.
		candidates.Add(Mathf.CeilToInt(Mathf.Sin(UnityEngine.Random.Range(0, 1.0f)) * UnityEngine.Random.Range(100,max)));
		candidates.Add(UnityEngine.Random.Range(1000, max));
		mValue = Mathf.Min(candidates.ToArray());
		txtCoin.text = mValue.ToString();
	}
}
