/*
 * Kind of element being dragged: shape, layer, or Invalid.
 */
namespace ScanMaster.PropertyViewer.ShapeTree
{
    public enum MultiDragDropElementType
    {
        Invalid,
        Shape,
        Layer
    }
}
