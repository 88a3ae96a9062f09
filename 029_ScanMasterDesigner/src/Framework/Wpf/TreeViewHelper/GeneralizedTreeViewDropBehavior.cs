/*
 * Hands the drag and drop events of whichever element the behavior is attached to over to a
 * bindable command. Initialize enables dropping and subscribes four handlers, and Uninitialize
 * removes the same four. Each handler wraps the sender and the event args in a new
 * TreeViewDragDropData object. The enter, over and leave handlers ask the command's CanExecute to
 * pick the drag effect, and the drop handler calls Execute. Any exception is passed to
 * MyDebug.StackTrace and then rethrown.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper {
    /// <summary>
    /// Reusable drop behavior that forwards the drag and drop events of the
    /// associated element to a bindable drop command.
    /// </summary>
    public class GeneralizedTreeViewDropBehavior : BehaviorBase<FrameworkElement> {
        // EVERYTIME this is changed, the associated command must be updated (see xaml)
        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.Register("DropCommand",
            typeof(ICommand), typeof(GeneralizedTreeViewDropBehavior),
            new UIPropertyMetadata(null));

        /// <summary>
        /// CLR wrapper over DropCommandProperty, so a XAML binding and code both read and write the
        /// same dependency property value.
        /// </summary>
        public ICommand DropCommand {
            get { return (ICommand)GetValue(DropCommandProperty); }
            set { SetValue(DropCommandProperty, value); }
        }
        /// <summary>
        /// WPF raises no drag events on an element unless AllowDrop is true, so it is set before
        /// the handlers are attached.
        /// </summary>
        protected override void Initialize() {
            AssociatedObject.AllowDrop = true;
            AssociatedObject.DragOver += AssociatedObject_DragOver;
            AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            AssociatedObject.Drop += AssociatedObject_Drop;
            AssociatedObject.DragLeave += AssociatedObject_DragLeave;
        }

        /// <summary>
        /// Detaches exactly the handlers attached in Initialize, so the element no longer keeps
        /// this behavior alive through its events.
        /// </summary>
        protected override void Uninitialize() {
            AssociatedObject.DragOver -= AssociatedObject_DragOver;
            AssociatedObject.DragEnter -= AssociatedObject_DragEnter;
            AssociatedObject.Drop -= AssociatedObject_Drop;
            AssociatedObject.DragLeave -= AssociatedObject_DragLeave;
        }

        /// <summary>
        /// Fires repeatedly while the pointer moves over the element. Move is offered if the
        /// command accepts the data, otherwise None shows the no-drop cursor, and Handled stops
        /// ancestors from overriding the effect.
        /// </summary>
        void AssociatedObject_DragOver(object sender, DragEventArgs e) {
            TreeViewDragDropData data = new TreeViewDragDropData();
            MyDebug myDebug = new MyDebug();
            try {
                data.Sender = sender;
                data.DragDropEventArgs = e;

                if (DropCommand.CanExecute(data)) {
                    e.Effects = DragDropEffects.Move;
                } else {
                    e.Effects = DragDropEffects.None;
                }
                e.Handled = true;
            } catch (Exception ex) {
                // The bare throw rethrows the original exception with its stack intact after it
                // has been logged.
                myDebug.StackTrace(ex, this, sender, e, data);
                throw;
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not call CanExecute and does not set Effects,
        /// so the command's Execute must check the data itself.
        /// </summary>
        void AssociatedObject_Drop(object sender, DragEventArgs e) {
            TreeViewDragDropData data = new TreeViewDragDropData();
            MyDebug myDebug = new MyDebug();
            try {
                data.Sender = sender;
                data.DragDropEventArgs = e;

                // Handle the drop
                DropCommand.Execute(data);
            } catch (Exception ex) {
                myDebug.StackTrace(ex, this, sender, e, data);
                throw;
            }
        }

        /// <summary>
        /// On entry the command decides the initial effect, and Scroll is offered together with
        /// Move.
        /// </summary>
        void AssociatedObject_DragEnter(object sender, DragEventArgs e) {
            TreeViewDragDropData data = new TreeViewDragDropData();
            MyDebug myDebug = new MyDebug();
            try {
                data.Sender = sender;
                data.DragDropEventArgs = e;

                if (DropCommand.CanExecute(data)) {
                    e.Effects = DragDropEffects.Scroll | DragDropEffects.Move;
                } else {
                    e.Effects = DragDropEffects.None;
                }
                e.Handled = true;
            } catch (Exception ex) {
                myDebug.StackTrace(ex, this, sender, e, data);
                throw;
            }
        }

        /// <summary>
        /// On leave the effect becomes Link if the command still accepts the data, otherwise None.
        /// </summary>
        private void AssociatedObject_DragLeave(object sender, DragEventArgs e) {
            TreeViewDragDropData data = new TreeViewDragDropData();
            MyDebug myDebug = new MyDebug();
            try {
                data.Sender = sender;
                data.DragDropEventArgs = e;

                if (DropCommand.CanExecute(data)) {
                    e.Effects = DragDropEffects.Link;
                } else {
                    e.Effects = DragDropEffects.None;
                }
                e.Handled = true;
            } catch (Exception ex) {
                myDebug.StackTrace(ex, this, sender, e, data);
                throw;
            }
        }
    }
}
