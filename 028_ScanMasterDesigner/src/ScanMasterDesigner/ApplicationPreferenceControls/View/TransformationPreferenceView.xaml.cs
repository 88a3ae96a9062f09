/*
 * Code-behind for the transformation preference page; it only loads its XAML layout through
 * InitializeComponent and keeps no state.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for TransformationsPreferenceView.xaml
    /// </summary>
    public partial class TransformationPreferenceView : UserControl
    {
        public TransformationPreferenceView()
        {
            InitializeComponent();
        }
    }
}
