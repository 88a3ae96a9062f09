using System.Windows;

namespace ScanMasterDesigner.ApplicationPreferenceControls.General.Hardware
{
    /// <summary>
    /// Interaction logic for HardwareImportView.xaml
    /// </summary>
    public partial class HardwareImportView : Window
    {
        public HardwareImportView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The selected profile is imported.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
