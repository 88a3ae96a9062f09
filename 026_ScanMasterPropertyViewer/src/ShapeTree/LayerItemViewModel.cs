namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// A layer node of the multi-select shape tree.
    /// </summary>
    public class LayerItemViewModel : TreeItemViewModel
    {
    }
}
