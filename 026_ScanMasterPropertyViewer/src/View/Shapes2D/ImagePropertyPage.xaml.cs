using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Shapes.Roots;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using PrimitiveShapeRoot = ScanMaster.Data.Shapes.Roots.PrimitiveShapeRoot;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class ImagePropertyPage : UserControl
    {
        /// <summary>
        /// InitializeComponent assigns errorBorderImageFile and errorBorderFileName; both are null
        /// until the XAML has been loaded by this call.
        /// </summary>
        public ImagePropertyPage()
        {
            InitializeComponent();
        }
    }
}
