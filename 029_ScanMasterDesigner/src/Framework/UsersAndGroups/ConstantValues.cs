namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Named values of the add user/role dialog: the first list index and its validation results.
    /// </summary>
    internal static class ConstantValues
    {
        internal const int ZeroIndex = 0;

        internal const bool ReturnTrue = true;

        internal const bool ReturnFalse = false;
    }
}
