/*
 * Attached flag for TreeViewItem that scrolls the item into view whenever the flag turns true. An
 * item that is not loaded yet is scrolled again on its Loaded event, and that handler removes
 * itself after one run.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf {
    public static class TreeViewSelectedItemViewBehavior {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected",
                typeof(bool),
                typeof(TreeViewSelectedItemViewBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        public static bool GetIsBroughtIntoViewWhenSelected(DependencyObject treeViewItem) {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(DependencyObject treeViewItem, bool value) {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e) {
            // Elements other than TreeViewItem and values other than bool are ignored, and turning
            // the flag to false does nothing.
            if (!(depObj is TreeViewItem item))
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue) {
                item.BringIntoView();

                // An item that is not loaded yet gets the scroll request repeated once loading
                // finishes.
                if (!item.IsLoaded) {
                    item.Loaded += new RoutedEventHandler(OnTreeViewItemLoaded);
                }
                else {
                    item.BringIntoView();
                }
            }
        }
        private static void OnTreeViewItemLoaded(object sender, RoutedEventArgs e) {
            var item = e.OriginalSource as TreeViewItem;
            if (item != null) {
                item.BringIntoView();
            }

            var loadedItem = sender as TreeViewItem;
            // Detaching here makes each registration fire once. A later true value registers again
            // if the item is still not loaded.
            loadedItem.Loaded -= new RoutedEventHandler(OnTreeViewItemLoaded);
        }
    }
}
