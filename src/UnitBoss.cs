using UnityEngine;

// A boss monster. Its skill is a heavy blow that shakes the camera and hits the target within twice its reach.
public class UnitBoss : UnitMonster
{
	public void OnSkill()
	{
		PlayAnimation("Skill01", true, QueueMode.PlayNow);
		GameManager.PlayFX(dataRow.m_SklSound);
		GameCamera.Shake(0.3f);

		if (null != targetUnit && targetUnit.isAlive && Vector3.Distance(targetUnit.position, position) <= sight * 2f)
		{
			targetUnit.TakeDamage(GetDamageParam(targetUnit, true));
		}
	}
}
