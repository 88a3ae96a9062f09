/*
 * Code-behind for a WPF user control whose whole layout comes from XAML loaded in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class HatchPropertyPage : UserControl
    {
        public HatchPropertyPage()
        {
            // Loads the compiled markup and wires named elements to their generated fields.
            InitializeComponent();
        }
    }
}
