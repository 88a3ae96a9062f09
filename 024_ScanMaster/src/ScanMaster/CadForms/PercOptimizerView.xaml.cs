using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of PercOptimizerVM: the resolution, the start corner, serpentine rows and whether
    /// the rows go into a new image; OK accepts them.
    /// </summary>
    public partial class PercOptimizerView : Window
    {
        public PercOptimizerView(PercOptimizerVM viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }

        private void OnAccept(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
