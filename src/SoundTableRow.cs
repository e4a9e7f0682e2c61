// A sound: the Resources path of its clip, and whether it loops.
public class SoundTableRow
{
	public string m_UniqueIndex;
	public string m_Path;
	public int m_Loop;
}
