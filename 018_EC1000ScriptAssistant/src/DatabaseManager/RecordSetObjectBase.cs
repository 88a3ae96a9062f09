/*
 * Contract for a query result: column names and count, row count, and access to rows by zero-based
 * index.
 */
namespace DatabaseManager
{
    internal abstract class RecordSetObjectBase
    {
        public abstract int ObjectID { get; set; }

        public abstract string[] GetColumnNames();

        public abstract int GetColumnCount();

        public abstract int GetRowCount();

        public abstract RecordObjectBase GetRecord(int index);
    }
}
