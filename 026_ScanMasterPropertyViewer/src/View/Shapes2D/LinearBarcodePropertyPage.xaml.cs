/*
 * Code-behind for a WPF user control; the constructor performs only the standard XAML load and
 * nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class LinearBarcodePropertyPage : UserControl
    {
        public LinearBarcodePropertyPage()
        {
            // Generated method that parses the compiled XAML and connects named elements.
            InitializeComponent();
        }
    }
}
