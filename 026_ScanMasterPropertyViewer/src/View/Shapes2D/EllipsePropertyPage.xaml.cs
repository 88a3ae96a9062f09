/*
 * Sealed code-behind for a WPF user control, so it cannot be subclassed; the constructor only
 * loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public sealed partial class EllipsePropertyPage : UserControl
    {
        public EllipsePropertyPage()
        {
            // Instantiates the XAML tree; any added setup should follow this call.
            InitializeComponent();
        }
    }
}
