/*
 * When a golem with splits left dies, two new golems from its own resource appear one reach to its
 * left and right, chasing its target with its row, level table, max-HP level and anger.
 */
using UnityEngine;

// A golem monster: when it dies it splits into two smaller golems, splitCount times over.
public class UnitGolem : UnitMonster
{
	public int splitCount = 1;

	public override void OnActionDead()
	{
		if (splitCount > 0)
		{
			Split();
		}

		base.OnActionDead();
	}

	private void Split()
	{
		Object resource = Resources.Load(dataRow.m_Resource);
		if (null == resource)
		{
			return;
		}

		for (int i = 0; i < 2; ++i)
		{
			GameObject go = Instantiate(resource) as GameObject;
			UnitGolem golem = go.GetComponent<UnitGolem>();

			Vector3 pos = position;
			pos.x += (i == 0) ? -sight : sight;
			golem.Spawn(targetUnit, pos, 0f);
			// The scale compounds with each generation: 1, then 0.7, then 0.49.
			go.transform.localScale = cachedTransform.localScale * 0.7f;

			BaseUnitParam p = new BaseUnitParam();
			p.chaRow = dataRow;
			p.levelRow = levelRow;
			p.level = GetLevel(eLEVEL_TYPE.MAX_HP);
			golem.Create(p);
			golem.splitCount = splitCount - 1;
			golem.isAngry = isAngry;

			UIRaderManager.Show(golem);
		}
	}
}
