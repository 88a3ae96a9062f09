/*
 * Replaces the control's whole content with a new ScanProjectTree each time its
 * ProjectExplorerViewModel data context reports a ScanProject change, and binds that tree to the
 * view model.
 */
namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for ProjectExplorerToolWindowView.xaml
    /// </summary>
    public partial class ProjectExplorerView : System.Windows.Controls.UserControl
    {
        public ProjectExplorerView()
        {
            InitializeComponent();
            // Subscribing here catches the data context whenever it is assigned after
            // construction, whether from XAML or code.
            this.DataContextChanged += ProjectExplorerView_DataContextChanged;
        }

        private void ProjectExplorerView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // A null or differently typed data context is ignored.
            var viewModel = e.NewValue as ViewModel.ProjectExplorerViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += projectExplorerToolWindow_PropertyChanged;
                // A pane given a view model that already holds its project shows that project's tree.
                if (viewModel.ScanProject != null)
                    projectExplorerToolWindow_PropertyChanged(viewModel, new System.ComponentModel.PropertyChangedEventArgs("ScanProject"));
            }
        }

        void projectExplorerToolWindow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ScanProject")
            {
                // A fresh tree is built on every change, and setting Content drops the previous
                // one.
                var newPTree = new ScanProjectTree();
                // The tree is bound to the view model that raised the event, not to the project
                // itself.
                newPTree.DataContext = sender;
                this.Content = newPTree;
            }
        }
    }
}
