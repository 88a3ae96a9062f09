namespace ScanMaster.Automation.Tiling
{
    using System.Windows;

    /// <summary>
    /// The dialog of the tiling's path optimisation (TilingPathOptimizerAction): whether complex
    /// shapes are exploded before the cells' paths are ordered.
    /// </summary>
    public partial class TilingPathOptimizerView : Window
    {
        public TilingPathOptimizerView(TilingPathOptimizerVM viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the action optimises only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
