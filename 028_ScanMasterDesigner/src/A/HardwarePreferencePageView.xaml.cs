using System.Windows.Controls;

namespace A
{
    /// <summary>
    /// The hardware preference page's view; its DataContext is HardwarePreferencesViewModel.
    /// </summary>
    internal partial class HardwarePreferencePageView : UserControl
    {
        public HardwarePreferencePageView()
        {
            this.InitializeComponent();
        }
    }
}
