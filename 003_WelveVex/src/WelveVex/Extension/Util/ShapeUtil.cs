/*
 * Turns integer command streams (move, line, dot and arc opcodes, each followed by relative
 * offsets) into transformed line-segment and dot point arrays or into X/Y bounds, flattens arcs
 * and circles into Polylines, and offers bulk clone, transform and bounding-box helpers over
 * ShapeBase collections plus length-prefixed UTF-8 string IO. Command streams are walked with a
 * running pen position that starts at the origin and only ever accumulates offsets. Arc opcodes
 * pass through CreateArc, which asks GetArcDirection for a sweep sign, and then through
 * ConvertToPolyline and AddArcPolyline to become vertices. The bounds helpers start from sentinel
 * extremes and write their outputs only when at least one element contributed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Util;

public static class ShapeUtil
{
    /// <summary>
    /// Opcode values recognised in command streams. Move, Line and Dot are each followed by two
    /// relative offsets; Arc is followed by six ints.
    /// </summary>
    internal const int MoveCommand = 40;

    internal const int LineCommand = 41;

    internal const int DotCommand = 466;

    internal const int ArcCommand = 42;

    /// <summary>
    /// Stored as a float so AddArcPolyline's exact == test matches sweeps that were set from this
    /// same constant, as the Circle overload does.
    /// </summary>
    private const float FullCircle = (float)(Math.PI * 2.0);

    /// <summary>
    /// Classifies travel from a start vector to an end vector, both relative to the arc centre. The
    /// first matching half-plane decides, in this order: left (x ≤ 0), right (x ≥ 0), upper (y ≥
    /// 0), lower (y ≤ 0). Each needs at least one of the two coordinates strictly inside it.
    /// Example: start (-1, 1) and end (-1, -1) lie in the left half with startY &gt; endY, giving
    /// CounterClockwise.
    /// </summary>
    private static ArcDirection GetArcDirection(double startX, double startY, double endX, double endY)
    {
        ArcDirection result = ArcDirection.None;
        // Left half-plane. Ordering by Y decides the result; equal Y falls back to comparing X,
        // with the side of startY picking the sign.
        if (startX <= 0.0 && endX < 0.0 || startX < 0.0 && endX <= 0.0)
        {
            if (startY > endY)
            {
                result = ArcDirection.CounterClockwise;
            }
            else if (startY < endY)
            {
                result = ArcDirection.Clockwise;
            }
            else if (startX < endX)
            {
                if (startY > 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else if (startY < 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startX > endX)
            {
                if (startY > 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else if (startY < 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startX == endX)
            {
                result = ArcDirection.Indeterminate;
            }
            else
            {
                result = ArcDirection.None;
            }
            return result;
        }
        // Right half-plane: the Y ordering gives the opposite answer to the left half.
        if (startX > 0.0 && endX >= 0.0 || startX >= 0.0 && endX > 0.0)
        {
            if (startY > endY)
            {
                result = ArcDirection.Clockwise;
            }
            else if (startY < endY)
            {
                result = ArcDirection.CounterClockwise;
            }
            else if (startX < endX)
            {
                if (startY > 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else if (startY < 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startX > endX)
            {
                if (startY > 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else if (startY < 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startX == endX)
            {
                result = ArcDirection.Indeterminate;
            }
            else
            {
                result = ArcDirection.None;
            }
            return result;
        }
        // Upper half-plane: ordering by X decides the result; equal X falls back to comparing Y,
        // using the side of startX.
        if (startY > 0.0 && endY >= 0.0 || startY >= 0.0 && endY > 0.0)
        {
            if (startX > endX)
            {
                result = ArcDirection.CounterClockwise;
            }
            else if (startX < endX)
            {
                result = ArcDirection.Clockwise;
            }
            else if (startY < endY)
            {
                if (startX > 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else if (startX < 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startY > endY)
            {
                if (startX > 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else if (startX < 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startY == endY)
            {
                result = ArcDirection.Indeterminate;
            }
            else
            {
                result = ArcDirection.None;
            }
            return result;
        }
        // Lower half-plane: the X ordering gives the opposite answer to the upper half.
        if (startY <= 0.0 && endY < 0.0 || startY < 0.0 && endY <= 0.0)
        {
            if (startX > endX)
            {
                result = ArcDirection.Clockwise;
            }
            else if (startX < endX)
            {
                result = ArcDirection.CounterClockwise;
            }
            else if (startY < endY)
            {
                if (startX > 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else if (startX < 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startY > endY)
            {
                if (startX > 0.0)
                {
                    result = ArcDirection.Clockwise;
                }
                else if (startX < 0.0)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
            }
            else if (startY == endY)
            {
                result = ArcDirection.Indeterminate;
            }
            else
            {
                result = ArcDirection.None;
            }
            return result;
        }
        // Reached only when no half-plane holds both points, such as opposite diagonal quadrants.
        // The signs are taken so the check below can require the points to differ in both axes.
        int startXSign;
        int endXSign;
        int startYSign;
        int endYSign;
        if (startX < 0.0)
        {
            startXSign = -1;
        }
        else if (startX > 0.0)
        {
            startXSign = 1;
        }
        else
        {
            startXSign = 0;
        }
        if (endX < 0.0)
        {
            endXSign = -1;
        }
        else if (endX > 0.0)
        {
            endXSign = 1;
        }
        else
        {
            endXSign = 0;
        }
        if (startY < 0.0)
        {
            startYSign = -1;
        }
        else if (startY > 0.0)
        {
            startYSign = 1;
        }
        else
        {
            startYSign = 0;
        }
        if (endY < 0.0)
        {
            endYSign = -1;
        }
        else if (endY > 0.0)
        {
            endYSign = 1;
        }
        else
        {
            endYSign = 0;
        }
        // The side is chosen by the sign of the coordinate sums. Example: start (2, 1) and end
        // (-1, -2) sum to x = 1 > 0, and startY > endY gives Clockwise. Exactly opposite points
        // such as (1, 1) and (-1, -1) sum to zero on both axes, so the result stays None.
        if (startXSign != endXSign && startYSign != endYSign)
        {
            if (startX + endX > 0.0)
            {
                if (startY < endY)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else if (startY > endY)
                {
                    result = ArcDirection.Clockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
                return result;
            }
            if (startX + endX < 0.0)
            {
                if (startY < endY)
                {
                    result = ArcDirection.Clockwise;
                }
                else if (startY > endY)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
                return result;
            }
            if (startY + endY > 0.0)
            {
                if (startX < endX)
                {
                    result = ArcDirection.Clockwise;
                }
                else if (startX > endX)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
                return result;
            }
            if (startY + endY < 0.0)
            {
                if (startX < endX)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else if (startX > endX)
                {
                    result = ArcDirection.Clockwise;
                }
                else
                {
                    result = ArcDirection.Indeterminate;
                }
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Widens min and max in place so they include (x, y). Z is never read or changed.
    /// </summary>
    private static void ExtendBounds(float x, float y, Point3D min, Point3D max)
    {
        if (x > max.X)
        {
            max.X = x;
        }
        if (x < min.X)
        {
            min.X = x;
        }
        if (y > max.Y)
        {
            max.Y = y;
        }
        if (y < min.Y)
        {
            min.Y = y;
        }
    }

    /// <summary>
    /// Flattens an elliptical arc into one Polyline appended to shapes. Each vertex is sampled in
    /// local ellipse coordinates, then rotated and moved to the centre, and it takes the centre's
    /// Z. Always returns true, even when too few points leave no polyline added.
    /// </summary>
    private static bool AddArcPolyline(Point3D center, float radiusX, float radiusY, float rotation, float startAngle, float sweepAngle, IList<ShapeBase> shapes, float tolerance)
    {
        float maxRadius = Math.Max(radiusX, radiusY);
        float minRadius = Math.Min(radiusX, radiusY);
        float step;
        // Sagitta rule: 2·acos(1 − tol/r) is the angular step at which a chord strays at most tol
        // from a circle of radius r, and the larger radius is used. Example: r = 10 and tol = 0.1
        // give acos(0.99) ≈ 0.1415, so step ≈ 0.283 rad, about 22 segments per full turn. When the
        // tolerance is not below the smaller radius, the sweep is split into roughly four steps.
        if (tolerance < minRadius)
        {
            step = 2f * (float)Math.Acos(1f - tolerance / maxRadius);
        }
        else
        {
            step = Math.Abs(sweepAngle) / 4f;
        }
        // A zero step, as from a zero sweep on the fallback path, would keep the loops below from
        // advancing.
        if (step == 0f)
        {
            step = 0.01f;
        }
        float angle = startAngle;
        List<Point3D> points = new List<Point3D>();
        // Positive sweeps step the angle up and negative sweeps step it down. A zero sweep takes
        // the else branch, where the loop does not run and only the end point is added, so no
        // polyline results.
        if (sweepAngle > 0f)
        {
            float endAngle = startAngle + sweepAngle;
            while (angle < endAngle)
            {
                Point3D point = new Point3D(radiusX * (float)Math.Cos(angle), radiusY * (float)Math.Sin(angle), center.Z);
                point.Rotate(rotation, 0f, 0f);
                point.Translate(center.X, center.Y, center.Z);
                points.Add(point);
                angle += step;
            }
            // The end point is always appended at exactly endAngle, so the polyline ends on the
            // arc end even when step does not divide the sweep evenly.
            Point3D lastPoint = new Point3D(radiusX * (float)Math.Cos(endAngle), radiusY * (float)Math.Sin(endAngle), center.Z);
            lastPoint.Rotate(rotation, 0f, 0f);
            lastPoint.Translate(center.X, center.Y, center.Z);
            points.Add(lastPoint);
        }
        else
        {
            float endAngle = startAngle + sweepAngle;
            while (angle > endAngle)
            {
                Point3D point = new Point3D(radiusX * (float)Math.Cos(angle), radiusY * (float)Math.Sin(angle), center.Z);
                point.Rotate(rotation, 0f, 0f);
                point.Translate(center.X, center.Y, center.Z);
                points.Add(point);
                angle -= step;
            }
            Point3D lastPoint = new Point3D(radiusX * (float)Math.Cos(endAngle), radiusY * (float)Math.Sin(endAngle), center.Z);
            lastPoint.Rotate(rotation, 0f, 0f);
            lastPoint.Translate(center.X, center.Y, center.Z);
            points.Add(lastPoint);
        }
        bool closed = false;
        // Trailing points that equal the first point under Point3D.Equals are dropped and the
        // polyline is marked closed, so a closed loop keeps no duplicate vertex.
        while (points.Count > 1 && points[0].Equals(points[points.Count - 1]))
        {
            points.RemoveAt(points.Count - 1);
            closed = true;
        }
        // Float rounding can stop the last sampled point from matching the first. An exact
        // full-turn sweep is therefore marked closed anyway.
        if (sweepAngle == FullCircle || sweepAngle == -FullCircle)
        {
            closed = true;
        }
        if (points.Count >= 2)
        {
            Polyline polyline = new Polyline();
            polyline.Points = points;
            shapes.Add(polyline);
            polyline.IsClosed = closed;
        }
        return true;
    }

    /// <summary>
    /// Returns a new list holding each shape's Clone(), in source order. The source enumerable is
    /// left as it is.
    /// </summary>
    public static IList<ShapeBase> CreateDeepClone(IEnumerable<ShapeBase> shapeList)
    {
        List<ShapeBase> list = new List<ShapeBase>();
        foreach (ShapeBase shapeBase in shapeList)
        {
            list.Add(shapeBase.Clone());
        }
        return list;
    }

    /// <summary>
    /// Flattens a circular arc by treating it as an ellipse with equal radii and no rotation,
    /// keeping the arc's own start and sweep.
    /// </summary>
    internal static bool ConvertToPolyline(Arc arc, IList<ShapeBase> shapes, float tolerance)
    {
        float radiusX = arc.Radius;
        float radiusY = arc.Radius;
        float rotation = 0f;
        float startAngle = arc.StartAngle;
        float sweepAngle = arc.SweepAngle;
        return AddArcPolyline(arc.Center, radiusX, radiusY, rotation, startAngle, sweepAngle, shapes, tolerance);
    }

    /// <summary>
    /// Flattens a whole circle as a full counter-rotating turn from angle 0. Passing exactly
    /// FullCircle makes AddArcPolyline mark the result closed.
    /// </summary>
    internal static bool ConvertToPolyline(Circle circle, IList<ShapeBase> shapes, float tolerance)
    {
        float radiusX = circle.Radius;
        float radiusY = circle.Radius;
        float rotation = 0f;
        float startAngle = 0f;
        float sweepAngle = FullCircle;
        return AddArcPolyline(circle.Center, radiusX, radiusY, rotation, startAngle, sweepAngle, shapes, tolerance);
    }

    /// <summary>
    /// Interprets commands into disjoint segments, returned as a flat array where each pair (start,
    /// end) is one segment, and writes dots to a separate array. Offsets move an untransformed pen
    /// that starts at (0,0). Each emitted point is mapped through the affine matrix as x' = x·m11 +
    /// y·m21 + dx and y' = x·m12 + y·m22 + dy. Operands are read without bounds checks, so a
    /// truncated command throws IndexOutOfRangeException. Unknown values advance the index by one
    /// only.
    /// </summary>
    internal static PointF[] GetPathPoints(int[] commands, Matrix matrix, out PointF[] dots)
    {
        float x = 0f;
        float y = 0f;
        // Matrix.Elements returns the six affine values in the order m11, m12, m21, m22, dx, dy.
        // They are copied into locals once, before the loop.
        float m11 = matrix.Elements[0];
        float m12 = matrix.Elements[1];
        float m21 = matrix.Elements[2];
        float m22 = matrix.Elements[3];
        float dx = matrix.Elements[4];
        float dy = matrix.Elements[5];
        List<PointF> linePoints = new List<PointF>();
        List<PointF> dotPoints = new List<PointF>();
        for (int i = 0; i < commands.Length; i++)
        {
            // A line adds its transformed start and end points, then skips its two operands.
            if (commands[i] == LineCommand)
            {
                float startX = x * m11 + y * m21 + dx;
                float startY = x * m12 + y * m22 + dy;
                linePoints.Add(new PointF(startX, startY));
                x += commands[i + 1];
                y += commands[i + 2];
                float endX = x * m11 + y * m21 + dx;
                float endY = x * m12 + y * m22 + dy;
                linePoints.Add(new PointF(endX, endY));
                i += 2;
            }
            else if (commands[i] == MoveCommand)
            {
                x += commands[i + 1];
                y += commands[i + 2];
                i += 2;
            }
            else if (commands[i] == DotCommand)
            {
                x += commands[i + 1];
                y += commands[i + 2];
                float dotX = x * m11 + y * m21 + dx;
                float dotY = x * m12 + y * m22 + dy;
                dotPoints.Add(new PointF(dotX, dotY));
                i += 2;
            }
            else if (commands[i] == ArcCommand)
            {
                Arc arc = CreateArc(x, y, commands[i + 1], commands[i + 2], commands[i + 3], commands[i + 4]);
                x += commands[i + 5];
                y += commands[i + 6];
                if (arc != null)
                {
                    // The flattening tolerance is 1% of the radius, falling back to 0.1 for a zero
                    // radius. Example: radius 200 gives tolerance 2, which yields a step of about
                    // 0.283 rad.
                    float tolerance = arc.Radius * 0.01f;
                    tolerance = tolerance == 0f ? 0.1f : tolerance;
                    IList<ShapeBase> arcShapes = new List<ShapeBase>();
                    if (ConvertToPolyline(arc, arcShapes, tolerance))
                    {
                        List<Point3D> arcPoints = new List<Point3D>();
                        for (int j = 0; j < arcShapes.Count; j++)
                        {
                            if (arcShapes[j].ShapeType == ShapeType.Polyline)
                            {
                                Polyline polyline = (Polyline)arcShapes[j];
                                arcPoints.AddRange(polyline.Points);
                            }
                        }
                        // Consecutive flattened vertices become segments that share endpoints. The
                        // closing segment of a closed polyline is not emitted here.
                        for (int k = 1; k < arcPoints.Count; k++)
                        {
                            float pointX = arcPoints[k - 1].X * m11 + arcPoints[k - 1].Y * m21 + dx;
                            float pointY = arcPoints[k - 1].X * m12 + arcPoints[k - 1].Y * m22 + dy;
                            linePoints.Add(new PointF(pointX, pointY));
                            pointX = arcPoints[k].X * m11 + arcPoints[k].Y * m21 + dx;
                            pointY = arcPoints[k].X * m12 + arcPoints[k].Y * m22 + dy;
                            linePoints.Add(new PointF(pointX, pointY));
                        }
                    }
                }
                i += 6;
            }
        }
        PointF[] result = linePoints.ToArray();
        dots = dotPoints.ToArray();
        return result;
    }

    /// <summary>
    /// Builds an arc that starts at (startX, startY). The centre is at start + (centerX, centerY)
    /// and the end at start + (endX, endY), and the radius is the start-to-centre distance. Returns
    /// null unless GetArcDirection reports Clockwise or CounterClockwise.
    /// </summary>
    internal static Arc CreateArc(float startX, float startY, float endX, float endY, float centerX, float centerY)
    {
        Arc arc = null;
        ArcDirection direction = GetArcDirection(-centerX, -centerY, endX - centerX, endY - centerY);
        if (direction == ArcDirection.Clockwise || direction == ArcDirection.CounterClockwise)
        {
            arc = new Arc();
            arc.Center.Set(startX + centerX, startY + centerY, 0f);
            arc.Radius = (float)Math.Sqrt(centerX * centerX + centerY * centerY);
            // Clockwise moves endAngle into (start − 2π, start], giving a sweep in (−2π, 0].
            // Example: a centre offset (10, 0) and end offset (10, 10) put the start at angle π
            // and the end at π/2. The loops leave the end at π/2, so the sweep is −π/2.
            if (direction == ArcDirection.Clockwise)
            {
                arc.StartAngle = (float)Math.Atan2(-centerY, -centerX);
                float endAngle = (float)Math.Atan2(endY - centerY, endX - centerX);
                while (endAngle < arc.StartAngle)
                {
                    endAngle += FullCircle;
                }
                while (endAngle > arc.StartAngle)
                {
                    endAngle -= FullCircle;
                }
                arc.SweepAngle = endAngle - arc.StartAngle;
            }
            else if (direction == ArcDirection.CounterClockwise)
            {
                arc.StartAngle = (float)Math.Atan2(-centerY, -centerX);
                float endAngle = (float)Math.Atan2(endY - centerY, endX - centerX);
                while (endAngle > arc.StartAngle)
                {
                    endAngle -= FullCircle;
                }
                while (endAngle < arc.StartAngle)
                {
                    endAngle += FullCircle;
                }
                arc.SweepAngle = endAngle - arc.StartAngle;
            }
        }
        return arc;
    }

    /// <summary>
    /// Computes X/Y bounds of the untransformed command stream, using the same opcodes and pen
    /// rules as GetPathPoints. Moves never count towards the bounds. min and max are written only
    /// when a line, dot or valid arc contributed, and the method returns whether that happened.
    /// </summary>
    internal static bool GetPathBounds(int[] commands, Point3D min, Point3D max)
    {
        Point3D minPoint = new Point3D();
        Point3D maxPoint = new Point3D();
        // float.MaxValue sentinels, so the first contributing point replaces them.
        minPoint.X = 3.40282347E+38f;
        minPoint.Y = 3.40282347E+38f;
        maxPoint.X = -3.40282347E+38f;
        maxPoint.Y = -3.40282347E+38f;
        float x = 0f;
        float y = 0f;
        bool result = false;
        // Reused for every arc, since Arc.GetBoundingBox fills it anew on each call.
        BoundingBox boundingBox = new BoundingBox();
        for (int i = 0; i < commands.Length; i++)
        {
            switch (commands[i])
            {
                case MoveCommand:
                    x += commands[i + 1];
                    y += commands[i + 2];
                    i += 2;
                    break;
                case LineCommand:
                    ExtendBounds(x, y, minPoint, maxPoint);
                    x += commands[i + 1];
                    y += commands[i + 2];
                    ExtendBounds(x, y, minPoint, maxPoint);
                    result = true;
                    i += 2;
                    break;
                // The arc's own bounding box corners are folded in. The pen then advances by the
                // separate offset operands, whether or not an arc was built.
                case ArcCommand:
                {
                    Arc arc = CreateArc(x, y, commands[i + 1], commands[i + 2], commands[i + 3], commands[i + 4]);
                    if (arc != null)
                    {
                        arc.GetBoundingBox(boundingBox);
                        ExtendBounds(boundingBox.Min.X, boundingBox.Min.Y, minPoint, maxPoint);
                        ExtendBounds(boundingBox.Max.X, boundingBox.Max.Y, minPoint, maxPoint);
                        result = true;
                    }
                    x += commands[i + 5];
                    y += commands[i + 6];
                    i += 6;
                    break;
                }
                case DotCommand:
                    x += commands[i + 1];
                    y += commands[i + 2];
                    ExtendBounds(x, y, minPoint, maxPoint);
                    result = true;
                    i += 2;
                    break;
            }
        }
        if (result)
        {
            min.Set(minPoint);
            max.Set(maxPoint);
        }
        return result;
    }

    /// <summary>
    /// Unions the X/Y bounds of the shapes. Shapes whose GetBoundingBox returns false are skipped.
    /// box is written and true is returned only if at least one shape contributed; otherwise box is
    /// left as it was and false is returned.
    /// </summary>
    internal static bool GetBoundingBox(IEnumerable<ShapeBase> shapes, BoundingBox box)
    {
        float minX = 1E+27f;
        float minY = 1E+27f;
        float maxX = -1E+27f;
        float maxY = -1E+27f;
        foreach (ShapeBase shapeBase in shapes)
        {
            BoundingBox boundingBox = new BoundingBox();
            if (shapeBase.GetBoundingBox(boundingBox))
            {
                if (boundingBox.Min.X < minX)
                {
                    minX = boundingBox.Min.X;
                }
                if (boundingBox.Min.Y < minY)
                {
                    minY = boundingBox.Min.Y;
                }
                if (boundingBox.Max.X > maxX)
                {
                    maxX = boundingBox.Max.X;
                }
                if (boundingBox.Max.Y > maxY)
                {
                    maxY = boundingBox.Max.Y;
                }
            }
        }
        // Any side still at its sentinel means no shape reported bounds.
        if (minX != 1E+27f && minY != 1E+27f)
        {
            if (maxX != -1E+27f)
            {
                if (maxY != -1E+27f)
                {
                    box.Min.X = minX;
                    box.Min.Y = minY;
                    box.Max.X = maxX;
                    box.Max.Y = maxY;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The transform helpers below mutate each shape in place, in enumeration order, and return
    /// nothing.
    /// </summary>
    internal static void RotateShapes(IEnumerable<ShapeBase> shapes, float angle)
    {
        foreach (ShapeBase shapeBase in shapes)
        {
            shapeBase.Rotate(angle);
        }
    }

    internal static void TranslateShapes(IEnumerable<ShapeBase> shapes, float x, float y, float z)
    {
        foreach (ShapeBase shapeBase in shapes)
        {
            shapeBase.Translate(x, y, z);
        }
    }

    internal static void ScaleShapes(IEnumerable<ShapeBase> shapes, float x, float y, float z)
    {
        foreach (ShapeBase shapeBase in shapes)
        {
            shapeBase.Scale(x, y, z);
        }
    }

    internal static void ScaleShapes(IEnumerable<ShapeBase> shapes, float factor)
    {
        foreach (ShapeBase shapeBase in shapes)
        {
            shapeBase.Scale(factor);
        }
    }

    /// <summary>
    /// Writes an Int32 UTF-8 byte count followed by the bytes. This is not the 7-bit encoded prefix
    /// used by BinaryWriter.Write(string), so the two formats do not mix. Null and empty are both
    /// written as 0, so ReadString returns an empty string for either.
    /// </summary>
    internal static void WriteString(BinaryWriter writer, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            writer.Write(0);
        }
        else
        {
            byte[] array = Encoding.UTF8.GetBytes(value);
            writer.Write(array.Length);
            writer.Write(array);
        }
    }

    /// <summary>
    /// Counterpart of WriteString. A negative length makes ReadBytes throw
    /// ArgumentOutOfRangeException. Near the end of the stream ReadBytes can return fewer bytes,
    /// and whatever it returns is decoded.
    /// </summary>
    internal static string ReadString(BinaryReader reader)
    {
        int length = reader.ReadInt32();
        if (length == 0)
        {
            return string.Empty;
        }
        byte[] bytes = reader.ReadBytes(length);
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Only Clockwise and CounterClockwise let CreateArc build an arc. Indeterminate marks ties
    /// such as equal coordinates on the deciding axis, and None means no rule applied; CreateArc
    /// treats both as no arc.
    /// </summary>
    private enum ArcDirection
    {
        Clockwise,
        CounterClockwise,
        Indeterminate,
        None
    }
}
