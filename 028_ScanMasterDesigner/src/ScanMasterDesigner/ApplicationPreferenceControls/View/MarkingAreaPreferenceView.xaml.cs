/*
 * Code-behind for the marking area preference page; the constructor only calls
 * InitializeComponent, so the class adds no logic beyond its XAML layout.
 */
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using ScanMasterDesigner.Framework.Hardware;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for MarkingAreaPreferenceView.xaml
    /// </summary>
    public partial class MarkingAreaPreferenceView : UserControl
    {
        public MarkingAreaPreferenceView()
        {
            InitializeComponent();
        }
    }
}
