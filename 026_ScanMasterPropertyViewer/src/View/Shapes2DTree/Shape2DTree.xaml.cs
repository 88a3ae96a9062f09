/*
 * Auto-scrolls the tree during a drag: a pointer within 10 pixels of the top or bottom edge moves
 * its ScrollViewer, faster the nearer the edge.
 */
namespace ScanMaster.PropertyViewer.View.Shapes2DTree {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using ScanMasterDesigner.Framework.Extensions;

    public partial class Shape2DTree : UserControl {

        public Shape2DTree() {
            InitializeComponent();
        }

        private void trvShape2D_DragOver(object sender, DragEventArgs e) {
            TreeView treeView = sender as TreeView;
            ScrollViewer scrollViewer = DependencyObjectExtensions.FindVisualChild<ScrollViewer>(trvShape2D);
            double tolerance = 10;
            Point position = e.GetPosition(treeView);
            double verticalPosition = position.Y;
            double offset = 1.5;
            if (verticalPosition < tolerance) {
                // The step is 1.5 raised to the pointer's depth in the band: at Y = 0, about 57.7
                // pixels up.
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - Math.Pow(offset, tolerance - verticalPosition));
                return;
            }
            if (verticalPosition > treeView.ActualHeight - tolerance) {
                // With ActualHeight 300 and Y = 295, the exponent is 5, giving about 7.6 pixels
                // down.
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + Math.Pow(offset, -treeView.ActualHeight + tolerance + verticalPosition));
            }
        }
    }
}
