using System.Drawing.Drawing2D;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Math = Ixtador.Framework.Util.PathTextMath;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Static helpers that flatten the shape under a path text into a polyline and measure
    /// positions and lengths along it. The private constructor keeps the class from being
    /// instantiated.
    /// </summary>
    public sealed class PathTextUtil
    {
        /// <summary>
        /// The path under the text flattened along the text direction, as x, y pairs, and its
        /// length: what the layout engine (PictTextUtil) places the characters on.
        /// </summary>
        public static float[] GetXComponentOfPath(IxtadorPathText pathText, out float pathLength)
        {
            float textStartOffsetAlongShape;
            pathLength = FindLengthOfShape(pathText.Path, pathText.TextDirection);
            return CreateRealPointsAlongPathText(pathText, out textStartOffsetAlongShape);
        }

        private PathTextUtil()
        {
            //empty
        }

        /// <summary>
        /// Returns null when the geometry is invalid or the shape type has no case below. Every
        /// public caller checks for null before using the result.
        /// </summary>
        private static IxtadorPolyline ConvertPathTextShapeToPolyline(IxtadorShape pathTextShape)
        {
            IxtadorPolyline ixtadorPolyline = null;
            var defaultAngularToleranceRadians = 2.5f * Algorithms.Constants.PI / 180f;

            var pathTextRectangle = new IxtadorRectangle();
            if (pathTextShape.Boundary(pathTextRectangle))
            {
                // The tolerance handed to the curve converters is the bounding-box diagonal scaled
                // by TWO_OVER_ONE. For a 3 x 4 rectangle the diagonal is 5 before that scaling.
                var pathTextReferenceShapeDiagonalLength = (float)System.Math.Sqrt(pathTextRectangle.width * pathTextRectangle.width
                                                                    + pathTextRectangle.height * pathTextRectangle.height)
                                                                    * Algorithms.Constants.TWO_OVER_ONE;
                // A zero-sized box would give a zero tolerance, so SMALLEST_ANGULAR_TOLERANCE is
                // used instead and the explode step always gets a non-zero value.
                pathTextReferenceShapeDiagonalLength = pathTextReferenceShapeDiagonalLength == 0
                                                       ? Algorithms.Constants.SMALLEST_ANGULAR_TOLERANCE
                                                       : pathTextReferenceShapeDiagonalLength;
                var shapeType = pathTextShape.ShapeType;
                switch (shapeType)
                {
                    case IxtadorShapeType.Line:
                        ixtadorPolyline = ConvertLineToPolyline((IxtadorLine)pathTextShape);
                        break;
                    case IxtadorShapeType.Polyline:
                        ixtadorPolyline = ConvertPolylineToPolyline((IxtadorPolyline)pathTextShape);
                        break;
                    case IxtadorShapeType.Path:
                        ixtadorPolyline = ConvertShapeToPolyline((IxtadorPath)pathTextShape, pathTextReferenceShapeDiagonalLength);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        ixtadorPolyline = ConvertShapeToPolyline((IxtadorEllipticalArc)pathTextShape, pathTextReferenceShapeDiagonalLength);
                        break;
                    case IxtadorShapeType.BezierPath:
                        ixtadorPolyline = ConvertShapeToPolyline((IxtadorBezierPath)pathTextShape, pathTextReferenceShapeDiagonalLength);
                        break;
                    case IxtadorShapeType.Spiral:
                        ixtadorPolyline = ConvertShapeToPolyline((IxtadorSpiral)pathTextShape, pathTextReferenceShapeDiagonalLength);
                        break;
                    default:
                        //no implementation
                        break;
                }
            }
            return ixtadorPolyline;
        }

        /// <summary>
        /// The two end points are cloned, so later reversal or insertion on the result never moves
        /// the original line.
        /// </summary>
        private static IxtadorPolyline ConvertLineToPolyline(IxtadorLine pathTextShape)
        {
            var convertedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            var vertices = new List<IxtadorPoint>();
            vertices.Add(pathTextShape.StartPoint.Clone());
            vertices.Add(pathTextShape.EndPoint.Clone());
            convertedPolyline.Vertices = vertices;
            return convertedPolyline;
        }

        /// <summary>
        /// The vertices are copied and the closed flag is kept, because length and projection add a
        /// wrap-around segment only for closed polylines.
        /// </summary>
        private static IxtadorPolyline ConvertPolylineToPolyline(IxtadorPolyline pathTextShape)
        {
            var convertedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            convertedPolyline.Vertices = Ixtador.Framework.Shapes.IxtadorPoint.ClonePoints(pathTextShape.Vertices);
            convertedPolyline.Closed = pathTextShape.Closed;
            return convertedPolyline;
        }

        /// <summary>
        /// Three-point arcs and the other arc kinds are split here because they are exploded by
        /// different methods.
        /// </summary>
        private static IxtadorPolyline ConvertShapeToPolyline(IxtadorEllipticalArc pathTextShape, float angularTolerance)
        {
            IxtadorPolyline ixtadorPolyline;

            if (pathTextShape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc
                || pathTextShape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
            {
                ixtadorPolyline = ConvertEllipticalArc3PToPolyline(pathTextShape, angularTolerance);
            }
            else
            {
                ixtadorPolyline = ExplodeNonFullEllipticalArcToPolyline(pathTextShape, angularTolerance);
            }

            return ixtadorPolyline;
        }

        /// <summary>
        /// Flattens a Bézier path into one polyline made from the vertices of its exploded line
        /// pieces.
        /// </summary>
        private static IxtadorPolyline ConvertShapeToPolyline(IxtadorBezierPath pathTextShape, float angularTolerance)
        {
            var ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            // With two or fewer control points nothing is exploded, and the polyline is returned
            // as the factory created it.
            if (pathTextShape.ControlPoints.Count > Constants.TWO)
            {
                var explodeEllipticalArcResult = ShapeExploder.ExplodeShapes(pathTextShape, ExplodeOption.DotsAndPolylines, false, angularTolerance);
                var explodedShapeVerticesList = new List<IxtadorPoint>();
                
                //collect exploded shape vertices
                for (int i = Constants.ZERO; i < explodeEllipticalArcResult.ResultShapes.Count; ++i)
                {
                    // Only Line pieces are collected, so any other kind of exploded piece adds no
                    // vertices.
                    if (explodeEllipticalArcResult.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline)
                    {
                        explodedShapeVerticesList.AddRange(((IxtadorPolyline)explodeEllipticalArcResult.ResultShapes[i]).Vertices);
                    }
                }

                // Set if the shape is closed
                ixtadorPolyline.Closed = BezierPathHasSameStartAndEndPoints(pathTextShape);
                ixtadorPolyline.Vertices = explodedShapeVerticesList;
            }
            return ixtadorPolyline;
        }

        /// <summary>
        /// Unlike the other converters, a spiral copies its own isClosed flag.
        /// </summary>
        private static IxtadorPolyline ConvertShapeToPolyline(IxtadorSpiral pathTextShape, float angularTolerance)
        {
            var ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            var explodeEllipticalArcResult = ShapeExploder.ExplodeShapes(pathTextShape, ExplodeOption.DotsAndPolylines, false, angularTolerance);
            var explodedShapeVerticesList = new List<IxtadorPoint>();

            //collect exploded shape vertices
            for (int i = Constants.ZERO; i < explodeEllipticalArcResult.ResultShapes.Count; ++i)
            {
                if (explodeEllipticalArcResult.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline)
                {
                    explodedShapeVerticesList.AddRange(((IxtadorPolyline)explodeEllipticalArcResult.ResultShapes[i]).Vertices);
                }
            }
            ixtadorPolyline.Closed = pathTextShape.ReturnToStart;
            ixtadorPolyline.Vertices = explodedShapeVerticesList;
            return ixtadorPolyline;
        }

        /// <summary>
        /// A zero sweep leaves the polyline as the factory created it. An arc result is always
        /// marked open.
        /// </summary>
        private static IxtadorPolyline ConvertEllipticalArc3PToPolyline(IxtadorEllipticalArc pathTextShape, float angularTolerance)
        {
            var ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            if (pathTextShape.SweepAngle != Constants.ZERO_DEGREES)
            {
                var explodeEllipticalArcResult = ShapeExploder.ExplodeShapes(pathTextShape, ExplodeOption.DotsAndPolylines, false, angularTolerance);
                var explodedShapeVerticesList = new List<IxtadorPoint>();

                //collect exploded shape vertices
                for (int i = Constants.ZERO; i < explodeEllipticalArcResult.ResultShapes.Count; ++i)
                {
                    if (explodeEllipticalArcResult.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline)
                    {
                        explodedShapeVerticesList.AddRange(((IxtadorPolyline)explodeEllipticalArcResult.ResultShapes[i]).Vertices);
                    }
                }

                // Set if the shape is closed
                ixtadorPolyline.Closed = false;
                ixtadorPolyline.Vertices = explodedShapeVerticesList;
            }
            return ixtadorPolyline;
        }

        /// <summary>
        /// Same flattening as the three-point case, for arcs that are not full. A zero sweep gives
        /// a polyline with no exploded vertices.
        /// </summary>
        private static IxtadorPolyline ExplodeNonFullEllipticalArcToPolyline(IxtadorEllipticalArc pathTextShape, float angularTolerance)
        {
            var arcPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            if (pathTextShape.SweepAngle != Constants.ZERO_DEGREES)
            {
                var arcExplodeResult = ShapeExploder.ExplodeShapes(pathTextShape, ExplodeOption.DotsAndPolylines, false, angularTolerance);
                var arcVertices = new List<IxtadorPoint>();

                //gather the vertices of the exploded line pieces
                foreach (var explodedShape in arcExplodeResult.ResultShapes)
                {
                    if (explodedShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        arcVertices.AddRange(((IxtadorPolyline)explodedShape).Vertices);
                    }
                }

                arcPolyline.Closed = false;
                arcPolyline.Vertices = arcVertices;
            }
            return arcPolyline;
        }

        /// <summary>
        /// Each subpath is turned into a path of its own and exploded separately. All their
        /// vertices go into one list, in subpath order.
        /// </summary>
        private static IxtadorPolyline ConvertShapeToPolyline(IxtadorPath pathTextShape, float angularTolerance)
        {
            var ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            var explodedShapeVerticesList = new List<IxtadorPoint>();
            var pathTextSegments = ConvertPathTextToShapes(pathTextShape);

            for (int subpathIndex = Constants.ZERO; subpathIndex < pathTextSegments.Count; ++subpathIndex)
            {
                //explode each subpath
                var explodeEllipticalArcResult = ShapeExploder.ExplodeShapes(pathTextSegments[subpathIndex], ExplodeOption.DotsAndPolylines, false, angularTolerance);

                //collect exploded shape vertices
                for (int i = Constants.ZERO; i < explodeEllipticalArcResult.ResultShapes.Count; ++i)
                {
                    if (explodeEllipticalArcResult.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline)
                    {
                        explodedShapeVerticesList.AddRange(((IxtadorPolyline)explodeEllipticalArcResult.ResultShapes[i]).Vertices);
                    }
                }
            }

            // Set if the shape is closed
            ixtadorPolyline.Closed = pathTextShape.Closed;
            ixtadorPolyline.Vertices = explodedShapeVerticesList;
            return ixtadorPolyline;
        }

        /// <summary>
        /// Used to check if the bezier path has same start and end points
        /// </summary>
        /// <param name="pathTextShape"> Bezier Path </param>
        /// <returns>true in case it has same start and end points</returns>
        private static bool BezierPathHasSameStartAndEndPoints(IxtadorBezierPath pathTextShape)
        {
            // The caller reaches this only with more than two control points, so both index reads
            // are in range.
            IList<IxtadorPoint> controlPoints = pathTextShape.ControlPoints;
            bool bezierPathIsClosed = Constants.FALSE;

            // If bezierPath have the same points in start and end consider it a isClose path
            if (IxtadorPoint.IsNearlyEqual(controlPoints[Constants.ZERO], controlPoints[controlPoints.Count - Constants.ONE]))
            {
                bezierPathIsClosed = Constants.TRUE;
            }
            return bezierPathIsClosed;
        }

        /// <summary>
        /// Creates the start point of the given Subpath: the path start point for the first Subpath,
        /// otherwise the end point of the previous Subpath
        /// </summary>
        /// <param name="pathTextShape">Original IxtadorPath instance</param>
        /// <param name="subpathIndex">Subpath index</param>
        /// <returns>start point of the Subpath</returns>
        private static IxtadorPoint CreateStartPointForIxtadorPath(IxtadorPath pathTextShape, int subpathIndex)
        {
            // A subpath stores only its end, so its start comes from the path start (index 0) or
            // from the end of the previous subpath.
            IxtadorPoint startPoint = IxtadorPoint.Zero;
            if (subpathIndex == Constants.ZERO)
            {
                startPoint.Assign(pathTextShape.StartPoint);
            }
            else
            {
                startPoint.Assign(pathTextShape.Subpaths[subpathIndex - Constants.ONE].SubpathEndPoint);
            }
            return startPoint;
        }

        /// <summary>
        /// The method takes Subpath index and Subpath coz path is composition multiple Subpath 
        /// and create new path instance containing only that Subpath
        /// </summary>
        /// <param name="pathTextShape">Original IxtadorPath instance</param>
        /// <param name="subpathIndex">Subpath index to filter</param>
        /// <returns>IxtadorPath instance with one Subpath</returns>
        private static IxtadorShape CreateIxtadorPathPerSubpath(IxtadorPath pathTextShape, int subpathIndex)
        {
            IList<Subpath> subpaths = pathTextShape.Subpaths;
            IxtadorPoint startPoint = CreateStartPointForIxtadorPath(pathTextShape, subpathIndex);
            return PathUtil.CreateIxtadorPath(subpaths[subpathIndex], startPoint);
        }

        /// <summary>
        /// In IXTADOR PathText can have all kinds of path and convert it perform calculations and manupulations 
        /// </summary>
        /// <param name="pathTextShape">path under the pathtext</param>
        /// <returns>List of path shapes derived from the original path</returns>
        private static List<IxtadorShape> ConvertPathTextToShapes(IxtadorPath pathTextShape)
        {
            var pathTextSegments = new List<IxtadorShape>();
            //Subpath per subpath
            for (int subpathIndex = Constants.ZERO; subpathIndex < pathTextShape.Subpaths.Count; subpathIndex += Constants.ONE)
            {
               var ixtadorPath = CreateIxtadorPathPerSubpath(pathTextShape, subpathIndex);
                //collect subpaths
                pathTextSegments.Add(ixtadorPath);
            }
            return pathTextSegments;
        }

        /// <summary>
        /// Returns the polyline rotated so that it begins at the text location. It returns null
        /// when no location can be found or fewer than two vertices result.
        /// </summary>
        private static IxtadorPolyline CreateSufficientInitializedPolylineSegmentOfTextDirection(IxtadorPolyline polyline, 
                                                                                             float startOffset)
        {
            IxtadorPolyline polylineSegmentOfTextDirection = null;
            IxtadorPoint locationPointOfTheText = FindLocationPointOnThePolyline(polyline, startOffset);

            if (locationPointOfTheText != null)
            {
                // Gives the index of the segment's first vertex. Vertices after it follow the
                // location point, and vertices up to it wrap to the end.
                int insertPointSegmentIndex = FindProjectedPointSegment(polyline, locationPointOfTheText);

                // Create polyline segment of text direction
                polylineSegmentOfTextDirection = CreatePolylineSegmentOfTheTextDirection(polyline, insertPointSegmentIndex, locationPointOfTheText);
                // The result is open, because it already starts and ends at the rotation point.
                polylineSegmentOfTextDirection.Closed = Constants.FALSE;
            }

            return polylineSegmentOfTextDirection;
        }

        private static IxtadorPolyline CreatePolylineSegmentOfTheTextDirection(IxtadorPolyline polyline,
                                                                    int insertPointSegmentIndex,
                                                                    IxtadorPoint locationPointOfTheText)
        {
            //collect vertices of the given polyline
            List<IxtadorPoint> ixtadorPolylineVertices = polyline.Vertices;

            //initialize list for new polyline
            List<IxtadorPoint> vertices = Ixtador.Framework.Shapes.IxtadorPoint.CreateVertices();

            //creat polylinr instance
            IxtadorPolyline polylineSegmentOfTextDirection = null;

            // Create new polyline to be returned
            vertices.Add(locationPointOfTheText);
            // Start sequantional collecting from the next inserPoint vertex
            for (int perVertexIndex = insertPointSegmentIndex + Constants.ONE; perVertexIndex < ixtadorPolylineVertices.Count; ++perVertexIndex)
            {
                // Vertices after the location point's segment come first. With 5 vertices and
                // segment 2 the order is [L, v3, v4, v0, v1, v2, L].
                vertices.Add(ixtadorPolylineVertices[perVertexIndex].Clone());
            }

            // Vertices 0..insertPointSegmentIndex wrap to the end, so the rotated list ends where
            // it began.
            for (int perVertexIndex = Constants.ZERO; perVertexIndex <= insertPointSegmentIndex; ++perVertexIndex)
            {
                vertices.Add(ixtadorPolylineVertices[perVertexIndex].Clone());
            }
            vertices.Add(locationPointOfTheText.Clone());

            // A single vertex describes no direction, so null is returned in that case.
            if (vertices.Count > Constants.ONE)
            {
                polylineSegmentOfTextDirection = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                // Set corresponding vertices and convert the polyline accordingly
                polylineSegmentOfTextDirection.Vertices = vertices;
            }
            return polylineSegmentOfTextDirection;
        }

        /// <summary>
        /// Method find polyline of the shape
        /// </summary>
        /// <param name="shape">PathText shape</param>
        /// <returns>polyline</returns>
        public static IxtadorPolyline FindPolylineOfTheShapeAlongTextDirection(IxtadorShape shape, PathTextDirection direction)
        {
            // The polyline is always a fresh copy, so it can be reversed in place without touching
            // the shape.
            var polyline = ConvertPathTextShapeToPolyline(shape);

            int isReverse = Constants.ZERO;
            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                // Among elliptical-arc primitives, a IxtadorEllipticalArc is marked 2 and any
                // other kind is marked 1. Non-arc shapes stay 0.
                isReverse = shape is IxtadorEllipticalArc ? 2 : 1;
            }

            //isReverse == 2 means shape is EllipticalArc and 1 is for EllipticalCenterArc
            if (polyline != null && ((direction == PathTextDirection.StartToEnd && (isReverse == Math.ONE || isReverse == 0))
                                     || (direction == PathTextDirection.EndToStart && isReverse == Math.TWO)))
            {
                //closed polylines keep their start point when reversed
                if (polyline.Closed && polyline.Vertices.Count > Constants.ONE)
                {
                    // Reversing a closed list keeps the start vertex. [A,B,C,D] reverses to
                    // [D,C,B,A], A is inserted at the front to give [A,D,C,B,A], and the trailing
                    // A is removed to give [A,D,C,B].
                    IxtadorPoint firstPoint = polyline.Vertices[Constants.ZERO].Clone();
                    polyline.Vertices.Reverse();
                    polyline.Vertices.Insert(Constants.ZERO, firstPoint);
                    polyline.Vertices.RemoveAt(polyline.Vertices.Count - Constants.ONE);
                }
                else
                {
                    // Open polylines are simply reversed, so their old end becomes the new start.
                    polyline.Vertices.Reverse();
                }
            }
            return polyline;
        }

        #region FindProjectedPointSegment
        /// <summary>
        /// Returns the index of the segment whose perpendicular foot is nearest the point. That
        /// index is the segment's first vertex.
        /// </summary>
        public static int FindProjectedPointSegment(IxtadorPolyline polyline, IxtadorPoint point)
        {
            List<IxtadorPoint> vertices = polyline.Vertices;
            int insertIndex = Constants.ZERO;
            float distance = Constants.FLOAT_ZERO;
            float smallestProjectedPointDistance = Constants.HIGHEST_FLOAT_VALUE;
            bool projectedPointOnSegment = Constants.FALSE;
            //initialize an algorithm to iterate over its vertices in circle if needed
            int countOfExceedingElementsForCircleInclusion = polyline.Closed ? vertices.Count + Constants.ONE : vertices.Count;

            for (int currentVertex = Constants.ONE; currentVertex < countOfExceedingElementsForCircleInclusion; ++currentVertex)
            {
                //calculate theta
                float D = Math.ComputeD(vertices[(currentVertex - Constants.ONE) % vertices.Count], vertices[currentVertex % vertices.Count]);
                //calculate the projected point
                IxtadorPoint P = Math.ComputePointUsingAD(vertices[currentVertex - Constants.ONE], D, point);
                //calculate C
                float C = Math.ComputeC(P, vertices[(currentVertex - Constants.ONE) % vertices.Count], vertices[currentVertex % vertices.Count]);
                //check if point lies on the segment defined by start and end points => 0 <= C <= 1
                if (C >= Constants.SMALLEST_C && C <= Constants.HIGHEST_C)
                {
                    //calculate distance between the point and projected point 
                    distance = Math.ComputeDistance(P, point);
                    //compare with initial smallest distance
                    if (distance < smallestProjectedPointDistance)
                    {
                        // Only feet that fall within the segment (C between SMALLEST_C and
                        // HIGHEST_C) compete. The first segment at the smallest distance wins.
                        projectedPointOnSegment = Constants.TRUE;
                        smallestProjectedPointDistance = distance;
                        insertIndex = currentVertex - Constants.ONE;
                    }
                }
            }
            // If no foot lands on any segment, the nearer end is chosen instead. A tie goes to the
            // end index.
            if(!projectedPointOnSegment)
            {
                //calculate distance between the point and the start point
                var pointDistanceOfStartPoint = Math.ComputeDistance(vertices[Constants.ZERO], point);
                //calculate distance between the point and the end point
                var pointDistanceOfEndPoint = Math.ComputeDistance(vertices[(countOfExceedingElementsForCircleInclusion - Constants.ONE) % vertices.Count], point);
                //compare and decide which end lays cloeser 
                if (pointDistanceOfStartPoint < pointDistanceOfEndPoint)
                {
                    insertIndex = Constants.ZERO;
                }
                else
                {
                    // For a closed polyline this index equals vertices.Count, one beyond the last
                    // vertex.
                    insertIndex = countOfExceedingElementsForCircleInclusion - Constants.ONE;
                }
            }
            return insertIndex;
        }
        #endregion
        
        /// <summary>
        /// Find the geometric offset of the given point along the length of the 
        /// shape obtained after applying the specified textDirection.
        /// </summary>
        /// <param name="shape">The shape in which the given point lies along.</param>
        /// <param name="textDirection">The text direction of the associated geometric textDirection.</param>
        /// <param name="point">The point whose offset is required</param>
        /// <returns>float The offset of the given point along the associated geometric textDirection.</returns>
        public static float FindOffsetOfTheGivenPointOnTheShapeAlongDirectionGiven(IxtadorShape shape,
            PathTextDirection textDirection, IxtadorPoint point)
        {
            float result = Constants.FLOAT_ZERO;
            IxtadorPolyline shapePolyline = FindPolylineOfTheShapeAlongTextDirection(shape, textDirection);
            if (shapePolyline != null)
            {
                // The offset is measured on the direction-adjusted polyline, so the same point
                // gives different offsets for opposite directions.
                result = FindOffsetOfTheGivenPointAlongThePolyline(shapePolyline, point);
            }
            return result;
        }

        /// <summary>
        /// Find the offset of the given point in the polyline.
        /// </summary>
        /// <param name="polyline">The polyline where the point lies.</param>
        /// <param name="point">The point whose offset is to be found.</param>
        /// <returns>float Returns offset.</returns>
        public static float FindOffsetOfTheGivenPointAlongThePolyline(IxtadorPolyline polyline, IxtadorPoint point)
        {
            // Sums whole segments before the found one, then adds the distance from that segment's
            // start to the point's projection.
            float arcLenthBetweenPoints = Constants.FLOAT_ZERO;
            List<IxtadorPoint> vertices = polyline.Vertices;
            int segmentWherePointLies = FindProjectedPointSegment(polyline, point);
            float result = Constants.H0_FLOAT_VALUE;
            
            // When the index is out of range, no lengths are summed and the start value is
            // returned.
            if (segmentWherePointLies >= Constants.ZERO &&
                segmentWherePointLies < vertices.Count)
            {
                //calculate total lenght from 0 to the segmentWherePointLies segment
                for (int currentSegment = Constants.ONE; currentSegment <= segmentWherePointLies; ++currentSegment)
                {
                    //calculate length for this segment
                    arcLenthBetweenPoints = Math.ComputeDistance(vertices[(currentSegment - Constants.ONE) % vertices.Count], vertices[currentSegment % vertices.Count]);
                    //add partial distance to the result
                    result += arcLenthBetweenPoints;
                }
                //calculate partial arc length for current segment
                //calculate theta
                float D = Math.ComputeD(vertices[(segmentWherePointLies) % vertices.Count], vertices[(segmentWherePointLies + Constants.ONE) % vertices.Count]);
                //calculate the projected point
                IxtadorPoint P = Math.ComputePointUsingAD(vertices[(segmentWherePointLies) % vertices.Count], D, point);
                //calculate P-P1 partial distance
                float PtPDistance = Math.ComputeDistance(vertices[(segmentWherePointLies) % vertices.Count], P);
                //add partial arc length to the result
                result += PtPDistance;
            }
            //return result
            return result;
        }

        /// <summary>
        /// For a closed polyline the loop runs one step further, adding the closing segment from
        /// the last vertex back to the first.
        /// </summary>
        public static float FindLengthOfShape(IxtadorShape shape, PathTextDirection direction)
        {
            var pointsDistance = Constants.FLOAT_ZERO;
            var lengthOfShape = Constants.H0_FLOAT_VALUE;
            var shapeCurvePolyline = FindPolylineOfTheShapeAlongTextDirection(shape, direction);

            if (shapeCurvePolyline != null)
            {
                var vertices = shapeCurvePolyline.Vertices;
                var currentOperatingIndex =
                        shapeCurvePolyline.Closed ?
                        vertices.Count + Constants.ONE
                        : vertices.Count;
                //For Circle and ellipse we need one more point set to make full rotation around the given shape.
                for (int perPointIndex = Constants.ONE; perPointIndex < currentOperatingIndex; ++perPointIndex)
                {
                    // Example: open vertices (0,0), (3,0), (3,4) give 3 + 4 = 7. If closed, the
                    // segment back to (0,0) adds 5, for 12.
                    pointsDistance = Math.ComputeDistance(vertices[(perPointIndex - Constants.ONE) % vertices.Count], vertices[perPointIndex % vertices.Count]);
                    lengthOfShape += pointsDistance;
                }
            }
            return lengthOfShape;
        }

        /// <summary>
        /// Same summing as above, for a polyline that is already converted. A null polyline gives
        /// the start value.
        /// </summary>
        public static float FindLengthOfShape(IxtadorPolyline convertedPolyline)
        {
            var pointsDistance = Constants.FLOAT_ZERO;
            var lengthOfShape = Constants.H0_FLOAT_VALUE;
            

            if (convertedPolyline != null)
            {
                var vertices = convertedPolyline.Vertices;
                var currentOperatingIndex =
                        convertedPolyline.Closed ?
                        vertices.Count + Constants.ONE
                        : vertices.Count;
                //For Circle and ellipse we need one more point set to make full rotation around the given shape.
                for (int perPointIndex = Constants.ONE; perPointIndex < currentOperatingIndex; ++perPointIndex)
                {
                    pointsDistance = Math.ComputeDistance(vertices[(perPointIndex - Constants.ONE) % vertices.Count], vertices[perPointIndex % vertices.Count]);
                    lengthOfShape += pointsDistance;
                }
            }
            return lengthOfShape;
        }

        /// <summary>
        /// Measures the shape in its own vertex order, without applying a text direction.
        /// </summary>
        public static float FindLengthOfShape(IxtadorShape shape)
        {
            var pointsDistance = Constants.FLOAT_ZERO;
            var lengthOfShape = Constants.H0_FLOAT_VALUE;
            IxtadorPolyline shapeCurvePolyline = ConvertPathTextShapeToPolyline(shape);

            if (shapeCurvePolyline != null)
            {
                var vertices = shapeCurvePolyline.Vertices;
                var currentOperatingIndex =
                        shapeCurvePolyline.Closed ?
                        vertices.Count + Constants.ONE
                        : vertices.Count;
                //For Circle and ellipse we need one more point set to make full rotation around the given shape.
                for (int perPointIndex = Constants.ONE; perPointIndex < currentOperatingIndex; ++perPointIndex)
                {
                    pointsDistance = Math.ComputeDistance(vertices[(perPointIndex - Constants.ONE) % vertices.Count], vertices[perPointIndex % vertices.Count]);
                    lengthOfShape += pointsDistance;
                }
            }
            return lengthOfShape;
        }

        /// <summary>
        /// Find the start point of the given text shape along the geometric axis.
        /// </summary>
        /// <param name="pathText">The text shape whose start point is to be found.</param>
        /// <returns>IxtadorPoint Returns the startpoint of the matched text.</returns>
        public static IxtadorPoint FindLocationPointOfTheText(IxtadorPathText pathText)
        {
            // The text start offset is applied along the direction-adjusted polyline.
            IxtadorPoint locationPointOfTheText = null;
            IxtadorPolyline shapePolyline = FindPolylineOfTheShapeAlongTextDirection(pathText.Path,
                pathText.TextDirection);
            if (shapePolyline != null)
            {
                locationPointOfTheText = FindLocationPointOnThePolyline(
                    shapePolyline, pathText.StartOffset);
            }
            return locationPointOfTheText;
        }

        /// <summary>
        /// Finds the position of the location point on the polyline.
        /// </summary>
        /// <param name="polyline">The polyline on which the location point is found.</param>
        /// <param name="startOffset">The start offset to find the location of the point along the polyline.</param>
        /// <returns> Returns location point on the polyline if point is found or else null may return </returns>
        public static IxtadorPoint FindLocationPointOnThePolyline(IxtadorPolyline polyline, float startOffset)
        {
            // Walks the segments, subtracting each length from the offset, until a segment is long
            // enough to hold what is left.
            IxtadorPoint locationPointOfTheText = null;
            float totalLengthOfShape = FindLengthOfShape(polyline);

            // Offsets at or past the total length, or not above H0_FLOAT_VALUE, skip the walk and
            // fall back to the first vertex below.
            if (startOffset < totalLengthOfShape)
            {
                if (startOffset > Constants.H0_FLOAT_VALUE)
                {
                    List<IxtadorPoint> vertices = polyline.Vertices;
                    float offset = startOffset;
                    float distance = Constants.FLOAT_ZERO;
                    //initialize an algorithm to iterate over its vertices in circle if needed
                    int countOfExceedingElementsForCircleInclusion = polyline.Closed ? vertices.Count + Constants.ONE : vertices.Count;
                    //start iterating circle by circle
                    for (int currentVertex = Constants.ONE; currentVertex < countOfExceedingElementsForCircleInclusion; ++currentVertex)
                    {
                        //calculate distance between the identified points
                        distance = Math.ComputeDistance(vertices[(currentVertex - Constants.ONE) % vertices.Count], vertices[currentVertex % vertices.Count]);
                        //compare with offset value
                        if (distance < offset)
                        {
                            //update offset 
                            offset -= distance;
                        }
                        else
                        {
                            //create a point instance to be returned as the result of the method
                            locationPointOfTheText = IxtadorPoint.Zero;
                            //caluculate inter placed point 
                            //calculate D
                            float D = Math.ComputeD(vertices[(currentVertex - Constants.ONE) % vertices.Count], vertices[currentVertex % vertices.Count]);
                            //create resulting point by using AD
                            locationPointOfTheText.x = vertices[(currentVertex - Constants.ONE) % vertices.Count].x + offset * (float)Math.COSDeno(D);
                            // The point is the segment start moved by the remaining offset along
                            // the segment direction D.
                            locationPointOfTheText.y = vertices[(currentVertex - Constants.ONE) % vertices.Count].y + offset * (float)Math.SIDeno(D);
                            break;
                        }
                    }
                }
            }
            //in case valid point value was not found
            if (locationPointOfTheText == null)
            {
                //handle offset cases out of the path: use the first vertex
                List<IxtadorPoint> vertices = polyline.Vertices;
                //we need at least two points to calculate something
                if (vertices.Count > Constants.ONE)
                {
                    locationPointOfTheText = IxtadorPoint.Zero;
                    locationPointOfTheText.Assign(vertices[Constants.ZERO]);
                }
            }
            return locationPointOfTheText;
        }

        /// <summary>
        /// Finds the location point on the given path.
        /// </summary>
        /// <param name="pathText">pathText instance</param>
        /// <param name="pathTextShapeAsPolylineAlongTextDirection">PathText shape as polyline</param>
        /// <param name="startOffset">offset value</param>
        /// <returns>IxtadorPoint instance</returns>
        public static IxtadorPoint FindLocationPointOnPathText(IxtadorPathText pathText, 
                                                           IxtadorPolyline pathTextShapeAsPolylineAlongTextDirection, 
                                                           float startOffset)
        {
            IxtadorPoint locationPointOnPathText = null;
            // Three-point arcs are placed directly from the circle rather than from the flattened
            // polyline.
            if (pathText.Path is IxtadorEllipticalArc)
            {
                var pathTextEllipticalArc = (IxtadorEllipticalArc)pathText.Path;
                if (pathTextEllipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc ||
                    pathTextEllipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                {
                    // Arc length divided by radius gives an angle. With radius 10 and offset 5
                    // that is 0.5, so the point sits at (start + sweep) - 0.5, counted back from
                    // the arc's end angle.
                    var angularOffset = startOffset / pathTextEllipticalArc.MajorLength;
                    angularOffset -= (float)(pathTextEllipticalArc.StartAngle + pathTextEllipticalArc.SweepAngle);
                    angularOffset = -angularOffset; // reverse the offset direction
                    locationPointOnPathText = IxtadorPoint.Zero;
                    // Only radius1 is used, so the arc is treated as a circle here.
                    locationPointOnPathText.x = (float)((double)pathTextEllipticalArc.CenterPoint.x + pathTextEllipticalArc.MajorLength * Math.COSDouble(angularOffset));
                    locationPointOnPathText.y = (float)((double)pathTextEllipticalArc.CenterPoint.y + pathTextEllipticalArc.MajorLength * Math.SIDouble(angularOffset));
                    return locationPointOnPathText;
                }
            }
            locationPointOnPathText = FindLocationPointOnThePolyline(
                 pathTextShapeAsPolylineAlongTextDirection, startOffset);

            return locationPointOnPathText;
        }

        //undo redo related
        public static ICommand CreatePathTextPropertyChangedCmd(IxtadorPathText snapshotOfShapeBeforeChange,
                                                                IxtadorPathText changedPathText,
                                                                ShapeDocument document,
                                                                int undoRedoTargetDocumentId)
        {
            //1. find associated composite index
            var compositeIndex = document.FindShapeIndex(changedPathText);
            // A path text that has no composite index in the document cannot be recorded for undo,
            // so an exception is thrown.
            if (compositeIndex == null)
            {
                throw new IxtadorFrameworkInvalidOperationException("The path text is not in the document.");
            }
            //2. wrap undo redo command
            var pathTextPropertyChangedCmd = new PathTextPropertyChangeCmd(undoRedoTargetDocumentId,
                changedPathText, snapshotOfShapeBeforeChange, compositeIndex.ShapeIndex,
                compositeIndex.LayerIndex);

            return pathTextPropertyChangedCmd;
        }

        /// <summary>
        /// Returns x,y pairs of the flattened text path. The out parameter gets the start offset
        /// the drawing should use.
        /// </summary>
        internal static float[] CreateRealPointsAlongPathText(IxtadorPathText pathText, out float textStartOffsetAlongShape)
        {
            textStartOffsetAlongShape = pathText.StartOffset;
            var realPointsToBeReturned = new List<float>();
            if (pathText.Path is IxtadorEllipticalArc)
            {
                var pathShape = (IxtadorEllipticalArc)pathText.Path;
                if (pathShape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc
                    || pathShape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                {
                    // For three-point arcs no points are produced. The out value becomes an angle:
                    // offset / radius + TWO_PI - (start + sweep).
                    textStartOffsetAlongShape = (textStartOffsetAlongShape / pathShape.MajorLength) +
                                                Constants.TWO_PI;
                    textStartOffsetAlongShape -= (float)(pathShape.StartAngle + pathShape.SweepAngle);
                    return realPointsToBeReturned.ToArray();
                }
            }

            var defaultAngularToleranceRadians = 2.5f * (Algorithms.Constants.PI / 180f);
            var polylineAlongTextDirection = FindPolylineOfTheShapeAlongTextDirection(pathText.Path, pathText.TextDirection);
            if (polylineAlongTextDirection != null)
            {
                var explodeOption = ExplodeOption.DotsAndPolylines;

                if (polylineAlongTextDirection.Closed)
                {
                    // A closed polyline is rotated to begin at the text location, so the start
                    // offset becomes zero.
                    var pathTextStartLocation = CreateSufficientInitializedPolylineSegmentOfTextDirection(
                                                   polylineAlongTextDirection, pathText.StartOffset);
                    textStartOffsetAlongShape = Constants.ZERO;
                    polylineAlongTextDirection = pathTextStartLocation;
                }
                else if (pathText.StartOffset < Constants.H0_FLOAT_VALUE)
                {
                    // On open shapes, offsets below H0_FLOAT_VALUE are raised to it.
                    textStartOffsetAlongShape = Constants.H0_FLOAT_VALUE;
                }

                if (explodeOption != Constants.ZERO
                    && polylineAlongTextDirection != null)
                {
                    var polylineExplodeResult = ShapeExploder.ExplodeShapes(polylineAlongTextDirection, ExplodeOption.DotsAndPolylines, false,
                                    defaultAngularToleranceRadians).ResultShapes;

                    //collect exploded shape vertices
                    for (int i = Constants.ZERO; i < polylineExplodeResult.Count; ++i)
                    {
                        if (polylineExplodeResult[i].ShapeType == IxtadorShapeType.Polyline)
                        {
                            var polyline = (IxtadorPolyline)polylineExplodeResult[i];
                            var polylineVertices = polyline.Vertices;
                            for (int vertixPerPointIndex = Constants.ZERO; vertixPerPointIndex < polylineVertices.Count; ++vertixPerPointIndex)
                            {
                                // Coordinates are interleaved: x0, y0, x1, y1, and so on.
                                realPointsToBeReturned.Add(polylineVertices[vertixPerPointIndex].x);
                                realPointsToBeReturned.Add(polylineVertices[vertixPerPointIndex].y);
                            }
                            //add the last point if the shape is closed
                            if (polyline.Closed)
                            {
                                if (polylineVertices.Count > Constants.ONE)
                                {
                                    realPointsToBeReturned.Add(polylineVertices[Constants.ONE].x);
                                    realPointsToBeReturned.Add(polylineVertices[Constants.ONE].y);
                                }
                            }
                        }
                    }
                }
            }
            var pointsToBeReturn = realPointsToBeReturned.ToArray();
            return pointsToBeReturn;
        }

        /// <summary>
        /// Method returns the transformation matrix of the paths
        /// </summary>
        /// <param name="pathText"></param>
        /// <returns></returns>
        public static Matrix GetPathTextTransformMatrix(IxtadorPathText pathText)
        {
            // The stored matrix is cloned, so scaling here never changes the path text's own
            // transform.
            Matrix transformation = pathText.TransformationMatrix.Clone();
            // Scaling by the reciprocal of the inverse scale brings model units to the screen
            // scale on both axes.
            transformation.Scale(Constants.ONE_FLOAT_VALUE / ModelUnitsToScreenUnitsScale.InverseOfModelUnitsToScreenUnitsScale(),
                Constants.ONE_FLOAT_VALUE / ModelUnitsToScreenUnitsScale.InverseOfModelUnitsToScreenUnitsScale());

            return transformation;
        }

        /// <summary>
        /// Method used to check if the pathText is reversible
        /// </summary>
        /// <param name="pathText"></param>
        /// <returns>true if the pathText is reversible otherwise false</returns>
        public static bool IsThisPathTextReversible(IxtadorPathText pathText)
        {
            bool result = Constants.FALSE;
            if (pathText.Path.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                if (((IxtadorEllipticalArc)pathText.Path).Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc
                    ||
                    ((IxtadorEllipticalArc)pathText.Path).Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                {
                    result = Constants.TRUE;
                }
            }
            return result;
        }

        /// <summary>
        /// Resets the world text data from the arc centre and the chord point, both moved by the
        /// path text's transformation matrix.
        /// </summary>
        public static void ReversePathText(IxtadorPathText pathText)
        {
            IxtadorPoint pointToBeCOnverted = FindCenterPointOfThePathType(pathText);
            // The centre is cloned before transforming, so the arc's own centre is not moved.
            pointToBeCOnverted = IxtadorPoint.Clone(pointToBeCOnverted);

            pointToBeCOnverted.Transform(
                pathText.TransformationMatrix);
            if (pointToBeCOnverted != null)
            {
                //create a temp line and swap the direction
                var tempLineToAchieveTheSetterValue = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                tempLineToAchieveTheSetterValue.StartPoint.Assign(IxtadorPoint.Clone(pointToBeCOnverted));
                // The end point is computed in shape space and transformed after assignment, so
                // both line ends end up in the same space.
                tempLineToAchieveTheSetterValue.EndPoint.Assign(GetChordAngle(pathText));
                tempLineToAchieveTheSetterValue.EndPoint.Transform(pathText.TransformationMatrix);
                pathText.SetWorldTextDataExcludingTransformationMatrix(
                    pathText.TransformationMatrix,
                    pathText.StartOffset,
                    pathText.TextDirection,
                    tempLineToAchieveTheSetterValue.StartPoint.x,
                    tempLineToAchieveTheSetterValue.StartPoint.y,
                    tempLineToAchieveTheSetterValue.EndPoint.x,
                    tempLineToAchieveTheSetterValue.EndPoint.y);
            }
        }

        /// <summary>
        /// Returns the arc centre for three-point arcs and null for every other shape.
        /// </summary>
        private static IxtadorPoint FindCenterPointOfThePathType(IxtadorPathText pathText)
        {
            IxtadorPoint point = null;
            if (pathText.Path.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                if (((IxtadorEllipticalArc)pathText.Path).Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc
                    ||
                    ((IxtadorEllipticalArc)pathText.Path).Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                {
                    point = ((IxtadorEllipticalArc)pathText.Path).CenterPoint;
                }
            }
            return point;
        }

        /// <summary>
        /// Converts the start offset into an angle on the arc's circle (offset / radius1) and
        /// returns the point at that angle.
        /// </summary>
        private static IxtadorPoint GetChordAngle(IxtadorPathText pathText)
        {
            var locationOffset = pathText.StartOffset;
            var radius = ((IxtadorEllipticalArc)pathText.Path).MajorLength;
            double offset = (double)locationOffset / (double)radius;
            if (pathText.Path is IxtadorEllipticalArc)
            {
                if (pathText.TextDirection == PathTextDirection.StartToEnd)
                {
                    // For the positive direction the angle is mirrored to pi - angle, so the point
                    // comes from the other side of the arc.
                    offset = Constants.ONE_PI_DOUBLE_VALUE - offset;
                }
            }
            else if (pathText.TextDirection == PathTextDirection.EndToStart)
            {
                offset = Constants.ONE_PI_DOUBLE_VALUE - offset;
            }
            var y = (double)((IxtadorEllipticalArc)pathText.Path).CenterPoint.y + radius * Math.SIDouble(offset);

            return new IxtadorPoint() { x = (float)(((IxtadorEllipticalArc)pathText.Path).CenterPoint.x + radius * Math.COSDouble(offset)), y = (float)y };
        }
    }
}
