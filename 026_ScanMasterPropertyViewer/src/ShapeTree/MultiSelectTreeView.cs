using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// The tree control MultiSelectTreeViewer hosts; selection across items is kept by the items'
    /// view models (TreeItemViewModel).
    /// </summary>
    public class MultiSelectTreeView : TreeView
    {
    }
}
