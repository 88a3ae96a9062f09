/*
 * Holds the settings of a database automation object: database type, optional file name,
 * connection string, provider name and an ordered list of named queries. Serialize writes these to
 * a binary stream in a fixed order that Deserialize reads back, and the file name is present only
 * for the file database type. Clone makes a deep copy whose queries are cloned one by one.
 * NextQueryName and IsQueryNameExisting compare query names ordinally so that new names stay
 * unique.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ScanMaster.Data;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Automation.Database
{
    public class DatabaseConnectionAutomationObject : AutomationBase
    {
        #region Private Members

        private string variableName;

        #endregion Private Members

        public string ConnectionString
        {
            get;
            set;
        }

        public string InvariantProviderName
        {
            get;
            set;
        }

        /// <summary>
        /// Deserialize replaces this list with a new one, so a reference taken earlier no longer
        /// tracks the object's queries.
        /// </summary>
        public IList<QueryObject> Queries
        {
            get;
            private set;
        }

        public DatabaseType SelectedDatabaseType
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        public DatabaseConnectionAutomationObject()
        {
            this.Queries = new List<QueryObject>();
            // This is the default provider until an assigned or deserialized value replaces it.
            this.InvariantProviderName = "System.Data.OleDb";
        }

        #region Public Properties

        public override string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

        public override AutomationObjectType AutomationObjectType
        {
            get
            {
                return AutomationObjectType.DatabaseConnectivity;
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The file name is written only for DatabaseFromFile, so the type must come first:
        /// Deserialize reads the type to learn whether a file name follows. The serializeVersion
        /// argument is not used.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            //Write the selected Database Type as per user selected
            writer.Write((Int32)this.SelectedDatabaseType);

            //Write the file Name in case the Database type is Database from File
            if(this.SelectedDatabaseType==DatabaseType.DatabaseFromFile)
                SerializeHelper.SerializeStringAsBytes(writer, this.FileName);

            SerializeHelper.SerializeStringAsBytes(writer, variableName);
            SerializeHelper.SerializeStringAsBytes(writer, this.ConnectionString);
            SerializeHelper.SerializeStringAsBytes(writer, this.InvariantProviderName);
            // The count prefix tells Deserialize how many QueryObject records follow.
            writer.Write(this.Queries.Count);
            foreach (QueryObject query in this.Queries)
            {
                query.Serialize(writer);
            }
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            //Deserialize the selected Database Type used by user
            this.SelectedDatabaseType = (DatabaseType)reader.ReadInt32();

            // For any other type no file name is in the stream, and FileName keeps its previous
            // value.
            if (this.SelectedDatabaseType == DatabaseType.DatabaseFromFile)
                this.FileName = SerializeHelper.DeserializeStringAsBytes(reader);

            variableName = SerializeHelper.DeserializeStringAsBytes(reader);
            this.ConnectionString = SerializeHelper.DeserializeStringAsBytes(reader);
            this.InvariantProviderName = SerializeHelper.DeserializeStringAsBytes(reader);
            int count = reader.ReadInt32();
            this.Queries = new List<QueryObject>();
            for (int i = 0; i < count; i++)
            {
                QueryObject query = new QueryObject();
                // The version is passed on because QueryObject reads its statement type and tables
                // only for newer versions.
                query.Deserialize(reader, deserializeVersion);
                this.Queries.Add(query);
            }
        }

        /// <summary>
        /// Object to clone the automation base.
        /// </summary>
        /// <returns></returns>
        public override AutomationBase Clone()
        {
            // Queries are cloned and added through AddQuery, so the copy shares no QueryObject
            // with this one. FileName is copied whatever the database type is.
            DatabaseConnectionAutomationObject dbConnectionObject = new DatabaseConnectionAutomationObject();
            dbConnectionObject.variableName = this.variableName;
            dbConnectionObject.ConnectionString = this.ConnectionString;
            dbConnectionObject.InvariantProviderName = this.InvariantProviderName;
            foreach (QueryObject query in this.Queries)
            {
                dbConnectionObject.AddQuery(query.Clone());
            }

            //Clone the selected database type used by user.
            dbConnectionObject.SelectedDatabaseType = this.SelectedDatabaseType;
            dbConnectionObject.FileName = this.FileName;
            return dbConnectionObject;
        }


        public void AddQuery(QueryObject query)
        {
            this.Queries.Add(query);
        }

        public void ClearQueries()
        {
            this.Queries.Clear();
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "query1" does not match "Query1".
        /// </summary>
        public bool IsQueryNameExisting(string queryName)
        {
            foreach (QueryObject query in this.Queries)
            {
                if (string.Compare(query.QueryName, queryName, StringComparison.Ordinal) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public string NextQueryName
        {
            get
            {
                // Tries Query1, Query2 and so on, and returns the first name no query uses.
                // Example: with Query1 and Query3 present, i=1 is taken and i=2 is free, so
                // "Query2" is returned. The loop ends because the query list is finite.
                string queryName = "Query";
                int i = 1;
                while (true)
                {
                    string testString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", queryName, i.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    bool isExisting = false;
                    foreach (QueryObject query in this.Queries)
                    {
                        if (string.Compare(query.QueryName, testString, StringComparison.Ordinal) == 0)
                        {
                            isExisting = true;
                            break;
                        }
                    }
                    if (!isExisting)
                    {
                        return testString;
                    }
                    i += 1;
                }
            }
        }
        #endregion

    }
}
