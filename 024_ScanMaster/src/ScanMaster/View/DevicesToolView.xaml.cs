namespace ScanMaster.View
{
    /// <summary>
    /// The devices tool window's view: the scanning service's device explorer.
    /// </summary>
    internal partial class DevicesToolView : System.Windows.Controls.UserControl
    {
        public DevicesToolView()
        {
            InitializeComponent();
        }
    }
}
