// A battle level: the exp it takes to reach it.
public class Data_LevelRow
{
	public int m_Level;
	public int m_NEED_EXP;
}
