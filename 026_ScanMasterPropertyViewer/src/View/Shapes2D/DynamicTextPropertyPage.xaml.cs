/*
 * Code-behind for a WPF user control that holds no state and only triggers loading of its
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class DynamicTextPropertyPage : UserControl
    {
        public DynamicTextPropertyPage()
        {
            // Creates the markup's elements; until this call the control has no visual content.
            InitializeComponent();
        }
    }
}
