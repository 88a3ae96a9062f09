namespace Ixtador.Framework.Algorithms
{
    using Ixtador.Framework.Barcode;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Interfaces;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using System;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Defines methods to explodes shapes, group, scaled shapes, rotated shapes.
    /// </summary>
    public sealed partial class ShapeExploder
    {
        private static IShapeExploder shapeExploder;

        private static ExplodePurpose explodePurpose;

        // Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeExploder"/> class.
        /// </summary>
        private ShapeExploder() { }

        // Methods

        /// <summary>
        /// To determine a given shape is closed polyline or not.
        /// </summary>
        ///
        /// <param name="polyline">An input polyline shape.</param>
        ///
        /// <returns>
        /// True for polyline is closed polyline, otherwise false.
        /// </returns>
        private static bool IsClosedPolyline(IxtadorBezierPath polyline)
        {
            // The closed state is taken from the geometry here, not from an IsClosed flag.
            IList<IxtadorPoint> points = polyline.ControlPoints;
            bool isClosed = false;
            // A polyline counts as closed when its first and last points coincide within the
            // helper's tolerance. The list must hold at least one point, since index 0 is read
            // without a count check.
            if (points[0].EqualXY(points[points.Count - 1]))
            {
                isClosed = true;
            }

            return isClosed;
        }

        /// <summary>
        /// Explodes the path.
        /// </summary>
        ///
        /// <param name="path">An input path shape.</param>
        ///
        /// <returns>A List collection of shape.</returns>
        private static List<IxtadorShape> ExplodePath(IxtadorPath path)
        {
            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            for (int index = 0; index < path.SubpathList.Count; index++)
            {
                IxtadorShape shape;
                if (index == 0)
                {
                    // The first element has no predecessor, so it starts at the path's own start
                    // point.
                    shape = path.SubpathList[index].GetShape(path.StartPointOfPath);
                }
                else
                {
                    // Each later element starts where the previous one ends, which keeps the
                    // pieces joined end to end.
                    IxtadorPoint startPoint = new IxtadorPoint(path.SubpathList[index - 1].SubpathEndPoint);
                    // The new start point takes the path start point's vector tolerance, so joined
                    // points are compared with the same tolerance as the path.
                    startPoint.SetVectorTolerance(path.StartPointOfPath.VectorTolerance);
                    shape = path.SubpathList[index].GetShape(startPoint);
                }

                if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    // An elliptical arc ending at exactly 360.0 is a full ellipse. It gets a
                    // standard rotation manipulator, and only exact equality triggers this.
                    if (((IxtadorEllipticalArc)shape).StartAngle + ((IxtadorEllipticalArc)shape).SweepAngle == 360.0)
                    {
                        shape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                    }
                }

                shapeList.Add(shape);
            }

            // A closed path gets one extra line from its last element point back to the start
            // point, so the pieces form a loop.
            if (path.Closed)
            {
                IxtadorLine endLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                // The path indexer is read at the last element index, giving that element's point
                // as the start of the closing line.
                IxtadorPoint startPoint = new IxtadorPoint(path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint);
                startPoint.SetVectorTolerance(path.StartPointOfPath.VectorTolerance);

                endLine.StartPoint.SetPoint(startPoint);
                endLine.EndPoint.SetPoint(path.StartPointOfPath);
                shapeList.Add(endLine);
            }

            return shapeList;
        }

        /// <summary>
        /// Explodes the shape list.
        /// </summary>
        ///
        /// <param name="shapeList">List of input shapes.</param>
        /// <param name="exploededShapeList">List of exploded shapes.</param>
        private static void ExplodeShapeList(IEnumerable<IxtadorShape> shapeList, IList<IxtadorShape> exploededShapeList)
        {
            // This only appends the input shapes in their given order; nothing is exploded or
            // copied here.
            foreach (IxtadorShape shape in shapeList)
            {
                exploededShapeList.Add(shape);
            }
        }

        /// <summary>
        /// Offsets a polyline shape based on the filter offset
        /// </summary>
        ///
        /// <param name="polyline">An input polyline shape.</param>
        /// <param name="filterOffset">Filter offset</param>
        private static void OffsetShapeBasedOnFilterSettings(IxtadorPolyline polyline, float filterOffset)
        {
            // Only the vector tolerance of each point changes, so no point moves despite the
            // method name.
            for (int index = 0; index < polyline.Vertices.Count; index++)
            {
                polyline.Vertices[index].SetVectorTolerance(filterOffset);
            }
        }

        /// <summary>
        /// Offsets a line shape based on the filter offset
        /// </summary>
        ///
        /// <param name="line">An line shape.</param>
        /// <param name="filterOffset">Filter offset</param>
        private static void OffsetShapeBasedOnFilterSettings(IxtadorLine line, float filterOffset)
        {
            // Both end points take the same tolerance, so the line is matched consistently at
            // either end.
            line.StartPoint.SetVectorTolerance(filterOffset);
            line.EndPoint.SetVectorTolerance(filterOffset);
        }

        /// <summary>
        /// Gets the transformation matrix for Barcode
        /// </summary>
        ///
        /// <param name="barcode">Barcode</param>
        ///
        /// <returns>Matrix for barcode</returns>
        private static Matrix GetBarcodeMatrix(IxtadorBarcode barcode)
        {
            Matrix barcodeMatrix = new Matrix();

            float barcodeHeight;
            float barcodeWidth;
            int errorIndex;

            // The settings class is chosen by barcode type; the last branch treats every other
            // type as linear. A Settings object of another class makes the cast yield null and the
            // property read throw.
            if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
            {
                barcodeHeight = (barcode.BarcodeSettings as DataMatrixSettings).Height;
                barcodeWidth = barcode.GetBarcodeData(out errorIndex).BarcodeWidth;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrixRectangle)
            {
                barcodeHeight = (barcode.BarcodeSettings as DataMatrixSettings).Height;
                barcodeWidth = barcode.GetBarcodeData(out errorIndex).BarcodeWidth;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
            {
                barcodeHeight = (barcode.BarcodeSettings as QRCodeSettings).Height;
                barcodeWidth = barcode.GetBarcodeData(out errorIndex).BarcodeWidth;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
            {
                barcodeHeight = (barcode.BarcodeSettings as MicroQRCodeSettings).Height;
                barcodeWidth = barcode.GetBarcodeData(out errorIndex).BarcodeWidth;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
            {
                barcodeHeight = (barcode.BarcodeSettings as PDF417BarcodeSetting).Height;
                barcodeWidth = barcode.GetBarcodeData(out errorIndex).BarcodeWidth;
            }
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
            {
                barcodeHeight = (barcode.BarcodeSettings as MacroPDF417BarcodeSetting).Height;
                barcodeWidth = barcode.GetBarcodeData(out errorIndex).BarcodeWidth;
            }
            else
            {
                barcodeHeight = (barcode.BarcodeSettings as LinearBarcodeSettings).Height;
                barcodeWidth = barcode.GetBarcodeData(out errorIndex).BarcodeWidth;
            }

            // A width or height of zero or less returns the identity matrix, so no mirror,
            // rotation or offset is applied.
            if (barcodeWidth > 0.0f)
            {
                if (barcodeHeight > 0.0f)
                {
                    if (barcode.FlipHorizontally)
                    {
                        // The mirror scale is prepended so it acts first, in the barcode's own
                        // coordinates. The appended translate then shifts the flipped image back
                        // into 0..width. Example: width 50, x = 10 gives -10, then 40.
                        barcodeMatrix.Scale(-1f, 1f, MatrixOrder.Prepend);
                        barcodeMatrix.Translate(barcodeWidth, 0f, MatrixOrder.Append);
                    }

                    if (barcode.FlipVertically)
                    {
                        // The vertical mirror works the same way on y: with height 30, y = 5 gives
                        // -5, then 25. Both mirrors can be combined.
                        barcodeMatrix.Scale(1f, -1f, MatrixOrder.Prepend);
                        barcodeMatrix.Translate(0f, barcodeHeight, MatrixOrder.Append);
                    }

                    // Rotation and the rotation offset are appended after the mirrors, so
                    // mirroring happens in the unrotated frame and the offset moves the final
                    // result.
                    barcodeMatrix.Rotate(barcode.Angle * 180f / (float)Math.PI, MatrixOrder.Append);
                    barcodeMatrix.Translate(barcode.Location.X, barcode.Location.Y, MatrixOrder.Append);
                }
            }

            return barcodeMatrix;
        }

        /// <summary>
        /// The scale value of the matrix.
        /// </summary>
        private static float GetScale(float value, Matrix matrix)
        {
            // The same length is mapped along the x axis and along the y axis, and the longer
            // mapped length sets the divisor.
            IxtadorPoint pointOne = IxtadorPoint.Create(value, 0.0f);
            pointOne.Transform(matrix);

            float upperScaleValue = pointOne.Distance(0.0f, 0.0f);

            IxtadorPoint pointTwo = IxtadorPoint.Create(0.0f, value);
            pointTwo.Transform(matrix);

            float lowerScaleValue = pointTwo.Distance(0.0f, 0.0f);
            float maximumScaleValue = Math.Max(upperScaleValue, lowerScaleValue);
            // This gives the inverse of the larger axis scale. Example: a matrix scaling x by 2
            // and y by 3 with value 1 gives lengths 2 and 3, so the result is 1/3. A value of 0
            // gives 0/0, which is NaN.
            return value / maximumScaleValue;
        }

        // Static Methods

        /// <summary>
        /// Explodes shapes based on the given option.
        /// </summary>
        ///
        /// <param name="shape">An input shape.</param>
        /// <param name="option">Determines the way a shape to be exploded.</param>
        /// <param name="forceToExplode">
        /// To Explodes the shape.
        /// </param>
        ///
        /// <param name="minimumSegmentSize">Value for Filter Offset</param>
        /// <returns>Shape hierarchy list of the exploded shape, or null for an unknown option.</returns>
        /// <exception cref = "ArgumentOutOfRangeException">
        /// If the minimum segment size is zero.
        /// </exception>
        public static ShapeExplodeResult ExplodeShapes(IxtadorShape shape, ExplodeOption option, bool forceToExplode, float minimumSegmentSize)
        {
            // The purpose is held in a static field that the custom exploder reads. This overload
            // always resets it to BoundingBox, and concurrent calls share that one field.
            explodePurpose = ExplodePurpose.BoundingBox;

            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            shapeList.Add(shape);

            // Only an exact zero is rejected; negative sizes pass through unchanged as the filter
            // offset.
            if (minimumSegmentSize == 0.0f)
            {
                throw new ArgumentOutOfRangeException("minimumSegmentSize", minimumSegmentSize, "minimumSegmentSize=");
            }

            switch (option)
            {
                case ExplodeOption.DotsAndLines:
                case ExplodeOption.EXPLODE_ALL:
                case ExplodeOption.StandardLines:
                    return ShapeExploder.ExplodeDotsAndLines(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsAndPolylines:
                case ExplodeOption.ToPolylines:
                case ExplodeOption.None:
                case ExplodeOption.Default:
                case ExplodeOption.AllPoints:
                case ExplodeOption.NumberOfPoints:
                case ExplodeOption.PointBased:
                case ExplodeOption.PreserveLine:
                    return ShapeExploder.ExplodeDotsAndPolylines(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.ExplodeHatches:
                    return ShapeExploder.ExplodeDotsAndPolylines(ShapeExploder.ExplodeHatches(shapeList), forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsLinesAndArcs:
                case ExplodeOption.Strict:
                    return ShapeExploder.ExplodeDotsLinesAndArcs(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsLinesPolylinesAndArcs:
                    return ShapeExploder.ExplodeDotsLinesPolylinesAndArcs(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.OneLevel:
                    return ShapeExploder.ExplodeOneLevel(shapeList, forceToExplode, minimumSegmentSize);
            }

            // An option outside the handled set returns null rather than an empty result, so
            // callers must check for null.
            return null;
        }

        /// <summary>
        /// Explodes shapes based on the given option.
        /// </summary>
        ///
        /// <param name="shape">An input shape.</param>
        /// <param name="option">Determines the way a shape to be exploded.</param>
        /// <param name="explodePurpose">Exploding Boundary box or Centrelines etc.</param>
        /// <param name="forceToExplode">
        /// To Explodes the shape.
        /// </param>
        ///
        /// <param name="minimumSegmentSize">Value for Filter Offset</param>
        /// <returns>Shape hierarchy list of the exploded shape, or null for an unknown option.</returns>
        /// <exception cref = "ArgumentOutOfRangeException">
        /// If the minimum segment size is zero.
        /// </exception>
        public static ShapeExplodeResult ExplodeShapes(IxtadorShape shape, ExplodeOption option, ExplodePurpose explodePurpose, bool forceToExplode, float minimumSegmentSize)
        {
            // This stores the purpose in the static field that later calls to the custom exploder
            // read. It stays set until another call changes it.
            ShapeExploder.explodePurpose = explodePurpose;

            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            shapeList.Add(shape);

            if (minimumSegmentSize == 0.0f)
            {
                throw new ArgumentOutOfRangeException("minimumSegmentSize", minimumSegmentSize, "minimumSegmentSize=");
            }

            switch (option)
            {
                case ExplodeOption.DotsAndLines:
                    return ShapeExploder.ExplodeDotsAndLines(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsAndPolylines:
                case ExplodeOption.SplitCircleAndArcByAngle:
                    return ShapeExploder.ExplodeDotsAndPolylines(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsLinesAndArcs:
                    return ShapeExploder.ExplodeDotsLinesAndArcs(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsLinesPolylinesAndArcs:
                    return ShapeExploder.ExplodeDotsLinesPolylinesAndArcs(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.OneLevel:
                    return ShapeExploder.ExplodeOneLevel(shapeList, forceToExplode, minimumSegmentSize);
            }

            return null;
        }

        /// <summary>
        /// Explodes shapes based on the given explode option.
        /// </summary>
        ///
        /// <param name="shapeList">An input list of shape.</param>
        /// <param name="option">Determines the way a shape to be exploded.</param>
        /// <param name="forceToExplode">
        /// To Explodes the shape.
        /// </param>
        /// <param name="minimumSegmentSize">Value for Filter Offset</param>
        ///
        /// <returns>Shape hierarchy list of the exploded shape, or null for an unknown option.</returns>
        /// <exception cref = "ArgumentOutOfRangeException">
        /// If the minimum segment size is zero.
        /// </exception>
        public static ShapeExplodeResult ExplodeShapes(IEnumerable<IxtadorShape> shapeList, ExplodeOption option, bool forceToExplode, float minimumSegmentSize)
        {
            // This overload does not touch the static purpose, so the last value set by an earlier
            // call stays in effect.
            if (minimumSegmentSize == 0.0f)
            {
                throw new ArgumentOutOfRangeException("minimumSegmentSize", minimumSegmentSize, "minimumSegmentSize=");
            }

            switch (option)
            {
                case ExplodeOption.DotsAndLines:
                    return ShapeExploder.ExplodeDotsAndLines(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsAndPolylines:
                    return ShapeExploder.ExplodeDotsAndPolylines(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsLinesAndArcs:
                    return ShapeExploder.ExplodeDotsLinesAndArcs(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.DotsLinesPolylinesAndArcs:
                    return ShapeExploder.ExplodeDotsLinesPolylinesAndArcs(shapeList, forceToExplode, minimumSegmentSize);

                case ExplodeOption.OneLevel:
                    return ShapeExploder.ExplodeOneLevel(shapeList, forceToExplode, minimumSegmentSize);
            }

            return null;
        }

        /// <summary>
        /// Set Custom Shape Exploder
        /// </summary>
        ///
        /// <param name="customShapeExploder">Custom Shape Exploder</param>
        public static void SetCustomExploder(IShapeExploder customShapeExploder)
        {
            // The exploder is held statically for all callers. It handles only shape types the
            // built-in dispatch does not recognise, and passing null turns that fallback off.
            shapeExploder = customShapeExploder;
        }

        /// <summary>
        /// Explodes the dots and lines.
        /// </summary>
        ///
        /// <param name="shapeList">An input list of shapes.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        /// <param name="filterOffset">Value for Filter Offset</param>
        ///
        /// <returns>Shape hierarchy list of the exploded shape.</returns>
        private static ShapeExplodeResult ExplodeDotsAndLines(IEnumerable<IxtadorShape> shapeList, bool forceToExplode, float filterOffset)
        {
            ShapeExplodeResult shapeExplodeResult = new ShapeExplodeResult();

            foreach (IxtadorShape shape in shapeList)
            {
                // A true result means the shape was handled, and its pieces are already in the
                // result lists. The source shape itself is recorded under ExplodedShapes.
                if (ShapeExploder.ExplodeDotsAndLines(shape, shapeExplodeResult, filterOffset, forceToExplode))
                {
                    shapeExplodeResult.ExplodedShapes.Add(shape);
                    continue;
                }

                // A shape that could not be exploded is kept whole as a box. Arcs and elliptical
                // arcs are not also given as centrelines here.
                shapeExplodeResult.Boxes.Add(shape);
                if (shape.ShapeType != IxtadorShapeType.EllipticalArc)
                {
                    shapeExplodeResult.Centrelines.Add(shape);
                }

                // With forced explosion, even an unexploded shape's original is listed among the
                // explosions.
                if (forceToExplode)
                {
                    shapeExplodeResult.Explosions.Add(shape);
                }
            }

            return shapeExplodeResult;
        }

        /// <summary>
        /// Explodes the dots lines and arcs.
        /// </summary>
        ///
        /// <param name="shapeList">An input list of shapes.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        /// <param name="filterOffset">Value for Filter Offset</param>
        ///
        /// <returns>Shape hierarchy list of the exploded shape.</returns>
        private static ShapeExplodeResult ExplodeDotsLinesAndArcs(IEnumerable<IxtadorShape> shapeList, bool forceToExplode, float filterOffset)
        {
            ShapeExplodeResult shapeExplodeResult = new ShapeExplodeResult();

            foreach (IxtadorShape shape in shapeList)
            {
                if (ShapeExploder.ExplodeDotsLinesAndArcs(shape, shapeExplodeResult, filterOffset, forceToExplode))
                {
                    shapeExplodeResult.ExplodedShapes.Add(shape);
                    continue;
                }

                shapeExplodeResult.Boxes.Add(shape);
                // Circles, arcs and full 360-degree elliptical arcs are kept out of the
                // centrelines in this mode. Partial elliptical arcs are still included.
                if ((shape.ShapeType != IxtadorShapeType.EllipticalArc || (shape as IxtadorEllipticalArc).StartAngle + (shape as IxtadorEllipticalArc).SweepAngle != 360.0))
                {
                    shapeExplodeResult.Centrelines.Add(shape);
                }

                if (forceToExplode)
                {
                    shapeExplodeResult.Explosions.Add(shape);
                }
            }

            return shapeExplodeResult;
        }

        /// <summary>
        /// Explodes the dots lines polylines and arcs.
        /// </summary>
        ///
        /// <param name="shapeList">An input list of shapes.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        /// <param name="filterOffset">Value for Filter Offset</param>
        ///
        /// <returns>Shape hierarchy list of the exploded shape.</returns>
        private static ShapeExplodeResult ExplodeDotsLinesPolylinesAndArcs(IEnumerable<IxtadorShape> shapeList, bool forceToExplode, float filterOffset)
        {
            ShapeExplodeResult shapeExplodeResult = new ShapeExplodeResult();

            foreach (IxtadorShape shape in shapeList)
            {
                if (ShapeExploder.ExplodeDotsLinesPolylinesAndArcs(shape, shapeExplodeResult, filterOffset, forceToExplode))
                {
                    shapeExplodeResult.ExplodedShapes.Add(shape);
                    continue;
                }

                shapeExplodeResult.Boxes.Add(shape);
                // Arcs, polylines, Bezier paths and full elliptical arcs are left out of the
                // centrelines in this mode.
                if (shape.ShapeType != IxtadorShapeType.Polyline && (shape.ShapeType != IxtadorShapeType.EllipticalArc || (shape as IxtadorEllipticalArc).StartAngle + (shape as IxtadorEllipticalArc).SweepAngle != 360.0) && shape.ShapeType != IxtadorShapeType.BezierPath)
                {
                    shapeExplodeResult.Centrelines.Add(shape);
                }

                if (forceToExplode)
                {
                    shapeExplodeResult.Explosions.Add(shape);
                }
            }

            return shapeExplodeResult;
        }

        /// <summary>
        /// Explodes the dots and polylines.
        /// </summary>
        ///
        /// <param name="shapeList">An input list of shapes.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        /// <param name="filterOffset">Value for Filter Offset</param>
        ///
        /// <returns>
        /// Shape hierarchy list of the exploded shape.
        /// </returns>
        private static ShapeExplodeResult ExplodeDotsAndPolylines(IEnumerable<IxtadorShape> shapeList, bool forceToExplode, float filterOffset)
        {
            ShapeExplodeResult shapeExplodeResult = new ShapeExplodeResult();

            foreach (IxtadorShape shape in shapeList)
            {
                if (ExplodeDotsAndPolylines(shape, shapeExplodeResult, filterOffset, forceToExplode))
                {
                    shapeExplodeResult.ExplodedShapes.Add(shape);
                    continue;
                }

                shapeExplodeResult.Boxes.Add(shape);
                // Only polylines and Bezier paths are kept out of the centrelines in this mode.
                // Every other unexploded shape is added.
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                    case IxtadorShapeType.BezierPath:
                        break;
                    default:
                        shapeExplodeResult.Centrelines.Add(shape);
                        break;
                }

                if (forceToExplode)
                {
                    shapeExplodeResult.Explosions.Add(shape);
                }
            }

            return shapeExplodeResult;
        }

        /// <summary>
        /// Explodes the one level.
        /// </summary>
        ///
        /// <param name="shapeList">An input list of shapes.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        /// <param name="filterOffset">Value for Filter Offset</param>
        ///
        /// <returns>
        /// Shape hierarchy list of the exploded shape.
        /// </returns>
        private static ShapeExplodeResult ExplodeOneLevel(IEnumerable<IxtadorShape> shapeList, bool forceToExplode, float filterOffset)
        {
            ShapeExplodeResult shapeExplodeResult = new ShapeExplodeResult();

            foreach (IxtadorShape shape in shapeList)
            {
                // One-level explosion takes no forced flag and adds no centrelines for unexploded
                // shapes; they go only to boxes and, when forced, to explosions.
                if (ShapeExploder.ExplodeOneLevel(shape, shapeExplodeResult, filterOffset))
                {
                    shapeExplodeResult.ExplodedShapes.Add(shape);
                    continue;
                }

                shapeExplodeResult.Boxes.Add(shape);
                if (forceToExplode)
                {
                    shapeExplodeResult.Explosions.Add(shape);
                }
            }

            return shapeExplodeResult;
        }

        /// <summary>
        /// Explodes the shape list
        /// </summary>
        ///
        /// <param name="shape">An input shape.</param>
        /// <param name="shapeResult">An output dictionary of shape hierarchy.</param>
        /// <param name="filterOffset">Value for Filter Offset</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        ///
        /// <returns>True for the status.</returns>
        /// <remarks>
        /// Explodes the lines and dots from shapes, if the preferred conditions are made.
        /// </remarks>
        private static bool ExplodeDotsAndLines(IxtadorShape shape, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            IList<IxtadorShape> shapeHierarchy = shapeResult.Explosions;
            // A point or line is already a dot or a line, so it goes into the explosions as it is.
            if (shape.ShapeType == IxtadorShapeType.Dot || shape.ShapeType == IxtadorShapeType.Line)
            {
                shapeHierarchy.Add(shape);
                return true;
            }

            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                return ShapeExploder.ExplodeEllipticalArc((IxtadorEllipticalArc)shape, shapeHierarchy, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                return ShapeExploder.ExplodePolyline((IxtadorPolyline)shape, shapeHierarchy);
            }

            if (shape.ShapeType == IxtadorShapeType.Group)
            {
                return ShapeExploder.ExplodeGroup((IxtadorGroup)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.RectangularArray)
            {
                return ShapeExploder.ExplodeRectangularArray((IxtadorRectangularArray)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.PolarArray)
            {
                return ShapeExploder.ExplodePolarArray((IxtadorPolarArray)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.Hatch)
            {
                return ShapeExploder.ExplodeHatch((IxtadorHatch)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.SimpleText)
            {
                return ShapeExploder.ExplodeSimpletext((IxtadorSimpleText)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                return ShapeExploder.ExplodePolyline((IxtadorBezierPath)shape, shapeHierarchy, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Path)
            {
                return ShapeExploder.ExplodePath((IxtadorPath)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.Logo)
            {
                return ShapeExploder.ExplodeLogo((IxtadorLogo)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Text)
            {
                return ShapeExploder.ExplodeText((IxtadorText)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                return ShapeExploder.ExplodePathText((IxtadorPathText)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Spiral)
            {
                return ShapeExploder.ExplodeSpiral((IxtadorSpiral)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Barcode)
            {
                return ShapeExploder.ExplodeBarcode((IxtadorBarcode)shape, shapeResult);
            }

            // Types not listed above go to the custom exploder when one is set, together with the
            // current static purpose.
            if (shapeExploder != null)
            {
                return shapeExploder.ExplodeToDotsAndLines(shape, ShapeExploder.explodePurpose, shapeResult, filterOffset);
            }

            // With no custom exploder, an unknown type still reports success, so it is neither
            // boxed nor added as a centreline.
            return true;
        }

        /// <summary>
        /// Explodes a shape held by a group or an array,
        /// keeping dots and lines as they are.
        /// </summary>
        ///
        /// <param name="shape">An input shape.</param>
        /// <param name="shapeResult">An output dictionary of shape hierarchy.</param>
        /// <param name="filterOffset">Value for Filter Offset</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        ///
        /// <returns>True for the status.</returns>
        private static bool ExplodeChildShape(IxtadorShape shape, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            IList<IxtadorShape> shapeHierarchy = shapeResult.Explosions;
            // A point or line inside a group or array is already simple, so its original goes
            // straight into the explosions.
            if (shape.ShapeType == IxtadorShapeType.Dot || shape.ShapeType == IxtadorShapeType.Line)
            {
                shapeHierarchy.Add(shape);
                return true;
            }

            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                return ShapeExploder.ExplodeEllipticalArc((IxtadorEllipticalArc)shape, shapeHierarchy, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                return ShapeExploder.ExplodePolyline((IxtadorPolyline)shape, shapeHierarchy);
            }

            if (shape.ShapeType == IxtadorShapeType.Group)
            {
                return ShapeExploder.ExplodeGroup((IxtadorGroup)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.RectangularArray)
            {
                return ShapeExploder.ExplodeRectangularArray((IxtadorRectangularArray)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.PolarArray)
            {
                return ShapeExploder.ExplodePolarArray((IxtadorPolarArray)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.Hatch)
            {
                return ShapeExploder.ExplodeHatch((IxtadorHatch)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.SimpleText)
            {
                return ShapeExploder.ExplodeSimpletext((IxtadorSimpleText)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                return ShapeExploder.ExplodePolyline((IxtadorBezierPath)shape, shapeHierarchy, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Path)
            {
                return ShapeExploder.ExplodePath((IxtadorPath)shape, shapeResult, filterOffset, forceToExplode);
            }

            if (shape.ShapeType == IxtadorShapeType.Logo)
            {
                return ShapeExploder.ExplodeLogo((IxtadorLogo)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Text)
            {
                return ShapeExploder.ExplodeText((IxtadorText)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                return ShapeExploder.ExplodePathText((IxtadorPathText)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Spiral)
            {
                return ShapeExploder.ExplodeSpiral((IxtadorSpiral)shape, shapeResult, filterOffset);
            }

            if (shape.ShapeType == IxtadorShapeType.Barcode)
            {
                return ShapeExploder.ExplodeBarcode((IxtadorBarcode)shape, shapeResult);
            }

            if (shapeExploder != null)
            {
                return shapeExploder.ExplodeToDotsAndLines(shape, ShapeExploder.explodePurpose, shapeResult, filterOffset);
            }

            // As at top level, an unknown type with no custom exploder is treated as handled and
            // adds nothing.
            return true;
        }

        /// <summary>
        /// Explodes the rectangular array.
        /// </summary>
        ///
        /// <param name="rectArray">An input rectangular array.</param>
        /// <param name="shapeResult">Output shape result.</param>
        /// <param name="filterOffset">The filter offset.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        ///
        /// <returns>
        /// True the state of shape.
        /// </returns>
        private static bool ExplodeRectangularArray(IxtadorRectangularArray rectArray, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            foreach (IxtadorShape shape in rectArray.ExplodedArrayShapes)
            {
                // A child that cannot be exploded is kept as a centreline, and also as an
                // explosion when forced. Nested groups and arrays recurse through
                // ExplodeChildShape.
                if (!ExplodeChildShape(shape, shapeResult, filterOffset, forceToExplode))
                {
                    shapeResult.Centrelines.Add(shape);
                    if (forceToExplode)
                    {
                        shapeResult.Explosions.Add(shape);
                    }
                }
            }

            // This always returns true, so the array itself is never boxed, even when it is empty.
            return true;
        }

        /// <summary>
        /// Explodes the polar array.
        /// </summary>
        ///
        /// <param name="polarArray">An input polar array.</param>
        /// <param name="shapeResult">Output shape result.</param>
        /// <param name="filterOffset">The filter offset.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        ///
        /// <returns>
        /// True the state of shape.
        /// </returns>
        private static bool ExplodePolarArray(IxtadorPolarArray polarArray, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            foreach (IxtadorShape shape in polarArray.ExplodedArrayShapes)
            {
                if (!ExplodeChildShape(shape, shapeResult, filterOffset, forceToExplode))
                {
                    shapeResult.Centrelines.Add(shape);
                    if (forceToExplode)
                    {
                        shapeResult.Explosions.Add(shape);
                    }
                }
            }

            // This always returns true, so a polar array is never boxed, even when it has no
            // shapes.
            return true;
        }

        /// <summary>
        /// Explodes the group.
        /// </summary>
        ///
        /// <param name="shape">An input group shape.</param>
        /// <param name="shapeResult">An output dictionary of shape hierarchy.</param>
        /// <param name="filterOffset">The filter offset.</param>
        /// <param name="forceToExplode">To Explodes the shape.</param>
        ///
        /// <returns>True for the status.</returns>
        private static bool ExplodeGroup(IxtadorGroup shape, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            foreach (IxtadorShape subShape in shape.ShapeList)
            {
                // Sub-shapes are handled in array order, and nested groups recurse through
                // ExplodeChildShape.
                if (!ExplodeChildShape(subShape, shapeResult, filterOffset, forceToExplode))
                {
                    shapeResult.Centrelines.Add(subShape);
                    if (forceToExplode)
                    {
                        shapeResult.Explosions.Add(subShape);
                    }
                }
            }

            // This always returns true, so a group is never boxed, even when it is empty.
            return true;
        }

        /// <summary>
        /// Explodes the shape to polyline.
        /// </summary>
        ///
        /// <param name="polyline">An input polyline shape.</param>
        /// <param name="shapeResult">An output dictionary to update shape.</param>
        ///
        /// <returns>
        /// Returns true to signify method success.
        /// </returns>
        private static bool ExplodePolyline(IxtadorPolyline polyline, IList<IxtadorShape> shapeResult)
        {
            IList<IxtadorPoint> points = polyline.Vertices;
            // This makes one line per pair of neighbouring points, so n points give n - 1 lines.
            // Empty or single-point lists give none.
            for (int index = 0; index < points.Count - 1; index++)
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                // The line's own points take the vertex values through SetPoint, so the polyline's
                // points are not placed in the line.
                line.StartPoint.SetPoint(points[index]);
                line.EndPoint.SetPoint(points[index + 1]);

                shapeResult.Add(line);
            }

            if (polyline.Closed)
            {
                // A closing line needs at least two points. With exactly two, it runs back over
                // the first segment in reverse.
                if (points.Count > 1)
                {
                    IxtadorLine endLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                    endLine.StartPoint.SetPoint(points[points.Count - 1]);
                    endLine.EndPoint.SetPoint(points[0]);

                    shapeResult.Add(endLine);
                }
            }

            // This always returns true, even when no line was produced.
            return true;
        }
    }
}
