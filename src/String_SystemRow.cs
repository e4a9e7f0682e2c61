// A text of the game in each language.
public class String_SystemRow
{
	public string m_UniqueIndex;
	public string m_Eng;
	public string m_Kor;
}
