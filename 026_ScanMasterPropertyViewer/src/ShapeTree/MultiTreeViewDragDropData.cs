/*
 * Bundles the sender and the WPF drag event arguments of a tree-view drag operation into one
 * object, as two plain settable properties with no checks or logic.
 */
using System.Windows;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    public class MultiTreeViewDragDropData
    {
        /// <summary>
        /// Both fields stay null until set, because the constructor assigns nothing, so callers
        /// must check them before use.
        /// </summary>
        object sender;
        DragEventArgs dragDropEventArgs;
        /// <summary>
        /// Constructor
        /// </summary>
        public MultiTreeViewDragDropData()
        {

        }


        /// <summary>
        /// Sender
        /// </summary>
        public object Sender
        {
            get
            {
                return this.sender;
            }
            set
            {
                this.sender = value;
            }
        }

        /// <summary>
        /// Drag Drop Args
        /// </summary>
        public DragEventArgs DragDropEventArgs
        {
            get
            {
                return this.dragDropEventArgs;
            }
            set
            {
                this.dragDropEventArgs = value;
            }
        }
    }
}
