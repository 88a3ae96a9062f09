/*
 * Code-behind for the tiling preference page; the constructor only calls InitializeComponent and
 * contributes no behaviour of its own.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for TilingPreferenceView.xaml
    /// </summary>
    public partial class TilingPreferenceView : UserControl
    {
        public TilingPreferenceView()
        {
            InitializeComponent();
        }
    }
}
