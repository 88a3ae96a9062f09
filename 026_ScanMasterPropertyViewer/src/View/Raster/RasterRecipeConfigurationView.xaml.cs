/*
 * Hosts a user control defined wholly in XAML, loaded by InitializeComponent alone.
 */
using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.View.Raster
{
    public partial class RasterRecipeConfigurationView : UserControl
    {
        public RasterRecipeConfigurationView()
        {
            InitializeComponent();
        }
    }
}
