/*
 * Code-behind for a WPF user control whose visible content is defined entirely by the XAML it
 * loads.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class LogoPropertyPage : UserControl
    {
        public LogoPropertyPage()
        {
            // Builds the markup's element tree; named fields are assigned during this call.
            InitializeComponent();
        }
    }
}
