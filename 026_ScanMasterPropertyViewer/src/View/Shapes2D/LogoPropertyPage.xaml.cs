using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Shapes.Roots;
using ScanMaster.Data.Shapes.ShapeProperty;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using PrimitiveShapeRoot = ScanMaster.Data.Shapes.Roots.PrimitiveShapeRoot;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class LogoPropertyPage : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the unnamed StackPanel from XAML; the page exposes no
        /// generated control fields for code to use afterwards.
        /// </summary>
        public LogoPropertyPage()
        {
            InitializeComponent();
        }
    }
}
