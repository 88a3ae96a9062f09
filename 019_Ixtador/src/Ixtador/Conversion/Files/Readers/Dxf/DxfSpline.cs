using System.Collections.Generic;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// A DXF SPLINE entity: it collects knots, weighted control points and fit points as they are
    /// read, and turns them into a cubic Bezier path on request.
    /// </summary>
    internal sealed class SplineEdge : LorderiaDxfShape
    {
        #region Private Fields
        /// <summary>
        /// spline flag
        /// </summary>
        private int splineFlag;

        /// <summary>
        /// spline degree of the spline
        /// </summary>
        private int splineDegree;
        
        /// <summary>
        /// defines tangent's x axis of the starting tangent
        /// </summary>
        private double startTangentX;

        /// <summary>
        /// defines tangent's y axis of the starting tangent
        /// </summary>
        private double startTangentY;

        /// <summary>
        /// defines tangent's x axis of the end tangent
        /// </summary>
        private double endTangentX;

        /// <summary>
        /// defines tangent's y axis of the end tangent
        /// </summary>
        private double endTangentY;

        /// <summary>
        /// knot tolerance of the spline
        /// </summary>
        private double knotTolerance;

        /// <summary>
        /// control point tolerance of the spline
        /// </summary>
        private double controlTolerance;

        /// <summary>
        /// fit tolerance of the spline
        /// </summary>
        private double fitTolerance;

        /// <summary>
        /// no of control points of the spline
        /// </summary>
        private int controlPointsCount;

        /// <summary>
        /// no of fit points of the spline
        /// </summary>
        private int fitPointsCount;

        /// <summary>
        /// no of the knots of the spline
        /// </summary>
        private int knotsCount;

        /// <summary>
        /// knot points of the spline
        /// </summary>
        private List<float> knotsList;

        /// <summary>
        /// control points of the spline
        /// </summary>
        private List<DxfControlPoint> controlPoints;

        /// <summary>
        /// fit points of the spline
        /// </summary>
        private List<IxtadorPoint> fitPoints;
        #endregion

        #region Public Properties
        /// <summary>
        /// gets/sets spline flag
        /// </summary>
        public int SplineFlag
        {
            get { return splineFlag; }
            set { splineFlag = value; }
        }

        /// <summary>
        /// sets spline degree
        /// </summary>
        public int Degree
        {
            set { splineDegree = value; }
        }

        /// <summary>
        /// sets starting tangent x axis
        /// </summary>
        public double StartTangentX
        {
            set { startTangentX = value; }
        }

        /// <summary>
        /// sets starting tangent y axis
        /// </summary>
        public double StartTangentY
        {
            set { startTangentY = value; }
        }

        /// <summary>
        /// sets end tangent x axis
        /// </summary>
        public double EndTangentX
        {
            set { endTangentX = value; }
        }

        /// <summary>
        /// sets end tangent y axis
        /// </summary>
        public double EndTangentY
        {
            set { endTangentY = value; }
        }

        /// <summary>
        /// gets/sets no of control points
        /// </summary>
        public int NoOfControlPoints
        {
            get
            {
                return controlPointsCount;
            }

            set
            {
                controlPointsCount = value;
            }
        }

        /// <summary>
        /// sets no of fit points
        /// </summary>
        public int NoOfFitPoints
        {
            set { fitPointsCount = value; }
        }

        /// <summary>
        /// sets no of knots
        /// </summary>
        public int NoOfKnots
        {
            set { knotsCount = value; }
        }

        /// <summary>
        /// sets knot tolerance
        /// </summary>
        public double KnotTolerance
        {
            set { knotTolerance = value; }
        }

        /// <summary>
        /// sets control point tolerance
        /// </summary>
        public double ControlTolerance
        {
            set { controlTolerance = value; }
        }

        /// <summary>
        /// sets fit point tolerance
        /// </summary>
        public double FitTolerance
        {
            set { fitTolerance = value; }
        }

        /// <summary>
        /// gets knot points of the spline
        /// </summary>
        public IList<float> Knots
        {
            get { return knotsList; }
        }

        /// <summary>
        /// gets control points of the spline
        /// </summary>
        public IList<DxfControlPoint> ControlPoints
        {
            get { return controlPoints; }
        }

        /// <summary>
        /// gets fit points of the spline
        /// </summary>
        public IList<IxtadorPoint> FitPoints
        {
            get { return fitPoints; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// constructor of SplineEdge object
        /// </summary>
        public SplineEdge()
        {
            // The three lists are created empty here and only exposed as IList, so readers add to
            // them in place rather than replacing them.
            SetShapeType(DxfShapeType.Spline);
            knotsList = new List<float>();
            controlPoints = new List<DxfControlPoint>();
            fitPoints = new List<IxtadorPoint>();
        }
        #endregion

        #region Methods

        /// <summary>
        /// create and return a Bezier path of this curve
        /// </summary>
        /// <returns></returns>
        internal IxtadorBezierPath GetCubicBezierPath()
        {
            // Points and weights are built in step, so index i of one always matches index i of
            // the other.
            List<IxtadorPoint> points = new List<IxtadorPoint>();
            List<float> weights = new List<float>();
            // This scales the stored control points in place, so calling GetCubicBezierPath a
            // second time on an OCS spline applies the factors again.
            ConvertToWCS();
            foreach (DxfControlPoint dxfControlPoint in controlPoints)
            {
                float x = dxfControlPoint.X;
                float y = dxfControlPoint.Y;
                float z = dxfControlPoint.Z;
                // Only the weight is kept apart; it goes into the parallel weights list instead of
                // the point.
                IxtadorPoint point = new IxtadorPoint(x, y, z);
                points.Add(point);
                weights.Add(dxfControlPoint.W);
            }


            // Fit points, tangents, tolerances and degree play no part here; only knots, control
            // points and weights are passed on.
            return FileConversionUtil.ConvertSplineToCubicBezierPath(knotsList,points,weights);
        }

        /// <summary>
        /// converts an OCS based Spline to a WCS based Spline
        /// </summary>
        private void ConvertToWCS()
        {
            // Only control points are converted; fit points stay in their original coordinates.
            if (PointsRelativeToOcs)
            {
                float conversionFactorX = 1;
                float conversionFactorY = 1;

                // The helper gives back at least two factors, X first and Y second; Z is never
                // scaled.
                float[] factors = FileConversionUtil.CalculateConversionFactorsForOCSToWCS(Extrusion);
                conversionFactorX = factors[0];
                conversionFactorY = factors[1];
                // When both factors are 1 the loop would change nothing, so it is skipped. For
                // example factors of -1 and 1 turn a control point at (3, 4) into (-3, 4).
                if (conversionFactorX != 1 || conversionFactorY != 1)
                {
                    for (int index = 0; index < controlPoints.Count; index++)
                    {
                        controlPoints[index].X *= conversionFactorX;
                        controlPoints[index].Y *= conversionFactorY;
                    }
                }
            }
        }
        #endregion
    }
}
