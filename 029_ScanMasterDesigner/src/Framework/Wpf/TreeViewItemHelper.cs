/*
 * Attached flag that, when true on a TreeViewItem, makes a right mouse press select the item under
 * the pointer, as a left click would.
 */
using ScanMasterDesigner.Framework.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf {
    //http://stackoverflow.com/questions/404579/treeview-item-is-not-selected-when-right-clicked
    public static class TreeViewItemHelper {
        public static readonly DependencyProperty ShouldSelectOnRightClickProperty = DependencyProperty.RegisterAttached(
            "ShouldSelectOnRightClick",
            typeof(bool),
            typeof(TreeViewItemHelper),
            new UIPropertyMetadata(false, BindingPropertyChanged));

        public static bool GetShouldSelectOnRightClick(DependencyObject obj) {
            return (bool)obj.GetValue(ShouldSelectOnRightClickProperty);
        }
        public static void SetShouldSelectOnRightClick(DependencyObject obj, bool value) {
            obj.SetValue(ShouldSelectOnRightClickProperty, value);
        }

        private static void BindingPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e) {
            var tvi = dpo as TreeViewItem;

            // The callback runs only when the value actually changes, so setting true again does
            // not add the handler a second time.
            if ((bool)e.NewValue) {
                tvi.PreviewMouseRightButtonDown += TreeViewItemPreview_MouseRightButtonDown;
            }
            else {
                tvi.PreviewMouseRightButtonDown -= TreeViewItemPreview_MouseRightButtonDown;
            }
        }
        private static void TreeViewItemPreview_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            // The preview event tunnels through every ancestor item that has the flag. Each
            // handler searches upward from the same OriginalSource, so all of them select the same
            // nearest TreeViewItem to the element hit.
            if (e.OriginalSource is Visual curVisual) {
                var tvi = curVisual.FindVisualParent<TreeViewItem>();
                if (tvi != null) {
                    tvi.IsSelected = true;
                }
            }
        }
    }
}
