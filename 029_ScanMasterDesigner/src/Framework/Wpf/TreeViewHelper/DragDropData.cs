namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    /// <summary>
    /// What a tree drop carries to the drop command: the dragged item, the item under the pointer,
    /// whether the drop is above it, and the kinds of both, which the command's CanExecute sets.
    /// </summary>
    public class DragDropData
    {
        public object DraggedItem { get; set; }

        public object DraggedOverItem { get; set; }

        public bool IsAbove { get; set; }

        public DragDropElementType DraggedElementType { get; set; }

        public DragDropElementType DroppedElementType { get; set; }
    }
}
