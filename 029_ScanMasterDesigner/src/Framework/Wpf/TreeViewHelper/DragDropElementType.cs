/*
 * Element kinds for drag and drop; Invalid is 0, so it is the default.
 */
namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    public enum DragDropElementType
    {
        Invalid,
        Shape,
        Layer,
    }
}
