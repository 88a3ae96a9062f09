/*
 * Wraps a DataTable filled by a query as a record set, giving column names, column and row counts,
 * and single rows as CommonDatabaseRecord objects. The table arrives through the write-only Table
 * property. Until it is set, the column and row methods return null or -1 instead of throwing.
 */
using System.Collections.Generic;
using System.Data;

namespace DatabaseManager.CommonDatabase
{
    /// <summary>
    /// Represents collection of records from result of query
    /// </summary>
    internal class CommenDatabaseRecordSet : RecordSetObjectBase
    {       
        private DataTable table;
        private int objectID;

        public DataTable Table
        {
            set { table = value; }
        }

         public override int ObjectID
        {
            get
            {
                return this.objectID;
            }
            set
            {
                objectID = value;
            }
        }

        public override string[] GetColumnNames()
        {
            if (table != null)
            {
                List<string> columnNames = new List<string>();

                foreach (DataColumn column in table.Columns)
                {
                    columnNames.Add(column.ColumnName);
                }

                return columnNames.ToArray();
            }

            return null;
        }

        /// <summary>
        /// -1 means no table is attached, which is distinct from 0 for a table with no columns.
        /// </summary>
        public override int GetColumnCount()
        {
            if (table != null)
            {
                return table.Columns.Count;
            }

            return -1;
        }

        /// <summary>
        /// Each call creates a new wrapper. The index must lie between 0 and GetRowCount() - 1,
        /// otherwise the DataRowCollection indexer throws.
        /// </summary>
        public override RecordObjectBase GetRecord(int index)
        {
            if (table != null)
            {
                return new CommonDatabaseRecord(table.Rows[index]);
            }

            return null;
        }

        /// <summary>
        /// -1 means no table is attached, whereas an attached table with no rows gives 0.
        /// </summary>
        public override int GetRowCount()
        {
            if (table != null)
            {
                return table.Rows.Count;
            }

            return -1;
        }
    }
}
