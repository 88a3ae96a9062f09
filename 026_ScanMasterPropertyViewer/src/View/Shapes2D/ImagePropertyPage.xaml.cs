/*
 * Code-behind for a WPF user control holding no logic; the constructor just loads the XAML-defined
 * element tree.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class ImagePropertyPage : UserControl
    {
        public ImagePropertyPage()
        {
            // Without this call the control would render empty, since its content lives in XAML.
            InitializeComponent();
        }
    }
}
