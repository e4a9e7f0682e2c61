// Stand-in for NGUI: BetterList<T>, the list that widget geometry is filled into (only what the game calls). Nothing is
// drawn, so nothing is ever filled into one.
public class BetterList<T>
{
	public int size = 0;
}
