namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// A shape node of the multi-select shape tree.
    /// </summary>
    public class ShapeItemViewModel : TreeItemViewModel
    {
    }
}
