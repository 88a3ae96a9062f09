/*
 * Builds a cutter compensation path for one shape by making the shape the boundary of a hatch with
 * a single offset pattern, one ring at the given width inside or outside, and then exploding that
 * hatch into primitive shapes. For an open shape, the first primitive from
 * HatchUtil.GetPrimitiveShapeList is kept as a reference polyline, and its first-to-last chord
 * gives a slope and intercept. Each exploded polyline is turned to run the same way as the
 * reference and rotated to start after a segment parallel to that chord at the offset distance.
 * The polylines whose ends lie nearest the reference ends are then trimmed at perpendiculars
 * through GetTrimIndex, or extended when no crossing is found. Trimming moves shared IxtadorPoint
 * objects and swaps vertex lists in place, so the returned shapes are the very objects that were
 * adjusted.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace WelveVex.ScanDevice.Base
{

    /// <summary>
    /// This class servers some of auxiliary functions which can be used for polyline offset with cutter compensation support.
    /// </summary>
    public static class CutterCompensationSupportiveFunctions
    {
        /// <summary>
        /// Function generates cuter compensation path of the original shape
        /// </summary>
        /// <param name="originalShape">Original shape</param>
        /// <param name="width">Witdth of the cutter compensation path</param>
        /// <param name="direction">Direcation of the cutter compensation path (Inner/Outer)</param>
        /// <param name="extensionStyle">Extension Style</param>
        /// <returns>List of cutter compensation paths</returns>
        public static List<IxtadorShape> GenerateCutterCompensation(IxtadorShape originalShape, float width, CutterCompensationDirection direction, CutterCompensationExtensionStyle extensionStyle)
        {
            // Every exploded shape, polyline or not, is appended here in the order the exploder
            // returns it, so trimming later changes entries already in this list.
            List<IxtadorShape> lRes = new List<IxtadorShape>();
            // The hatch is only a carrier: the original shape becomes its boundary so that the
            // hatch offset pattern produces the compensation ring when the hatch is exploded.
            IxtadorHatch lResShape = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);

            List<IxtadorShape> lSourceShapeList = new List<IxtadorShape>();

            lSourceShapeList.Add(originalShape);
            lResShape.AddBoundaryShapes(lSourceShapeList);

            // One ring on one side only: the other side gets count 0 and gap 0, so width is the
            // only distance that reaches the offset.
            Ixtador.Framework.Hatch.HatchPatternOffsetInOut lHatchPattern = new Ixtador.Framework.Hatch.HatchPatternOffsetInOut();

            // Any direction other than Outer takes the inside branch.
            if (direction == CutterCompensationDirection.Outer)
            {
                lHatchPattern.InsideOffsetGap = 0.0f;
                lHatchPattern.InsideOffsetCount = 0;
                lHatchPattern.OutsideOffsetGap = width;
                lHatchPattern.OutsideOffsetCount = 1;
            }
            else
            {
                lHatchPattern.InsideOffsetGap = width;
                lHatchPattern.InsideOffsetCount = 1;
                lHatchPattern.OutsideOffsetGap = 0.0f;
                lHatchPattern.OutsideOffsetCount = 0;
            }

            // Corner style and algorithm are fixed; width and direction are the only per-call
            // inputs to the offset.
            lHatchPattern.CornerStyle = Ixtador.Framework.Hatch.HatchCornerStyle.Sharp;
            lHatchPattern.OffsetAlgorithm = Ixtador.Framework.Hatch.HatchOffsetAlgorithm.INSIDE_OUT;

            lResShape.AddHatchPatterns(lHatchPattern);


            // The closed state decides whether exploded polylines are marked closed and whether
            // the reorientation and trimming for open shapes run at all.
            bool lIsClosed = IsShapeClosed(originalShape);

            // One tolerance serves point equality, the vertical-segment test, slope comparison and
            // distance matching below.
            float lTolerance = 0.001f;

            // These stay 0 when the shape is closed, when no primitive is found, or when the
            // reference chord is vertical; the vertical case is handled by the X-distance test in
            // the scan loop instead.
            double lSourceSlope = 0;
            double lSourceIntercept = 0;
            IxtadorPoint lSourcePtDiffLine = null;
            IxtadorPoint lSourcePtDiffLineLast = null;
            IxtadorPolyline lSourceLine = null;

            // Only open shapes get a reference line; for closed shapes lSourceLine stays null and
            // every use of it below sits inside the open-shape branch.
            if (!lIsClosed)
            {
                List<Ixtador.Framework.Hatch.HatchPattern> lHatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
                lHatchPatternList.Add(lHatchPattern);

                List<IxtadorShape> lHatchShapeList = HatchUtil.GetPrimitiveShapeList(lSourceShapeList, lHatchPatternList);

                if (lHatchShapeList.Count > 0)
                {
                    // The first primitive is cast directly, so it must be an IxtadorPolyline; its
                    // first and last vertices are the reference ends for all later distance and
                    // trim tests.
                    lSourceLine = (IxtadorPolyline)lHatchShapeList[0];
                    lSourcePtDiffLine = lSourceLine.Vertices[0];
                    lSourcePtDiffLineLast = lSourceLine.Vertices[lSourceLine.Vertices.Count - 1];

                    // Chord through first and last vertex as y = slope*x + intercept; e.g. first
                    // (0,2), last (4,4) gives slope 2/4 = 0.5 and intercept (4*2 - 0*4)/4 = 2.
                    if (!MathUtil.DoubleEq(lSourcePtDiffLine.X, lSourcePtDiffLineLast.X, lTolerance))
                    {
                        lSourceSlope = (lSourcePtDiffLineLast.Y - lSourcePtDiffLine.Y) / (lSourcePtDiffLineLast.X - lSourcePtDiffLine.X);
                        lSourceIntercept = (lSourcePtDiffLineLast.X * lSourcePtDiffLine.Y - lSourcePtDiffLine.X * lSourcePtDiffLineLast.Y) / (lSourcePtDiffLineLast.X - lSourcePtDiffLine.X);
                    }
                }
            }

            // If no bounding box can be taken from the hatch, nothing is exploded and the empty
            // list is returned.
            IxtadorRectangle lHBRect = new IxtadorRectangle();
            if (lResShape.Boundary(lHBRect))
            {
                // The explode tolerance is 0.1% of the box diagonal: a 30 by 40 box has diagonal
                // 50 and gives 0.05. A zero-size box gives 0, which the next line replaces with
                // 0.001.
                float lExplodeTolerance = (float)Math.Sqrt(lHBRect.Width * lHBRect.Width + lHBRect.Height * lHBRect.Height) * 0.001f;
                lExplodeTolerance = (lExplodeTolerance == 0) ? (0.001f) : lExplodeTolerance;
                ShapeExplodeResult lResult = ShapeExploder.ExplodeShapes(lResShape, ExplodeOption.ExplodeHatches, true, lExplodeTolerance);

                // A null or empty explode result leaves the result list empty.
                if (lResult.ResultShapes != null && lResult.ResultShapes.Count > 0)
                {
                    // Tracks which offset polyline starts nearest the reference start and which
                    // ends nearest the reference end; -1 marks a length not yet set. The same
                    // polyline can win both.
                    IxtadorPolyline lMinStartPolyline = null;
                    double lMinStartLength = -1;
                    IxtadorPolyline lMinEndPolyline = null;
                    double lMinEndLength = -1;

                    foreach (IxtadorShape lShape in lResult.ResultShapes)
                    {
                        IxtadorPolyline lPolyline = lShape as IxtadorPolyline;
                        if (lPolyline != null)
                        {
                            // The exploded polyline's Closed flag is overwritten with the source
                            // shape's state.
                            lPolyline.Closed = lIsClosed;
                            var lVertices = lPolyline.Vertices;
                            // Polylines with two or fewer vertices are passed through unchanged
                            // and never become trim candidates.
                            if (lVertices.Count > 2)
                            {
                                // remove the last square which is the same with the first square.
                                if (lVertices[0].EqualXY(lVertices[lVertices.Count - 1], lTolerance))
                                {
                                    // Dropping the repeated closing vertex keeps the rotation
                                    // below from placing the same position twice in the vertex
                                    // ring.
                                    lVertices.RemoveAt(lVertices.Count - 1);
                                }

                                if (!lIsClosed)
                                {
                                    // Reverses the offset polyline when its orientation differs
                                    // from the reference, so start and end mean the same side on
                                    // both.
                                    if (PolylineUtil.IsReverse(lPolyline) != PolylineUtil.IsReverse(lSourceLine))
                                    {
                                        lPolyline.Vertices.Reverse();
                                    }

                                    // Walks every segment, including the wrap from the last vertex
                                    // back to vertex 0 when i equals Count, and stops at the first
                                    // segment parallel to the reference chord at a perpendicular
                                    // distance of width.
                                    IxtadorPoint lPoint = lVertices[0];
                                    IxtadorPoint lPointNext = null;
                                    int lTouchIndex = -1;

                                    for (int i = 1; i <= lVertices.Count; i++)
                                    {
                                        if (i == lVertices.Count)
                                        {
                                            lPointNext = lVertices[0];
                                        }
                                        else
                                        {
                                            lPointNext = lVertices[i];
                                        }

                                        if (!MathUtil.DoubleEq(lPoint.X, lPointNext.X, lTolerance))
                                        {
                                            // Same slope and intercept form as the reference
                                            // chord, so both lines can be compared directly.
                                            double lSlope = (lPointNext.Y - lPoint.Y) / (lPointNext.X - lPoint.X);
                                            double lIntercept = (lPointNext.X * lPoint.Y - lPoint.X * lPointNext.Y) / (lPointNext.X - lPoint.X);

                                            if (MathUtil.DoubleEq(lSlope, lSourceSlope, lTolerance))
                                            {
                                                // Distance between parallel lines y = m*x + b1 and y
                                                // = m*x + b2 is |b1 - b2| / sqrt(1 + m^2); e.g. m
                                                // 0.5, intercepts 0 and 2.236 give 2.236 / 1.118 =
                                                // 2, which matches a width of 2.
                                                double lVertDis = Math.Abs(lIntercept - lSourceIntercept) / Math.Sqrt(1.0 + lSlope * lSlope);

                                                if (MathUtil.DoubleEq((double)width, lVertDis, lTolerance))
                                                {
                                                    // The touch index is the segment's end vertex; the
                                                    // modulo maps the wrap segment (i == Count) to
                                                    // vertex 0.
                                                    lTouchIndex = i % lVertices.Count;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {

                                            // A vertical offset segment only matches when the
                                            // reference chord is vertical too; the distance is
                                            // then the horizontal gap between their X values.
                                            if (MathUtil.DoubleEq(lSourcePtDiffLine.X, lSourcePtDiffLineLast.X, lTolerance))
                                            {
                                                double lHorDis = Math.Abs(lPoint.X - lSourcePtDiffLine.X);

                                                if (MathUtil.DoubleEq((double)width, lHorDis, lTolerance))
                                                {
                                                    lTouchIndex = i % lVertices.Count;
                                                    break;
                                                }
                                            }
                                        }


                                        // Advances to the next segment, whose start is this
                                        // segment's end.
                                        lPoint = lPointNext;
                                    }

                                    // A polyline with no matching segment keeps its vertex order
                                    // and is not a trim candidate.
                                    if (lTouchIndex > -1)
                                    {
                                        // Rotates the ring so the touch vertex becomes vertex 0;
                                        // e.g. 5 vertices with touch index 3 give the order
                                        // 3,4,0,1,2. lVertices still holds the old list, so the
                                        // reads see the original order.
                                        lPolyline.Vertices = new List<IxtadorPoint>();
                                        for (int i = 0; i < lVertices.Count; i++)
                                        {
                                            lPolyline.Vertices.Add(lVertices[(i + lTouchIndex) % lVertices.Count]);
                                        }

                                        // Squared distance from the new first vertex to the
                                        // reference start; a strictly smaller value replaces the
                                        // current best, so on a tie the earlier polyline stays.
                                        double lSquaredDist = lPolyline.Vertices[0].SquaredDistanceTo(lSourceLine.Vertices[0]);
                                        if (lMinStartPolyline == null)
                                        {
                                            lMinStartLength = lSquaredDist;
                                            lMinStartPolyline = lPolyline;
                                        }
                                        else if (lMinStartLength > lSquaredDist)
                                        {
                                            lMinStartLength = lSquaredDist;
                                            lMinStartPolyline = lPolyline;
                                        }

                                        // The same rule for the new last vertex against the
                                        // reference end.
                                        lSquaredDist = lPolyline.Vertices[lPolyline.Vertices.Count - 1].SquaredDistanceTo(lSourceLine.Vertices[lSourceLine.Vertices.Count - 1]);
                                        if (lMinEndLength == -1)
                                        {
                                            lMinEndLength = lSquaredDist;
                                            lMinEndPolyline = lPolyline;
                                        }
                                        else if (lMinEndLength > lSquaredDist)
                                        {
                                            lMinEndLength = lSquaredDist;
                                            lMinEndPolyline = lPolyline;
                                        }
                                    }
                                }
                            }
                        }

                        // Added whether or not it was adjusted; the trims below change these same
                        // objects.
                        lRes.Add(lShape);
                    }

                    // When one polyline is nearest both ends, both ends are trimmed in one pass;
                    // otherwise the start and the end are trimmed on their own polylines, each
                    // only if one was found.
                    if (lMinStartPolyline != null && lMinStartPolyline == lMinEndPolyline)
                    {
                        TrimOffsetPolyByCorners(lMinStartPolyline, lSourceLine, width, lTolerance, extensionStyle);
                    }
                    else
                    {
                        if (lMinStartPolyline != null)
                        {
                            TrimOffsetPolyByStart(lMinStartPolyline, lSourceLine, width, lTolerance, extensionStyle);
                        }
                        if (lMinEndPolyline != null)
                        {
                            TrimOffsetPolyByEnd(lMinEndPolyline, lSourceLine, width, lTolerance, extensionStyle);
                        }
                    }
                }
            }

            return lRes;
        }

        /// <summary>
        /// This function trims cutter compensation polyline by its corners
        /// 
        /// ex: t:trimmed v:vertex node new n:new vertex node x:deleted vertex node o:original vertex node
        ///     start with one start with two start with three
        ///      x o                 x t                 t
        ///     o t                 x n                 x n
        ///                         x o                 x o
        ///                         o o                 o o
        /// </summary>
        /// <param name="offsetPoly">Offset polyline to be trimmed</param>
        /// <param name="sourcePoly">Source polyline</param>
        /// <param name="gap">Witdth of the polyline</param>
        /// <param name="tolerance">Tolerance</param>
        /// <param name="extensionStyle">Extension Style</param>
        private static void TrimOffsetPolyByCorners(IxtadorPolyline offsetPoly, IxtadorPolyline sourcePoly, double gap, double tolerance, CutterCompensationExtensionStyle extensionStyle)
        {
            // The end side reads the second-to-last reference vertex, so a reference with fewer
            // than two vertices leaves the polyline untouched.
            if (sourcePoly.Vertices.Count > 1)
            {
                //find cutting index by start
                IxtadorPoint lSourcePoint = sourcePoly.Vertices[0];
                // The reference's first segment gives the direction whose perpendicular through
                // the start vertex is the start cut line.
                IxtadorPoint lSourceClosingPoint = sourcePoly.Vertices[1];
                IxtadorPoint lCrossPointStart = new IxtadorPoint();

                // The closing line joins the reference's first and last vertices; it is the target
                // when the extension style is ExtendToClosingSegment.
                IxtadorLine lClosingLine = new IxtadorLine();
                lClosingLine.StartPoint = lSourcePoint;
                lClosingLine.EndPoint = sourcePoly.Vertices[sourcePoly.Vertices.Count - 1];

                // GetTrimIndex writes the crossing into lCrossPointStart and returns the index of
                // that crossing segment's end vertex, or -1 when no segment qualifies.
                int lTouchIndexStart = GetTrimIndex(offsetPoly, lSourcePoint, lSourceClosingPoint, gap, tolerance, lCrossPointStart);

                if (lTouchIndexStart == -1)
                {
                    // With no crossing, offset vertex 0, held in lAdjacentPoint, is moved in place
                    // onto the closing line or the perpendicular, along the line to vertex 1; the
                    // offset polyline needs at least two vertices here.
                    IxtadorPoint lAdjacentPoint = offsetPoly.Vertices[0];
                    IxtadorPoint lExtendingPoint = offsetPoly.Vertices[1];

                    if (extensionStyle == CutterCompensationExtensionStyle.ExtendToClosingSegment)
                    {
                        ExtendSegment(lAdjacentPoint, lExtendingPoint, lClosingLine);
                    }
                    else
                    {
                        ExtendSegmentToPerpendicular(lSourcePoint, lSourceClosingPoint, lAdjacentPoint, lExtendingPoint);
                    }
                }

                //find cutting index by end
                lSourcePoint = sourcePoly.Vertices[sourcePoly.Vertices.Count - 1];
                // The reference's last segment, read backwards, gives the end cut line through the
                // last vertex.
                lSourceClosingPoint = sourcePoly.Vertices[sourcePoly.Vertices.Count - 2];
                IxtadorPoint lCrossPointEnd = new IxtadorPoint();

                // This search runs on the vertex list after any start extension above, so a moved
                // vertex 0 takes part in it.
                int lTouchIndexEnd = GetTrimIndex(offsetPoly, lSourcePoint, lSourceClosingPoint, gap, tolerance, lCrossPointEnd);

                if (lTouchIndexEnd == -1)
                {
                    // Mirror of the start case: the last offset vertex is moved along the line
                    // from the second-to-last vertex.
                    IxtadorPoint lAdjacentPoint = offsetPoly.Vertices[offsetPoly.Vertices.Count - 1];
                    IxtadorPoint lExtendingPoint = offsetPoly.Vertices[offsetPoly.Vertices.Count - 2];

                    if (extensionStyle == CutterCompensationExtensionStyle.ExtendToClosingSegment)
                    {
                        ExtendSegment(lAdjacentPoint, lExtendingPoint, lClosingLine);
                    }
                    else
                    {
                        ExtendSegmentToPerpendicular(lSourcePoint, lSourceClosingPoint, lAdjacentPoint, lExtendingPoint);
                    }
                }


                //if not found trimming point, use first and last point
                if (lTouchIndexStart == -1)
                {
                    // Fallback: the range starts at vertex 0, and the crossing is that same point
                    // object, so no extra point is inserted below.
                    lTouchIndexStart = 0;
                    lCrossPointStart = offsetPoly.Vertices[0];
                }

                if (lTouchIndexEnd == -1)
                {
                    // Fallback for the end: the range runs to the last vertex, and that vertex is
                    // its own crossing, so it is not moved.
                    lTouchIndexEnd = offsetPoly.Vertices.Count - 1;
                    lCrossPointEnd = offsetPoly.Vertices[offsetPoly.Vertices.Count - 1];
                }


                // If the end crossing comes before the start crossing along the polyline, the
                // indices and crossing points are swapped together so the kept range runs forward.
                if (lTouchIndexStart > lTouchIndexEnd)
                {
                    int lTemp = lTouchIndexEnd;
                    lTouchIndexEnd = lTouchIndexStart;
                    lTouchIndexStart = lTemp;

                    IxtadorPoint lCrossPointTemp = lCrossPointEnd;
                    lCrossPointEnd = lCrossPointStart;
                    lCrossPointStart = lCrossPointTemp;
                }

                // The kept list is the start crossing, unless it coincides with the vertex at the
                // start index, followed by vertices from the start index through the end index
                // inclusive.
                List<IxtadorPoint> lVertices = new List<IxtadorPoint>();
                IxtadorPoint lStartPoint = offsetPoly.Vertices[lTouchIndexStart];
                // The start index is the end vertex of the crossing segment, so the crossing lies
                // before it and is prepended; within tolerance it is skipped to avoid a duplicate
                // point.
                if (!MathUtil.DoubleEq(PointUtil.Distance(lStartPoint.X, lStartPoint.Y, lCrossPointStart.X, lCrossPointStart.Y), 0, tolerance))
                {
                    lVertices.Add(lCrossPointStart);
                }
                for (int i = lTouchIndexStart; i <= lTouchIndexEnd; i++)
                {
                    lVertices.Add(offsetPoly.Vertices[i]);
                }

                // At the end the crossing lies on the segment ending at lTouchIndexEnd, so that
                // vertex is pulled back onto the crossing instead of a point being appended.
                IxtadorPoint lEndPoint = offsetPoly.Vertices[lTouchIndexEnd];
                if (!MathUtil.DoubleEq(PointUtil.Distance(lEndPoint.X, lEndPoint.Y, lCrossPointEnd.X, lCrossPointEnd.Y), 0, tolerance))
                {
                    // This moves the last kept vertex in place onto the end crossing, so the
                    // shared IxtadorPoint object changes wherever else it is referenced.
                    lEndPoint.X = lCrossPointEnd.X;
                    lEndPoint.Y = lCrossPointEnd.Y;
                }

                // The new list holds the same point objects as before, except that the start
                // crossing point can be newly added.
                offsetPoly.Vertices = lVertices;
            }
        }


        /// <summary>
        /// This function trims cutter compensation polyline by its start
        /// 
        /// ex: t:trimmed v:vertex node new n:new vertex node x:deleted vertex node o:original vertex node
        ///     start with one start with two start with three
        ///      x o                 x t                 t
        ///     o t                 x n                 x n
        ///                         x o                 x o
        ///                         o o                 o o
        /// </summary>
        /// <param name="offsetPoly">Offset polyline to be trimmed</param>
        /// <param name="sourcePoly">Source polyline</param>
        /// <param name="gap">Witdth of the polyline</param>
        /// <param name="tolerance">Tolerance</param>
        /// <param name="extensionStyle">Extension Style</param>
        private static void TrimOffsetPolyByStart(IxtadorPolyline offsetPoly, IxtadorPolyline sourcePoly, double gap, double tolerance, CutterCompensationExtensionStyle extensionStyle)
        {
            // With fewer than two reference vertices the polyline is left as it is.
            if (sourcePoly.Vertices.Count > 1)
            {
                //find cutting index by start
                IxtadorPoint lLastOffsetPoint = sourcePoly.Vertices[0];
                IxtadorPoint lSourceClosingPoint = sourcePoly.Vertices[1];
                IxtadorPoint lCrossPoint = new IxtadorPoint();

                IxtadorLine lClosingLine = new IxtadorLine();
                lClosingLine.StartPoint = lLastOffsetPoint;
                lClosingLine.EndPoint = sourcePoly.Vertices[sourcePoly.Vertices.Count - 1];

                // Same crossing search as in the corner trim, limited to the start.
                int lTouchIndex = GetTrimIndex(offsetPoly, lLastOffsetPoint, lSourceClosingPoint, gap, tolerance, lCrossPoint);

                if (lTouchIndex == -1)
                {
                    // With no crossing, offset vertex 0 is moved in place along the line to vertex
                    // 1, onto the closing line or the perpendicular through the reference start.
                    IxtadorPoint lAdjacentPoint = offsetPoly.Vertices[0];
                    IxtadorPoint lExtendingPoint = offsetPoly.Vertices[1];

                    if (extensionStyle == CutterCompensationExtensionStyle.ExtendToClosingSegment)
                    {
                        ExtendSegment(lAdjacentPoint, lExtendingPoint, lClosingLine);
                    }
                    else
                    {
                        ExtendSegmentToPerpendicular(lLastOffsetPoint, lSourceClosingPoint, lAdjacentPoint, lExtendingPoint);
                    }
                }

                //use first point
                if (lTouchIndex == -1)
                {
                    // Fallback: the range starts at vertex 0 with that same point as its crossing,
                    // so nothing is prepended.
                    lTouchIndex = 0;
                    lCrossPoint = offsetPoly.Vertices[0];
                }

                // Only the start is cut; the kept range always runs to the last vertex.
                int lEndIndex = offsetPoly.Vertices.Count - 1;
                IxtadorPoint lOriginalPtReplaceWith = offsetPoly.Vertices[offsetPoly.Vertices.Count - 1];

                List<IxtadorPoint> lVertices = new List<IxtadorPoint>();
                IxtadorPoint lStartPoint = offsetPoly.Vertices[lTouchIndex];
                // The crossing is prepended only when it is farther than tolerance from the vertex
                // at the touch index.
                if (!MathUtil.DoubleEq(PointUtil.Distance(lStartPoint.X, lStartPoint.Y, lCrossPoint.X, lCrossPoint.Y), 0, tolerance))
                {
                    lVertices.Add(lCrossPoint);
                }
                for (int i = lTouchIndex; i <= lEndIndex; i++)
                {
                    lVertices.Add(offsetPoly.Vertices[i]);
                }

                IxtadorPoint lEndPoint = offsetPoly.Vertices[lEndIndex];
                if (!MathUtil.DoubleEq(PointUtil.Distance(lEndPoint.X, lEndPoint.Y, lOriginalPtReplaceWith.X, lOriginalPtReplaceWith.Y), 0, tolerance))
                {
                    lEndPoint.X = lOriginalPtReplaceWith.X;
                    lEndPoint.Y = lOriginalPtReplaceWith.Y;
                }
                // Vertices before the touch index are dropped, and the kept ones are the same
                // point objects.
                offsetPoly.Vertices = lVertices;
            }
        }

        /// <summary>
        /// This function trims cutter compensation polyline by its end
        /// 
        /// ex: t:trimmed v:vertex node new n:new vertex node x:deleted vertex node o:original vertex node
        ///     start with one start with two start with three
        ///      x o                 x t                 t
        ///     o t                 x n                 x n
        ///                         x o                 x o
        ///                         o o                 o o
        /// </summary>
        /// <param name="offsetPoly">Offset polyline to be trimmed</param>
        /// <param name="sourcePoly">Source polyline</param>
        /// <param name="gap">Witdth of the polyline</param>
        /// <param name="tolerance">Tolerance</param>
        /// <param name="extensionStyle">Extension Style</param>
        private static void TrimOffsetPolyByEnd(IxtadorPolyline offsetPoly, IxtadorPolyline sourcePoly, double gap, double tolerance, CutterCompensationExtensionStyle extensionStyle)
        {
            // With fewer than two reference vertices the polyline is left as it is.
            if (sourcePoly.Vertices.Count > 1)
            {
                // Same closing line as in the corner trim: reference first vertex to last vertex.
                IxtadorLine lClosingLine = new IxtadorLine();
                lClosingLine.StartPoint = sourcePoly.Vertices[0];
                lClosingLine.EndPoint = sourcePoly.Vertices[sourcePoly.Vertices.Count - 1];

                //find cutting index by end
                IxtadorPoint lLastOffsetPoint = sourcePoly.Vertices[sourcePoly.Vertices.Count - 1];
                IxtadorPoint lSourceClosingPoint = sourcePoly.Vertices[sourcePoly.Vertices.Count - 2];
                IxtadorPoint lCrossPoint = new IxtadorPoint();

                // Crossing search for the end; the first qualifying segment from the start of the
                // offset polyline wins.
                int lTouchIndex = GetTrimIndex(offsetPoly, lLastOffsetPoint, lSourceClosingPoint, gap, tolerance, lCrossPoint);

                if (lTouchIndex == -1)
                {

                    // With no crossing, the last offset vertex is moved in place along the line
                    // from the second-to-last vertex.
                    IxtadorPoint lAdjacentPoint = offsetPoly.Vertices[offsetPoly.Vertices.Count - 1];
                    IxtadorPoint lExtendingPoint = offsetPoly.Vertices[offsetPoly.Vertices.Count - 2];

                    if (extensionStyle == CutterCompensationExtensionStyle.ExtendToClosingSegment)
                    {
                        ExtendSegment(lAdjacentPoint, lExtendingPoint, lClosingLine);
                    }
                    else
                    {
                        ExtendSegmentToPerpendicular(lLastOffsetPoint, lSourceClosingPoint, lAdjacentPoint, lExtendingPoint);
                    }
                }

                // The start is never cut: the range begins at vertex 0, and lOriginalPtReplaceWith
                // is that same vertex.
                int lStartIndex = 0;
                IxtadorPoint lOriginalPtReplaceWith = offsetPoly.Vertices[0];

                //if not found trimming point, use first and last point
                if (lTouchIndex == -1)
                {
                    // Fallback: the range runs to the last vertex, which is its own crossing, so
                    // it is not moved below.
                    lTouchIndex = offsetPoly.Vertices.Count - 1;
                    lCrossPoint = offsetPoly.Vertices[offsetPoly.Vertices.Count - 1];
                }

                List<IxtadorPoint> lVertices = new List<IxtadorPoint>();
                IxtadorPoint lStartPoint = offsetPoly.Vertices[lStartIndex];
                if (!MathUtil.DoubleEq(PointUtil.Distance(lStartPoint.X, lStartPoint.Y, lOriginalPtReplaceWith.X, lOriginalPtReplaceWith.Y), 0, tolerance))
                {
                    lVertices.Add(lOriginalPtReplaceWith);
                }
                // Copies vertex 0 through the touch index inclusive, which drops everything past
                // the crossing segment.
                for (int i = lStartIndex; i <= lTouchIndex; i++)
                {
                    lVertices.Add(offsetPoly.Vertices[i]);
                }

                // The touch vertex ends the crossing segment, so it is moved back onto the
                // crossing; the change is visible through every reference to that point.
                IxtadorPoint lEndPoint = offsetPoly.Vertices[lTouchIndex];
                if (!MathUtil.DoubleEq(PointUtil.Distance(lEndPoint.X, lEndPoint.Y, lCrossPoint.X, lCrossPoint.Y), 0, tolerance))
                {
                    lEndPoint.X = lCrossPoint.X;
                    lEndPoint.Y = lCrossPoint.Y;
                }

                // Assigning the new list completes the end trim.
                offsetPoly.Vertices = lVertices;
            }
        }

        /// <summary>
        /// Function extends a line segment, which is defined by two passed in points. The extension is up to the extension line
        /// </summary>
        /// <param name="extendingPoint">Extending point</param>
        /// <param name="adjecentPoint">Adjacent point</param>
        /// <param name="sourceClosingLine">Extension line</param>
        private static void ExtendSegment(IxtadorPoint extendingPoint, IxtadorPoint adjecentPoint, IxtadorLine sourceClosingLine)
        {
            // Builds the line through extendingPoint and adjecentPoint and intersects it with
            // sourceClosingLine.
            LineEquation lEqLastOffset = new LineEquation(extendingPoint, adjecentPoint);
            List<IxtadorPoint> lIps = new List<IxtadorPoint>();
            IntersectionUtil.FindIntersectionWithLine(lEqLastOffset, sourceClosingLine, lIps);

            // If the call adds no point, extendingPoint stays unchanged; otherwise it takes the
            // first intersection, Z included, in place, so the owning polyline sees the move.
            if (lIps.Count > 0)
            {
                extendingPoint.X = lIps[0].X;
                extendingPoint.Y = lIps[0].Y;
                extendingPoint.Z = lIps[0].Z;
            }
        }

        /// <summary>
        /// Function extends a line segment, which is defined by two passed in points. The extension is up to the extension line
        /// </summary>
        /// <param name="sourcePoint">First adjacent point</param>
        /// <param name="sourceAdjecentPoint">Second adjacent point</param>
        /// <param name="extendingPoint">Extending point</param>
        /// <param name="extendingAdjecentPoint">Extending adjacent point</param>
        private static void ExtendSegmentToPerpendicular(IxtadorPoint sourcePoint, IxtadorPoint sourceAdjecentPoint, IxtadorPoint extendingPoint, IxtadorPoint extendingAdjecentPoint)
        {
            // The line through the two source points is replaced by its perpendicular through
            // sourcePoint, which is the cut line normal to the reference's end segment.
            LineEquation lExtensionLineEquation = new LineEquation(sourceAdjecentPoint, sourcePoint);
            lExtensionLineEquation = lExtensionLineEquation.FindPerpendicularLineEquation(sourcePoint);

            List<IxtadorPoint> lIps = new List<IxtadorPoint>();
            // The offset segment runs from the adjacent point to the point being moved.
            IxtadorLine lExtendingLine = new IxtadorLine();
            lExtendingLine.StartPoint = extendingAdjecentPoint;
            lExtendingLine.EndPoint = extendingPoint;

            IntersectionUtil.FindIntersectionWithLine(lExtensionLineEquation, lExtendingLine, lIps);

            // As in ExtendSegment, the first intersection found, if any, is copied into
            // extendingPoint in place, including Z.
            if (lIps.Count > 0)
            {
                extendingPoint.X = lIps[0].X;
                extendingPoint.Y = lIps[0].Y;
                extendingPoint.Z = lIps[0].Z;
            }
        }


        /// <summary>
        /// Helper function for trimming the offset polyline
        /// </summary>
        /// <param name="offsetPoly">Offset polyline</param>
        /// <param name="point">Point on the line</param>
        /// <param name="nextPoint">Next point on the line</param>
        /// <param name="gap">Width of the offset</param>
        /// <param name="tolerance">Tolerance</param>
        /// <param name="crossPoint">Cross point</param>
        /// <returns></returns>
        private static int GetTrimIndex(IxtadorPolyline offsetPoly, IxtadorPoint point, IxtadorPoint nextPoint, double gap, double tolerance, IxtadorPoint crossPoint)
        {
            // -1 means no segment qualifies; crossPoint is then left as passed in.
            int lRes = -1;
            // A source segment that is not horizontal has a perpendicular with finite slope
            // -dx/dy; e.g. point (0,0) and nextPoint (2,4) give slope -2/4 = -0.5 and intercept 0.
            if (!MathUtil.DoubleEq(point.Y, nextPoint.Y, tolerance))
            {
                double lPdSlope = -(nextPoint.X - point.X) / (nextPoint.Y - point.Y);
                double lPdIntercept = point.Y - lPdSlope * point.X;

                // Walks offset segments from vertex 0 forward; the first qualifying segment wins,
                // and its end index is returned.
                IxtadorPoint lPrev = offsetPoly.Vertices[0];

                for (int i = 1; i < offsetPoly.Vertices.Count; i++)
                {
                    IxtadorPoint lThis = offsetPoly.Vertices[i];

                    double lSlope = (lThis.Y - lPrev.Y) / (lThis.X - lPrev.X);
                    double lIntercept = (lThis.X * lPrev.Y - lPrev.X * lThis.Y) / (lThis.X - lPrev.X);

                    double lIpX = 0;
                    double lIpY = 0;

                    if (!MathUtil.DoubleEq(lPrev.X, lThis.X, tolerance))
                    {
                        // Solves m1*x + b1 = m2*x + b2; e.g. segment y = 2 (m1 0, b1 2) and
                        // perpendicular y = -0.5x give x = (0-2)/(0+0.5) = -4 and y = (0*0 -
                        // 2*(-0.5))/0.5 = 2.
                        lIpY = (lSlope * lPdIntercept - lIntercept * lPdSlope) / (lSlope - lPdSlope);
                        lIpX = (lPdIntercept - lIntercept) / (lSlope - lPdSlope);
                    }
                    else
                    {
                        // Vertical offset segment: x is the segment's X, and y comes from the
                        // perpendicular.
                        lIpX = lPrev.X;
                        lIpY = lPdSlope * lIpX + lPdIntercept;
                    }

                    // Accepts a crossing inside the segment's X and Y ranges and closer than 1.2
                    // times gap to the source point; e.g. gap 2 allows up to 2.4.
                    if (MathUtil.ValueOnOrInsideRange(lIpX, lPrev.X, lThis.X) && MathUtil.ValueOnOrInsideRange(lIpY, lPrev.Y, lThis.Y)
                        && Math.Sqrt((lIpX - point.X) * (lIpX - point.X) + (lIpY - point.Y) * (lIpY - point.Y)) < gap * 1.2)
                    {
                        lRes = i;
                        // The crossing is stored at float precision into the caller's point
                        // object.
                        crossPoint.X = (float)lIpX;
                        crossPoint.Y = (float)lIpY;
                        break;
                    }

                    lPrev = lThis;
                }
            }
            else
            {
                // Horizontal source segment: its perpendicular is the vertical line x = point.X.
                IxtadorPoint lPrev = offsetPoly.Vertices[0];
                for (int i = 1; i < offsetPoly.Vertices.Count; i++)
                {
                    IxtadorPoint lThis = offsetPoly.Vertices[i];

                    double lIpX = 0;
                    double lIpY = 0;

                    if (!MathUtil.DoubleEq(lPrev.X, lThis.X, tolerance))
                    {
                        lIpX = point.X;
                        // Interpolates the offset segment's Y at x = point.X.
                        lIpY = (lThis.Y - lPrev.Y) * (lIpX - lPrev.X) / (lThis.X - lPrev.X) + lPrev.Y;
                    }
                    else
                    {
                        lIpX = point.X;
                        lIpY = lPrev.Y;
                    }

                    // In this branch the distance must equal gap within tolerance, which is
                    // stricter than the 1.2 factor used above.
                    if (MathUtil.ValueOnOrInsideRange(lIpX, lPrev.X, lThis.X) && MathUtil.ValueOnOrInsideRange(lIpY, lPrev.Y, lThis.Y)
                        && MathUtil.DoubleEq(Math.Sqrt((lIpX - point.X) * (lIpX - point.X) + (lIpY - point.Y) * (lIpY - point.Y)), gap, tolerance))
                    {
                        lRes = i;
                        crossPoint.X = (float)lIpX;
                        crossPoint.Y = (float)lIpY;
                        break;
                    }

                    lPrev = lThis;
                }
            }

            return lRes;
        }

        /// <summary>
        /// Helper function for determining whether shape is closed.
        /// </summary>
        /// <param name="shape">Shape to determine</param>
        /// <returns>Is the shape closed</returns>
        private static bool IsShapeClosed(IxtadorShape shape)
        {
            // Any shape type not listed below is treated as open, which sends it through the
            // open-shape handling.
            bool lRes = false;

            // An elliptical arc counts as closed when its manipulator is one of the three types
            // listed; nothing else about the shape is checked.
            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                lRes = shape.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse
                    || shape.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc
                    || shape.Manipulator.ManipulatorType == IxtadorManipulatorType.SymmetricPolygon;
            }
            else if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                lRes = ((IxtadorPolyline)shape).Closed;
            }
            else if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                // Bezier paths defer to BezierUtil.IsBezierClosed; polylines and paths use their
                // own Closed flag.
                lRes = BezierUtil.IsBezierClosed((IxtadorBezierPath)shape);
            }
            else if (shape.ShapeType == IxtadorShapeType.Path)
            {
                lRes = ((IxtadorPath)shape).Closed;
            }

            return lRes;
        }

    }
}
