namespace A
{
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
    using Ixtador.Framework;

    /// <summary>
    /// Base of the editors a scan project opens (images, models, scripts, wizards, automation
    /// steps), each a docked pane (DockAreaVM: the editor's name and selection): the project's
    /// services, and the hooks the project calls when the editor is activated, deleted, renamed, closed or sent a command.
    /// </summary>
    internal abstract class EditorVMBase : ScanMasterDesigner.Framework.Wpf.Controls.Docking.DockAreaVM
    {
        private readonly IScanProjectContext scanProjectServices;

        protected EditorVMBase(IScanProjectContext scanProjectServices)
        {
            this.scanProjectServices = scanProjectServices;
        }

        public IScanProjectContext ScanProjectServices => scanProjectServices;

        public TwoDScanProjectEditorVM ScanProjectVM => scanProjectServices.ProjectEditorVM;

        public abstract EditorKind EditorType { get; }

        /// <summary>
        /// An editor that becomes selected while the project does not hold back its selecting (the
        /// project tree selecting several at once) becomes the project's active editor.
        /// </summary>
        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;
                if (value && !ScanProjectVM.SuspendActiveEditorSelecting)
                {
                    ScanProjectVM.ActiveEditor = this;
                }
            }
        }

        public abstract bool CodeViewSelected { get; set; }

        /// <summary>
        /// Editors without an undo history show none.
        /// </summary>
        public virtual UndoRedoHistoryVM UndoHistoryData => null;

        public virtual UndoRedoHistoryVM RedoHistoryData => null;

        public virtual Ixtador.Forms.Cad.ICanvas Canvas => null;

        /// <summary>
        /// The editor became the active one.
        /// </summary>
        public abstract void OnActivated();

        /// <summary>
        /// The editor is deleted from the project.
        /// </summary>
        public abstract void DeleteEditor();

        /// <summary>
        /// Renames the editor.
        /// </summary>
        protected abstract void RenameEditor();

        public abstract bool CanExecuteEditorCommand(EditorCommandType command, object parameter);

        public abstract void ExecuteEditorCommand(EditorCommandType command, object parameter);

        /// <summary>
        /// The project's unit changed.
        /// </summary>
        public virtual void OnUnitChanged(Unit unit)
        {
        }

        /// <summary>
        /// Closes the editor: it is no longer selected and is released through OnClosed.
        /// </summary>
        public virtual void CloseEditor()
        {
            IsSelected = false;
            OnClosed();
        }

        /// <summary>
        /// Releases what the editor holds when it closes.
        /// </summary>
        public virtual void OnClosed()
        {
        }

        /// <summary>
        /// Zoom typed into the status bar.
        /// </summary>
        public virtual void ApplyZoom(string zoomText)
        {
        }

        /// <summary>
        /// Rules every editor name follows; editors add their own after these. Null means valid.
        /// </summary>
        protected virtual string NameValidationRules(string name)
        {
            return null;
        }

        /// <summary>
        /// Set when the editor is deleted without asking the user first.
        /// </summary>
        public bool SuppressDeleteMessageShowToUser { get; set; }
    }
}
