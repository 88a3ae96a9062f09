/*
 * Provides the view model for one node of a shape tree, and a tree view behavior that reveals a
 * chosen node. Each TreeItemViewModel links to its Parent and Children, keeps its expanded and
 * selected state, and raises PropertyChanged using the property name read out of a lambda. Setting
 * IsSelected also refreshes the parent, unless the shared multi-select function suppresses that.
 * TreeViewItemSelectionBehavior listens to the tree view model's VisibleItemChanged event while it
 * is attached. On each event it walks from the root down to the reported item, creating containers
 * through non-public panel members where virtualization has not built them yet, expands each
 * ancestor, and finally selects the item and scrolls to it.
 */
namespace ScanMaster.PropertyViewer.ShapeTree
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using System.Windows.Threading;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMasterDesigner.Framework.Wpf.TreeViewHelper;

    /// <summary>
    /// Only IsExpanded, IsSelected and IsPropertyEditEnabled raise change notifications, so setting
    /// IsHidden, IsMarkable, DisplayName, Children or Parent does not update bound views by itself.
    /// </summary>
    public class TreeItemViewModel : PropertyStoreViewModelBase, INotifyPropertyChanged, IShapeNode
    {
        private bool _isHidden;
        private bool _isMarkable;
        private IMultiSelectShapeTreeSupportive _shape2DPropertyPageService;
        private IMultiSelectTreeFunction _multiSelectTreeFunction;

        private bool _isExpanded;
        private bool _isSelected = false;
        private string _displayName;

        private ObservableCollection<TreeItemViewModel> _children;
        private bool _addToExistingUndoRedoToken;
        private TreeItemViewModel _parent;

        /// <summary>Implements the <see cref="PropertyChanged"/> event.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public TreeItemViewModel()
        {
        }

        public virtual bool IsHidden
        {
            get => _isHidden;
            set => _isHidden = value;
        }

        public virtual bool IsMarkable
        {
            get => _isMarkable;
            set => _isMarkable = value;
        }

        public IMultiSelectShapeTreeSupportive Shape2DPropertyPageService
        {
            get => _shape2DPropertyPageService;
            set => _shape2DPropertyPageService = value;
        }

        public IMultiSelectTreeFunction MultiSelectTreeFunction
        {
            get => _multiSelectTreeFunction;
            set => _multiSelectTreeFunction = value;
        }

        #region IShapeNode Members

        public virtual string DisplayName
        {
            get => _displayName;
            set => _displayName = value;
        }

        public virtual Uri ImageUri => null;

        public virtual bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                //Notify the visual about the change to this VM
                OnPropertyChanged(() => IsExpanded);
            }
        }

        public virtual bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;

                //Notify the visual about the change to this VM
                OnPropertyChanged(() => IsSelected);
                // TreeItemVM returns this object, so announcing it makes bindings that go through
                // TreeItemVM re-read the whole node and pick up the new selection.
                OnPropertyChanged(() => TreeItemVM);

                // MultiSelectTreeFunction is dereferenced without a null check, so it must be
                // assigned before IsSelected is set; a top node without a Parent refreshes no
                // ancestor. Bulk selection can set SuppressParentPropertyUpdate to skip refreshing
                // every ancestor on each change.
                if (!MultiSelectTreeFunction.SuppressParentPropertyUpdate)
                {
                    //Refresh all parents upstream.
                    Parent?.RefreshTreeItemVM();
                }
            }
        }

        /// <summary>
        /// Empty in this class; it is the hook that IsSelected calls on the parent after a
        /// selection change.
        /// </summary>
        public virtual void RefreshTreeItemVM()
        {
        }

        public virtual TreeItemType ItemType => TreeItemType.Item;

        #endregion

        public ObservableCollection<TreeItemViewModel> Children
        {
            get => _children;
            set => _children = value;
        }

        public bool AddToExistingUndoRedoToken
        {
            get => _addToExistingUndoRedoToken;
            set => _addToExistingUndoRedoToken = value;
        }

        /// <summary>
        /// Evaluated against UserManager on every read rather than cached, and no change
        /// notification is raised if the user's rights change.
        /// </summary>
        public bool IsMarkableEnable => UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.AllowChangeMarking);

        public bool IsHiddenEnable => UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ChangeVisibility);

        public TreeItemViewModel Parent
        {
            get => _parent;
            set => _parent = value;
        }

        /// <summary>
        /// A new command is built on every read; it calls Rename, which forwards to the virtual
        /// RenameSelectedItem.
        /// </summary>
        public DelegateCommand RenameCommand => new DelegateCommand(Rename);

        private void Rename()
        {
            RenameSelectedItem();
        }

        /// <summary>
        /// Empty here, so the rename command does nothing for a node unless a subclass overrides
        /// this.
        /// </summary>
        public virtual void RenameSelectedItem()
        {
        }

        /// <summary>
        /// Asks for the item's new name in the input box, its display name given; null when the
        /// box is cancelled. The name is checked as an entity name of the kind, then by the
        /// check given (an error text, or null for none).
        /// </summary>
        protected string AskNewName(string entityName, Func<string, string> check)
        {
            InputBox inputBox = new InputBox { Title = A.VPK.PropertyViewer_EnterNewName };
            // The box starts with the current DisplayName; a null check means the entered name
            // passes after the entity-name rule alone.
            InputBoxStringDataItem input = inputBox.AddInputBoxDataItem(A.VPK.Entity_Name, DisplayName, newName =>
            {
                string error;
                if (!ScanMasterDesigner.Framework.UserTextInputValidator.IsValidShapeOrLayerEntityName(newName, entityName, out error))
                {
                    return error;
                }
                return check?.Invoke(newName);
            });
            // ShowDialog returns a nullable bool, so both false and null count as a cancel and
            // yield null.
            return WindowHelper.ShowDialog(inputBox) == true ? input.Value : null;
        }

        #region IShapeNode Members

        /// <summary>
        /// Always returns an empty string and ignores assignment, so the interface member is
        /// satisfied without storing anything.
        /// </summary>
        public string ContainerName
        {
            get => string.Empty;
            set { }
        }

        /// <summary>
        /// Explicit implementation that exposes the typed Parent; setting it through the interface
        /// has no effect, so the parent can only be changed through the class property.
        /// </summary>
        IShapeNode IShapeNode.Parent
        {
            get => Parent;
            set { }
        }

        public TreeItemViewModel TreeItemVM => this;

        #endregion

        #region Locked Property Implementation

        /// <summary>
        /// Read and written through the base class's store using the property expression; the
        /// TreeItemVM notification makes bindings on the whole node re-evaluate.
        /// </summary>
        public bool IsPropertyEditEnabled
        {
            get => GetFromStore(() => IsPropertyEditEnabled);
            set
            {
                SetToStore(() => IsPropertyEditEnabled, value);
                OnPropertyChanged(() => TreeItemVM);
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>Raises the PropertyChanged event for the property named by the expression.</summary>
        public void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // The expression must be a plain property access such as () => IsSelected, and only
            // the member's name is sent; the handler is copied to a local before the null check so
            // it cannot change between the check and the call.
            MemberExpression body = propertyExpression.Body as MemberExpression;
            PropertyChangedEventHandler handler = this.PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(body.Member.Name));
        }

        #endregion
    }

    /// <summary>
    /// Carries a node together with a selection flag; the constructor sets both.
    /// </summary>
    public class ItemSelectionEventArgs : EventArgs
    {
        private TreeItemViewModel treeItemVM;
        private bool isSelected;

        public ItemSelectionEventArgs(TreeItemViewModel treeItemVM, bool isSelected)
        {
            TreeItemVM = treeItemVM;
            IsSelected = isSelected;
        }

        public TreeItemViewModel TreeItemVM
        {
            get => treeItemVM;
            set => treeItemVM = value;
        }

        public bool IsSelected
        {
            get => isSelected;
            set => isSelected = value;
        }
    }

    /// <summary>
    /// Attached to a TreeView, it selects and scrolls to the item reported by the tree view model,
    /// generating containers that virtualization has not yet created.
    /// </summary>
    public class TreeViewItemSelectionBehavior : BehaviorBase<TreeView>
    {
        /// <summary>
        /// These non-public members are looked up by reflection once, when the type loads, and are
        /// shared by every instance.
        /// </summary>
        private static readonly PropertyInfo ItemsHostProperty = typeof(ItemsControl).GetProperty("ItemsHost", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo GenerateItem = typeof(Panel).GetMethod("EnsureGenerator", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo CleanupItem = typeof(VirtualizingPanel).GetMethod("BringIndexIntoView", BindingFlags.Instance | BindingFlags.NonPublic);

        public TreeViewItemSelectionBehavior()
        {
        }

        protected override void Initialize()
        {
            // Only a DataContext that is a MultiSelectShapeTreeVM at attach time is hooked; a
            // DataContext set later is not subscribed.
            MultiSelectShapeTreeVM multiSelectShapeTreeVM = AssociatedObject.DataContext as MultiSelectShapeTreeVM;
            if (multiSelectShapeTreeVM is not null)
            {
                multiSelectShapeTreeVM.VisibleItemChanged += new EventHandler<VisibleItemChangeInfo>(multiSelectShapeTreeVM_VisibleItemChanged);
            }
        }

        protected override void Uninitialize()
        {
            // Unsubscribes from whatever MultiSelectShapeTreeVM is the DataContext when the
            // behavior detaches.
            MultiSelectShapeTreeVM multiSelectShapeTreeVM = AssociatedObject.DataContext as MultiSelectShapeTreeVM;
            if (multiSelectShapeTreeVM is not null)
            {
                multiSelectShapeTreeVM.VisibleItemChanged -= multiSelectShapeTreeVM_VisibleItemChanged;
            }
        }

        private void multiSelectShapeTreeVM_VisibleItemChanged(object sender, VisibleItemChangeInfo e)
        {
            TreeItemViewModel visibleItem = e.VisibleItem;

            if (visibleItem == null)
            {
                return;
            }

            TreeView treeView = this.AssociatedObject;

            // Builds the path from the root to the item by prepending each Parent; for item C
            // under B under root A, the list becomes A, B, C.
            List<object> hierarchy = new List<object> { visibleItem };
            TreeItemViewModel parent = visibleItem.Parent;

            while (parent != null)
            {
                hierarchy.Insert(0, parent);
                parent = parent.Parent;
            }

            // Descends one level per path entry, starting at the TreeView itself and moving into
            // each ancestor's container.
            ItemsControl items = treeView;
            foreach (var child in hierarchy)
            {
                var container = items.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;

                if (container == null)
                {
                    // A missing container means virtualization has not generated one yet; applying
                    // the templates, or running a layout pass when no presenter is found, makes
                    // the items host exist before it is used.
                    bool applyTemplateFlag = items.ApplyTemplate();
                    ItemsPresenter itemsPresenter = (ItemsPresenter)items.Template.FindName("ItemsHost", items);
                    if (itemsPresenter != null)
                    {
                        bool applyItemsPresenterTemplateFlag = itemsPresenter.ApplyTemplate();
                    }
                    else
                    {
                        items.UpdateLayout();
                    }

                    // The items host is reached through the non-public ItemsHost property read by
                    // reflection; only a virtualizing panel is driven by index below.
                    Panel itemsHost = GetItemsHost(items);
                    // Invokes the non-public method held in GenerateItem on the host panel and
                    // discards the result.
                    CallEnsureGenerator(itemsHost);
                    var index = items.Items.IndexOf(child);

                    // A negative index means this path entry is not in this level's Items, for
                    // example when Parent links disagree with the Children shown in the tree.
                    if (index < 0)
                    {
                        throw new InvalidOperationException("Unable to bring into view the object '" + child + "'.");
                    }

                    if (itemsHost is VirtualizingPanel virtualizingPanel)
                    {
                        // Invokes the non-public method held in CleanupItem with the index, which
                        // makes the virtualizing panel realize the container at that position.
                        CallBringIntoView(virtualizingPanel, index);
                    }

                    // Queues a fresh measure and arrange at ContextIdle priority, after the
                    // current work finishes, so the panel lays out the newly generated containers.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                                                             {
                                                                 itemsHost.InvalidateArrange();
                                                                 itemsHost.InvalidateMeasure();
                                                             }), DispatcherPriority.ContextIdle);

                    // The container is looked up by index because it was just generated for that
                    // position.
                    container = items.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                }

                if (container == null)
                {
                    throw new InvalidOperationException("Tree view item cannot be found or created for item '" + child + "'.");
                }

                // This is a reference comparison on object. The last path entry is the target, so
                // it is selected and scrolled to, and the loop ends.
                if (child == visibleItem)
                {
                    container.IsSelected = true;
                    container.BringIntoView();
                    break;
                }
                else
                {
                    // Expanding each ancestor lets its children be generated, and its container
                    // becomes the ItemsControl searched on the next pass.
                    container.IsExpanded = true;
                    items = container;
                }
            }
        }

        private static Panel GetItemsHost(ItemsControl itemsControl)
        {
            return ItemsHostProperty.GetValue(itemsControl, null) as Panel;
        }

        private static void CallEnsureGenerator(Panel panel)
        {
            var r = GenerateItem.Invoke(panel, null);
        }

        private static void CallBringIntoView(VirtualizingPanel panel, int index)
        {
            var r = CleanupItem.Invoke(panel, new object[] { index });
        }
    }

    /// <summary>
    /// Event data for VisibleItemChanged; a null VisibleItem makes the behavior return without
    /// doing anything.
    /// </summary>
    public class VisibleItemChangeInfo : EventArgs
    {
        public VisibleItemChangeInfo()
        {
        }

        public TreeItemViewModel VisibleItem { get; set; }
    }
}
