namespace ScanMaster.Data.Automation.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;

    /// <summary>
    /// This class is used for obtaining the structural information for the
    /// database connection.
    /// </summary>
    internal class DatabaseConnectionHelper
    {
        /// <summary>
        /// The database connection.
        /// </summary>
        private DbConnection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectionHelper"/> class.
        /// </summary>
        public DatabaseConnectionHelper()
        {
        }

        /// <summary>
        /// Retrieves the query data.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="providerName">The name of the database provider.</param>
        /// <param name="error">The error messages.</param>
        /// <returns>The query data.</returns>
        public SqlQueryTableData RetrieveQueryData(
            string connectionString, string providerName, out string error)
        {
            DbProviderFactory factory = null;
            error = string.Empty;
            SqlQueryTableData result = null;

            if (!string.IsNullOrEmpty(connectionString) &&
                !string.IsNullOrEmpty(providerName))
            {
                // GetFactory throws when the provider name is not registered; this call is outside
                // the try block, so that exception reaches the caller instead of being turned into
                // the error text.
                factory = DbProviderFactories.GetFactory(providerName);
                this.connection = factory.CreateConnection();

                try
                {
                    // Setting the connection string and opening are inside the try so that a
                    // malformed string or an unreachable server ends up in the error out parameter
                    // with a null result.
                    this.connection.ConnectionString =
                        connectionString;
                    this.connection.Open();

                    result = this.RetrieveQueryData();
                }
                catch (Exception e)
                {
                    error = e.Message;
                    result = null;
                }
                finally
                {
                    // The connection is closed on both success and failure; the schema has been
                    // copied into plain objects by then, so nothing returned depends on an open
                    // connection.
                    this.connection.Close();
                }
            }
            else
            {
                // An empty connection string or provider name is reported as an error without
                // creating a factory or connection.
                error =
                    StringTable.DatabaseConnectionHelper_ConnectionStringIsNotSet;
                return null;
            }

            return result;
        }

        /// <summary>
        /// Retrieves the name of the tables.
        /// </summary>
        /// <returns>An array of table names.</returns>
        private string[] RetrieveTables()
        {
            DataTable dataTable;
            List<string> viewList = null;
            List<string> tableList = null;

            // RetrieveTables can be called on its own, so it opens the connection if the caller
            // has not.
            if (this.connection.State != ConnectionState.Open)
            {
                this.connection.Open();
            }

            try
            {
                dataTable = this.connection.GetSchema(
                    StringTable.DatabaseConnectionHelper_GetTablesSchemaName);
                tableList = new List<string>();
                viewList = new List<string>();

                // Only rows whose type column matches base table or view are kept; any other type,
                // such as a system table, is dropped.
                foreach (DataRow row in dataTable.Rows)
                {
                    string tableName = string.Empty;
                    string tableType = string.Empty;

                    // Find the table name from columns.
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        if (string.Compare(
                            column.ColumnName,
                            StringTable.DatabaseConnectionHelper_TableName,
                            StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            tableName = row[column].ToString();
                        }
                        else if (string.Compare(
                            column.ColumnName,
                            StringTable.DatabaseConnectionHelper_TableType,
                            StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            tableType = row[column].ToString();
                        }
                    }

                    // Find base table by table type.
                    if (string.Compare(
                        tableType,
                        StringTable.DatabaseConnectionHelper_BaseTable,
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        tableList.Add(tableName);
                    }
                    else if (string.Compare(
                        tableType,
                        StringTable.DatabaseConnectionHelper_View,
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        viewList.Add(tableName);
                    }
                }

                // Views are used only when no base table is found, so a database with both lists
                // only its tables, and with neither the result is an empty array.
                if (tableList.Count == 0)
                {
                    // If we didn't find any base tables then add views
                    // to the tableList.
                    tableList.AddRange(viewList);
                }
            }
            catch (ArgumentException)
            {
                // Argument errors are rethrown unchanged; any other exception from GetSchema also
                // reaches the caller, since nothing else is caught.
                throw;
            }

            return tableList.ToArray();
        }

        /// <summary>
        /// Retrieves the query data.
        /// </summary>
        /// <returns>The query data.</returns>
        private SqlQueryTableData RetrieveQueryData()
        {
            SqlQueryTableData queryData = new SqlQueryTableData();
            string[] tables = this.RetrieveTables();

            // RetrieveTables always returns an array or throws, so this null check guards against
            // later changes.
            if (tables != null)
            {
                // An empty table list produces query data with four empty collections rather than
                // an error.
                foreach (string tableName in tables)
                {
                    string validTableName = DatabaseConnectionHelper.
                        ValidateTableName(tableName);
                    TableData tableData = new TableData();

                    tableData.TableName = validTableName;
                    tableData.Selected = true;

                    DbCommand command = this.connection.CreateCommand();
                    command.CommandText = string.Format(
                            CultureInfo.InvariantCulture,
                            StringTable.DatabaseConnectionHelper_QuerySelectTopZero,
                            validTableName);

                    // The connection is reopened before each table in case a failed command left
                    // it closed.
                    if (this.connection.State != ConnectionState.Open)
                    {
                        this.connection.Open();
                    }

                    try
                    {
                        DbDataReader dataReader;

                        // The first attempt uses the zero-row query; any failure falls back to the
                        // one-row form, and a failure there reaches the outer catch.
                        try
                        {
                            dataReader = command.ExecuteReader();
                        }
                        catch
                        {
                            // Access database sql parser doesn't 
                            // understand "top 0" so we need to retry the 
                            // command with "top 1".
                            command.CommandText = string.Format(
                                CultureInfo.InvariantCulture,
                                StringTable.DatabaseConnectionHelper_QuerySelectTopOne,
                                validTableName);

                            dataReader = command.ExecuteReader();
                        }

                        DataTable schemaTable = new DataTable();
                        schemaTable.Locale = CultureInfo.InvariantCulture;

                        // Fetch the whole table schema. This method 
                        // doesn't transfer any row data so the operation
                        // is quite fast even though we are fetching all 
                        // the table columns.
                        DatabaseConnectionAdapter adapter =
                            new DatabaseConnectionAdapter();
                        // The returned row count is not used; only the column definitions are read
                        // from the result.
                        int rowCount = adapter.Fill(schemaTable, dataReader);
                        // The reader is closed before the next table because many providers allow
                        // only one open reader per connection.
                        dataReader.Close();

                        foreach (DataColumn sc in schemaTable.Columns)
                        {
                            Column column = new Column();
                            column.ColumnName = sc.ColumnName;
                            column.Combiner = CombinerType.And;
                            column.ConditionArgument = string.Empty;
                            column.Operation = OperatorType.None;
                            column.OrderBy = false;
                            column.Selected = true;

                            // Check the column type so that we can build
                            // the suitable query.
                            column.IsNumeric = DatabaseConnectionHelper.IsNumeric(sc.DataType);
                            // Numeric columns get a template without text quoting, other columns
                            // get the text template, so the generated insert values match the
                            // column type.
                            if (column.IsNumeric == true)
                            {
                                column.NewArgument = string.Format(
                                    CultureInfo.InvariantCulture,
                                    StringTable.DatabaseConnectionHelper_RowAdditionQueryNumeric,
                                    sc.ColumnName);
                            }
                            else
                            {
                                column.NewArgument = string.Format(
                                    CultureInfo.InvariantCulture,
                                    StringTable.DatabaseConnectionHelper_RowAdditionQueryText,
                                    sc.ColumnName);
                            }                                

                            tableData.Columns.Add(column);
                        }

                        // Add a clone of the schema object to the query 
                        // data.
                        queryData.InsertQueryTableData.Add(
                            tableData.Clone());
                        queryData.UpdateQueryTableData.Add(
                            tableData.Clone());
                        queryData.DeleteQueryTableData.Add(
                            tableData.Clone());
                        TableData result = tableData.Clone();
                        // Only the select copy starts unselected; insert, update and delete copies
                        // keep the table selected.
                        result.Selected = false;
                        queryData.SelectQueryTableData.Add(result);
                    }
                    catch
                    {
                        // Any failure while reading one table, including the retry, is replaced by
                        // an invalid table name error and stops processing of the remaining
                        // tables.
                        throw new ArgumentException(
                            StringTable.DatabaseConnectionHelper_InvalidTableName);
                    }
                }
            }
            else
            {
                throw new ArgumentException(
                    StringTable.DatabaseConnectionHelper_InvalidConnection);
            }

            return queryData;
        }

        /// <summary>
        /// Determines whether the type is numeric.
        /// </summary>
        /// <param name="type">The type to be checked.</param>
        /// <returns>true if numeric; otherwise false.</returns>
        private static bool IsNumeric(Type type)
        {
            // The type is matched by full name, so nullable wrappers and any type not in this list
            // count as text.
            switch (type.FullName)
            {
                case "System.Byte":
                case "System.Decimal":
                case "System.Double":
                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                case "System.SByte":
                case "System.Single":
                case "System.UInt16":
                case "System.UInt32":
                case "System.UInt64":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Validates the name of the table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>Validated table name.</returns>
        private static string ValidateTableName(string tableName)
        {
            string fileExtension;
            List<string> validExtensions = new List<string>()
            {
                // Useful in MSAccess databases.
                ".mdb", ".accdb"
            };

            // Some databases extend table names with file extensions, 
            // so the dot of the extension is replaced.
            fileExtension = System.IO.Path.GetExtension(tableName);
            // Only the listed extensions are changed, and the comparison is case-sensitive, so
            // ".MDB" stays as it is.
            if (!string.IsNullOrEmpty(fileExtension))
            {
                if (validExtensions.Contains(fileExtension))
                {
                    // Replace changes every occurrence of the extension text in the name, not only
                    // the ending; "a.mdb" becomes "a_mdb".
                    tableName = tableName.Replace(
                        fileExtension,
                        fileExtension.Replace('.', '_'));
                }
            }

            // Table names containing special characters are surrounded.
            char[] tableCharacters = new char[] { '[', ']', ' ', '-' };
            // Names that contain a square bracket, a space or a hyphen are wrapped with the
            // surround format.
            if (tableName.IndexOfAny(tableCharacters) >= 0)
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    StringTable.DatabaseConnectionHelper_TableNameSurround,
                    tableName);
            }

            return tableName;
        }
    }
}
