/*
 * Contract for a database back end: connect first, then run queries that return record sets.
 */
namespace DatabaseManager
{
    internal abstract class DatabaseObjectBase
    {
        public abstract void InitiateDatabaseConnection(string connectionString, string providerName);

        public abstract RecordSetObjectBase ExecuteQuery(string selectStatement);
    }
}
