/*
 * Describes a table chosen in a query: its name, a selected flag and its Column list. Serialize
 * writes the flag, then the columns, then the name, and Deserialize reads them in that same order.
 * Clone and the static Copy both give the target a new column list filled with separate Column
 * objects.
 */
using System.IO;
using System.Collections.ObjectModel;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Automation.Database
{
    public class TableData
    {
        #region Public Properties

        public Collection<Column> Columns
        {
            get;
            private set;
        }

        public string TableName
        {
            get;
            set;
        }

        public bool Selected
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Constructors

        public TableData()
        {
            // A placeholder name for a table not yet named. Deserialize, Copy or direct assignment
            // replaces it.
            this.TableName = "NewTable";
            this.Columns = new Collection<Column>();
        }

        #endregion Constructors

        #region Public Methods

        public TableData Clone()
        {
            TableData newInstance = new TableData();
            newInstance.Selected = this.Selected;
            newInstance.TableName = this.TableName;
            newInstance.Columns = new Collection<Column>();
            foreach (Column column in this.Columns)
            {
                newInstance.Columns.Add(column.Clone());
            }
            return newInstance;
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Selected);
            writer.Write(this.Columns.Count);
            foreach (Column column in this.Columns)
            {
                column.Serialize(writer);
            }
            // The name is written after the columns, so Deserialize must read it last.
            SerializeHelper.SerializeStringAsBytes(writer, this.TableName);
        }

        public void Deserialize(BinaryReader reader)
        {
            this.Selected = reader.ReadBoolean();
            int count = reader.ReadInt32();
            // A fresh list replaces the old one, so any earlier reference to Columns stops
            // tracking this table.
            this.Columns = new Collection<Column>();
            for (int i = 0; i < count; i++)
            {
                Column column = new Column();
                column.Deserialize(reader);
                this.Columns.Add(column);
            }
            this.TableName = SerializeHelper.DeserializeStringAsBytes(reader);
        }
        public static void Copy(TableData data1, TableData data2)
        {
            data2.Selected = data1.Selected;
            data2.TableName = data1.TableName;
            // data2 gets a new list; any list it had before is dropped rather than cleared.
            data2.Columns = new Collection<Column>();
            foreach (Column column in data1.Columns)
            {
                Column column1 = new Column();
                Column.Copy(column, column1);
                data2.Columns.Add(column1);
            }
        }
        #endregion

    }
}
