namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Chooses whether the editor works on users or on roles.
    /// </summary>
    public enum UserRoleEditType
    {
        UserEditMode, RoleEditMode,
        User = UserEditMode,
        Role = RoleEditMode,
        EditUser = UserEditMode,
        /// <summary>
        /// Adding a new role, the one mode in which the permission tree can be edited.
        /// </summary>
        NewRoleWizard = 2
    }
}
