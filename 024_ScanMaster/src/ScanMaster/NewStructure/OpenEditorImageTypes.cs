namespace ScanMaster.NewStructure
{
    /// <summary>
    /// What a 2D project's ribbon and shortcuts start through the project: the device commands on
    /// the selected device, then the elements, automation objects, marking processes and hardware
    /// that the Project tab adds to the project (and the script assistant it starts), then the
    /// pause of the running job and the job's download to the device.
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
        Import,
        Import2DImage,
        Import3DModel,
        ImportScript,
        Tiling,
        TrayMarking,
        DatabaseConnectivity,
        DllAutomation,
        ScriptAssistant,
        Engraving,
        SurfaceMarking,
        Hardware,
        HardwarePause,
        DownloadJob
    }
}
