/*
 * Opens a database connection through the ADO.NET provider factory for a provider invariant name
 * and runs SQL text on it. Non-empty results come back as a CommenDatabaseRecordSet.
 * InitiateDatabaseConnection must run first, because it creates the single connection that
 * ExecuteQuery reuses. Each query opens that connection if it is not open and closes it again in
 * finally, whether the query succeeds or throws.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace DatabaseManager.CommonDatabase
{
    internal class CommonDatabaseObject : DatabaseObjectBase
    {
        private DbConnection databaseConnection;

        /// <summary>
        /// Opens the new connection and closes it at once, so a wrong provider name, a bad
        /// connection string or an unreachable server raises an exception here rather than at the
        /// first query. A null or empty argument throws ArgumentException.
        /// </summary>
        public override void InitiateDatabaseConnection(string connectionString, string providerName)
        {
            if (!string.IsNullOrEmpty(connectionString) && !string.IsNullOrEmpty(providerName))
            {
                DbProviderFactory dbProviderFactory = DbProviderFactories.GetFactory(providerName);

                databaseConnection = dbProviderFactory.CreateConnection();

                databaseConnection.ConnectionString = connectionString;

                try
                {
                    databaseConnection.Open();

                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    databaseConnection.Close();
                }
            }
            else
            {
                throw new ArgumentException("Connection string is not set for the given database object");
            }
        }

        /// <summary>
        /// Returns null when the reader has no rows, so callers must check for null before reading
        /// counts. Exceptions reach the caller after the connection has been closed.
        /// </summary>
        public override RecordSetObjectBase ExecuteQuery(string sqlStatement)
        {
            CommenDatabaseRecordSet recordSet = null;

            try
            {
   
                DbCommand command = databaseConnection.CreateCommand();
                command.CommandText = sqlStatement;

                if (databaseConnection.State != ConnectionState.Open)
                {
                    databaseConnection.Open();
                }

                DbDataReader reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    recordSet = new CommenDatabaseRecordSet();

                    DataTable table = new DataTable();
                    //parse decimal numbers independently of the current culture
                    table.Locale = CultureInfo.InvariantCulture;

                    // DataReaderAdapter exposes the protected DbDataAdapter.Fill overload, which
                    // copies the open reader's columns and rows into the table.
                    DataReaderAdapter dataAdapter = new DataReaderAdapter();

                    dataAdapter.FillFromReader(table, reader);

                    recordSet.Table = table;

                    reader.Close();
                }

                if (recordSet != null)
                {
                    return recordSet;
                }

                return null;
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            finally
            {
                //on success , failure,  connection to db should be closed.
                databaseConnection.Close();
            }
        }
    }
}
