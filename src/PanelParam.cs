/// <summary>
/// What a panel is shown with.
/// </summary>
public class PanelParam
{
}
