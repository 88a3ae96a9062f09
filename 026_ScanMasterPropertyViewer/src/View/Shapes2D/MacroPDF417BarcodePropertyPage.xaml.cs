/*
 * Code-behind for a WPF user control that keeps no state; its constructor simply loads the element
 * tree declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class MacroPDF417BarcodePropertyPage : UserControl
    {
        public MacroPDF417BarcodePropertyPage()
        {
            // Loads the XAML content; code touching named elements must run after it.
            InitializeComponent();
        }
    }
}
