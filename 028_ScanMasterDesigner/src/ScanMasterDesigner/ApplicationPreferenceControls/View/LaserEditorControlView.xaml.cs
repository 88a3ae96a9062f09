/*
 * Code-behind for the laser editor preference control; it only builds its XAML layout in the
 * constructor and holds no state.
 */
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for LaserEditorControlView.xaml
    /// </summary>
    public partial class LaserEditorControlView : UserControl
    {
        public LaserEditorControlView()
        {
            InitializeComponent();
        }
    }
}
