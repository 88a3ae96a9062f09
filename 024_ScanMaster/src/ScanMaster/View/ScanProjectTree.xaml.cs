namespace ScanMaster.View
{
    /// <summary>
    /// The project's tree: the project with its images, the variables, and the folders of its
    /// scripts, 3D models, automation objects, marking processes and hardware profiles; the tree
    /// hands each click to the project's tree view model, which selects the node's editor; its
    /// menu offers that view model's commands (new and imported elements, move, delete) and a
    /// script's own rename and delete.
    /// </summary>
    public partial class ScanProjectTree : System.Windows.Controls.UserControl
    {
        public ScanProjectTree()
        {
            InitializeComponent();
        }
    }
}
