namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The commands a 2D project's ribbon and shortcuts hand to the project: the device commands
    /// it starts on the selected device, and the basic elements and automation objects it adds.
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
        TraceAlignProject,
        TwoDImage,
        Model3D,
        Script,
        Import2DImage,
        Import3DModel,
        ImportScript,
        Tiling,
        TrayMarking,
        DataBaseConnectivity
    }
}
