using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// The shape tree's view model: the scan image node, its layer nodes and their shape nodes,
    /// built from the canvas's document, and the selection the canvas host mirrors into it. The
    /// item the tree's selection behaviour must bring into view is raised as VisibleItemChanged.
    /// </summary>
    public class MultiSelectShapeTreeVM : IMultiSelectTreeFunction
    {
        private readonly IMultiSelectShapeTreeService treeService;
        private readonly IMultiSelectShapeTreeSupportive supportive;
        private readonly ICanvas canvas;

        public event EventHandler<VisibleItemChangeInfo> VisibleItemChanged;

        public MultiSelectShapeTreeVM(IMultiSelectShapeTreeService treeService, IMultiSelectShapeTreeSupportive supportive, ICanvas canvas)
        {
            this.treeService = treeService;
            this.supportive = supportive;
            this.canvas = canvas;
            ImageItem = NewItem(new TreeItemViewModel(), null);
            RootItems = new ObservableCollection<TreeItemViewModel> { ImageItem };
        }

        public ObservableCollection<TreeItemViewModel> RootItems { get; }

        /// <summary>
        /// The scan image node, parent of the layer nodes.
        /// </summary>
        public TreeItemViewModel ImageItem { get; }

        public bool SuppressBehavior { get; set; }

        public bool SuppressParentPropertyUpdate { get; set; }

        public IxtadorLayer ActiveLayer => canvas.CurrentLayer;

        /// <summary>
        /// Rebuilds the layer and shape nodes from the canvas's document.
        /// </summary>
        public void UpdateShapeTree()
        {
            ImageItem.DisplayName = treeService.RootName;
            ImageItem.Children.Clear();
            foreach (IxtadorLayer layer in canvas.Document.LayerList)
            {
                LayerItemViewModel layerItem = NewItem(new LayerItemViewModel { Layer = layer, DisplayName = layer.LayerName }, ImageItem);
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    string name = shape.GetName();
                    NewItem(new ShapeItemViewModel { Shape = shape, DisplayName = string.IsNullOrEmpty(name) ? shape.ShapeType.ToString() : name }, layerItem);
                }
            }
            SetShapePropertyChange(ShapeItems.Select(item => item.Shape));
        }

        public void OnAddShapes(IEnumerable<IxtadorShape> shapes)
        {
            UpdateShapeTree();
        }

        public void OnDeleteShapes(IEnumerable<IxtadorShape> shapes)
        {
            UpdateShapeTree();
        }

        /// <summary>
        /// The nodes of the given shapes show their shapes' hidden and markable state again.
        /// </summary>
        public void SetShapePropertyChange(IEnumerable<IxtadorShape> shapes)
        {
            HashSet<IxtadorShape> changed = new HashSet<IxtadorShape>(shapes);
            foreach (ShapeItemViewModel item in ShapeItems.Where(item => changed.Contains(item.Shape)))
            {
                item.OnPropertyChanged(() => item.IsHidden);
                item.OnPropertyChanged(() => item.IsMarkable);
                item.RefreshTreeItemVM();
            }
        }

        /// <summary>
        /// Adds a layer while the host allows it.
        /// </summary>
        public DelegateCommand AddLayerCommand => new DelegateCommand(AddLayer, () => supportive.CanAddLayer);

        /// <summary>
        /// Adds a layer after the others, named by the first free number (Layer1, Layer2..), as one
        /// undo step of the canvas, and makes it the active layer.
        /// </summary>
        public void AddLayer()
        {
            IList<IxtadorLayer> layers = canvas.Document.LayerList;
            int number = 1;
            while (layers.Any(layer => layer.LayerName == A.VPK.Entity_Layer + number.ToString(CultureInfo.CurrentCulture)))
            {
                number++;
            }
            IxtadorLayer newLayer = new IxtadorLayer { LayerName = A.VPK.Entity_Layer + number.ToString(CultureInfo.CurrentCulture) };
            UndoRedoStack stack = canvas.UndoRedoStack;
            ActionToken token = stack.IssueNewToken(canvas.CanvasId, A.VPK.UndoRedoToken_TreeExplorer_NewLayer);
            token.AddCommand(new LayerAddCmd(stack.RegisterTarget(canvas.Document), newLayer, layers.Count));
            layers.Add(newLayer);
            stack.ReturnToken(token);
            UpdateShapeTree();
            treeService.SelectLayer(newLayer, false);
        }

        public void SetSelectedShapes(IEnumerable<IxtadorShape> shapes)
        {
            HashSet<IxtadorShape> selected = new HashSet<IxtadorShape>(shapes);
            Select(item => item is ShapeItemViewModel shapeItem && selected.Contains(shapeItem.Shape));
        }

        public void SetSelectedLayer(IxtadorLayer layer)
        {
            Select(item => item is LayerItemViewModel layerItem && layerItem.Layer == layer);
        }

        public void SetShapeDocumentFullySelect()
        {
            Select(item => item is ShapeItemViewModel);
        }

        public void SelectScanImage()
        {
            Select(item => item == ImageItem);
        }

        public void ClearSelection()
        {
            Select(item => false);
        }

        public void SetActiveLayerWithUndoRedo(LayerItemViewModel layerVM)
        {
            treeService.SelectLayer(layerVM.Layer, false);
        }

        public IList<TreeItemViewModel> GetSelectedItems()
        {
            return AllItems.Where(item => item.IsSelected).ToList();
        }

        public void SelectLayer(LayerItemViewModel layer2DVM)
        {
            treeService.SelectLayer(layer2DVM.Layer, false);
        }

        private IEnumerable<TreeItemViewModel> AllItems
        {
            get
            {
                yield return ImageItem;
                foreach (TreeItemViewModel layerItem in ImageItem.Children)
                {
                    yield return layerItem;
                    foreach (TreeItemViewModel shapeItem in layerItem.Children)
                    {
                        yield return shapeItem;
                    }
                }
            }
        }

        private IEnumerable<ShapeItemViewModel> ShapeItems => AllItems.OfType<ShapeItemViewModel>();

        /// <summary>
        /// Marks the nodes the rule picks as selected and the others not, then asks the view to
        /// bring the first selected node into view.
        /// </summary>
        private void Select(Func<TreeItemViewModel, bool> isSelected)
        {
            TreeItemViewModel first = null;
            bool suppress = SuppressParentPropertyUpdate;
            SuppressParentPropertyUpdate = true;
            foreach (TreeItemViewModel item in AllItems)
            {
                item.IsSelected = isSelected(item);
                if (item.IsSelected && first == null)
                {
                    first = item;
                }
            }
            SuppressParentPropertyUpdate = suppress;
            if (first != null)
            {
                VisibleItemChanged?.Invoke(this, new VisibleItemChangeInfo { VisibleItem = first });
            }
        }

        private T NewItem<T>(T item, TreeItemViewModel parent) where T : TreeItemViewModel
        {
            item.Parent = parent;
            item.MultiSelectTreeFunction = this;
            item.Shape2DPropertyPageService = supportive;
            item.Children = new ObservableCollection<TreeItemViewModel>();
            parent?.Children.Add(item);
            return item;
        }
    }
}
