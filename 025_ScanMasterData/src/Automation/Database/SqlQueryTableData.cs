/*
 * Keeps four separate table lists, one for each SQL statement kind, plus the selected statement
 * kind. Clone builds a new object with every table cloned. Copy fills an existing target with
 * copies made through TableData.Copy. Neither method shares TableData or Column objects with the
 * source.
 */
using System.Collections.ObjectModel;

namespace ScanMaster.Data.Automation.Database
{
    public class SqlQueryTableData
    {
        #region Public Properties

        public Collection<TableData> SelectQueryTableData
        {
            get;
            private set;
        }

        public Collection<TableData> InsertQueryTableData
        {
            get;
            private set;
        }

        public Collection<TableData> UpdateQueryTableData
        {
            get;
            private set;
        }

        public Collection<TableData> DeleteQueryTableData
        {
            get;
            private set;
        }

        public StatementType StatementType
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Constructors

        public SqlQueryTableData()
        {
            // All four lists exist from construction and their setters are private, so callers add
            // to them rather than replace them.
            this.SelectQueryTableData = new Collection<TableData>();
            this.InsertQueryTableData = new Collection<TableData>();
            this.UpdateQueryTableData = new Collection<TableData>();
            this.DeleteQueryTableData = new Collection<TableData>();
        }
        #endregion

        #region Public Methods

        public SqlQueryTableData Clone()
        {
            SqlQueryTableData sqlData = new SqlQueryTableData();

            // Each list is cloned in turn into the matching list of the new object, and the order
            // of tables within each list is preserved.
            foreach (TableData data in this.SelectQueryTableData)
            {
                sqlData.SelectQueryTableData.Add(data.Clone());
            }

            foreach (TableData data in this.InsertQueryTableData)
            {
                sqlData.InsertQueryTableData.Add(data.Clone());
            }

            foreach (TableData data in this.UpdateQueryTableData)
            {
                sqlData.UpdateQueryTableData.Add(data.Clone());
            }

            foreach (TableData data in this.DeleteQueryTableData)
            {
                sqlData.DeleteQueryTableData.Add(data.Clone());
            }

            sqlData.StatementType = this.StatementType;

            return sqlData;
        }

        

        public static void Copy(SqlQueryTableData sqlEditorDataObject1, SqlQueryTableData sqlEditorDataObject2)
        {
            // Copies are appended to the target's existing lists, which are not cleared first, so
            // a target that already holds tables keeps them ahead of the new ones. Both arguments
            // must be non-null.
            foreach (TableData data in sqlEditorDataObject1.SelectQueryTableData)
            {
                TableData data1 = new TableData();
                TableData.Copy(data, data1);
                sqlEditorDataObject2.SelectQueryTableData.Add(data1);
            }

            foreach (TableData data in sqlEditorDataObject1.InsertQueryTableData)
            {
                TableData data1 = new TableData(); TableData.Copy(data, data1);
                sqlEditorDataObject2.InsertQueryTableData.Add(data1);
            }

            foreach (TableData data in sqlEditorDataObject1.UpdateQueryTableData)
            {
                TableData data1 = new TableData(); TableData.Copy(data, data1);
                sqlEditorDataObject2.UpdateQueryTableData.Add(data1);
            }

            foreach (TableData data in sqlEditorDataObject1.DeleteQueryTableData)
            {
                TableData data1 = new TableData(); TableData.Copy(data, data1);
               sqlEditorDataObject2.DeleteQueryTableData.Add(data1);
            }

            // StatementType is overwritten, unlike the lists, which only grow.
            sqlEditorDataObject2.StatementType = sqlEditorDataObject1.StatementType;
        }

        #endregion Public Methods
    }
}
