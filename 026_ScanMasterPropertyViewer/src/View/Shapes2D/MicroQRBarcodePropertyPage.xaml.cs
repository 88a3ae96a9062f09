/*
 * Code-behind for a WPF user control with only a constructor, which loads the content declared in
 * its XAML partial.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class MicroQRBarcodePropertyPage : UserControl
    {
        public MicroQRBarcodePropertyPage()
        {
            // Instantiates the XAML-declared elements and assigns their generated fields before
            // returning.
            InitializeComponent();
        }
    }
}
