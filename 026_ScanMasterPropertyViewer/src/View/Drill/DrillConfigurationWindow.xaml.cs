using System.Windows;

namespace ScanMaster.PropertyViewer.View.Drill
{
    public partial class DrillConfigurationWindow : Window
    {
        /// <summary>
        /// Loads the drill window layout; the DataContext comes from the caller.
        /// </summary>
        public DrillConfigurationWindow()
        {
            InitializeComponent();
        }
    }
}
