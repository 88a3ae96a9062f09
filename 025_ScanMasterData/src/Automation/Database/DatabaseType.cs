namespace ScanMaster.Data.Automation.Database
{
    /// <summary>
    /// Enum to specify the type of Database used.
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// Database from File.
        /// </summary>
        DatabaseFromFile,

        /// <summary>
        /// Database from Database Connection.
        /// </summary>

        DatabaseFromOleDBConnection
       
    }
}
