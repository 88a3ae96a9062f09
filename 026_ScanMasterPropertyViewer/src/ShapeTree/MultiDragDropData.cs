using System;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// Data describing a drag and drop operation between tree elements
    /// </summary>
    public class MultiDragDropData
    {
        /// <summary>
        /// Typed as object so any tree item can be carried; the holder never checks or casts it, so
        /// readers must cast to the type they expect.
        /// </summary>
        object draggedItem;
        object draggedOverItem;
        /// <summary>
        /// Default false, so a drop with this never set counts as below the target item.
        /// </summary>
        bool isAbove;
        /// <summary>
        /// Exposed as DroppedElementType, not DraggedOverElementType, so a search for the field
        /// name alone misses its property.
        /// </summary>
        MultiDragDropElementType draggedOverElementType;
        /// <summary>
        /// Both element types default to the enum's zero value until a caller sets them.
        /// </summary>
        MultiDragDropElementType draggedElementType;
        /// <summary>
        /// Constructor
        /// </summary>
        public MultiDragDropData()
        {

        }
        /// <summary>
        /// Dragged Item
        /// </summary>
        public object DraggedItem
        {
            get
            {
                return this.draggedItem;
            }
            set
            {
                this.draggedItem = value;
            }
        }

        /// <summary>
        /// Dragged Over Item
        /// </summary>
        public object DraggedOverItem
        {
            get
            {
                return this.draggedOverItem;
            }
            set
            {
                this.draggedOverItem = value;
            }
        }

        /// <summary>
        /// Is Above
        /// </summary>
        public bool IsAbove
        {
            get
            {
                return this.isAbove;
            }
            set
            {
                this.isAbove = value;
            }
        }
        /// <summary>
        /// Dragged Over Element Type
        /// </summary>
        public MultiDragDropElementType DroppedElementType
        {
            get
            {
                return this.draggedOverElementType;
            }
            set
            {
                this.draggedOverElementType = value;
            }
        }
        /// <summary>
        /// Dragged Element Type
        /// </summary>
        public MultiDragDropElementType DraggedElementType
        {
            get
            {
                return this.draggedElementType;
            }
            set
            {
                this.draggedElementType = value;
            }
        }
    }
}
