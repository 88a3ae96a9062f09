/*
 * Stores an elliptic arc read from DXF (center, unit radius point, axis ratio, start and end
 * angles) and converts a matching framework arc to world coordinates. ToWorldCoordinates scales by
 * factors derived from the shape's Extrusion. For a plain ellipse only the center is moved. Other
 * arcs are first exploded into a polyline, and that polyline's vertices are scaled. The input
 * shape is edited in place, so its original coordinates do not survive the call.
 */
namespace App.Fonts
{
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers.Dxf;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;

    internal sealed class EllipticArcShape : LorderiaDxfShape
    {
        private IxtadorPoint centerPoint;
        private IxtadorPoint unitaryRadiusPoint;
        private float axisRatio;
        private float startAngle;
        private float endAngle;
        private ShapeManipulatingType manipulatingType;

        public EllipticArcShape()
        {
            // The DXF shape type is fixed here, while ElipticalArcType starts as Ellipse and can
            // be changed later through its setter.
            this.SetShapeType(DxfShapeType.EllipticArc);
            this.manipulatingType = ShapeManipulatingType.Ellipse;
            this.centerPoint = new IxtadorPoint();
            // Both points start as fresh instances, so CenterPoint, which has no setter, is filled
            // by writing its coordinates.
            this.unitaryRadiusPoint = new IxtadorPoint();
        }

        public IxtadorPoint CenterPoint
        {
            get { return this.centerPoint; }
        }

        public float StartAngle
        {
            get { return this.startAngle; }
            set { this.startAngle = value; }
        }

        public IxtadorPoint UnitaryRadiusPoint
        {
            get { return this.unitaryRadiusPoint; }
            set { this.unitaryRadiusPoint = value; }
        }

        public float EndAngle
        {
            get { return this.endAngle; }
            set { this.endAngle = value; }
        }

        public float AxisRatio
        {
            get { return this.axisRatio; }
            set { this.axisRatio = value; }
        }

        public ShapeManipulatingType ElipticalArcType
        {
            get { return this.manipulatingType; }
            set { this.manipulatingType = value; }
        }

        /// <summary>
        /// The argument must be a IxtadorEllipticalArc, or the cast throws. Only X and Y are
        /// scaled, by the factors computed from Extrusion.
        /// </summary>
        public IxtadorShape ToWorldCoordinates(IxtadorShape shapeToEdit)
        {
           IxtadorEllipticalArc edittingShape = (IxtadorEllipticalArc)shapeToEdit;
            float xConversionFactor;
                    float yConversionFactor;
            float[] ocsToWcsConversionFactors = null;

           xConversionFactor = 1.0f;
            yConversionFactor = 1.0f;
            // The two 1.0 defaults above are overwritten here, and only elements 0 and 1 of the
            // returned array are used.
            ocsToWcsConversionFactors = FileConversionUtil.CalculateConversionFactorsForOCSToWCS(this.Extrusion);

            xConversionFactor = ocsToWcsConversionFactors[0];
            yConversionFactor = ocsToWcsConversionFactors[1];

            // For an ellipse, or an arc whose AxisAngle is exactly 0, only the center point is
            // scaled; radii and angles stay as they are and the same object is returned.
            if (shapeToEdit.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse || 
                (shapeToEdit.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc && edittingShape.AxisAngle == 0))
            {
                edittingShape.CenterPoint.X *= xConversionFactor;   
                edittingShape.CenterPoint.Y *= yConversionFactor;                
                return edittingShape;
            }
            else 
            {
                float minimumDistance;
                minimumDistance = FileConversionUtil.GenerateMinimumSegmentSizeToExplodeShape(shapeToEdit);
                // Any other arc is broken into dots and polylines, using a minimum segment size
                // computed from the shape itself.
                ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shapeToEdit, ExplodeOption.DotsAndPolylines, true, minimumDistance);

                foreach (IxtadorShape explodeResultShape in explodeResult.ResultShapes)
                {
                    // Only the first polyline in the results is used; dots and any later polylines
                    // are ignored.
                    if (explodeResultShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        IxtadorPolyline returnShape = (IxtadorPolyline)explodeResultShape;

                        // When both factors are exactly 1, the loop is skipped and the vertices
                        // stay as they are, which is what multiplying by 1 would give.
                        if (xConversionFactor != 1.0f || yConversionFactor != 1.0f)
                        {
                            for (int i = 0; i < returnShape.Vertices.Count; i++)
                            {
                                returnShape.Vertices[i].X *= xConversionFactor;
                                returnShape.Vertices[i].Y *= yConversionFactor;
                            }
                        }

                        return returnShape;
                    }
                }
            }

            // Reached when the explode produced no polyline; the input is then returned unscaled.
            return shapeToEdit;
        }
    }
}
