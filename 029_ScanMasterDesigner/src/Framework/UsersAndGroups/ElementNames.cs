namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The names under which permissions are created below an area, and so the last part of
    /// their keys; each is the name of the property that holds the permission.
    /// </summary>
    internal static class ElementNames
    {
        internal const string AddRemove = "AddRemove";

        internal const string AllowChangeMarking = "AllowChangeMarking";

        internal const string AllowMarking = "AllowMarking";

        internal const string AllowStreaming = "AllowStreaming";

        internal const string ApplicationFolderPath = "ApplicationFolderPath";

        internal const string BarcodeShapeTextProperty = "BarcodeShapeTextProperty";

        internal const string CameraSettings = "CameraSettings";

        internal const string ChangeCanvasView = "ChangeCanvasView";

        internal const string ChangeMarkingOrderChange = "ChangeMarkingOrderChange";

        internal const string ChangeVisibility = "ChangeVisibility";

        internal const string ConfigureJobList = "ConfigureJobList";

        internal const string ConnectionChange = "ConnectionChange";

        internal const string ContentOfShapes = "ContentOfShapes";

        internal const string Controlers = "Controlers";

        internal const string Database = "Database";

        internal const string DefaultscriptFilePath = "DefaultscriptFilePath";

        internal const string DeviceConfiguration = "DeviceConfiguration";

        internal const string DllViewer = "DllViewer";

        internal const string Engraving = "Engraving";

        internal const string ExternalHardware = "ExternalHardware";

        internal const string GemetricProperty = "GemetricProperty";

        internal const string GeneralSettings = "GeneralSettings";

        internal const string HandleAssociasion = "HandleAssociasion";

        internal const string HandleUserLevel = "HandleUserLevel";

        internal const string Hardware = "Hardware";

        internal const string IOPinStatus = "IOPinStatus";

        internal const string JobExecutionMode = "JobExecutionMode";

        internal const string KeyBoardShortcut = "KeyBoardShortcut";

        internal const string LaserDiagnostic = "LaserDiagnostic";

        internal const string LaserProfile = "LaserProfile";

        internal const string LaserProperty = "LaserProperty";

        internal const string LaserSettings = "LaserSettings";

        internal const string Layer = "Layer";

        internal const string LayerProperty = "LayerProperty";

        internal const string ManageJobs = "ManageJobs";

        internal const string MarkingArea = "MarkingArea";

        internal const string MarkingOptionSelction = "MarkingOptionSelction";

        internal const string Modify = "Modify";

        internal const string ModifyProperties = "ModifyProperties";

        internal const string ModifyShapesOnCanvas = "ModifyShapesOnCanvas";

        internal const string PostscriptEnableForAll = "PostscriptEnableForAll";

        internal const string PostscriptFilePath = "PostscriptFilePath";

        internal const string PrescriptEnableForAll = "PrescriptEnableForAll";

        internal const string PrescriptFilePath = "PrescriptFilePath";

        internal const string Rename = "Rename";

        internal const string SaveOptions = "SaveOptions";

        internal const string ScanScript = "ScanScript";

        internal const string ScriptEdit = "ScriptEdit";

        internal const string SurfaceMarking = "SurfaceMarking";

        internal const string SyncConfigurationData = "SyncConfigurationData";

        internal const string TextShapeTextProperty = "TextShapeTextProperty";

        internal const string ThreeDCanvasSettings = "ThreeDCanvasSettings";

        internal const string ThreeDImage = "ThreeDImage";

        internal const string ThreeDShapes = "ThreeDShapes";

        internal const string Tiling = "Tiling";

        internal const string ToolPath = "ToolPath";

        internal const string Transformation = "Transformation";

        internal const string Tray = "Tray";

        internal const string TwoDCanvasSettings = "TwoDCanvasSettings";

        internal const string TwoDImage = "TwoDImage";

        internal const string TwoDShapes = "TwoDShapes";

        internal const string ViewConfiguration = "ViewConfiguration";

        internal const string ViewIOSatus = "ViewIOSatus";
    }
}
