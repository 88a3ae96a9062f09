/*
 * Lets IShapeNode data be dropped onto the TreeViewItems of the attached ItemsControl. It draws an
 * insertion indicator during drag-over and passes a DragDropData description to the bound
 * DropCommand on drop. The four drag handlers are added on Initialize and removed on Uninitialize.
 * DragEnter lazily sets the accepted type and creates the adorner manager, so DragOver and Drop
 * act only after a drag has entered. Both handlers find the item under the pointer through
 * UIHelper, pick above or below from its upper half and consult CanExecute before acting.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
using System.Windows.Documents;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    public class TreeViewDropBehavior : BehaviorBase<System.Windows.Controls.ItemsControl>
    {
        /// <summary>
        /// Holds the accepted drag payload type. It stays null until the first DragEnter sets it to
        /// IShapeNode, and Drop and DragOver ignore drags while it is null.
        /// </summary>
        private Type _dataObjectType;

        /// <summary>
        /// Draws the drop indicator. It is created once, on the first DragEnter, from that sender's
        /// adorner layer and reused for every later drag.
        /// </summary>
        private TreeViewAdornerManager _adorner;

        /// <summary>
        /// Receives DragDropData. Its CanExecute decides both whether an indicator is drawn and
        /// whether the drop runs, and a null command disables both.
        /// </summary>
        public static readonly DependencyProperty DropCommandProperty = DependencyProperty.Register(
            "DropCommand",
            typeof(ICommand),
            typeof(TreeViewDropBehavior),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Reads the non-public ItemsControl.ItemsHost property through reflection to reach the
        /// panel that lays out an item's children. If the lookup finds nothing, GetItemsHost throws
        /// when called.
        /// </summary>
        private static readonly PropertyInfo _itemsHostProperty =
            typeof(ItemsControl).GetProperty("ItemsHost", BindingFlags.Instance | BindingFlags.NonPublic);


        /// <summary>
        /// Panel.UpdateLayout is looked up as public here; if the lookup finds nothing,
        /// UpdateLayout below throws on Invoke.
        /// </summary>
        private static readonly MethodInfo _updateLayoutMethod =
            typeof(Panel).GetMethod("UpdateLayout", BindingFlags.Instance | BindingFlags.Public);

        public ICommand DropCommand
        {
            get => (ICommand)GetValue(DropCommandProperty);
            set => SetValue(DropCommandProperty, value);
        }
        protected override void Initialize()
        {
            // AllowDrop makes the control a drop target for the handlers below; Uninitialize
            // removes the handlers but leaves AllowDrop on.
            AssociatedObject.AllowDrop = true;
            AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            AssociatedObject.DragOver += AssociatedObject_DragOver;
            AssociatedObject.DragLeave += AssociatedObject_DragLeave;
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        protected override void Uninitialize()
        {
            AssociatedObject.DragEnter -= AssociatedObject_DragEnter;
            AssociatedObject.DragOver -= AssociatedObject_DragOver;
            AssociatedObject.DragLeave -= AssociatedObject_DragLeave;
            AssociatedObject.Drop -= AssociatedObject_Drop;
        }

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // Nothing is dropped unless the payload carries the accepted type, but the adorner
                // is still cleared below in every case.
                if (_dataObjectType != null && e.Data.GetDataPresent(_dataObjectType))
                {
                    var control = sender as ItemsControl;

                    // GetUIElement returns only a TreeViewItem or null. With null, the command
                    // still gets a null DraggedOverItem and IsAbove false.
                    var dropElement = UIHelper.GetUIElement(control, e.GetPosition(control));
                    bool dropAbove = false;
                    object dropObject = null;

                    if (null != dropElement)
                    {
                        // Above means the pointer is in the upper half of the item's full height,
                        // which for an expanded TreeViewItem includes its children.
                        if (UIHelper.IsPositionAboveElement(dropElement, e.GetPosition(dropElement)))
                            dropAbove = true;

                        dropObject = ((FrameworkElement)dropElement).DataContext;
                    }

                    var draggedData = e.Data.GetData(_dataObjectType);

                    if (this.DropCommand != null)
                    {
                        var dragDropData = new DragDropData
                        {
                            DraggedItem = draggedData,
                            DraggedOverItem = dropObject,
                            IsAbove = dropAbove,
                        };

                        if (this.DropCommand.CanExecute(dragDropData))
                        {
                            // For a layer dropped on a shape, IsAbove is recomputed against the
                            // outermost TreeViewItem enclosing the target. The command then sees
                            // above or below relative to that top-level item rather than to the
                            // shape.
                            if (dragDropData.DraggedElementType == DragDropElementType.Layer
                                && dragDropData.DroppedElementType == DragDropElementType.Shape)
                            {
                                var item = dropElement as TreeViewItem;

                                var itemParents = new List<TreeViewItem>();
                                var parent = VisualTreeHelper.GetParent(item);

                                // Climbs the visual tree up to the TreeView, inserting each
                                // TreeViewItem ancestor at the front, so itemParents[0] is the one
                                // nearest the TreeView. For a shape nested two levels deep, the
                                // list is [top-level item, middle item].
                                while (!(parent is TreeView))
                                {
                                    parent = VisualTreeHelper.GetParent(parent);
                                    var _tempParentItem = parent as TreeViewItem;
                                    if (null != _tempParentItem)
                                        itemParents.Insert(0, _tempParentItem);
                                }

                                var firstParent = itemParents[0];

                                dragDropData.IsAbove = UIHelper.IsPositionAboveElement(firstParent, e.GetPosition(firstParent));
                            }

                            this.DropCommand.Execute(dragDropData);
                        }

                    }
                }

                if (null != this._adorner)
                    this._adorner.Clear();

                // Leaves the event unhandled so other Drop handlers along the route still see it;
                // the other handlers do the same.
                e.Handled = false;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void AssociatedObject_DragLeave(object sender, DragEventArgs e)
        {
            try
            {
                // Leaving the control removes any indicator, and the next DragOver redraws it.
                if (null != this._adorner)
                {
                    this._adorner.Clear();
                }

                e.Handled = false;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (_dataObjectType != null && e.Data.GetDataPresent(_dataObjectType))
                {
                    this.SetDragDropEffects(e);

                    // Indicator logic runs only after DragEnter has created the adorner. When
                    // DropCommand is null or CanExecute fails, the indicator is left as last
                    // drawn.
                    if (null != _adorner)
                    {
                        var control = sender as ItemsControl;

                        var dropElement = UIHelper.GetUIElement(control, e.GetPosition(control));

                        if (null != dropElement)
                        {
                            var dropTarget = (TreeViewItem)dropElement;
                            bool dropAbove = UIHelper.IsPositionAboveElement(dropElement, e.GetPosition(dropElement));

                            if (this.DropCommand != null)
                            {
                                var dragDropData = new DragDropData
                                {
                                    DraggedItem = e.Data.GetData(_dataObjectType),
                                    DraggedOverItem = ((FrameworkElement)dropElement).DataContext,
                                    IsAbove = dropAbove
                                };

                                if (this.DropCommand.CanExecute(dragDropData))
                                {
                                    // When a shape is over a layer, the indicator goes on the
                                    // layer's first child if the layer is expanded with children,
                                    // otherwise on the layer item itself. In both cases false is
                                    // passed as the position flag.
                                    if (dragDropData.DraggedElementType == DragDropElementType.Shape
                                        && dragDropData.DroppedElementType == DragDropElementType.Layer
                                        )
                                    {
                                        var item = dropTarget;

                                        if (item.HasItems && item.IsExpanded)
                                        {
                                            #region Item has content and is expanded
                                            var firstDropItem = item.Items[0] as IShapeNode;

                                            var firstItem = item.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;

                                            // A null container means the generator has not
                                            // produced the first child yet. The steps below apply
                                            // templates and force layout of the items panel, then
                                            // look the container up again by index.
                                            if (null == firstItem)
                                            {

                                                bool generated = item.ApplyTemplate();

                                                // Looks for a template part named ItemsHost. If that
                                                // part is not an ItemsPresenter the cast throws; if
                                                // it is absent, the item's own layout is updated
                                                // instead.
                                                var presenter = (ItemsPresenter)item.Template.FindName("ItemsHost", item);

                                                if (null != presenter)
                                                {
                                                    presenter.ApplyTemplate();
                                                }
                                                else
                                                {
                                                    // Calls the TreeViewItem's own UpdateLayout, not the
                                                    // static reflection helper of the same name below.
                                                    item.UpdateLayout();
                                                }

                                                // GetItemsHost yields null when the property value
                                                // is null or not a Panel.
                                                var itemsHost = GetItemsHost(item);
                                                UpdateLayout(itemsHost);


                                                // A negative index means the first child could not
                                                // be matched in Items, and the drag-over fails with
                                                // an exception.
                                                var firstIndex = item.Items.IndexOf(firstDropItem);

                                                if (firstIndex < 0)
                                                    throw new InvalidOperationException("Unable to get a valid index of the first item (" + firstDropItem + ")");


                                                firstItem = item.ItemContainerGenerator.ContainerFromIndex(firstIndex) as TreeViewItem;
                                            }

                                            this._adorner.Update(firstItem, false);
                                            #endregion
                                        }
                                        else
                                        {
                                            this._adorner.Update(item, false);
                                        }

                                    }
                                    else if (
                                        dragDropData.DraggedElementType == DragDropElementType.Layer
                                        && dragDropData.DroppedElementType == DragDropElementType.Shape
                                        )
                                    {
                                        // Same ancestor walk as in Drop: the indicator goes on the
                                        // outermost TreeViewItem, above or below by the pointer's
                                        // position in that item's upper half.
                                        var item = dropTarget;

                                        var itemParents = new List<TreeViewItem>();
                                        var parent = VisualTreeHelper.GetParent(item);

                                        while (!(parent is TreeView))
                                        {
                                            parent = VisualTreeHelper.GetParent(parent);
                                            var _tempParentItem = parent as TreeViewItem;
                                            if (null != _tempParentItem)
                                                itemParents.Insert(0, _tempParentItem);
                                        }

                                        var firstParent = itemParents[0];

                                        dropAbove = UIHelper.IsPositionAboveElement(firstParent, e.GetPosition(firstParent));

                                        this._adorner.Update(firstParent, dropAbove);

                                    }
                                    else if (
                                        dragDropData.DraggedElementType != DragDropElementType.Layer
                                        || dragDropData.DroppedElementType == DragDropElementType.Layer
                                        )
                                    {
                                        this._adorner.Update(dropElement, dropAbove);
                                    }
                                }


                            }

                        }
                    }
                }

                e.Handled = false;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Invokes the public UpdateLayout on the items panel through reflection; a null panel
        /// makes Invoke throw TargetException.
        /// </summary>
        private static void UpdateLayout(Panel itemsHost)
        {
            try
            {
                _updateLayoutMethod.Invoke(itemsHost, null);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static Panel GetItemsHost(ItemsControl itemsControl)
        {
            try
            {
                return _itemsHostProperty.GetValue(itemsControl, null) as Panel;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void AssociatedObject_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (null == this._dataObjectType)
                    this._dataObjectType = typeof(IShapeNode);

                if (null == this._adorner)
                    this._adorner = new TreeViewAdornerManager(AdornerLayer.GetAdornerLayer(sender as Visual));

                e.Handled = false;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Move is the only effect offered; without the accepted type, None shows the no-drop
        /// cursor.
        /// </summary>
        private void SetDragDropEffects(DragEventArgs e)
        {
            try
            {
                e.Effects = DragDropEffects.None;

                if (e.Data.GetDataPresent(this._dataObjectType)) e.Effects = DragDropEffects.Move;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
