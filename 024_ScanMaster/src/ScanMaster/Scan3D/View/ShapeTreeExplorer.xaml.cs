namespace ScanMaster.Scan3D.View
{
    /// <summary>
    /// The 3D shape tree tool window's view (its XAML was not shipped).
    /// </summary>
    internal partial class ShapeTreeExplorer : System.Windows.Controls.UserControl
    {
        public ShapeTreeExplorer()
        {
            InitializeComponent();
        }
    }
}
