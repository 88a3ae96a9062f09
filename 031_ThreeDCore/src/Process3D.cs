// System
using System;

namespace ThreeDCore
{
    /// <summary>
    /// Abstract base class encapsulating user triggered events / supported operations
    /// </summary>
    public abstract class Process3D
    {
        #region Fields

        IntPtr dataModel;
        IntPtr dataHolder;

        /// <summary>
        /// Not used by the processes shown; it stays zero unless a caller sets it.
        /// </summary>
        IntPtr shapeIntersectorHolder;

        #endregion Fields

        #region Properties

        /// <summary>
        /// To get or set the DataHolder
        /// </summary>
        public IntPtr DataHolder
        {
            get
            {
                return dataHolder;
            }
            set
            {
                dataHolder = value;
            }
        }

        /// <summary>
        /// To get or set the DataModel
        /// </summary>
        public IntPtr DataModel
        {
            get
            {
                return dataModel;
            }
            set
            {
                dataModel = value;
            }
        }

        public IntPtr ShapeIntersectorHolder
        {
            get { return shapeIntersectorHolder; }
            set { shapeIntersectorHolder = value; }
        }

        #endregion Properties

        #region Method

        /// <summary>
        /// To execute a process
        /// </summary>
        public abstract void ExecuteProcess();

        #endregion Method
    }
}
