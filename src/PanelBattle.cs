using UnityEngine;

/// <summary>
/// The battle panel, shown by BattleScene once the stage is loaded.
/// </summary>
public class PanelBattle : PanelBase
{
}
