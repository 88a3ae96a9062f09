namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The texts of the add user/role dialog.
    /// </summary>
    internal static class DynamicUiData
    {
        internal static string AddNewUserRoleDialog_AddNewRole => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_AddNewRole;

        internal static string AddNewUserRoleDialog_AddNewUser => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_AddNewUser;

        internal static string AddNewUserRoleDialog_AssignedRoles => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_AssignedRoles;

        internal static string AddNewUserRoleDialog_PasswordAndPasswordConfirmationDoesNotMatch => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_PasswordAndPasswordConfirmationDoesNotMatch;

        internal static string AddNewUserRoleDialog_PleaseConfirmThePasswordEnteredAbove => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_PleaseConfirmThePasswordEnteredAbove;

        internal static string AddNewUserRoleDialog_PleaseProvideAValidPassword => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_PleaseProvideAValidPassword;

        internal static string AddNewUserRoleDialog_ProvidedGroupNameAlreadyExisting => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_ProvidedGroupNameAlreadyExisting;

        internal static string AddNewUserRoleDialog_ProvidedUsernameAlreadyExisting => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_ProvidedUsernameAlreadyExisting;

        internal static string AddNewUserRoleDialog_RoleAssignedUsers => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_RoleAssignedUsers;

        internal static string AddNewUserRoleDialog_RoleName => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_RoleName;

        internal static string AddNewUserRoleDialog_RoleNameCannotBeEmptyOrContainWhiteSpacesOnly => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_RoleNameCannotBeEmptyOrContainWhiteSpacesOnly;

        internal static string AddNewUserRoleDialog_UserName => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_UserName;

        internal static string AddNewUserRoleDialog_UsernameCannotBeEmptyOrContainWhiteSpacesOnly => ScanMasterDesigner.Framework.Properties.Resources.DynamicUiData_AddNewUserRoleDialog_UsernameCannotBeEmptyOrContainWhiteSpacesOnly;
    }
}
