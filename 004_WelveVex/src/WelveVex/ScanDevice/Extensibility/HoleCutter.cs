using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace WelveVex.ScanDevice.Extensibility {
    internal sealed partial class HoleCutter {

        #region HoleCutter CordPath

        /// <summary>Method for generating a cord between two lines as a polyline (a 2D vector)</summary> 
        /// <returns>Returns a cord as a polyline (a 2D vector)</returns> 
        private static IxtadorShape CordPath(IxtadorLine line, IxtadorLine secondLine, CordType cordMethod, float cordDistance, ClosingOption closingMethod, CancelLevel cancelLevel) {
            
            // Distances between the end points of both lines
            float distanceBB = PointToPointDistance(line.PointB, secondLine.PointB);
            // The distances are compared with exact float equality further down. Only points that
            // coincide exactly count as meeting, and any tiny gap is treated as a gap that needs
            // connecting.
            float distanceBA = PointToPointDistance(line.PointB, secondLine.PointA);
            float distanceAB = PointToPointDistance(line.PointA, secondLine.PointB);
            float distanceAA = PointToPointDistance(line.PointA, secondLine.PointA);

            // The cord is a new polyline built from points of both lines. Neither input line is
            // changed.
            IxtadorPolyline cordPolyline = (IxtadorPolyline)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Polyline);

            // Left Offset 
            if (cordMethod == CordType.LeftOffset) {

                // Start the cord at point A of the line and run to point B of the line
                cordPolyline.Points.Add(line.PointA.ToPointQ());
                // Both points of the line are added first, so the cord always runs along the whole
                // line before it reaches the second line.
                cordPolyline.Points.Add(line.PointB.ToPointQ());

                // If the lines do not meet at their B points then connect them
                if (distanceBB != 0f) {
                    if (closingMethod == ClosingOption.Close) {
                        // cordDistance and the target polyline are passed here, so the arc points
                        // go straight into the cord.
                        CreateArcPolylinePoints(line.PointB, line.PointA, secondLine.PointB, secondLine.PointA, cordDistance, cancelLevel, cordPolyline);
                    }
                    else if (closingMethod == ClosingOption.Open) {
                        cordPolyline.Points.Add(secondLine.PointB.ToPointQ());
                    }
                }
                else {
                    if (closingMethod == ClosingOption.Close) {
                        // When the B points coincide, the shared point is passed in place of a
                        // distance, and the arc is then applied to the cord built so far.
                        CreateArcPolylinePoints(line.PointB, line.PointA, secondLine.PointB, secondLine.PointA, line.PointB, null, cancelLevel);
                        CreateArcPolylinePoints(cordPolyline, cordMethod, cancelLevel);
                    }
                }

                // End at the point A of the second line
                cordPolyline.Points.Add(secondLine.PointA.ToPointQ());
            }
            // Right Offset
            else if (cordMethod == CordType.RightOffset) {

                // Start the cord at point A of the line and run to point B of the line
                cordPolyline.Points.Add(line.PointA.ToPointQ());
                cordPolyline.Points.Add(line.PointB.ToPointQ());

                // If point B of the line does not meet point A of the second line then connect them
                if (distanceBA != 0f) {
                    if (closingMethod == ClosingOption.Close) {
                        CreateArcPolylinePoints(line.PointB, line.PointA, secondLine.PointA, secondLine.PointB, cordDistance, cancelLevel, cordPolyline);
                    }
                    else if (closingMethod == ClosingOption.Open) {
                        cordPolyline.Points.Add(secondLine.PointA.ToPointQ());
                    }
                }
                else {
                    if (closingMethod == ClosingOption.Close) {
                        CreateArcPolylinePoints(line.PointB, line.PointA, secondLine.PointA, secondLine.PointB, line.PointB, null, cancelLevel);
                        CreateArcPolylinePoints(cordPolyline, cordMethod, cancelLevel);
                    }
                }

                // End the cord at the point B of the second line
                cordPolyline.Points.Add(secondLine.PointB.ToPointQ());
            }
            // Left Reverse
            else if (cordMethod == CordType.LeftReverse) {

                // Start the cord at point B of the line and run to point A of the line
                cordPolyline.Points.Add(line.PointB.ToPointQ());
                cordPolyline.Points.Add(line.PointA.ToPointQ());

                // If point A of the line does not meet point B of the second line then connect them
                if (distanceAB != 0f) {
                    if (closingMethod == ClosingOption.Close) {
                        CreateArcPolylinePoints(line.PointA, line.PointB, secondLine.PointB, secondLine.PointA, cordDistance, cancelLevel, cordPolyline);
                    }
                    else if (closingMethod == ClosingOption.Open) {
                        cordPolyline.Points.Add(secondLine.PointB.ToPointQ());
                    }
                }
                else {
                    if (closingMethod == ClosingOption.Close) {
                        CreateArcPolylinePoints(line.PointA, line.PointB, secondLine.PointB, secondLine.PointA, line.PointA, null, cancelLevel);
                        CreateArcPolylinePoints(cordPolyline, cordMethod, cancelLevel);
                    }
                }

                // End at the point A of the second line  
                cordPolyline.Points.Add(secondLine.PointA.ToPointQ());
            }
            // Right Reverse
            else if (cordMethod == CordType.RightReverse) {

                // Start the cord at point B of the line and run to point A of the line
                cordPolyline.Points.Add(line.PointB.ToPointQ());
                cordPolyline.Points.Add(line.PointA.ToPointQ());

                // If the lines do not meet at their A points then connect them
                if (distanceAA != 0f) {
                    if (closingMethod == ClosingOption.Close) {
                        CreateArcPolylinePoints(line.PointA, line.PointB, secondLine.PointA, secondLine.PointB, cordDistance, cancelLevel, cordPolyline);
                    }
                    else if (closingMethod == ClosingOption.Open) {
                        cordPolyline.Points.Add(secondLine.PointA.ToPointQ());
                    }
                }
                else {
                    if (closingMethod == ClosingOption.Close) {
                        CreateArcPolylinePoints(line.PointA, line.PointB, secondLine.PointA, secondLine.PointB, line.PointA, null, cancelLevel);
                        CreateArcPolylinePoints(cordPolyline, cordMethod, cancelLevel);
                    }
                }

                // End at the point B of the second line
                cordPolyline.Points.Add(secondLine.PointB.ToPointQ());
            }

            // This runs for every cord type after the cord is complete, so it also runs in
            // branches that already called it above. The cord is never empty when it is returned,
            // because each branch adds at least three points.
            CreateArcPolylinePoints(cordPolyline, cordMethod, cancelLevel);

            return cordPolyline;
        }

        #endregion

        #region HoleCutter CordPath

        /// <summary>Method for generating a cord as a ixtador path made up of a number of polylines</summary>
        /// <returns>Returns a 'IxtadorPath' using a 'IxtadorLine'</returns> 
        private static IxtadorShape CordPath(IxtadorLine line, IxtadorPath ixtadorPath, CordType cordMethod, float cordDistance, ClosingOption closingMethod, CancelLevel cancelLevel) {

            IxtadorPath cordPath = null;
            // This list is filled by at most one branch per call, because the cord type and
            // closing option pick a single branch.
            List<IxtadorPoint> polylinePoints = new List<IxtadorPoint>();

            // Only a path that holds subpaths gets a cord
            if (ixtadorPath.Subpaths.Count > 0) {

                // Get the first point of the path and the last point of its last subpath
                IxtadorPoint startPoint_forThePath = ixtadorPath.StartPoint;
                // The end point comes from the last subpath, while the start point is the path's
                // own StartPoint. Both are read from the input path before it is cloned.
                IxtadorPoint endPoint_forThePath = ixtadorPath.Subpaths[ixtadorPath.Subpaths.Count - 1].EndPoint;

                if (cordMethod == CordType.LeftOffset) {

                    // Find the co-ordinates of the closing arc
                    if (closingMethod == ClosingOption.Close) {
                        cordPath = InitialPathGenerator(line, ixtadorPath, cordDistance, cancelLevel, InitialArcType.Type1);
                    }

                    // Add the cord in front of the path, running over both points of the line
                    if (closingMethod == ClosingOption.Close || cordPath != null || closingMethod == ClosingOption.DoubleClose) {

                        // The cord is built on a clone so the caller's path is never changed. When
                        // the closing arc step above returned a path, that path is cloned instead.
                        cordPath = (IxtadorPath)(cordPath ?? ixtadorPath).Clone();

                        if (cordPath.Subpaths[0].Type == IxtadorShapeType.Polyline) {

                            // Get the first subpath as a polyline 
                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, 0);

                            // Put the points of the line in front of the polyline
                            polyline.Points.Insert(0, line.PointA.ToPointQ());
                            // After the insert at index 0, index 1 holds the polyline's original
                            // first point. Point B is added only if it differs, so a cord that
                            // already ends on the shape gets no zero-length segment.
                            if (line.PointB != polyline.Points[1]) {
                                polyline.Points.Insert(1, line.PointB.ToPointQ());
                            }

                            // Write the polyline back and set the start of the whole path
                            cordPath.Subpaths[0].UpdateFrom(polyline);
                            // StartPoint has to follow the new first point. Otherwise the path
                            // would still claim to start at the old first point of the polyline.
                            cordPath.StartPoint = polyline.Points[0].ToPointQ();
                        }
                        else {

                            // Run from the line to the start of the path
                            polylinePoints.Add(line.PointA.ToPointQ());
                            polylinePoints.Add(line.PointB.ToPointQ());
                            // Point B is checked against the path's StartPoint, and the start
                            // point is added only if it differs. This avoids a duplicate point
                            // where the line already reaches the shape.
                            if (line.PointB != startPoint_forThePath) {
                                polylinePoints.Add(startPoint_forThePath.ToPointQ());
                            }

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            // The new polyline goes in front of the existing subpaths so that it
                            // is cut first. The original first subpath, which is not a polyline,
                            // is left as it is.
                            cordPath.Subpaths.Insert(0, polyline);

                            // Set the start of the whole path 
                            cordPath.StartPoint = polylinePoints[0].ToPointQ();
                        }
                    }

                    // Open: connect point A of the line to the start of the path
                    if (closingMethod == ClosingOption.Open) {

                        cordPath = (IxtadorPath)ixtadorPath.Clone();

                        if (cordPath.Subpaths[0].Type == IxtadorShapeType.Polyline) {

                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, 0);
                            polyline.Points.Insert(0, line.PointA.ToPointQ());

                            cordPath.Subpaths[0].UpdateFrom(polyline);
                            cordPath.StartPoint = polyline.Points[0].ToPointQ();
                        }
                        else {

                            polylinePoints.Add(line.PointA.ToPointQ());
                            polylinePoints.Add(startPoint_forThePath.ToPointQ());

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            cordPath.Subpaths.Insert(0, polyline);
                            cordPath.StartPoint = polylinePoints[0].ToPointQ();
                        }
                    }
                }
                else if (cordMethod == CordType.RightOffset) {

                    // Find the co-ordinates of the closing arc
                    if (closingMethod == ClosingOption.Close) {
                        cordPath = InitialPathGenerator(line, ixtadorPath, cordDistance, cancelLevel, InitialArcType.Type2);
                    }

                    // Add the cord behind the path, running over both points of the line
                    if (closingMethod == ClosingOption.Close || cordPath != null || closingMethod == ClosingOption.DoubleClose) {

                        cordPath = (IxtadorPath)(cordPath ?? ixtadorPath).Clone();
                        // Count is at least 1 here because of the check above, so lastIndex is 0
                        // or more.
                        int lastIndex = cordPath.Subpaths.Count - 1;

                        if (cordPath.Subpaths[lastIndex].Type == IxtadorShapeType.Polyline) {

                            // Get the last subpath as a polyline 
                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, lastIndex);

                            // Append the points of the line to the polyline
                            if (line.PointB != polyline.Points[polyline.Points.Count - 1]) {
                                polyline.Points.Add(line.PointB.ToPointQ());
                            }
                            // Point A is always appended last, so the cut ends at point A of the
                            // line whatever the shape's end point was.
                            polyline.Points.Add(line.PointA.ToPointQ());

                            // Write the polyline back
                            cordPath.Subpaths[lastIndex].UpdateFrom(polyline);
                        }
                        else {

                            // Run from the end of the path to the line
                            polylinePoints.Add(endPoint_forThePath.ToPointQ());
                            // Point B is skipped when it equals the path's end point, so the
                            // polyline never has a zero-length first segment.
                            if (line.PointB != endPoint_forThePath) {
                                polylinePoints.Add(line.PointB.ToPointQ());
                            }
                            polylinePoints.Add(line.PointA.ToPointQ());

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            // Right cords are appended after the last subpath, so the cord runs
                            // behind the shape. StartPoint stays as it was.
                            cordPath.Subpaths.Add(polyline);
                        }
                    }

                    // Open: connect the end of the path to point A of the line
                    if (closingMethod == ClosingOption.Open) {

                        cordPath = (IxtadorPath)ixtadorPath.Clone();
                        int lastIndex = cordPath.Subpaths.Count - 1;

                        if (cordPath.Subpaths[lastIndex].Type == IxtadorShapeType.Polyline) {

                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, lastIndex);
                            polyline.Points.Add(line.PointA.ToPointQ());

                            cordPath.Subpaths[lastIndex].UpdateFrom(polyline);
                        }
                        else {

                            polylinePoints.Add(endPoint_forThePath.ToPointQ());
                            polylinePoints.Add(line.PointA.ToPointQ());

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            cordPath.Subpaths.Add(polyline);
                        }
                    }
                }
                else if (cordMethod == CordType.LeftReverse) {

                    // Find the co-ordinates of the closing arc
                    if (closingMethod == ClosingOption.Close) {
                        cordPath = InitialPathGenerator(line, ixtadorPath, cordDistance, cancelLevel, InitialArcType.Type3);
                    }

                    // Add the cord in front of the path, running over the line in reverse
                    if (closingMethod == ClosingOption.Close || cordPath != null || closingMethod == ClosingOption.DoubleClose) {

                        cordPath = (IxtadorPath)(cordPath ?? ixtadorPath).Clone();

                        if (cordPath.Subpaths[0].Type == IxtadorShapeType.Polyline) {

                            // Get the first subpath as a polyline
                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, 0);

                            // Put the points of the line in front of the polyline
                            polyline.Points.Insert(0, line.PointB.ToPointQ());
                            // For the reverse direction point B comes first. Point A is added only
                            // if it differs from the polyline's original first point, now at index
                            // 1.
                            if (line.PointA != polyline.Points[1]) {
                                polyline.Points.Insert(1, line.PointA.ToPointQ());
                            }

                            // Write the polyline back and set the start of the whole path
                            cordPath.Subpaths[0].UpdateFrom(polyline);
                            cordPath.StartPoint = polyline.Points[0].ToPointQ();
                        }
                        else {

                            // Run from the line to the start of the path
                            polylinePoints.Add(line.PointB.ToPointQ());
                            polylinePoints.Add(line.PointA.ToPointQ());
                            // Point A is skipped when it equals the path's start point, so no
                            // repeated point is added.
                            if (line.PointA != startPoint_forThePath) {
                                polylinePoints.Add(startPoint_forThePath.ToPointQ());
                            }

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            cordPath.Subpaths.Insert(0, polyline);

                            // Set the start of the whole path 
                            cordPath.StartPoint = polylinePoints[0].ToPointQ();
                        }
                    }

                    // Open: connect point B of the line to the start of the path
                    if (closingMethod == ClosingOption.Open) {

                        cordPath = (IxtadorPath)ixtadorPath.Clone();

                        if (cordPath.Subpaths[0].Type == IxtadorShapeType.Polyline) {

                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, 0);
                            polyline.Points.Insert(0, line.PointB.ToPointQ());

                            cordPath.Subpaths[0].UpdateFrom(polyline);
                            cordPath.StartPoint = polyline.Points[0].ToPointQ();
                        }
                        else {

                            polylinePoints.Add(line.PointB.ToPointQ());
                            polylinePoints.Add(startPoint_forThePath.ToPointQ());

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            cordPath.Subpaths.Insert(0, polyline);
                            cordPath.StartPoint = polylinePoints[0].ToPointQ();
                        }
                    }
                }
                else if (cordMethod == CordType.RightReverse) {

                    // Find the co-ordinates of the closing arc
                    if (closingMethod == ClosingOption.Close) {
                        cordPath = InitialPathGenerator(line, ixtadorPath, cordDistance, cancelLevel, InitialArcType.Type4);
                    }

                    // Add the cord behind the path, running over the line in reverse
                    if (closingMethod == ClosingOption.Close || cordPath != null || closingMethod == ClosingOption.DoubleClose) {

                        cordPath = (IxtadorPath)(cordPath ?? ixtadorPath).Clone();
                        int lastIndex = cordPath.Subpaths.Count - 1;

                        if (cordPath.Subpaths[lastIndex].Type == IxtadorShapeType.Polyline) {

                            // Get the last subpath as a polyline 
                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, lastIndex);

                            // Append the points of the line to the polyline
                            if (line.PointA != polyline.Points[polyline.Points.Count - 1]) {
                                polyline.Points.Add(line.PointA.ToPointQ());
                            }
                            polyline.Points.Add(line.PointB.ToPointQ());

                            // Write the polyline back
                            cordPath.Subpaths[lastIndex].UpdateFrom(polyline);
                        }
                        else {

                            // Run from the end of the path to the line
                            polylinePoints.Add(endPoint_forThePath.ToPointQ());
                            // Point A is skipped when it equals the path's end point, so no
                            // repeated point is added.
                            if (line.PointA != endPoint_forThePath) {
                                polylinePoints.Add(line.PointA.ToPointQ());
                            }
                            polylinePoints.Add(line.PointB.ToPointQ());

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            cordPath.Subpaths.Add(polyline);
                        }
                    }

                    // Open: connect the end of the path to point B of the line
                    if (closingMethod == ClosingOption.Open) {

                        cordPath = (IxtadorPath)ixtadorPath.Clone();
                        int lastIndex = cordPath.Subpaths.Count - 1;

                        if (cordPath.Subpaths[lastIndex].Type == IxtadorShapeType.Polyline) {

                            IxtadorPolyline polyline = (IxtadorPolyline)GetPolylineSubpath(cordPath, lastIndex);
                            polyline.Points.Add(line.PointB.ToPointQ());

                            cordPath.Subpaths[lastIndex].UpdateFrom(polyline);
                        }
                        else {

                            polylinePoints.Add(endPoint_forThePath.ToPointQ());
                            polylinePoints.Add(line.PointB.ToPointQ());

                            PolylineSubpath polyline = new PolylineSubpath(polylinePoints);
                            cordPath.Subpaths.Add(polyline);
                        }
                    }
                }
            }

            return cordPath;
        }

        #endregion

        #region HoleCutter CordPath

        /// <summary>Method for generating a cord as a ixtador bezier path made up of a number of polylines</summary>
        /// <returns>Returns a 'IxtadorPath' using a 'IxtadorLine'</returns> 
        private static IxtadorShape CordPath(IxtadorLine line, IxtadorBezierPath ixtadorBezier, CordType cordMethod, 
                    ClosingOption closingMethod, CancelLevel cancelLevel) {

            IxtadorPath cordPath = null;
            IList<IxtadorPoint> arcPoints = ixtadorBezier.GetArcPoints();

            // With fewer than two arc points no path is built and null is returned. An unknown
            // cord type or closing option also returns null.
            if (arcPoints.Count > 1) {

                IxtadorPoint point1, point2, point3, point4;

                List<IxtadorPoint> bezierPoints = new List<IxtadorPoint>();

                if (cordMethod == CordType.LeftOffset) {
                    
                    // DoubleClose is handled exactly like Close for a curved path. It runs over
                    // both points of the line before the arc.
                    if (closingMethod == ClosingOption.Close || closingMethod == ClosingOption.DoubleClose) {
                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Run over the line to the start of the arc 
                        bezierPoints.Add(line.PointA.ToPointQ());
                        bezierPoints.Add(line.PointB.ToPointQ());
                        bezierPoints.Add(arcPoints[0].ToPointQ());
                        cordPath.StartPoint = bezierPoints[0].ToPointQ();
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);

                        // Draw the bezier polylines  
                        for (int index1 = 1; index1 < arcPoints.Count - 3; index1 += 4) {

                            point1 = arcPoints[index1];
                            point2 = arcPoints[index1 + 1];
                            point3 = arcPoints[index1 + 2];
                            point4 = arcPoints[index1 + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }
                    }
                    else if (closingMethod == ClosingOption.Open) {

                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Run from point A of the line to the start of the arc 
                        bezierPoints.Add(line.PointA.ToPointQ());
                        bezierPoints.Add(arcPoints[0].ToPointQ());
                        cordPath.StartPoint = bezierPoints[0].ToPointQ();
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);
                        
                        // Draw the bezier polylines  
                        for (int index1 = 1; index1 < arcPoints.Count - 3; index1 += 4) {

                            point1 = arcPoints[index1];
                            point2 = arcPoints[index1 + 1];
                            point3 = arcPoints[index1 + 2];
                            point4 = arcPoints[index1 + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }
                    }
                }
                else if (cordMethod == CordType.RightOffset) {
                    
                    if (closingMethod == ClosingOption.Close || closingMethod == ClosingOption.DoubleClose) {
                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Draw the bezier polylines  
                        for (int index1 = 1; index1 < arcPoints.Count - 3; index1 += 4) {

                            point1 = arcPoints[index1];
                            point2 = arcPoints[index1 + 1];
                            point3 = arcPoints[index1 + 2];
                            point4 = arcPoints[index1 + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }

                        // StartPoint is set to arc point 0 even though the first subpath added
                        // here is a curve that starts at index 1. The cord runs behind the arc, so
                        // the path begins on the arc and not on the line.
                        cordPath.StartPoint = arcPoints[0].ToPointQ();

                        // Run from the end of the arc over the line 
                        bezierPoints.Add(arcPoints[arcPoints.Count - 1].ToPointQ());
                        bezierPoints.Add(line.PointB.ToPointQ());
                        bezierPoints.Add(line.PointA.ToPointQ());
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);
                    }
                    else if (closingMethod == ClosingOption.Open) {
                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Draw the bezier polylines  
                        for (int index1 = 1; index1 < arcPoints.Count - 3; index1 += 4) {

                            point1 = arcPoints[index1];
                            point2 = arcPoints[index1 + 1];
                            point3 = arcPoints[index1 + 2];
                            point4 = arcPoints[index1 + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }

                        cordPath.StartPoint = arcPoints[0].ToPointQ();

                        // Run from the end of the arc to point A of the line 
                        bezierPoints.Add(arcPoints[arcPoints.Count - 1].ToPointQ());
                        bezierPoints.Add(line.PointA.ToPointQ());
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);
                    }
                }
                else if (cordMethod == CordType.LeftReverse) {

                    if (closingMethod == ClosingOption.Close || closingMethod == ClosingOption.DoubleClose) {
                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Run over the line in reverse to the start of the arc 
                        bezierPoints.Add(line.PointB.ToPointQ());
                        bezierPoints.Add(line.PointA.ToPointQ());
                        bezierPoints.Add(arcPoints[0].ToPointQ());
                        cordPath.StartPoint = bezierPoints[0].ToPointQ();
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);

                        // Draw the bezier polylines  
                        for (int index1 = 1; index1 < arcPoints.Count - 3; index1 += 4) {

                            point1 = arcPoints[index1];
                            point2 = arcPoints[index1 + 1];
                            point3 = arcPoints[index1 + 2];
                            point4 = arcPoints[index1 + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }
                    }
                    else if (closingMethod == ClosingOption.Open) {
                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Run from point B of the line to the start of the arc 
                        bezierPoints.Add(line.PointB.ToPointQ());
                        bezierPoints.Add(arcPoints[0].ToPointQ());
                        cordPath.StartPoint = bezierPoints[0].ToPointQ();
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);

                        // Draw the bezier polylines  
                        for (int index1 = 1; index1 < arcPoints.Count - 3; index1 += 4) {

                            point1 = arcPoints[index1];
                            point2 = arcPoints[index1 + 1];
                            point3 = arcPoints[index1 + 2];
                            point4 = arcPoints[index1 + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }
                    }
                }
                else if (cordMethod == CordType.RightReverse) {

                    if (closingMethod == ClosingOption.Close || closingMethod == ClosingOption.DoubleClose) {
                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Draw the bezier polylines  
                        for (int i = 1; i < arcPoints.Count - 3; i += 4) {

                            point1 = arcPoints[i];
                            point2 = arcPoints[i + 1];
                            point3 = arcPoints[i + 2];
                            point4 = arcPoints[i + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }

                        cordPath.StartPoint = arcPoints[0].ToPointQ();

                        // Run from the end of the arc over the line in reverse 
                        bezierPoints.Add(arcPoints[arcPoints.Count - 1].ToPointQ());
                        bezierPoints.Add(line.PointA.ToPointQ());
                        bezierPoints.Add(line.PointB.ToPointQ());
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);
                    }
                    else if (closingMethod == ClosingOption.Open) {
                        cordPath = (IxtadorPath)IxtadorVectorTable.GenerateShape(IxtadorShapeType.Path);

                        // Draw the bezier polylines  
                        for (int i = 1; i < arcPoints.Count - 3; i += 4) {

                            point1 = arcPoints[i];
                            point2 = arcPoints[i + 1];
                            point3 = arcPoints[i + 2];
                            point4 = arcPoints[i + 3];

                            // Add the bezier sub spline to the path 
                            BezierSubpath bezier = new BezierSubpath(point1, point2, point3, point4);
                            cordPath.Subpaths.Add(bezier);
                        }

                        cordPath.StartPoint = arcPoints[0].ToPointQ();

                        // Run from the end of the arc to point B of the line 
                        bezierPoints.Add(arcPoints[arcPoints.Count - 1].ToPointQ());
                        bezierPoints.Add(line.PointB.ToPointQ());
                        PolylineSubpath polyline = new PolylineSubpath(bezierPoints);
                        cordPath.Subpaths.Add(polyline);
                    }
                }
            }

            return cordPath;
        }
        #endregion
    }
}
