/*
 * Sealed WPF user control code-behind whose only work is loading the element tree from its XAML
 * partial.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public sealed partial class EllipticalArcPropertyPage : UserControl
    {
        public EllipticalArcPropertyPage()
        {
            // Loads the markup; named element fields stay null before this returns.
            InitializeComponent();
        }
    }
}
