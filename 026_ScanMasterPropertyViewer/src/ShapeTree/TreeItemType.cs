namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// The three node levels of the tree: image, layer and shape.
    /// </summary>
    public enum TreeItemType
    {
        ImageNode,
        LayerNode,
        ShapeNode
    }
}
