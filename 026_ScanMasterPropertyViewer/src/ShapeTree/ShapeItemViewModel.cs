using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// A shape node of the multi-select shape tree: the shape it stands for. Its hidden and
    /// markable state and its name are the shape's, written through the tree's host.
    /// </summary>
    public class ShapeItemViewModel : TreeItemViewModel
    {
        public IxtadorShape Shape { get; set; }

        public override TreeItemType ItemType => TreeItemType.ShapeNode;

        public override bool IsHidden
        {
            get => (Shape.ShapeFlag & IxtadorShapeFlags.Hidden) != 0;
            set
            {
                SetShapeFlag(IxtadorShapeFlags.Hidden, value);
                Shape2DPropertyPageService.OnShapeVisibilityChanged(this);
                EndChange();
            }
        }

        public override bool IsMarkable
        {
            get => (Shape.ShapeFlag & IxtadorShapeFlags.NotMarkable) == 0;
            set
            {
                SetShapeFlag(IxtadorShapeFlags.NotMarkable, !value);
                EndChange();
            }
        }

        /// <summary>
        /// Writes the shape's flag between the host's changing and changed notices.
        /// </summary>
        private void SetShapeFlag(IxtadorShapeFlags flag, bool on)
        {
            Shape2DPropertyPageService.OnEachShapePropertyChanging(Shape);
            Shape.ShapeFlag = Shape.ShapeFlag.SetFlag(flag, on);
            Shape2DPropertyPageService.OnEachShapePropertyChanged(Shape);
            OnPropertyChanged(() => IsHidden);
            OnPropertyChanged(() => IsMarkable);
        }

        /// <summary>
        /// A change of its own is closed and drawn; one that joins its layer's is left to the layer.
        /// </summary>
        private void EndChange()
        {
            if (!AddToExistingUndoRedoToken)
            {
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
                Shape2DPropertyPageService.UpdateCanvas();
            }
        }

        public override void RenameSelectedItem()
        {
            string name = AskNewName(A.VPK.Entity_Shape, null);
            if (name != null)
            {
                Rename(name);
            }
        }

        /// <summary>
        /// Gives the shape the name as one change of the host.
        /// </summary>
        public void Rename(string name)
        {
            Shape2DPropertyPageService.OnEachShapePropertyChanging(Shape);
            Shape.SetName(name);
            Shape2DPropertyPageService.OnEachShapePropertyChanged(Shape);
            Shape2DPropertyPageService.OnAllShapePropertyChanged();
            DisplayName = name;
            OnPropertyChanged(() => DisplayName);
        }
    }
}
