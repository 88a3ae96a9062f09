/*
 * Keeps a TreeView and two bindable node properties in step. When VisibleItem is set, the node's
 * ancestor chain is walked from the root down. At each level the container is generated if
 * virtualization has not created it yet, ancestors are expanded, and the node itself is selected
 * and brought into view. In the other direction, the TreeView's SelectedItemChanged event is
 * copied into SelectedItem unless SuppressBehavior is set. Container generation uses non-public
 * WPF members reached through reflection and cached in static fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    /// <summary>
    /// Ensures the parents of the visible node are expanded and keeps the selected node in sync with the tree.
    /// </summary>
    public class NodeTreeSelectionBehavior : BehaviorBase<TreeView>
    {
        /// <summary>
        /// Handles to non-public members of ItemsControl, Panel and VirtualizingPanel, looked up
        /// once and reused by GetItemsHost, EnsureGenerator and BringIndexIntoView.
        /// </summary>
        private static readonly PropertyInfo itemsHostPropertyInfo =
            typeof(ItemsControl).GetProperty("ItemsHost", BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly MethodInfo ensureGeneratorMethodInfo =
            typeof(Panel).GetMethod("EnsureGenerator", BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly MethodInfo bringIndexIntoViewMethodInfo =
            typeof(VirtualizingPanel).GetMethod("BringIndexIntoView", BindingFlags.NonPublic | BindingFlags.Instance);

        #region SuppressBehaviorProperty

        /// <summary>
        /// When true, TreeView selection changes are not copied into SelectedItem; defaults to
        /// false.
        /// </summary>
        public static readonly DependencyProperty SuppressBehaviorProperty =
            DependencyProperty.Register("SuppressBehavior", typeof(bool), typeof(NodeTreeSelectionBehavior),
                new UIPropertyMetadata(false));

        public bool SuppressBehavior
        {
            get => (bool)GetValue(SuppressBehaviorProperty);
            set => SetValue(SuppressBehaviorProperty, value);
        }

        #endregion

        #region SelectedItemProperty

        /// <summary>
        /// Binds two-way by default so a view model receives the node the user picked; it has no
        /// change callback, so setting it from code does not change the tree.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(IShapeNode), typeof(NodeTreeSelectionBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IShapeNode SelectedItem
        {
            get => (IShapeNode)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        #endregion

        #region VisibleItemProperty

        /// <summary>
        /// Binds two-way by default, and every new value is passed to OnVisibleNodeChanged, which
        /// reveals and selects that node.
        /// </summary>
        public static readonly DependencyProperty VisibleItemProperty =
            DependencyProperty.Register("VisibleItem", typeof(IShapeNode), typeof(NodeTreeSelectionBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnVisibleNodeChanged));

        public IShapeNode VisibleItem
        {
            get => (IShapeNode)GetValue(VisibleItemProperty);
            set => SetValue(VisibleItemProperty, value);
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it, and returns the
        /// first visual of type T below d, or null; d itself is never tested.
        /// </summary>
        private static T FindVisualChild<T>(Visual d) where T : Visual
        {
            for (int index = 0; index < VisualTreeHelper.GetChildrenCount(d); index++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(d, index);
                if (child != null)
                {
                    T match = child as T;
                    if (match != null)
                    {
                        return match;
                    }
                    T descendant = NodeTreeSelectionBehavior.FindVisualChild<T>(child);
                    if (descendant != null)
                    {
                        return descendant;
                    }
                }
            }
            return default(T);
        }

        private static void OnVisibleNodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or non-node value is ignored, so clearing VisibleItem leaves the tree as it
            // is.
            if (!(e.NewValue is IShapeNode shapeNode))
            {
                return;
            }
            TreeView associatedObject = ((NodeTreeSelectionBehavior)d).AssociatedObject;
            // Builds the path root-first by inserting each ancestor at the front: for node C with
            // parent B and grandparent A, the list becomes A, B, C.
            List<object> list = new List<object> { shapeNode };
            IShapeNode shapeNode2 = shapeNode.Parent;
            while (shapeNode2 != null)
            {
                list.Insert(0, shapeNode2);
                shapeNode2 = shapeNode2.Parent;
            }
            // The walk starts at the TreeView and moves down one TreeViewItem per path entry,
            // because each level's containers are generated by its own parent.
            ItemsControl itemsControl = associatedObject;
            foreach (object item in list)
            {
                TreeViewItem treeViewItem = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                // No container means the level is not yet realized, so the template is applied,
                // the items host is fetched and its generator is prepared before asking for a
                // container by index.
                if (treeViewItem == null)
                {
                    bool isSynchronized = itemsControl.ApplyTemplate();
                    ItemsPresenter itemsPresenter = (ItemsPresenter)itemsControl.Template.FindName("ItemsHost", itemsControl);
                    if (itemsPresenter != null)
                    {
                        bool isSynchronized2 = itemsPresenter.ApplyTemplate();
                    }
                    else
                    {
                        itemsControl.UpdateLayout();
                    }
                    Panel itemsHost = NodeTreeSelectionBehavior.GetItemsHost(itemsControl);
                    NodeTreeSelectionBehavior.EnsureGenerator(itemsHost);
                    int num = itemsControl.Items.IndexOf(item);
                    // The item is not among this level's items, so no container can ever be made
                    // for it.
                    if (num < 0)
                    {
                        throw new InvalidOperationException("Unable to generate visual tree for item " + item?.ToString() + ".");
                    }
                    // Only a virtualizing panel is asked to realize the index, so that
                    // ContainerFromIndex below can return a container.
                    if (itemsHost is VirtualizingPanel virtualizingPanel)
                    {
                        NodeTreeSelectionBehavior.BringIndexIntoView(virtualizingPanel, num);
                    }
                    // Queues a new measure and arrange of the host at Loaded priority, so layout
                    // is redone after this handler returns instead of during the walk.
                    DispatcherOperation dispatcherOperation = Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        itemsHost.InvalidateArrange();
                        itemsHost.InvalidateMeasure();
                    }), DispatcherPriority.Loaded);
                    treeViewItem = itemsControl.ItemContainerGenerator.ContainerFromIndex(num) as TreeViewItem;
                }
                if (treeViewItem == null)
                {
                    throw new InvalidOperationException("Unable to generate visual tree for item " + item?.ToString() + ".");
                }
                // The target is selected, not expanded; that raises the TreeView's
                // SelectedItemChanged, so SelectedItem follows unless suppressed, and the walk
                // stops here.
                if (item == shapeNode)
                {
                    treeViewItem.IsSelected = true;
                    treeViewItem.BringIntoView();
                    break;
                }
                // Expanding an ancestor lets its children get containers, and the next path entry
                // is looked up inside this item.
                treeViewItem.IsExpanded = true;
                itemsControl = treeViewItem;
            }
        }

        #endregion

        #region Overrides

        protected override void Initialize()
        {
            base.AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void Uninitialize()
        {
            base.AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
        }

        #endregion

        #region Private Members

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Only a real change is copied; a selected item that is not an IShapeNode sets
            // SelectedItem to null.
            if (!SuppressBehavior && e.OldValue != e.NewValue)
            {
                SelectedItem = e.NewValue as IShapeNode;
            }
        }

        private static Panel GetItemsHost(ItemsControl itemsControl)
        {
            return NodeTreeSelectionBehavior.itemsHostPropertyInfo.GetValue(itemsControl, null) as Panel;
        }

        private static void EnsureGenerator(Panel panel)
        {
            object result = NodeTreeSelectionBehavior.ensureGeneratorMethodInfo.Invoke(panel, null);
        }

        private static void BringIndexIntoView(VirtualizingPanel panel, int index)
        {
            object result = NodeTreeSelectionBehavior.bringIndexIntoViewMethodInfo.Invoke(panel, new object[] { index });
        }

        #endregion
    }
}
