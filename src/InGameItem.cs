using UnityEngine;

// An item dropped by a monster. The hero picks it up by coming near (anywhere with the ABSORB buff, and
// once a stage or a holy war is cleared, as their clear waits for it; a trial's result shows at once, so its
// items stay where they are): it goes to the account at once and counts in the battle's gains. Coins count
// twice with the GOLD_BONUS buff.
public class InGameItem : MonoBehaviour
{
	private const float PICKUP_RANGE = 30f;

	public eITEM_INDEX itemType;

	public int count;

	void Update()
	{
		BaseUnit player = BattleManager.player;
		if (null == player || false == player.isAlive)
		{
			return;
		}

		bool cleared = BattleManager.gameState == eGAME_STATE.CLEAR;
		if (cleared && BattleManager.gameMode != eGAME_MODE.NORMAL && BattleManager.gameMode != eGAME_MODE.HOLYWAR)
		{
			return;
		}

		if (false == BattleManager.HaveBuff(eIN_GAME_BUFF.ABSORB) && false == cleared && Vector3.Distance(player.position, transform.position) > PICKUP_RANGE)
		{
			return;
		}

		int gain = (itemType == eITEM_INDEX.COIN && BattleManager.HaveBuff(eIN_GAME_BUFF.GOLD_BONUS)) ? count * 2 : count;
		GameManager.AddMaterial(itemType, gain);

		if (itemType == eITEM_INDEX.COIN)
		{
			BattleManager.GainCoin(gain);
		}
		else if (itemType == BattleManager.stageDropMaterial)
		{
			BattleManager.GainMaterial(count);
		}

		GameManager.PlayFX("fx_get_item");
		Destroy(gameObject);
	}
}
