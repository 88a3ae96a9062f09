/*
 * Event arguments that carry a native pointer to a data model, passed through unchanged and
 * exposed read-only.
 */
namespace ThreeDCore
{
    using System;

    public class ShapeListChangedEventArgs : EventArgs
    {
        private IntPtr dataModel;

        public ShapeListChangedEventArgs(IntPtr dataModel)
        {
            this.dataModel = dataModel;
        }

        public IntPtr DataModel
        {
            get { return dataModel; }
        }
    }
}
