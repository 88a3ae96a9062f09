/*
 * Keeps the raw values of a DXF ellipse or elliptic arc, and converts a framework elliptical shape
 * from its object coordinate system into world coordinates. ConvertToWCS derives an X and a Y
 * scale factor from the inherited Extrusion. It then either scales the centre of the given shape
 * directly or explodes the shape into a polyline and scales every vertex. The stored centre, axis,
 * angle and ratio fields are not read by the conversion.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Conversion.Files.Misc;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class DxfEllipticArc : LorderiaDxfShape
    {
        private IxtadorPoint centerPoint;
        private IxtadorPoint endMajorPoint;
        private float startAngle;
        private float endAngle;
        private float ratioMinorMajor;
        private ShapeManipulatingType manipulatingType;

        public DxfEllipticArc()
        {
            SetShapeType(DxfShapeType.EllipticArc);
            // A new instance reports the Ellipse manipulating type until the setter changes it.
            manipulatingType = ShapeManipulatingType.Ellipse;
            centerPoint = new IxtadorPoint();
            EndMajorPoint = new IxtadorPoint();
        }

        public IxtadorPoint CenterPoint
        {
            get { return centerPoint; }
        }
        public float EndAngle
        {
            get { return endAngle; }
            set { endAngle = value; }
        }
        public IxtadorPoint EndMajorPoint
        {
            get { return endMajorPoint; }
            set { endMajorPoint = value; }
        }
        public float RatioMinorMajor
        {
            get { return ratioMinorMajor; }
            set { ratioMinorMajor = value; }
        }
        public float StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; }
        }
        public ShapeManipulatingType ShapeManipulator
        {
            get { return manipulatingType; }
            set { manipulatingType = value; }
        }

        /// <summary>
        /// The argument must be an IxtadorEllipticalArc, because it is cast before its manipulator
        /// type is checked; in the direct scaling case the passed shape itself is changed and
        /// returned.
        /// </summary>
        public IxtadorShape ConvertToWCS(IxtadorShape ellipticArc)
        {
            IxtadorEllipticalArc ellipticalArc= (IxtadorEllipticalArc)ellipticArc;
            float sf=1, yf=1;
            // Index 0 scales X and index 1 scales Y; the values of 1 assigned above are always
            // replaced here.
            float[] convFactors = FileConversionUtil.CalculateConversionFactorsForOCSToWCS(Extrusion);
            sf = convFactors[0]; yf = convFactors[1];

            // A full ellipse, or an arc whose axis angle is 0, stays an elliptical shape and only
            // its centre is scaled: with factors 2 and 1, a centre at (3, 4) becomes (6, 4).
            // Nothing else on the shape changes.
            if (ellipticArc.Manipulator.ManipulatorType==IxtadorManipulatorType.Ellipse||(ellipticArc.Manipulator.ManipulatorType==IxtadorManipulatorType.EllipticalArc&&ellipticalArc.AxisAngle==0))
            {
                ellipticalArc.CenterPoint.X *= (float)sf;
                ellipticalArc.CenterPoint.Y *= (float)yf;
                return ellipticalArc;
            }

            // Any other arc is exploded into dots and polylines, using a minimum segment length
            // computed from the shape.
            float minSegmentLength= FileConversionUtil.GenerateMinimumSegmentSizeToExplodeShape(ellipticArc);
            foreach (IxtadorShape resultShape in ShapeExploder.ExplodeShapes(ellipticArc,
                ExplodeOption.DotsAndPolylines, true,minSegmentLength).ResultShapes)
            {
                if (resultShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline p = (IxtadorPolyline)resultShape;
                    // Vertex scaling is skipped when both factors are 1, because it would leave
                    // every point unchanged.
                    if(sf!=1||yf!=1)
                    {
                        for (int i = 0; i < p.Vertices.Count; i++)
                        {
                            p.Vertices[i].X *= (float)sf;
                            p.Vertices[i].Y *= (float)yf;
                        }
                    }
                    // Only the first polyline in the result is returned; any later result shapes
                    // are not used.
                    return p;
                }
            }
            // If the explosion yields no polyline, the input is returned unscaled.
            return ellipticArc;
        }
    }
}
