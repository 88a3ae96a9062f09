using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of SimplifyPolylinesDialogVM.
    /// </summary>
    internal partial class SimplifyPolylinesToleranceView : Window
    {
        public SimplifyPolylinesToleranceView()
        {
            InitializeComponent();
        }
    }
}
