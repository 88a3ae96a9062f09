/*
 * Builds line or arc lead-in and lead-out moves for a closed path, keeping where they attach in
 * the shared LILOProperties and the resulting geometry in its ResultLeadInOutData. Placement first
 * finds attach points, either the middle of the longest subpath or a given point, offset along the
 * contour by the overlap distance, and writes them to StartParameter and EndParameter; the private
 * CreateLeadInOut and the single-lead methods then read those back. A line lead is aimed with
 * GetLeadEnd, cut where it crosses its own subpath, then trimmed against a flattened copy of the
 * path and, for exterior leads, against other document shapes. Arc leads go to
 * LeadInOutArcModeHelper. Distances along the contour are walked on a polyline made by exploding
 * every subpath at the path's maximum segmentation error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework;
using System.Collections;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using ScanMaster.Data.Util;


namespace ScanMaster.Data.LILO
{
    /// <summary>
    /// Holds no static fields: every method works on its arguments, and results go back through
    /// LILOProperties, out and ref parameters or return values.
    /// </summary>
    public static class LeadInOutPathHelper
    {
        /// <summary>
        /// Places both leads automatically. CalculateLeadCenter writes StartParameter and
        /// EndParameter, and the private CreateLeadInOut reads them back, so the two calls must
        /// stay in this order. Returns false for an open path, null properties or missing lead
        /// data, or when no lead-in segment is found; otherwise it returns what the private
        /// CreateLeadInOut returns.
        /// </summary>
        public static bool CreateLeadInOut(IxtadorPath path, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {
            bool result = false;
            
            // The null test on the properties comes before UserInputData is read, so &&
            // short-circuits; UserInputData itself is not tested.
            if (path.Closed && shapeLILOProperties != null && shapeLILOProperties.UserInputData.LeadInOutData != null)
            {
                IxtadorPoint leadInStartPoint = null;
                IxtadorPoint leadOutStartPoint = null;

                //find lead in/out start points
                result= CalculateLeadCenter(path, shapeLILOProperties, out leadInStartPoint, out leadOutStartPoint );

                if (result)
                {
                    result = CreateLeadInOut(path, shapeLILOProperties, leadInStartPoint, leadOutStartPoint, shapeDocumentShapes , exterior);
                }
            }

            return result;
        }

        /// <summary>
        /// Places both leads from one known point. The extent point is the lead-in start when
        /// extentPointIsLeadInStartPoint is true, otherwise the lead-out start; the other start
        /// lies overlapDistance ahead of it or behind it along the flattened contour. Both
        /// parameters are written to the properties before the private CreateLeadInOut builds the
        /// leads from them.
        /// </summary>
        public static bool CreateLeadInOut(IxtadorPath path, LILOProperties shapeLILOProperties, IxtadorPoint leadExtentPoint, float overlapDistance, bool extentPointIsLeadInStartPoint, IList<ShapeOffsetHolder> shapeDocumentShapes , bool exterior )
        {
            bool result = false;
            if (path.Closed && shapeLILOProperties != null && shapeLILOProperties.UserInputData.LeadInOutData != null)
            {
                IxtadorPoint leadInStartPoint = null;
                IxtadorPoint leadOutStartPoint = null;
                // The located parameter gives subpath, segment, value and sweep; on an elliptical
                // arc FindCorrectParametricValue turns the value into an offset from StartAngle,
                // the form StartParameter and EndParameter hold.
                PathParameter leadExtentIndexPoint = PathUtil.FindParameterOfPointOnPath(leadExtentPoint, path);
                float leadExtentParameterValue = (float)leadExtentIndexPoint.Value;
                FindCorrectParametricValue(path, leadExtentIndexPoint.SubpathIndex, ref leadExtentParameterValue);
                if (extentPointIsLeadInStartPoint)
                {
                    leadInStartPoint = leadExtentPoint.Clone();
                    // Walks +overlapDistance from the extent point to find the lead-out start; the
                    // extent point's own parameters become StartParameter.
                    result = CalculateLeadOutPoint(path, shapeLILOProperties, leadExtentPoint, overlapDistance, leadExtentIndexPoint.SubpathIndex, leadExtentIndexPoint.Segment, leadExtentParameterValue, leadExtentIndexPoint.PositiveSweep, out leadOutStartPoint);

                }
                else
                {
                    leadOutStartPoint = leadExtentPoint.Clone();
                    // Mirror case: walks -overlapDistance back to find the lead-in start, and the
                    // extent point's own parameters become EndParameter.
                    result = CalculateLeadInPoint(path, shapeLILOProperties, leadExtentPoint, overlapDistance, leadExtentIndexPoint.SubpathIndex, leadExtentIndexPoint.Segment, leadExtentParameterValue, leadExtentIndexPoint.PositiveSweep, out leadInStartPoint);
                }

                //find correct lead in/out
                if (result)
                {
                    result = CreateLeadInOut(path, shapeLILOProperties, leadInStartPoint, leadOutStartPoint, shapeDocumentShapes, exterior);
                }

            }

            return result;
        }

        /// <summary>
        /// Rebuilds only the lead-in at a given point on the path. It records the point's
        /// parameters in StartParameter; for a line lead it then updates just the start length and
        /// angle of the result, keeping any end values already in ResultLeadInOutData, and for an
        /// arc lead it calls LeadInOutArcModeHelper.CreateLeadInArc. Returns false for an open
        /// path, missing data or a lead type that is neither Line nor Arc.
        /// </summary>
        public static bool CreateLeadIn(IxtadorPath path, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadInStart, bool exterior )
        {
            bool result = false;

            if (path.Closed && shapeLILOProperties != null && shapeLILOProperties.UserInputData.LeadInOutData != null)
            {
                //find lead in/out start points
                PathParameter leadInIndexPoint = PathUtil.FindParameterOfPointOnPath(leadInStart, path);
                int leadInSegmentIndex = leadInIndexPoint.Segment;
                float leadInLineParameter = (float)leadInIndexPoint.Value;
                int maxSubpathIndex = leadInIndexPoint.SubpathIndex;

                FindCorrectParametricValue(path, maxSubpathIndex, ref leadInLineParameter);
                
                // A segment of -1 leaves StartParameter as it was, yet the lead is still computed,
                // and the trims below then read that older StartParameter.
                if(leadInSegmentIndex != -1)
                {                    
                    shapeLILOProperties.StartParameter.ParameterValue = leadInLineParameter;
                    shapeLILOProperties.StartParameter.SegmentIndex = leadInSegmentIndex;
                    shapeLILOProperties.StartParameter.SubpathIndex = maxSubpathIndex;

                    IxtadorShape shape = PathUtil.FindSubShapeOfPath(path, maxSubpathIndex);

                    // PositiveSweep is refreshed only when the subpath is an arc; for polyline and
                    // Bézier subpaths the previous value stays.
                    if(shape.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        shapeLILOProperties.StartParameter.PositiveSweep =((IxtadorEllipticalArc)shape).SweepAngle>0;
                    }
                }               

                //line lead
                if(shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Line)
                {
                    // Line lead: aim the lead with the user's length and angle, cut it at its own
                    // subpath, then trim it against the rest of the path and, if exterior, other
                    // shapes.
                    result = true;
                    IxtadorPoint leadInEnd = CalculateCorrectLeadIn(path, shapeLILOProperties, maxSubpathIndex, leadInStart, leadInSegmentIndex, leadInLineParameter, exterior);
                    LILOLineInfo lineInfo = shapeLILOProperties.ResultLeadInOutData as LILOLineInfo;
                    // Reusing an existing LILOLineInfo keeps the lead-out's EndLILOLength and
                    // EndPointAngle intact; a new one starts them at their defaults.
                    if (lineInfo == null)
                    {
                        lineInfo = new LILOLineInfo();
                    }
                    // The length seed is overwritten by TrimBySelfSubpath, which sets it to 0 and
                    // then to the self-trimmed length for arc and Bézier subpaths;
                    // FindLILOInfoAfterTrim replaces length and angle only on success. So after a
                    // failure the self-trimmed length and the previous angle are stored.
                    float lineLILOLength = lineInfo.StartLILOLength;
                    float linePointAngle = lineInfo.StartPointAngle;
                    LILOParameter leadParameter = shapeLILOProperties.StartParameter;

                    TrimBySelfSubpath(path, leadParameter, ref leadInEnd, ref lineLILOLength);

                    result = FindLILOInfoAfterTrim(path, shapeLILOProperties, leadParameter, shapeDocumentShapes, leadInEnd, ref lineLILOLength, ref linePointAngle, exterior);
                    lineInfo.StartLILOLength = lineLILOLength;
                    lineInfo.StartPointAngle = linePointAngle;
                    // The info is stored even when result is false.
                    shapeLILOProperties.ResultLeadInOutData = lineInfo;
                }
                else if(shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Arc)
                {
                    // Arc lead: both radius arguments are passed as zero here, while the two-lead
                    // path reads its radii from LILOArcInfo.
                    result = false;
                    double leadOutRadius = 0d;
                    double leadInRadius = 0d;
                    //Arc path creation via helper
                    bool isReverse = IsReverse(path);
                    IxtadorPoint leadInAdjacentPoint= FindAdjacentPointToBeforeLeadIn(path, maxSubpathIndex, leadInStart, leadInSegmentIndex, leadInLineParameter);
                    result = LeadInOutArcModeHelper.CreateLeadInArc(path, shapeLILOProperties, leadInAdjacentPoint, leadInStart, maxSubpathIndex, leadInSegmentIndex, leadInRadius, leadOutRadius, shapeDocumentShapes, isReverse, exterior, shapeLILOProperties.UserInputData.ClipDistance);
                }
            }

            return result;
        }

        /// <summary>
        /// Mirror of CreateLeadIn for the lead-out: fills EndParameter, aims the lead from the
        /// point after the lead-out start with the inverted winding flag, and for a line lead
        /// updates only EndLILOLength and EndPointAngle.
        /// </summary>
        public static bool CreateLeadOut(IxtadorPath path, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadOutStart, bool exterior )
        {
            bool result = false;

            //find lead in/out start points
            if (path.Closed && shapeLILOProperties != null && shapeLILOProperties.UserInputData.LeadInOutData != null)
            {
                PathParameter leadOutIndexPoint = PathUtil.FindParameterOfPointOnPath(leadOutStart, path);
                int leadOutSegmentIndex = leadOutIndexPoint.Segment;
                float leadOutLineParameter = (float)leadOutIndexPoint.Value;
                int maxSubpathIndex = leadOutIndexPoint.SubpathIndex;

                FindCorrectParametricValue(path, maxSubpathIndex, ref leadOutLineParameter);
                
                if(leadOutSegmentIndex != -1)
                {
                    shapeLILOProperties.EndParameter.ParameterValue = leadOutLineParameter;
                    shapeLILOProperties.EndParameter.SegmentIndex = leadOutSegmentIndex;
                    shapeLILOProperties.EndParameter.SubpathIndex = maxSubpathIndex;

                    IxtadorShape shape = PathUtil.FindSubShapeOfPath(path, maxSubpathIndex);

                    if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        shapeLILOProperties.EndParameter.PositiveSweep = ((IxtadorEllipticalArc)shape).SweepAngle > 0;
                    }
                }

                //line lead
                if(shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Line)
                {
                    result = true;
                    IxtadorPoint leadOutEnd = CalculateCorrectLeadOut(path, shapeLILOProperties, maxSubpathIndex, leadOutStart, leadOutSegmentIndex, leadOutLineParameter, exterior);
                    LILOLineInfo lineInfo = shapeLILOProperties.ResultLeadInOutData as LILOLineInfo;
                    if (lineInfo == null)
                    {
                        lineInfo = new LILOLineInfo();
                    }
                    // As in CreateLeadIn, the length seed is replaced by TrimBySelfSubpath, and
                    // only the angle survives a failed trim.
                    float lineLILOLength = lineInfo.EndLILOLength;
                    float linePointAngle = lineInfo.EndPointAngle;
                    LILOParameter leadParameter = shapeLILOProperties.EndParameter;

                    TrimBySelfSubpath(path, leadParameter, ref leadOutEnd, ref lineLILOLength);

                    result = FindLILOInfoAfterTrim(path, shapeLILOProperties, leadParameter, shapeDocumentShapes, leadOutEnd, ref lineLILOLength, ref linePointAngle, exterior);
                    lineInfo.EndLILOLength = lineLILOLength;
                    lineInfo.EndPointAngle = linePointAngle;
                    shapeLILOProperties.ResultLeadInOutData = lineInfo;
                }
                else if(shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Arc)
                {
                    result = false;
                    double leadOutRadius = 0d;
                    double leadInRadius = 0d;
                    //Arc path creation via helper
                    bool isReverse = IsReverse(path);
                    // The neighbour is the point following the lead-out start along its subpath,
                    // where CreateLeadIn uses the one preceding the lead-in start.
                    IxtadorPoint leadOutAdjacentPoint = FindAdjacentPointToAfterLeadOut(path, maxSubpathIndex, leadOutStart, leadOutSegmentIndex, leadOutLineParameter);
                    result = LeadInOutArcModeHelper.CreateLeadOutArc(path, shapeLILOProperties, leadOutAdjacentPoint, leadOutStart, maxSubpathIndex, leadOutSegmentIndex, leadInRadius, leadOutRadius, shapeDocumentShapes, isReverse, exterior, shapeLILOProperties.UserInputData.ClipDistance);
                }
            }

            return result;
        }


        //Find polyline length
        public static double FindPolylineLength(IxtadorPolyline polyline)
        {
            // Sums the distances between consecutive vertices. The first step measures vertex 0 to
            // itself and adds 0; for a closed polyline the loop runs one step more and the modulo
            // index returns to vertex 0, adding the closing edge. Example: a unit square gives
            // 0+1+1+1+1 = 4 when closed and 3 when open. At least one vertex is needed, since
            // points[0] is read first.
            double result = 0;
            List<IxtadorPoint> points = polyline.Vertices;
            IxtadorPoint previousPoint = points[0];
            int verticesCount = points.Count;
            if (polyline.Closed)
            {
                verticesCount++;
            }
            for (int pointIndex = 0; pointIndex < verticesCount; pointIndex++)
            {
                IxtadorPoint point = points[pointIndex % points.Count];
                result += previousPoint.DistanceTo(point);
                previousPoint = point;
            }
            return result;
        }

        /// <summary>
        /// Walks a signed distance along the polyline from startPoint, which lies on segment
        /// startingSegmentIndex, and returns the segment and t where the walk ends. A negative
        /// distance is handled by reversing the vertex list, walking forward, then reversing back
        /// and mapping the result. Indices wrap modulo the vertex count, so a walk past the last
        /// vertex carries on at vertex 0 as on a closed contour.
        /// </summary>
        public static PolylineParameter FindPointByPolylineCurveLength(IxtadorPolyline polyline, double distanceAlongCurve, int startingSegmentIndex, IxtadorPoint startPoint)
        {
            List<IxtadorPoint> vertices = polyline.Vertices;

            bool negativeCoordinates = false;
            // In the reversed list, forward segment i (vertex i to i+1) is reversed segment n-2-i
            // run backwards; with 5 vertices, segment 1 becomes 2. The closing segment n-1 maps to
            // -1 and is set to n-1.
            if (distanceAlongCurve < 0)
            {
                // List.Reverse works in place; the second Reverse after the walk restores the
                // order.
                vertices.Reverse();
                startingSegmentIndex = vertices.Count - 2 - startingSegmentIndex;
                if (startingSegmentIndex < 0)
                {
                    startingSegmentIndex = vertices.Count - 1;
                }
                distanceAlongCurve = distanceAlongCurve * -1;

                negativeCoordinates = true;
            }


            int firstSegmentIndex = startingSegmentIndex;
            IxtadorPoint point1 = vertices[firstSegmentIndex];
            // distance1 is the part of the start segment already behind startPoint; adding it
            // below turns the result into a t over the whole segment instead of a t measured from
            // startPoint.
            double distance1 = point1.DistanceTo(startPoint);
            double distanceAlongCurveLeft = distanceAlongCurve;

            point1 = startPoint;
            int secondSegmentIndex = (startingSegmentIndex + 1) % vertices.Count;

            double distance = 0;
            int point2Index = -1;
            do
            {
                IxtadorPoint point2 = vertices[secondSegmentIndex];

                double distance2 = point1.DistanceTo(point2);

                // The walk ends inside this segment, so t = (left + distance1) / (distance2 +
                // distance1). Example: square (0,0),(10,0),(10,10),(0,10), start (4,0) on segment
                // 0, distance 3: distance1 4, distance2 6, t = 7/10, the point (7,0). Distance 8
                // overshoots segment 0 by 2 and gives t 0.2 on segment 1, the point (10,2).
                if (distanceAlongCurveLeft < distance2)
                {
                    distance = (distanceAlongCurveLeft + distance1) / (distance2 + distance1);
                    // secondSegmentIndex is the segment's end vertex, so the segment index is one
                    // less, wrapping from -1 to the last vertex, the closing segment.
                    point2Index = secondSegmentIndex - 1;
                    if (point2Index < 0)
                    {
                        point2Index = vertices.Count - 1;
                    }
                }
                point1 = point2;
                // After a hit, left drops to zero or below and the loop ends; otherwise distance1
                // is cleared because later segments are walked from their first vertex. If left
                // starts at 0 and the next vertex equals startPoint, the loop ends with
                // point2Index still -1.
                distanceAlongCurveLeft -= distance2;
                secondSegmentIndex = (secondSegmentIndex + 1) % vertices.Count;
                distance1 = 0;
            } while (distanceAlongCurveLeft > 0);

            // Maps back with the same n-2-k rule and replaces t by 1-t, since the reversed segment
            // runs the other way. Example with the square, -3 from (4,0): reversed segment 2 runs
            // (10,0) to (0,0), distance1 6, distance2 4, t 0.9; mapped back it is segment 0 with t
            // 0.1, the point (1,0).
            if (negativeCoordinates)
            {
                vertices.Reverse();
                point2Index = vertices.Count - 2 - point2Index;
                if (point2Index < 0)
                {
                    point2Index = vertices.Count - 1;
                }
                distance = 1 - distance;
            }

            return new PolylineParameter(point2Index, distance);
        }

        /// <summary>
        /// Turns an absolute arc angle into a PathParameter whose value is the signed angle from
        /// the arc's start in the sweep direction, with subpath and segment both 0. The loops move
        /// the angle by whole turns until it is no longer behind the start in that direction.
        /// Example in degrees for reading: start 350°, angle 10°, positive sweep: 10° becomes 370°,
        /// value 20°; start 10°, angle 350°, negative sweep: 350° becomes -10°, value -20°.
        /// </summary>
        public static PathParameter CreateEllipticalArcPathParameter(IxtadorEllipticalArc arc, float arcParameterAngle)
        {
            float parameterAngle = MathUtil.GetAngleInZeroTo2PI(arcParameterAngle);

            float startAngle_ = MathUtil.GetAngleInZeroTo2PI(arc.StartAngle);

            bool positiveSweep = false;
            if (arc.SweepAngle > 0)
            {
                while (parameterAngle < startAngle_)
                {
                    parameterAngle += (float)(2 * Math.PI);
                }
                positiveSweep = true;
            }
            else
            {
                while (parameterAngle > startAngle_)
                {
                    parameterAngle -= (float)(2 * Math.PI);
                }
                positiveSweep = false;
            }

            return new PathParameter(SubpathType.EllipticalArc, 0, 0, parameterAngle - startAngle_, positiveSweep);
        }

        //private functions
        private static bool CreateLeadInOut(IxtadorPath path, LILOProperties shapeLILOProperties, IxtadorPoint leadInStart, IxtadorPoint leadOutStart, IList<ShapeOffsetHolder> shapeDocumentShapes , bool exterior)
        {
            // Builds both leads from starts already on the path and from the StartParameter and
            // EndParameter already in the properties, so callers must fill those first. A line
            // lead succeeds only when ApplyLILOAfterTrim stores a new result, and an arc lead only
            // when the helper returns arc info; any other lead type returns false.
            bool result=false;

            LILOParameter leadInParameter = shapeLILOProperties.StartParameter;
            LILOParameter leadOutParameter = shapeLILOProperties.EndParameter;

            //line lead
            if(shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Line)
            {
                //get lead start/end point
                IxtadorPoint leadInEnd = null;
                IxtadorPoint leadOutEnd = null;


                // These ends come from the user's length and angle alone, before any trimming.
                leadInEnd = CalculateCorrectLeadIn(path, shapeLILOProperties, leadInParameter.SubpathIndex, leadInStart, leadInParameter.SegmentIndex, leadInParameter.ParameterValue, exterior);

                leadOutEnd = CalculateCorrectLeadOut(path, shapeLILOProperties, leadOutParameter.SubpathIndex, leadOutStart, leadOutParameter.SegmentIndex, leadOutParameter.ParameterValue, exterior);
                //now we have Lead In and Lead Out start/end points

                if (leadInEnd != null)
                {
                     // The length from the self trim is thrown away here; ApplyLILOAfterTrim
                     // measures the final length again.
                     float leadInLILOLength = 0.0f;

                    //modify lead in on path
                    TrimBySelfSubpath(path, leadInParameter, ref leadInEnd, ref leadInLILOLength);
                }

                if (leadOutEnd != null)
                {
                    float leadOutLILOLength = 0.0f;

                    //modify lead out on path
                    TrimBySelfSubpath(path, leadOutParameter, ref leadOutEnd, ref leadOutLILOLength);
                }

                //now Lead In and Lead Out start/end points are calculated
                if (leadInEnd != null && leadOutEnd != null)
                {
                    // ApplyLILOAfterTrim assigns a new LILOLineInfo only when both trims succeed,
                    // so a changed reference is how success is read back; on failure the previous
                    // result object stays in place.
                    var previousResultData = shapeLILOProperties.ResultLeadInOutData;
                    //to find lilo info on cut-away
                    ApplyLILOAfterTrim(path, shapeLILOProperties, shapeDocumentShapes, leadInEnd, leadOutEnd, exterior);
                    result = !object.ReferenceEquals(previousResultData, shapeLILOProperties.ResultLeadInOutData);
                }
            }
            else if (shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Arc)
            {
                result = false;
                //Arc path creation via helper
                LILOArcInfo leadInOutArcInfo = (LILOArcInfo)shapeLILOProperties.UserInputData.LeadInOutData;
                // The cast throws if the stored lead data is not LILOArcInfo; lengths and both
                // radii come from it.
                double leadInLength = leadInOutArcInfo.StartLILOLength; 
                double leadOutLength = leadInOutArcInfo.EndLILOLength;
                double leadInRadius = leadInOutArcInfo.StartArcRadius;
                double leadOutRadius = leadInOutArcInfo.EndArcRadius;
                bool isReverse = IsReverse(path);
                IxtadorPoint lInAdjacentPoint = FindAdjacentPointToBeforeLeadIn(path, leadInParameter.SubpathIndex, leadInStart, leadInParameter.SegmentIndex, leadInParameter.ParameterValue);
                IxtadorPoint lOutAdjacentPoint = FindAdjacentPointToAfterLeadOut(path, leadOutParameter.SubpathIndex, leadOutStart, leadOutParameter.SegmentIndex, leadOutParameter.ParameterValue);
                // The helper gets both starts with their neighbour points, lengths, radii and
                // subpath and segment indices; a null return leaves ResultLeadInOutData unchanged
                // and result false.
                LILOArcInfo arcInfo = LeadInOutArcModeHelper.CreateLeadInOutArc(path, lInAdjacentPoint, leadInStart, leadInLength, leadInRadius, leadInParameter.SubpathIndex, leadInParameter.SegmentIndex, lOutAdjacentPoint, leadOutStart, leadOutLength, leadOutRadius, leadOutParameter.SubpathIndex, leadOutParameter.SegmentIndex, shapeDocumentShapes, isReverse, exterior, shapeLILOProperties.UserInputData.ClipDistance);
                if (arcInfo != null)
                {
                    shapeLILOProperties.ResultLeadInOutData = arcInfo;
                    result = true;
                }                
            }

            return result;
        }

        /// <summary>
        /// Shortens a lead so it stops at its first crossing with the subpath it starts on, writing
        /// the new end through leadEnd and its length into leadLength. Only elliptical-arc and
        /// Bézier subpaths are checked; on a polyline subpath leadEnd is untouched and leadLength
        /// stays 0.
        /// </summary>
        private static void TrimBySelfSubpath(IxtadorPath path, LILOParameter leadParameter, ref IxtadorPoint leadEnd, ref float leadLength)
        {
            leadLength = 0f;
            IxtadorShape leadParameterSubpath = PathUtil.FindSubShapeOfPath(path, leadParameter.SubpathIndex);
                    
            if(leadParameterSubpath.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)leadParameterSubpath;
                // The stored parameter is an offset from StartAngle, so the start angle is added
                // back to get the absolute angle used to find the point.
                IxtadorPoint arcPointAtLeadParameter = PathUtil.FindPointOnPath(path, new PathParameter(SubpathType.EllipticalArc, 
                    leadParameter.SubpathIndex, leadParameter.SegmentIndex, leadParameter.ParameterValue + arc.StartAngle, leadParameter.PositiveSweep ));

                IxtadorPoint leadEndPoint = TrimBySelfArc(arc, arcPointAtLeadParameter, leadEnd);
                leadLength = (float)arcPointAtLeadParameter.DistanceTo(leadEndPoint);                       
                leadEnd.Copy(leadEndPoint);
            }
            else if(leadParameterSubpath.ShapeType == IxtadorShapeType.BezierPath)
            {
                //get lead start/end point
                IxtadorBezierPath bezierPath = (IxtadorBezierPath)leadParameterSubpath;
                IxtadorPoint bezierPointAtLeadParameter = PathUtil.FindPointOnPath(path, new PathParameter(SubpathType.BezierPath, 
                    leadParameter.SubpathIndex, leadParameter.SegmentIndex, leadParameter.ParameterValue));

                IxtadorPoint leadEndPoint = TrimBySelfBezier(bezierPath, bezierPointAtLeadParameter, leadEnd);
                leadLength = (float)bezierPointAtLeadParameter.DistanceTo(leadEndPoint);                       
                leadEnd.Copy(leadEndPoint);
            }
        }

        /// <summary>
        /// Finds where the lead line meets the Bézier path and moves the end to the nearest hit
        /// lying strictly inside the lead, measured as t along the lead. Hits within 0.0001 of
        /// either end are ignored, which drops the lead's own start on the curve. Example: a lead
        /// from (0,0) to (10,0) with hits at t 0.4 and 0.7 ends at (4,0); with no inside hit a
        /// clone of leadEnd is returned.
        /// </summary>
        private static IxtadorPoint TrimBySelfBezier(IxtadorBezierPath bezierPath, IxtadorPoint leadStart, IxtadorPoint leadEnd)
        {
            IxtadorPoint result = leadEnd.Clone();
            IList<BezierParameter> intersectionParameters = new List<BezierParameter>();

            IntersectionUtil.FindLineIntersectionsWithBezierPath(new LineEquation(leadStart, leadEnd), bezierPath, true, intersectionParameters);

            float minimumDistance = 1.0f;

            IList<IxtadorPoint> controlPoints = bezierPath.ControlPoints;
            int startControlPointIndex = 0;
            for (int intersectionParameterIndex = 0; intersectionParameterIndex < intersectionParameters.Count; intersectionParameterIndex++)
            {
                // Each hit's U is evaluated on control points 0 to 3, as startControlPointIndex
                // stays 0.
                IxtadorPoint intersectionPoint = BezierUtil.FindPointOnABezier(controlPoints[startControlPointIndex], controlPoints[startControlPointIndex + 1], controlPoints[startControlPointIndex + 2], controlPoints[startControlPointIndex + 3], (float)intersectionParameters[intersectionParameterIndex].U);

                float distance = PointUtil.FindParametricTOfAPointOnLine(intersectionPoint, leadStart, leadEnd);

                const float EPSILON = (float)0.0001;
                if (distance >= EPSILON && distance <= 1.0f - EPSILON)
                {
                    if (distance < minimumDistance)
                    {
                        minimumDistance = distance;
                    }
                }

                // minimumDistance below 1 means an inside hit has been seen; the result is rebuilt
                // on each pass and ends at the smallest t.
                if (minimumDistance < 1.0f)
                {
                    result = PointUtil.GetParametricPoint(minimumDistance, leadStart, leadEnd);
                }
            }

            return result;
        }

        /// <summary>
        /// Same trimming as TrimBySelfBezier, except that hits come back as ellipse angles and are
        /// turned into points from the arc's centre, axis angle, major length and minor length, the
        /// latter being major times the ratio.
        /// </summary>
        private static IxtadorPoint TrimBySelfArc(IxtadorEllipticalArc arc, IxtadorPoint leadStart, IxtadorPoint leadEnd)
        {
            IxtadorPoint result = leadEnd.Clone();
            var leadLine = new LineEquation(leadStart, leadEnd);
            IList<float> intersectionParameters = new List<float>();

            IntersectionUtil.FindLineIntersectionsWithEllipticalArc(leadLine, arc, true, intersectionParameters);

            float minimumDistance = 1.0f;

            for (int intersectionParameterIndex = 0; intersectionParameterIndex < intersectionParameters.Count; intersectionParameterIndex++)
            {
                var point = EllipseUtil.FindPointOnEllipticalArc(intersectionParameters[intersectionParameterIndex], arc.AxisAngle, arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.CenterPoint);
                float distance = PointUtil.FindParametricTOfAPointOnLine(point, leadStart, leadEnd);

                const float EPSILON = (float)0.0001;
                if (distance >= EPSILON && distance <= 1.0f - EPSILON)
                {
                    if (distance < minimumDistance)
                    {
                        minimumDistance = distance;
                    }
                }

                if (minimumDistance < 1.0f)
                {
                    result = PointUtil.GetParametricPoint(minimumDistance, leadStart, leadEnd);
                }
            }

            return result;
        }

        /// <summary>
        /// Measures both trimmed leads and stores a fresh LILOLineInfo with their lengths and
        /// angles. The lead-out is only measured when the lead-in succeeds, and ResultLeadInOutData
        /// is replaced only when both succeed; otherwise it keeps its old object, which the private
        /// CreateLeadInOut compares by reference.
        /// </summary>
        private static void ApplyLILOAfterTrim(IxtadorPath path, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadInEnd, IxtadorPoint leadOutEnd, bool exterior )
        {
            LILOParameter leadInParameter = shapeLILOProperties.StartParameter;
            LILOParameter leadOutParameter = shapeLILOProperties.EndParameter;
            float leadInLILOLength = 0f;
            float leadOutLILOLength = 0f;
            float leadInPointAngle = 0f;
            float leadOutPointAngle = 0f;
            bool result = FindLILOInfoAfterTrim(path, shapeLILOProperties, leadInParameter, shapeDocumentShapes, leadInEnd, ref leadInLILOLength, ref leadInPointAngle, exterior);
            if (result)
            {
                result = FindLILOInfoAfterTrim(path, shapeLILOProperties, leadOutParameter, shapeDocumentShapes, leadOutEnd, ref leadOutLILOLength, ref leadOutPointAngle, exterior);
            }
            if (result)
            {
                LILOLineInfo lineInfo = new LILOLineInfo();
                lineInfo.StartLILOLength = leadInLILOLength;
                lineInfo.EndLILOLength = leadOutLILOLength;
                lineInfo.StartPointAngle = leadInPointAngle;
                lineInfo.EndPointAngle = leadOutPointAngle;
                shapeLILOProperties.ResultLeadInOutData = lineInfo;
            }
        }

        /// <summary>
        /// Trims a lead end against the flattened path, and for exterior leads also against other
        /// shapes, then reports the lead's length and its angle at the attach point between a point
        /// ahead on the path and the lead end. Returns false when the flattened path has no
        /// vertices or the trim against the path fails, leaving the ref outputs unchanged; the trim
        /// against other shapes does not affect the result.
        /// </summary>
        private static bool FindLILOInfoAfterTrim(IxtadorPath path, LILOProperties shapeLILOProperties, LILOParameter leadParameter, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadEnd, ref float leadLILOLength, ref float leadPointAngle, bool exterior )
        {
            bool result = false;
            SubpathType leadParameterSubpathType = SubpathType.Polyline;
            // An index equal to the subpath count still names a shape to PathUtil, but it has no
            // SubpathList entry, so its type stays Polyline, as a line.
            if(leadParameter.SubpathIndex < path.SubpathList.Count)
            {
                leadParameterSubpathType= path.SubpathList[leadParameter.SubpathIndex].SubpathType;
            }           
            // First attach point; for an arc subpath it is found again below with the start angle
            // added.
            IxtadorPoint currentLeadPositionOnPath = PathUtil.FindPointOnPath(path, new PathParameter(leadParameterSubpathType, leadParameter.SubpathIndex, leadParameter.SegmentIndex, leadParameter.ParameterValue, leadParameter.PositiveSweep));
            IxtadorPoint tangentPoint = null;

            List<int> excludeIndexRange = new List<int>();
            // excludeIndexRange is filled with the flattened vertex indices of the lead's own
            // segment or subpath and then handed to TrimLeadEndDirectDistance.
            IxtadorPolyline approximatedPath = GetApproximatedPolyline(path, leadParameter.SubpathIndex, leadParameter.SegmentIndex, excludeIndexRange);
            bool isReverse = IsReverse(path);
            if (approximatedPath != null && approximatedPath.Vertices.Count > 0)
            {
                approximatedPath.Closed = true;
                IxtadorShape leadParameterSubpath = PathUtil.FindSubShapeOfPath(path, leadParameter.SubpathIndex);

                //this is the point at lead parameter value on lead parameter subpath
                if (leadParameterSubpath.ShapeType == IxtadorShapeType.Polyline)
                {
                    // For a polyline the reference point is parameter 1.0 on the lead's segment,
                    // which is the segment's end vertex.
                    tangentPoint = PathUtil.FindPointOnPath(path, new PathParameter(leadParameterSubpathType, leadParameter.SubpathIndex, leadParameter.SegmentIndex, 1.0f, leadParameter.PositiveSweep));
                }
                else if (leadParameterSubpath.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)leadParameterSubpath;
                    currentLeadPositionOnPath = PathUtil.FindPointOnPath(path, new PathParameter(leadParameterSubpathType, leadParameter.SubpathIndex, leadParameter.SegmentIndex, leadParameter.ParameterValue + arc.StartAngle, leadParameter.PositiveSweep));
                    // For an arc the reference point is 5 units along the tangent on the after
                    // side, its side chosen from the centre and the path's winding.
                    FindAfterTangentPointOfArc(arc, currentLeadPositionOnPath, leadParameter.ParameterValue, isReverse, out tangentPoint);
                    
                }
                else if (leadParameterSubpath.ShapeType == IxtadorShapeType.BezierPath)
                {
                    FindAfterTangentPointOfBezier((IxtadorBezierPath)leadParameterSubpath, currentLeadPositionOnPath, leadParameter.ParameterValue, out tangentPoint);
                }

                double clipDistance = shapeLILOProperties.UserInputData.ClipDistance;

                // leadEnd is passed by ref here, so LeadInOutUtil may replace it before the length
                // and angle are measured.
                result = LeadInOutUtil.TrimLeadEndDirectDistance(approximatedPath, currentLeadPositionOnPath, ref leadEnd, excludeIndexRange, clipDistance, exterior );

                // Only exterior leads are also trimmed against the document's other shapes;
                // path.Id goes along with them.
                if (exterior)
                {
                    //modify lead on cut-aways
                    LeadInOutUtil.TrimExteriorLeadEndByExternalShapes(shapeDocumentShapes, currentLeadPositionOnPath, ref leadEnd, path.Id, clipDistance);
                }

                if(result)
                {
                    leadLILOLength = (float)leadEnd.DistanceTo(currentLeadPositionOnPath);
                    // The angle at the attach point between the reference point ahead on the path
                    // and the lead end, as ThreePointAngle computes it.
                    leadPointAngle = PointUtil.ThreePointAngle(currentLeadPositionOnPath, tangentPoint, leadEnd);
                }
            }

            return result;
        }

        /// <summary>
        /// Chooses the attach centre for automatic placement: the middle of the longest subpath, or
        /// for a polyline the midpoint of the segment LeadInOutUtil.GetMaxSegmentIndexOfPolyline
        /// returns, then writes StartParameter and EndParameter through CalculateLeadInOutPoints.
        /// Subpaths are indexed from 0 to SubpathList.Count inclusive, the same range the other
        /// loops in this class use with PathUtil.FindSubShapeOfPath.
        /// </summary>
        private static bool CalculateLeadCenter(IxtadorPath path, LILOProperties shapeLILOProperties, out IxtadorPoint leadInStart, out IxtadorPoint leadOutStart)
        {
            bool result = false;
            leadInStart = null;
            leadOutStart = null;
            int maxSubpathIndex = -1;
            double maxLength = 0;
            int maxSegmentIndex=0;


            //find max subpath
            for (int i = 0; i <= path.SubpathList.Count; i++)
            {
                IxtadorShape subPath = PathUtil.FindSubShapeOfPath(path, i);
                double length = 0;
                int cornerPointIndex = 0;
                // Bézier lengths are sampled, arc lengths come from the ellipse formula with minor
                // = major × ratio, and a polyline's length is whatever
                // GetMaxSegmentIndexOfPolyline reports with its segment index. Other shape types
                // keep length 0.
                switch (subPath.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        cornerPointIndex = LeadInOutUtil.GetMaxSegmentIndexOfPolyline((IxtadorPolyline)subPath, out length);
                        break;
                    case IxtadorShapeType.BezierPath:
                        length = FindBezierPathLength((IxtadorBezierPath)subPath);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)subPath;
                        length = EllipseUtil.FindLengthOfEllipticalArc(arc.StartAngle, arc.StartAngle + arc.SweepAngle, arc.MajorLength,arc.MajorLength*arc.RatioMinorMajor);
                        break;
                    default:
                        break;
                }

                // The first subpath is always taken and later ones only when strictly longer, so
                // ties keep the lowest index. Since the loop runs at least once, maxSubpathIndex
                // is never -1 afterwards.
                if (maxSubpathIndex == -1)
                {
                    maxLength = length; maxSubpathIndex = i; maxSegmentIndex = cornerPointIndex;
                }
                else if (length > maxLength)
                {
                    maxLength = length; maxSubpathIndex = i; maxSegmentIndex = cornerPointIndex;
                }

            }

            IxtadorPoint leadCenter = null;
            bool leadInPositiveSweep = false;
            if (maxSubpathIndex != -1)
            {
                IxtadorShape subPath = PathUtil.FindSubShapeOfPath(path, maxSubpathIndex);

                int leadCenterSegmentIndex = -1;
                float leadCenterParameterValue = 0;


                switch (subPath.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline maxPolyline = (IxtadorPolyline)subPath;

                        // T 0.5 on the chosen segment is its midpoint; the segment is the one
                        // returned with the length above.
                        PolylineParameter indexPoint = new PolylineParameter(maxSegmentIndex, 0.5f);
                        leadCenter = PolylineUtil.PointOnPolyline(maxPolyline, indexPoint);
                        leadCenterSegmentIndex = indexPoint.Segment;
                        leadCenterParameterValue = (float)indexPoint.T;

                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezierPath = (IxtadorBezierPath)subPath;

                        // The Bézier midpoint is found by arc length and then mapped back to a
                        // segment and U, the form the other methods use for Bézier positions.
                        leadCenter = FindPointByBezierCurveLength(bezierPath, maxLength / 2);
                        BezierParameter bezierParamater = (BezierUtil.FindParameterOfPointOnBezierPath(leadCenter, bezierPath));
                        leadCenterSegmentIndex = bezierParamater.Segment;
                        leadCenterParameterValue = (float)bezierParamater.U;
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)subPath;

                        leadCenterSegmentIndex = 0;
                        float pointAngle = FindPointAngleByArcLength(arc, maxLength / 2);
                        leadCenter = EllipseUtil.FindPointOnEllipticalArc(pointAngle, arc.AxisAngle,  arc.MajorLength, (arc.MajorLength*arc.RatioMinorMajor), arc.CenterPoint);
                        // Kept as an offset from StartAngle, the same form
                        // FindCorrectParametricValue produces. Only the arc case sets
                        // leadInPositiveSweep; for other subpaths it stays false.
                        leadCenterParameterValue = pointAngle - arc.StartAngle;
                        leadInPositiveSweep = arc.SweepAngle > 0;
                        break;
                    default:
                        break;
                }


                float overlapDistance =(float)shapeLILOProperties.UserInputData.OverlapDistance;

                result = CalculateLeadInOutPoints(path, shapeLILOProperties, leadCenter, overlapDistance, maxSubpathIndex, leadCenterSegmentIndex, leadCenterParameterValue, leadInPositiveSweep, out leadInStart, out leadOutStart);
            }

            return result;
        }

        /// <summary>
        /// Splits the overlap evenly around the centre: the lead-in start lies overlapDistance/2
        /// back along the contour and the lead-out start the same distance ahead, so an overlap of
        /// 4 puts them 4 apart with the centre between. With overlap 0 both outputs are the centre
        /// object itself. Returns true when the lead-in segment is valid; the lead-out part only
        /// decides whether EndParameter is written.
        /// </summary>
        private static bool CalculateLeadInOutPoints(IxtadorPath path, LILOProperties shapeLILOProperties, IxtadorPoint leadCenter, double overlapDistance, int maxSubpathIndex, int leadCenterSegmentIndex, float leadCenterParameterValue, bool leadInPositiveSweep, out IxtadorPoint leadInStart, out IxtadorPoint leadOutStart)
        {
            bool result = false;

            //leadin/leadout points for first solution
            int leadInMaxSubPathIndex = maxSubpathIndex;
            int leadInSegmentIndex = leadCenterSegmentIndex;
            int leadOutMaxSubPathIndex = maxSubpathIndex;
            int leadOutSegmentIndex = leadCenterSegmentIndex;
            float leadInLineParameter = leadCenterParameterValue;
            float leadOutLineParameter = leadCenterParameterValue;
            leadInStart = leadCenter;
            leadOutStart = leadCenter;
            bool localLeadInPositiveSweep = leadInPositiveSweep;

            //1. find overlap
            if (overlapDistance != 0)
            {
                PathParameter leadInIndexPoint = FindPointOnPathCurveLength(path, -overlapDistance / 2, leadCenter, out leadInStart);
                leadInMaxSubPathIndex = leadInIndexPoint.SubpathIndex;
                leadInSegmentIndex = leadInIndexPoint.Segment;
                leadInLineParameter = (float)leadInIndexPoint.Value;
                // On an arc subpath the walk yields an absolute angle; this turns it into an
                // offset from StartAngle.
                FindCorrectParametricValue(path, leadInMaxSubPathIndex, ref leadInLineParameter);

                PathParameter leadOutIndexPoint = FindPointOnPathCurveLength(path, overlapDistance / 2, leadCenter, out leadOutStart);
                leadOutMaxSubPathIndex = leadOutIndexPoint.SubpathIndex;
                leadOutSegmentIndex = leadOutIndexPoint.Segment;
                leadOutLineParameter = (float)leadOutIndexPoint.Value;
                FindCorrectParametricValue(path, leadOutMaxSubPathIndex, ref leadOutLineParameter);

                IxtadorShape leadOutSubpath = PathUtil.FindSubShapeOfPath(path, leadOutMaxSubPathIndex);
                if (leadOutSubpath.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    // The end sweep follows the lead-out's own arc, while StartParameter keeps the
                    // sweep passed in from the centre's subpath.
                    localLeadInPositiveSweep = ((IxtadorEllipticalArc)leadOutSubpath).SweepAngle > 0;
                }
            }

            //2.find suitable pathparameters

            if (leadInSegmentIndex != -1)
            {
                result = true;
                shapeLILOProperties.StartParameter.ParameterValue = leadInLineParameter;
                shapeLILOProperties.StartParameter.SegmentIndex = leadInSegmentIndex;
                shapeLILOProperties.StartParameter.SubpathIndex = leadInMaxSubPathIndex;
                shapeLILOProperties.StartParameter.PositiveSweep = leadInPositiveSweep;
            }

            // If the lead-out segment is -1, EndParameter keeps its old values while result stays
            // true from the block above.
            if (result && leadOutSegmentIndex != -1)
            {
                result = true;
                shapeLILOProperties.EndParameter.ParameterValue = leadOutLineParameter;
                shapeLILOProperties.EndParameter.SegmentIndex = leadOutSegmentIndex;
                shapeLILOProperties.EndParameter.SubpathIndex = leadOutMaxSubPathIndex;
                shapeLILOProperties.EndParameter.PositiveSweep = localLeadInPositiveSweep;
            }

            return result;
        }

        /// <summary>
        /// Given the lead-out start, walks the full overlapDistance back to the lead-in start.
        /// EndParameter receives the lead-out point's parameters as passed in and StartParameter
        /// the new ones; with overlap 0 the lead-in start is a clone of the lead-out start and both
        /// parameters match. The return follows the same rule as CalculateLeadInOutPoints.
        /// </summary>
        private static bool CalculateLeadInPoint(IxtadorPath path, LILOProperties shapeLILOProperties, IxtadorPoint leadOutStart, double overlapDistance, int maxSubpathIndex, int leadCenterSegmentIndex, float leadCenterParameterValue, bool leadInPositiveSweep, out IxtadorPoint leadInStart)
        {
            bool result = false;

            //leadin/leadout points for first solution
            int leadInMaxSubPathIndex = maxSubpathIndex;
            int leadInSegmentIndex = leadCenterSegmentIndex;
            int leadOutMaxSubPathIndex = maxSubpathIndex;
            int leadOutSegmentIndex = leadCenterSegmentIndex;
            float leadInLineParameter = leadCenterParameterValue;
            float leadOutLineParameter = leadCenterParameterValue;
            leadInStart = leadOutStart.Clone();
            bool localLeadInPositiveSweep = leadInPositiveSweep;

            if (overlapDistance != 0)
            {
                //1.find overlap
                PathParameter leadInIndexPoint = FindPointOnPathCurveLength(path, -overlapDistance, leadOutStart, out leadInStart);
                leadInMaxSubPathIndex = leadInIndexPoint.SubpathIndex;
                leadInSegmentIndex = leadInIndexPoint.Segment;
                leadInLineParameter = (float)leadInIndexPoint.Value;
                FindCorrectParametricValue(path, leadInMaxSubPathIndex, ref leadInLineParameter);

                //2.find suitable pathparameters
                IxtadorShape localLeadOutSubpath = PathUtil.FindSubShapeOfPath(path, leadOutMaxSubPathIndex);

                // leadOutMaxSubPathIndex is still the passed subpath here, so the end sweep is
                // read from the lead-out point's own arc.
                if(localLeadOutSubpath.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    localLeadInPositiveSweep = ((IxtadorEllipticalArc)localLeadOutSubpath).SweepAngle > 0;
                }
            }

            if (leadInSegmentIndex != -1)
            {
                result = true;
                shapeLILOProperties.StartParameter.ParameterValue = leadInLineParameter;
                shapeLILOProperties.StartParameter.SegmentIndex = leadInSegmentIndex;
                shapeLILOProperties.StartParameter.SubpathIndex = leadInMaxSubPathIndex;
                shapeLILOProperties.StartParameter.PositiveSweep = leadInPositiveSweep;
            }

            if (result && leadOutSegmentIndex != -1)
            {
                result = true;
                shapeLILOProperties.EndParameter.ParameterValue = leadOutLineParameter;
                shapeLILOProperties.EndParameter.SegmentIndex = leadOutSegmentIndex;
                shapeLILOProperties.EndParameter.SubpathIndex = leadOutMaxSubPathIndex;
                shapeLILOProperties.EndParameter.PositiveSweep = localLeadInPositiveSweep;
            }

            return result;
        }

        /// <summary>
        /// Mirror of CalculateLeadInPoint: from the lead-in start it walks overlapDistance ahead to
        /// the lead-out start; StartParameter gets the passed parameters, EndParameter the new
        /// ones, and the end sweep comes from the subpath where the walk ends.
        /// </summary>
        private static bool CalculateLeadOutPoint(IxtadorPath path, LILOProperties shapeLILOProperties, IxtadorPoint leadInStart, double overlapDistance, int maxSubpathIndex, int leadCenterSegmentIndex, float leadCenterParameterValue, bool leadInPositiveSweep, out IxtadorPoint leadOutStart)
        {
            bool result = false;

            //leadin/leadout points for first solution
            int leadInMaxSubPathIndex = maxSubpathIndex;
            int leadInSegmentIndex = leadCenterSegmentIndex;
            int leadOutMaxSubPathIndex = maxSubpathIndex;
            int leadOutSegmentIndex = leadCenterSegmentIndex;
            float leadInLineParameter = leadCenterParameterValue;
            float leadOutLineParameter = leadCenterParameterValue;
            leadOutStart = leadInStart.Clone();
            bool localLeadInPositiveSweep = leadInPositiveSweep;

            //1.find overlap

            if (overlapDistance != 0)
            {
                PathParameter leadOutIndexPoint = FindPointOnPathCurveLength(path, overlapDistance, leadInStart, out leadOutStart);
                leadOutMaxSubPathIndex = leadOutIndexPoint.SubpathIndex;
                leadOutSegmentIndex = leadOutIndexPoint.Segment;
                leadOutLineParameter = (float)leadOutIndexPoint.Value;
                FindCorrectParametricValue(path, leadOutMaxSubPathIndex, ref leadOutLineParameter);

                //2.find suitable pathparameters
                IxtadorShape localLeadOutSubpath = PathUtil.FindSubShapeOfPath(path, leadOutMaxSubPathIndex);

                if (localLeadOutSubpath.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    localLeadInPositiveSweep = ((IxtadorEllipticalArc)localLeadOutSubpath).SweepAngle > 0;
                }
            }

            if (leadInSegmentIndex != -1)
            {
                result = true;
                shapeLILOProperties.StartParameter.ParameterValue = leadInLineParameter;
                shapeLILOProperties.StartParameter.SegmentIndex = leadInSegmentIndex;
                shapeLILOProperties.StartParameter.SubpathIndex = leadInMaxSubPathIndex;
                shapeLILOProperties.StartParameter.PositiveSweep = leadInPositiveSweep;
            }

            if (result && leadOutSegmentIndex != -1)
            {
                result = true;
                shapeLILOProperties.EndParameter.ParameterValue = leadOutLineParameter;
                shapeLILOProperties.EndParameter.SegmentIndex = leadOutSegmentIndex;
                shapeLILOProperties.EndParameter.SubpathIndex = leadOutMaxSubPathIndex;
                shapeLILOProperties.EndParameter.PositiveSweep = localLeadInPositiveSweep;
            }

            return result;
        }

        /// <summary>
        /// Gives the untrimmed lead-in end by handing GetLeadEnd the lead-in start, a neighbour
        /// point before it on the subpath, the user's start length and angle, the winding flag and
        /// exterior. Each of the three handled shape types makes the same call, and any other type
        /// returns null. The cast throws unless the lead data is LILOLineInfo; callers reach this
        /// only in their Line branch.
        /// </summary>
        private static IxtadorPoint CalculateCorrectLeadIn(IxtadorPath path, LILOProperties shapeLILOProperties, int maxSubpathIndex, IxtadorPoint leadCenter, int leadCenterSegmentIndex, float leadCenterParameterValue, bool exterior )
        {
            IxtadorPoint result = null;

            LILOLineInfo lineInfo = (LILOLineInfo)shapeLILOProperties.UserInputData.LeadInOutData;
            float leadInPointAngle = lineInfo.StartPointAngle;
            double leadInLength = lineInfo.StartLILOLength;

            IxtadorShape leadSubshape = PathUtil.FindSubShapeOfPath(path, maxSubpathIndex);
            IxtadorPoint adjacentPointToLeadCenter = FindAdjacentPointToBeforeLeadIn(path, maxSubpathIndex, leadCenter, leadCenterSegmentIndex, leadCenterParameterValue);
            bool isReverse = IsReverse(path);

            switch (leadSubshape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    result = LeadInOutUtil.GetLeadEnd(adjacentPointToLeadCenter, leadCenter, leadInLength, leadInPointAngle, isReverse, exterior);
                    break;
                case IxtadorShapeType.BezierPath:
                    result = LeadInOutUtil.GetLeadEnd(adjacentPointToLeadCenter, leadCenter, leadInLength, leadInPointAngle, isReverse, exterior);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    result = LeadInOutUtil.GetLeadEnd(adjacentPointToLeadCenter, leadCenter, leadInLength, leadInPointAngle, isReverse, exterior);
                    break;
                default:
                    break;
            }


            return result;
        }

        /// <summary>
        /// Mirror for the lead-out: uses the end length and angle and the neighbour after the
        /// start, and passes !isReverse where the lead-in passes isReverse.
        /// </summary>
        private static IxtadorPoint CalculateCorrectLeadOut(IxtadorPath path, LILOProperties shapeLILOProperties, int maxSubpathIndex, IxtadorPoint leadCenter, int leadCenterSegmentIndex, float leadCenterParameterValue, bool exterior )
        {
            IxtadorPoint result = null;

            LILOLineInfo lineInfo = (LILOLineInfo)shapeLILOProperties.UserInputData.LeadInOutData;
            float leadOutPointAngle = lineInfo.EndPointAngle;
            double leadOutLength = lineInfo.EndLILOLength;

            IxtadorShape leadSubshape = PathUtil.FindSubShapeOfPath(path, maxSubpathIndex);
            IxtadorPoint adjacentPointToLeadCenter = FindAdjacentPointToAfterLeadOut(path, maxSubpathIndex, leadCenter, leadCenterSegmentIndex, leadCenterParameterValue);
            bool isReverse = IsReverse(path);

            switch (leadSubshape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    result = LeadInOutUtil.GetLeadEnd(adjacentPointToLeadCenter, leadCenter, leadOutLength, leadOutPointAngle, !isReverse, exterior);
                    break;
                case IxtadorShapeType.BezierPath:
                    result = LeadInOutUtil.GetLeadEnd(adjacentPointToLeadCenter, leadCenter, leadOutLength, leadOutPointAngle, !isReverse, exterior);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    result = LeadInOutUtil.GetLeadEnd(adjacentPointToLeadCenter, leadCenter, leadOutLength, leadOutPointAngle, !isReverse, exterior);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns a point just before the given position on its subpath, used as the direction
        /// reference for aiming leads. For a polyline it is the start vertex of the segment; for a
        /// Bézier path a point on the tangent line one unit along x, on the side of an earlier
        /// curve sample; for an arc a point 5 units along the tangent. Other shape types give null.
        /// </summary>
        private static IxtadorPoint FindAdjacentPointToBeforeLeadIn(IxtadorPath path, int leadInSubpathIndex, IxtadorPoint leadIn, int leadInSegmentIndex, float leadInParameterValue)
        {
            IxtadorShape leadInSubpath = PathUtil.FindSubShapeOfPath(path, leadInSubpathIndex);
            IxtadorPoint result = null;
            bool isReverse = true;
            switch (leadInSubpath.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polyline = (IxtadorPolyline)leadInSubpath;
                    int index = leadInSegmentIndex;                    
                    result = polyline.Vertices[index].Clone();
                    break;
                case IxtadorShapeType.BezierPath:
                    IxtadorBezierPath bezierPath = (IxtadorBezierPath)leadInSubpath;
                    isReverse = IsReverse(path);
                    FindBeforeTangentPointOfBezier(bezierPath, leadIn, leadInParameterValue, out result);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)leadInSubpath;
                    isReverse = IsReverse(path);
                    FindBeforeTangentPointOfArc( arc, leadIn, leadInParameterValue, isReverse,out result);
                    break;
            }

            return result;
        }

        private static IxtadorPoint FindAdjacentPointToAfterLeadOut(IxtadorPath path, int leadOutSubpathIndex, IxtadorPoint leadOut, int leadOutSegmentIndex, float leadOutParameterValue)
        {
            IxtadorShape leadOutSubpath = PathUtil.FindSubShapeOfPath(path, leadOutSubpathIndex);
            IxtadorPoint result = null;
            bool isReverse = true;
            switch (leadOutSubpath.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polyline = (IxtadorPolyline)leadOutSubpath;
                    // The +1 wraps with modulo, so segment 3 of a 4-vertex polyline, the closing
                    // one, gives vertex 0.
                    int index = leadOutSegmentIndex + 1;
                    result = polyline.Vertices[index % polyline.Vertices.Count].Clone();
                    break;
                case IxtadorShapeType.BezierPath:
                    IxtadorBezierPath bezierPath = (IxtadorBezierPath)leadOutSubpath;
                    isReverse = IsReverse(path);
                    FindAfterTangentPointOfBezier(bezierPath, leadOut, leadOutParameterValue, out result);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)leadOutSubpath;
                    isReverse = IsReverse(path);
                    FindAfterTangentPointOfArc(arc, leadOut, leadOutParameterValue, isReverse, out result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The tangent angle at U comes from control points 0 to 3, and the side is chosen from a
        /// curve sample 0.1 earlier in U, so U 0.5 samples 0.4. At U 0 no shift is made, the sample
        /// vector is zero, and the dot test then picks the +x direction.
        /// </summary>
        private static void FindBeforeTangentPointOfBezier(IxtadorBezierPath bezierPath, IxtadorPoint tangentPoint, float tangentPointU, out IxtadorPoint beforeCenterTangentPoint)
        {
            IList<IxtadorPoint> controlPoints = bezierPath.ControlPoints;
            float tangentAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier(controlPoints[0], controlPoints[1], controlPoints[2], controlPoints[3], tangentPointU);
            float epsilon = tangentPointU;
            if (epsilon > 0)
            {
                epsilon -= (float)0.1;
            }
            IxtadorPoint pointOnCurve = BezierUtil.FindPointOnABezier(controlPoints[0], controlPoints[1], controlPoints[2], controlPoints[3], epsilon);
            FindBeforeTangentPoint(tangentPoint, tangentAngle, out beforeCenterTangentPoint,pointOnCurve);
        }

        /// <summary>
        /// Also samples 0.1 earlier in U, skipped only at U 1 or above; FindAfterTangentPoint then
        /// takes the tangent direction pointing away from that earlier sample. At U 1 or more the
        /// sample vector is zero and the +x direction is chosen.
        /// </summary>
        private static void FindAfterTangentPointOfBezier(IxtadorBezierPath bezierPath, IxtadorPoint tangentPoint, float tangentPointU, out IxtadorPoint afterCenterTangentPoint)
        {
            IList<IxtadorPoint> controlPoints = bezierPath.ControlPoints;
            float tangentAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier(controlPoints[0], controlPoints[1], controlPoints[2], controlPoints[3], tangentPointU);

            float epsilon = tangentPointU;
            if (epsilon < 1)
            {
                epsilon -= (float)0.1;
            }
            IxtadorPoint pointOnCurve = BezierUtil.FindPointOnABezier(controlPoints[0], controlPoints[1], controlPoints[2], controlPoints[3], epsilon);            
            FindAfterTangentPoint(tangentPoint, tangentAngle, out afterCenterTangentPoint, pointOnCurve);
        }

        /// <summary>
        /// Offsets tangentPoint by one of the tangent vectors (1, tan a) or (-1, -tan a), taking
        /// the one whose dot product with the vector to beforePointOnCurve is zero or positive, so
        /// it points toward that sample. The step length is sqrt(1 + tan²a), not 1. Example: angle
        /// 0 and a sample 0.1 to the left: (1,0)·(-0.1,0) is negative, so the result is one unit to
        /// the left.
        /// </summary>
        public static void FindBeforeTangentPoint(IxtadorPoint tangentPoint, float tangentAngle, out IxtadorPoint beforeCenterTangentPoint, IxtadorPoint beforePointOnCurve)
        {
            float xDirection = 1.0f;
            float yDirection = (float)(Math.Tan(tangentAngle) * xDirection);
            float xDirection1 = -1.0f;
            float yDirection1 = (float)(Math.Tan(tangentAngle) * xDirection1);
            float dx = beforePointOnCurve.X - tangentPoint.X;
            float dy = beforePointOnCurve.Y - tangentPoint.Y;

            if (xDirection * dx + yDirection * dy >= 0)
            {
                beforeCenterTangentPoint = new IxtadorPoint(tangentPoint.X + xDirection, tangentPoint.Y + yDirection);
            }
            else
            {
                beforeCenterTangentPoint = new IxtadorPoint(tangentPoint.X + xDirection1, tangentPoint.Y + yDirection1);
            }
        }

        /// <summary>
        /// Same construction, but taking the direction whose dot product with the sample vector is
        /// zero or negative, so it points away from the sample.
        /// </summary>
        private static void FindAfterTangentPoint(IxtadorPoint tangentPoint, float tangentAngle, out IxtadorPoint afterCenterTangentPoint, IxtadorPoint afterPointOnCurve)
        {
            float xDirection = 1.0f;
            float yDirection = (float)(Math.Tan(tangentAngle) * xDirection);
            float xDirection1 = -1.0f;
            float yDirection1 = (float)(Math.Tan(tangentAngle) * xDirection1);
            float dx = afterPointOnCurve.X - tangentPoint.X;
            float dy = afterPointOnCurve.Y - tangentPoint.Y;

            if (xDirection * dx + yDirection * dy <= 0)
            {
                afterCenterTangentPoint = new IxtadorPoint(tangentPoint.X + xDirection, tangentPoint.Y + yDirection);
            }
            else
            {
                afterCenterTangentPoint = new IxtadorPoint(tangentPoint.X + xDirection1, tangentPoint.Y + yDirection1);
            }
        }

        /// <summary>
        /// Returns the point 5 units from tangentPoint along the arc's tangent, on the before side.
        /// The slope m is tan of the tangent angle at offset + StartAngle + AxisAngle, and the step
        /// is dx = 5/sqrt(1+m²), dy = m·dx: m 0 gives (5, 0), m 1 about (3.54, 3.54).
        /// </summary>
        private static void FindBeforeTangentPointOfArc(IxtadorEllipticalArc arc, IxtadorPoint tangentPoint, float tangentPointTheta, bool clockwiseArc, out IxtadorPoint beforeCenterTangentPoint)
        {
            double tangentAngle = Math.Tan(LeadInOutUtil.FindArcTangentAngle(tangentPointTheta + (arc.StartAngle + arc.AxisAngle), arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.SweepAngle > 0));
            IxtadorPoint normalVector = arc.CenterPoint.Clone();
            normalVector.Move(-tangentPoint.X, -tangentPoint.Y);

            double dh = Math.Sqrt(1 + tangentAngle * tangentAngle);
            double dx = 5.0 / dh;
            double dy = tangentAngle * dx;
            // crossProduct is the z component of d × n, with n pointing from the tangent point to
            // the centre, and is positive when the centre lies left of d. With clockwiseArc true,
            // d is flipped so the centre stays on its left, otherwise on its right. Example:
            // centre (0,0), point (0,10), m 0: n (0,-10), d (5,0), cross -50, so with clockwiseArc
            // true d becomes (-5,0) and the result is (-5,10).
            double crossProduct = normalVector.Y * dx - normalVector.X * dy;
            if (clockwiseArc)
            {
                if (crossProduct < 0)
                {
                    dx = -dx;
                    dy = -dy;
                }
            }
            else
            {
                if (crossProduct > 0)
                {
                    dx = -dx;
                    dy = -dy;
                }
            }
            beforeCenterTangentPoint = new IxtadorPoint((float)dx, (float)dy);
            beforeCenterTangentPoint.Move(tangentPoint.X, tangentPoint.Y);
        }

        /// <summary>
        /// Mirror of FindBeforeTangentPointOfArc with the flip tests swapped, so the step lands on
        /// the opposite side; in the same example with clockwiseArc true, d stays (5,0) and the
        /// result is (5,10).
        /// </summary>
        private static void FindAfterTangentPointOfArc(IxtadorEllipticalArc arc, IxtadorPoint tangentPoint, float tangentPointTheta, bool clockwiseArc, out IxtadorPoint afterCenterTangentPoint)
        {
            double tangentAngle = Math.Tan(LeadInOutUtil.FindArcTangentAngle(tangentPointTheta + (arc.StartAngle + arc.AxisAngle), arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.SweepAngle > 0));
            IxtadorPoint normalVector = arc.CenterPoint.Clone();
            normalVector.Move(-tangentPoint.X, -tangentPoint.Y);
            double dh = Math.Sqrt(1 + tangentAngle * tangentAngle);
            double dx = 5.0 / dh;
            double dy = tangentAngle * dx;
            double crossProduct = normalVector.Y * dx - normalVector.X * dy;
            if (clockwiseArc)
            {
                if (crossProduct > 0)
                {
                    dx = -dx;
                    dy = -dy;
                }
            }
            else
            {
                if (crossProduct < 0)
                {
                    dx = -dx;
                    dy = -dy;
                }
            }

            afterCenterTangentPoint = new IxtadorPoint((float)dx, (float)dy);

            afterCenterTangentPoint.Move(tangentPoint.X, tangentPoint.Y);
        }

        /// <summary>
        /// Approximates the length of the cubic given by control points 0 to 3 by summing chords
        /// between samples of the Bernstein form at a U step of 0.0005, about 2000 chords.
        /// </summary>
        private static double FindBezierPathLength(IxtadorBezierPath bezierPath)
        {
            //caclulate path length
            IxtadorPoint p0 = bezierPath.ControlPoints[0];
            IxtadorPoint p1 = bezierPath.ControlPoints[1];
            IxtadorPoint p2 = bezierPath.ControlPoints[2];
            IxtadorPoint p3 = bezierPath.ControlPoints[3];
            double resolution = 50.0f / 100000.0f;
            double u = 0;
            double length = 0;

            double lastPointX = p0.X;
            double lastPointY = p0.Y;

            for (u = resolution; u < 1; u += resolution)
            {
                // cubic Bezier curve
                double x = (1 - u) * (1 - u) * (1 - u) * p0.X + 3 * u * (1 - u) * (1 - u) * p1.X + 3 * u * u * (1 - u) * p2.X + u * u * u * p3.X;
                double y = (1 - u) * (1 - u) * (1 - u) * p0.Y + 3 * u * (1 - u) * (1 - u) * p1.Y + 3 * u * u * (1 - u) * p2.Y + u * u * u * p3.Y;
                double xDistance = x - lastPointX;
                double yDistance = y - lastPointY;
                length += Math.Sqrt(xDistance * xDistance + yDistance * yDistance);
                lastPointX = x;
                lastPointY = y;

            }
            return length;
        }

        /// <summary>
        /// Walks the same samples as FindBezierPathLength, subtracting chord lengths until the
        /// remaining distance fits into a chord, then interpolates linearly inside that chord.
        /// Example: 0.3 left and a chord of 0.5 give t 0.6 on it. If the samples run out first,
        /// null is returned.
        /// </summary>
        private static IxtadorPoint FindPointByBezierCurveLength(IxtadorBezierPath bezierPath, double distanceAlongCurve)
        {
            //caclulate path length
            IxtadorPoint p0 = bezierPath.ControlPoints[0];
            IxtadorPoint p1 = bezierPath.ControlPoints[1];
            IxtadorPoint p2 = bezierPath.ControlPoints[2];
            IxtadorPoint p3 = bezierPath.ControlPoints[3];
            double resolution = 50.0f / 100000.0f;
            double u = 0;

            double lastPointX = p0.X;
            double lastPointY = p0.Y;

            double currentPointX = p0.X;
            double currentPointY = p0.Y;

            double distanceAlongCurveLeft = distanceAlongCurve;

            IxtadorPoint result = null;

            for (u = resolution; u < 1; u += resolution)
            {
                // cubic Bezier curve
                currentPointX = (1 - u) * (1 - u) * (1 - u) * p0.X + 3 * u * (1 - u) * (1 - u) * p1.X + 3 * u * u * (1 - u) * p2.X + u * u * u * p3.X;
                currentPointY = (1 - u) * (1 - u) * (1 - u) * p0.Y + 3 * u * (1 - u) * (1 - u) * p1.Y + 3 * u * u * (1 - u) * p2.Y + u * u * u * p3.Y;

                double xDistance = currentPointX - lastPointX;
                double yDistance = currentPointY - lastPointY;

                double segmentLength = Math.Sqrt(xDistance * xDistance + yDistance * yDistance);
                if (segmentLength < distanceAlongCurveLeft)
                {
                    distanceAlongCurveLeft -= segmentLength;
                }
                else
                {
                    result = PointUtil.GetParametricPoint((float)(distanceAlongCurveLeft / segmentLength), new IxtadorPoint((float)lastPointX, (float)lastPointY), new IxtadorPoint((float)currentPointX, (float)currentPointY));
                    break;
                }
                lastPointX = currentPointX;
                lastPointY = currentPointY;
            }

            return result;
        }

        /// <summary>
        /// Calls EllipseUtil.FindAngleForArcLength with minor length = major × ratio;
        /// CalculateLeadCenter passes half the arc's length here.
        /// </summary>
        private static float FindPointAngleByArcLength(IxtadorEllipticalArc arc, double length)
        { 
            return EllipseUtil.FindAngleForArcLength((float)length, arc.StartAngle, arc.SweepAngle, arc.MajorLength, arc.MajorLength*arc.RatioMinorMajor);      
        }

        //Approximate polyline with the path's maximum segmentation error, do not explode bezier geom
        public static IxtadorPolyline GetApproximatedPolyline(IxtadorPath path, int leadParameterSubpathIndex, int leadParameterSegmentIndex, IList<int> excludeIndexRange)
        {
            // Appends, in subpath order from 0 to SubpathList.Count, the vertices of each polyline
            // ShapeExploder makes from each subpath at the path's maximum segmentation error,
            // skipping dots. For the subpath at leadParameterSubpathIndex it also records
            // flattened indices in excludeIndexRange: one index, offset plus segment, for a
            // polyline subpath, or each counted vertex for other types. -1 matches no subpath
            // index, so excludeIndexRange may then be null.
            IxtadorPolyline result = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            float ShapingError = path.GetMaximumSegmentationError();
            IList<Subpath> subpathList = path.SubpathList;

            int currentSubpathVertexCount = 0;
            int totalSubpathVertexCount = 0;

            for (int subPathIndex = 0; subPathIndex <= subpathList.Count; subPathIndex++)
            {
                IxtadorShape subpath = PathUtil.FindSubShapeOfPath(path, subPathIndex);
                ShapeExplodeResult subpathExplodeResult = ShapeExploder.ExplodeShapes(subpath, ExplodeOption.DotsAndPolylines, true, ShapingError);

                currentSubpathVertexCount = 0;

                foreach (IxtadorShape shape in subpathExplodeResult.ResultShapes)
                {
                    if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        List<IxtadorPoint> vertices = ((IxtadorPolyline)shape).Vertices;

                        //combine all points
                        result.Vertices.AddRange(vertices);

                        // The count is replaced rather than added, so the running offset below
                        // advances by the last polyline piece of each subpath only.
                        currentSubpathVertexCount = vertices.Count;
                    }
                }

                if (leadParameterSubpathIndex == subPathIndex)
                {
                    if (subpath.ShapeType == IxtadorShapeType.Polyline)
                    {
                        // Example: if earlier subpaths gave 6 vertices, a polyline lead on segment
                        // 2 excludes index 8, while an arc lead flattened to 10 vertices excludes
                        // 6 to 15.
                        excludeIndexRange.Add(totalSubpathVertexCount + leadParameterSegmentIndex);
                    }
                    else
                    {
                        for (int i = 0; i < currentSubpathVertexCount; i++)
                        {
                            excludeIndexRange.Add(totalSubpathVertexCount + i);
                        }
                    }
                }

                totalSubpathVertexCount += currentSubpathVertexCount;
            }

            return result;
        }

        /// <summary>
        /// Flattens the whole path the same way as GetApproximatedPolyline, without exclusions, and
        /// returns PolylineUtil.IsReverse of the result. Each call explodes every subpath again,
        /// and the line-lead methods call it more than once per lead.
        /// </summary>
        private static bool IsReverse(IxtadorPath path)
        {
            IxtadorPolyline approximatedResult = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            float ShapingError = path.GetMaximumSegmentationError();
            IList<Subpath> subpathList = path.SubpathList;

            for (int subPathIndex = 0; subPathIndex <= subpathList.Count; subPathIndex++)
            {
                IxtadorShape subpath = PathUtil.FindSubShapeOfPath(path, subPathIndex);
                ShapeExplodeResult subpathExplodeResult = ShapeExploder.ExplodeShapes(subpath, ExplodeOption.DotsAndPolylines, true, ShapingError);


                foreach (IxtadorShape shape in subpathExplodeResult.ResultShapes)
                {
                    if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        List<IxtadorPoint> vertices = ((IxtadorPolyline)shape).Vertices;

                        //combine all points
                        approximatedResult.Vertices.AddRange(vertices);
                    }
                }
            }

            return PolylineUtil.IsReverse(approximatedResult);
        }

        /// <summary>
        /// For an arc subpath, moves the angle by whole turns into the sweep window and subtracts
        /// StartAngle, giving the offset form kept in StartParameter and EndParameter: [0, 2π) for
        /// a positive sweep, (-2π, 0] for a negative one. Other subpath types are left unchanged.
        /// Example with start 1.0: positive sweep, 7.5 drops to 1.217, offset 0.217; negative
        /// sweep, -0.5 rises to 5.783 and drops back to -0.5, offset -1.5.
        /// </summary>
        private static void FindCorrectParametricValue(IxtadorPath path, int maxSubpathIndex, ref float leadCenterParameterValue)
        {
            IxtadorShape subPath = PathUtil.FindSubShapeOfPath(path, maxSubpathIndex);
            if (subPath.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                var arc = (IxtadorEllipticalArc)subPath;
                if (arc.SweepAngle > 0)
                {
                    while (leadCenterParameterValue > arc.StartAngle)
                    {
                        leadCenterParameterValue -= (float)(2 * Math.PI);
                    }
                    while (leadCenterParameterValue < arc.StartAngle)
                    {
                        leadCenterParameterValue += (float)(2 * Math.PI);
                    }
                }
                else
                {
                    while (leadCenterParameterValue < arc.StartAngle)
                    {
                        leadCenterParameterValue += (float)(2 * Math.PI);
                    }
                    while (leadCenterParameterValue > arc.StartAngle)
                    {
                        leadCenterParameterValue -= (float)(2 * Math.PI);
                    }
                }
                leadCenterParameterValue -= arc.StartAngle;
            }
        }

        /// <summary>
        /// Moves a signed distance along the path from startPoint, measured on the flattened
        /// polyline: the start is projected onto it to find a segment,
        /// FindPointByPolylineCurveLength walks forward for a positive and backward for a negative
        /// distance, and the end point is mapped back to a path parameter. pointOnPath is the point
        /// on the flattened polyline.
        /// </summary>
        public static PathParameter FindPointOnPathCurveLength(IxtadorPath path, double distanceAlongCurve, IxtadorPoint startPoint, out IxtadorPoint pointOnPath)
        {
            // -1 and null ask for no exclusions; no subpath index equals -1, so the null list is
            // never written.
            IxtadorPolyline approximatedPath = GetApproximatedPolyline(path, -1, -1, null);

            PolylineParameter leadStartParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(approximatedPath, startPoint);
            PolylineParameter leadEndParameter = FindPointByPolylineCurveLength(approximatedPath, distanceAlongCurve, leadStartParameter.Segment, startPoint);
            pointOnPath = PolylineUtil.PointOnPolyline(approximatedPath, leadEndParameter);

            return PathUtil.FindParameterOfPointOnPath(pointOnPath, path);
        }

    }
}
