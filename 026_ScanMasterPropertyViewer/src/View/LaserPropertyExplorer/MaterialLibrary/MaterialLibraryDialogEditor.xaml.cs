using System;
using System.Windows;
using System.Windows.Input;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class MaterialLibraryDialogEditor : Window
    {
        private Point dragStart;

        /// <summary>
        /// Loads the editor layout; the caller is responsible for setting the DataContext.
        /// </summary>
        public MaterialLibraryDialogEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog with a true result.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnTreeMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.dragStart = e.GetPosition(null);
        }

        /// <summary>
        /// A folder or profile moved with the left button held is dragged, keyed by its own type,
        /// as the folder it is dropped on reads it.
        /// </summary>
        private void OnTreeMouseMove(object sender, MouseEventArgs e)
        {
            Vector moved = e.GetPosition(null) - this.dragStart;
            MaterialLibraryMenuItemVM item = (e.OriginalSource as FrameworkElement)?.DataContext as MaterialLibraryMenuItemVM;
            if (e.LeftButton == MouseButtonState.Pressed && item != null &&
                (Math.Abs(moved.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moved.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(item), DragDropEffects.Move);
            }
        }
    }
}
