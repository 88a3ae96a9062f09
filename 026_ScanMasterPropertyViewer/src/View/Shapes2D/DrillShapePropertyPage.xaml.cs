/*
 * Code-behind for a WPF user control whose constructor only loads the element tree declared in its
 * XAML partial.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class DrillShapePropertyPage : UserControl
    {
        public DrillShapePropertyPage()
        {
            // Generated loader for the XAML; anything touching named elements must come after it.
            InitializeComponent();
        }
    }
}
