namespace A
{
    /// <summary>
    /// The names of the top-level permission areas, as the rule matrix reads them.
    /// </summary>
    internal static class HBL
    {
        internal static string DynamicUiData_RuleMatrix_AdministrativePrivilages => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AdministrativePrivilages;

        internal static string DynamicUiData_RuleMatrix_Application => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Application;

        internal static string DynamicUiData_RuleMatrix_DesignCanvas => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DesignCanvas;

        internal static string DynamicUiData_RuleMatrix_DeviceManagement => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DeviceManagement;

        internal static string DynamicUiData_RuleMatrix_MarkingProcess => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_MarkingProcess;

        internal static string DynamicUiData_RuleMatrix_Profile => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Profile;

        internal static string DynamicUiData_RuleMatrix_ProjectContent => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ProjectContent;

        internal static string DynamicUiData_RuleMatrix_ProjectManagement => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ProjectManagement;
    }
}
