/*
 * Code-behind for a WPF user control that adds no logic of its own beyond loading its paired XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class DrillPatternsPage : UserControl
    {
        public DrillPatternsPage()
        {
            // Builds the XAML-declared element tree, so named elements exist afterwards.
            InitializeComponent();
        }
    }
}
