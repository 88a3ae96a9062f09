namespace ScanMasterDesigner
{
    /// <summary>
    /// Names the start of the application uses. The warning is read from the application's
    /// localized resources under its own name.
    /// </summary>
    internal static class ApplicationConstants
    {
        /// <summary>
        /// The same name ApplicationInformation holds by default.
        /// </summary>
        internal const string ApplicationName = "ScanMaster Designer";

        internal const string MainThreadName = "Main";

        /// <summary>
        /// The shell verb that starts a program elevated.
        /// </summary>
        internal const string RunAsAdminVerb = "runas";

        internal static string AccessDeniedAsStandardWarning
        {
            get { return LocalizingResources.ResourceManager.GetString("App_AccessDeniedAsStandardWarning", System.Globalization.CultureInfo.CurrentUICulture); }
        }
    }

    /// <summary>
    /// The message shown when the user data cannot be created (the hash provider is unavailable).
    /// </summary>
    internal static class UserCreateMassage
    {
        internal static string MSG0
        {
            get { return LocalizingResources.ResourceManager.GetString("App_UserCreateMessage", System.Globalization.CultureInfo.CurrentUICulture); }
        }
    }
}
