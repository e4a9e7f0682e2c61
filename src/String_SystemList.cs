// The table String_System (Resources/CSV/String_System.csv).
public class String_SystemList : TableList<string, String_SystemRow>
{
}
