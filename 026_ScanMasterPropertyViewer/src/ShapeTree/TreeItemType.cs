namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// The three node levels of the tree (image, layer and shape), and the plain item a node is
    /// before it says which level it is.
    /// </summary>
    public enum TreeItemType
    {
        ImageNode,
        LayerNode,
        ShapeNode,
        Item
    }
}
