/*
 * Callbacks a multi-select shape tree needs from its host: the canvas's current layer, whether a
 * layer may be added, a canvas refresh, and before-and-after notices for shape and layer property
 * changes.
 */
using Ixtador.Framework.Shapes;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    public interface IMultiSelectShapeTreeSupportive
    {
        IxtadorLayer CanvasCurrentLayer { get; }
        bool CanAddLayer { get; }
        void UpdateCanvas();
        void OnEachShapePropertyChanging(IxtadorShape shapeBeforeChange);
        void OnEachShapePropertyChanged(IxtadorShape shapeAfterChange);
        void OnAllShapePropertyChanged();
        void OnShapeVisibilityChanged(ShapeItemViewModel shape2DVM);
        void LayerPropertyChanging(IxtadorLayer layerBeforeChange);
        void LayerPropertyChanged(IxtadorLayer layerAfterChange);
    }
}
