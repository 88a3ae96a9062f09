/*
 * Code-behind for the 2D canvas preference page; it only builds the XAML layout in its constructor
 * and holds no state.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for Canvas2DPreferenceView.xaml
    /// </summary>
    public partial class Canvas2DPreferenceView : UserControl
    {
        public Canvas2DPreferenceView()
        {
            InitializeComponent();
        }
    }
}
