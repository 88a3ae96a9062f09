namespace A
{
    /// <summary>
    /// The names of the top-level permission areas, as the rule matrix reads them, and the
    /// messages of the user and role data and its editors.
    /// </summary>
    internal static class UsersAndGroupsTexts
    {
        internal static string DynamicUiData_RuleMatrix_AdministrativePrivilages => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_AdministrativePrivilages;

        internal static string DynamicUiData_RuleMatrix_Application => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Application;

        internal static string DynamicUiData_RuleMatrix_DesignCanvas => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DesignCanvas;

        internal static string DynamicUiData_RuleMatrix_DeviceManagement => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_DeviceManagement;

        internal static string DynamicUiData_RuleMatrix_MarkingProcess => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_MarkingProcess;

        internal static string DynamicUiData_RuleMatrix_Profile => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_Profile;

        internal static string DynamicUiData_RuleMatrix_ProjectContent => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ProjectContent;

        internal static string DynamicUiData_RuleMatrix_ProjectManagement => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_RuleMatrix_ProjectManagement;

        internal static string ErrorMsg_ScanProjectEditor_FileIsReadOnly => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_ScanProjectEditor_FileIsReadOnly;

        internal static string ErrorMsg_ScanProjectEditor_FileNotFound => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_ScanProjectEditor_FileNotFound;

        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorruptedOrDeleted => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorruptedOrDeleted;

        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorupted => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorupted;

        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadReadOnlyOrNoPermission => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadReadOnlyOrNoPermission;

        internal static string ErrorMsg_UserAndRoleData_LoginDataLoadingFailed => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserAndRoleData_LoginDataLoadingFailed;

        internal static string ScanProjectEditor_Msg_FileMayBeCorrupted => ScanMasterDesigner.Framework.Properties.Resources.ScanProjectEditor_Msg_FileMayBeCorrupted;

        internal static string ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword;

        internal static string ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty;

        internal static string ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty;

        internal static string ErrorMsg_UserRoleEditorLogOnPage_YouCannotEditPermissions => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditorLogOnPage_YouCannotEditPermissions;

        internal static string ErrorMessage_UserRoleEditor_DontRemovePermissionEditingCapability => ScanMasterDesigner.Framework.Properties.Resources.ErrorMessage_UserRoleEditor_DontRemovePermissionEditingCapability;

        internal static string ErrorMsg_UserRoleEditor_CannotRemoveOwnAccount => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditor_CannotRemoveOwnAccount;

        internal static string ErrorMsg_UserRoleEditor_CannotRemoveRoleCannotLosePremissionEditCapability => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditor_CannotRemoveRoleCannotLosePremissionEditCapability;

        internal static string ErrorMsg_UserRoleEditor_RoleRemoveConfirmation => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditor_RoleRemoveConfirmation;

        internal static string ErrorMsg_UserRoleEditor_UserRemoveConfirmation => ScanMasterDesigner.Framework.Properties.Resources.ErrorMsg_UserRoleEditor_UserRemoveConfirmation;
    }
}
