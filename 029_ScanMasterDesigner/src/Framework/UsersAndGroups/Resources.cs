namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The names of the four rights of a content area.
    /// </summary>
    internal static class Resources
    {
        internal static string DynamicUiData_RuleMatrix_AddRemove => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AddRemove;

        internal static string DynamicUiData_RuleMatrix_Modify => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Modify;

        internal static string DynamicUiData_RuleMatrix_View => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_View;

        internal static string DynamicUiData_RuleMatrix_Export => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Export;
    }
}
