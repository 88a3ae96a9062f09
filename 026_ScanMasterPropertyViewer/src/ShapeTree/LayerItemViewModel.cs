using System.Linq;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// A layer node of the multi-select shape tree: the layer it stands for. Its hidden and
    /// markable state and its name are the layer's, written through the tree's host as one change.
    /// </summary>
    public class LayerItemViewModel : TreeItemViewModel
    {
        public IxtadorLayer Layer { get; set; }

        public override TreeItemType ItemType => TreeItemType.LayerNode;

        /// <summary>
        /// Hiding or showing a layer hides or shows each of its shapes with it.
        /// </summary>
        public override bool IsHidden
        {
            get => (Layer.LayerFlag & IxtadorLayerFlags.Hidden) != 0;
            set => SetLayerFlag(IxtadorLayerFlags.Hidden, value, shapeItem => shapeItem.IsHidden = value);
        }

        /// <summary>
        /// Making a layer markable or not makes each of its shapes so with it.
        /// </summary>
        public override bool IsMarkable
        {
            get => (Layer.LayerFlag & IxtadorLayerFlags.NotMarkable) == 0;
            set => SetLayerFlag(IxtadorLayerFlags.NotMarkable, !value, shapeItem => shapeItem.IsMarkable = value);
        }

        /// <summary>
        /// Writes the layer's flag between the host's changing and changed notices, then its
        /// shapes' within the same change, which the host closes as one undo step.
        /// </summary>
        private void SetLayerFlag(IxtadorLayerFlags flag, bool on, System.Action<ShapeItemViewModel> setShape)
        {
            Shape2DPropertyPageService.LayerPropertyChanging(Layer);
            Layer.LayerFlag = Layer.LayerFlag.SetFlag(flag, on);
            Shape2DPropertyPageService.LayerPropertyChanged(Layer);
            OnPropertyChanged(() => IsHidden);
            OnPropertyChanged(() => IsMarkable);
            foreach (ShapeItemViewModel shapeItem in Children.OfType<ShapeItemViewModel>())
            {
                shapeItem.AddToExistingUndoRedoToken = true;
                setShape(shapeItem);
                shapeItem.AddToExistingUndoRedoToken = false;
            }
            Shape2DPropertyPageService.OnAllShapePropertyChanged();
            Shape2DPropertyPageService.UpdateCanvas();
        }

        /// <summary>
        /// Asks for the layer's new name; another layer's name is refused.
        /// </summary>
        public override void RenameSelectedItem()
        {
            string name = AskNewName(A.VPK.Entity_Layer, newName => Parent.Children.OfType<LayerItemViewModel>().Any(item => item != this && item.Layer.LayerName == newName)
                ? string.Format(System.Globalization.CultureInfo.CurrentCulture, A.VPK.ErroMsg_LayerNameAlreadyExist, newName)
                : null);
            if (name != null)
            {
                Rename(name);
            }
        }

        /// <summary>
        /// Gives the layer the name as one change of the host.
        /// </summary>
        public void Rename(string name)
        {
            Shape2DPropertyPageService.LayerPropertyChanging(Layer);
            Layer.LayerName = name;
            Shape2DPropertyPageService.LayerPropertyChanged(Layer);
            Shape2DPropertyPageService.OnAllShapePropertyChanged();
            DisplayName = name;
            OnPropertyChanged(() => DisplayName);
        }
    }
}
