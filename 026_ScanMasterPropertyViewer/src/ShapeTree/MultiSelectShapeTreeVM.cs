using System;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// The shape tree's view model, as the tree's selection behaviour sees it: the item that must be
    /// brought into view. The tree over the design canvas that raises it waits for the canvas (020).
    /// </summary>
    public class MultiSelectShapeTreeVM
    {
        public event EventHandler<VisibleItemChangeInfo> VisibleItemChanged;
    }
}
