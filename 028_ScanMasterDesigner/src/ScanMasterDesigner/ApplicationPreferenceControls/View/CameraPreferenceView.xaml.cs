/*
 * Code-behind for the camera preference page; it only loads the XAML layout through
 * InitializeComponent and holds no state.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for CameraPreferenceView.xaml
    /// </summary>
    public partial class CameraPreferenceView : UserControl
    {
        public CameraPreferenceView()
        {
            InitializeComponent();
        }
    }
}
