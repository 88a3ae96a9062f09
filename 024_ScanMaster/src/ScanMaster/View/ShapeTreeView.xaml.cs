namespace ScanMaster.View
{
    /// <summary>
    /// The shape tree tool window's view (A.ShapeTreeViewToolWindowVM names it as its data template).
    /// </summary>
    internal partial class ShapeTreeView : System.Windows.Controls.UserControl
    {
        public ShapeTreeView()
        {
            InitializeComponent();
        }
    }
}
