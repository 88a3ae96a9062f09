/*
 * Tree operations: clear the selection, read the active layer or set it with undo and redo, list
 * the selected items, select a layer, and two suppression flags.
 */
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    public interface IMultiSelectTreeFunction
    {
        void ClearSelection();
        IxtadorLayer ActiveLayer { get; }
        void SetActiveLayerWithUndoRedo(LayerItemViewModel layerVM);
        IList<TreeItemViewModel> GetSelectedItems();
        bool SuppressBehavior { get; set; }
        bool SuppressParentPropertyUpdate { get; set; }
        void SelectLayer(LayerItemViewModel layer2DVM);
    }
}
