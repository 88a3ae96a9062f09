/*
 * Holds a sender and the DragEventArgs of a drag operation so both can be passed as one object; it
 * has no logic beyond get and set.
 */
using System.Windows;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    public class TreeViewDragDropData
    {
        private object sender;
        /// <summary>
        /// These event arguments carry the dragged data, the pointer position and the allowed
        /// effects.
        /// </summary>
        private DragEventArgs dragDropEventArgs;

        public TreeViewDragDropData()
        {
        }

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
