// The table SoundTable (Resources/CSV/SoundTable.csv).
public class SoundTableList : TableList<string, SoundTableRow>
{
}
