using Ixtador.Framework.Shapes;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// A layer node of the multi-select shape tree: the layer it stands for.
    /// </summary>
    public class LayerItemViewModel : TreeItemViewModel
    {
        public IxtadorLayer Layer { get; set; }

        public override TreeItemType ItemType => TreeItemType.LayerNode;
    }
}
