// The stats shared by the rows of heroes and monsters (Data_Cha), of their growth per level
// (Data_Cha_baseLevel) and of items (Data_Cha_Item). These columns come after the row's own.
public class Data_StatRow
{
	public float m_HP;
	public float m_HP_Regen;
	public float m_ATK;
	public float m_DEF;
	public float m_Shield;
	public float m_MoveSPD;
	public float m_AttackSPD;
	public float m_Cri_Prob;
	public float m_Cri_DMG;
	public float m_Exp;

	public float GetValue(eLEVEL_TYPE type)
	{
		switch (type)
		{
		case eLEVEL_TYPE.ATTACK: return m_ATK;
		case eLEVEL_TYPE.DEFENCE: return m_DEF;
		case eLEVEL_TYPE.SHIELD: return m_Shield;
		case eLEVEL_TYPE.MAX_HP: return m_HP;
		case eLEVEL_TYPE.HP_REGEN: return m_HP_Regen;
		case eLEVEL_TYPE.ATTACK_SPEED: return m_AttackSPD;
		case eLEVEL_TYPE.MOVE_SPEED: return m_MoveSPD;
		case eLEVEL_TYPE.CRI_CHANCE: return m_Cri_Prob;
		case eLEVEL_TYPE.CRI_DAMAGE: return m_Cri_DMG;
		case eLEVEL_TYPE.EXP: return m_Exp;
		}
		return 0f;
	}

	// Adds the stats of row, raised or lowered by bonus percent (an item's bonus, -20 to 100).
	public void Sum(Data_StatRow row, int bonus)
	{
		float rate = (100 + bonus) * 0.01f;
		m_HP += row.m_HP * rate;
		m_HP_Regen += row.m_HP_Regen * rate;
		m_ATK += row.m_ATK * rate;
		m_DEF += row.m_DEF * rate;
		m_Shield += row.m_Shield * rate;
		m_MoveSPD += row.m_MoveSPD * rate;
		m_AttackSPD += row.m_AttackSPD * rate;
		m_Cri_Prob += row.m_Cri_Prob * rate;
		m_Cri_DMG += row.m_Cri_DMG * rate;
		m_Exp += row.m_Exp * rate;
	}
}
