namespace ScanMasterDesigner.Framework.Properties
{
    /// <summary>
    /// The messages of the user log and of the job file editor.
    /// </summary>
    internal class ResourceMessages
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("ScanMasterDesigner.Framework.Properties.ResourceMessages", typeof(ResourceMessages).Assembly);
                }

                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string ErrorMsg_UserJobFileEditor_FileCannotBeAddedInvalid => ResourceManager.GetString("ErrorMsg_UserJobFileEditor_FileCannotBeAddedInvalid", Culture);

        internal static string LogMessage_UserLogger_LoggerMessage => ResourceManager.GetString("LogMessage_UserLogger_LoggerMessage", Culture);

        internal static string LogMessage_UserLogger_ScanMasterUserLoggingData => ResourceManager.GetString("LogMessage_UserLogger_ScanMasterUserLoggingData", Culture);
    }
}
