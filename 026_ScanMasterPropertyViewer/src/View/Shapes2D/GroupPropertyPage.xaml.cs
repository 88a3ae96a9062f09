using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Shapes.ShapeProperty;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using PrimitiveShapeRoot = ScanMaster.Data.Shapes.Roots.PrimitiveShapeRoot;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class GroupPropertyPage : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the unnamed StackPanel from XAML; nothing here is reachable
        /// through a generated field after the call.
        /// </summary>
        public GroupPropertyPage()
        {
            InitializeComponent();
        }
    }
}
