// System
using System;

namespace ThreeDCore
{
    /// <summary>
    /// Abstract base class encapsulating user triggered events / supported operations
    /// </summary>
    public abstract class Operation3D
    {
        #region Fields
        IntPtr dataModel;
        IntPtr dataHolder;
        #endregion Fields

        #region Methods
        /// <summary>
        /// To execute the operation
        /// </summary>
        public abstract OperationResult DoOperation();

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

        /// <summary>
        /// To get or set the dataholder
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
        #endregion Methods
    }
}
