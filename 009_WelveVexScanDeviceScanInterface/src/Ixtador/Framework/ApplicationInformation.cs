namespace Ixtador.Framework
{
    /// <summary>
    /// Facts about the application that the files and messages name.
    /// </summary>
    public static class ApplicationInformation
    {
        /// <summary>
        /// The name shown in message box captions and written into the files the application makes.
        /// </summary>
        public static string ApplicationName
        {
            get { return "ScanMaster Designer"; }
        }
    }
}
