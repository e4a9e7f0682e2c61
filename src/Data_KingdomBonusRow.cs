// The kingdom bonus of a hero: clearing each stage with that hero adds the value percent to the item.
public class Data_KingdomBonusRow
{
	public int m_UniqueIndex;
	public string m_CharIndex;
	public int m_ClearStage1;
	public int m_BonusItem1;
	public int m_BonusValue1;
	public int m_ClearStage2;
	public int m_BonusItem2;
	public int m_BonusValue2;
	public int m_ClearStage3;
	public int m_BonusItem3;
	public int m_BonusValue3;
	public int m_ClearStage4;
	public int m_BonusItem4;
	public int m_BonusValue4;
}
