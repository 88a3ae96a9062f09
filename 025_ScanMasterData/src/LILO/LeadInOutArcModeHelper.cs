/*
 * Builds circular lead-in and lead-out arcs for a shape's outline and shortens them so they keep a
 * safety margin from that outline and, for exterior leads, from the other shapes in the document.
 * CalculateLeadArc places each arc: its center sits one radius from the lead base, perpendicular
 * to the base direction, and its sweep is the requested length divided by the radius, with a sign
 * set by the direction flags. TrimEnd then walks the shape as a closed polyline. Every trim helper
 * turns a crossing into a fraction of the current sweep through FindArcParametricValue and scales
 * Sweep by it, so the arc only ever gets shorter. The public Create methods report the trimmed
 * length as |Radius × Sweep| in a LILOArcInfo.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;
using System;
using System.Collections.Generic;

namespace ScanMaster.Data.LILO
{
    /// <summary>
    /// Helper class to calcuate the Lead in and out data for Arc mode.
    /// </summary>
    public static class LeadInOutArcModeHelper
    {
        /// <summary>
        /// Builds both leads with the same direction flags and trims them against the shape. It
        /// returns null if either trim fails; otherwise it returns a new LILOArcInfo holding the
        /// requested radii and the trimmed lengths.
        /// </summary>
        public static LILOArcInfo CreateLeadInOutArc(
            IxtadorShape shape,
            IxtadorPoint adjacentPointToLeadIn,
            IxtadorPoint leadInStart,
            double leadInLength,
            double leadInRadius,
            int leadInExcludeSubpathIndex,
            int leadInExcludeSegmentIndex,
            IxtadorPoint adjacentPointToLeadOut,
            IxtadorPoint leadOutStart,
            double leadOutLength,
            double leadOutRadius,
            int leadOutExcludeSubpathIndex,
            int leadOutExcludeSegmentIndex,
            IList<ShapeOffsetHolder> shapeDocumentShapes,
            bool clockwise,
            bool exterior,
            double safetyMargin)
        {
          
            // Stays null when TrimArc reports failure, so callers must handle a null result.
            LILOArcInfo resultLILOInfo = null;

            // The lead-in passes startFromBase false and the lead-out passes true. With the same
            // clockwise and exterior flags, their centers land on opposite sides of their own base
            // directions and their sweeps get opposite signs.
            LILOLeadArc leadInArc = CalculateLeadArc(leadInStart, adjacentPointToLeadIn, leadInRadius, leadInLength, clockwise, exterior, false);
            //The lead out of a shape should be same direction as that of lead in.
            LILOLeadArc leadOutArc = CalculateLeadArc(leadOutStart, adjacentPointToLeadOut, leadOutRadius,leadOutLength, clockwise, exterior, true);

            // TrimArc changes the Sweep of both arcs in place. The lead-out arc is only trimmed
            // after the lead-in trim succeeds.
            if (TrimArc(shape, leadInArc, leadOutArc, leadInExcludeSubpathIndex, leadInExcludeSegmentIndex, leadOutExcludeSubpathIndex, leadOutExcludeSegmentIndex, shapeDocumentShapes, exterior, safetyMargin)==true)
            {
                resultLILOInfo = new LILOArcInfo();

                //updating LILO info for hole filling exceeded shapes - TRI-725
                resultLILOInfo.StartArcRadius = (float)leadInRadius;
                // The length is recomputed from the trimmed sweep. For example, radius 2 with a
                // sweep cut from -1.5 to -0.6 reports 1.2. The radius fields keep the requested
                // values because no trim step changes Radius.
                resultLILOInfo.StartLILOLength = (float)Math.Abs(leadInArc.Radius * leadInArc.Sweep);

                resultLILOInfo.EndArcRadius = (float)leadOutRadius;
                resultLILOInfo.EndLILOLength = (float)Math.Abs(leadOutArc.Radius * leadOutArc.Sweep);


                // PositiveSweep ends up true exactly when clockwise equals exterior: exterior
                // passes the flag through and interior inverts it.
                if (exterior == true)
                {
                    resultLILOInfo.PositiveSweep = clockwise;
                }
                else
                {
                    resultLILOInfo.PositiveSweep = !clockwise;
                }
            }

            return resultLILOInfo;
        }

        /// <summary>
        /// Lead-in-only variant that writes into the shape's LILOProperties and returns whether
        /// trimming succeeded. On success it updates, or creates, ResultLeadInOutData and leaves
        /// its End fields as they were.
        /// </summary>
        public static bool CreateLeadInArc(
            IxtadorShape shape,
            LILOProperties shapeLILOProperties,
            IxtadorPoint adjacentPointToLeadIn,
            IxtadorPoint leadInStart,
            int leadInExcludeSubpathIndex,
            int leadInExcludeSegmentIndex,
            double leadInLength,
            double leadInRadius,
            IList<ShapeOffsetHolder> shapeDocumentShapes,
            bool clockwise,
            bool exterior,
            double safetyMargin)
        {
           
            // The direct cast below throws InvalidCastException when the user input holds some
            // other lead data type.
            bool result = false;
            // The passed length and radius are replaced by the user-input values, and the cast
            // requires the user-input data to be LILOArcInfo.
            LILOArcInfo userInputInfo = (LILOArcInfo)shapeLILOProperties.UserInputData.LeadInOutData;

            leadInRadius = userInputInfo.StartArcRadius;
            leadInLength = userInputInfo.StartLILOLength;

            // The arc is anchored at leadInStart, which is its LeadBase. Trimming scales Sweep
            // toward zero, so the part kept is always the part next to that base.
            LILOLeadArc leadInArc = CalculateLeadArc(leadInStart, adjacentPointToLeadIn, leadInRadius, leadInLength, clockwise, exterior, false);
            if (leadInArc != null)
            {
                // TrimEnd shortens leadInArc.Sweep in place. Its result depends only on segment
                // validation, not on whether any trim happened.
                result = TrimEnd(shape, leadInArc, leadInExcludeSubpathIndex, leadInExcludeSegmentIndex,shapeDocumentShapes, exterior, safetyMargin);

                if (result == true)
                {
                    // A result object of another type fails the as-cast and is replaced by a fresh
                    // LILOArcInfo, which drops its data. An existing LILOArcInfo keeps its End
                    // values.
                    LILOArcInfo info = shapeLILOProperties.ResultLeadInOutData as LILOArcInfo;
                    if (info == null)
                    {
                        info = new LILOArcInfo();
                        shapeLILOProperties.ResultLeadInOutData = info;
                    }

                    if (exterior == true)
                    {
                        info.PositiveSweep = clockwise;
                    }
                    else
                    {
                        info.PositiveSweep = !clockwise;
                    }

                    //Updating the actual values in the result lead in out data after trimming reduces it.
                    info.StartLILOLength = (float)Math.Abs(leadInArc.Radius * leadInArc.Sweep);
                    // The stored radius is the user-input radius, since trimming alters only the
                    // sweep.
                    info.StartArcRadius = (float)leadInRadius;
                }
            }

            return result;
        }          

        /// <summary>
        /// Mirror of CreateLeadInArc for the lead-out. It reads the End user values, builds the arc
        /// with startFromBase true, and on success writes only the End fields plus PositiveSweep.
        /// </summary>
        public static bool CreateLeadOutArc(
            IxtadorShape shape,
            LILOProperties shapeLILOProperties,
            IxtadorPoint adjacentPointToLeadOut,
            IxtadorPoint leadOutStart,
            int leadOutExcludeSubpathIndex,
            int leadOutExcludeSegmentIndex,
            double leadOutLength,
            double leadOutRadius,
            IList<ShapeOffsetHolder> shapeDocumentShapes,
            bool clockwise,
            bool exterior, double safetyMargin)
        {
           
            // Stays false when trimming fails, and ResultLeadInOutData is then left untouched.
            bool result = false;

            // Same cast requirement as the lead-in: the user input must be a LILOArcInfo or the
            // cast throws.
            LILOArcInfo userInputInfo = (LILOArcInfo)shapeLILOProperties.UserInputData.LeadInOutData;

            // The passed length and radius are discarded and replaced by EndArcRadius and
            // EndLILOLength.
            leadOutRadius = userInputInfo.EndArcRadius;
            leadOutLength = userInputInfo.EndLILOLength;

            // startFromBase true flips the center side and the sweep sign relative to a lead-in
            // built with the same flags.
            LILOLeadArc leadOutArc = CalculateLeadArc(leadOutStart, adjacentPointToLeadOut, leadOutRadius, leadOutLength, clockwise, exterior, true);
            if(leadOutArc != null)
            {
                result = TrimEnd(shape, leadOutArc, leadOutExcludeSubpathIndex, leadOutExcludeSegmentIndex, shapeDocumentShapes, exterior, safetyMargin);

                if (result == true)
                {
                    // Get-or-create as in the lead-in path, so Start values already present in the
                    // result survive.
                    LILOArcInfo info = shapeLILOProperties.ResultLeadInOutData as LILOArcInfo;
                    if (info == null)
                    {
                        info = new LILOArcInfo();
                        shapeLILOProperties.ResultLeadInOutData = info;
                    }

                    if (exterior == true)
                    {
                        info.PositiveSweep = clockwise;
                    }
                    else
                    {
                        info.PositiveSweep = !clockwise;
                    }

                    //Updating the actual values in the result lead in out data after trimming reduces it.
                    info.EndLILOLength = (float)Math.Abs(leadOutArc.Radius * leadOutArc.Sweep);
                    // Trimming never changes Radius, so the requested radius is kept here.
                    info.EndArcRadius = (float)leadOutRadius;
                }
            }

            return result;
        }        

        /// <summary>
        /// Angle overload: baseSegmentAngle, in radians, gives the base direction through Math.Sin
        /// and Math.Cos. arcClockwise, flipped for lead-outs, picks both the center side and the
        /// sweep sign. The stored Clockwise is the input flipped for exterior leads. For example,
        /// radius 2, length 3, clockwise true, exterior false and startFromBase false give
        /// arcClockwise true, center offset +2 and sweep 1.5.
        /// </summary>
        public static LILOLeadArc CalculateLeadArc(IxtadorPoint basePoint, double baseSegmentAngle, double radius, double length, bool clockwise, bool exterior, bool startFromBase)
        {
            bool arcClockwise = clockwise;
            if(startFromBase == true)
            {
                arcClockwise =  !arcClockwise;
            }

            if (exterior == true)
            {
                clockwise = !clockwise;
            }

            IxtadorPoint centerPoint = CalculateCenterPoint(basePoint, baseSegmentAngle, radius, arcClockwise, exterior);

            double arcSweep = FindSweepAngle(radius, length, arcClockwise, startFromBase);
            
            return new LILOLeadArc() { CenterPoint =  centerPoint, Clockwise=clockwise, LeadBase= basePoint, Sweep = arcSweep, Radius=(float)radius};
        }
             

        /// <summary>
        /// Works out the base direction as the unit vector from startPoint toward adjPointToStart.
        /// The point is cloned first so the caller's point is not moved. For example, a relative
        /// offset of (3,4) gives d 5, sin 0.8 and cos 0.6. If the two points coincide, d is zero
        /// and sin and cos become NaN.
        /// </summary>
        private static IxtadorPoint CalculateCenterPoint(IxtadorPoint startPoint, IxtadorPoint adjPointToStart, double radius, bool clockwise, bool exterior)
        {
            adjPointToStart = adjPointToStart.Clone();
            adjPointToStart.Move(-startPoint.X, -startPoint.Y);
            
            double x = adjPointToStart.X;
            double y = adjPointToStart.Y;
            double d = Math.Sqrt(x * x + y * y);
          
            double sin = y / d;
            double cos = x / d;

            return CalculateCenterPoint(startPoint, sin, cos, radius, clockwise, exterior);
        }

        private static IxtadorPoint CalculateCenterPoint(IxtadorPoint startPoint, double baseSegmentAngle, double radius, bool clockwise, bool exterior)
        {
            double sin = Math.Sin(baseSegmentAngle);
            double cos = Math.Cos(baseSegmentAngle);
            return CalculateCenterPoint(startPoint, sin, cos, radius, clockwise, exterior);
        }

        /// <summary>
        /// dist is +radius when clockwise differs from exterior and -radius otherwise; for example,
        /// clockwise true with exterior true gives -radius. The point (0, dist) is rotated by the
        /// base direction and moved to startPoint, which puts the center |radius| away from the
        /// base, perpendicular to that direction.
        /// </summary>
        private static IxtadorPoint CalculateCenterPoint(IxtadorPoint startPoint, double sinVal, double cosVal, double radius, bool clockwise, bool exterior)
        {
            double dist = radius;

            if (clockwise == false)
            {
                dist = -radius;
            }

            if (exterior == true)
            {
                dist = -dist;
            }

            IxtadorPoint centerPoint = new IxtadorPoint(0, (float)dist);
            centerPoint.Rotate((float)sinVal, (float)cosVal);
            centerPoint.Move(startPoint.X, startPoint.Y);
            
            return centerPoint;
        }

        /// <summary>
        /// arcLength = radius * sweep
        /// </summary>
        /// <param name="radius"></param>
        /// <param name="arcLength"></param>
        /// <param name="clockwise"></param>
        /// <returns></returns>
        private static double FindSweepAngle(double radius, double arcLength, bool clockwise, bool startFromPerimeterPoint)
        {
            // A zero radius returns a zero sweep instead of dividing by zero. Otherwise the sign
            // flips once for a lead-in and once more for clockwise. With length 3 and radius 2: a
            // clockwise lead-in gives 1.5, a counter-clockwise lead-in gives -1.5, and a clockwise
            // lead-out gives -1.5.
            double sweep = 0;
            if (radius!= 0)
            {
                sweep = arcLength / radius;

                if(startFromPerimeterPoint == false)
                {
                    sweep = -sweep;
                }

                if (clockwise == true)
                {
                    sweep = -sweep;
                }               
            }

            return sweep;
        }        

        /// <summary>
        /// Point overload used by the Create methods. The center side still follows arcClockwise,
        /// but FindSweepAngle receives clockwise after the exterior flip. For example, clockwise
        /// false, exterior true and startFromBase false give center offset +2 for radius 2, and
        /// sweep 1.5 for length 3.
        /// </summary>
        private static LILOLeadArc CalculateLeadArc(IxtadorPoint basePoint, IxtadorPoint adjPointToStart, double radius, double length, bool clockwise, bool exterior, bool startFromBase)
        {            
            bool arcClockwise = clockwise;
            if (startFromBase == true)
            {
                arcClockwise =  !arcClockwise;
            }

            if (exterior == true)
            {
                clockwise = !clockwise;
            }

            IxtadorPoint centerPoint = CalculateCenterPoint(basePoint, adjPointToStart, radius, arcClockwise, exterior);

            double arcSweep = FindSweepAngle(radius, length, clockwise, startFromBase);                     
                        
            return new LILOLeadArc() { CenterPoint = centerPoint, Clockwise = clockwise, LeadBase = basePoint, Sweep = arcSweep, Radius = (float)radius };
        }

        /// <summary>
        /// Validates and trims the arc against every non-excluded segment of the polyline, treated
        /// as closed. For exterior leads it then also trims against other shapes. The return value
        /// reflects only segment validation.
        /// </summary>
        private static bool TrimArcOfPolyline(IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPolyline polyline, LILOLeadArc arc, List<int> excludeIndices, int sourceShapeId, double safetyMargin, bool exterior)
        {
            bool result = false;

            List<IxtadorPoint> vertices = polyline.Vertices;
            IxtadorPoint startPoint = vertices[0];            

            // The loop runs Count times. When i equals Count it wraps to vertex 0, so the closing
            // segment from the last vertex back to the first is included. Segment i-1 joins vertex
            // i-1 to vertex i % Count.
            for (int i=1; i <= vertices.Count; i++)
            {
                IxtadorPoint endPoint = vertices[i % vertices.Count];
                
                bool skip = false;
                // Segments listed in excludeIndices are neither validated nor used for trimming.
                foreach (int excludeIndex in excludeIndices)
                {
                    if (i - 1 == excludeIndex) //number of segments = num vertices-1
                    {
                        skip = true;
                        break;
                    }
                }

                if (skip == false)
                {
                    // result keeps only the latest validation, so a polyline whose segments are
                    // all excluded returns false. The first failing segment stops the loop and
                    // makes the method return false.
                    result = LeadInOutUtil.ValidateLeadCenterToSegment(arc.LeadBase, startPoint, endPoint, safetyMargin);
                    if (result == false)
                    {
                        break;
                    }

                    // The two offset lines at ±safetyMargin and the margin circles around both
                    // endpoints together bound the segment's clearance zone. Each call can only
                    // scale the sweep down, so the arc ends where it first enters that zone.
                    TrimLeadBySegment(arc, startPoint, endPoint, safetyMargin);
                    TrimLeadBySegment(arc, startPoint, endPoint, -safetyMargin);

                    TrimArcToPoint(arc, startPoint, safetyMargin);
                    TrimArcToPoint(arc, endPoint, safetyMargin);
                }

                startPoint = endPoint;
            }

            // The exterior trim runs even after a validation failure has ended the loop.
            if (exterior == true)
            {
                TrimExteriorLeadEndByExternalShapes(shapeDocumentShapes, arc, sourceShapeId, safetyMargin);
            }

            return result;
        }

        /// <summary>
        /// Returns where a point on the arc's circle lies along the arc as a fraction of Sweep,
        /// measured from LeadBase; only the point's angle around the center is used. Values in
        /// (0,1) lie on the arc. For example, with Sweep π/2 and the base at angle 0, a point at
        /// π/4 gives 0.5, while a point at -π/2 wraps to 3π/2 and gives 3.
        /// </summary>
        private static double FindArcParametricValue(LILOLeadArc arc, IxtadorPoint pointOnPerimeter)
        {
            IxtadorPoint center = arc.CenterPoint;
            IxtadorPoint leadBase = arc.LeadBase;

            double x = pointOnPerimeter.X - center.X;
            double y =pointOnPerimeter.Y - center.Y;
            double theta2 = Math.Atan2(y, x);

            x = leadBase.X - center.X;
            y = leadBase.Y - center.Y;
            double theta1 = Math.Atan2(y, x);

            double thetaDiff = theta2 - theta1;
            // When the raw angle difference has the opposite sign to Sweep, it is shifted by one
            // full turn in Sweep's direction. The fraction therefore measures travel in the arc's
            // own direction.
            if ((arc.Sweep * thetaDiff) < 0)
            {
                if (arc.Sweep < 0)
                {
                    thetaDiff = thetaDiff - 2 * Math.PI;
                }
                else
                {
                    thetaDiff = thetaDiff + 2 * Math.PI;
                }
            }
            return thetaDiff / arc.Sweep;

        }       

        /// <summary>
        /// Cuts the arc where it first crosses the line parallel to the segment at the signed
        /// offset safetyMargin, counting only crossings that fall strictly between the segment's
        /// endpoints. Zero-length segments are ignored.
        /// </summary>
        private static bool TrimLeadBySegment(LILOLeadArc arc, IxtadorPoint startPoint, IxtadorPoint endPoint, double safetyMargin)
        {
            bool result = false;

            if (startPoint.EqualXY(endPoint) == true)
            {
                return result;
            }

            //Transform local space to segment space.                       

            IxtadorPoint t_arcBase = arc.LeadBase.Clone();
            IxtadorPoint t_startPoint = startPoint.Clone();
            IxtadorPoint t_endPoint = endPoint.Clone();
            IxtadorPoint t_arcCenter = arc.CenterPoint.Clone();

            t_arcBase.Move(-t_startPoint.X, -t_startPoint.Y);
            t_endPoint.Move(-t_startPoint.X, -t_startPoint.Y);
            t_arcCenter.Move(-t_startPoint.X, -t_startPoint.Y);


            double x = t_endPoint.X;
            double y = t_endPoint.Y;
            double d = Math.Sqrt(x * x + y * y);
            double sin = y / d;
            double cos = x / d;

            // After the translation, rotating by the negative segment angle lays the segment on
            // the +X axis, with its end at (length, 0).
            t_arcBase.Rotate(-(float)sin, (float)cos);   //multiplying by negative as rotate is designed to rotate in opposite direction
            t_endPoint.Rotate(-(float)sin, (float)cos);  //multiplying by negative as rotate is designed to rotate in opposite direction
            t_arcCenter.Rotate(-(float)sin, (float)cos); //multiplying by negative as rotate is designed to rotate in opposite direction           


            double theta = 0;

            // In segment space the offset line is y = safetyMargin, so circle crossings sit at x =
            // cx ± √(r² − (cy − margin)²). For example, center (5,2), radius 2 and margin 1 give
            // delX √3 and x values 6.732 and 3.268. A tangent or a miss leaves delX ≤ 0 and trims
            // nothing.
            double delY = (t_arcCenter.Y - safetyMargin);
            double delX = Math.Pow(arc.Radius, 2) - Math.Pow(delY, 2);            

            if (delX > 0)
            {
                delX = Math.Sqrt(delX);

                double x1 = t_arcCenter.X + delX;
                double x2 = t_arcCenter.X - delX;
                
                // 1.1 is a value past the arc's end. If x1 is not tested, any x2 fraction inside
                // (0,1) wins the comparison below.
                double thetaFirstHalf = 1.1;

                // A crossing counts only when its x lies strictly between the segment's start (0)
                // and end.
                if (x1 > 0)
                {
                    if (x1 < t_endPoint.X)
                    {
                        IxtadorPoint point = new IxtadorPoint((float)x1, (float)safetyMargin);
                        // Rotating by the positive angle and moving back undoes the segment-space
                        // transform before the fraction is measured in world coordinates.
                        point.Rotate((float)sin, (float)cos);
                        point.Move(startPoint.X, startPoint.Y);
                        thetaFirstHalf = FindArcParametricValue(arc, point);
                        if (thetaFirstHalf > 0 && thetaFirstHalf < 1)
                        {
                            theta = thetaFirstHalf * arc.Sweep;
                            result = true;
                        }
                    }
                }

                if (x2 > 0)
                {
                    if (x2 < t_endPoint.X)
                    {
                        IxtadorPoint point = new IxtadorPoint((float)x2, (float)safetyMargin);
                        point.Rotate((float)sin, (float)cos);
                        point.Move(startPoint.X, startPoint.Y);

                        double thetaSecondHalf = FindArcParametricValue(arc, point);

                        // The smaller fraction is the crossing reached first when travelling from
                        // the base, so it is the one that sets the cut.
                        if(thetaSecondHalf >0 && thetaSecondHalf < 1 && thetaSecondHalf < thetaFirstHalf)
                        {
                            theta = thetaSecondHalf * arc.Sweep;
                            result = true;
                        }                        
                    }                    
                }
            }            

            //trimming the arc with segment end point
            if (result == true)
            {
                // theta is fraction × Sweep, so the sign is kept and only the magnitude shrinks.
                // For example, Sweep 1.5 at fraction 0.4 becomes 0.6.
                arc.Sweep = theta;
            }

            return result;
        }

        /// <summary>
        /// Cuts the arc where it meets the circle of radius safetyMargin around point, keeping the
        /// arc clear of that vertex. Tangent contact or no contact leaves the arc unchanged.
        /// </summary>
        private static bool TrimArcToPoint(LILOLeadArc arc, IxtadorPoint point, double safetyMargin)
        {
            bool result = false;
            
            IxtadorPoint newArcCenter = arc.CenterPoint.Clone();
            newArcCenter.Move(-point.X, -point.Y);

            double sum = newArcCenter.X * newArcCenter.X + newArcCenter.Y * newArcCenter.Y;
            double k = safetyMargin * safetyMargin + sum - arc.Radius * arc.Radius;
            sum= 4 * sum;
            double b = -4 * newArcCenter.Y * k;
            double d = Math.Pow(k, 2) - 4 * newArcCenter.X * newArcCenter.X * safetyMargin * safetyMargin;
            double dis = Math.Pow(b, 2) - 4*sum*d;
            // A discriminant of zero or less means the circles touch or miss, so no trim happens.
            if (dis > 0)
            {
                dis = Math.Sqrt(dis);
                double y1 = (-b + dis) / (2 * sum);
                double x1 = (k - 2 * newArcCenter.Y * y1) / (2 * newArcCenter.X);

                IxtadorPoint firstSolutionPoint = new IxtadorPoint((float)x1, (float)y1);
                firstSolutionPoint.Move(point.X, point.Y);
                double theta2 = FindArcParametricValue(arc, firstSolutionPoint);
                double angle = 0;
                if (theta2 > 0 && theta2<1)
                {
                    angle = theta2 * arc.Sweep;
                    result = true;
                }
                else
                {
                    // Marks the first solution as unusable so that any valid second solution is
                    // taken.
                    theta2 = 1.1; //a dummy value greater than 1
                }

                y1 = (-b - dis) / (2 * sum);
                x1 = (k - 2 * newArcCenter.Y * y1) / (2 * newArcCenter.X);

                IxtadorPoint secondSolutionPoint = new IxtadorPoint((float)x1, (float)y1);
                secondSolutionPoint.Move(point.X, point.Y);
                double theta1 = FindArcParametricValue(arc, secondSolutionPoint);
                if(theta1 > 0 && theta1 <1)
                {
                    // Of two valid crossings, the one nearer the base along the arc is kept.
                    if(theta1 < theta2) //taking smaller of the two.
                    {
                        angle = theta1 * arc.Sweep;
                        result = true;
                    }
                }

                if (result == true)
                {
                    arc.Sweep = angle;
                }
            }

            return result;
        }

        /// <summary>
        /// Trims the lead-in and then the lead-out. The lead-out is left untrimmed if the lead-in
        /// fails.
        /// </summary>
        private static bool TrimArc(IxtadorShape shape, LILOLeadArc leadInArc, LILOLeadArc leadOutArc, int leadInExcludeSubpathIndex, int leadInExcludeSegmentIndex, int leadOutExcludeSubpathIndex, int leadOutExcludeSegmentIndex, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior, double safetyMargin)
        {
            bool result = false;

            result = TrimEnd(shape, leadInArc, leadInExcludeSubpathIndex, leadInExcludeSegmentIndex, shapeDocumentShapes, exterior, safetyMargin);
            if (result == true)
            {
                result = TrimEnd(shape, leadOutArc, leadOutExcludeSubpathIndex, leadOutExcludeSegmentIndex, shapeDocumentShapes, exterior, safetyMargin);
            }
            return result;
        }

        /// <summary>
        /// Dispatches on shape type and returns the outline validation result. The arc's Sweep may
        /// already be shortened whichever way the result goes.
        /// </summary>
        private static bool TrimEnd(IxtadorShape shape, LILOLeadArc leadArc, int leadExcludeSubpathIndex, int leadExcludeSegmentIndex, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior, double safetyMargin)
        {
            bool result = false;            
            
            // Any shape that is not a polyline is cast to IxtadorPath, so other shape types throw
            // here.
            if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                List<int> excludeIndices = new List<int>();
                excludeIndices.Add(leadExcludeSegmentIndex);
                // A polyline excludes only the given segment index; the subpath index is not used
                // on this branch.
                result = TrimArcOfPolyline(shapeDocumentShapes, (IxtadorPolyline)shape, leadArc, excludeIndices, shape.Id, safetyMargin, exterior);
            }            
            else
            {                        
                result = TrimArcOfPath((IxtadorPath)shape, leadArc, leadExcludeSubpathIndex, leadExcludeSegmentIndex, shapeDocumentShapes, (float)safetyMargin, exterior);
            }

            return result;
        }

        /// <summary>
        /// Trims the arc against a polyline approximation of the path. Returns false, with the arc
        /// untouched, when no approximation with vertices is produced.
        /// </summary>
        private static bool TrimArcOfPath(IxtadorPath path, LILOLeadArc leadArc, int leadParameterSubPathIndex, int leadParameterSegmentIndex, IList<ShapeOffsetHolder> shapeDocumentShapes, float safetyMargin, bool exterior)
        {
            bool result = false;
            
            List<int> excludeIndices = new List<int>();
            // excludeIndices starts empty and is handed to GetApproximatedPolyline, then used as
            // the skip list for the polyline trim.
            IxtadorPolyline polylineToTest = LeadInOutPathHelper.GetApproximatedPolyline(path, leadParameterSubPathIndex, leadParameterSegmentIndex, excludeIndices);
            if(polylineToTest != null && polylineToTest.Vertices.Count >0)
            {
                // The safety margin was narrowed to float by the caller, so the trim uses the
                // float-rounded value.
                result = TrimArcOfPolyline(shapeDocumentShapes, polylineToTest, leadArc, excludeIndices, path.Id, safetyMargin, exterior);
            }            
            
            return result;
        }

        /// <summary>
        /// Scales the arc's Sweep by the smallest crossing fraction found on the margin-offset
        /// outlines of all other shapes. A null shape list or no crossings leaves the arc
        /// unchanged.
        /// </summary>
        private static void TrimExteriorLeadEndByExternalShapes(IList<ShapeOffsetHolder> shapeDocumentShapes, LILOLeadArc arc, int sourceShapeId, double safetyMargin)
        {
            if (shapeDocumentShapes != null)
            {
                double minSweep = 0;
                bool minSweepSet = false;

                for (int i = 0; i < shapeDocumentShapes.Count; i++)
                {
                    ShapeOffsetHolder holder = shapeDocumentShapes[i];

                    IxtadorShape shape = holder.Shape;
                    LeadInLeadOutShape liloShape = shape as LeadInLeadOutShape;

                    // Skips the source shape itself and any lead-in/lead-out shape whose
                    // OriginalShape is the source.
                    if (shape.Id != sourceShapeId && (liloShape == null || liloShape.OriginalShape.Id != sourceShapeId))
                    {
                        IList<IxtadorShape> offsetList = holder.OffsetList;
                        // The offset outline is computed once per holder and stored there. Later
                        // calls reuse it even when they pass a different safetyMargin.
                        if (offsetList == null)
                        {
                            offsetList = LeadInOutUtil.GetOffsetPolyline(shape, safetyMargin);
                            holder.SetShapeOffsetList(offsetList);
                        }

                        foreach (IxtadorShape offsetShape in offsetList)
                        {
                            // Offset shapes that are not polylines are not checked.
                            if (offsetShape.ShapeType == IxtadorShapeType.Polyline)
                            {                            
                                List<double> angleList = GetIntersectionList((IxtadorPolyline)offsetShape, arc);
                                foreach (double angle in angleList)
                                {
                                    if (minSweepSet == false)
                                    {
                                        minSweep = angle;
                                        minSweepSet = true;
                                    }
                                    else if (angle < minSweep)
                                    {
                                        minSweep = angle;
                                    }
                                }
                            }
                        }
                    }
                }

                //Trim sweep
                if (minSweepSet == true)
                {
                    // minSweep is a fraction in (0,1), so this shortens the arc to the first
                    // crossing. For example, Sweep 1.2 with a smallest fraction of 0.25 becomes
                    // 0.3.
                    arc.Sweep = arc.Sweep * minSweep;
                }
            }
        }
      
        /// <summary>
        /// Appends to intersectionList the arc fraction of each point where the segment's line
        /// meets the arc's circle. A point is added only when it lies strictly inside both the
        /// segment and the arc.
        /// </summary>
        private static void FindArcLineIntersection(LILOLeadArc arc, IxtadorPoint start, IxtadorPoint end, List<double> intersectionList)
        {            
            double startX = start.X;
            double startY = start.Y;
            double endX = end.X;
            double endY = end.Y;

            double xc = arc.CenterPoint.X;
            double yc = arc.CenterPoint.Y;

            List<IxtadorPoint> arcLineIntersection = new List<IxtadorPoint>();

            // For a non-vertical line, substituting y = mx + c into the circle gives (1+m²)x² + Bx
            // + C = 0, with B and C as below.
            if(startX != endX)
            {
                double m = (endY - startY) / (endX - startX);
                double c = startY - m * startX;

                double A = 1 + m * m;
                double B = -2 * (xc + m * (yc - c));
                double C = (xc * xc) + ((c - yc) * (c - yc)) - (arc.Radius * arc.Radius);

                double dis = B * B - 4 * A * C;
                if (dis >= 0)
                {
                    dis = Math.Sqrt(dis);
                    double x1 = (-B + dis) / (2 * A);
                    double y1 = m * x1 + c;
                    arcLineIntersection.Add(new IxtadorPoint((float)x1, (float)y1));

                    // A zero discriminant means the line is tangent, so only one point is added.
                    if (dis != 0)
                    {
                        x1 = (-B - dis) / (2 * A);
                        y1 = m * x1 + c;
                        arcLineIntersection.Add(new IxtadorPoint((float)x1, (float)y1));
                    }
                }
            }
            else
            {                             
                // For a vertical line, x is fixed at startX and y = yc ± √(r² − (startX − xc)²).
                double dis = arc.Radius * arc.Radius - (startX - xc) * (startX - xc);
                if (dis >= 0)
                {
                    dis = Math.Sqrt(dis);
                    double y1 = yc + dis;
                   
                    arcLineIntersection.Add(new IxtadorPoint((float)startX, (float)y1));

                    if (dis != 0)
                    {
                        y1 = yc - dis;
                        arcLineIntersection.Add(new IxtadorPoint((float)startX, (float)y1));
                    }
                }
            }


            foreach(IxtadorPoint point in arcLineIntersection)
            {
                // Endpoints themselves are excluded, because paramT must be strictly between 0 and
                // 1.
                double paramT = PointUtil.FindParametricTOfAPointOnLine(point, start, end);
                if (paramT > 0 && paramT < 1)
                {
                    double theta = FindArcParametricValue(arc, point);
                    if (theta > 0 && theta < 1)
                    {
                        intersectionList.Add(theta);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the arc fractions of every crossing with the polyline, walked as closed
        /// including the segment from the last vertex to the first. The values are unsorted and may
        /// repeat when a crossing falls on a shared vertex.
        /// </summary>
        private static List<double> GetIntersectionList(IxtadorPolyline polyline, LILOLeadArc arc)
        {
            List<double> tList = new List<double>();

            List<IxtadorPoint> vertices = polyline.Vertices;
            IxtadorPoint startPoint = vertices[0];

            for (int i = 1; i <= vertices.Count; i++)
            {
                IxtadorPoint endPoint = vertices[i % vertices.Count];

              FindArcLineIntersection(arc, startPoint, endPoint, tList);

                startPoint = endPoint;
            }

            return tList;
        }

    }
}
