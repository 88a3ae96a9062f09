/*
 * Selection calls on an image, layer and shape tree. They clear the selection, select the image, a
 * layer, or one or more shapes in a layer, deselect shapes, and refresh the canvas.
 */
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    public interface IMultiSelectShapeTreeService
    {
        string RootName { get; }
        void ClearSelection();
        void SelectImage();
        void SelectLayer(IxtadorLayer layer, bool multiSelectionEnabled);
        /// <summary>
        /// multiSelectionEnabled is passed with every layer and shape call rather than held as a
        /// property of the service.
        /// </summary>
        void SelectShape(IxtadorLayer layer, IxtadorShape shape, bool multiSelectionEnabled);
        void SelectShapes(IxtadorLayer layer, IList<IxtadorShape> shapeList, bool multiSelectionEnabled);
        void DeselectShape(IxtadorLayer layer, IxtadorShape shape, bool multiSelectionEnabled);
        void DeselectShapes(IxtadorLayer layer, IList<IxtadorShape> shapeList, bool multiSelectionEnabled);
        void UpdateCanvas();
    }
}
