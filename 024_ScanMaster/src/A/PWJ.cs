namespace A
{
    /// <summary>
    /// Keys of the project's marking modes and of the names shown for its items (ItemNameMap);
    /// the members are those the callers name.
    /// </summary>
    internal enum PWJ
    {
        A,
        B,
        C,
        ScanningMode,
        MenuHeader,
        AutomationObjectPropertyName,
        ProjectScanningMode,
        SurfaceMarkingScanningMode,
        SelectedSurfaceMarkingScanningMode,
        EngravingScanningMode,
        LayerScanningMode
    }
}
