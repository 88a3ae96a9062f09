/*
 * Wraps one DataRow of a query result so that script code can read a column by position or by
 * name, or read all values at once.
 */
using System.Data;

namespace DatabaseManager.CommonDatabase
{
    /// <summary>
    /// Represents one record from the record set of result.
    /// </summary>
    internal class CommonDatabaseRecord : RecordObjectBase
    {
        private DataRow record;
        private int objectID;

        public override int ObjectID
        {
            get
            {
                return this.objectID;
            }
            set
            {
                this.objectID = value;
            }
        }

        public CommonDatabaseRecord() { }

        public CommonDatabaseRecord(DataRow record)
        {
            this.record = record;
        }

        /// <summary>
        /// Only a boxed int or string is accepted, so any other index type, such as a boxed long 0,
        /// returns null. An unknown column name or an out-of-range position makes the DataRow
        /// indexer throw.
        /// </summary>
        public override object ReadColumn(object index)
        {
            if (index.GetType() == typeof(int))
            {
                return record[(int)index];
            }
            else if (index.GetType() == typeof(string))
            {
                return record[(string)index];
            }

            return null;
        }

        public override object[] ReadAll()
        {
            return record.ItemArray;
        }
    }
}
