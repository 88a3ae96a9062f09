namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The names of the permissions under an area, by the property that holds each one.
    /// </summary>
    internal static class DynamicUiData_RuleMatrix
    {
        internal static string AddRemove => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AddRemove;

        internal static string AllowChangeMarking => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AllowChangeMarking;

        internal static string AllowMarking => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AllowMarking;

        internal static string AllowStreaming => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AllowStreaming;

        internal static string ApplicationFolderPath => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ApplicationFolderPath;

        internal static string BarcodeShapeTextProperty => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_BarcodeShapeTextProperty;

        internal static string CameraSettings => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_CameraSettings;

        internal static string ChangeCanvasView => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ChangeCanvasView;

        internal static string ChangeMarkingOrderChange => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ChangeMarkingOrderChange;

        internal static string ChangeVisibility => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ChangeVisibility;

        internal static string ConfigureJobList => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ConfigureJobList;

        internal static string ConnectionChange => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ConnectionChange;

        internal static string ContentOfShapes => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ContentOfShapes;

        internal static string Controlers => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Controlers;

        internal static string Database => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Database;

        internal static string DefaultscriptFilePath => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DefaultscriptFilePath;

        internal static string DeviceConfiguration => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DeviceConfiguration;

        internal static string DllViewer => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DllViewer;

        internal static string Engraving => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Engraving;

        internal static string ExternalHardware => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ExternalHardware;

        internal static string GemetricProperty => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_GemetricProperty;

        internal static string GeneralSettings => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_GeneralSettings;

        internal static string HandleAssociasion => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_HandleAssociasion;

        internal static string HandleUserLevels => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_HandleUserLevels;

        internal static string Hardware => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Hardware;

        internal static string IOPinStatus => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_IOPinStatus;

        internal static string JobExecutionMode => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_JobExecutionMode;

        internal static string KeyBoardShortcut => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_KeyBoardShortcut;

        internal static string LaserDiagnostic => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_LaserDiagnostic;

        internal static string LaserProfile => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_LaserProfile;

        internal static string LaserProperty => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_LaserProperty;

        internal static string LaserSettings => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_LaserSettings;

        internal static string Layer => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Layer;

        internal static string LayerProperty => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_LayerProperty;

        internal static string ManageJobs => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ManageJobs;

        internal static string MarkingArea => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_MarkingArea;

        internal static string MarkingOptionSelction => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_MarkingOptionSelction;

        internal static string Modify => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Modify;

        internal static string ModifyProperties => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ModifyProperties;

        internal static string ModifyShapesOnCanvas => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ModifyShapesOnCanvas;

        internal static string PostscriptEnableForAll => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_PostscriptEnableForAll;

        internal static string PostscriptFilePath => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_PostscriptFilePath;

        internal static string PrescriptEnableForAll => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_PrescriptEnableForAll;

        internal static string PrescriptFilePath => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_PrescriptFilePath;

        internal static string Rename => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Rename;

        internal static string SaveOptions => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_SaveOptions;

        internal static string ScanScript => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ScanScript;

        internal static string ScriptEdit => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ScriptEdit;

        internal static string SurfaceMarking => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_SurfaceMarking;

        internal static string SyncConfigurationData => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_SyncConfigurationData;

        internal static string TextShapeTextProperty => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_TextShapeTextProperty;

        internal static string ThreeDCanvasSettings => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ThreeDCanvasSettings;

        internal static string ThreeDImage => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ThreeDImage;

        internal static string ThreeDShapes => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ThreeDShapes;

        internal static string Tiling => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Tiling;

        internal static string ToolPath => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ToolPath;

        internal static string Transformation => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Transformation;

        internal static string Tray => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Tray;

        internal static string TwoDCanvasSettings => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_TwoDCanvasSettings;

        internal static string TwoDImage => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_TwoDImage;

        internal static string TwoDShapes => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_TwoDShapes;

        internal static string ViewConfiguration => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ViewConfiguration;

        internal static string ViewIOSatus => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ViewIOSatus;
    }
}
