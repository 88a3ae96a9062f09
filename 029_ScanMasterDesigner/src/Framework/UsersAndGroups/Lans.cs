namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The names of the project and application permissions, as the project management and application areas read them.
    /// </summary>
    internal static class Lans
    {
        internal static string DynamicUiData_RuleMatrix_AllowUploadLicense => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AllowUploadLicense;

        internal static string DynamicUiData_RuleMatrix_CloseProject => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_CloseProject;

        internal static string DynamicUiData_RuleMatrix_CreateProject => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_CreateProject;

        internal static string DynamicUiData_RuleMatrix_DisableApplicationExit => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DisableApplicationExit;

        internal static string DynamicUiData_RuleMatrix_DownloadProject => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DownloadProject;

        internal static string DynamicUiData_RuleMatrix_ElementMarkingEnableDisable => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ElementMarkingEnableDisable;

        internal static string DynamicUiData_RuleMatrix_ElementOrderChange => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ElementOrderChange;

        internal static string DynamicUiData_RuleMatrix_ElementRename => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ElementRename;

        internal static string DynamicUiData_RuleMatrix_ElementVisibilityChange => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ElementVisibilityChange;

        internal static string DynamicUiData_RuleMatrix_EmbedFont => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_EmbedFont;

        internal static string DynamicUiData_RuleMatrix_ExportProject => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ExportProject;

        internal static string DynamicUiData_RuleMatrix_GeneralSettings => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_GeneralSettings;

        internal static string DynamicUiData_RuleMatrix_LaserSettings => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_LaserSettings;

        internal static string DynamicUiData_RuleMatrix_LaunchScanScriptAssistant => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_LaunchScanScriptAssistant;

        internal static string DynamicUiData_RuleMatrix_MarkingArea => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_MarkingArea;

        internal static string DynamicUiData_RuleMatrix_ModifyApplicationPreference => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ModifyApplicationPreference;

        internal static string DynamicUiData_RuleMatrix_ModifyProjectElements => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ModifyProjectElements;

        internal static string DynamicUiData_RuleMatrix_ModifyProjectProperties => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ModifyProjectProperties;

        internal static string DynamicUiData_RuleMatrix_OpenJobListFilesOnly => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_OpenJobListFilesOnly;

        internal static string DynamicUiData_RuleMatrix_OpenProjectbyBrowsing => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_OpenProjectbyBrowsing;

        internal static string DynamicUiData_RuleMatrix_ProjectProperties => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ProjectProperties;

        internal static string DynamicUiData_RuleMatrix_SaveProject => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_SaveProject;

        internal static string DynamicUiData_RuleMatrix_ScriptEdit => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ScriptEdit;

        internal static string DynamicUiData_RuleMatrix_Transformation => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Transformation;

        internal static string DynamicUiData_RuleMatrix_ViewApplicationPreference => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ViewApplicationPreference;

        internal static string DynamicUiData_RuleMatrix_ViewProjectProperties => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ViewProjectProperties;
    }
}
