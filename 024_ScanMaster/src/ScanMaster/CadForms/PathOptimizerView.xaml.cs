using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of PathOptimizerVM.
    /// </summary>
    public partial class PathOptimizerView : Window
    {
        public PathOptimizerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model becomes the data context, so the XAML bindings resolve against it.
        /// </summary>
        public PathOptimizerView(PathOptimizerVM viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
