/*
 * Holds one named SQL query: its text, its statement kind, and the tables and columns chosen for
 * it. GetArgumentNames finds placeholders written as {name} in the text, and QueryStringForMarking
 * flattens line breaks. Serialize always writes the name, text, kind and tables, while Deserialize
 * reads the kind and tables only for versions above 20.11. Clone and Copy duplicate the tables
 * through TableData.Clone.
 */
using System.IO;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Automation.Database
{
    public class QueryObject
    {

        #region Public Properties

        public string QueryName
        {
            get;
            set;
        }

        public string QueryString
        {
            get;
            set;
        }

        public StatementType StatementType
        {
            get;
            set;
        }

        public Collection<TableData> SelectedTableColumns
        {
            get;
            private set;
        }

        /// <summary>
        /// Get all the arguments in a query
        /// </summary>
        public Collection<string> ArgumentNames
        {
            get
            {
                // Recomputed from QueryString on each read, so it always reflects the current
                // text. QueryString must be non-null because Regex.Matches rejects null.
                return GetArgumentNames(this.QueryString);
            }
        }

        public string QueryStringForMarking
        {
            // Only the "\r\n" pair is replaced, so a lone "\n" stays. Example: "SELECT a\r\nFROM
            // t" becomes "SELECT a FROM t". This fails if QueryString is null.
            get { return QueryString.Replace("\r\n", " "); }
        }

        #endregion Public Properties

        #region Constructors

        public QueryObject()
        {
            this.SelectedTableColumns = new Collection<TableData>();
        }

        #endregion

        #region Public Methods

        public void Serialize(BinaryWriter writer)
        {
            SerializeHelper.SerializeStringAsBytes(writer, this.QueryName);
            SerializeHelper.SerializeStringAsBytes(writer, this.QueryString);
            writer.Write((int)this.StatementType);
            writer.Write(this.SelectedTableColumns.Count);
            foreach (TableData data in this.SelectedTableColumns)
            {
                data.Serialize(writer);
            }
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.QueryName = SerializeHelper.DeserializeStringAsBytes(reader);
            this.QueryString = SerializeHelper.DeserializeStringAsBytes(reader);
            // Cleared first so tables from an earlier call do not survive a second Deserialize.
            // For old versions the collection stays empty and StatementType keeps its prior value.
            this.SelectedTableColumns.Clear();

            // Example: version 20.11 skips this block and 20.12 reads it. Data saved by Serialize
            // always contains the block, so it must be read with a version above 20.11.
            if (deserializeVersion > 20.11f)
            {
                this.StatementType = (StatementType)reader.ReadInt32();
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    TableData data = new TableData();
                    data.Deserialize(reader);
                    this.SelectedTableColumns.Add(data);
                }
            }
        }

        /// <summary>
        /// Clone the query.
        /// </summary>
        /// <returns></returns>
        public QueryObject Clone()
        {
            QueryObject newInstance = new QueryObject();
            newInstance.QueryString = this.QueryString;
            newInstance.QueryName = this.QueryName;
            newInstance.StatementType = this.StatementType;
            foreach (TableData data in this.SelectedTableColumns)
            {
                newInstance.SelectedTableColumns.Add(data.Clone());
            }
            return newInstance;
        }

        /// <summary>
        /// Copy all data values from query object 1 to query object 2
        /// </summary>
        /// <param name="query1"></param>
        /// <param name="query2"></param>
        public static void Copy(QueryObject query1, QueryObject query2)
        {
            query2.QueryString = query1.QueryString;
            query2.QueryName = query1.QueryName;
            query2.StatementType = query1.StatementType;
            // query2 keeps its own collection instance, which is cleared and then refilled with
            // clones of query1's tables.
            query2.SelectedTableColumns.Clear();
            foreach (TableData data in query1.SelectedTableColumns)
            {
                query2.SelectedTableColumns.Add(data.Clone());
            }
        }

        /// <summary>
        /// Get all the tag names present in the query
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static Collection<string> GetArgumentNames(string query)
        {
            // A name runs from '{' to the last '}' before the next '{'. Example: "A={x} AND B={y}
            // OR C={x}" gives x and y. Duplicates are dropped, first-seen order is kept, and the
            // comparison is case-sensitive.
            string sRegexPatern = "{(?<variable>[^{]*)}";
            Collection<string> argumentNames = new Collection<string>();

            foreach (System.Text.RegularExpressions.Match match in Regex.Matches(query, sRegexPatern))
            {
                //Get the tag name
                string tagName = match.Groups["variable"].ToString();

                //Check whether this tag already present in the list?
                if (!argumentNames.Contains(tagName))
                {
                    //Add the test case tag names to the list.
                    argumentNames.Add(tagName);
                }
            }

            return argumentNames;
        }
        #endregion
    }
}
