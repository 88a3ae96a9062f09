/*
 * Code-behind for the general preference page; the constructor only calls InitializeComponent and
 * contributes no behaviour of its own.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for GeneralPreferenceView.xaml
    /// </summary>
    public partial class GeneralPreferenceView : UserControl
    {
        public GeneralPreferenceView()
        {
            InitializeComponent();
        }
    }
}
