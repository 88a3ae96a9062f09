/*
 * Code-behind for the saving preference page; the constructor only calls InitializeComponent and
 * contributes no behaviour of its own.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for SavingPreferenceView.xaml
    /// </summary>
    public partial class SavingPreferenceView : UserControl
    {
        public SavingPreferenceView()
        {
            InitializeComponent();
        }
    }
}
