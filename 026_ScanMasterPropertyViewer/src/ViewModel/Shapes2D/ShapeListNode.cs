/*
 * A tree node that groups a collection of 2D shape view models under a container name, keeping all
 * its state in the base class property store. It implements the tree helper's node interface so it
 * can take part in tree selection, expansion and parent lookup. The empty constructor sets
 * nothing, so callers assign ShapeList, ContainerName and Parent after construction.
 */
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Wpf;
using TreeViewHelper = ScanMasterDesigner.Framework.Wpf.TreeViewHelper;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    public class ShapeListNode : PropertyStoreViewModelBase, ScanMasterDesigner.Framework.Wpf.TreeViewHelper.IShapeNode
    {
        #region Constructor
        public ShapeListNode()
        {
        }
        #endregion

        #region Properties
        public ObservableCollection<Shape2DViewModel> ShapeList
        {
            get { return GetFromStore<ObservableCollection<Shape2DViewModel>>(() => ShapeList); }
            set { SetToStore<ObservableCollection<Shape2DViewModel>>(() => ShapeList,value); }
        }
        public string ContainerName
        {
            get { return GetFromStore<string>(() => ContainerName); }
            set { SetToStore<string>(() => ContainerName, value); }
        }
        public bool IsSelected
        {
            get { return GetFromStore<bool>(() => IsSelected); }
            set { SetToStore<bool>(() => IsSelected, value); }
        }
        public bool IsExpanded
        {
            get { return GetFromStore<bool>(() => IsExpanded); }
            set { SetToStore<bool>(() => IsExpanded, value); }
        }
        /// <summary>
        /// Typed as the node interface rather than a concrete class, so any node kind can be the
        /// parent.
        /// </summary>
        public TreeViewHelper.IShapeNode Parent
        {
            get { return GetFromStore<TreeViewHelper.IShapeNode>(() => Parent); }
            set { SetToStore<TreeViewHelper.IShapeNode>(() => Parent, value); }
        }
        #endregion
    }
}
