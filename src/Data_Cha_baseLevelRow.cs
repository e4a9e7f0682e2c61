// What one level adds to each stat of a hero or a monster (m_UniqueIndex is its Data_Cha key).
public class Data_Cha_baseLevelRow : Data_StatRow
{
	public string m_UniqueIndex;
}
