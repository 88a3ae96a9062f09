using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of JoiningToleranceViewModel (its XAML was not shipped: the plain form).
    /// </summary>
    internal partial class JoiningToleranceView : Window
    {
        public JoiningToleranceView()
        {
            InitializeComponent();
        }
    }
}
