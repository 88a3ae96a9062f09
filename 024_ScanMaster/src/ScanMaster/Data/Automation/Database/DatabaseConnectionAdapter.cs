namespace ScanMaster.Data.Automation.Database
{
    using System.Data;
    using System.Data.Common;

    /// <summary>
    /// This class is used for fetching the schema of a table.
    /// </summary>
    internal class DatabaseConnectionAdapter : DbDataAdapter
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="DatabaseConnectionAdapter"/> class.
        /// </summary>
        public DatabaseConnectionAdapter()
        {
        }

        /// <summary>
        /// Fills the table from the data reader.
        /// </summary>
        /// <param name="dataTable">The table to fill.</param>
        /// <param name="dataReader">The data reader to read from.</param>
        /// <returns>The number of rows added.</returns>
        public new int Fill(DataTable dataTable, IDataReader dataReader)
        {
            // The base fill copies the reader's columns into the table, adding rows only for
            // whatever the query returns.
            return base.Fill(dataTable, dataReader);
        }
    }
}
