/// <summary>
/// Panels beside which the native ad rectangle is shown.
/// </summary>
public enum PanelType
{
    ResultPanel,
    UnLockItemPanel,
    UnlockSkinPanel,
    ExitPanel,
    OfflinePanel
}
