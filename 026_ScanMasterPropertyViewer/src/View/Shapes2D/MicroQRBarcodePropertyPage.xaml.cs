using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Shapes.BarCodes;
using ScanMaster.Data.Shapes.BarCodes.TwoDimension;
using ScanMaster.Data.Shapes.Roots;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using PrimitiveShapeRoot = ScanMaster.Data.Shapes.Roots.PrimitiveShapeRoot;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class MicroQRBarcodePropertyPage : UserControl
    {
        /// <summary>
        /// InitializeComponent assigns textBoxWidthInMils plus the Border and ErrorBorder pairs for
        /// width and quality factor; all are null until it runs.
        /// </summary>
        public MicroQRBarcodePropertyPage()
        {
            InitializeComponent();
        }
    }
}
