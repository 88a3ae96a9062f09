using Ixtador.Framework.Shapes;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// A shape node of the multi-select shape tree: the shape it stands for.
    /// </summary>
    public class ShapeItemViewModel : TreeItemViewModel
    {
        public IxtadorShape Shape { get; set; }

        public override TreeItemType ItemType => TreeItemType.ShapeNode;
    }
}
