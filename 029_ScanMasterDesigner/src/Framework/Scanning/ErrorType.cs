namespace ScanMasterDesigner.Framework.Scanning
{
    /// <summary>
    /// Used when logging an error occurs while some application of the scan module now executes
    /// </summary>
    public enum ErrorType : int
    {
        /// <summary>
        /// No error
        /// </summary>
        None = 0,
        /// <summary>
        /// Error
        /// </summary>
        Error = 1,
        /// <summary>
        /// Written to a trace file
        /// </summary>
        Report = 2
    }
}
