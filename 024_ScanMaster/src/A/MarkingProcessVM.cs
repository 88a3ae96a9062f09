namespace A
{
    using System;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMaster.Data.Image3D;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScriptEditor.Intellisense;
    using WelveVex.ScanDevice;

    /// <summary>
    /// Base of the editors of a project's marking processes (surface marking SurfaceMarkingEditorVM, 3D engraving):
    /// the process, its undo stack and history lists, the zoom, the rename and delete the project
    /// tree asks for, and what the scan document builder (ScanDocumentBuilder) asks of them: WriteProjectMarking writes the
    /// process's images and script into a project marking, the IMarkableEditor members its batch and job
    /// marking.
    /// </summary>
    internal abstract class MarkingProcessVM : EditorVMBase, IMarkableEditor
    {
        private readonly MarkingProcess markingProcess;

        protected MarkingProcessVM(MarkingProcess markingProcess, IScanProjectContext services)
            : base(services)
        {
            this.markingProcess = markingProcess;
        }

        public MarkingProcess MarkingProcess => markingProcess;

        public UndoRedoStack UndoRedoStack { get; set; }

        public int UndoRedoTargetId { get; set; }

        public double ZoomFactor { get; set; }

        /// <summary>
        /// A step picked in the undo or redo history drop-down undoes or redoes that many steps.
        /// </summary>
        protected DelegateCommand<int> UndoHistoryClickCommand => new DelegateCommand<int>(steps => { UndoRedoStack.UndoMultiple(steps); OnUndoRedo(); });

        protected DelegateCommand<int> RedoHistoryClickCommand => new DelegateCommand<int>(steps => { UndoRedoStack.RedoMultiple(steps); OnUndoRedo(); });

        /// <summary>
        /// The undo stack undid a step or took a new one: the history lists follow it.
        /// </summary>
        protected void OnUndoStackChanged(object sender, EventArgs e)
        {
            UpdateUndoRedoHistory();
        }

        /// <summary>
        /// The undo stack redid a step.
        /// </summary>
        protected void OnAfterRedoAction(object sender, EventArgs e)
        {
            UpdateUndoRedoHistory();
        }

        /// <summary>
        /// The undo and redo history lists show the undo stack's.
        /// </summary>
        protected void UpdateUndoRedoHistory()
        {
            if (UndoHistoryData != null)
            {
                UndoHistoryData.UpdateHistory(UndoRedoStack.UndoHistory);
            }
            if (RedoHistoryData != null)
            {
                RedoHistoryData.UpdateHistory(UndoRedoStack.RedoHistory);
            }
        }

        /// <summary>
        /// The message that rejects a process name, null when the name is valid.
        /// </summary>
        protected string GenerateProcessName(string name)
        {
            string errorMessage;
            UserTextInputValidator.IsValidShapeOrLayerEntityName(name, MJJ.Entity_Name, out errorMessage);
            return errorMessage;
        }

        /// <summary>
        /// A name given in the project tree: a rejected one is shown and not taken.
        /// </summary>
        protected bool AcceptName(string name)
        {
            string errorMessage = GenerateProcessName(name);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                MessageBoxUtil.ShowError(errorMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rename dialog; GenerateProcessName rejects bad names before OK can be pressed.
        /// </summary>
        protected override void RenameEditor()
        {
            InputBox inputBox = new InputBox
            {
                Title = MJJ.ScanMaster_EnterNewName
            };
            InputBoxStringDataItem nameItem = inputBox.AddInputBoxDataItem(MJJ.Entity_Name, Name, GenerateProcessName);
            bool? result = WindowHelper.ShowDialog(inputBox);
            if (result == true)
            {
                Name = nameItem.Value;
                ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        /// <summary>
        /// Deletes the process from the project (its editor goes with it); suppressing the
        /// message counts as a yes.
        /// </summary>
        public override void DeleteEditor()
        {
            bool confirmed = SuppressDeleteMessageShowToUser;
            if (!SuppressDeleteMessageShowToUser)
            {
                confirmed = MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DoYouWantToDelete, System.Windows.Forms.MessageBoxButtons.YesNo, Name) == System.Windows.Forms.DialogResult.Yes;
            }
            if (confirmed)
            {
                ScanProjectVM.ScanProject.MarkingProcessList.Remove(markingProcess);
                CloseEditor();
                ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        /// <summary>
        /// The editor is no longer the active one.
        /// </summary>
        public abstract void OnEditorDeactivated();

        /// <summary>
        /// The scanning modes the process offers, with the names shown for them.
        /// </summary>
        public abstract ItemNameMap GetScanningModeNames();

        /// <summary>
        /// A model of the project changed.
        /// </summary>
        internal abstract void OnProjectModelChanged(Model3D model);

        /// <summary>
        /// The process marks on the model.
        /// </summary>
        internal abstract bool MarksOnModel(Model3D model);

        /// <summary>
        /// Runs after an undo or redo.
        /// </summary>
        protected abstract void OnUndoRedo();

        /// <summary>
        /// Clears the process's before or after function.
        /// </summary>
        protected abstract void ClearProcessFunction(bool before);

        /// <summary>
        /// Makes a new before or after function in the project's scripts; its name, empty when
        /// none was made.
        /// </summary>
        protected abstract string CreateProcessFunction(bool before);

        /// <summary>
        /// The process's variable for the script editors' intellisense.
        /// </summary>
        internal abstract IntellisenseDataBlock GetIntellisenseBlock();

        /// <summary>
        /// The process's variable in the interactive scripts.
        /// </summary>
        internal abstract IntellisenseDataBlock GetInteractiveIntellisenseBlock();

        /// <summary>
        /// Writes the process's images and script into a document that marks the project.
        /// </summary>
        public abstract void WriteProjectMarking(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        /// <summary>
        /// A process has nothing to check before batch or job marking.
        /// </summary>
        public virtual bool IsLaserMarkingExecutionModeTypeEnabled(ITwoDScanProjectService scanMode, IScanProjectContext services)
        {
            return true;
        }

        public virtual bool AreShapesSelectedForLaserMarkingExecutionType(ITwoDScanProjectService scanMode, IScanProjectContext services)
        {
            return true;
        }

        public abstract IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);

        public abstract IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);

        public abstract Unit RetrieveShapeDocumentUnit(ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract Unit RetrieveLaserMarkingBoundingBoxUnit(ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract void WriteMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);

        public abstract void WriteMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services);

        public abstract void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags);
    }
}
