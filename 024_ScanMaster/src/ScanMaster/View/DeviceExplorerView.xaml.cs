/*
 * User control with no code logic; its constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for DeviceExplorerView.xaml
    /// </summary>
    public partial class DeviceExplorerView : UserControl
    {
        public DeviceExplorerView()
        {
            // Populates the control from its markup.
            this.InitializeComponent();

        }
    }
}
