namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// This part's hidden strings by offset (A.HDL), and the log-on screens' messages from
    /// Properties.Resources.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int offset)
        {
            return A.HDL.A(offset);
        }

        internal static string ErrorMsg_LogOnControl_EmptyPassword => Properties.Resources.ErrorMsg_LogOnControl_EmptyPassword;

        internal static string ErrorMsg_LogOnControl_EmptyUserName => Properties.Resources.ErrorMsg_LogOnControl_EmptyUserName;

        internal static string ErrorMsg_LogOnControl_InvalidUserNameOrPassword => Properties.Resources.ErrorMsg_LogOnControl_InvalidUserNameOrPassword;

        internal static string ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword => Properties.Resources.ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword;

        internal static string ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty => Properties.Resources.ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty;

        internal static string ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty => Properties.Resources.ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty;

        internal static string Framework_UserRoleEditorLogOnPage_Password => Properties.Resources.Framework_UserRoleEditorLogOnPage_Password;

        internal static string Framework_UserRoleEditorLogOnPage_Username => Properties.Resources.Framework_UserRoleEditorLogOnPage_Username;
    }
}
