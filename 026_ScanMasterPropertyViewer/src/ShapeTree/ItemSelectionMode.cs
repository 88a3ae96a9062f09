/*
 * Degree of selection: none, full or partial.
 */
namespace ScanMaster.PropertyViewer.ShapeTree
{
    public enum ItemSelectionMode
    {
        None,
        Full,
        Partially
    }
}
