// The table String_Staff (Resources/CSV/String_Staff.csv).
public class String_StaffList : TableList<string, String_StaffRow>
{
}
