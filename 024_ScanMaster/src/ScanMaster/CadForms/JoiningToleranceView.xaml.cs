using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of JoiningToleranceViewModel.
    /// </summary>
    internal partial class JoiningToleranceView : Window
    {
        public JoiningToleranceView()
        {
            InitializeComponent();
        }
    }
}
