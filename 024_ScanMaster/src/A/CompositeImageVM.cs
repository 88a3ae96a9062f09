namespace A
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using ScanMaster.ViewModel;

    /// <summary>
    /// The project's images seen together (the composite image): the project tree's node of the
    /// project, selected when all of its images are.
    /// </summary>
    internal class CompositeImageVM : EditorVMBase
    {
        private readonly ObservableCollection<ScanImageVM> scanImageVMCollection;

        public CompositeImageVM(ObservableCollection<ScanImageVM> scanImageVMCollection, IScanProjectContext scanProjectServices)
            : base(scanProjectServices)
        {
            this.scanImageVMCollection = scanImageVMCollection;
        }

        public ObservableCollection<ScanImageVM> ScanImageVMCollection => scanImageVMCollection;

        public override EditorKind EditorType
        {
            get { return EditorKind.B; }
        }

        public override bool CodeViewSelected
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Reads the selection again from the images; this does not make the composite image the
        /// active editor.
        /// </summary>
        public void UpdateIsSelected()
        {
            SetToStore(() => IsSelected, scanImageVMCollection.Count > 0 && scanImageVMCollection.All(image => image.IsSelected));
        }

        public override void OnActivated()
        {
        }

        /// <summary>
        /// The project itself is not deleted from the tree.
        /// </summary>
        public override void DeleteEditor()
        {
        }

        protected override void RenameEditor()
        {
        }

        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            return false;
        }

        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
        }
    }
}
