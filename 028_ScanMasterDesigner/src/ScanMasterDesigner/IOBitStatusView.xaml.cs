using System.Windows;

namespace ScanMasterDesigner
{
    /// <summary>
    /// The IO status window; its DataContext is the IO status view model (IOBitStatusViewModel), set by it.
    /// </summary>
    public partial class IOBitStatusView : Window
    {
        public IOBitStatusView()
        {
            InitializeComponent();
        }
    }
}
