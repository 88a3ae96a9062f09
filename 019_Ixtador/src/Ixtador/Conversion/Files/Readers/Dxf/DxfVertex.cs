using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{

    /// <summary>
    /// A vertex of a DXF polyline. Only bulge, flag and location can be read back; the other values
    /// are stored but never read.
    /// </summary>
    internal sealed class DxfGroupValue : LorderiaDxfShape
    {
        #region Private Fields
        private double startingWidth;
        private double endingWidth;
        private double bulge;
        private IxtadorPoint location;
        /// <summary>
        /// stores if this point is a curve fit point or not
        /// </summary>
        private bool curvePoint;

        /// <summary>
        /// curve fit tangent direction of the vertex
        /// </summary>
        private double curveFitTangent;

        /// <summary>
        /// flag of the vertex point
        /// </summary>
        private int flag;

        /// <summary>
        /// extrude changed flag of the vertex
        /// </summary>
        private bool extrudeChanged;
        #endregion

        #region Public Properties

        /// <summary>
        /// sets starting width of the vertex
        /// </summary>
        public double StartingWidth
        {
            set { startingWidth = value; }
        }

        /// <summary>
        /// sets ending width of the vertex
        /// </summary>
        public double EndingWidth
        {
            set { endingWidth = value; }
        }

        /// <summary>
        /// gets/sets bulge of the vertex
        /// </summary>
        public double Bulge
        {
            get { return bulge; }
            set { bulge = value; }
        }

        /// <summary>
        /// gets location of the vertex
        /// </summary>
        public IxtadorPoint Location
        {
            get { return location; }
        }

        /// <summary>
        /// set curvePoint
        /// </summary>
        public bool IsCurvePoint
        {
            set { curvePoint = value; }
        }

        /// <summary>
        /// sets curve fit tangent direction of the vertex
        /// </summary>
        public double CurveFitTangent
        {
            set { curveFitTangent = value; }
        }

        /// <summary>
        /// gets/sets flag
        /// </summary>
        public int Flag
        {
            get { return flag; }
            set { flag = value; }
        }

        /// <summary>
        /// set extrudeChanged
        /// </summary>
        public bool ExtrudeChanged
        {
            set { extrudeChanged = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of DxfGroupValue object
        /// </summary>
        public DxfGroupValue()
        {
            SetShapeType(DxfShapeType.Vertex);
            // Location has no setter, so readers fill in the coordinates of this instance rather
            // than replace it.
            location = new IxtadorPoint();
        }
        #endregion
    }
}
