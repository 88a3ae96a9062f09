/*
 * Kinds of database source or connection, with None meaning none chosen.
 */
namespace DatabaseManager
{
    public enum DbmsType
    {
        None,
        AccessDatabase,
        ExcelDatabase,
        OleDBConnection,
        OdbcConnection,
        MySqlServerConnection,
        SqlServerConnection
    }

}
