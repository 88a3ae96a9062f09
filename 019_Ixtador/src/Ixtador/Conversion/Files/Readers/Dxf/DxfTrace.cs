using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// A DXF TRACE entity held as four corner points, each a separate instance set up in the
    /// constructor, so the getters never return null unless a setter is given null.
    /// </summary>
    internal sealed class TraceShape : LorderiaDxfShape
    {
        #region Private fields
        /// <summary>
        /// the first corner of the trace shape, named as 10, 20, 30 in trace
        /// </summary>
        private IxtadorPoint firstCorner;

        /// <summary>
        /// the second corner of the trace shape, named as 11, 21, 31 in trace
        /// </summary>
        private IxtadorPoint secondCorner;

        /// <summary>
        /// the third corner of the trace shape, named as 12, 22, 32 in trace
        /// </summary>
        private IxtadorPoint thirdCorner;

        /// <summary>
        /// the fourth corner of the trace shape, named as 13, 23, 33 in trace
        /// </summary>
        private IxtadorPoint fourthCorner;
        #endregion

        #region Public Properties
        /// <summary>
        /// gets/sets first corner of the trace shape
        /// </summary>
        public IxtadorPoint FirstCorner
        {
            get { return firstCorner; }
            set { firstCorner = value; }
        }

        /// <summary>
        /// gets/sets second corner of the trace shape
        /// </summary>
        public IxtadorPoint SecondCorner
        {
            get { return secondCorner; }
            set { secondCorner = value; }
        }

        /// <summary>
        /// gets/sets third corner of the trace shape
        /// </summary>
        public IxtadorPoint ThirdCorner
        {
            get { return thirdCorner; }
            set { thirdCorner = value; }
        }

        /// <summary>
        /// gets/sets fourth corner of the trace shape
        /// </summary>
        public IxtadorPoint FourthCorner
        {
            get { return fourthCorner; }
            set { fourthCorner = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// constructor of TraceShape object
        /// </summary>
        public TraceShape()
        {
            // The shape type tag is what callers use to tell this four-corner shape from a solid
            // with the same layout.
            SetShapeType(DxfShapeType.Trace);
            firstCorner = new IxtadorPoint();
            secondCorner = new IxtadorPoint();
            thirdCorner = new IxtadorPoint();
            fourthCorner = new IxtadorPoint();
        }
        #endregion
    }
}
