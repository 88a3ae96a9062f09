using System.Windows;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// The dialog that asks whether to tile again when tiling-defining parameters change (ReTilingConfirmationViewModel is its DataContext).
    /// </summary>
    public partial class ReTilingConfirmationDialog : Window
    {
        public ReTilingConfirmationDialog()
        {
            InitializeComponent();
        }
    }
}
