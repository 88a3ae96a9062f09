/*
 * Builds a user control whose whole layout and behavior come from its XAML.
 */
using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.View.Drill
{
    public partial class DrillRecipeConfigurationView : UserControl
    {
        public DrillRecipeConfigurationView()
        {
            InitializeComponent();
        }
    }
}
