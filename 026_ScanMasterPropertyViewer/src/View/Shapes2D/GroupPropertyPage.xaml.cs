/*
 * Code-behind for a WPF user control with no members besides a constructor that loads its XAML
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class GroupPropertyPage : UserControl
    {
        public GroupPropertyPage()
        {
            // Runs the XAML-generated method that builds and connects the declared elements.
            InitializeComponent();
        }
    }
}
