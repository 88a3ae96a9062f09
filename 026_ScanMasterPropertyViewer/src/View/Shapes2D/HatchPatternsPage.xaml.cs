/*
 * Code-behind for a WPF user control; its constructor loads the XAML markup and adds no further
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class HatchPatternsPage : UserControl
    {
        public HatchPatternsPage()
        {
            // Builds the content declared in XAML; code using named elements belongs after this.
            InitializeComponent();
        }
    }
}
