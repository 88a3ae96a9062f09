namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Chooses whether the editor works on users or on roles.
    /// </summary>
    public enum UserRoleEditType
    {
        UserEditMode, RoleEditMode,
        User = UserEditMode,
        Role = RoleEditMode
    }
}
