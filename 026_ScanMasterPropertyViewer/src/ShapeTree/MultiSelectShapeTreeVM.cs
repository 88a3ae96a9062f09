using System;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// The shape tree's view model, as the tree's selection behaviour sees it: the item that must be
    /// brought into view. The tree over the design canvas that raises it waits for the canvas (020).
    /// </summary>
    public class MultiSelectShapeTreeVM
    {
        private readonly IMultiSelectShapeTreeService shapeTreeService;
        private readonly IMultiSelectShapeTreeSupportive shapeTreeSupportive;
        private readonly Ixtador.Forms.Cad.ICanvas canvas;

        /// <summary>
        /// The tree over an image's canvas: the service selects on the canvas what is chosen in the
        /// tree, the supportive side records the edits made in it.
        /// </summary>
        public MultiSelectShapeTreeVM(IMultiSelectShapeTreeService shapeTreeService, IMultiSelectShapeTreeSupportive shapeTreeSupportive, Ixtador.Forms.Cad.ICanvas canvas)
        {
            this.shapeTreeService = shapeTreeService;
            this.shapeTreeSupportive = shapeTreeSupportive;
            this.canvas = canvas;
        }

        public event EventHandler<VisibleItemChangeInfo> VisibleItemChanged;
    }
}
