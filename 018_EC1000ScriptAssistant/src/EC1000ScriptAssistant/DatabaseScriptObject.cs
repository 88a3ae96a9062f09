/*
 * Lets script code run SQL through a CommonDatabaseObject and get back the id of a registered
 * RecordSetScriptObject that holds the result. The two-argument constructor creates and checks the
 * connection, so connection errors surface when this object is built. With the parameterless
 * constructor no database object exists, and ExecuteQuery answers null.
 */
using System;
using DatabaseManager;
using EC1000ScriptAssistant.Logging;

namespace EC1000ScriptAssistant
{
    class DatabaseScriptObject : ScriptObject
    {
        DatabaseObjectBase databaseObject = null;
        public DatabaseScriptObject()
        {

        }

        /// <summary>
        /// invarientName is the ADO.NET provider invariant name that is handed to
        /// DbProviderFactories.
        /// </summary>
        public DatabaseScriptObject(string connectionString, string invarientName)
        {
            databaseObject = new DatabaseManager.CommonDatabase.CommonDatabaseObject();
            databaseObject.InitiateDatabaseConnection(connectionString, invarientName);
        }

        public override MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args)
        {
            switch(methodName)
            {
                case "ExecuteQuery":
                    return ExecuteQuery(invocationMessageId, args);
                case "Dispose":
                    return Dispose(invocationMessageId);
                default:
                    return null;
            }
        }

        public override void Cleanup()
        {
            return;
        }

        /// <summary>
        /// On success the reply is 1, the record set id, true, the row count, the column count,
        /// then each column name. For example, 3 rows with columns Id and Name give 1, id, true, 3,
        /// 2, "Id", "Name". An empty result gives 1, id, false. Any exception, including a
        /// non-string args[0], gives 2 followed by the exception message.
        /// </summary>
        private MethodReturnMessage ExecuteQuery(int invocationMessageId, object[] args)
        {
            if (databaseObject != null)
            {
                MethodReturnMessage methodReturnMessage = new MethodReturnMessage(invocationMessageId);
                try
                {
                    string sqlStatement = (string)args[0];

                    RecordSetObjectBase recordSetObject = databaseObject.ExecuteQuery(sqlStatement);

                    // The wrapper is created and registered even when the query returned no rows
                    // and recordSetObject is null, so every successful reply carries a record set
                    // id.
                    RecordSetScriptObject recordSetScriptObject = new RecordSetScriptObject(recordSetObject);

                    this.SessionService.RegisterScriptObject(recordSetScriptObject);

                    if (recordSetObject != null && recordSetObject.GetRowCount() > 0)
                    {
                        int noOfColumns = recordSetScriptObject.RecordSetObject.GetColumnCount();
                        string[] columnNames = recordSetScriptObject.RecordSetObject.GetColumnNames();
                        int noOfRows = recordSetScriptObject.RecordSetObject.GetRowCount();

                        methodReturnMessage.AddInt32Arg(1);
                        methodReturnMessage.AddInt32Arg(recordSetScriptObject.Id);
                        methodReturnMessage.AddBoolArg(true);
                        methodReturnMessage.AddInt32Arg(noOfRows);
                        methodReturnMessage.AddInt32Arg(noOfColumns);

                        foreach (string columnName in columnNames)
                        {
                            methodReturnMessage.AddStringArg(columnName);
                        }
                    }
                    else
                    {
                        methodReturnMessage.AddInt32Arg(1);
                        methodReturnMessage.AddInt32Arg(recordSetScriptObject.Id);
                        methodReturnMessage.AddBoolArg(false);
                    }

                    LogManager.LogDiagnostic(methodReturnMessage.ToString());
                    return methodReturnMessage;
                }
                catch (Exception e)
                {
                    methodReturnMessage.AddInt32Arg(2);
                    methodReturnMessage.AddStringArg(e.Message);
                    LogManager.LogDiagnostic(methodReturnMessage.ToString());
                    return methodReturnMessage;
                }
            }

            return null;
        }

        /// <summary>
        /// Only unregisters this object. The connection is already closed after each query.
        /// </summary>
        private MethodReturnMessage Dispose(int invocationMessageId)
        {
            this.SessionService.UnregisterScriptObject(this);
            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);
            LogManager.LogDiagnostic(retMessage.ToString());
            return retMessage;
        }
    }
}
