/*
 * Records one add, remove or update of a named entry in the scan project's LaserVariables
 * dictionary so it can be undone and redone. Execute does nothing, so the edit has already been
 * applied when the command is created, and the first call that takes effect is Undo. isFirstDone
 * alternates: Undo acts only while it is false and then sets it, and Redo acts only while it is
 * true and then clears it, so two calls of the same kind in a row leave the dictionary unchanged.
 * Entries are keyed by LaserProperties.VariableName and inserted as Clone() results, not as the
 * stored profiles.
 */
using A;
using Ixtador.Framework.Factory;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D.Lighting;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.Extender;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.UndoRedo
{
    [Serializable]
    class LaserVariableChangeCmd : ICommand, ISerializable
    {
        /// <summary>
        /// False after construction. Although marked NonSerialized, it is written explicitly by
        /// GetObjectData and read back by the serialization constructor.
        /// </summary>
        [NonSerialized]
        private bool isFirstDone;

        /// <summary>
        /// Profile before the edit; Undo restores it for Remove and Update, and Redo removes its
        /// key for Remove and Update.
        /// </summary>
        private LaserVariable oldLaserProfile;
        private LaserVariable newLaserProfile;
        /// <summary>
        /// Chooses which dictionary change Undo and Redo reverse or repeat.
        /// </summary>
        private LaserVariableEditAction action;
        /// <summary>
        /// Passed to GetTargetById on each Undo or Redo to find the IScanProjectContext, instead of
        /// holding a reference to the project.
        /// </summary>
        private int undoRedoTargetId;
        public LaserVariableChangeCmd(int undoRedoTargetId, LaserVariable oldLaserProfile, LaserVariable newLaserProfile, LaserVariableEditAction action)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            this.oldLaserProfile = oldLaserProfile;
            this.newLaserProfile = newLaserProfile;
            this.action = action;
        }

        /// <summary>
        /// Serialization constructor; its keys must match those written in GetObjectData.
        /// </summary>
        protected LaserVariableChangeCmd(SerializationInfo info, StreamingContext context)
        {
            this.oldLaserProfile = info.GetValue( "oldLaserProfile", typeof( LaserVariable )) as LaserVariable;
            this.newLaserProfile = info.GetValue("newLaserProfile", typeof(LaserVariable)) as LaserVariable;
            this.action = (LaserVariableEditAction)info.GetInt32("action");
            this.undoRedoTargetId = info.GetInt32("undoRedoTargetId");
            this.isFirstDone = info.GetBoolean("isFirstDone");
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            IScanProjectContext scanProject = (IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);

            // The flag is set before the switch, so an early return inside a case still counts as
            // an undo.
            if (isFirstDone)
                return;

            isFirstDone = true;

            switch (this.action)
            {
                case LaserVariableEditAction.Add:
                    {
                        // If the added name is already gone, there is nothing to remove.
                        if (!scanProject.ScanProject.LaserVariables.ContainsKey(newLaserProfile.LaserProperties.VariableName))
                            return;

                        var result = scanProject.ScanProject.LaserVariables.Remove(newLaserProfile.LaserProperties.VariableName);
                    }
                    break;
                case LaserVariableEditAction.Remove:
                    {
                        // If the name already exists, Add would throw on the duplicate key, so the
                        // entry is not restored.
                        if (scanProject.ScanProject.LaserVariables.ContainsKey(oldLaserProfile.LaserProperties.VariableName))
                            return;

                        scanProject.ScanProject.LaserVariables.Add(oldLaserProfile.LaserProperties.VariableName, oldLaserProfile.Clone());
                    }
                    break;
                // Example: an update that renamed P1 to P2 is undone by removing P2 and adding a
                // clone of the old profile under P1; when both names match, the entry is removed
                // and the old profile is re-added.
                case LaserVariableEditAction.Update:
                    {
                        if (scanProject.ScanProject.LaserVariables.ContainsKey(newLaserProfile.LaserProperties.VariableName))
                        {
                            var result = scanProject.ScanProject.LaserVariables.Remove(newLaserProfile.LaserProperties.VariableName);
                        }

                        if (!scanProject.ScanProject.LaserVariables.ContainsKey(oldLaserProfile.LaserProperties.VariableName))
                        {
                            scanProject.ScanProject.LaserVariables.Add(oldLaserProfile.LaserProperties.VariableName, oldLaserProfile.Clone());
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            IScanProjectContext scanProject = (IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);

            if (!isFirstDone)
                return;

            isFirstDone = false;

            switch (this.action)
            {
                case LaserVariableEditAction.Add:
                    {
                        if (scanProject.ScanProject.LaserVariables.ContainsKey(newLaserProfile.LaserProperties.VariableName))
                            return;

                        scanProject.ScanProject.LaserVariables.Add(newLaserProfile.LaserProperties.VariableName, newLaserProfile.Clone());
                    }
                    break;
                case LaserVariableEditAction.Remove:
                    {
                        if (!scanProject.ScanProject.LaserVariables.ContainsKey(oldLaserProfile.LaserProperties.VariableName))
                            return;

                        var result = scanProject.ScanProject.LaserVariables.Remove(oldLaserProfile.LaserProperties.VariableName);
                    }
                    break;
                // Mirror of the Undo case: the old key is removed and a clone of the new profile
                // is added under its name if that name is free.
                case LaserVariableEditAction.Update:
                    {
                        if (scanProject.ScanProject.LaserVariables.ContainsKey(oldLaserProfile.LaserProperties.VariableName))
                        {
                            var result = scanProject.ScanProject.LaserVariables.Remove(oldLaserProfile.LaserProperties.VariableName);
                        }

                        if (!scanProject.ScanProject.LaserVariables.ContainsKey(newLaserProfile.LaserProperties.VariableName))
                        {
                            scanProject.ScanProject.LaserVariables.Add(newLaserProfile.LaserProperties.VariableName, newLaserProfile.Clone());
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empty because the edit was applied by the caller before the command was recorded.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {

        }

        [System.Security.Permissions.SecurityPermissionAttribute(
          System.Security.Permissions.SecurityAction.LinkDemand,
          Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("oldLaserProfile", this.oldLaserProfile);
            info.AddValue("newLaserProfile", this.newLaserProfile);
            info.AddValue("action", (int)this.action);
            info.AddValue("undoRedoTargetId", this.undoRedoTargetId);
            info.AddValue("isFirstDone", this.isFirstDone);
        }
    }
}
