namespace ScanMaster.ViewModel
{
    using A;
    using ScanMaster.View;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

    /// <summary>
    /// The project explorer tool window over the active project: its view shows the project's
    /// tree (ScanProjectTree) again whenever the project changes, and a node the user selects
    /// there becomes the project's active editor (the project's tree view model ProjectTreeViewModel).
    /// </summary>
    [DataTemplateView(typeof(ProjectExplorerView))]
    internal sealed class ProjectExplorerViewModel : ToolWindowVM
    {
        public ProjectExplorerViewModel()
        {
            Name = MJJ.ToolWindow_Name_ProjectExplorer;
            ContentId = "ProjectExplorer";
        }

        public TwoDScanProjectEditorVM ScanProjectVM
        {
            get { return GetFromStore(() => ScanProjectVM); }
            set
            {
                SetToStore(() => ScanProjectVM, value);
                RaisePropertyChanged(() => ScanProject);
            }
        }

        /// <summary>
        /// The active project's data (none without an active project).
        /// </summary>
        public ScanMaster.Data.Project.ScanProject ScanProject
        {
            get { return ScanProjectVM == null ? null : ScanProjectVM.ScanProject; }
        }
    }
}
