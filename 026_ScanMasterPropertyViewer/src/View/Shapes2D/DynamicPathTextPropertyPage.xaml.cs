/*
 * Code-behind for a WPF user control; everything it displays is declared in the matching XAML,
 * loaded by the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class DynamicPathTextPropertyPage : UserControl
    {
        public DynamicPathTextPropertyPage()
        {
            // Loads the compiled XAML and assigns the generated fields for named elements.
            InitializeComponent();
        }
    }
}
