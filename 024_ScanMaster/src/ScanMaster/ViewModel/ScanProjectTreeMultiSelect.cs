/*
 * Turns left-button clicks on a WPF tree view into selection requests with plain, Control, Shift
 * and Control+Shift behaviour, and leaves the actual selecting to a caller-supplied handler. A
 * press records the tree item under the pointer. A release over that same item builds a
 * ProjectTreeItemSelectionInfo from the current modifier keys and passes it to
 * ItemSelectionHandler. Range selection runs from an anchor item to the clicked item over the
 * realized containers, flattened in tree order. The anchor moves on single clicks, and after
 * Control+Shift ranges it follows the IsItemSelected attached property; setting
 * InitialSelectedItem makes the next anchor read look up the container bound to that data item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using ScanMaster.PropertyViewer.ShapeTree;

namespace ScanMaster.ViewModel
{
    public class MultiSelectScanProjectTreeView : TreeView
    {
        #region Private Variables
        /// <summary>
        /// Anchor that Shift and Control+Shift clicks extend from. It is read through
        /// GetTreeViewItemFromDataItem so that a pending InitialSelectedItem is resolved first, and
        /// it is null until a first click or a matching lookup.
        /// </summary>
        private TreeViewItem treeViewItemSelectionStartItem;
        /// <summary>
        /// Set when InitialSelectedItem changes and cleared on the next anchor read or write.
        /// Because it is static, a change on any instance marks it for every instance.
        /// </summary>
        private static bool treeViewItemSelectionStartItemSet = false;

        /// <summary>
        /// Tree item under the pointer at the last left press; a release triggers selection only
        /// when it lands on this same item. Because it is static, all instances share it.
        /// </summary>
        private static TreeViewItem lastSelectedTreeViewItemByMouseButton;
        #endregion Private Variables

        #region Dependency Properties
        /// <summary>
        /// The ItemSelectedHandler dependency property that is invoked when user selects a tree item item
        /// </summary>
        public static readonly DependencyProperty ItemSelectionHandlerProperty = DependencyProperty.Register("ItemSelectionHandler",
                typeof(Action<ProjectTreeItemSelectionInfo>), typeof(MultiSelectScanProjectTreeView),
                                                  new UIPropertyMetadata(null, OnValidationHandlerChanged));

        /// <summary>
        /// The IsItemSelected dependency property. This is attached property to update the style when required
        /// </summary>
        public static readonly DependencyProperty IsItemSelectedProperty =
                                    DependencyProperty.RegisterAttached("IsItemSelected", typeof(bool), typeof(MultiSelectScanProjectTreeView), new PropertyMetadata(false, OnIsItemSelectedPropertyChanged));

        /// <summary>
        /// The InitialSelectedItem dependency property.
        /// </summary>
        public static readonly DependencyProperty InitialSelectedItemProperty = DependencyProperty.Register("InitialSelectedItem",
                typeof(object), typeof(MultiSelectScanProjectTreeView),
                                                   new UIPropertyMetadata(null, OnInitialSelectedItemPropertyChanged));
        #endregion Dependency Properties

        /// <summary>
        /// Tunneling preview events reach the tree before elements inside item templates can handle
        /// the click, so selection is driven by the press/release pair.
        /// </summary>
        public MultiSelectScanProjectTreeView()
        {
            this.PreviewMouseLeftButtonDown += OnTreeViewItemPreviewMouseDown;
            this.PreviewMouseLeftButtonUp += OnTreeViewItemPreviewMouseUp;
        }

        /// <summary>
        /// Gets or sets the Item Selection Handler
        /// </summary>
        public Action<ProjectTreeItemSelectionInfo> ItemSelectionHandler
        {
            get
            {
                return (Action<ProjectTreeItemSelectionInfo>)GetValue(MultiSelectScanProjectTreeView.ItemSelectionHandlerProperty);
            }

            set
            {
                SetValue(MultiSelectScanProjectTreeView.ItemSelectionHandlerProperty, value);
            }
        }

        private static void OnValidationHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        #region IsItemSelected Property Members

        /// <summary>
        /// Unlike the setter, this has no null check, so element must not be null. UpdateSelection
        /// reads the value after the handler has run.
        /// </summary>
        public static bool GetIsItemSelected(TreeViewItem element)
        {
            return (bool)element.GetValue(IsItemSelectedProperty);
        }

        public static void SetIsItemSelected(TreeViewItem element, bool value)
        {
            if (element == null)
                return;

            element.SetValue(IsItemSelectedProperty, value);
        }

        private static void OnIsItemSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion IsItemSelected Property Members

        #region InitialSelectedItem Property Members

        /// <summary>
        /// Returns the anchor, first resolving a pending InitialSelectedItem. When the flag is set
        /// and InitialSelectedItem is non-null, the realized containers are searched for one whose
        /// DataContext is that same object, and the first match becomes the anchor. The flag is
        /// cleared whether or not a match is found, so with no match the previous anchor stays.
        /// </summary>
        private TreeViewItem GetTreeViewItemFromDataItem(TreeView parentTreeView)
        {
            if (treeViewItemSelectionStartItemSet)
            {
                if (this.InitialSelectedItem != null)
                {
                    List<TreeViewItem> itemList = new List<TreeViewItem>();
                    GetTreeItemChildren(parentTreeView, null, itemList);
                    foreach (var item in itemList)
                    {
                        // == on object compares references, so an equal but distinct data object
                        // does not match.
                        if (item.DataContext == this.InitialSelectedItem)
                        {
                            treeViewItemSelectionStartItem = item;
                            break;
                        }
                    }
                }

                treeViewItemSelectionStartItemSet = false;
            }

            return treeViewItemSelectionStartItem;
        }

        /// <summary>
        /// Stores the anchor and clears the flag, so the next read returns this anchor as stored.
        /// </summary>
        private void SetTreeViewItemFromDataItem(TreeView parentTreeView, TreeViewItem treeviewItem)
        {
            treeViewItemSelectionStartItemSet = false;
            treeViewItemSelectionStartItem = treeviewItem;
        }

        /// <summary>
        /// Data item to use as the range anchor. Changing it only raises the flag, and the
        /// container is found lazily on the next anchor read. WPF calls the change callback only
        /// when the value actually changes, so setting the same object again does not trigger a new
        /// lookup.
        /// </summary>
        public object InitialSelectedItem
        {
            get
            {
                return GetValue(InitialSelectedItemProperty);
            }

            set
            {
                SetValue(InitialSelectedItemProperty, value);
            }
        }

        private static void OnInitialSelectedItemPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            treeViewItemSelectionStartItemSet = true;
        }

        #endregion InitialSelectedItem Property Members

        #region event handlers
        private void OnTreeViewItemGotFocus(object sender, RoutedEventArgs e)
        {
            // Cleared first, so a press on the tree background or one made without the left button
            // leaves no item to match on release.
            lastSelectedTreeViewItemByMouseButton = null;
            if (e.OriginalSource is TreeView)
                return;

            var item = FindParentTreeViewItem(e.OriginalSource as DependencyObject);
            if (Mouse.LeftButton == MouseButtonState.Pressed)
                lastSelectedTreeViewItemByMouseButton = item;
        }


        /// <summary>
        /// Builds the info for a click from the modifier keys and passes it to
        /// ItemSelectionHandler; it does nothing if the item, the tree or the handler is null.
        /// Example: with anchor A, a Shift click on D sends Continuous info with start A, end D and
        /// the items from A to D. A Shift click on A itself, or one made with no anchor, sends
        /// Single info and makes A the anchor.
        /// </summary>
        private void InvokeMultiSelect(TreeViewItem treeViewItem, TreeView parentTreeView)
        {
            if (treeViewItem != null)
            {
                if (parentTreeView != null)
                {
                    if (ItemSelectionHandler != null)
                    {
                        var treeItemSelectionInfo = new ProjectTreeItemSelectionInfo();
                        bool performSingleItemSelection = true;
                        // This is a mask test: Control and Shift must both be down, and extra keys
                        // such as Alt are allowed. The later branches need an exact match, so
                        // Control+Alt or Shift+Alt falls through to the plain single-selection
                        // branch.
                        if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                        {
                            performSingleItemSelection = InitializeRangeSelectionInfo(parentTreeView, treeViewItem, treeItemSelectionInfo, true);
                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            // The add info built here is overwritten by
                            // InitializeSingleSelectionInfo below. The handler therefore gets
                            // Single info that starts at the clicked item, and the anchor moves to
                            // that item.
                            performSingleItemSelection = false;
                            InitializeAddSelectionInfo(parentTreeView, treeViewItem, treeItemSelectionInfo);
                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Shift)
                        {
                            performSingleItemSelection = InitializeRangeSelectionInfo(parentTreeView, treeViewItem, treeItemSelectionInfo);
                        }
                        else
                        {
                            performSingleItemSelection = false;
                            InitializeSingleSelectionInfo(parentTreeView, treeViewItem, treeItemSelectionInfo);
                        }

                        // True here means a range was built. False means the info must be Single,
                        // which includes the case where a range attempt found no anchor or found
                        // that the anchor was the clicked item.
                        if (performSingleItemSelection)
                        {
                            ItemSelectionHandler(treeItemSelectionInfo);
                            // Runs after the handler, so the anchor update sees the IsItemSelected
                            // state the handler set.
                            UpdateSelection(parentTreeView, treeViewItem, treeItemSelectionInfo);
                        }
                        else
                        {
                            InitializeSingleSelectionInfo(parentTreeView, treeViewItem, treeItemSelectionInfo);
                            ItemSelectionHandler(treeItemSelectionInfo);
                        }
                    }
                }
            }
        }
        #endregion event handlers

        #region Selection

        /// <summary>
        /// Updates the selection information
        /// </summary>
        /// <param name="parentTreeView">Parent tree view.</param>
        /// <param name="treeViewItem">The newly selected Tree view item</param>
        /// <param name="treeItemSelectionInfo">Tree item selection information.</param>
        private void UpdateSelection(TreeView parentTreeView, TreeViewItem treeViewItem, ProjectTreeItemSelectionInfo treeItemSelectionInfo)
        {
            var mode = treeItemSelectionInfo.SelectionMode;
            switch (mode)
            {
                case TreeItemSelectionMode.Single:
                    SetTreeViewItemFromDataItem(parentTreeView, treeViewItem);
                    break;
                case TreeItemSelectionMode.ContinuousPlusRandom:
                    // After a Control+Shift range, or when there is no anchor, the anchor moves to
                    // the clicked item only if the handler left that item marked through
                    // IsItemSelected.
                    if (this.GetTreeViewItemFromDataItem(parentTreeView) == null ||
                       Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        if (GetIsItemSelected(treeViewItem))
                            SetTreeViewItemFromDataItem(parentTreeView, treeViewItem);
                    }
                    break;
                // A plain Shift range keeps the anchor, so Shift clicks on D and then on F both
                // extend from the same start A.
                case TreeItemSelectionMode.Continuous:
                    break;
            }
        }

        /// <summary>
        /// Initializes additional options of the seleect information to dispaly corresponding visuals.
        /// </summary>
        /// <param name="parentTreeView">Parent tree view.</param>
        /// <param name="currentTreeItem">Current tree item.</param>
        /// <param name="treeItemSelectionInfo">Tree item selection information.</param>
        private static void InitializeAddSelectionInfo(TreeView parentTreeView, TreeViewItem currentTreeItem, ProjectTreeItemSelectionInfo treeItemSelectionInfo)
        {
            // Sets no anchor; InvokeMultiSelect replaces this result with
            // InitializeSingleSelectionInfo.
            treeItemSelectionInfo.SelectionMode = TreeItemSelectionMode.Single;
            treeItemSelectionInfo.SelectionStartItem = currentTreeItem;
        }

        /// <summary>
        /// Updates the tree item selection information to manage the range selection data.
        /// </summary>
        /// <param name="parentTreeView">Parent tree view.</param>
        /// <param name="currentTreeItem">Current tree item.</param>
        /// <param name="treeItemSelectionInfo">Tree item selection information.</param>
        /// <param name="enableAddSelect">if set to <c>true</c> [enable add select].</param>
        /// <returns></returns>
        private bool InitializeRangeSelectionInfo(TreeView parentTreeView, TreeViewItem currentTreeItem, ProjectTreeItemSelectionInfo treeItemSelectionInfo, bool enableAddSelect = false)
        {
            // Returns true only when an anchor exists and differs from currentTreeItem; the info
            // then carries the anchor as start, the clicked item as end, and the items between. If
            // the anchor is the clicked item, the info becomes Single; with no anchor, the info is
            // left untouched. In both of these cases it returns false.
            bool performSingleItemSelection = false;

            var treeViewSelectionStartItem = this.GetTreeViewItemFromDataItem(parentTreeView);
            if (treeViewSelectionStartItem != null)
            {
                if (treeViewSelectionStartItem == currentTreeItem)
                {
                    performSingleItemSelection = false;
                    this.InitializeSingleSelectionInfo(parentTreeView, currentTreeItem, treeItemSelectionInfo);
                }
                else
                {
                    performSingleItemSelection = true;
                    treeItemSelectionInfo.SelectionMode = TreeItemSelectionMode.Continuous;
                    if (enableAddSelect)
                    {
                        treeItemSelectionInfo.SelectionMode = TreeItemSelectionMode.ContinuousPlusRandom;
                    }
                    treeItemSelectionInfo.SelectionStartItem = treeViewSelectionStartItem;
                    treeItemSelectionInfo.SelectionEndItem = currentTreeItem;
                    var selectedItemList = GetTreeViewItemCollection(parentTreeView, currentTreeItem, enableAddSelect);
                    treeItemSelectionInfo.SelectedItemList = selectedItemList;
                }
            }

            return performSingleItemSelection;
        }

        /// <summary>
        /// Gets the tree view item collection.
        /// </summary>
        /// <param name="parentTreeView">Parent tree view.</param>
        /// <param name="currentTreeItem">The last selected Tree item.</param>
        /// <returns></returns>
        private List<TreeViewItem> GetTreeViewItemCollection(TreeView parentTreeView, TreeViewItem currentTreeItem, bool enableAddSelect = false)
        {
            // Lists the realized items from the anchor to currentTreeItem inclusive, in tree
            // order, whichever of the two comes first. Example: with flattened order A, B, C, D,
            // E, anchor D and a click on B, B starts collecting, C is added, D stops it and is
            // added, and E is skipped, giving B, C, D. If an endpoint has no realized container,
            // collecting runs from the other endpoint to the end of the list.
            var treeViewSelectionStartItem = this.GetTreeViewItemFromDataItem(parentTreeView);

            var selectedItemList = new List<TreeViewItem>();
            if (treeViewSelectionStartItem != null)
            {
                var treeViewItemCollection = new List<TreeViewItem>();
                // Depth-first, with each parent before its children.
                GetTreeItemChildren(parentTreeView, null, treeViewItemCollection);

                bool treeItemSelectionStarted = false;

                foreach (var treeItem in treeViewItemCollection)
                {
                    if (treeItem == currentTreeItem || treeItem == treeViewSelectionStartItem)
                    {
                        // Switches on at the first endpoint met and off at the second; both
                        // endpoints are added.
                        treeItemSelectionStarted = !treeItemSelectionStarted ? true : false;
                        selectedItemList.Add(treeItem);
                    }
                    else
                    {
                        if (treeItemSelectionStarted)
                        {
                            selectedItemList.Add(treeItem);
                        }
                    }
                }
            }

            return selectedItemList;
        }

        /// <summary>
        /// Gets the tree view item children incorporated  the nested children.
        /// </summary>
        /// <param name="parentTreeView">The parent tree view.</param>
        /// <param name="parentTreeViewItem">The parent tree view item.</param>
        /// <param name="collectionList">The collection list.</param>
        private static void GetTreeItemChildren(TreeView parentTreeView, TreeViewItem parentTreeViewItem, ICollection<TreeViewItem> collectionList)
        {
            // Appends every realized TreeViewItem below the given root, depth-first. When
            // parentTreeView is null, parentTreeViewItem must be non-null.
            if (parentTreeView != null)
            {
                for (int itemIndex = 0; itemIndex < parentTreeView.Items.Count; itemIndex++)
                {
                    // ContainerFromIndex returns null for items whose containers have not been
                    // generated, for example children of a node that was never expanded; those
                    // items and their subtrees are skipped.
                    var item = parentTreeView.ItemContainerGenerator.ContainerFromIndex(itemIndex) as TreeViewItem;
                    if (item != null)
                    {
                        collectionList.Add(item);
                        GetTreeItemChildren(null, item, collectionList);
                    }
                }
            }
            else
            {
                for (int itemIndex = 0; itemIndex < parentTreeViewItem.Items.Count; itemIndex++)
                {
                    var item = parentTreeViewItem.ItemContainerGenerator.ContainerFromIndex(itemIndex) as TreeViewItem;
                    if (item != null)
                    {
                        collectionList.Add(item);
                        GetTreeItemChildren(null, item, collectionList);
                    }
                }

            }
        }

        /// <summary>
        /// Updates the tree item selection information to manage only the single selection data.
        /// </summary>
        /// <param name="parentTreeView">Parent tree view.</param>
        /// <param name="currentTreeItem">Current tree item.</param>
        /// <param name="treeItemSelectionInfo">Tree item selection information.</param>
        private void InitializeSingleSelectionInfo(TreeView parentTreeView, TreeViewItem currentTreeItem, ProjectTreeItemSelectionInfo treeItemSelectionInfo)
        {
            // Moves the anchor to the clicked item and cancels any pending InitialSelectedItem
            // lookup.
            SetTreeViewItemFromDataItem(parentTreeView, currentTreeItem);
            treeItemSelectionInfo.SelectionMode = TreeItemSelectionMode.Single;
            treeItemSelectionInfo.SelectionStartItem = currentTreeItem;
        }
        #endregion Selection

        #region routing events
        /// <summary>
        /// Records the press only when it lands on a focusable UIElement inside a tree item;
        /// otherwise the recorded item is left as it was.
        /// </summary>
        private void OnTreeViewItemPreviewMouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var originalSource = e.OriginalSource as UIElement;
            if (originalSource != null)
            {
                if (originalSource.Focusable)
                {
                    if (FindParentTreeViewItem(e.OriginalSource as DependencyObject) != null)
                    {
                        OnTreeViewItemGotFocus(sender, e);
                    }
                }
            }
        }


        /// <summary>
        /// Called when [tree view item preview mouse up called. It seems that Gotfocus event is  broken if the tree item is loaded via DataTemplate usage.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The Mouse event arguments</param>
        private void OnTreeViewItemPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var originalSource = e.OriginalSource as UIElement;
            if (originalSource != null)
            {
                if (originalSource.Focusable)
                {
                    var item = FindParentTreeViewItem(e.OriginalSource as DependencyObject);
                    // Selection fires only when the release and the press resolve to the same
                    // item, so dragging from one item to another selects nothing.
                    if (item == lastSelectedTreeViewItemByMouseButton)
                    {
                        this.InvokeMultiSelect(item, sender as TreeView);
                    }
                }
            }
        }
        #endregion routing events

        #region helper methods
        /// <summary>
        /// Finds the parent tree view item.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns></returns>
        private static TreeViewItem FindParentTreeViewItem(DependencyObject dependencyObject)
        {
            // Walks up the visual tree to the nearest TreeViewItem. It returns null at the root,
            // or on meeting an object that is neither Visual nor Visual3D, since
            // VisualTreeHelper.GetParent accepts only those.
            if (!(dependencyObject is Visual) && !(dependencyObject is Visual3D))
                return null;

            TreeViewItem treeViewItem = dependencyObject as TreeViewItem;
            if (treeViewItem != null)
                return treeViewItem;

            return FindParentTreeViewItem(VisualTreeHelper.GetParent(dependencyObject));
        }

        /// <summary>
        /// Finds the parent tree view.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns></returns>
        private static TreeView FindParentTreeView(DependencyObject dependencyObject)
        {
            // Returns the nearest TreeView at or above the object in the visual tree, or null if
            // there is none.
            if (dependencyObject == null)
                return null;

            TreeView treeView = dependencyObject as TreeView;
            if (!(dependencyObject is TreeView))
            {
                treeView = FindParentTreeView(VisualTreeHelper.GetParent(dependencyObject));
            }

            return treeView;
        }
        #endregion helper methods

    }


    /// <summary>
    /// Project Tree item selection information
    /// </summary>
    public class ProjectTreeItemSelectionInfo : EventArgs
    {
        #region Public variables
        /// <summary>
        /// Gets or sets the end selected tree item.
        /// </summary>
        /// <value>
        /// The end selected tree item.
        /// </value>
        public TreeViewItem SelectionEndItem { get; set; }

        /// <summary>
        /// Gets or sets the selection mode.
        /// </summary>
        /// <value>
        /// The selection mode.
        /// </value>
        public TreeItemSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets the start tree item.
        /// </summary>
        /// <value>
        /// The start tree item.
        /// </value>
        public TreeViewItem SelectionStartItem { get; set; }

        /// <summary>
        /// Gets or sets the selected item list.
        /// </summary>
        /// <value>
        /// The selected item list.
        /// </value>
        public List<TreeViewItem> SelectedItemList { get; set; }
        #endregion Public variables

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectTreeItemSelectionInfo"/> class.
        /// </summary>
        public ProjectTreeItemSelectionInfo()
        {
            // Starts empty, so Single selections carry an empty list rather than null.
            this.SelectedItemList = new List<TreeViewItem>();
        }
        #endregion Constructor
    }
}
