using A;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ScanMaster.Automation.DatabaseConnectivity
{
    /// <summary>
    /// Command for recording the property changes of DatabaseConnectivityObject.
    /// </summary>
    [Serializable]
    internal class DatabaseConnectivityObjectPropertyChangedCommand : ICommand, ISerializable
    {
        /// <summary>
        /// Instance of DatabaseConnectionAutomationObject before modifying the property.
        /// </summary>
        DatabaseConnectionAutomationObject databaseConnectivityBeforeState;
        /// <summary>
        /// Instance of DatabaseConnectionAutomationObject after modifying the property.
        /// </summary>
        DatabaseConnectionAutomationObject databaseConnectivityAfterState;

        /// <summary>
        /// Target object id. It is used to locate the object to be updated when undo redo
        /// will be performed.
        /// </summary>
        int undoRedoTargetId;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="undoRedoTargetId">Id of the object to be used undo redo system.</param>
        /// <param name="databaseConnectivity">Instance of Database Connectivity object.</param>
        /// <param name="beforeState">Clone object of the Database connectivity created before
        /// modifying the property.</param>
        public DatabaseConnectivityObjectPropertyChangedCommand(int undoRedoTargetId, DatabaseConnectionAutomationObject databaseConnectivity, DatabaseConnectionAutomationObject beforeState)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            // The before state is stored as given, so the caller must pass a clone taken before
            // the change.
            this.databaseConnectivityBeforeState = beforeState;
            // The after state is cloned when the command is created, so edits made to the live
            // object later do not change what Redo restores.
            this.databaseConnectivityAfterState = (DatabaseConnectionAutomationObject)databaseConnectivity.Clone();
        }

        /// <summary>
        /// Constructor used later by deserialization method inorder to undo redo the command after
        /// saving and loading. 
        /// </summary>
        /// <param name="info">SerializationInfo object</param>
        /// <param name="context">StreamingContext object</param>
        protected DatabaseConnectivityObjectPropertyChangedCommand(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones written in GetObjectData, or loading will fail.
            undoRedoTargetId = info.GetInt32(global::A.QOK.A(129));
            // This placeholder array is only used to supply the byte[] type to GetValue; its
            // contents are replaced.
            byte[] undoRedoBuffer = new byte[global::A.ROK.A(160170)];
            undoRedoBuffer = (byte[])info.GetValue(global::A.QOK.A(230), undoRedoBuffer.GetType());
            BinaryReader reader = new BinaryReader(new MemoryStream(undoRedoBuffer));

            // Retrieve the restorable state of a DatabaseConnectivityObject. This will be the restorable
            // state of the DatabaseConnectivityObject before the modification is done.
            databaseConnectivityBeforeState = new DatabaseConnectionAutomationObject();
            // The before state must be read first because GetObjectData writes it first; both
            // states share one stream, so swapping the order would mix them up.
            databaseConnectivityBeforeState.Deserialize(reader, Ixtador.Framework.IxtadorVersion.LatestVersion);
            // Retrieve the restorable state of a DatabaseConnectivityObject. This will be the restorable
            // state of the DatabaseConnectivityObject after the modification is done. 
            databaseConnectivityAfterState = new DatabaseConnectionAutomationObject();
            databaseConnectivityAfterState.Deserialize(reader, Ixtador.Framework.IxtadorVersion.LatestVersion);
        }

        #region ICommand Members

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <remarks>In this case, we don't need to execute it. This command only undo/redo.</remarks>
        /// <param name="undoRedoInfoProvider">Undo Redo Info Provider.</param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// Redo the command.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Undo Redo Info Provider.</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            DatabaseConnectionAutomationObject databaseConnectivityObject = null;
            try
            {
                // The target is found again by id instead of being held by reference, so undo and
                // redo still work after the history is saved and loaded.
                global::A.IDatabaseConnectivityEditor restorable = (global::A.IDatabaseConnectivityEditor)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                databaseConnectivityObject = restorable.DatabaseConnectionAutomationObject;
                RestorePropertyValuesFromState(databaseConnectivityAfterState, databaseConnectivityObject);
                // Runs after the values are copied so the owning object reacts to the restored
                // state.
                restorable.RefreshValues();
            }
            catch (Exception ex)
            {
                global::A.QPK.B(ex, this, undoRedoInfoProvider, databaseConnectivityObject);
                throw;
            }
        }

        /// <summary>
        /// Undo the command
        /// </summary>
        /// <param name="undoRedoInfoProvider">Undo Redo Info Provider.</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            DatabaseConnectionAutomationObject databaseConnectivityObject = null;
            try
            {
                global::A.IDatabaseConnectivityEditor restorable = (global::A.IDatabaseConnectivityEditor)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                databaseConnectivityObject = restorable.DatabaseConnectionAutomationObject;
                RestorePropertyValuesFromState(databaseConnectivityBeforeState, databaseConnectivityObject);
                restorable.RefreshValues();
            }
            catch (Exception ex)
            {
                global::A.QPK.B(ex, this, undoRedoInfoProvider, databaseConnectivityObject);
                throw;
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            BinaryWriter writer = null;
            byte[] undoRedoBuffer = null;
            try
            {
                info.AddValue(global::A.QOK.A(129), undoRedoTargetId);
                MemoryStream memstream = new MemoryStream();
                writer = new BinaryWriter(memstream);
                // The write order here sets the read order in the deserialization constructor.
                databaseConnectivityBeforeState.Serialize(writer, Ixtador.Framework.IxtadorVersion.LatestVersion);
                databaseConnectivityAfterState.Serialize(writer, Ixtador.Framework.IxtadorVersion.LatestVersion);
                writer.Flush();
                undoRedoBuffer = memstream.ToArray();
                info.AddValue(global::A.QOK.A(230), undoRedoBuffer, undoRedoBuffer.GetType());
                writer.Close();
                memstream.Dispose();
            }
            catch (Exception ex)
            {
                global::A.QPK.C(ex, this, info, context, writer, undoRedoBuffer);
                throw;
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Copies the values of DatabaseConnectionAutomationObject from one DatabaseConnectionAutomationObject to other.
        /// </summary>
        /// <param name="state">Source DatabaseConnectionAutomationObject from where values are to be copied.</param>
        /// <param name="databaseConnectivity">Target DatabaseConnectionAutomationObject where values are to be copied.</param>
        private static void RestorePropertyValuesFromState(DatabaseConnectionAutomationObject state, DatabaseConnectionAutomationObject databaseConnectivity)
        {
            IEnumerator<QueryObject> enumerator = null;
            QueryObject queryObject = null;

            try
            {
                databaseConnectivity.VariableName = state.VariableName;
                databaseConnectivity.ConnectionString = state.ConnectionString;
                databaseConnectivity.InvariantProviderName = state.InvariantProviderName;
                // Queries are cleared and rebuilt from copies, so the target never shares
                // QueryObject instances with the stored state and a later edit cannot alter it.
                databaseConnectivity.Queries.Clear();
                enumerator = state.Queries.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        QueryObject query = enumerator.Current;
                        queryObject = new QueryObject();
                        QueryObject.Copy(query, queryObject);
                        databaseConnectivity.AddQuery(queryObject);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }

                // The database type and file name are set after the queries are restored.
                databaseConnectivity.SelectedDatabaseType = state.SelectedDatabaseType;
                databaseConnectivity.FileName = state.FileName;
            }
            catch (Exception ex)
            {
                global::A.QPK.E(ex, state, databaseConnectivity, enumerator, queryObject);
                throw;
            }
        }
        #endregion
    }
}
