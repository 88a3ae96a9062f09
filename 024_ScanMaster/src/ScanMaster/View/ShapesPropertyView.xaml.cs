namespace ScanMaster.View
{
    /// <summary>
    /// The properties tool window's view (its XAML was not shipped).
    /// </summary>
    internal partial class ShapesPropertyView : System.Windows.Controls.UserControl
    {
        public ShapesPropertyView()
        {
            InitializeComponent();
        }
    }
}
