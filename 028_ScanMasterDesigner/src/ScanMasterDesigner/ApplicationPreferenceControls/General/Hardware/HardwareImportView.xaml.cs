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
            // Loads the XAML, which declares no content, so the window opens empty.
            this.InitializeComponent();
        }
    }
}
