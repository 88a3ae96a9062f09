using ScanMaster.Data.Image3D;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using Ixtador.Framework.UndoRedo;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.License;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System;
using System.Linq.Expressions;
using RALVELIO;
using WelveVex.ScanDevice;
using ScriptEditor.Intellisense;

namespace ScanMaster.ViewModel.Scan3D
{
    internal abstract class MarkingProcess_ViewModel_Base : ScanProject_ViewModel_Base
    {
        #region Constructor

        public MarkingProcess_ViewModel_Base(MarkingProcess markingProcess, Beam parent)
            : base(parent)
        {
            MarkingProcess = markingProcess;
        }

        #endregion

        #region Properties

        public Uri ImageUri
        {
            get { return GetFromStore(() => ImageUri); }
            set { SetToStore(() => ImageUri, value); }
        }

        public MarkingProcess MarkingProcess
        {
            get { return GetFromStore(() => MarkingProcess); }
            private set { SetToStore(() => MarkingProcess, value); }
        }

        /// <summary>
        /// Starting zoom is 0.3, so the view opens at 30% scale.
        /// </summary>
        private double _zoomFactor = 0.3;
        public double ZoomFactor
        {
            get { return _zoomFactor; }
            // Listeners are notified on every set, even when the value is unchanged.
            set
            {
                _zoomFactor = value;
                if (ZoomValueChanged != null)
                    ZoomValueChanged(this, EventArgs.Empty);
            }
        }

        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;

                // Every selection change, selecting or clearing, refreshes the editor group
                // header.
                ScanProjectVM.MarkingProcessEditorGroupVM.UpdateSelectedHeader();
            }
        }
        
        /// <summary>
        /// Determine if this marking process property can be edited by the current user
        /// </summary>
        public virtual bool IsPropertyEditable
        {
            // Editing is governed by the 3D image modify right, not by a rename or management
            // right.
            get { return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.ThreeDImage.Modify); }
        }

        #endregion

        #region Undo Redo Properties

        /// <summary>
        /// Gets or sets the UndoRedoStack
        /// </summary>
        protected UndoRedoStack UndoRedoStack { get; set; }

        /// <summary>
        /// Gets or sets the id of the target undo redo data.
        /// </summary>
        protected int UndoRedoTargetId { get; set; }

        /// <summary>
        /// Gets a delegate command that handles the event when the user clicks on a particular undo history
        /// </summary>
        protected DelegateCommand<int> UndoHistoryClickCommand
        {
            // A new command instance is built on every get, so bindings receive a fresh object
            // each time.
            get { return new DelegateCommand<int>(p => OnUndoHistoryClick(p)); }
        }

        /// <summary>
        /// Gets a delegate command that handles the event when the user clicks on a particular redo history
        /// </summary>
        protected DelegateCommand<int> RedoHistoryClickCommand
        {
            get { return new DelegateCommand<int>(p => OnRedoHistoryClick(p)); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command that can be executed to add new function.
        /// </summary>
        public DelegateCommand<bool> AddNewFunctionCommand
        {
            get { return new DelegateCommand<bool>(p => AddNewFunctionVariable(p)); }
        }

        /// <summary>
        /// Gets the command that can be executed to clear function.
        /// </summary>
        public DelegateCommand<bool> ClearFunctionCommand
        {
            get { return new DelegateCommand<bool>(ClearFunctionVariable); }
        }

        /// <summary>
        /// Determine if this marking process can be rename
        /// </summary>
        public virtual bool CanExecuteRename
        {
            // Renaming is governed by the element rename right, separately from editing rights.
            get { return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementRename);  }
        }

        #endregion

        #region Event Handlers

        public event EventHandler ZoomValueChanged;

        #endregion

        #region Event Handlers for UndoRedoVM

        /// <summary>
        /// Event fires when the stack changes. 
        /// It implies that some new token has been issued, and the stack cleared.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnStackChangedHandler(object sender, ActionTokenIssueEventArgs e)
        {
            AssignDataSource();
        }
        /// <summary>
        /// Event fires after an undo has been performed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnUndoEventHandler(object sender, UndoRedoEventArgs e)
        {
            AssignDataSource();
        }
        /// <summary>
        /// Event fires after a redo has been performed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnRedoEventHandler(object sender, UndoRedoEventArgs e)
        {
            AssignDataSource();
        }

        #endregion

        #region Needs to Override

        /// <summary>
        /// Add function variable needs to be override.
        /// </summary>
        /// <param name="param">Determine to add right (true) or left (false).</param>
        protected virtual string AddNewFunctionVariable(bool param)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clear function variable needs to be override.
        /// </summary>
        /// <param name="param">Determine to clear right (true) or left (false).</param>
        protected virtual void ClearFunctionVariable(bool param)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Handle Undo Redo Functions

        protected void OnUndoHistoryClick(int index)
        {
            // Undo runs only when the undo/redo license feature is granted; otherwise the stack
            // and dirty flag stay unchanged.
            if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.UndoRedo))
            {
                // The index comes from the clicked history entry, so several steps may be undone
                // at once.
                UndoRedoStack.UndoMultiple(index);
                OnUndoRedoComplete();

                // Marked dirty after the subclass hook so the project reflects the restored state.
                ScanProjectServices.ProjectEditorDirty = true;
            }
        }

        protected void OnRedoHistoryClick(int index)
        {
            if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.UndoRedo))
            {
                UndoRedoStack.RedoMultiple(index);
                OnUndoRedoComplete();

                ScanProjectServices.ProjectEditorDirty = true;
            }
        }

        /// <summary>
        /// Hook for subclasses to refresh their state after an undo or redo; does nothing by
        /// default.
        /// </summary>
        protected virtual void OnUndoRedoComplete()
        {
        }

        /// <summary>
        /// Assigns the collections bound to the UndoRedo history visual listboxes
        /// </summary>
        protected void AssignDataSource()
        {
            // Refreshes both history lists from the stack, so the undo and redo views always match
            // it after any stack event.
            UndoHistoryData.UpdateHistory(UndoRedoStack.UndoHistory);
            RedoHistoryData.UpdateHistory(UndoRedoStack.RedoHistory);
        }

        #endregion

        #region Private Methods

        string AssignNewName(string name)
        {
            return base.AssignNewName(name);
        }

        #endregion

        #region Needs To Override

        public override void DeletePart()
        {
            // When the prompt is suppressed, the flag itself decides the outcome, so deletion
            // proceeds without asking.
            var delete = SuppressDeleteMessageShowToUser;
            if (!SuppressDeleteMessageShowToUser)
                delete = MessageBoxUtil.ShowQuestion(General.ScanMaster_DoYouWantToDelete, System.Windows.Forms.MessageBoxButtons.YesNo, Name) == System.Windows.Forms.DialogResult.Yes;
            if (delete)
            {
                // The index in the view model collection is used to remove from the project's
                // process list, so both lists must stay in the same order.
                var index = ScanProjectVM.MarkingProcessVMCollection.IndexOf(this);
                ScanProjectVM.ScanProject.MarkingProcessList.RemoveAt(index);
                OnDeleteComplete();
                ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        protected override void UserRenameElement()
        {
            var input = new InputBox { Title = General.ScanMaster_EnterNewName };
            // Each entered name passes through AssignNewName, which defers to the base class
            // version.
            var nameInput = input.AddInputBoxDataItem(General.Entity_Name, Name, AssignNewName);
            var showResult = WindowHelper.ShowDialog(input);
            // Name and dirty flag change only when the dialog returns true; cancel leaves both
            // untouched.
            if (showResult.Value)
            {
                Name = nameInput.Value;
                ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        /// <summary>
        /// Populate Scan Document needs to be override for marking process.
        /// </summary>
        public virtual void PopulateScanDocument(ScanDocument document, ModuleHelpers moduleHelpers, Beam beam)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the intellisense data block.
        /// </summary>
        internal virtual IntellisenseDataBlock GetIntellisenseDataBlock()
        {
            return null;
        }

        /// <summary>
        /// Determine if it is 3d image.
        /// </summary>
        internal virtual bool IsThreeDImage(Model3D model)
        {
            return false;
        }

        /// <summary>
        /// Gets the intellisense data block of the 3d model.
        /// </summary>
        internal virtual IntellisenseDataBlock GetThreeDIntellisenseDataBlock()
        {
            return null;
        }

        /// <summary>
        /// Updates the model object.
        /// </summary>
        internal virtual void UpdateModelObject(Model3D model)
        {
        }

        #endregion
    }
}
