/*
 * A tree node with a container name, selection and expansion state, and a parent of its own type.
 */
namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    public interface IShapeNode
    {
        string ContainerName { get; set; }
        bool IsSelected { get; set; }
        bool IsExpanded { get; set; }
        IShapeNode Parent { get; set; }
    }
}
