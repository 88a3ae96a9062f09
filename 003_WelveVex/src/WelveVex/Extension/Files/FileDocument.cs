using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace WelveVex.Extension.Files
{
    /// <summary>
    /// A document that contains a set of shapes, provide the bounding rectangle of the shapes according to a 
    /// transformation matrix, scale shapes using a view box and get scannable object of the scan graphics.
    /// </summary>
    public class FileDocument
    {
        /// <summary>
        /// The Shapes property hands out this list itself, so shapes added through it are the ones
        /// the bounding box and the scannable objects use.
        /// </summary>
        private readonly List<ShapeBase> mShapes;
        private DistanceUnit mDistanceUnit;
        private readonly List<Layer> mLayers;

        public FileDocument()
        {
            mShapes = new List<ShapeBase>();
            mLayers = new List<Layer>();
        }

        public DistanceUnit DistanceUnit
        {
            get { return mDistanceUnit; }
            set { mDistanceUnit = value; }
        }

        public IList<ShapeBase> Shapes
        {
            get { return mShapes; }
        }

        public IList<Layer> Layers
        {
            get { return mLayers; }
        }

        /// <summary>
        /// Convert a shape IxtadorPoint type point to a scan device 3D point and then update 
        /// lowest left corner point and highest right corner points if necessary.
        /// </summary>
        /// <param name="ixtadorPoint"> The shape IxtadorPoint type point</param>
        /// <param name="lowerLeftPoint">The lower left point of the rectangle.</param>
        /// <param name="upperRightPoint">The upper right point of the rectangle.</param>
        private static void AddShapePoint(IxtadorPoint ixtadorPoint, Point3D lowerLeftPoint, Point3D upperRightPoint)
        {
            AddShapePoint(ixtadorPoint.X, ixtadorPoint.Y, lowerLeftPoint, upperRightPoint);
        }

        /// <summary>
        /// Update the lowest left corner point and highest right corner points 
        /// with a scan device 3D point if necessary.
        /// </summary>
        /// <param name="point">The shape X and Y coordinate point.</param>
        /// <param name="lowerLeftPoint">The lower left point of the rectangle.</param>
        /// <param name="upperRightPoint">The upper right point of the rectangle.</param>
        private static void AddShapePoint(Point3D point, Point3D lowerLeftPoint, Point3D upperRightPoint)
        {
            AddShapePoint(point.X, point.Y, lowerLeftPoint, upperRightPoint);
        }

        /// <summary>
        /// Update the lowest left corner point and highest right corner points 
        /// with the given coordinates if necessary.
        /// </summary>
        /// <param name="x">The X coordinate.</param>
        /// <param name="y">The Y coordinate.</param>
        /// <param name="lowerLeftPoint">The lower left point of the rectangle.</param>
        /// <param name="upperRightPoint">The upper right point of the rectangle.</param>
        private static void AddShapePoint(float x, float y, Point3D lowerLeftPoint, Point3D upperRightPoint)
        {
            // Only X and Y are tracked, so Z of both corners keeps its starting value. Math.Min
            // and Math.Max return NaN when either argument is NaN, so one NaN coordinate sticks in
            // a corner and makes GetBoundingRectangle return false.
            lowerLeftPoint.X = Math.Min(lowerLeftPoint.X, x);
            lowerLeftPoint.Y = Math.Min(lowerLeftPoint.Y, y);

            upperRightPoint.X = Math.Max(upperRightPoint.X, x);
            upperRightPoint.Y = Math.Max(upperRightPoint.Y, y);
        }

        /// <summary>
        /// Check if all coordinates of the point are valid values.
        /// </summary>
        /// <returns>True if the point is valid.</returns>
        private static bool IsValidPoint(Point3D point)
        {
            return (IsValidCoord(point.X) && IsValidCoord(point.Y) && IsValidCoord(point.Z));
        }

        /// <summary>
        /// Check if the coordinate value is a finite number.
        /// </summary>
        /// <returns>True if the coordinate value is valid.</returns>
        private static bool IsValidCoord(float coordValue)
        {
            return (
                (Single.IsNaN(coordValue) == false) &&
                (Single.IsInfinity(coordValue) == false));
        }

        /// <summary>
        /// Calculate the scale factor by the distance unit.
        /// </summary>
        /// <returns> The scale factor.</returns>
        private static float GetScaleFactor(DistanceUnit distanceUnit1, DistanceUnit distanceUnit2)
        {
            // The fit method passes the fit box unit first and the document unit second.
            // Millimetre replaces the base value, micrometre divides it, and any other unit keeps
            // it. The inch step runs afterwards, so it multiplies whichever value was chosen.
            float scaleFactor = ExtensionConstants.Resolution;

            // Change the scale factor based on the first distance unit first.
            if (distanceUnit1 == DistanceUnit.Millimeter)
            {
                scaleFactor = ExtensionConstants.ResolutionMillimeter;
            }
            else if (distanceUnit1 == DistanceUnit.Micrometer)
            {
                scaleFactor /= ExtensionConstants.MillimeterToMicrometerFactor;
            }

            // Change the scale factor using the second distance unit.
            if (distanceUnit2 == DistanceUnit.Inch)
            {
                scaleFactor *= ExtensionConstants.MillimeterToInchFactor;
            }

            return scaleFactor;
        }

        /// <summary>
        /// Use all scannable object of current document to calculate the vector rectangle edge.
        /// The minimum point is in the left lower and the maximum point is in the right upper.
        /// </summary>
        /// <param name="lowerLeftPoint">The lower left point of the rectangle.</param>
        /// <param name="upperRightPoint">The upper right point.</param>
        /// <returns>True if get the vector rectangle edge.</returns>
        public bool GetBoundingRectangle(out Point3D lowerLeftPoint, out Point3D upperRightPoint)
        {
            // Initialize the lower left point.
            lowerLeftPoint = new Point3D(ExtensionConstants.DefaultPoint3DX,
                                         ExtensionConstants.DefaultPoint3DY,
                                         ExtensionConstants.DefaultPoint3DZ);
            // Initialize the upper right point.
            upperRightPoint = new Point3D(ExtensionConstants.DefaultPoint3DXMin,
                                          ExtensionConstants.DefaultPoint3DYMin,
                                          ExtensionConstants.DefaultPoint3DZMin);

            // The helpers change the two corners in place rather than returning new points. With
            // no shapes the corners keep their starting constants.
            foreach (ShapeBase shape in mShapes)
            {
                // Get the points for each shape.
                AddPoints(shape, lowerLeftPoint, upperRightPoint);
            }

            // This is false only when a corner holds NaN or infinity. A box whose lower left lies
            // above or right of its upper right is not rejected here.
            return (IsValidPoint(lowerLeftPoint) && IsValidPoint(upperRightPoint));
        }

        /// <summary>
        /// Get the points from the shape and update the lowest left point and highest point if necessary
        /// </summary>
        /// <param name="shape">The shape for which the points will be obtained</param>
        /// <param name="lowerLeftPoint">The lower left point of the rectangle</param>
        /// <param name="upperRightPoint">The upper right point of the rectangle</param>
        private void AddPoints(ShapeBase shape, Point3D lowerLeftPoint, Point3D upperRightPoint)
        {
            // Shape types not listed here add nothing to the box. A Block anywhere, including
            // inside a group or hatch, throws and ends the whole bounding computation.
            if (shape.Type == ShapeType.Dot)
            {
                Dot dot = shape as Dot;
                AddShapePoint(dot.X, dot.Y, lowerLeftPoint, upperRightPoint);
            }
            else if (shape.Type == ShapeType.Line)
            {
                Line line = shape as Line;
                AddShapePoint(line.Start, lowerLeftPoint, upperRightPoint);
                AddShapePoint(line.End, lowerLeftPoint, upperRightPoint);
            }
            else if (shape.Type == ShapeType.PolyLine)
            {
                Polyline polyLine = shape as Polyline;
                foreach (Point3D point in polyLine.Points)
                {
                    AddShapePoint(point, lowerLeftPoint, upperRightPoint);
                }
            }
            else if (shape.Type == ShapeType.Arc)
            {
                Arc arc = shape as Arc;
                // The arc's extent is taken from the bounding rectangle of a temporary elliptical
                // arc with the same angles, direction and centre. Only that rectangle's min and
                // max corners are added.
                IxtadorEllipticalArc ixtadorArc = GeometryFactory.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                ixtadorArc.StartAngle = arc.StartAngle;
                ixtadorArc.EndAngle = arc.EndAngle;
                ixtadorArc.IsCounterclockWise = arc.IsCounterClockwise;
                ixtadorArc.Center.Set(arc.Center.X, arc.Center.Y, arc.Center.Z);
                ixtadorArc.RadiusX = arc.Radius;
                ixtadorArc.RadiusY = arc.Radius;
                IxtadorRectangle ixtadorRectangle = IxtadorRectangle.Default;
                ixtadorArc.BoundingRectangle(ixtadorRectangle);
                AddShapePoint(ixtadorRectangle.Min, lowerLeftPoint, upperRightPoint);
                AddShapePoint(ixtadorRectangle.Max, lowerLeftPoint, upperRightPoint);
            }
            else if (shape.Type == ShapeType.Circle)
            {
                Circle circle = shape as Circle;
                // A circle adds its axis-aligned box. For example, centre (5,5) with radius 2
                // gives (3,3) to (7,7).
                AddShapePoint(circle.Center.X - circle.Radius, circle.Center.Y - circle.Radius, lowerLeftPoint, upperRightPoint);
                AddShapePoint(circle.Center.X + circle.Radius, circle.Center.Y + circle.Radius, lowerLeftPoint, upperRightPoint);
            }
            else if (shape.Type == ShapeType.Group)
            {
                Group group = shape as Group;
                foreach (ShapeBase shapeInGroup in group.Shapes)
                {
                    // Groups and hatches recurse, so nested shapes of any depth are included.
                    AddPoints(shapeInGroup, lowerLeftPoint, upperRightPoint);
                }
            }
            else if (shape.Type == ShapeType.Hatch)
            {
                Hatch hatch = shape as Hatch;
                foreach (ShapeBase shapeInHatch in hatch.Shapes)
                {
                    AddPoints(shapeInHatch, lowerLeftPoint, upperRightPoint);
                }
            }
            else if (shape.Type == ShapeType.Block)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Get the scannable object.
        /// </summary>
        /// <param name="dotDuration"> The dot duration for dots in generated objects.</param>
        /// <returns> Scannable object.</returns>
        public IScannable GetScannableObject(int dotDuration)
        {
            // With an identity matrix the coordinates pass through unchanged and stay in the
            // document unit.
            return new ScannableObject(mShapes, new Matrix(), dotDuration, mDistanceUnit);
        }

        /// <summary>
        /// Use the transformation matrix to convert the local coordinate point to 
        /// the scan local coordinate in the file reader.
        /// </summary>
        /// <param name="matrix">The matrix to operate the transformation.</param>
        /// <param name="dotDuration"> The dot duration for dots in generated objects.</param>
        /// <returns>The scannable object.</returns>
        public IScannable GetTransformedScannableObject(Matrix matrix, int dotDuration)
        {
            return new ScannableObject(mShapes, matrix, dotDuration, mDistanceUnit);
        }

        /// <summary>
        /// Use the view box to transform the vector to fit between the minX, maxX, minY, maxY.
        /// </summary>
        /// <param name="fitBoxUnit">The distance unit of the view box.</param>
        /// <param name="fitBoxX">The X coordinate of the view box.</param>
        /// <param name="fitBoxY">The Y coordinate of the view box.</param>
        /// <param name="fitBoxWidth">The width of the view box.</param>
        /// <param name="fitBoxHeight">The height of the view box.</param>
        /// <param name="dotDuration"> The dot duration for dots in generated objects.</param>
        /// <returns> Fit box scannable object.</returns>
        public IScannable GetTransformedScannableObject(DistanceUnit fitBoxUnit, float fitBoxX, float fitBoxY,
                                                        float fitBoxWidth, float fitBoxHeight, int dotDuration)
        {
            Point3D lowerLeft, upperRight;
            // If the box holds NaN or infinity, the fit box and its unit are ignored and the
            // untransformed object is returned.
            if (GetBoundingRectangle(out lowerLeft, out upperRight))
            {
                // The steps take effect in the order written: move the box corner to the origin,
                // scale uniformly, centre along the spare axis, offset by the fit box corner, then
                // convert units. Because the offset comes before the unit scale, fitBoxX and
                // fitBoxY are in the fit box unit.
                Matrix matrix = new Matrix();
                float width = upperRight.X - lowerLeft.X;
                float height = upperRight.Y - lowerLeft.Y;
                float scaleFactor = GetScaleFactor(fitBoxUnit, mDistanceUnit);

                // Translate the lower left corner of the bounding rectangle to the origin point.
                matrix.Translate(-lowerLeft.X, -lowerLeft.Y, MatrixOrder.Prepend);

                // Scaling the vector to fit the ratio between the vector pixel size and the view box.
                if (width / fitBoxWidth < height / fitBoxHeight)
                {
                    // Height fitting.
                    matrix.Scale(fitBoxHeight / height, fitBoxHeight / height, MatrixOrder.Append);
                    // The scaled width is shifted right by half the unused horizontal space, so
                    // the shapes sit centred in the fit box.
                    matrix.Translate((fitBoxWidth - width * fitBoxHeight / height) / 2.0f, 0, MatrixOrder.Append);
                }
                else if (width != 0)
                {
                    // Width fitting.
                    matrix.Scale(fitBoxWidth / width, fitBoxWidth / width, MatrixOrder.Append);
                    // Example: a box from (10,20) to (50,40) placed into a 100 by 100 fit box at
                    // (0,0). The width ratio 0.4 is not below the height ratio 0.2, so the shapes
                    // scale by 2.5. The resulting 50-high shape is shifted up 25, giving x 0..100
                    // and y 25..75 before the unit scale.
                    matrix.Translate(0, (fitBoxHeight - height * fitBoxWidth / width) / 2.0f, MatrixOrder.Append);
                }

                // Translate the lower left corner of the view box to the origin point.
                matrix.Translate(fitBoxX, fitBoxY, MatrixOrder.Append);

                // The distance unit.
                matrix.Scale(scaleFactor, scaleFactor, MatrixOrder.Append);

                return GetTransformedScannableObject(matrix, dotDuration);
            }
            else
            {
                return GetScannableObject(dotDuration);
            }
        }
    }
}
