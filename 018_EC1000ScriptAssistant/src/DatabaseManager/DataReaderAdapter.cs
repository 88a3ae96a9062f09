/*
 * Exposes DbDataAdapter's protected Fill overload, which copies an open reader's rows into a
 * DataTable.
 */
using System.Data;
using System.Data.Common;

namespace DatabaseManager
{
    internal class DataReaderAdapter : DbDataAdapter
    {
        public int FillFromReader(DataTable dataTable, IDataReader dataReader)
        {
            return base.Fill(dataTable, (IDataReader)dataReader);
        }
    }
}
