namespace ScanMaster.Scan3D.View
{
    /// <summary>
    /// The 3D shape tree tool window's view.
    /// </summary>
    internal partial class ShapeTreeExplorer : System.Windows.Controls.UserControl
    {
        public ShapeTreeExplorer()
        {
            InitializeComponent();
        }
    }
}
