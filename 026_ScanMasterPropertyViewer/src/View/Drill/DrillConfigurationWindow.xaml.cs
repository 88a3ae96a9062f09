using System.Windows;

namespace ScanMaster.PropertyViewer.View.Drill
{
    public partial class DrillConfigurationWindow : Window
    {
        /// <summary>
        /// Loads the drill window layout; the DataContext comes from the caller.
        /// </summary>
        public DrillConfigurationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the window with a true result, so the recipes are saved.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
