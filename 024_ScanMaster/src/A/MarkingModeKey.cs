namespace A
{
    /// <summary>
    /// Keys of the project's marking modes and of the names shown for its items (ItemNameMap).
    /// </summary>
    internal enum MarkingModeKey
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
