// A point upgrade level of a hero: the up-points it costs, the cash to reset from it and the
// up-points a reset gives back.
public class Data_UpgradePointRow
{
	public int m_Level;
	public int m_NeedPoint;
	public int m_ResetGem;
	public int m_ReturnPoint;
}
