namespace ScanMaster.View
{
    /// <summary>
    /// The properties tool window's view.
    /// </summary>
    internal partial class ShapesPropertyView : System.Windows.Controls.UserControl
    {
        public ShapesPropertyView()
        {
            InitializeComponent();
        }
    }
}
