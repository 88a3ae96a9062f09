/*
 * On a preview double-click, runs SelectionChangedCommand with the control's currently selected
 * item. The handler is attached in Initialize and removed in Uninitialize.
 */
using ScanMasterDesigner.Framework.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ScanMasterDesigner.Framework.Wpf.Extension {
    class ItemsControlDoubleClickBehavior : BehaviorBase<ItemsControl> {
        /// <summary>
        /// The field name differs from the registered name; bindings and the wrapper both use
        /// "SelectionChangedCommand".
        /// </summary>
        public static readonly DependencyProperty DropCommandProperty = DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand), typeof(ItemsControlDoubleClickBehavior), new UIPropertyMetadata(null));
        public ICommand SelectionChangedCommand {
            get {
                return (ICommand)GetValue(DropCommandProperty);
            }
            set {
                SetValue(DropCommandProperty, value);
            }
        }
        protected override void Initialize() {
            AssociatedObject.PreviewMouseDoubleClick += AssociatedObject_PreviewMouseDoubleClick;
        }

        private void AssociatedObject_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // Casts the associated control to TreeView, so the behavior expects to be attached to a
            // TreeView.
            var item = ((TreeView)AssociatedObject).SelectedItem;
            // A double-click with nothing selected does nothing, and the command runs without a
            // CanExecute check.
            if (item != null) {
                this.SelectionChangedCommand.Execute(item);
            }
            // Leaves the event unhandled so other handlers along the route still receive it.
            e.Handled = false;
        }
        protected override void Uninitialize() {
            if (AssociatedObject != null) {
                AssociatedObject.PreviewMouseDoubleClick -= AssociatedObject_PreviewMouseDoubleClick;
            }
        }
    }
}
