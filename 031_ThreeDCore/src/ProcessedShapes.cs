// System
using System;

namespace ThreeDCore
{
    // Base class that represents any processed shape
    public class ProcessedShapes
    {
        #region Fields

        // To hold the source shape id
        string sourceShapeId;

        // To hold the process data holder
        IntPtr processDataHolder;

        #endregion Fields

        #region Properties

        /// <summary>
        /// To get the Source Shape ID
        /// </summary>
        public string SourceShapeId
        {
            get
            {
                return sourceShapeId;
            }
            // Only derived types may set the source shape id.
            protected set
            {
                sourceShapeId = value;
            }
        }

        // Protected property to get the Data Holder
        protected IntPtr ProcessDataHolder
        {
            get { return processDataHolder; }
            set { processDataHolder = value; }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Parameterized constructor to handle the engraving shape stuff
        /// </summary>
        /// <param name="processDataHolder">One created by GetOperationDataHolder</param>
        public ProcessedShapes( IntPtr processDataHolder )
        {
            this.processDataHolder = processDataHolder;
        }

        #endregion Constructor

        #region Method

        /// <summary>
        ///  To fill the properties of the shape
        /// </summary>
        public virtual void FillProperties( Unit unit )
        {
        }

        #endregion Method
    }
}
