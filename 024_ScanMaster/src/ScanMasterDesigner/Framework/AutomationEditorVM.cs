/*
 * Serves as a base for automation document editors in a scan project. It keeps the automation
 * object being edited and tells the project's automation editor group to refresh whenever
 * selection changes. Rename shows an input dialog whose validator adds a name length limit to the
 * base check. On success it marks the project dirty. Hooks for scan image changes, intellisense
 * data, the synchronize image and export to preference do nothing or return null/false until a
 * subclass overrides them.
 */
using A;
using ScanMaster.Data.Image2D;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScriptEditor.Intellisense;
using System;

namespace ScanMasterDesigner.Framework
{
    internal abstract class AutomationEditorVM : DocumentVM
    {
        private ScanMaster.Data.Automation.AutomationBase _automationBase;

        public AutomationEditorVM(ScanMaster.Data.Automation.AutomationBase automationBase, TwoDScanProjectEditorVM scanProjectVM) : base(scanProjectVM)
        {
            AutomationBase = automationBase;
        }

        public ScanMaster.Data.Automation.AutomationBase AutomationBase
        {
            get { return _automationBase; }
            set { _automationBase = value; }
        }

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                // The base value is set first so the group sees the new selection when it updates
                // its editors.
                base.IsSelected = value;
                ScanProjectVM.AutomationObjectEditorGroupVM.UpdateSelectedEditors();
            }
        }

        /// <summary>
        /// No intellisense data by default; subclasses may override.
        /// </summary>
        public virtual IntellisenseDataBlock GetIntellisenseDataBlock()
        {
            return null;
        }

        /// <summary>
        /// Null undo and redo data: this base editor offers no history.
        /// </summary>
        public override UndoRedoHistoryVM UndoHistoryData
        {
            get { return null; }
        }

        public override UndoRedoHistoryVM RedoHistoryData
        {
            get { return null; }
        }

        public Uri ImageUri
        {
            get { return GetFromStore(() => ImageUri); }
            set { SetToStore(() => ImageUri, value); }
        }

        /// <summary>
        /// Read-only view of the overridable AutomationSynchronizeImageUri, which is null here.
        /// </summary>
        public Uri SynchronizeImageUri
        {
            get { return AutomationSynchronizeImageUri; }
        }

        public virtual Uri AutomationSynchronizeImageUri
        {
            get { return null; }
        }

        internal virtual void OnScanImageAdded(ScanImage scanImage)
        {
        }

        internal virtual void OnScanImageRemoved(ScanImage scanImage)
        {
        }

        protected override void ExecuteRename()
        {
            InputBox inputBox = new InputBox() { Title = Properties.Resources.ScanMaster_EnterNewName };
            InputBoxStringDataItem nameItem = inputBox.AddInputBoxDataItem(Properties.Resources.Entity_Name, Name, ValidateAutomationName);
            bool? result = WindowHelper.ShowDialog(inputBox);
            // Only a confirmed dialog renames; the project is then marked dirty so the change
            // counts as unsaved.
            if (result.Value)
            {
                Name = nameItem.Value;
                ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        public virtual bool CanExecuteRename
        {
            get
            {
                // Rename is allowed only when the current user has the element-rename right.
                return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementRename);
            }
        }

        internal virtual bool UsesScanImage(ScanImage scanImage)
        {
            return false;
        }

        internal virtual void RefreshScanImages()
        {
        }

        public virtual bool CanExportToPreference
        {
            get { return false; }
        }

        public DelegateCommand ExportToPreferenceCommand
        {
            // A new command is created on every read, wired to the overridable export.
            get { return new DelegateCommand(Exec_ExportToPreference); }
        }

        protected virtual void ExportToPreference()
        {
        }

        /// <summary>
        /// Base validation runs first and its message wins. A name over 30 chars gets the limit
        /// message only when the base check passed, e.g. 31 chars fails and 30 passes.
        /// </summary>
        private string ValidateAutomationName(string name)
        {
            string errorMessage = base.ValidateName(name);
            if (name.Length > 30)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = Properties.Resources.TillingAutomation_ErrorMsg_ExceedRenameLimit;
                }
            }
            return errorMessage;
        }

        private void Exec_ExportToPreference()
        {
            ExportToPreference();
        }
    }
}
