/*
 * Extends one end of an open polyline out to the nearest crossing with other shapes, and also
 * provides a canvas action that collects polylines from the current selection and from a follow-up
 * pick, then adds them to the document under one "Trim" undo step. TrimOperation.TrimShapes first
 * cleans the polyline and finds the segment closest to a picked point. It then takes the nearer
 * end segment as a reference line and collects crossing positions along it from lines, elliptical
 * arcs and polylines. Only positions beyond the chosen endpoint are kept, and the one closest to
 * that endpoint becomes the new endpoint on a cloned polyline. TrimShapesAction runs as an
 * IAction: Initialize picks its path from the ClipOperation and may start a ShapeGettingAction,
 * and each finishing path raises ActionCompleted and invalidates the view.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ScanMaster.Customize;

namespace Ixtador.Forms.Cad.Automation.Actions
{
    #region - TrimOperation -
    /// <summary>
    /// Holds only static helpers. A value called delta is a position along a reference line, as
    /// IntersectShapes(float, p1, p2) computes it: 0 is P1, 1 is P2, and negative values lie on the
    /// far side of P1.
    /// </summary>
    internal sealed class TrimOperation
    {
        /// <summary>
        /// delta of zero
        /// </summary>
        static float deltaTol = 0.000001f;

        /// <summary>
        /// Private, so the type is never instantiated; callers use the static TrimShapes.
        /// </summary>
        TrimOperation() { }

        /// <summary>
        /// Trim shape by extending both line untill intersect, all possible trimed shapes point are calculated.
        /// </summary>
        /// <param name="referLine"></param>
        /// <param name="line"></param>
        /// <param name="deltas"></param>
        static void LineTrim(IxtadorLine referLine, IxtadorLine line, List<float> deltas)
        {
            // Skips a cutter that is the reference line itself.
            if (referLine != line)
            {
                // Crossing of the two lines taken as unbounded. For parallel lines the float
                // division in IntersectShapes gives an infinite or NaN parameter instead of
                // throwing.
                IxtadorPoint intersectPoint = IntersectShapes(referLine, line);
                float referLineDelta = 0f;
                float lineDelta = 0f;
                if (intersectPoint != null)
                {
                    // referLineDelta is the crossing's position along the reference line and
                    // lineDelta its position along the cutter, as CoordType.Unit reports them.
                    referLineDelta = CoordType.Unit(intersectPoint, referLine.P1, referLine.P2);
                    lineDelta = CoordType.Unit(intersectPoint, line.P1, line.P2);
                    // Keeps the crossing only if it lies on the cutter segment (lineDelta from 0
                    // to 1) and at or before the reference line's P1. Example: reference
                    // (0,0)→(1,0) with cutter (−3,−1)→(−3,1) gives referLineDelta −3 and lineDelta
                    // 0.5, so −3 is kept.
                    if (lineDelta >= 0f && lineDelta <= 1f && referLineDelta <= 0)
                    {
                        AddDelta(referLineDelta, deltas);
                    }
                }
            }
        }

        /// <summary>
        /// Trim shape by extending both circle untill intersect, all possible trimed shapes point are calculated.
        /// </summary>
        /// <param name="referLine"></param>
        /// <param name="arc"></param>
        /// <param name="deltas"></param>
        static void LineTrim(IxtadorLine referLine, IxtadorEllipticalArc arc, List<float> deltas)
        {
            // Works in a frame turned by the arc's negative rotation so the ellipse is
            // axis-aligned; the rotations are applied to the Clone() results rather than to the
            // arguments.
            IxtadorLine line = (IxtadorLine)referLine.Clone();
            line.Rotate(-arc.Rotation);
            IxtadorEllipticalArc a = (IxtadorEllipticalArc)arc.Clone();
            a.Rotate(-arc.Rotation);
            // Thickness scales Radius to give the ellipse's second half-axis.
            float halfYRadius = a.Thickness * a.Radius;
            IxtadorPoint center = new IxtadorPoint(a.Centre);
            center.Rotate(-a.Rotation);
            double R1 = 0.0d;
            double R2 = 0.0d;
            double R3 = 0.0d;
            double RP1 = 0.0d;
            double RP2 = 0.0d;
            double RP3 = 0.0d;
            double A = 0.0d;
            double B = 0.0d;
            double C = 0.0d;
            // Putting x = P1.X + t·dx, y = P1.Y + t·dy into R²(x−cx)² + h²(y−cy)² = h²R² (h =
            // halfYRadius, R = Radius) gives A·t² + B·t + C = 0; R1 to RP3 are partial terms of A,
            // B and C. Example: R = h = 1, centre at the origin, line (−2,0)→(−1,0): A = 1, B =
            // −4, C = 3, so the roots are t = 1 and t = 3.
            R1 = Math.Pow(a.Radius * (line.P2.X - line.P1.X), 2);
            R2 = Math.Pow(halfYRadius * (line.P2.Y - line.P1.Y), 2);
            R3 = 2 * Math.Pow(a.Radius, 2) * (line.P2.X - line.P1.X) * (line.P1.X - center.X);
            RP1 = 2 * Math.Pow(halfYRadius, 2) * (line.P2.Y - line.P1.Y) * (line.P1.Y - center.Y);
            RP2 = Math.Pow(halfYRadius, 2) * Math.Pow(a.Radius, 2);
            double yOffset = Math.Pow(halfYRadius * (line.P1.Y - center.Y), 2);
            RP3 = Math.Pow(a.Radius * (line.P1.X - center.X), 2);
            A = R1 + R2;
            B = R3 + RP1;
            C = yOffset + RP3 - RP2;
            // Coefficients are passed in A, B, C order and narrowed to float.
            float[] roots = new float[] { (float)A, (float)B, (float)C };
            ComplexNumber[] results = null;
            //roots  is in format AX^2 + BX + C
            //A nad B can not == to zero at the same time or will have division by zero
            if (A != 0d || B != 0d)
            {
                results = MathHelper.QuadraticSolve(roots);
                // Only roots with a zero imaginary part are real crossings with the full ellipse;
                // AddDelta then checks each one against the arc's angle span.
                for (int i = 0; i < results.Length; i++)
                {
                    if (results[i].Imaginary == 0d)
                    {
                        // A root is a position along the rotated copy of the reference line, on
                        // the same scale as the line-cutter deltas.
                        float delta = (float)results[i].Real;
                        AddDelta(deltas, line, a, delta);
                    }
                }
            }
        }

        /// <summary>
        /// Trim shape by extending both polyline untill intersect, all possible trimed shapes point are calculated.
        /// </summary>
        /// <param name="referLine"></param>
        /// <param name="polyline"></param>
        /// <param name="deltas"></param>
        static void LineTrim(IxtadorLine referLine, IxtadorPolyline polyline, List<float> deltas)
        {
            // Each segment of the cutter polyline is tested like a single line. When Closed is
            // set, this includes the closing segment from the last point back to the first.
            List<IxtadorPoint> polylinePoints = polyline.GetPoints();
            if (polylinePoints.Count > 1)
            {
                // Example: a closed polyline of 4 points loops over i = 1 to 4, and i = 4 wraps to
                // the segment points[3] → points[0].
                int pointCount = polyline.Closed ? polylinePoints.Count + 1 : polylinePoints.Count;
                for (int i = 1; i < pointCount; i++)
                {
                    // Zero-length segments are skipped because they have no direction to intersect
                    // with.
                    if (!polylinePoints[i % polylinePoints.Count].IsEqualTo(polylinePoints[(i - 1) % polylinePoints.Count]))
                    {
                        // Each segment is copied into a new line so the line-to-line intersection
                        // can be reused.
                        IxtadorLine line = (IxtadorLine)IxtadorShape.CreateInstance(IxtadorShapeType.Line);
                        line.P1.CopyFrom(polylinePoints[(i - 1) % polylinePoints.Count]);
                        line.P2.CopyFrom(polylinePoints[i % polylinePoints.Count]);
                        IxtadorPoint intersectPoint = IntersectShapes(referLine, line);
                        float referLineDelta = 0f;
                        float lineDelta = 0f;
                        if (intersectPoint != null)
                        {
                            referLineDelta = CoordType.Unit(intersectPoint, referLine.P1, referLine.P2);
                            lineDelta = CoordType.Unit(intersectPoint, line.P1, line.P2);
                            if (lineDelta >= 0f && lineDelta <= 1f && referLineDelta <= 0)
                            {
                                AddDelta(referLineDelta, deltas);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// delta is used to calculate the new points for trims. 
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="intervalIndexe"></param>
        /// <param name="deltas"></param>
        /// <returns>new polyline</returns>
        static IxtadorPolyline CalculateNewPolyline(IxtadorPolyline polyline, int intervalIndexe, List<float> deltas)
        {
            List<IxtadorPoint> polylinePoints = polyline.GetPoints();
            List<IxtadorPoint> newpolylinePoints = new List<IxtadorPoint>();
            IxtadorPolyline newpolyline = null;
            // deltas arrives sorted ascending and holds only values below zero, because AddDelta
            // rejects values near 0 and every caller checks for ≤ 0. So BinarySearch misses 0 and
            // its complement is deltas.Count, and stepping back one gives the largest delta, the
            // crossing nearest the endpoint. Example: {−5, −2, −0.5} gives ~3, then index 2, which
            // is −0.5.
            int deltaIndex = deltas.BinarySearch(0f);
            if (deltaIndex < 0)
            {
                deltaIndex = ~deltaIndex;
                deltaIndex--;
                if (deltaIndex >= 0 && deltaIndex < deltas.Count)
                {
                    // Interval 0 means the start is extended: the new first point is placed along
                    // points[0]→points[1], the same direction as the reference line TrimShapes
                    // built for that end.
                    if (intervalIndexe == 0)
                    {
                        IxtadorPoint intersectPoint = IntersectShapes(deltas[deltaIndex], polylinePoints[0], polylinePoints[1]);
                        if (intersectPoint != null)
                        {
                            // The clone keeps the polyline's other settings; only its point list
                            // is rebuilt from new IxtadorPoint instances plus the new endpoint.
                            newpolyline = (IxtadorPolyline)polyline.Clone();
                            newpolylinePoints.Add(intersectPoint);
                            for (int i = 1; i < polylinePoints.Count; i++)
                            {
                                newpolylinePoints.Add(new IxtadorPoint(polylinePoints[i]));
                            }
                            newpolyline.SetPoints(newpolylinePoints);
                        }
                    }
                    else if (intervalIndexe == polylinePoints.Count - 2)
                    {
                        // At the tail the reference line ran from the last point toward the one
                        // before it, so the same order is used here and the last point is
                        // replaced. For a two-point polyline Count − 2 is 0, so the first branch
                        // is always taken.
                        IxtadorPoint intersectPoint = IntersectShapes(deltas[deltaIndex], polylinePoints[polylinePoints.Count - 1], polylinePoints[polylinePoints.Count - 2]);
                        if (intersectPoint != null)
                        {
                            newpolyline = (IxtadorPolyline)polyline.Clone();
                            for (int i = 0; i < polylinePoints.Count - 1; i++)
                            {
                                newpolylinePoints.Add(new IxtadorPoint(polylinePoints[i]));
                            }
                            newpolylinePoints.Add(intersectPoint);
                            newpolyline.SetPoints(newpolylinePoints);
                        }
                    }
                }
            }
            // Stays null when no delta is found below zero or when the interval matches neither
            // end.
            return newpolyline;
        }

        /// <summary>
        /// get rid of duplicate points
        /// </summary>
        /// <param name="polyline"></param>
        /// <returns>polyline without overlapped points</returns>
        static IxtadorPolyline ValidatePolyline(IxtadorPolyline polyline)
        {
            // Works on a clone. Removes a point equal to the point just before it, and in a closed
            // polyline also a last point equal to the first, since the closing segment already
            // returns there. Equal points that are not neighbours elsewhere are kept. Example:
            // open [A, A, B, A] becomes [A, B, A].
            IxtadorPolyline validatedPolyline = (IxtadorPolyline)polyline.Clone();
            List<IxtadorPoint> points = validatedPolyline.GetPoints();
            for (int i = 0; i < validatedPolyline.GetPoints().Count; i++)
            {
                for (int j = i + 1; j < validatedPolyline.GetPoints().Count; j++)
                {
                    if (points[j].IsEqualTo(points[i]))
                    {
                        if (j == i + 1)
                        {
                            // For a two-point polyline with matching points, an open polyline is
                            // left intact and a closed one drops its last point.
                            if (i == 0)
                                if (j == validatedPolyline.GetPoints().Count - 1)
                                {
                                    if (!validatedPolyline.Closed)
                                        continue;
                                    else
                                    {
                                        validatedPolyline.GetPoints().RemoveAt(j);
                                        // j steps back after each removal so the point that moves
                                        // into slot j is compared as well.
                                        j--;
                                        continue;
                                    }
                                }
                            validatedPolyline.GetPoints().RemoveAt(j);
                            // j steps back after each removal so the point that moves into slot j
                            // is compared as well.
                            j--;
                        }
                        else if (i == 0)
                        {
                            if (j == validatedPolyline.GetPoints().Count - 1)
                                if (validatedPolyline.Closed)
                                {
                                    validatedPolyline.GetPoints().RemoveAt(j);
                                    j--;
                                }
                        }
                    }
                }
            }
            return validatedPolyline;
        }

        /// <summary>
        /// Calculate the selected point-near interval index
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="intervalPoint"></param>
        /// <returns>index of interval</returns>
        static int GetIntervalIndex(IxtadorPolyline polyline, IxtadorPoint intervalPoint)
        {
            // Returns the start index of the segment closest to intervalPoint, as measured by
            // DistanceTo. On a tie the earlier segment is kept because the comparison is strict.
            // The polyline needs at least two points, and in a closed polyline the closing segment
            // gets index Count − 1.
            float tempMinIntervaleDistance;
            int intervalIndexe;
            List<IxtadorPoint> polylinePoints = polyline.GetPoints();
            float minIntervaleDistance = intervalPoint.DistanceTo(polylinePoints[0], polylinePoints[1]);
            intervalIndexe = 0;
            for (int i = 2, n = polyline.Closed ? polylinePoints.Count + 1 : polylinePoints.Count; i < n; i++)
            {
                tempMinIntervaleDistance = intervalPoint.DistanceTo(polylinePoints[(i - 1) % polylinePoints.Count],
                    polylinePoints[i % polylinePoints.Count]);
                if (tempMinIntervaleDistance < minIntervaleDistance)
                {
                    minIntervaleDistance = tempMinIntervaleDistance;
                    intervalIndexe = i - 1;
                }
            }
            return intervalIndexe;
        }

        /// <summary>
        /// Intersect shape.
        /// </summary>
        /// <param name="referLine"></param>
        /// <param name="line"></param>
        /// <returns>intersect point</returns>
        static IxtadorPoint IntersectShapes(IxtadorLine referLine, IxtadorLine line)
        {
            // Solves the reference line P1 + t·(P2 − P1) against the other line using 2D cross
            // products, then returns the point at that t on the unbounded reference line. Example:
            // reference (0,0)→(1,0) and other (−3,−1)→(−3,1) give numerator 6 and denominator −2,
            // so t = −3 and the point is (−3,0).
            IxtadorPoint intersectPoint = IxtadorCad.CreatePoint();
            float offsetX = 0;
            float lineDeltaY = 0;
            float offsetY = 0;
            float lineDeltaX = 0;
            float referDeltaY = 0;
            float numerA = 0;
            float numerB = 0;
            float denomPositive = 0;
            float denomNegative = 0;

            offsetX = referLine.P1.X - line.P1.X;
            lineDeltaY = line.P2.Y - line.P1.Y;
            offsetY = referLine.P1.Y - line.P1.Y;
            lineDeltaX = line.P2.X - line.P1.X;
            referDeltaY = referLine.P2.Y - referLine.P1.Y;
            float referDeltaX = referLine.P2.X - referLine.P1.X;

            numerA = offsetX * lineDeltaY;
            numerB = offsetY * lineDeltaX;
            denomPositive = referDeltaY * lineDeltaX;
            denomNegative = referDeltaX * lineDeltaY;

            return IntersectShapes((numerA - numerB) / (denomPositive - denomNegative), referLine.P1, referLine.P2);
        }

        /// <summary>
        /// Adds the delta of a line point when that point lies within the angle range of the arc.
        /// </summary>
        /// <param name="deltas"></param>
        /// <param name="referLine"></param>
        /// <param name="arc"></param>
        /// <param name="delta"></param>
        static void AddDelta(List<float> deltas, IxtadorLine referLine, IxtadorEllipticalArc arc, float delta)
        {
            // The candidate point is rebuilt from delta on the rotated line and measured from the
            // centre. Its X offset is divided by halfYRadius and its Y offset by Radius, and the
            // angle CoordType.Angle returns for these ratios must fall within StartAngle to
            // EndAngle.
            float radius = arc.Radius;
            float halfYRadius = arc.Thickness * radius;
            IxtadorPoint center = arc.Centre;
            double yRatio = 0d;
            yRatio = (delta * (referLine.P2.Y - referLine.P1.Y) + (referLine.P1.Y - center.Y)) / radius;
            if (CoordType.IsAngleInRange((float)CoordType.Angle((delta * (referLine.P2.X - referLine.P1.X) +
                (referLine.P1.X - center.X)) / halfYRadius, yRatio), arc.StartAngle, arc.EndAngle, 0.000001f))
            {
                // As with line cutters, only crossings at or before the reference line's P1 are
                // kept.
                if (delta <= 0f)
                    AddDelta(delta, deltas);
            }
        }

        /// <summary>
        /// Only entry point into deltas: exact duplicates are dropped, and so are values within
        /// deltaTol of 0 or 1.
        /// </summary>
        static void AddDelta(float delta, List<float> deltas)
        {
            if (deltas.IndexOf(delta) < 0)
            {
                if (!CoordType.IsZero(delta, 0f, deltaTol))
                {
                    if (!CoordType.IsZero(delta, 1f, deltaTol))
                    {
                        deltas.Add(delta);
                    }
                }
            }
        }

        /// <summary>
        /// point calculated with the use of delta among two points
        /// </summary>
        /// <param name="delta"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        static IxtadorPoint IntersectShapes(float delta, IxtadorPoint p1, IxtadorPoint p2)
        {
            // Linear interpolation: delta 0 gives p1, 1 gives p2, and −0.5 lies half a segment
            // before p1.
            IxtadorPoint point = IxtadorCad.CreatePoint();
            point.Y = delta * (p2.Y - p1.Y) + p1.Y;
            point.X = delta * (p2.X - p1.X) + p1.X;
            return point;
        }

        /// <summary>
        /// trim polyline
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="lines"></param>
        /// <param name="point"></param>
        /// <returns>trimed polyline</returns>
        public static IxtadorShape TrimShapes(IxtadorPolyline polyline, IList<IxtadorShape> lines, IxtadorPoint point)
        {
            // A closed polyline has no end to extend and returns null, as does a polyline for
            // which no cutter yields a crossing beyond the chosen end.
            IxtadorShape returnShape = null;
            if (!polyline.Closed)
            {
                IxtadorPolyline validPolyline = ValidatePolyline(polyline);
                List<IxtadorPoint> validatePolylinePoints = validPolyline.GetPoints();
                int interval = 0;
                int intervalIndex = GetIntervalIndex(validPolyline, point);
                IxtadorLine referLine = (IxtadorLine)IxtadorShape.CreateInstance(IxtadorShapeType.Line);
                List<float> deltas = new List<float>();
                // The picked segment decides which end moves: segments in the first half select
                // the start, the rest select the end. Example: 5 points give segments 0 to 3 and
                // (5 − 2) / 2 = 1, so segments 0 and 1 extend the start and 2 and 3 extend the
                // end.
                if (intervalIndex <= (validatePolylinePoints.Count - 2) / 2)
                {
                    referLine.P1.CopyFrom(validatePolylinePoints[0]);
                    referLine.P2.CopyFrom(validatePolylinePoints[1]);
                    interval = 0;
                }
                else
                {
                    // The reference line points outward, with P1 at the endpoint and P2 at its
                    // neighbour, so negative deltas lie beyond the endpoint at either end.
                    referLine.P1.CopyFrom(validatePolylinePoints[validatePolylinePoints.Count - 1]);
                    referLine.P2.CopyFrom(validatePolylinePoints[validatePolylinePoints.Count - 2]);
                    interval = validatePolylinePoints.Count - 2;
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    switch (lines[i].ShapeType)
                    {
                        // Degenerate cutters are skipped: zero-length lines and arcs whose start
                        // and end angles are exactly equal. Shape types other than line,
                        // elliptical arc and polyline are ignored.
                        case IxtadorShapeType.Line:
                            IxtadorLine line = (IxtadorLine)lines[i];
                            if (line.P1.IsEqualTo(line.P2))
                                continue;
                            LineTrim(referLine, line, deltas);
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)lines[i];
                            float startAngle = arc.StartAngle;
                            if (startAngle.Equals(arc.EndAngle))
                                continue;
                            LineTrim(referLine, arc, deltas);
                            break;
                        case IxtadorShapeType.Polyline:
                            IxtadorPolyline lwpline = (IxtadorPolyline)lines[i];
                            LineTrim(referLine, lwpline, deltas);
                            break;
                        default:
                            continue;
                    }
                }
                if (deltas.Count > 0)
                {
                    // Sorting is required by the BinarySearch in CalculateNewPolyline.
                    deltas.Sort();
                    returnShape = CalculateNewPolyline(validPolyline, interval, deltas);
                }
            }
            return returnShape;
        }
    }
    #endregion

    #region -  TrimShapesAction -

    /// <summary>
    /// A canvas action with two states. Done has the value 0, the field default, so a new instance
    /// is Done until Initialize sets Selecting.
    /// </summary>
    internal class TrimShapesAction : IAction
    {
        enum InternalState
        {
            Selecting = 1,
            Done = 0
        }

        IActionReceiver actionReceiver;
        ShapeGettingAction shapeGettingAction;
        InternalState internalState;

        /// <summary>
        /// Used by Initialize to choose between finishing at once on the current selection and
        /// asking the user to pick more shapes.
        /// </summary>
        ClipOperation clipOperation;

        /// <summary>
        /// Polylines taken from the selection in Initialize, stored in a new list, so
        /// ClearSelection does not empty it.
        /// </summary>
        IList<IxtadorShape> intersectorShapes;

        /// <summary>
        /// Backing delegate for ActionCompleted. Each finishing path invokes it after a null check,
        /// always with a success result.
        /// </summary>
        EventHandler<ActionResultEventArgs> actionCompleted;

        public TrimShapesAction(ClipOperation operation)
        {
            clipOperation = operation;
        }

        #region - User Event Handling Methods-

        private void ItemSelected_Event(object sender, ActionResultEventArgs e)
        {
            // The picking action is removed from the receiver first, whatever its outcome.
            actionReceiver.DeleteAction(shapeGettingAction);
            // When picking did not succeed nothing happens here, so the state stays Selecting and
            // a later Escape or Terminate still cancels the picking action.
            if (e.ActionSucceeded)
            {
                //get shape to be trimed
                IList<IxtadorShape> polylines = GetPolylineShapes(shapeGettingAction.Result);
                // Shapes are added only when both the earlier polylines and newly picked polylines
                // are present; otherwise the action just completes.
                if (intersectorShapes.Count > 0)
                {
                    if (polylines.Count > 0)
                    {
                        //generate undo task
                        ActionToken token = UndoRedoManager.CreateTransactionToken(actionReceiver.CurrentDocument, actionReceiver.ActionStateStack,
                            "Trim");
                        //add trim shapes to the shape's list
                        actionReceiver.AddShapes(intersectorShapes);
                        // The token is created before the AddShapes calls and added to the undo
                        // manager after them, bracketing both additions as one "Trim" step.
                        actionReceiver.AddShapes(polylines);
                        //add token (undo task) to the undo stack
                        actionReceiver.CurrentDocument.UndoRedoManager.AddToken(token);
                        if (actionCompleted != null)
                            actionCompleted(this, new ActionResultEventArgs(true));
                        actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                        internalState = InternalState.Done;
                        return;
                    }
                }
                if (actionCompleted != null)
                    actionCompleted(this, new ActionResultEventArgs(true));
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                internalState = InternalState.Done;
            }
        }


        /// <summary>
        /// Keeps only polylines, in a new PagedList. A null input gives an empty list, so callers
        /// can check Count directly.
        /// </summary>
        private static IList<IxtadorShape> GetPolylineShapes(IList<IxtadorShape> shapes)
        {
            PagedList<IxtadorShape> polylines = new PagedList<IxtadorShape>();
            if (shapes != null)
            {
                foreach (IxtadorShape shape in shapes)
                {
                    if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        polylines.Add(shape);
                    }
                }
            }

            return polylines;
        }
        #endregion

        #region - IAction Members -
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add { actionCompleted += value; }
            remove { actionCompleted -= value; }
        }

        /// <summary>
        /// draws the intersector shapes while the user is selecting
        /// </summary>
        /// <param name="graphics"></param>
        public void Draw(IShapeDraw graphics)
        {
            // Draws only while the user is picking, using the Negative of the receiver's stroking
            // colour.
            if (internalState == InternalState.Selecting)
            {
                graphics.TrackingStrokeColor = actionReceiver.StrokingColor.Negative;
                graphics.DrawShapes(intersectorShapes);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        { }

        /// <summary>
        /// KeyDown and Terminate use actionReceiver without a check, so Initialize has to run
        /// first.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
                throw new ArgumentNullException("actionReceiver");

            actionReceiver = actReceiver;

            bool needsSelection = false;

            //get all the interceptor shapes
            intersectorShapes = GetPolylineShapes(actionReceiver.SelectedShape);

            //classify the operation
            if (clipOperation == ClipOperation.SelectedShapes ||
                clipOperation == ClipOperation.Shape)
            {
                // For SelectedShapes or Shape, two or more selected polylines are added at once
                // under a "Trim" undo token; with one or none the action just completes.
                if (intersectorShapes.Count > 1)
                {
                    // needsSelection is set here although nothing is picked, so the block at the
                    // end does not raise ActionCompleted a second time.
                    needsSelection = true;

                    //now no need for shape getting action, action continue automatically
                    ActionToken token = UndoRedoManager.CreateTransactionToken(actionReceiver.CurrentDocument, actionReceiver.ActionStateStack,
                        "Trim");
                    actionReceiver.AddShapes(intersectorShapes);
                    actionReceiver.CurrentDocument.UndoRedoManager.AddToken(token);
                    if (actionCompleted != null)
                        actionCompleted(this, new ActionResultEventArgs(true));
                    actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                    internalState = InternalState.Done;
                }

            }
            else //All shapes selection
            {
                // For other operations, at least one selected polyline starts a
                // ShapeGettingAction. The selection is cleared so the user picks afresh, and
                // ItemSelected_Event continues when picking ends.
                if (intersectorShapes.Count > 0)
                {
                    needsSelection = true;

                    shapeGettingAction = new ShapeGettingAction(actionReceiver);
                    shapeGettingAction.ActionCompleted += ItemSelected_Event;
                    actionReceiver.ClearSelection();
                    shapeGettingAction.DisplayMessage = "Select linear shapes to be trimmed-extended|";
                    actionReceiver.AddAction(shapeGettingAction);
                    shapeGettingAction.StartGetting(actionReceiver, SelectionMethods.ClickOnTheShape | SelectionMethods.CrossingWindow);
                    internalState = InternalState.Selecting;
                }
            }

            //if no interceptor no needs for too
            if (!needsSelection)
            {
                // Reached when there is nothing to act on; the action ends at once with a success
                // result.
                if (actionCompleted != null)
                    actionCompleted(this, new ActionResultEventArgs(true));
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                internalState = InternalState.Done;
            }
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new ArgumentNullException("keyEventArgs");

            // Escape cancels a pick in progress and ends the action. internalState is not changed
            // here, and the key event is marked as suppressed.
            if (keyEventArgs.KeyData == Keys.Escape)
            {
                if (internalState == InternalState.Selecting)
                {
                    shapeGettingAction.Cancel();
                }

                if (actionCompleted != null)
                    actionCompleted(this, new ActionResultEventArgs(true));

                actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                keyEventArgs.Suppress = true;
            }
        }
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        { }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException("mouseEventArgs");

            // Left clicks are suppressed while this action is active; other buttons are left as
            // they are.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Suppress = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        { }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        { }
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        { }

        /// <summary>
        /// Works like Escape: it cancels a pick still in progress and raises ActionCompleted, but
        /// it invalidates only the action layers.
        /// </summary>
        public void Terminate()
        {
            if (internalState == InternalState.Selecting)
            {
                shapeGettingAction.Cancel();
            }

            if (actionCompleted != null)
                actionCompleted(this, new ActionResultEventArgs(true));

            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        #endregion
    }
    #endregion
}
