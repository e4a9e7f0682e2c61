using UnityEngine;

/// <summary>
/// The battle panel, shown by BattleScene once the stage is loaded: the hero's HP and shield, level and exp,
/// the wave, the time left, the monsters on the field, points and coins gained; and the warnings (one UIWarning each,
/// in the order of UIWarning.eTYPE) of a boss coming (BattleManager.waveAlert), of the last minute (isAngryWarning)
/// and of the time run out, when the monsters grow angry and the Apocalypse fires (isAngryMode).
/// </summary>
public class PanelBattle : PanelBase
{
	public UILabel txtHP;
	public UILabel txtShield;
	public UILabel txtLevel;
	public UILabel txtExp;
	public UILabel txtWave;
	public UILabel txtTime;
	public UILabel txtMonster;
	public UILabel txtPoint;
	public UILabel txtCoin;
	public UIWarning[] warnings;

	bool mTimeWarned;
	bool mAngryWarned;

	public override void Update()
	{
		BaseUnit player = BattleManager.player;
		if (null == player)
		{
			return;
		}

		txtHP.text = Mathf.Max(0, player.hp) + "/" + player.maxHP;
		txtShield.text = Mathf.Max(0, Mathf.CeilToInt(player.shield)) + "/" + player.maxShield;
		txtLevel.text = BattleManager.level.ToString();
		txtExp.text = BattleManager.exp + "/" + BattleManager.nextExp;
		txtWave.text = BattleManager.wave + "/" + BattleManager.maxWave;
		int time = Mathf.CeilToInt(BattleManager.remainTime);
		txtTime.text = time / 60 + ":" + (time % 60).ToString("d2");
		txtMonster.text = UnitMonster.referenceCount.ToString();
		txtPoint.text = BattleManager.point.ToString();
		txtCoin.text = BattleManager.gainCoin.ToString();

		if (BattleManager.waveAlert)
		{
			BattleManager.waveAlert = false;
			warnings[(int)UIWarning.eTYPE.BOSS_WARNING].SetIcon(BattleManager.waveAlertIcon);
			warnings[(int)UIWarning.eTYPE.BOSS_WARNING].Show(3f);
		}
		if (BattleManager.gameState != eGAME_STATE.PALYING)
		{
			return;
		}
		if (!mTimeWarned && BattleManager.isAngryWarning)
		{
			mTimeWarned = true;
			warnings[(int)UIWarning.eTYPE.APOCALYPSE_1].Show(3f);
		}
		if (!mAngryWarned && BattleManager.isAngryMode)
		{
			mAngryWarned = true;
			warnings[(int)UIWarning.eTYPE.APOCALYPSE_0].Show(3f);
		}
	}
}
