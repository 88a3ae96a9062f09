using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of SimplifyPolylinesDialogVM (its XAML was not shipped: the plain form).
    /// </summary>
    internal partial class SimplifyPolylinesToleranceView : Window
    {
        public SimplifyPolylinesToleranceView()
        {
            InitializeComponent();
        }
    }
}
