using System;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.TreeViewHelper;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// A shape as the 2D tree and the property pages show it: the shape, its display name, icon and
    /// kind, and its place in the tree.
    /// </summary>
    public abstract class Shape2DViewModel : PropertyStoreViewModelBase, IShapeNode
    {
        public abstract string ShapeTypeName { get; }

        public abstract Uri ImageUri { get; }

        internal abstract ShapeViewModelType ShapeVMType { get; }

        public IxtadorShape Shape
        {
            get { return GetFromStore(() => Shape); }
            set { SetToStore(() => Shape, value); }
        }

        public string ContainerName
        {
            get { return GetFromStore(() => ContainerName); }
            set { SetToStore(() => ContainerName, value); }
        }

        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }

        public bool IsExpanded
        {
            get { return GetFromStore(() => IsExpanded); }
            set { SetToStore(() => IsExpanded, value); }
        }

        public IShapeNode Parent
        {
            get { return GetFromStore(() => Parent); }
            set { SetToStore(() => Parent, value); }
        }
    }
}
