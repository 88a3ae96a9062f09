namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The device commands a 2D project's ribbon and shortcuts start on the selected device.
    /// </summary>
    public enum OpenEditorImageTypes
    {
        HardwareConnect,
        HardwareDisconnect,
        Disarm,
        HardwareStop,
        HardwareAbort,
        AbortAll,
        ScanProject,
        ScanActiveImage,
        ScanActiveLayer,
        ScanSelectedShapes,
        TraceAlignActiveImage,
        TraceAlignProject
    }
}
