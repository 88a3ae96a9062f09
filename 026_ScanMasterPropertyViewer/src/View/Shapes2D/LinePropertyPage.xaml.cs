/*
 * Sealed code-behind for a WPF user control, closed to subclassing, that only loads its XAML
 * markup on construction.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public sealed partial class LinePropertyPage : UserControl
    {
        public LinePropertyPage()
        {
            // Creates the XAML elements; later setup must run after this line.
            InitializeComponent();
        }
    }
}
