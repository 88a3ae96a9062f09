using System.Windows.Controls;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// The device explorer's list; its DataContext is the DeviceExplorerViewModel.
    /// </summary>
    public partial class DeviceExplorerView : UserControl
    {
        public DeviceExplorerView()
        {
            InitializeComponent();
        }
    }
}
