/*
 * Code-behind for the auto-connect preference page; the constructor only calls InitializeComponent
 * and adds no logic of its own.
 */
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Hardware;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for AutoConnectPreferenceView.xaml
    /// </summary>
    public partial class AutoConnectPreferenceView : UserControl
    {
        public AutoConnectPreferenceView()
        {
            InitializeComponent();
        }
    }
}
