using System.Windows;

namespace ScanMaster.PropertyViewer.View.Hatch
{
    public partial class HatchProfileConfigurationView : Window
    {
        /// <summary>
        /// Loads the hatch profile layout; no DataContext is assigned here.
        /// </summary>
        public HatchProfileConfigurationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog with a true result.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
