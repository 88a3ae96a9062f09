using System.Windows;

namespace ScanMaster.PropertyViewer.View.Raster
{
    public partial class RasterConfigurationWindow : Window
    {
        /// <summary>
        /// Window code-behind holds no logic; raster settings and any dialog result come from the
        /// XAML.
        /// </summary>
        public RasterConfigurationWindow()
        {
            // Builds the XAML tree before the window is shown; named elements are null until then.
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the window with a true result, so the configuration is accepted.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
