/*
 * Static geometry helpers and extension methods for scan shapes. They measure how far a shape is
 * from a point, test whether a shape lies inside or crosses a selection box, flatten arcs,
 * ellipses and spirals into point lists, and build the matrices and barcode data that place text
 * and barcodes. DistanceTo, IsInBoundingBox, IsSelected and Draw first let a shape that implements
 * IScanShapeManipulator handle itself; otherwise they switch on ShapeType to a per-type overload.
 * Text-like shapes pass through GetMatrix and GetTextData into flat stroke segments and dots, and
 * barcodes are rebuilt through GetBarcodeObject, GetBarcodeSize and the barcode generator on every
 * query. Distances are mostly compared squared, rooted once, and start from float.MaxValue, which
 * several overloads return when nothing was measured. The class has no fields, so calls share no
 * state and need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// Every member is static. The public members are extension methods on ScanShape and related
    /// types, so callers write shape.DistanceTo(point) or shape.Draw(draw), while the private and
    /// internal overloads do the per-type geometry behind them.
    /// </summary>
    internal static class ScanShapUtilities
    {
        /// <summary>
        /// Flattens an ellipse or circular arc into one PolylineShape and appends it to polylines.
        /// The curve is centred at center, has semi-axes radiusX and radiusY and is tilted by
        /// angle. Points are taken at equal parameter steps from startAngle towards startAngle +
        /// sweepAngle, and the exact end angle is always sampled last. Every path returns true,
        /// including the one where fewer than two points remain and nothing is appended.
        /// </summary>
        static bool Circle2PolyLines(Point3D center, float radiusX, float radiusY, float angle, float startAngle, float sweepAngle, IList<ScanShape> polylines, float accuracy)
        {
            float maxRadius = Math.Max(radiusX, radiusY);
            float minRadius = Math.Min(radiusX, radiusY);
            float segment;

            // The step comes from the chord sagitta. A chord over angle θ on radius R bulges R(1 −
            // cos(θ/2)) from the curve, so θ = 2·acos(1 − accuracy/R). Using the larger radius
            // also keeps the flatter side within accuracy. Example: R = 10 and accuracy = 0.1 give
            // acos(0.99) ≈ 0.1415, so θ ≈ 0.283 rad and a full circle gets about 22 points.
            if (accuracy < 0.5f * minRadius)
            {
                segment = 2 * (float)Math.Acos(1 - accuracy / maxRadius);
            }
            else
            {
                accuracy = 0.5f * minRadius;
                // When the requested accuracy is coarse compared with the minor radius, the sweep
                // is cut into four equal steps. A full circle then samples 0, π/2, π and 3π/2,
                // plus the end point.
                segment = Math.Abs(sweepAngle) / 4;
            }

            // An accuracy of 0 gives acos(1) = 0, and a zero sweep gives a quarter step of 0.
            // Either would leave currentAngle unchanged, so the loops below would never end; a
            // fixed 0.1 rad step is used instead.
            if (segment == 0)
            {
                segment = 0.1f;
            }

            float currentAngle = startAngle;
            var curRing2DPoints = new List<Point3D>();
            bool isClosed;

            // Positive sweeps walk the angle upward and negative ones downward. Each loop only
            // emits angles strictly before the end, and the end angle is sampled separately
            // afterwards.
            if (sweepAngle > 0)
            {
                float endAngle = startAngle + sweepAngle;
                Point3D curPoint;
                while (currentAngle < endAngle)
                {
                    // Each point is made on the axis-aligned ellipse around the origin, turned by
                    // the tilt with (0, 0) as pivot, and only then moved to the centre.
                    // Translating first would rotate the point about the wrong pivot.
                    curPoint = new Point3D(radiusX * (float)Math.Cos(currentAngle), radiusY * (float)Math.Sin(currentAngle), center.Z);
                    curPoint.Rotate(angle, 0, 0);
                    curPoint.Translate(center.X, center.Y, center.Z);
                    curRing2DPoints.Add(curPoint);

                    currentAngle += segment;
                }

                // The end angle is sampled outright, so the polyline ends exactly at startAngle +
                // sweepAngle even when the sweep is not a whole number of steps. Example: a sweep
                // of 1.0 with a step of 0.3 emits 0, 0.3, 0.6 and 0.9, then 1.0.
                curPoint = new Point3D(radiusX * (float)Math.Cos(endAngle), radiusY * (float)Math.Sin(endAngle), center.Z);
                curPoint.Rotate(angle, 0, 0);
                curPoint.Translate(center.X, center.Y, center.Z);
                curRing2DPoints.Add(curPoint);
            }
            else
            {
                // Mirror of the branch above for negative sweeps. A zero sweep also lands here: it
                // skips the loop and yields only the end point, which the count check below then
                // drops.
                float endAngle = startAngle + sweepAngle;
                Point3D curPoint;
                while (currentAngle > endAngle)
                {
                    curPoint = new Point3D(radiusX * (float)Math.Cos(currentAngle), radiusY * (float)Math.Sin(currentAngle), center.Z);
                    curPoint.Rotate(angle, 0, 0);
                    curPoint.Translate(center.X, center.Y, center.Z);
                    curRing2DPoints.Add(curPoint);

                    currentAngle -= segment;
                }

                curPoint = new Point3D(radiusX * (float)Math.Cos(endAngle), radiusY * (float)Math.Sin(endAngle), center.Z);
                curPoint.Rotate(angle, 0, 0);
                curPoint.Translate(center.X, center.Y, center.Z);
                curRing2DPoints.Add(curPoint);
            }

            // Trailing points equal to the first are trimmed, so a ring whose last sample lands on
            // its start is stored once and flagged closed rather than repeating the joint.
            // Point3D.Equals decides what counts as the same point.
            isClosed = false;
            while (curRing2DPoints.Count > 1 && curRing2DPoints[0].Equals(curRing2DPoints[curRing2DPoints.Count - 1]))
            {
                curRing2DPoints.RemoveAt(curRing2DPoints.Count - 1);
                isClosed = true;
            }
            // A sweep of exactly ±2π is marked closed even when rounding in cos and sin leaves the
            // last point slightly off the first and the trim above removed nothing.
            if (sweepAngle == 2 * (float)Math.PI || sweepAngle == -2 * (float)Math.PI)
            {
                isClosed = true;
            }

            // A single point cannot form a segment, so in that case nothing is appended to
            // polylines.
            if (curRing2DPoints.Count >= 2)
            {
                var polyline = new PolylineShape();
                foreach (var point in curRing2DPoints)
                {
                    polyline.AddPoint(point);
                }

                polylines.Add(polyline);

                polyline.Closed = isClosed;
            }
            return true;
        }

        /// <summary>
        /// Generates a barcode shape's geometry and builds the matrix that maps the barcode's local
        /// box, (0, 0) to (width, height), into drawing coordinates. Both the data and the out
        /// matrix are null when the settings report a non-positive width or height. The returned
        /// Matrix is a new object owned by the caller.
        /// </summary>
        private static BarcodeData CreateBarcodeData(ScanShape shape, out Matrix matrix)
        {
            IxtadorBarcode barcode = GetBarcodeObject(shape);
            int error = 0;
            BarcodeData barcodeData = barcode.GenerateBarcode(ref error);
            float barcodeWidth = 0;
            float barcodeHeight = 0;
            matrix = null;
            // The size comes from the barcode settings, not from the generated geometry.
            GetBarcodeSize(barcode, ref barcodeWidth, ref barcodeHeight);
            if (barcodeWidth > 0 && barcodeHeight > 0)
            {
                matrix = new Matrix();
                // Mirroring happens inside the local box. Scaling X by −1 sends x into [−width,
                // 0], and the translation shifts it back, so x = 2 in a 10-wide code lands on 8.
                // With MatrixOrder.Append, each step acts after the ones already added.
                if (barcode.MirrorX)
                {
                    matrix.Scale(-1, 1, MatrixOrder.Append);
                    matrix.Translate(barcodeWidth, 0, MatrixOrder.Append);
                }
                // The Y mirror works the same way over the height, and it is applied after any X
                // mirror.
                if (barcode.MirrorY)
                {
                    matrix.Scale(1, -1, MatrixOrder.Append);
                    matrix.Translate(0, barcodeHeight, MatrixOrder.Append);
                }
                // Angle is in radians but Matrix.Rotate takes degrees. Rotation follows the
                // mirrors and comes before the move to Location, so the code turns about its local
                // origin.
                matrix.Rotate(barcode.Angle * 180 / (float)Math.PI, MatrixOrder.Append);
                matrix.Translate(barcode.Location.X, barcode.Location.Y, MatrixOrder.Append);
                return barcodeData;
            }
            return null;
        }

        /// <summary>
        /// Converts any supported barcode shape to a IxtadorBarcode. Types outside the switch return a
        /// freshly created default barcode rather than null, so callers always get an object to
        /// size.
        /// </summary>
        private static IxtadorBarcode GetBarcodeObject(ScanShape shape)
        {
            IxtadorBarcode barcode = Shape.createShape(IxtadorShapeType.Barcode) as IxtadorBarcode;

            switch (shape.ShapeType)
            {
                case ScanShapeType.DataMatrixBarcode:
                    barcode = ShapeConverter.ToIxtador(shape as DataMatrixBarcodeShape);
                    break;
                case ScanShapeType.LinearBarcode:
                    barcode = ShapeConverter.ToIxtador(shape as LinearBarcodeShape);
                    break;
                case ScanShapeType.QRCodeBarcode:
                    barcode = ShapeConverter.ToIxtador(shape as QRCodeBarcodeShape);
                    break;
                case ScanShapeType.MicroQRCodeBarcode:
                    barcode = ShapeConverter.ToIxtador(shape as MicroQRCodeBarcodeShape);
                    break;
                case ScanShapeType.PDF417Barcode:
                    barcode = ShapeConverter.ToIxtador(shape as PdfBarcodeShape);
                    break;
                case ScanShapeType.MacroPDF417Barcode:
                    barcode = ShapeConverter.ToIxtador(shape as MacroPdfBarcodeShape);
                    break;
                case ScanShapeType.Semi_T7_0516Barcode:
                    barcode = ShapeConverter.ToIxtador(shape as SemiT70516BarcodeShape);
                    break;
                default:
                    break;
            }
            return barcode;
        }

        /// <summary>
        /// Flattens an Archimedean spiral, whose radius grows by Pitch per turn, into a flat
        /// coordinate list x0, y0, x1, y1 and so on. The list holds, in order, the optional inner
        /// rings at InnerRadius, the spiral body from InnerRadius out to OuterRadius, and the
        /// optional outer rings at OuterRadius. The inner rings end where the body starts, and the
        /// outer rings start at the body's last point.
        /// </summary>
        static List<float> Spiral2Ring2DPolylines(SpiralShape spiral, float accuracy)
        {
            // The turns variable always grows from the inside out here. A spiral drawn outside-in
            // therefore has its sense flipped, because its Clockwise flag describes the reverse
            // walk.
            bool isClockWise = spiral.InsideOut ? spiral.Clockwise : !spiral.Clockwise;
            // Radius equals Pitch × turns, so radii become turn counts by dividing by Pitch.
            // Example: Pitch 0.5, InnerRadius 1 and OuterRadius 3 give innerTurns 2 and outerTurns
            // 6.
            float innerTurns = spiral.InnerRadius / spiral.Pitch;
            float outerTurns = spiral.OuterRadius / spiral.Pitch;
            var totalPoints = new List<float>();
            // A direction of −1 mirrors every y about the centre line, which turns a
            // counter-clockwise path into a clockwise one.
            int direction = isClockWise ? -1 : 1;

            float startX = spiral.OuterRadius * (float)Math.Cos(spiral.StartAngle);
            // phase is the polar angle of the point at StartAngle, with y mirrored by direction.
            // Subtracting 2π × the start turn count makes 2π·turns + phase equal that angle
            // exactly at the inner end for InsideOut spirals and at the outer end otherwise. The
            // spiral therefore begins at StartAngle on the radius it is drawn from.
            float phase = (float)Math.Atan2(direction * spiral.OuterRadius * (float)Math.Sin(spiral.StartAngle) / spiral.OuterRadius, startX / spiral.OuterRadius);
            if (spiral.InsideOut)
            {
                phase -= (float)(2 * Math.PI * innerTurns);
            }
            else
            {
                phase -= (float)(2 * Math.PI * outerTurns);
            }

            float turns = innerTurns;
            float x, y;
            // The tolerance is capped at a tenth of the pitch. Example: Pitch 1 and accuracy 0.5
            // sample with a tolerance of 0.1.
            float tolerance = Math.Min(accuracy, spiral.Pitch / 10f);
            float step;

            // Inner rings are full circles at InnerRadius. ringEnd is the body's angle at
            // innerTurns (2π·innerTurns + phase, negated for clockwise), so the rings meet the
            // body's first point. ringStart lies InnerRevolutions whole turns before ringEnd,
            // against the direction of travel.
            if (spiral.InnerRevolutions > 0 && spiral.InnerRadius > 0)
            {
                float radius = spiral.InnerRadius;
                float angleStep = ArcAngleStep(accuracy, spiral.Pitch, radius, direction);
                int reverse = -direction;
                float ringEnd = direction * (2 * (float)Math.PI * innerTurns + phase);
                float ringStart = ringEnd + 2 * (float)Math.PI * reverse * spiral.InnerRevolutions;
                float currentAngle = ringStart + angleStep;
                // Angles are rebuilt as ringStart + index·angleStep rather than summed, so
                // rounding does not drift over many revolutions. The loop test follows the sign of
                // the step.
                int index = 1;
                AddEndPoint(spiral.Center, radius, ringStart, totalPoints);
                while (isClockWise && currentAngle > ringEnd || !isClockWise && currentAngle < ringEnd)
                {
                    AddEndPoint(spiral.Center, radius, currentAngle, totalPoints);
                    index += 1;
                    currentAngle = ringStart + angleStep * index;
                }
                // The exact end angle is appended last, so the ring finishes on the body's
                // starting point.
                AddEndPoint(spiral.Center, radius, ringEnd, totalPoints);
            }

            // This is the initial turn step for the near-centre search below:
            // 0.5·√(tolerance/Pitch). Example: tolerance 0.1 and Pitch 1 give about 0.158 turns.
            // The variable keeps its value between passes, so each search starts from the previous
            // result.
            step = 0.5f * (float)Math.Pow(tolerance / spiral.Pitch, 0.5);

            // Each pass emits one body point. The loop exits right after emitting the point at
            // outerTurns; the clamp at the end of the loop guarantees that equality is reached.
            while (true)
            {
                // Each body point is in polar form around the centre: radius Pitch·turns at angle
                // 2π·turns + phase, with y mirrored by direction.
                x = spiral.Pitch * turns * (float)Math.Cos(2 * Math.PI * turns + phase) + spiral.Center.X;
                y = direction * spiral.Pitch * turns * (float)Math.Sin(2 * Math.PI * turns + phase) + spiral.Center.Y;
                totalPoints.Add(x);
                totalPoints.Add(y);

                if (turns == outerTurns)
                {
                    break;
                }

                // Below one turn, the closed-form step further down can leave acos's domain.
                // Example: tolerance 0.1, Pitch 1 and turns 0.02 give 1 − 5 = −4. Near the centre
                // the step is therefore found by search instead.
                if (turns < tolerance / 2 / spiral.Pitch || turns < 1)
                {
                    float nextTurns = turns;
                    double deviation = 0;
                    // The trial step doubles until the chord from turns to turns + step bulges at
                    // its midpoint by at least half the tolerance. Rotation and mirroring do not
                    // change that bulge, so phase, direction and the centre are left out of these
                    // coordinates.
                    while (deviation < tolerance / 2)
                    {
                        nextTurns = turns + step;
                        float midTurns = turns + (nextTurns - turns) / 2;
                        float x1 = spiral.Pitch * turns * (float)Math.Cos(2 * Math.PI * turns);
                        float y1 = spiral.Pitch * turns * (float)Math.Sin(2 * Math.PI * turns);
                        float x2 = spiral.Pitch * nextTurns * (float)Math.Cos(2 * Math.PI * nextTurns);
                        float y2 = spiral.Pitch * nextTurns * (float)Math.Sin(2 * Math.PI * nextTurns);
                        float xMid = spiral.Pitch * midTurns * (float)Math.Cos(2 * Math.PI * midTurns);
                        float yMid = spiral.Pitch * midTurns * (float)Math.Sin(2 * Math.PI * midTurns);
                        deviation = DistanceToLine(x1, y1, (float)Math.Atan((y2 - y1) / (x2 - x1)), xMid, yMid);
                        step *= 2;
                    }
                    // After the loop, step is twice the last trial. Dividing by four leaves half
                    // of that trial as the next pass's starting value.
                    step /= 4;

                    // The advance is the last trial step, capped at 0.05 turns (18°) per point.
                    if (nextTurns - turns > 0.05)
                    {
                        turns += 0.05f;
                    }
                    else
                    {
                        turns = nextTurns;
                    }
                }
                else
                {
                    // At radius R = Pitch·turns, an angle of acos(1 − tolerance/R) keeps the chord
                    // bulge near the tolerance, and dividing by 2π turns the angle into a turn
                    // count. Example: Pitch 1, tolerance 0.1 and turns 5 give acos(0.98) ≈ 0.200
                    // rad, about 0.032 turns or 11.5°.
                    float delta = (float)Math.Acos(1 - tolerance / spiral.Pitch / turns) / (2 * (float)Math.PI);
                    turns = Math.Max(delta, -delta) + turns;
                }

                // Clamping makes the final pass land exactly on outerTurns, which the equality
                // test above relies on to stop.
                if (turns > outerTurns)
                {
                    turns = outerTurns;
                }
            }

            // Outer rings start from the polar angle of the last body point and run
            // OuterRevolutions full turns in the body's direction. Their first point therefore
            // repeats the body's end point.
            if (spiral.OuterRevolutions > 0)
            {
                float radius = spiral.OuterRadius;
                int lastIndex = totalPoints.Count - 1;
                float lastY = 0;
                float lastX = 0;
                if (totalPoints.Count > 1)
                {
                    lastY = totalPoints[lastIndex];
                    lastX = totalPoints[lastIndex - 1];
                }
                float ringStart = (float)Math.Atan2(lastY - spiral.Center.Y, lastX - spiral.Center.X) % (2 * (float)Math.PI);
                float angleStep = ArcAngleStep(accuracy, spiral.Pitch, radius, direction);
                float currentAngle = ringStart + angleStep;
                int index = 1;
                float ringEnd = ringStart + 2 * (float)Math.PI * direction * spiral.OuterRevolutions;
                AddEndPoint(spiral.Center, radius, ringStart, totalPoints);
                while (isClockWise && currentAngle > ringEnd || !isClockWise && currentAngle < ringEnd)
                {
                    AddEndPoint(spiral.Center, radius, currentAngle, totalPoints);
                    index += 1;
                    currentAngle = ringStart + angleStep * index;
                }
                AddEndPoint(spiral.Center, radius, ringEnd, totalPoints);
            }

            return totalPoints;
        }

        /// <summary>
        /// Returns the perpendicular distance from (pointX, pointY) to the infinite line through
        /// (lineX, lineY) at lineAngle, using the unit normal (−sin, cos). Example: a line at angle
        /// 0 through the origin and the point (3, 4) give |4| = 4. The ends of the chord play no
        /// part.
        /// </summary>
        private static float DistanceToLine(float lineX, float lineY, float lineAngle, float pointX, float pointY)
        {
            double sin = Math.Sin(lineAngle);
            double cos = Math.Cos(lineAngle);
            return (float)Math.Abs(-pointX * sin + pointY * cos + lineX * sin - lineY * cos);
        }

        /// <summary>
        /// Computes the angle step for flattening a ring of the given radius, signed by direction.
        /// When accuracy exceeds half the pitch, half the pitch is used as the sagitta in 2·acos(1
        /// − s/R). When accuracy is at least half the radius, a fixed 10° (π/18) is used. Example:
        /// accuracy 0.1, pitch 1 and radius 2 take the middle branch: 2·acos(0.95) ≈ 0.635 rad,
        /// about 36°.
        /// </summary>
        private static float ArcAngleStep(float accuracy, float pitch, float radius, int direction)
        {
            float retVal;
            if (accuracy > pitch / 2)
            {
                retVal = 2 * (float)Math.Acos(1 - pitch / 2 / radius) * direction;
            }
            else if (accuracy < 0.5 * radius)
            {
                retVal = 2 * (float)Math.Acos(1 - accuracy / radius) * direction;
            }
            else
            {
                retVal = (float)Math.PI / 18 * direction;
            }

            return retVal;
        }

        // add end point of every curve segment
        static void AddEndPoint(Point3D center, float radius, float angle, List<float> totalptcount)
        {
            // The point at polar angle on the circle is appended as two floats, x then y, matching
            // the spiral list's flat layout.
            float x = (float)(center.X + radius * Math.Cos(angle));
            float y = (float)(center.Y + radius * Math.Sin(angle));
            totalptcount.Add(x);
            totalptcount.Add(y);
        }

        /// <summary>
        /// Dispatch for DistanceTo. A shape that implements IScanShapeManipulator measures itself;
        /// otherwise ShapeType picks an overload. Types with no case, Semi_T7_0516Barcode among
        /// them, keep float.MaxValue, so any shape with a finite distance ranks nearer than they
        /// do.
        /// </summary>
        static float GetDistance(ScanShape shape, Point3D point)
        {
            float retVal = float.MaxValue;

            var manipulator = shape as IScanShapeManipulator;
            if (manipulator != null)
            {
                retVal = manipulator.GetDistance(point);
            }
            else
            {
                switch (shape.ShapeType)
                {
                    case ScanShapeType.Dot:
                        var dotShape = (DotShape)shape;
                        return ShapeHelper.Distance(point, dotShape.X, dotShape.Y);
                    case ScanShapeType.Polyline:
                        return GetDistance((PolylineShape)shape, point);
                    case ScanShapeType.Arc:
                        return GetDistance((ArcShape)shape, point);
                    case ScanShapeType.Circle:
                        var circle = (CircleShape)shape;
                        // A full circle's distance is the gap between the point's distance from
                        // the centre and the radius, so the centre itself is Radius away.
                        return Math.Abs(ShapeHelper.Distance(circle.Center, point) - circle.Radius);
                    case ScanShapeType.Ellipse:
                        return GetDistance((EllipseShape)shape, point);
                    case ScanShapeType.EllipticalArc:
                        return GetDistance((EllipticalArcShape)shape, point);
                    case ScanShapeType.Line:
                        var line = (LineShape)shape;
                        return ShapeHelper.DistanceToSegment(point, line.Start, line.End);
                    case ScanShapeType.Degree3Bezier:
                        return GetDistance((Degree3BezierShape)shape, point);
                    case ScanShapeType.DynamicText:
                        return GetDistance((DynamicTextShape)shape, point);
                    case ScanShapeType.DynamicArcText:
                        return GetDistance((DynamicArcTextShape)shape, point);
                    case ScanShapeType.Text:
                        return GetDistance((TextShape)shape, point);
                    case ScanShapeType.Spiral:
                        return GetDistance((SpiralShape)shape, point);
                    case ScanShapeType.DataMatrixBarcode:
                    case ScanShapeType.LinearBarcode:
                    case ScanShapeType.QRCodeBarcode:
                    case ScanShapeType.MicroQRCodeBarcode:
                    case ScanShapeType.PDF417Barcode:
                    case ScanShapeType.MacroPDF417Barcode:
                        return GetBarcodeDistance(shape, point);
                    case ScanShapeType.Hatch:
                        return GetDistance((HatchShape)shape, point);
                    case ScanShapeType.RasterImage:
                        return GetDistance((RasterImageShape)shape, point);
                    case ScanShapeType.Drill:
                        return GetDistance((DrillShape)shape, point);
                    case ScanShapeType.DashLine:
                        var dashLine = (DashLineShape)shape;
                        return ShapeHelper.DistanceToSegment(point, dashLine.StartPoint, dashLine.EndPoint);
                    case ScanShapeType.ArcText:
                        return GetDistance((ArcTextShape)shape, point);
                    case ScanShapeType.Group:
                        return GetDistance((GroupShape)shape, point);
                }
            }
            return retVal;
        }

        /// <summary>
        /// When the point's direction from the centre falls inside the arc, the nearest arc point
        /// lies on that ray and the distance is |centre distance − Radius|. Otherwise the nearer of
        /// the two end points is used. Example: Radius 5 at the origin and point (0, 8) inside the
        /// sweep give 3.
        /// </summary>
        static float GetDistance(ArcShape shape, Point3D point)
        {
            float distance;
            if (ShapeHelper.IsInArc(ShapeHelper.Angle(shape.Center, point), shape.StartAngle, shape.SweepAngle))
            {
                distance = Math.Abs(ShapeHelper.Distance(shape.Center, point) - shape.Radius);
            }
            else
            {
                float distance1 = ShapeHelper.Distance(point,
                    (float)(shape.Center.X + shape.Radius * Math.Cos(shape.StartAngle)),
                    (float)(shape.Center.Y + shape.Radius * Math.Sin(shape.StartAngle)));
                float distance2 = ShapeHelper.Distance(point,
                    (float)(shape.Center.X + shape.Radius * Math.Cos(shape.StartAngle + shape.SweepAngle)),
                    (float)(shape.Center.Y + shape.Radius * Math.Sin(shape.StartAngle + shape.SweepAngle)));
                distance = (distance1 > distance2) ? distance2 : distance1;
            }
            return distance;
        }

        /// <summary>
        /// Returns the minimum distance over the polyline's segments. A closed polyline begins with
        /// the closing segment from the last point to the first and then walks 0→1, 1→2 and so on;
        /// an open one starts at 0→1. Example: three closed points test (2,0), (0,1) and (1,2).
        /// </summary>
        static float GetDistance(PolylineShape shape, Point3D point)
        {
            float length = float.MaxValue;
            int start;
            int end;

            // A single point is measured directly, whether or not the polyline is closed.
            if (shape.PointList.Count == 1)
            {
                length = ShapeHelper.Distance(point, shape.PointList[0]);
            }
            else
            {
                if (shape.Closed)
                {
                    start = shape.PointList.Count - 1;
                    end = 0;
                }
                else
                {
                    start = 0;
                    end = 1;
                }
                // A closed polyline without points has start −1 and yields float.MaxValue.
                if (start < 0 || start == end)
                {
                    return float.MaxValue;
                }

                while (end < shape.PointList.Count)
                {
                    float tmpLen = ShapeHelper.DistanceToSegment(point, shape.PointList[start], shape.PointList[end]);
                    if (tmpLen < length)
                    {
                        length = tmpLen;
                    }

                    int tmp = end;
                    end = tmp + 1;
                    start = tmp;
                }

                // When no segment was measured, the result becomes 0 rather than float.MaxValue.
                if (length == float.MaxValue)
                {
                    length = 0;
                }
            }

            return length;
        }

        /// <summary>
        /// Hatch data is a flat float array of seven-element records. Element 0 is the record kind,
        /// and elements 2 to 4 hold a relative dx, dy and dz. Kind 0 draws from the pen to pen +
        /// delta, kind 1 only moves the pen, and other kinds are passed over here. The pen starts
        /// at (0, 0, 0), and squared distances are compared with the root taken once at the end.
        /// </summary>
        static float GetDistance(HatchShape hatchShape, Point3D point)
        {
            float[] hatchdata = hatchShape.ToArray();
            float x1 = 0;
            float y1 = 0;
            float x2, y2;
            float z1 = 0;
            float x = point.X;
            float y = point.Y;
            float minDist = float.MaxValue;
            float dist = 0;

            for (long j = 0; j < hatchdata.Length; j += 7)
            {
                if (hatchdata[j] == 0)
                {
                    x2 = x1 + hatchdata[j + 2];
                    y2 = y1 + hatchdata[j + 3];
                    float z2 = z1 + hatchdata[j + 4];

                    float vect1X = x2 - x1;
                    float vect1Y = y2 - y1;
                    float vect2X = x - x1;
                    float vect2Y = y - y1;

                    float dp12 = vect1X * vect2X + vect1Y * vect2Y;
                    // This projects the point onto the segment with dp12 = d·v and dp11 = |d|². If
                    // dp12 ≤ 0 the point lies behind the start, if dp12 ≥ dp11 it lies beyond the
                    // end, and otherwise the foot is at ratio dp12/dp11. Example: segment
                    // (0,0)→(10,0) and point (4,3) give dp12 = 40, dp11 = 100 and ratio 0.4, so
                    // the foot is (4,0), the squared distance 9 and the result 3.
                    if (dp12 <= 0)
                    {
                        dist = (x - x1) * (x - x1) + (y - y1) * (y - y1);
                    }
                    else
                    {
                        float dp11 = vect1X * vect1X + vect1Y * vect1Y;
                        if (dp11 <= dp12)
                        {
                            dist = (x - x2) * (x - x2) + (y - y2) * (y - y2);
                        }
                        else
                        {
                            float ratio = dp12 / dp11;
                            dist = (ratio * vect1X + x1 - x) * (ratio * vect1X + x1 - x) + (ratio * vect1Y + y1 - y) * (ratio * vect1Y + y1 - y);
                        }
                    }

                    if (dist < minDist)
                    {
                        minDist = dist;
                    }

                    x1 = x2;
                    y1 = y2;
                    z1 = z2;
                }
                else if (hatchdata[j] == 1)
                {
                    x1 += hatchdata[j + 2];
                    y1 += hatchdata[j + 3];
                    z1 += hatchdata[j + 4];
                }
            }

            // A hatch with no draw records reports a distance of 0.
            if (minDist == float.MaxValue)
            {
                minDist = 0;
            }

            return (float)Math.Sqrt(minDist);
        }

        /// <summary>
        /// Rebuilds and generates the barcode, maps its outline and modules into drawing
        /// coordinates with the same mirror, rotate and move matrix as CreateBarcodeData, and
        /// returns the smallest distance to any of them. A barcode whose settings give a
        /// non-positive size skips all measuring.
        /// </summary>
        static float GetBarcodeDistance(ScanShape shape, Point3D point)
        {
            int error = 0;
            float minDist = float.MaxValue;
            IxtadorBarcode barcode = GetBarcodeObject(shape);
            float barcodeWidth = 0;
            float barcodeHeight = 0;
            GetBarcodeSize(barcode, ref barcodeWidth, ref barcodeHeight);
            if (barcodeWidth > 0 && barcodeHeight > 0)
            {
                Matrix dmMatrix = new Matrix();
                if (barcode.MirrorX)
                {
                    dmMatrix.Scale(-1, 1, MatrixOrder.Append);
                    dmMatrix.Translate(barcodeWidth, 0, MatrixOrder.Append);
                }
                if (barcode.MirrorY)
                {
                    dmMatrix.Scale(1, -1, MatrixOrder.Append);
                    dmMatrix.Translate(0, barcodeHeight, MatrixOrder.Append);
                }
                dmMatrix.Rotate(barcode.Angle * 180 / (float)Math.PI, MatrixOrder.Append);
                dmMatrix.Translate(barcode.Location.X, barcode.Location.Y, MatrixOrder.Append);

                BarcodeData barcodeData = barcode.GenerateBarcode(ref error);
                // Outline floats are x, y pairs. Consecutive point pairs (0–1, 2–3 and so on) are
                // separate segments, not a connected path.
                float[] outline = barcodeData.Outline;
                if (outline != null)
                {
                    var outlineList = new List<PointF>();
                    for (int i = 0; i < outline.Length; i += 2)
                    {
                        outlineList.Add(new PointF(outline[i], outline[i + 1]));
                    }
                    PointF[] outlinePoints = outlineList.ToArray();
                    // TransformPoints is called only on a non-empty array.
                    if (outlineList.Count > 0)
                    {
                        dmMatrix.TransformPoints(outlinePoints);
                    }
                    for (int i = 0; i < outlinePoints.Length; i += 2)
                    {
                        float startX = outlinePoints[i].X;
                        float startY = outlinePoints[i].Y;
                        float vectX = outlinePoints[i + 1].X - startX;
                        float vectY = outlinePoints[i + 1].Y - startY;
                        float toPointX = point.X - startX;
                        float toPointY = point.Y - startY;
                        float dp12 = vectX * toPointX + vectY * toPointY;
                        // A segment counts only when the point's perpendicular foot lies strictly
                        // between its ends. Its end points are not measured on their own in this
                        // loop.
                        if (dp12 > 0)
                        {
                            float dp11 = vectX * vectX + vectY * vectY;
                            if (dp11 > dp12)
                            {
                                float ratio = dp12 / dp11;
                                float dist = (ratio * vectX + startX - point.X) * (ratio * vectX + startX - point.X) + (ratio * vectY + startY - point.Y) * (ratio * vectY + startY - point.Y);
                                if (minDist > dist)
                                {
                                    minDist = dist;
                                }
                            }
                        }
                    }
                }

                float[] modules = barcodeData.Modules;
                var moduleList = new List<PointF>();
                for (int i = 0; i < modules.Length; i += 2)
                {
                    moduleList.Add(new PointF(modules[i], modules[i + 1]));
                }
                PointF[] modulePoints = moduleList.ToArray();
                if (moduleList.Count > 0)
                {
                    dmMatrix.TransformPoints(modulePoints);
                }
                // The matrix is released once both point arrays are transformed, because the loops
                // below need only the points.
                dmMatrix.Dispose();

                // Point and cross modules are measured to their centres.
                if (barcodeData.ModuleShape == ModuleShapes.Point || barcodeData.ModuleShape == ModuleShapes.Cross)
                {
                    for (int i = 0; i < modulePoints.Length; i++)
                    {
                        float dist = (point.X - modulePoints[i].X) * (point.X - modulePoints[i].X) + (point.Y - modulePoints[i].Y) * (point.Y - modulePoints[i].Y);
                        if (minDist > dist)
                        {
                            minDist = dist;
                        }
                    }
                }
                else if (barcodeData.ModuleShape == ModuleShapes.Circle)
                {
                    for (int i = 0; i < modulePoints.Length; i++)
                    {
                        float dist = (point.X - modulePoints[i].X) * (point.X - modulePoints[i].X) + (point.Y - modulePoints[i].Y) * (point.Y - modulePoints[i].Y);
                        if (minDist > dist)
                        {
                            minDist = dist;
                        }
                    }
                    // Circular modules subtract DotRadius from the nearest centre distance, and
                    // squaring drops the sign. Example: with DotRadius 0.5, a point 0.3 from a
                    // centre gives −0.2, squared 0.04, and 0.2 is returned, the same as for a
                    // point 0.2 outside the dot.
                    float circleDist = (float)Math.Sqrt(minDist) - barcodeData.DotRadius;
                    minDist = circleDist * circleDist;
                }
                else
                {
                    // Any other module shape is stored as pairs of segment end points and measured
                    // like the outline.
                    for (int i = 0; i < modulePoints.Length; i += 2)
                    {
                        float startX = modulePoints[i].X;
                        float startY = modulePoints[i].Y;
                        float vectX = modulePoints[i + 1].X - startX;
                        float vectY = modulePoints[i + 1].Y - startY;
                        float toPointX = point.X - startX;
                        float toPointY = point.Y - startY;
                        float dp12 = vectX * toPointX + vectY * toPointY;
                        if (dp12 > 0)
                        {
                            float dp11 = vectX * vectX + vectY * vectY;
                            if (dp11 > dp12)
                            {
                                float ratio = dp12 / dp11;
                                float dist = (ratio * vectX + startX - point.X) * (ratio * vectX + startX - point.X) + (ratio * vectY + startY - point.Y) * (ratio * vectY + startY - point.Y);
                                if (minDist > dist)
                                {
                                    minDist = dist;
                                }
                            }
                        }
                    }
                }
            }
            return (float)Math.Sqrt(minDist);
        }

        static float GetDistance(TextShape shape, Point3D point)
        {
            // The matrix from GetMatrix is handed to the helper, which disposes it after mapping
            // the glyphs.
            Matrix matrix = shape.GetMatrix();
            return GetDistance(shape.GetTextData(), matrix, point);
        }

        /// <summary>
        /// Shared by all text-like shapes. GetTextPoints maps the glyph data through matrix into
        /// stroke segments, stored as point pairs, and standalone dots through the ref array. The
        /// matrix is disposed here, so callers pass a fresh one. The result is float.MaxValue when
        /// the text yields neither segments nor dots.
        /// </summary>
        static float GetDistance(int[] textData, Matrix matrix, Point3D point)
        {
            float minDist = float.MaxValue;
            float distance = float.MaxValue;
            PointF[] dots = null;
            PointF[] lines = ShapeHelper.GetTextPoints(textData, matrix, ref dots);
            matrix.Dispose();
            if (lines.Length != 0 || dots.Length != 0)
            {
                for (int i = 0; i < lines.Length; i += 2)
                {
                    float startX = lines[i].X;
                    float startY = lines[i].Y;
                    float vectX = lines[i + 1].X - startX;
                    float vectY = lines[i + 1].Y - startY;
                    float toPointX = point.X - startX;
                    float toPointY = point.Y - startY;
                    float dp12 = vectX * toPointX + vectY * toPointY;
                    // As with barcodes, a stroke segment counts only when the perpendicular foot
                    // lies strictly inside it.
                    if (dp12 > 0)
                    {
                        float dp11 = vectX * vectX + vectY * vectY;
                        if (dp11 > dp12)
                        {
                            float ratio = dp12 / dp11;
                            float dist = (ratio * vectX + startX - point.X) * (ratio * vectX + startX - point.X) + (ratio * vectY + startY - point.Y) * (ratio * vectY + startY - point.Y);
                            if (minDist > dist)
                            {
                                minDist = dist;
                            }
                        }
                    }
                }
                // Dots are compared by squared centre distance, and the root is taken once after
                // both loops.
                for (int i = 0; i < dots.Length; i++)
                {
                    float dist = (point.X - dots[i].X) * (point.X - dots[i].X) + (point.Y - dots[i].Y) * (point.Y - dots[i].Y);
                    if (minDist > dist)
                    {
                        minDist = dist;
                    }
                }
                distance = (float)Math.Sqrt(minDist);
            }
            return distance;
        }

        /// <summary>
        /// Approximates the distance by checking a few candidates: the outer end or ring, the inner
        /// end or ring, and the spiral's crossings of the ray from the centre through the point.
        /// Every candidate is an actual point of the spiral or its rings, so the result is never
        /// below the true distance.
        /// </summary>
        static float GetDistance(SpiralShape spiral, Point3D point)
        {
            float distance = float.MaxValue;
            bool isClockWise = spiral.InsideOut ? spiral.Clockwise : !spiral.Clockwise;
            float centerDistance = ShapeHelper.Distance(spiral.Center, point);
            float pointAngle = ShapeHelper.Angle(spiral.Center, point);
            float offsetX = point.X - spiral.Center.X;
            float offsetY = point.Y - spiral.Center.Y;
            float pitch = spiral.Pitch;
            float startAngle = spiral.StartAngle;
            float innerTurns = spiral.InnerRadius / pitch;
            float outerTurns = spiral.OuterRadius / pitch;
            int direction = isClockWise ? -1 : 1;
            float startX = spiral.OuterRadius * (float)Math.Cos(startAngle);
            float startY = direction * spiral.OuterRadius * (float)Math.Sin(startAngle);
            // The phase is the same as in Spiral2Ring2DPolylines, so a turns value names the same
            // point in both methods.
            float phase = (float)Math.Atan2(startY / spiral.OuterRadius, startX / spiral.OuterRadius);
            if (spiral.InsideOut)
            {
                phase -= (float)(2 * Math.PI * innerTurns);
            }
            else
            {
                phase -= (float)(2 * Math.PI * outerTurns);
            }

            // With outer rings, the circle at OuterRadius belongs to the path and its radial gap
            // is exact. Without them, only the point at StartAngle on OuterRadius is taken.
            if (spiral.OuterRevolutions > 0)
            {
                distance = Math.Abs(centerDistance - spiral.OuterRadius);
            }
            else
            {
                distance = ShapeHelper.Distance(offsetX, offsetY, startX, startY);
            }

            // Likewise, inner rings give the radial gap to InnerRadius. Without them, only the
            // body's point at innerTurns is taken.
            if (spiral.InnerRevolutions > 0)
            {
                distance = Math.Min(distance, Math.Abs(centerDistance - spiral.InnerRadius));
            }
            else
            {
                double innerX = pitch * innerTurns * Math.Cos(2 * Math.PI * innerTurns + phase);
                double innerY = direction * pitch * innerTurns * Math.Sin(2 * Math.PI * innerTurns + phase);
                distance = Math.Min(distance, ShapeHelper.Distance(offsetX, offsetY, (float)innerX, (float)innerY));
            }

            // The spiral meets the point's ray once per turn, at turns = k + turnOffset for whole
            // k. turnOffset is the ray's angle minus phase, expressed in turns. C#'s % keeps the
            // sign of its left operand, so turnOffset lies in (−1, 1).
            float turnOffset = (direction * pointAngle - phase) % (2 * (float)Math.PI) / 2 / (float)Math.PI;
            // Only crossings within about one turn of the point's own radius are tried. Example:
            // Pitch 1 and a point 3.3 from the centre try turns from 2 + turnOffset up to 5, and
            // IsBetween keeps them within innerTurns..outerTurns.
            float radialTurns = centerDistance / pitch;
            float firstTurn = (float)Math.Floor(Math.Max(radialTurns - 1, innerTurns));
            float lastTurn;
            float turns;
            for (lastTurn = (float)Math.Ceiling(Math.Min(radialTurns + 1, outerTurns)), turns = firstTurn + turnOffset; turns <= lastTurn; turns += 1)
            {
                if (ShapeHelper.IsBetween(turns, innerTurns, outerTurns))
                {
                    double curX = pitch * turns * Math.Cos(2 * Math.PI * turns + phase);
                    double curY = direction * pitch * turns * Math.Sin(2 * Math.PI * turns + phase);
                    float dist = ShapeHelper.Distance(offsetX, offsetY, (float)curX, (float)curY);
                    if (distance > dist)
                    {
                        distance = dist;
                    }
                }
            }
            return distance;
        }

        /// <summary>
        /// A full ellipse is measured as an elliptical arc with a ±2π sweep, negative when
        /// Clockwise. Tag, Layer and Name are copied onto the temporary arc, but the distance code
        /// does not read them.
        /// </summary>
        static float GetDistance(EllipseShape ellipse, Point3D point)
        {
            var ellipticalArc = new EllipticalArcShape();
            ellipticalArc.Center.Set(ellipse.Center.X, ellipse.Center.Y, ellipse.Center.Z);
            ellipticalArc.MajorRadius = ellipse.MajorRadius;
            ellipticalArc.Ratio = ellipse.Ratio;
            ellipticalArc.Angle = ellipse.Angle;
            ellipticalArc.StartAngle = ellipse.StartAngle;
            ellipticalArc.SweepAngle = ellipse.Clockwise ? -2 * (float)Math.PI : 2 * (float)Math.PI;
            ellipticalArc.Tag = ellipse.Tag;
            ellipticalArc.Layer = ellipse.Layer;
            ellipticalArc.Name = ellipse.Name;
            ellipticalArc.Clockwise = ellipse.Clockwise;
            return GetDistance(ellipticalArc, point);
        }

        /// <summary>
        /// Works in the ellipse's own frame. The point is turned by −Angle about the centre and
        /// shifted so the centre is the origin, leaving an axis-aligned ellipse with semi-axes
        /// MajorRadius and MajorRadius × Ratio. Non-circular arcs take the nearest of the two ends,
        /// the in-range normal feet found by a quartic, and the ray hit from GetRadialDistance.
        /// Circles (Ratio 1) use the simpler branch at the end.
        /// </summary>
        static float GetDistance(EllipticalArcShape shape, Point3D point)
        {
            float radiusX = shape.MajorRadius;
            float radiusY = shape.MajorRadius * shape.Ratio;
            float startAngle = shape.StartAngle;
            float sweepAngle = shape.SweepAngle;
            Point3D local = new Point3D(point.X, point.Y, point.Z);
            local.Rotate(-shape.Angle, shape.Center);
            local.Translate(-shape.Center.X, -shape.Center.Y);
            double minDist = double.MaxValue;

            // The coefficients c4 to c0 form a quartic in x whose real roots are candidate x
            // values for the foot of a normal. y then follows from the ellipse equation, and both
            // signs are tried.
            if (shape.Ratio != 1)
            {
                double a2 = radiusX * radiusX;
                double b2 = radiusY * radiusY;
                double c4 = (a2 - b2) * (a2 - b2);
                double c3 = 2 * a2 * local.X * (a2 - b2);
                double c2 = a2 * (a2 * local.X * local.X + b2 * local.Y * local.Y - (a2 - b2) * (a2 - b2));
                double c1 = -2 * a2 * a2 * local.X * (a2 - b2);
                double c0 = -a2 * a2 * a2 * local.X * local.X;
                float[] realRoots = new float[4];
                int rootCount = 0;
                var candidate = new IxtadorPoint();
                float[] coefficients = { (float)c4, (float)c3, (float)c2, (float)c1, (float)c0 };
                ComplexNumber[] roots = null;
                // When c1, c2 and c3 are all zero, no roots are sought, and only the end points
                // and the ray hit are compared.
                if (c1 != 0 || c2 != 0 || c3 != 0)
                {
                    roots = ShapeHelper.SolvePolynomial(coefficients);
                    for (int i = 0; i < roots.Length; i++)
                    {
                        if (roots[i].Imaginary == 0)
                        {
                            realRoots[rootCount] = (float)roots[i].Real;
                            rootCount++;
                        }
                    }
                }

                double dist;
                double startX = radiusX * Math.Cos(startAngle);
                double startY = radiusY * Math.Sin(startAngle);
                double endX = radiusX * Math.Cos(startAngle + sweepAngle);
                double endY = radiusY * Math.Sin(startAngle + sweepAngle);
                minDist = ShapeHelper.Distance(local, (float)startX, (float)startY);
                double endDist = ShapeHelper.Distance(local, (float)endX, (float)endY);
                if (minDist > endDist)
                {
                    minDist = endDist;
                }

                for (int i = 0; i < rootCount; i++)
                {
                    // y is recovered from x²/a² + y²/b² = 1. Abs keeps the root defined when
                    // rounding makes 1 − x²/a² slightly negative.
                    double curY = radiusY * Math.Sqrt(Math.Abs(1 - realRoots[i] * realRoots[i] / a2));
                    candidate.X = realRoots[i];
                    candidate.Y = (float)curY;
                    // A root counts only if its point lies in the arc's angle range and the line
                    // from it to the query runs along the ellipse normal, in either direction,
                    // within 0.001 rad. The normal at (x, y) points along (x·b², y·a²). This
                    // filters out roots that are not real normal feet.
                    if (ShapeHelper.IsInAngleRange((float)ShapeHelper.EllipseAngle(candidate, radiusX, radiusY), startAngle, sweepAngle))
                    {
                        double normalAngle = Math.Atan2(curY * a2, realRoots[i] * b2);
                        double pointAngle = Math.Atan2(local.Y - curY, local.X - realRoots[i]);
                        if (ShapeHelper.IsEqual(normalAngle, pointAngle, 0.001) || ShapeHelper.IsEqual(normalAngle + Math.PI, pointAngle, 0.001) || ShapeHelper.IsEqual(normalAngle - Math.PI, pointAngle, 0.001))
                        {
                            dist = ShapeHelper.Distance(local, realRoots[i], (float)curY);
                            if (dist < minDist)
                            {
                                minDist = dist;
                            }
                        }
                    }

                    // The mirrored point (x, −y) is tested the same way, with continue skipping it
                    // when the normal does not match.
                    curY = -curY;
                    candidate.X = realRoots[i];
                    candidate.Y = (float)curY;
                    if (ShapeHelper.IsInAngleRange((float)ShapeHelper.EllipseAngle(candidate, radiusX, radiusY), startAngle, sweepAngle))
                    {
                        double normalAngle = Math.Atan2(curY * a2, realRoots[i] * b2);
                        double pointAngle = Math.Atan2(local.Y - curY, local.X - realRoots[i]);
                        if (!ShapeHelper.IsEqual(normalAngle, pointAngle, 0.001)
                            && !ShapeHelper.IsEqual(normalAngle + Math.PI, pointAngle, 0.001)
                            && !ShapeHelper.IsEqual(normalAngle - Math.PI, pointAngle, 0.001))
                        {
                            continue;
                        }
                        dist = ShapeHelper.Distance(local, realRoots[i], (float)curY);
                        if (dist < minDist)
                        {
                            minDist = dist;
                        }
                    }
                }

                float radialDist;
                // The hit on the ray from the centre is one more candidate for the minimum; it is
                // used only when it lies in the arc.
                if (GetRadialDistance(local, radiusX, radiusY, startAngle, sweepAngle, out radialDist) && radialDist < minDist)
                {
                    minDist = radialDist;
                }
                return (float)minDist;
            }

            // For circles, a full sweep or a point whose direction lies in the range is |centre
            // distance − radius| away. Otherwise the nearer end point gives the distance.
            if (Math.Abs(sweepAngle) >= 2 * Math.PI)
            {
                return Math.Abs(ShapeHelper.Distance(local, 0, 0) - radiusX);
            }
            if (ShapeHelper.IsInAngleRange(ShapeHelper.Angle(0, 0, local), startAngle, sweepAngle))
            {
                return Math.Abs(ShapeHelper.Distance(local, 0, 0) - radiusX);
            }
            float startDist = ShapeHelper.Distance(local, (float)(radiusX * Math.Cos(startAngle)), (float)(radiusX * Math.Sin(startAngle)));
            float endDistance = ShapeHelper.Distance(local, (float)(radiusX * Math.Cos(startAngle + sweepAngle)), (float)(radiusX * Math.Sin(startAngle + sweepAngle)));
            if (!(startDist > endDistance))
            {
                return startDist;
            }
            return endDistance;
        }

        /// <summary>
        /// Finds where the ray from the ellipse centre through point meets the axis-aligned
        /// ellipse. The point t·(px, py) lies on the ellipse when t²(b²px² + a²py²) − a²b² = 0,
        /// giving t = ±√(a²b²/(b²px² + a²py²)). Hits inside the angle range are measured, the
        /// nearer is returned through distance, and false means neither was in range. Example: a =
        /// 4, b = 2 and point (1, 0) give t = ±4, hits (±4, 0) and distances 3 and 5, so 3.
        /// </summary>
        static bool GetRadialDistance(Point3D point, float radiusX, float radiusY, float startAngle, float sweepAngle, out float distance)
        {
            float[] distances = new float[2];
            float a = radiusY * radiusY * (point.X * point.X) + radiusX * radiusX * (point.Y * point.Y);
            float b = 0;
            float c = -radiusX * radiusX * radiusY * radiusY;
            float[] coefficients = { a, b, c };
            // At the centre the ray has no direction, so radiusY, the semi-axis along local Y, is
            // returned as the distance.
            if (ShapeHelper.IsSame(point, 0, 0))
            {
                distance = radiusY;
                return true;
            }
            if (a != 0 || b != 0)
            {
                ComplexNumber[] roots = ShapeHelper.SolvePolynomial(coefficients);
                int count = 0;
                for (int i = 0; i < roots.Length; i++)
                {
                    if (roots[i].Imaginary == 0)
                    {
                        var candidate = new IxtadorPoint();
                        candidate.X = (float)roots[i].Real * point.X;
                        candidate.Y = (float)roots[i].Real * point.Y;
                        if (ShapeHelper.IsInAngleRange((float)ShapeHelper.EllipseAngle(candidate, radiusX, radiusY), startAngle, sweepAngle))
                        {
                            distances[count] = ShapeHelper.Distance(candidate, new IxtadorPoint(point.X, point.Y, point.Z));
                            count++;
                        }
                    }
                }
                // One in-range hit sits in slot 0; with two hits the smaller distance is kept.
                distance = distances[0];
                if (count == 2 && distances[count - 1] < distance)
                {
                    distance = distances[count - 1];
                }
                return count > 0;
            }
            distance = 0;
            return false;
        }

        /// <summary>
        /// The control points form a chain of cubic segments that share end points: points 0–3,
        /// then 3–6, then 6–9 and so on. Example: seven points give two segments, and fewer than
        /// four give float.MaxValue.
        /// </summary>
        static float GetDistance(Degree3BezierShape shape, Point3D point)
        {
            IList<Point3D> points = shape.ControlPoints;
            float minDist = float.MaxValue;
            int index = 0;
            while (index < points.Count - 3)
            {
                float dist = GetBezierDistance(points[index], points[index + 1], points[index + 2], points[index + 3], point);
                if (dist < minDist)
                {
                    minDist = dist;
                }
                index += 3;
            }
            return minDist;
        }

        /// <summary>
        /// Samples the cubic at t = 0, 0.01, 0.02 and so on while t &lt; 1, and returns the
        /// distance to the nearest sample rather than to the exact curve.
        /// </summary>
        static float GetBezierDistance(Point3D p0, Point3D p1, Point3D p2, Point3D p3, Point3D point)
        {
            float x, y;
            float step = 0.01f;
            float dist;
            float minDist = float.MaxValue;
            float t = 0;
            while (t < 1)
            {
                // This is the Bernstein form of the cubic: (1−t)³P0 + 3t(1−t)²P1 + 3t²(1−t)P2 +
                // t³P3.
                x = (1 - t) * (1 - t) * (1 - t) * p0.X + 3 * t * (1 - t) * (1 - t) * p1.X + 3 * t * t * (1 - t) * p2.X + t * t * t * p3.X;
                y = (1 - t) * (1 - t) * (1 - t) * p0.Y + 3 * t * (1 - t) * (1 - t) * p1.Y + 3 * t * t * (1 - t) * p2.Y + t * t * t * p3.Y;
                dist = ShapeHelper.Distance(point, x, y);
                if (dist < minDist)
                {
                    minDist = dist;
                }
                t += step;
            }
            return minDist;
        }

        static float GetDistance(DynamicTextShape shape, Point3D point)
        {
            Matrix matrix = shape.GetMatrix();
            return GetDistance(shape.GetTextData(), matrix, point);
        }

        static float GetDistance(DynamicArcTextShape shape, Point3D point)
        {
            Matrix matrix = shape.GetMatrix();
            return GetDistance(shape.GetTextData(), matrix, point);
        }

        static float GetDistance(ArcTextShape shape, Point3D point)
        {
            Matrix matrix = shape.GetMatrix();
            return GetDistance(shape.GetTextData(), matrix, point);
        }

        /// <summary>
        /// Returns the distance to the nearest drill point; a drill with no points keeps
        /// float.MaxValue.
        /// </summary>
        static float GetDistance(DrillShape shape, Point3D point)
        {
            float minDist = float.MaxValue;
            float dist;
            foreach (Point3D drillPoint in shape.Points)
            {
                dist = ShapeHelper.Distance(point, drillPoint.X, drillPoint.Y);
                if (minDist > dist)
                {
                    minDist = dist;
                }
            }
            return minDist;
        }

        /// <summary>
        /// The image is an axis-aligned rectangle spanning downward from Location by Height. The
        /// query point is turned by −Angle about Location into that frame, and a point inside
        /// counts as distance 0.
        /// </summary>
        static float GetDistance(RasterImageShape shape, Point3D point)
        {
            IxtadorRectangle rect = ShapeHelper.CreateRectangle(shape.Location.X, shape.Location.X + shape.Width, shape.Location.Y - shape.Height, shape.Location.Y);
            IxtadorPoint localPoint = new IxtadorPoint(point.X, point.Y);
            localPoint.Rotate(-shape.Angle, new IxtadorPoint(shape.Location.X, shape.Location.Y));
            if (rect.Contains(localPoint))
            {
                return 0;
            }
            // Rotation preserves lengths, so edge distances measured in the unrotated frame equal
            // those in drawing space.
            IxtadorPoint corner1 = new IxtadorPoint(rect.P1.X, rect.P1.Y, rect.P1.Z);
            IxtadorPoint corner2 = new IxtadorPoint(rect.P2.X, rect.P1.Y);
            IxtadorPoint corner3 = new IxtadorPoint(rect.P2.X, rect.P2.Y, rect.P2.Z);
            IxtadorPoint corner4 = new IxtadorPoint(rect.P1.X, rect.P2.Y);
            float distance = ShapeHelper.DistanceToSegment(localPoint, corner1, corner2);
            distance = Math.Min(ShapeHelper.DistanceToSegment(localPoint, corner2, corner3), distance);
            distance = Math.Min(ShapeHelper.DistanceToSegment(localPoint, corner3, corner4), distance);
            distance = Math.Min(ShapeHelper.DistanceToSegment(localPoint, corner4, corner1), distance);
            return distance;
        }

        /// <summary>
        /// Recurses through GetDistance for each child, so nested groups and manipulator shapes are
        /// handled too. An empty group returns float.MaxValue.
        /// </summary>
        static float GetDistance(GroupShape groupShape, Point3D point)
        {
            float minDist = float.MaxValue;

            foreach (ScanShape shape in groupShape.Shapes)
            {
                float retVal = GetDistance(shape, point);
                if (minDist > retVal)
                {
                    minDist = retVal;
                }
            }

            return minDist;
        }

        /// <summary>
        /// True when the shape's outline crosses the selection box edges; lying fully inside does
        /// not count. The box is copied into a IxtadorRectangle for the helpers that expect one. Dots
        /// and drills never cross, and unlisted types return false.
        /// </summary>
        static bool IsCrossing(ScanShape shape, BoundingBox boundingBox)
        {
            bool isCrossing = false;
            var manipulator = shape as IScanShapeManipulator;
            if (manipulator != null)
            {
                isCrossing = manipulator.IsCrossing(boundingBox);
            }
            else
            {
                // P1 receives the minimum corner and P2 the maximum, and the per-type tests read
                // them as left/bottom and right/top.
                IxtadorRectangle bounding = new IxtadorRectangle();
                bounding.P1.X = boundingBox.MinPoint.X;
                bounding.P1.Y = boundingBox.MinPoint.Y;
                bounding.P2.X = boundingBox.MaxPoint.X;
                bounding.P2.Y = boundingBox.MaxPoint.Y;
                switch (shape.ShapeType)
                {
                    case ScanShapeType.Dot:
                        isCrossing = false;
                        break;
                    // Polylines, lines and dash lines test their segments against the BoundingBox
                    // directly through IntersectsSegment.
                    case ScanShapeType.Polyline:
                        isCrossing = IsCrossing((PolylineShape)shape, boundingBox);
                        break;
                    case ScanShapeType.Arc:
                        isCrossing = IsCrossing((ArcShape)shape, bounding);
                        break;
                    case ScanShapeType.Circle:
                        isCrossing = IsCrossing((CircleShape)shape, bounding);
                        break;
                    case ScanShapeType.Ellipse:
                        isCrossing = IsCrossing((EllipseShape)shape, bounding);
                        break;
                    case ScanShapeType.EllipticalArc:
                        isCrossing = IsCrossing((EllipticalArcShape)shape, bounding);
                        break;
                    case ScanShapeType.Line:
                        var line = (LineShape)shape;
                        isCrossing = boundingBox.IntersectsLine(line.Start, line.End);
                        break;
                    case ScanShapeType.Degree3Bezier:
                        isCrossing = IsCrossing((Degree3BezierShape)shape, bounding);
                        break;
                    case ScanShapeType.DynamicText:
                        isCrossing = IsCrossing((DynamicTextShape)shape, bounding);
                        break;
                    case ScanShapeType.DynamicArcText:
                        isCrossing = IsCrossing((DynamicArcTextShape)shape, bounding);
                        break;
                    case ScanShapeType.Text:
                        isCrossing = IsCrossing((TextShape)shape, bounding);
                        break;
                    case ScanShapeType.Spiral:
                        isCrossing = IsCrossing((SpiralShape)shape, bounding);
                        break;
                    case ScanShapeType.DataMatrixBarcode:
                    case ScanShapeType.LinearBarcode:
                    case ScanShapeType.QRCodeBarcode:
                    case ScanShapeType.MicroQRCodeBarcode:
                    case ScanShapeType.PDF417Barcode:
                    case ScanShapeType.MacroPDF417Barcode:
                        isCrossing = IsBarcodeCrossing(shape, bounding);
                        break;
                    case ScanShapeType.Hatch:
                        isCrossing = IsCrossing((HatchShape)shape, bounding);
                        break;
                    case ScanShapeType.RasterImage:
                        isCrossing = IsCrossing((RasterImageShape)shape, bounding);
                        break;
                    case ScanShapeType.Drill:
                        isCrossing = IsCrossing((DrillShape)shape, bounding);
                        break;
                    case ScanShapeType.DashLine:
                        var dashLine = (DashLineShape)shape;
                        isCrossing = boundingBox.IntersectsLine(dashLine.StartPoint, dashLine.EndPoint);
                        break;
                    case ScanShapeType.Group:
                        isCrossing = IsCrossing((GroupShape)shape, bounding);
                        break;
                    default:
                        break;
                }
            }
            return isCrossing;
        }

        /// <summary>
        /// Z is dropped; only the X and Y of each end reach IntersectsSegment.
        /// </summary>
        private static bool IntersectsLine(this BoundingBox boundingBox, Point3D start, Point3D end)
        {
            return boundingBox.IntersectsSegment(start.X, start.Y, end.X, end.Y);
        }

        /// <summary>
        /// Tests the four box edges against the full circle, treated as an ellipse with equal radii
        /// and a 2π sweep, and returns true as soon as one edge meets it. A circle wholly inside
        /// the box, or a box wholly inside the circle, touches no edge and gives false.
        /// </summary>
        static bool IsCrossing(CircleShape shape, IxtadorRectangle rect)
        {
            float radiusX = shape.Radius;
            float radiusY = shape.Radius;
            IxtadorPoint center = new IxtadorPoint(shape.Center.X, shape.Center.Y, shape.Center.Z);
            float angle = 0;
            float startAngle = shape.StartAngle;
            float sweepAngle = 2 * (float)Math.PI;
            float left = rect.P1.X;
            float bottom = rect.P1.Y;
            float right = rect.P2.X;
            float top = rect.P2.Y;
            IxtadorPoint corner1 = new IxtadorPoint(left, bottom, 0);
            IxtadorPoint corner2 = new IxtadorPoint(left, top, 0);
            IxtadorPoint corner3 = new IxtadorPoint(right, top, 0);
            IxtadorPoint corner4 = new IxtadorPoint(right, bottom, 0);
            corner1.Rotate(-angle, center);
            corner2.Rotate(-angle, center);
            corner3.Rotate(-angle, center);
            corner4.Rotate(-angle, center);
            if (IsEllipseCrossLine(radiusX, radiusY, center, startAngle, sweepAngle, corner1, corner2))
            {
                return true;
            }
            if (IsEllipseCrossLine(radiusX, radiusY, center, startAngle, sweepAngle, corner2, corner3))
            {
                return true;
            }
            if (IsEllipseCrossLine(radiusX, radiusY, center, startAngle, sweepAngle, corner3, corner4))
            {
                return true;
            }
            if (IsEllipseCrossLine(radiusX, radiusY, center, startAngle, sweepAngle, corner4, corner1))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For each box edge, solves the circle for the two angles where it meets that edge's line:
        /// ±acos for the vertical edges and asin and π − asin for the horizontal ones. A hit needs
        /// the angle to lie in the arc and the other coordinate to lie within the edge. Example:
        /// radius 5 at the origin and left = 3 give acos(0.6) ≈ 0.927 and the points (3, ±4).
        /// </summary>
        static bool IsCrossing(ArcShape shape, IxtadorRectangle rect)
        {
            float radiusX = shape.Radius;
            float radiusY = shape.Radius;
            float centerX = shape.Center.X;
            float centerY = shape.Center.Y;
            float angle = 0;
            float startAngle = shape.StartAngle;
            float sweepAngle = shape.SweepAngle;
            float left = rect.P1.X;
            float bottom = rect.P1.Y;
            float right = rect.P2.X;
            float top = rect.P2.Y;

            float angle1 = (float)Math.Acos((left - centerX) / radiusX);
            float angle2 = (float)(-Math.Acos((left - centerX) / radiusX));
            if (ShapeHelper.IsInArc(angle1 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerY + radiusY * (float)Math.Sin(angle1), bottom, top))
            {
                return true;
            }
            if (ShapeHelper.IsInArc(angle2 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerY + radiusY * (float)Math.Sin(angle2), bottom, top))
            {
                return true;
            }

            angle1 = (float)Math.Acos((right - centerX) / radiusX);
            angle2 = (float)(-Math.Acos((right - centerX) / radiusX));
            if (ShapeHelper.IsInArc(angle1 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerY + radiusY * (float)Math.Sin(angle1), bottom, top))
            {
                return true;
            }
            if (ShapeHelper.IsInArc(angle2 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerY + radiusY * (float)Math.Sin(angle2), bottom, top))
            {
                return true;
            }

            angle1 = (float)Math.Asin((bottom - centerY) / radiusY);
            angle2 = (float)(Math.PI - Math.Asin((bottom - centerY) / radiusY));
            if (ShapeHelper.IsInArc(angle1 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerX + radiusX * (float)Math.Cos(angle1), left, right))
            {
                return true;
            }
            if (ShapeHelper.IsInArc(angle2 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerX + radiusX * (float)Math.Cos(angle2), left, right))
            {
                return true;
            }

            angle1 = (float)Math.Asin((top - centerY) / radiusY);
            angle2 = (float)(Math.PI - Math.Asin((top - centerY) / radiusY));
            if (ShapeHelper.IsInArc(angle1 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerX + radiusX * (float)Math.Cos(angle1), left, right))
            {
                return true;
            }
            if (ShapeHelper.IsInArc(angle2 - angle, startAngle, sweepAngle) && ShapeHelper.IsBetween(centerX + radiusX * (float)Math.Cos(angle2), left, right))
            {
                return true;
            }
            return false;
        }

        static bool IsCrossing(EllipticalArcShape shape, IxtadorRectangle rect)
        {
            return IsEllipseCrossRectangle(shape.MajorRadius, shape.Ratio, shape.Center, shape.Angle, shape.StartAngle, shape.SweepAngle, rect);
        }

        /// <summary>
        /// A full ellipse is passed on with a ±2π sweep, negative when Clockwise.
        /// </summary>
        static bool IsCrossing(EllipseShape shape, IxtadorRectangle rect)
        {
            float sweepAngle = shape.Clockwise ? -2 * (float)Math.PI : 2 * (float)Math.PI;
            return IsEllipseCrossRectangle(shape.MajorRadius, shape.Ratio, shape.Center, shape.Angle, shape.StartAngle, sweepAngle, rect);
        }

        /// <summary>
        /// Walks the segments in the same order as the polyline distance code, with the closing
        /// segment first when Closed, and returns on the first segment that meets the box. Fewer
        /// than two points form no segment and give false.
        /// </summary>
        static bool IsCrossing(PolylineShape shape, BoundingBox boundingBox)
        {
            int startPoint;
            int endPoint;
            if (shape.Closed)
            {
                startPoint = shape.PointList.Count - 1;
                endPoint = 0;
            }
            else
            {
                startPoint = 0;
                endPoint = 1;
            }
            if (startPoint < 0 || startPoint == endPoint)
            {
                return false;
            }
            while (endPoint < shape.PointList.Count)
            {
                if (boundingBox.IntersectsLine(shape.PointList[startPoint], shape.PointList[endPoint]))
                {
                    return true;
                }

                int tmp = endPoint;
                endPoint = tmp + 1;
                startPoint = tmp;
            }

            return false;
        }

        /// <summary>
        /// Uses the same seven-float records as the hatch distance code. Draw records are tested as
        /// straight segments and kind-2 records as arcs.
        /// </summary>
        static bool IsCrossing(HatchShape shape, IxtadorRectangle rect)
        {
            float[] hatchdata = shape.ToArray();
            float x_start = 0;
            float y_start = 0;
            float x_end, y_end;
            float z_start = 0;
            float z_end;
            for (long j = 0; j < hatchdata.Length; j += 7)
            {
                if (hatchdata[j] == 0)//vector
                {
                    x_end = x_start + hatchdata[j + 2];
                    y_end = y_start + hatchdata[j + 3];
                    z_end = z_start + hatchdata[j + 4];
                    if (ShapeHelper.IsLineCrossRectangle(x_start, y_start, x_end, y_end, rect))
                    {
                        return true;
                    }

                    x_start = x_end;
                    y_start = y_end;
                    z_start = z_end;
                }
                else if (hatchdata[j] == 1)
                {
                    x_start += hatchdata[j + 2];
                    y_start += hatchdata[j + 3];
                    z_start += hatchdata[j + 4];
                }
                else if (hatchdata[j] == 2)//Hatch.bulge
                {
                    // Elements 2 to 6 of a kind-2 record, together with the pen position, build
                    // the arc. The pen then moves by the record's relative end before the arc is
                    // tested.
                    IxtadorEllipticalArc earc = ShapeHelper.CreateArcFromBulge(x_start, y_start, z_start, hatchdata[j + 2], hatchdata[j + 3], hatchdata[j + 4], hatchdata[j + 5], hatchdata[j + 6]);
                    var ptList = new List<IxtadorPoint>();
                    x_start += hatchdata[j + 2];
                    y_start += hatchdata[j + 3];
                    z_start += hatchdata[j + 4];
                    if (earc != null)
                    {
                        // The arc is flattened into ten chords at equal steps of SweepAngle/10
                        // from StartAngle to the end angle, using RadiusX for both coordinates.
                        float stepLen = earc.SweepAngle / 10;
                        double ptX;
                        double ptY;
                        float ptZ = earc.Center.Z;
                        ptX = earc.Center.X + earc.RadiusX * Math.Cos(earc.StartAngle);
                        ptY = earc.Center.Y + earc.RadiusX * Math.Sin(earc.StartAngle);
                        ptList.Add(new IxtadorPoint((float)ptX, (float)ptY, ptZ));
                        for (int tag = 1; tag < 10; tag++)
                        {
                            ptX = earc.Center.X + earc.RadiusX * Math.Cos(earc.StartAngle + tag * stepLen);
                            ptY = earc.Center.Y + earc.RadiusX * Math.Sin(earc.StartAngle + tag * stepLen);
                            ptList.Add(new IxtadorPoint((float)ptX, (float)ptY, ptZ));
                        }
                        ptX = earc.Center.X + earc.RadiusX * Math.Cos(earc.StartAngle + earc.SweepAngle);
                        ptY = earc.Center.Y + earc.RadiusX * Math.Sin(earc.StartAngle + earc.SweepAngle);
                        ptList.Add(new IxtadorPoint((float)ptX, (float)ptY, ptZ));

                        int index = 1;
                        while (index < ptList.Count)
                        {
                            if (ShapeHelper.IsLineCrossRectangle(ptList[index - 1].X, ptList[index - 1].Y, ptList[index].X, ptList[index].Y, rect))
                            {
                                return true;
                            }
                            index += 1;
                        }
                    }
                    j += 7;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the barcode's rotated box from GetBarcodeOutline is tested, not its individual
        /// modules.
        /// </summary>
        static bool IsBarcodeCrossing(ScanShape shape, IxtadorRectangle rect)
        {
            if (ShapeHelper.IsCrossRectangle(GetBarcodeOutline(shape), rect))
            {
                return true;
            }
            return false;
        }

        static bool IsCrossing(TextShape shape, IxtadorRectangle rect)
        {
            Matrix matrix = shape.GetMatrix();
            return IsCrossing(shape.GetTextData(), matrix, rect);
        }

        /// <summary>
        /// Only stroke segments are tested, so dots never make text cross. The matrix is disposed
        /// after mapping, as in the text distance code.
        /// </summary>
        static bool IsCrossing(int[] textData, Matrix matrix, IxtadorRectangle rect)
        {
            PointF[] dots = null;
            PointF[] lines = ShapeHelper.GetTextPoints(textData, matrix, ref dots);
            matrix.Dispose();
            for (int i = 0; i < lines.Length; i += 2)
            {
                PointF start = lines[i];
                PointF end = lines[i + 1];
                if (ShapeHelper.IsLineCrossRectangle(start.X, start.Y, end.X, end.Y, rect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// First the optional full rings are tested, then the spiral body is walked inward. The
        /// walk covers only the turns whose radius falls between the box's nearest and farthest
        /// distances from the centre. Direction and phase follow Clockwise and InsideOut as in the
        /// spiral tracing code.
        /// </summary>
        static bool IsCrossing(SpiralShape spiral, IxtadorRectangle rect)
        {
            if (spiral.OuterRadius > 0 && spiral.OuterRevolutions > 0)
            {
                if (IsCircleCrossRectangle(spiral.Center, spiral.OuterRadius, rect))
                {
                    return true;
                }
            }
            if (spiral.InnerRadius > 0 && spiral.InnerRevolutions > 0)
            {
                if (IsCircleCrossRectangle(spiral.Center, spiral.InnerRadius, rect))
                {
                    return true;
                }
            }

            float pitch = spiral.Pitch;
            float startAngle = spiral.StartAngle;
            float innerTurns = spiral.InnerRadius / pitch;
            float outerTurns = spiral.OuterRadius / pitch;
            float centerX = spiral.Center.X;
            float centerY = spiral.Center.Y;
            int direction = (spiral.InsideOut ? spiral.Clockwise : !spiral.Clockwise) ? -1 : 1;
            float startX = spiral.OuterRadius * (float)Math.Cos(startAngle);
            float phase = (float)(Math.Atan2(direction * spiral.OuterRadius * (float)Math.Sin(startAngle) / pitch / outerTurns, startX / pitch / outerTurns) - 2 * Math.PI * (spiral.InsideOut ? innerTurns : outerTurns));

            // The corners form a closed ring: index 4 repeats index 0, so edge i runs from
            // corners[i] to corners[i + 1] for i = 0 to 3.
            IxtadorPoint[] corners = new IxtadorPoint[5];
            corners[0] = rect.P1;
            corners[1] = new IxtadorPoint(rect.P2.X, rect.P1.Y);
            corners[2] = rect.P2;
            corners[3] = new IxtadorPoint(rect.P1.X, rect.P2.Y);
            corners[4] = rect.P1;

            float maxTurns = 0;
            float minTurns = outerTurns;
            float turns, lastX, lastY;
            IxtadorPoint intersection;
            float tolerance, angleStep, turnStep;
            // The turn window comes from the box's nearest and farthest distances to the centre,
            // widened to whole turns. Example: Pitch 1 with nearest 2.4 and farthest 5.7 gives
            // turns 2 to 6 before clamping.
            for (int i = 0; i < 4; i++)
            {
                Point3D edgeStart = new Point3D(corners[i].X, corners[i].Y, corners[i].Z);
                Point3D edgeEnd = new Point3D(corners[i + 1].X, corners[i + 1].Y, corners[i + 1].Z);
                float farDist = Math.Max(ShapeHelper.Distance(spiral.Center, edgeStart), ShapeHelper.Distance(spiral.Center, edgeEnd));
                float nearDist = ShapeHelper.DistanceToSegment(spiral.Center, edgeStart, edgeEnd);
                maxTurns = (float)Math.Max(maxTurns, Math.Ceiling(farDist / pitch));
                minTurns = (float)Math.Min(minTurns, Math.Floor(nearDist / pitch));
            }
            // Clamping keeps the walk on the drawn spiral. If minTurns ends above maxTurns, the
            // loop below does not run and the result is false.
            maxTurns = Math.Min(maxTurns, outerTurns);
            minTurns = Math.Max(minTurns, innerTurns);

            turns = maxTurns;
            // The walk starts at maxTurns and moves inward, each chord running from the previous
            // sample to the next.
            lastX = centerX + pitch * turns * (float)Math.Cos(2 * Math.PI * turns + phase);
            lastY = centerY + direction * pitch * turns * (float)Math.Sin(2 * Math.PI * turns + phase);
            intersection = new IxtadorPoint();
            // Steps of angleStep/turns keep the chords about the same length. With tolerance
            // Pitch/10, acos(0.9) ≈ 0.451 rad, so each chord covers about 0.45·Pitch of arc at any
            // radius. Example: at turns 5 the step is about 0.0144 turns, roughly 5.2°.
            tolerance = pitch / 10;
            angleStep = (float)Math.Abs(Math.Acos(1 - tolerance / pitch)) / (2 * (float)Math.PI);
            turnStep = angleStep / turns;
            turns -= turnStep;
            while (turns >= minTurns)
            {
                float curX = centerX + pitch * turns * (float)Math.Cos(2 * Math.PI * turns + phase);
                float curY = centerY + direction * pitch * turns * (float)Math.Sin(2 * Math.PI * turns + phase);
                for (int i = 0; i < 4; i++)
                {
                    IntersectionTypes type = ShapeHelper.Intersect(lastX, lastY, curX, curY, corners[i], corners[i + 1], intersection);
                    // A hit counts only when it lies on both the spiral chord and the box edge;
                    // results flagged Extended lie on an extension of one of them.
                    if (type != IntersectionTypes.None && (type & IntersectionTypes.Extended) == 0)
                    {
                        return true;
                    }
                }
                lastX = curX;
                lastY = curY;
                turnStep = angleStep / turns;
                turns -= turnStep;
            }
            return false;
        }

        /// <summary>
        /// Tests each cubic segment of the control-point chain, reusing one four-point list that is
        /// cleared between segments, and stops at the first segment that meets an edge. Fewer than
        /// four points give false.
        /// </summary>
        static bool IsCrossing(Degree3BezierShape shape, IxtadorRectangle rect)
        {
            bool isCrossing = false;
            IList<Point3D> points = shape.ControlPoints;
            var bezier = new List<IxtadorPoint>();
            int index = 0;
            while (index < points.Count - 3)
            {
                bezier.Add(new IxtadorPoint(points[index].X, points[index].Y, points[index].Z));
                bezier.Add(new IxtadorPoint(points[index + 1].X, points[index + 1].Y, points[index + 1].Z));
                bezier.Add(new IxtadorPoint(points[index + 2].X, points[index + 2].Y, points[index + 2].Z));
                bezier.Add(new IxtadorPoint(points[index + 3].X, points[index + 3].Y, points[index + 3].Z));
                isCrossing = IsBezierCrossRectangle(bezier, rect);
                if (isCrossing)
                {
                    break;
                }
                bezier.Clear();
                index += 3;
            }
            return isCrossing;
        }

        static bool IsCrossing(DynamicTextShape shape, IxtadorRectangle rect)
        {
            Matrix matrix = shape.GetMatrix();
            return IsCrossing(shape.GetTextData(), matrix, rect);
        }

        static bool IsCrossing(DynamicArcTextShape shape, IxtadorRectangle rect)
        {
            Matrix matrix = shape.GetMatrix();
            return IsCrossing(shape.GetTextData(), matrix, rect);
        }

        /// <summary>
        /// Builds the image's corners from Location, across Width and down Height, turns them by
        /// Angle about Location, and tests the four edges, wrapping from corner 3 back to corner 0.
        /// </summary>
        static bool IsCrossing(RasterImageShape shape, IxtadorRectangle rect)
        {
            IxtadorPoint[] corners = new IxtadorPoint[4];
            IxtadorPoint origin = new IxtadorPoint(shape.Location.X, shape.Location.Y);
            corners[0] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[1] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[2] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[3] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[1].Offset(shape.Width, 0);
            corners[2].Offset(shape.Width, -shape.Height);
            corners[3].Offset(0, -shape.Height);
            foreach (IxtadorPoint corner in corners)
            {
                corner.Rotate(shape.Angle, origin);
            }
            for (int i = 0; i < 4; i++)
            {
                if (ShapeHelper.IsLineCrossRectangle(rect, corners[i], corners[(i + 1) % 4]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drill shapes never report a crossing; their selection rests on IsInside.
        /// </summary>
        static bool IsCrossing(DrillShape shape, IxtadorRectangle rect)
        {
            return false;
        }

        /// <summary>
        /// Only the group's overall bounding rectangle is compared with the box. The result is
        /// false when the group reports no bounding rectangle.
        /// </summary>
        static bool IsCrossing(GroupShape shape, IxtadorRectangle rect)
        {
            bool isCrossing = false;
            IxtadorRectangle groupRect = new IxtadorRectangle();
            if (shape.GetBoundingRectangle(groupRect))
            {
                isCrossing = ShapeHelper.IsCrossRectangle(rect, groupRect);
            }
            return isCrossing;
        }

        /// <summary>
        /// Dispatch for IsInBoundingBox. The result is true only when the shape fits the box by its
        /// type's test, and false for unlisted types.
        /// </summary>
        static bool IsInside(ScanShape shape, BoundingBox boundingBox)
        {
            bool isIn = false;
            var manipulator = shape as IScanShapeManipulator;
            if (manipulator != null)
            {
                isIn = manipulator.IsInside(boundingBox);
            }
            else
            {
                IxtadorRectangle bounding = new IxtadorRectangle();
                bounding.P1.X = boundingBox.MinPoint.X;
                bounding.P1.Y = boundingBox.MinPoint.Y;
                bounding.P2.X = boundingBox.MaxPoint.X;
                bounding.P2.Y = boundingBox.MaxPoint.Y;
                switch (shape.ShapeType)
                {
                    case ScanShapeType.Dot:
                        var dotShape = (DotShape)shape;
                        // A dot is inside when its point is within the box, as
                        // BoundingBox.Contains decides.
                        isIn = boundingBox.Contains(dotShape.X, dotShape.Y);
                        break;
                    case ScanShapeType.Polyline:
                        isIn = IsInside((PolylineShape)shape, bounding);
                        break;
                    case ScanShapeType.Arc:
                        var arcShape = (ArcShape)shape;
                        var arcBound = new BoundingBox();
                        // Arcs and circles compare their own bounding boxes with the box. A null
                        // conversion leaves the result false.
                        arcShape.GetBoundingBox(arcBound);
                        IxtadorRectangle arcRect = ToRectangle(arcBound);
                        if (arcRect != null)
                        {
                            isIn = IsInside(arcRect, bounding);
                        }
                        break;
                    case ScanShapeType.Circle:
                        var circleShape = (CircleShape)shape;
                        var circleBound = new BoundingBox();
                        circleShape.GetBoundingBox(circleBound);
                        IxtadorRectangle circleRect = ToRectangle(circleBound);
                        if (circleRect != null)
                        {
                            isIn = IsInside(circleRect, bounding);
                        }
                        break;
                    case ScanShapeType.Ellipse:
                        isIn = IsInside((EllipseShape)shape, bounding);
                        break;
                    case ScanShapeType.EllipticalArc:
                        isIn = IsInside((EllipticalArcShape)shape, bounding);
                        break;
                    case ScanShapeType.Line:
                        isIn = IsInside((LineShape)shape, bounding);
                        break;
                    case ScanShapeType.Degree3Bezier:
                        isIn = IsInside((Degree3BezierShape)shape, bounding);
                        break;
                    case ScanShapeType.DynamicText:
                        isIn = IsInside((DynamicTextShape)shape, bounding);
                        break;
                    case ScanShapeType.DynamicArcText:
                        isIn = IsInside((DynamicArcTextShape)shape, bounding);
                        break;
                    case ScanShapeType.Text:
                        isIn = IsInside((TextShape)shape, bounding);
                        break;
                    case ScanShapeType.Spiral:
                        isIn = IsInside((SpiralShape)shape, bounding);
                        break;
                    case ScanShapeType.DataMatrixBarcode:
                    case ScanShapeType.LinearBarcode:
                    case ScanShapeType.QRCodeBarcode:
                    case ScanShapeType.MicroQRCodeBarcode:
                    case ScanShapeType.PDF417Barcode:
                    case ScanShapeType.MacroPDF417Barcode:
                        isIn = IsBarcodeInside(shape, bounding);
                        break;
                    case ScanShapeType.Hatch:
                        isIn = IsInside((HatchShape)shape, bounding);
                        break;
                    case ScanShapeType.RasterImage:
                        isIn = IsInside((RasterImageShape)shape, bounding);
                        break;
                    case ScanShapeType.Drill:
                        isIn = IsInside((DrillShape)shape, bounding);
                        break;
                    case ScanShapeType.DashLine:
                        isIn = IsInside((DashLineShape)shape, bounding);
                        break;
                    case ScanShapeType.Group:
                        isIn = IsInside((GroupShape)shape, bounding);
                        break;
                    default:
                        break;
                }
            }
            return isIn;
        }

        /// <summary>
        /// Converts a BoundingBox into an IxtadorRectangle, with P2 rebuilt from MinPoint plus
        /// Width and Height. A null box gives null.
        /// </summary>
        static IxtadorRectangle ToRectangle(BoundingBox boundingBox)
        {
            IxtadorRectangle rect = null;
            if (boundingBox != null)
            {
                rect = new IxtadorRectangle();
                rect.P1 = new IxtadorPoint(boundingBox.MinPoint.X, boundingBox.MinPoint.Y);
                rect.P2 = new IxtadorPoint(boundingBox.MinPoint.X + boundingBox.Width, boundingBox.MinPoint.Y + boundingBox.Height);
            }
            return rect;
        }

        static bool IsInside(LineShape shape, IxtadorRectangle rect)
        {
            return IsInside(shape.Start.X, shape.Start.Y, shape.End.X, shape.End.Y, rect);
        }

        /// <summary>
        /// Both ends are tested inclusively. The box is convex, so a straight segment with both
        /// ends inside lies wholly inside.
        /// </summary>
        static bool IsInside(float x1, float y1, float x2, float y2, IxtadorRectangle rect)
        {
            bool isStartIn = false;
            bool isEndIn = false;
            if (x1 >= rect.P1.X && x1 <= rect.P2.X && y1 >= rect.P1.Y && y1 <= rect.P2.Y)
            {
                isStartIn = true;
            }
            if (x2 >= rect.P1.X && x2 <= rect.P2.X && y2 >= rect.P1.Y && y2 <= rect.P2.Y)
            {
                isEndIn = true;
            }
            return isStartIn & isEndIn;
        }

        /// <summary>
        /// Every vertex must be inside, edges included; by convexity the segments between them then
        /// are too. A polyline with no points counts as inside.
        /// </summary>
        static bool IsInside(PolylineShape shape, IxtadorRectangle rect)
        {
            int index = 0;
            while (index < shape.PointList.Count)
            {
                Point3D point = shape.PointList[index];
                if (!(point.X >= rect.P1.X) || !(point.X <= rect.P2.X) || !(point.Y >= rect.P1.Y) || !(point.Y <= rect.P2.Y))
                {
                    return false;
                }
                index += 1;
            }
            return true;
        }

        /// <summary>
        /// Both corners of inner must lie within outer, edges included.
        /// </summary>
        static bool IsInside(IxtadorRectangle inner, IxtadorRectangle outer)
        {
            return inner.P1.X >= outer.P1.X && inner.P1.X <= outer.P2.X
                && inner.P1.Y >= outer.P1.Y && inner.P1.Y <= outer.P2.Y
                && inner.P2.X >= outer.P1.X && inner.P2.X <= outer.P2.X
                && inner.P2.Y >= outer.P1.Y && inner.P2.Y <= outer.P2.Y;
        }

        /// <summary>
        /// Every draw segment must have both ends inside, and every arc record's bounding rectangle
        /// must fit; move records only shift the pen. An empty hatch array returns false.
        /// </summary>
        static bool IsInside(HatchShape shape, IxtadorRectangle rect)
        {
            float[] hatchdata = shape.ToArray();
            float x_start = 0;
            float y_start = 0;
            float x_end, y_end;
            float z_start = 0;
            if (hatchdata.Length != 0)
            {
                float z_end;
                for (long j = 0; j < hatchdata.Length; j += 7)
                {
                    if (hatchdata[j] == 0)//vector
                    {
                        x_end = x_start + hatchdata[j + 2];
                        y_end = y_start + hatchdata[j + 3];
                        z_end = z_start + hatchdata[j + 4];
                        bool isStartIn = false;
                        bool isEndIn = false;
                        if (x_start >= rect.P1.X && x_start <= rect.P2.X && y_start >= rect.P1.Y && y_start <= rect.P2.Y)
                        {
                            isStartIn = true;
                        }
                        if (x_end >= rect.P1.X && x_end <= rect.P2.X && y_end >= rect.P1.Y && y_end <= rect.P2.Y)
                        {
                            isEndIn = true;
                        }
                        if (!isStartIn || !isEndIn)
                        {
                            return false;
                        }
                        x_start = x_end;
                        y_start = y_end;
                        z_start = z_end;
                    }
                    else if (hatchdata[j] == 1)
                    {
                        x_start += hatchdata[j + 2];
                        y_start += hatchdata[j + 3];
                        z_start += hatchdata[j + 4];
                    }
                    else if (hatchdata[j] == 2)//Hatch.bulge
                    {
                        IxtadorEllipticalArc earc = ShapeHelper.CreateArcFromBulge(x_start, y_start, z_start, hatchdata[j + 2], hatchdata[j + 3], hatchdata[j + 4], hatchdata[j + 5], hatchdata[j + 6]);
                        if (earc != null)
                        {
                            IxtadorRectangle arcRect = new IxtadorRectangle();
                            earc.GetBoundingRectangle(arcRect);
                            bool isIn = arcRect.P1.X >= rect.P1.X && arcRect.P1.X <= rect.P2.X
                                && arcRect.P1.Y >= rect.P1.Y && arcRect.P1.Y <= rect.P2.Y
                                && arcRect.P2.X >= rect.P1.X && arcRect.P2.X <= rect.P2.X
                                && arcRect.P2.Y >= rect.P1.Y && arcRect.P2.Y <= rect.P2.Y;
                            if (!isIn)
                            {
                                return false;
                            }
                        }
                        x_start += hatchdata[j + 2];
                        y_start += hatchdata[j + 3];
                        z_start += hatchdata[j + 4];
                        j += 7;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The barcode's rotated box from GetBarcodeOutline must lie in the rectangle.
        /// </summary>
        static bool IsBarcodeInside(ScanShape shape, IxtadorRectangle rect)
        {
            if (ShapeHelper.IsInRectangle(GetBarcodeOutline(shape), rect))
            {
                return true;
            }
            return false;
        }

        static bool IsInside(TextShape shape, IxtadorRectangle rect)
        {
            Matrix matrix = shape.GetMatrix();
            return IsInside(shape.GetTextData(), matrix, rect);
        }

        /// <summary>
        /// Every stroke segment and every dot must be in the rectangle, and text that yields
        /// neither returns false. The matrix is disposed after mapping.
        /// </summary>
        static bool IsInside(int[] textData, Matrix matrix, IxtadorRectangle rect)
        {
            PointF[] dots = null;
            PointF[] lines = ShapeHelper.GetTextPoints(textData, matrix, ref dots);
            matrix.Dispose();
            if (lines.Length != 0 || dots.Length != 0)
            {
                for (int i = 0; i < lines.Length; i += 2)
                {
                    PointF start = lines[i];
                    PointF end = lines[i + 1];
                    if (!ShapeHelper.IsLineInRectangle(start.X, start.Y, end.X, end.Y, rect))
                    {
                        return false;
                    }
                }
                for (int i = 0; i < dots.Length; i++)
                {
                    if (!rect.Contains(dots[i].X, dots[i].Y))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Elliptical arcs and ellipses count as inside when their own bounding box fits.
        /// </summary>
        static bool IsInside(EllipticalArcShape shape, IxtadorRectangle rect)
        {
            var boundingBox = new BoundingBox();
            shape.GetBoundingBox(boundingBox);
            return IsInside(boundingBox, rect);
        }

        static bool IsInside(EllipseShape shape, IxtadorRectangle rect)
        {
            var boundingBox = new BoundingBox();
            shape.GetBoundingBox(boundingBox);
            return IsInside(boundingBox, rect);
        }

        /// <summary>
        /// A spiral with OuterRadius 0 is just its centre. With outer rings, the square around the
        /// outer circle must fit. Otherwise only the outermost turn is sampled, from outerTurns
        /// down to one turn less (or to innerTurns if that is higher), with the same chord spacing
        /// as the crossing test. Example: Pitch 1 and OuterRadius 4 sample turns 4 down to 3.
        /// </summary>
        static bool IsInside(SpiralShape spiral, IxtadorRectangle rect)
        {
            float centerX = spiral.Center.X;
            float centerY = spiral.Center.Y;
            if (spiral.OuterRadius == 0)
            {
                return rect.Contains(new IxtadorPoint(spiral.Center.X, spiral.Center.Y, spiral.Center.Z));
            }
            if (spiral.OuterRevolutions > 0)
            {
                return rect.P1.X <= centerX - spiral.OuterRadius
                    && rect.P1.Y <= centerY - spiral.OuterRadius
                    && rect.P2.X >= centerX + spiral.OuterRadius
                    && rect.P2.Y >= centerY + spiral.OuterRadius;
            }

            float pitch = spiral.Pitch;
            float startAngle = spiral.StartAngle;
            float innerTurns = spiral.InnerRadius / pitch;
            float outerTurns = spiral.OuterRadius / pitch;
            int direction = (spiral.InsideOut ? spiral.Clockwise : !spiral.Clockwise) ? -1 : 1;
            float startX = spiral.OuterRadius * (float)Math.Cos(startAngle);
            float phase = (float)(Math.Atan2(direction * spiral.OuterRadius * (float)Math.Sin(startAngle) / pitch / outerTurns, startX / pitch / outerTurns) - 2 * Math.PI * (spiral.InsideOut ? innerTurns : outerTurns));
            float lastTurn = outerTurns;
            float minTurns = Math.Max(innerTurns, lastTurn - 1);
            float turns = lastTurn;
            float tolerance = pitch / 10;
            float angleStep = (float)Math.Abs(Math.Acos(1 - tolerance / pitch)) / (2 * (float)Math.PI);
            float turnStep = angleStep / turns;
            while (turns >= minTurns)
            {
                float curX = centerX + pitch * turns * (float)Math.Cos(2 * Math.PI * turns + phase);
                float curY = centerY + direction * pitch * turns * (float)Math.Sin(2 * Math.PI * turns + phase);
                // Any sample outside the box ends the test with false.
                if (!rect.Contains(curX, curY))
                {
                    return false;
                }
                turnStep = angleStep / turns;
                turns -= turnStep;
            }
            return true;
        }

        /// <summary>
        /// The first control point must be strictly inside; then each cubic segment in the chain is
        /// tested, and its p0 is either that first point or the previous segment's p3.
        /// </summary>
        static bool IsInside(Degree3BezierShape shape, IxtadorRectangle rect)
        {
            bool isIn = false;
            IList<Point3D> points = shape.ControlPoints;
            if (points.Count > 0)
            {
                Point3D first = points[0];
                // The comparisons are strict, so a point on an edge counts as outside here, unlike
                // in the inclusive polyline and line tests.
                isIn = first.X > rect.P1.X && first.Y > rect.P1.Y && first.X < rect.P2.X && first.Y < rect.P2.Y;
                if (isIn)
                {
                    int index = 0;
                    while (index < points.Count - 3)
                    {
                        isIn = IsInside(points[index], points[index + 1], points[index + 2], points[index + 3], rect);
                        if (!isIn)
                        {
                            break;
                        }
                        index += 3;
                    }
                }
            }
            return isIn;
        }

        static bool IsInside(DynamicTextShape shape, IxtadorRectangle rect)
        {
            Matrix matrix = shape.GetMatrix();
            return IsInside(shape.GetTextData(), matrix, rect);
        }

        static bool IsInside(DynamicArcTextShape shape, IxtadorRectangle rect)
        {
            Matrix matrix = shape.GetMatrix();
            return IsInside(shape.GetTextData(), matrix, rect);
        }

        /// <summary>
        /// All four corners, turned by Angle about Location, must be inside; by convexity the whole
        /// image then is.
        /// </summary>
        static bool IsInside(RasterImageShape shape, IxtadorRectangle rect)
        {
            IxtadorPoint[] corners = new IxtadorPoint[4];
            IxtadorPoint origin = new IxtadorPoint(shape.Location.X, shape.Location.Y);
            corners[0] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[1] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[2] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[3] = new IxtadorPoint(origin.X, origin.Y, origin.Z);
            corners[1].Offset(shape.Width, 0);
            corners[2].Offset(shape.Width, -shape.Height);
            corners[3].Offset(0, -shape.Height);
            bool isIn = true;
            foreach (IxtadorPoint corner in corners)
            {
                corner.Rotate(shape.Angle, origin);
                if (!rect.Contains(corner))
                {
                    isIn = false;
                    break;
                }
            }
            return isIn;
        }

        static bool IsInside(DrillShape shape, IxtadorRectangle rect)
        {
            bool isIn = false;
            foreach (Point3D point in shape.Points)
            {
                isIn = rect.Contains(point.X, point.Y);
                if (isIn)
                {
                    break;
                }
            }
            return isIn;
        }

        static bool IsInside(DashLineShape shape, IxtadorRectangle rect)
        {
            return IsInside(shape.StartPoint.X, shape.StartPoint.Y, shape.EndPoint.X, shape.EndPoint.Y, rect);
        }

        /// <summary>
        /// The group counts as inside when its overall bounding rectangle fits; it is false when
        /// the group reports none.
        /// </summary>
        static bool IsInside(GroupShape shape, IxtadorRectangle rect)
        {
            bool isIn = false;
            IxtadorRectangle groupRect = new IxtadorRectangle();
            if (shape.GetBoundingRectangle(groupRect))
            {
                isIn = IsInside(groupRect, rect);
            }
            return isIn;
        }

        /// <summary>
        /// Substitutes the segment start + t·(end − start), taken relative to center, into (x/rx)²
        /// + (y/ry)² = 1 multiplied by rx²ry², giving a·t² + b·t + c = 0. Real roots with t in [0,
        /// 1] lie on the segment. A hit counts only if its parametric angle falls in the sweep.
        /// Example: radius 5 at the origin and segment (−10, 3)→(10, 3) give a = 10000, b = −10000
        /// and c = 2100, so t = 0.3 and 0.7 at (∓4, 3).
        /// </summary>
        static bool IsEllipseCrossLine(float radiusX, float radiusY, IxtadorPoint center, float startAngle, float sweepAngle, IxtadorPoint lineStart, IxtadorPoint lineEnd)
        {
            bool isCross = false;
            double dirX = lineEnd.X - lineStart.X;
            double dirY = lineEnd.Y - lineStart.Y;
            double offX = lineStart.X - center.X;
            double offY = lineStart.Y - center.Y;
            double a = radiusY * radiusY * dirX * dirX + radiusX * radiusX * dirY * dirY;
            double b = radiusY * radiusY * 2 * dirX * offX + radiusX * radiusX * 2 * dirY * offY;
            double c = radiusY * radiusY * offX * offX + radiusX * radiusX * offY * offY - radiusX * radiusX * radiusY * radiusY;
            float[] coefficients = { (float)a, (float)b, (float)c };
            // a and b are both zero only for a zero-length segment, which is never reported as
            // crossing.
            if (a != 0 || b != 0)
            {
                ComplexNumber[] roots = ShapeHelper.SolvePolynomial(coefficients);
                for (int i = 0; i < roots.Length; i++)
                {
                    if (roots[i].Imaginary == 0)
                    {
                        float t = (float)roots[i].Real;
                        if (t >= 0 && t <= 1)
                        {
                            // The x and y offsets of the hit divided by the radii are the cosine
                            // and sine of the ellipse's parametric angle, which atan2 turns back
                            // into an angle.
                            double cosValue = (t * dirX + offX) / radiusX;
                            if (ShapeHelper.IsInSweep((float)Math.Atan2((t * dirY + offY) / radiusY, cosValue), startAngle, sweepAngle))
                            {
                                isCross = true;
                            }
                        }
                    }
                }
            }
            return isCross;
        }

        /// <summary>
        /// Returns the barcode's box, (0, 0) to (width, height), as a closed four-point polyline
        /// turned by Angle and then moved to Location. Mirroring is left out because
        /// CreateBarcodeData keeps a mirrored code within the same box.
        /// </summary>
        static IxtadorPolyline GetBarcodeOutline(ScanShape shape)
        {
            IxtadorPolyline polyline = Shape.createShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
            float barcodeWidth = 0;
            float barcodeHeight = 0;
            IxtadorBarcode barcode = GetBarcodeObject(shape);
            GetBarcodeSize(barcode, ref barcodeWidth, ref barcodeHeight);
            polyline.Points.Add(new IxtadorPoint());
            polyline.Points.Add(new IxtadorPoint());
            polyline.Points.Add(new IxtadorPoint());
            polyline.Points.Add(new IxtadorPoint());
            polyline.Points[1].Offset(barcodeWidth, 0);
            polyline.Points[2].Offset(barcodeWidth, barcodeHeight);
            polyline.Points[3].Offset(0, barcodeHeight);
            polyline.Closed = true;
            if (barcode.Angle != 0)
            {
                polyline.Rotate(barcode.Angle);
            }
            polyline.Move(barcode.Location.X, barcode.Location.Y);
            return polyline;
        }

        /// <summary>
        /// Reads the box size from the settings class that matches BarcodeType; any type not listed
        /// is read as LinearBarcodeSettings.
        /// </summary>
        static void GetBarcodeSize(IxtadorBarcode barcode, ref float barcodeWidth, ref float barcodeHeight)
        {
            if (barcode.Settings.BarcodeType == BarcodeType.DataMatrix)
            {
                var settings = barcode.Settings as DataMatrixSettings;
                barcodeHeight = settings.Height;
                barcodeWidth = settings.Width;
                return;
            }
            if (barcode.Settings.BarcodeType == BarcodeType.QRCode)
            {
                var settings = barcode.Settings as QRCodeSettings;
                barcodeHeight = settings.Height;
                barcodeWidth = settings.Width;
                return;
            }
            if (barcode.Settings.BarcodeType == BarcodeType.MicroQRCode)
            {
                var settings = barcode.Settings as MicroQRCodeSettings;
                barcodeHeight = settings.Height;
                barcodeWidth = settings.Width;
                return;
            }
            if (barcode.Settings.BarcodeType == BarcodeType.PDF417)
            {
                var settings = barcode.Settings as PDF417BarcodeSetting;
                barcodeHeight = settings.Height;
                barcodeWidth = settings.Width;
                return;
            }
            if (barcode.Settings.BarcodeType == BarcodeType.MacroPDF417)
            {
                var settings = barcode.Settings as MacroPDF417BarcodeSetting;
                barcodeHeight = settings.Height;
                barcodeWidth = settings.Width;
                return;
            }
            if (barcode.Settings.BarcodeType == BarcodeType.SEMI_T7_0516)
            {
                var settings = barcode.Settings as SEMI_T7_0516Settings;
                barcodeHeight = settings.Height;
                barcodeWidth = settings.Width;
                return;
            }
            var linearSettings = barcode.Settings as LinearBarcodeSettings;
            barcodeHeight = linearSettings.Height;
            barcodeWidth = linearSettings.Width;
        }

        /// <summary>
        /// Turns the box corners by −angle about the centre, which makes the ellipse axis-aligned
        /// as IsEllipseCrossLine requires, then tests the four edges. Like the circle test, it
        /// reports edge crossings only, so containment in either direction gives false.
        /// </summary>
        static bool IsEllipseCrossRectangle(float majorRadius, float ratio, Point3D center, float angle, float startAngle, float sweepAngle, IxtadorRectangle rect)
        {
            float radiusX = majorRadius;
            float radiusY = majorRadius * ratio;
            IxtadorPoint ellipseCenter = new IxtadorPoint(center.X, center.Y, center.Z);
            float left = rect.P1.X;
            float bottom = rect.P1.Y;
            float right = rect.P2.X;
            float top = rect.P2.Y;
            IxtadorPoint corner1 = new IxtadorPoint(left, bottom);
            IxtadorPoint corner2 = new IxtadorPoint(left, top);
            IxtadorPoint corner3 = new IxtadorPoint(right, top);
            IxtadorPoint corner4 = new IxtadorPoint(right, bottom);
            corner1.Rotate(-angle, ellipseCenter);
            corner2.Rotate(-angle, ellipseCenter);
            corner3.Rotate(-angle, ellipseCenter);
            corner4.Rotate(-angle, ellipseCenter);
            if (IsEllipseCrossLine(radiusX, radiusY, ellipseCenter, startAngle, sweepAngle, corner1, corner2))
            {
                return true;
            }
            if (IsEllipseCrossLine(radiusX, radiusY, ellipseCenter, startAngle, sweepAngle, corner2, corner3))
            {
                return true;
            }
            if (IsEllipseCrossLine(radiusX, radiusY, ellipseCenter, startAngle, sweepAngle, corner3, corner4))
            {
                return true;
            }
            if (IsEllipseCrossLine(radiusX, radiusY, ellipseCenter, startAngle, sweepAngle, corner4, corner1))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For each edge line within reach of the circle, finds the circle's two points on it and
        /// checks whether either lies strictly inside the edge's span. Example: radius 5 at the
        /// origin and bottom y = 3 give asin(0.6) and the points (±4, 3). The clamp to [−1, 1]
        /// keeps Asin and Acos defined when rounding passes the reach test; a touch exactly at a
        /// corner does not count.
        /// </summary>
        static bool IsCircleCrossRectangle(Point3D center, float radius, IxtadorRectangle rect)
        {
            float angle, x1, y1, x2, y2;
            if (Math.Abs(rect.P1.Y - center.Y) <= radius)
            {
                angle = (float)Math.Asin(Math.Min(Math.Max((rect.P1.Y - center.Y) / radius, -1f), 1f));
                x1 = center.X + radius * (float)Math.Cos(angle);
                x2 = center.X + radius * (float)Math.Cos(Math.PI - angle);
                if (x1 > rect.P1.X && x1 < rect.P2.X || x2 > rect.P1.X && x2 < rect.P2.X)
                {
                    return true;
                }
            }
            if (Math.Abs(rect.P2.Y - center.Y) <= radius)
            {
                angle = (float)Math.Asin(Math.Min(Math.Max((rect.P2.Y - center.Y) / radius, -1f), 1f));
                x1 = center.X + radius * (float)Math.Cos(angle);
                x2 = center.X + radius * (float)Math.Cos(Math.PI - angle);
                if (x1 > rect.P1.X && x1 < rect.P2.X || x2 > rect.P1.X && x2 < rect.P2.X)
                {
                    return true;
                }
            }
            if (Math.Abs(rect.P1.X - center.X) <= radius)
            {
                angle = (float)Math.Acos(Math.Min(Math.Max((rect.P1.X - center.X) / radius, -1f), 1f));
                y1 = center.Y + radius * (float)Math.Sin(angle);
                y2 = center.Y + radius * (float)Math.Sin(-angle);
                if (y1 > rect.P1.Y && y1 < rect.P2.Y || y2 > rect.P1.Y && y2 < rect.P2.Y)
                {
                    return true;
                }
            }
            if (Math.Abs(rect.P2.X - center.X) <= radius)
            {
                angle = (float)Math.Acos(Math.Min(Math.Max((rect.P2.X - center.X) / radius, -1f), 1f));
                y1 = center.Y + radius * (float)Math.Sin(angle);
                y2 = center.Y + radius * (float)Math.Sin(-angle);
                if (y1 > rect.P1.Y && y1 < rect.P2.Y || y2 > rect.P1.Y && y2 < rect.P2.Y)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tests the bottom, right, top and then left edge, stopping at the first hit.
        /// </summary>
        static bool IsBezierCrossRectangle(List<IxtadorPoint> bezier, IxtadorRectangle rect)
        {
            bool isCross;
            float left = rect.P1.X;
            float bottom = rect.P1.Y;
            float right = rect.P2.X;
            float top = rect.P2.Y;
            isCross = IsBezierCrossLine(bezier, new IxtadorPoint(left, bottom), new IxtadorPoint(right, bottom));
            if (!isCross)
            {
                isCross = IsBezierCrossLine(bezier, new IxtadorPoint(right, bottom), new IxtadorPoint(right, top));
            }
            if (!isCross)
            {
                isCross = IsBezierCrossLine(bezier, new IxtadorPoint(right, top), new IxtadorPoint(left, top));
            }
            if (!isCross)
            {
                isCross = IsBezierCrossLine(bezier, new IxtadorPoint(left, top), new IxtadorPoint(left, bottom));
            }
            return isCross;
        }

        /// <summary>
        /// Rewrites the cubic in power form, B(t) = cubic·t³ + quadratic·t² + linear·t + constant,
        /// and substitutes it into the line equation n·P + offset = 0. Here n = (y0 − y1, x1 − x0)
        /// and offset = x0·y1 − x1·y0, which vanish together at both line ends. Real roots in [0,
        /// 1] are curve points on the infinite line, and LineParameter then checks that the point
        /// lies within the segment.
        /// </summary>
        static bool IsBezierCrossLine(List<IxtadorPoint> bezier, IxtadorPoint lineStart, IxtadorPoint lineEnd)
        {
            bool isCross = false;
            IxtadorPoint sum = Add(Multiply(bezier[0], -1), Add(Multiply(bezier[1], 3), Add(Multiply(bezier[2], -3), bezier[3])));
            IxtadorPoint cubic = new IxtadorPoint(sum.X, sum.Y);
            sum = Add(Multiply(bezier[0], 3), Add(Multiply(bezier[1], -6), Multiply(bezier[2], 3)));
            IxtadorPoint quadratic = new IxtadorPoint(sum.X, sum.Y);
            sum = Add(Multiply(bezier[0], -3), Multiply(bezier[1], 3));
            IxtadorPoint linear = new IxtadorPoint(sum.X, sum.Y);
            IxtadorPoint constant = new IxtadorPoint(bezier[0].X, bezier[0].Y);
            IxtadorPoint normal = new IxtadorPoint(lineStart.Y - lineEnd.Y, lineEnd.X - lineStart.X);
            float offset = lineStart.X * lineEnd.Y - lineEnd.X * lineStart.Y;
            double a3 = Dot(normal, cubic);
            double a2 = Dot(normal, quadratic);
            double a1 = Dot(normal, linear);
            double a0 = Dot(normal, constant) + offset;
            float[] coefficients = { (float)a3, (float)a2, (float)a1, (float)a0 };
            // All-zero coefficients are not solved and give false.
            if (a3 != 0 || a2 != 0 || a1 != 0 || a0 != 0)
            {
                IxtadorPoint p0 = bezier[0];
                IxtadorPoint p1 = bezier[1];
                IxtadorPoint p2 = bezier[2];
                IxtadorPoint p3 = bezier[3];
                ComplexNumber[] roots = ShapeHelper.SolvePolynomial(coefficients);
                IxtadorPoint curvePoint = new IxtadorPoint();
                for (int i = 0; i < roots.Length; i++)
                {
                    if (roots[i].Imaginary == 0)
                    {
                        float t = (float)roots[i].Real;
                        if (t >= 0 && t <= 1)
                        {
                            curvePoint.X = (1 - t) * (1 - t) * (1 - t) * p0.X + 3 * t * (1 - t) * (1 - t) * p1.X + 3 * t * t * (1 - t) * p2.X + t * t * t * p3.X;
                            curvePoint.Y = (1 - t) * (1 - t) * (1 - t) * p0.Y + 3 * t * (1 - t) * (1 - t) * p1.Y + 3 * t * t * (1 - t) * p2.Y + t * t * t * p3.Y;
                            float s = LineParameter(curvePoint, lineStart, lineEnd);
                            if (s >= 0 && s <= 1)
                            {
                                isCross = true;
                                break;
                            }
                        }
                    }
                }
            }
            return isCross;
        }

        /// <summary>
        /// Returns the point's position along the segment as a fraction from start (0) to end (1),
        /// measured by X unless the segment is vertical and otherwise by Y. A zero-length segment
        /// returns −1, which the caller treats as off the segment. Example: segment (0,0)→(10,0)
        /// and point (4,0) give 0.4.
        /// </summary>
        static float LineParameter(IxtadorPoint point, IxtadorPoint lineStart, IxtadorPoint lineEnd)
        {
            float parameter = -1;
            if (lineStart.X != lineEnd.X && point.X != lineStart.X)
            {
                parameter = (point.X - lineStart.X) / (lineEnd.X - lineStart.X);
            }
            else if (lineEnd.Y != lineStart.Y && point.Y != lineStart.Y)
            {
                parameter = (point.Y - lineStart.Y) / (lineEnd.Y - lineStart.Y);
            }
            else if (lineStart.X != lineEnd.X)
            {
                parameter = (point.X - lineStart.X) / (lineEnd.X - lineStart.X);
            }
            else if (lineEnd.Y != lineStart.Y)
            {
                parameter = (point.Y - lineStart.Y) / (lineEnd.Y - lineStart.Y);
            }
            return parameter;
        }

        /// <summary>
        /// These are 2D helpers for the power-form coefficients above; Z is dropped.
        /// </summary>
        static IxtadorPoint Multiply(IxtadorPoint point, int factor)
        {
            return new IxtadorPoint(point.X * factor, point.Y * factor);
        }

        static IxtadorPoint Add(IxtadorPoint point1, IxtadorPoint point2)
        {
            return new IxtadorPoint(point1.X + point2.X, point1.Y + point2.Y);
        }

        static double Dot(IxtadorPoint point1, IxtadorPoint point2)
        {
            return point1.X * point2.X + point1.Y * point2.Y;
        }

        /// <summary>
        /// Both corners of the bounding box must lie in rect, edges included.
        /// </summary>
        static bool IsInside(BoundingBox boundingBox, IxtadorRectangle rect)
        {
            return boundingBox.MinPoint.X >= rect.P1.X && boundingBox.MinPoint.X <= rect.P2.X
                && boundingBox.MinPoint.Y >= rect.P1.Y && boundingBox.MinPoint.Y <= rect.P2.Y
                && boundingBox.MaxPoint.X >= rect.P1.X && boundingBox.MaxPoint.X <= rect.P2.X
                && boundingBox.MaxPoint.Y >= rect.P1.Y && boundingBox.MaxPoint.Y <= rect.P2.Y;
        }

        /// <summary>
        /// A cubic lies within the convex hull of its control points, so when p1, p2 and p3 are
        /// strictly inside the box (p0 is checked by the caller) the whole segment is. If p3 is
        /// outside, the segment is rejected at once because the curve ends there. If only p1 or p2
        /// is outside, the curve is cut into chords at t steps of 0.01 and every chord must fit.
        /// </summary>
        static bool IsInside(Point3D p0, Point3D p1, Point3D p2, Point3D p3, IxtadorRectangle rect)
        {
            bool isIn = p3.X > rect.P1.X && p3.Y > rect.P1.Y && p3.X < rect.P2.X && p3.Y < rect.P2.Y;
            if (isIn)
            {
                isIn = p1.X > rect.P1.X && p1.Y > rect.P1.Y && p1.X < rect.P2.X && p1.Y < rect.P2.Y;
                if (isIn)
                {
                    isIn = p2.X > rect.P1.X && p2.Y > rect.P1.Y && p2.X < rect.P2.X && p2.Y < rect.P2.Y;
                }
                if (!isIn)
                {
                    IxtadorLine line = (IxtadorLine)Shape.createShape(IxtadorShapeType.Line);
                    float x = 0;
                    float y = 0;
                    float step = 0.01f;
                    float t = 0;
                    // Each pass evaluates the curve at t and t + 0.01 and tests that chord; any
                    // chord leaving the box ends the test with false.
                    while (t <= 1 - step)
                    {
                        x = (1 - t) * (1 - t) * (1 - t) * p0.X + 3 * t * (1 - t) * (1 - t) * p1.X + 3 * t * t * (1 - t) * p2.X + t * t * t * p3.X;
                        y = (1 - t) * (1 - t) * (1 - t) * p0.Y + 3 * t * (1 - t) * (1 - t) * p1.Y + 3 * t * t * (1 - t) * p2.Y + t * t * t * p3.Y;
                        line.StartPoint.Set(x, y);
                        t += step;
                        x = (1 - t) * (1 - t) * (1 - t) * p0.X + 3 * t * (1 - t) * (1 - t) * p1.X + 3 * t * t * (1 - t) * p2.X + t * t * t * p3.X;
                        y = (1 - t) * (1 - t) * (1 - t) * p0.Y + 3 * t * (1 - t) * (1 - t) * p1.Y + 3 * t * t * (1 - t) * p2.Y + t * t * t * p3.Y;
                        line.EndPoint.Set(x, y);
                        if (ShapeHelper.IsInRectangle(line, rect))
                        {
                            isIn = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // The last chord runs from the final sample to p3, so the end of the curve is
                    // always included.
                    line.StartPoint.Set(x, y);
                    line.EndPoint.Set(p3.X, p3.Y);
                    if (ShapeHelper.IsInRectangle(line, rect))
                    {
                        isIn = true;
                    }
                    else
                    {
                        isIn = false;
                    }
                }
            }
            return isIn;
        }

        /// <summary>
        /// Returns a new list of Clone() results in input order; the input sequence itself is not
        /// changed.
        /// </summary>
        internal static IList<ScanShape> CloneShapes(IEnumerable<ScanShape> shapes)
        {
            var clones = new List<ScanShape>();
            foreach (ScanShape shape in shapes)
            {
                clones.Add(shape.Clone());
            }
            return clones;
        }

        /// <summary>
        /// Projects the point onto the arc's full circle along its direction from the centre,
        /// whatever the sweep, and sets Z to 0.
        /// </summary>
        internal static Point3D GetNearestPoint(ArcShape shape, Point3D point)
        {
            Point3D nearest = new Point3D();
            float angle = ShapeHelper.Angle(shape.Center, point);
            nearest.Set((float)(shape.Center.X + shape.Radius * Math.Cos(angle)), (float)(shape.Center.Y + shape.Radius * Math.Sin(angle)), 0);
            return nearest;
        }

        /// <summary>
        /// Arcs and circles are flattened as ellipses with equal radii and no tilt.
        /// </summary>
        internal static bool ToPolyline(ArcShape shape, IList<ScanShape> polylines, float accuracy)
        {
            float radiusX = shape.Radius;
            float radiusY = shape.Radius;
            float angle = 0;
            float startAngle = shape.StartAngle;
            float sweepAngle = shape.SweepAngle;
            return Circle2PolyLines(shape.Center, radiusX, radiusY, angle, startAngle, sweepAngle, polylines, accuracy);
        }

        /// <summary>
        /// A circle is flattened from angle 0 with a full 2π sweep, which marks the polyline
        /// closed.
        /// </summary>
        internal static bool ToPolyline(CircleShape shape, IList<ScanShape> polylines, float accuracy)
        {
            float radiusX = shape.Radius;
            float radiusY = shape.Radius;
            float angle = 0;
            float startAngle = 0;
            float sweepAngle = 2 * (float)Math.PI;
            return Circle2PolyLines(shape.Center, radiusX, radiusY, angle, startAngle, sweepAngle, polylines, accuracy);
        }

        /// <summary>
        /// An ellipse keeps StartAngle as its seam but always sweeps a full positive 2π here.
        /// </summary>
        internal static bool ToPolyline(EllipseShape shape, IList<ScanShape> polylines, float accuracy)
        {
            float radiusX = shape.MajorRadius;
            float radiusY = shape.MajorRadius * shape.Ratio;
            float sweepAngle = 2 * (float)Math.PI;
            return Circle2PolyLines(shape.Center, radiusX, radiusY, shape.Angle, shape.StartAngle, sweepAngle, polylines, accuracy);
        }

        internal static bool ToPolyline(EllipticalArcShape shape, IList<ScanShape> polylines, float accuracy)
        {
            float radiusX = shape.MajorRadius;
            float radiusY = shape.MajorRadius * shape.Ratio;
            return Circle2PolyLines(shape.Center, radiusX, radiusY, shape.Angle, shape.StartAngle, shape.SweepAngle, polylines, accuracy);
        }

        internal static bool ToPolyline(float centerX, float centerY, float centerZ, float majorRadius, float ratio, float angle, float startAngle, float sweepAngle, IList<ScanShape> polylines, float accuracy)
        {
            float radiusX = majorRadius;
            float radiusY = majorRadius * ratio;
            return Circle2PolyLines(new Point3D(centerX, centerY, centerZ), radiusX, radiusY, angle, startAngle, sweepAngle, polylines, accuracy);
        }

        /// <summary>
        /// Spirals and Bézier curves are exploded by ShapeExploder in polyline mode, and every
        /// resulting shape is appended; the result is always true.
        /// </summary>
        internal static bool ToPolyline(SpiralShape shape, IList<ScanShape> polylines, float accuracy)
        {
            foreach (ScanShape exploded in ShapeExploder.Explode(shape, ExplodeMode.Polyline, accuracy))
            {
                polylines.Add(exploded);
            }
            return true;
        }

        internal static bool ToPolyline(Degree3BezierShape shape, IList<ScanShape> polylines, float accuracy)
        {
            foreach (ScanShape exploded in ShapeExploder.Explode(shape, ExplodeMode.Polyline, accuracy))
            {
                polylines.Add(exploded);
            }
            return true;
        }

        /// <summary>
        /// Computes the union of the boxes of all shapes that report one. boundingBox is written
        /// only when at least one shape did; otherwise it is left unchanged and false is returned.
        /// </summary>
        internal static bool GetBoundingBox(IEnumerable<ScanShape> shapes, BoundingBox boundingBox)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            foreach (ScanShape shape in shapes)
            {
                var shapeBound = new BoundingBox();
                if (shape.GetBoundingBox(shapeBound))
                {
                    if (shapeBound.MinPoint.X < minX)
                    {
                        minX = shapeBound.MinPoint.X;
                    }
                    if (shapeBound.MinPoint.Y < minY)
                    {
                        minY = shapeBound.MinPoint.Y;
                    }
                    if (shapeBound.MaxPoint.X > maxX)
                    {
                        maxX = shapeBound.MaxPoint.X;
                    }
                    if (shapeBound.MaxPoint.Y > maxY)
                    {
                        maxY = shapeBound.MaxPoint.Y;
                    }
                }
            }
            // float.MaxValue and float.MinValue still in place mean that no shape supplied a box.
            if (minX != float.MaxValue && minY != float.MaxValue && maxX != float.MinValue && maxY != float.MinValue)
            {
                boundingBox.MinPoint.X = minX;
                boundingBox.MinPoint.Y = minY;
                boundingBox.MaxPoint.X = maxX;
                boundingBox.MaxPoint.Y = maxY;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rotates each shape about the origin.
        /// </summary>
        internal static void RotateShapes(IEnumerable<ScanShape> shapes, float angle)
        {
            foreach (ScanShape shape in shapes)
            {
                shape.Rotate(angle, new Point3D());
            }
        }

        internal static void RotateShapes(IEnumerable<ScanShape> shapes, float angle, float centerX, float centerY)
        {
            foreach (ScanShape shape in shapes)
            {
                shape.Rotate(angle, centerX, centerY);
            }
        }

        /// <summary>
        /// A group is moved by moving each of its direct children rather than the group itself.
        /// </summary>
        internal static void MoveShapes(IEnumerable<ScanShape> shapes, float offsetX, float offsetY, float offsetZ)
        {
            foreach (ScanShape shape in shapes)
            {
                if (shape.ShapeType == ScanShapeType.Group)
                {
                    foreach (ScanShape child in ((GroupShape)shape).Shapes)
                    {
                        child.Move(offsetX, offsetY, offsetZ);
                    }
                    continue;
                }
                shape.Move(offsetX, offsetY, offsetZ);
            }
        }

        /// <summary>
        /// Returns new scaled shapes and skips any for which ShapeScaler returns null, so the list
        /// can be shorter than the input.
        /// </summary>
        internal static IList<ScanShape> ScaleShapes(IEnumerable<ScanShape> shapes, float factor)
        {
            var scaledShapes = new List<ScanShape>();
            foreach (ScanShape shape in shapes)
            {
                ScanShape scaled = ShapeScaler.Scale(shape, factor, factor);
                if (scaled != null)
                {
                    scaledShapes.Add(scaled);
                }
            }
            return scaledShapes;
        }

        /// <summary>
        /// Glyph coordinates are divided by FontUnitScale, turned by Angle (radians converted to
        /// degrees) and moved to Location; MatrixOrder.Append applies these steps in that order.
        /// </summary>
        internal static Matrix GetTextMatrix(TextShape shape)
        {
            Matrix matrix = new Matrix();
            matrix.Scale(1f / ShapeHelper.FontUnitScale, 1f / ShapeHelper.FontUnitScale, MatrixOrder.Append);
            matrix.Rotate(shape.Angle * 180 / (float)Math.PI, MatrixOrder.Append);
            matrix.Translate(shape.Location.X, shape.Location.Y, MatrixOrder.Append);
            return matrix;
        }

        internal static Matrix GetTextMatrix(IxtadorText text)
        {
            return text.GetMatrix();
        }

        /// <summary>
        /// Only the X and Y offsets are passed to Translate.
        /// </summary>
        public static void Move(this ScanShape shape, float offsetX, float offsetY, float offsetZ)
        {
            shape.Translate(offsetX, offsetY);
        }

        public static void Rotate(this ScanShape shape, float angle, float centerX, float centerY)
        {
            shape.Rotate(angle, new Point3D(centerX, centerY, 0));
        }

        public static ScanShape Scale(this ScanShape shape, float factor)
        {
            return ShapeScaler.Scale(shape, factor, factor);
        }

        /// <summary>
        /// A shape is selected when it lies wholly inside the box; only when that test fails is the
        /// crossing test run.
        /// </summary>
        public static bool IsSelected(this ScanShape shape, BoundingBox boundingBox)
        {
            if (!IsInBoundingBox(shape, boundingBox))
            {
                return IsCrossing(shape, boundingBox);
            }
            return true;
        }

        public static bool IsInBoundingBox(this ScanShape shape, BoundingBox boundingBox)
        {
            return IsInside(shape, boundingBox);
        }

        public static float DistanceTo(this ScanShape shape, Point3D point)
        {
            return GetDistance(shape, point);
        }

        /// <summary>
        /// Uses the same test as the raster distance code. The point is turned by −Angle about
        /// Location and checked against the unrotated image rectangle, which spans Width to the
        /// right and Height downward.
        /// </summary>
        public static bool IsPointInRasterImage(RasterImageShape shape, float x, float y)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            rect.P1.X = shape.Location.X;
            rect.P1.Y = shape.Location.Y - shape.Height;
            rect.P2.X = shape.Location.X + shape.Width;
            rect.P2.Y = shape.Location.Y;
            IxtadorPoint point = new IxtadorPoint(x, y);
            float angle = -shape.Angle;
            point.Rotate(angle, new IxtadorPoint(shape.Location.X, shape.Location.Y));
            return rect.Contains(point.X, point.Y);
        }

        /// <summary>
        /// Converts to the framework hatch and returns the flat seven-float record array that the
        /// hatch helpers above read.
        /// </summary>
        public static float[] ToArray(this HatchShape shape)
        {
            return ShapeConverter.ToIxtador(shape).ToArray();
        }

        /// <summary>
        /// Returns the glyph data and, through matrix, a new matrix taken from the converted text,
        /// which the caller owns.
        /// </summary>
        public static int[] GetTextData(this TextShape shape, out Matrix matrix)
        {
            IxtadorText text = ShapeConverter.ToIxtador(shape);
            int[] textData = text.ToTextData();
            matrix = GetTextMatrix(text);
            return textData;
        }

        public static int[] GetTextData(this TextShape shape)
        {
            return ShapeConverter.ToIxtador(shape).ToTextData();
        }

        /// <summary>
        /// The out matrix is null when the barcode's size is not positive.
        /// </summary>
        public static BarcodeData GetBarcodeData(this ScanShape shape, out Matrix matrix)
        {
            return CreateBarcodeData(shape, out matrix);
        }

        public static BarcodeData GetBarcodeData(this ScanShape shape)
        {
            Matrix matrix = null;
            return CreateBarcodeData(shape, out matrix);
        }

        /// <summary>
        /// Builds the transform that maps text glyph data or barcode geometry into drawing space.
        /// Each call creates a new Matrix owned by the caller; the text distance, crossing and
        /// inside helpers dispose the one they receive. Types without a case return null.
        /// </summary>
        public static Matrix GetMatrix(this ScanShape shape)
        {
            Matrix matrix = null;
            switch (shape.ShapeType)
            {
                case ScanShapeType.DynamicText:
                    var dynamicText = (DynamicTextShape)shape;
                    matrix = new Matrix();
                    matrix.Scale(1f / ShapeHelper.FontUnitScale, 1f / ShapeHelper.FontUnitScale, MatrixOrder.Append);
                    matrix.Rotate(dynamicText.Angle * 180 / (float)Math.PI, MatrixOrder.Append);
                    IxtadorText text = ShapeConverter.ToIxtador(dynamicText);
                    // The translation is shifted by the gap between the converted text's location
                    // and its alignment anchor. Example: Location (10, 5), converted location (0,
                    // 0) and anchor (3, 1) give a move to (7, 4).
                    IxtadorPoint anchor = ShapeConverter.GetAlignmentPoint(text, dynamicText.Alignment);
                    float offsetX = text.Location.X - anchor.X;
                    float offsetY = text.Location.Y - anchor.Y;
                    matrix.Translate(dynamicText.Location.X + offsetX, dynamicText.Location.Y + offsetY, MatrixOrder.Append);
                    // ToMatrix returns a separate matrix; the placement is appended to it and it
                    // becomes the returned matrix.
                    Matrix transform = dynamicText.Transform.ToMatrix();
                    transform.Multiply(matrix, MatrixOrder.Append);
                    matrix.Dispose();
                    matrix = transform;
                    break;
                case ScanShapeType.DynamicArcText:
                    matrix = ((DynamicArcTextShape)shape).Transform.ToMatrix();
                    // Matrix.Scale without an order argument prepends, so the font-unit scaling
                    // acts on the glyph points before the shape's Transform.
                    matrix.Scale(1f / ShapeHelper.FontUnitScale, 1f / ShapeHelper.FontUnitScale);
                    break;
                case ScanShapeType.Text:
                    var textShape = (TextShape)shape;
                    Matrix textMatrix = new Matrix();
                    textMatrix.Scale(1f / ShapeHelper.FontUnitScale, 1f / ShapeHelper.FontUnitScale, MatrixOrder.Append);
                    textMatrix.Rotate(textShape.Angle * 180 / (float)Math.PI, MatrixOrder.Append);
                    textMatrix.Translate(textShape.Location.X, textShape.Location.Y, MatrixOrder.Append);
                    // The shape's Transform acts first, and the scale, rotate and move placement
                    // is appended after it.
                    matrix = textShape.Transform.ToMatrix();
                    matrix.Multiply(textMatrix, MatrixOrder.Append);
                    break;
                case ScanShapeType.ArcText:
                    matrix = ((ArcTextShape)shape).Transform.ToMatrix();
                    matrix.Scale(1f / ShapeHelper.FontUnitScale, 1f / ShapeHelper.FontUnitScale);
                    break;
                case ScanShapeType.DataMatrixBarcode:
                case ScanShapeType.LinearBarcode:
                case ScanShapeType.QRCodeBarcode:
                case ScanShapeType.MicroQRCodeBarcode:
                case ScanShapeType.PDF417Barcode:
                case ScanShapeType.MacroPDF417Barcode:
                    // Barcodes take the matrix from CreateBarcodeData. The generated data is not
                    // kept, and the matrix is null for a barcode with no size.
                    CreateBarcodeData(shape, out matrix);
                    break;
            }
            return matrix;
        }

        /// <summary>
        /// Replaces all points with the given ones, keeping their order.
        /// </summary>
        public static void SetPoints(this PolylineShape shape, IList<Point3D> points)
        {
            shape.Clear();
            foreach (Point3D point in points)
            {
                shape.AddPoint(point);
            }
        }

        /// <summary>
        /// Only the Hidden and Locked status flags are mapped, each tested as a bit.
        /// </summary>
        public static ScanLayer ToScanLayer(this IxtadorLayer ixtadorLayer)
        {
            var scanLayer = new ScanLayer();
            scanLayer.Name = ixtadorLayer.Name;
            if ((ixtadorLayer.Status & LayerStatus.Hidden) > 0)
            {
                scanLayer.Hidden = true;
            }
            if ((ixtadorLayer.Status & LayerStatus.Locked) > 0)
            {
                scanLayer.Locked = true;
            }
            return scanLayer;
        }

        /// <summary>
        /// Outlines a raster image's rotated rectangle and fills it with a translucent brush (alpha
        /// 64 of 255). The corners run from Location, across Width and down Height, and are turned
        /// by Angle about Location.
        /// </summary>
        public static void DrawRasterImageBorder(this ScanShape shape, IDraw draw)
        {
            var border = new PolylineShape();
            var rasterImage = (RasterImageShape)shape;
            border.AddPoint(rasterImage.Location);
            border.AddPoint(new Point3D(rasterImage.Location.X + rasterImage.Width, rasterImage.Location.Y, 0));
            border.AddPoint(new Point3D(rasterImage.Location.X + rasterImage.Width, rasterImage.Location.Y - rasterImage.Height, 0));
            border.AddPoint(new Point3D(rasterImage.Location.X, rasterImage.Location.Y - rasterImage.Height, 0));
            border.Rotate(rasterImage.Angle, new Point3D(rasterImage.Location.X, rasterImage.Location.Y, 0));
            draw.DrawPolyline(border.PointList, true);
            SolidBrush brush = new SolidBrush(Color.FromArgb(64, 0, 120, 215));
            draw.FillPolygon(border.PointList, brush);
        }

        /// <summary>
        /// A manipulator shape draws itself. Otherwise ShapeType picks the IDraw call, groups draw
        /// each child recursively, and unlisted types draw nothing.
        /// </summary>
        public static void Draw(this ScanShape shape, IDraw draw)
        {
            var manipulator = shape as IScanShapeManipulator;
            if (manipulator != null)
            {
                manipulator.Draw(draw);
                return;
            }

            switch (shape.ShapeType)
            {
                case ScanShapeType.Dot:
                    var dot = (DotShape)shape;
                    draw.DrawDot(dot.X, dot.Y, dot.Z);
                    return;
                case ScanShapeType.Polyline:
                    var polyline = (PolylineShape)shape;
                    draw.DrawPolyline(polyline.PointList, polyline.Closed);
                    return;
                case ScanShapeType.Arc:
                    draw.DrawArc((ArcShape)shape);
                    return;
                case ScanShapeType.Circle:
                    draw.DrawCircle((CircleShape)shape);
                    return;
                case ScanShapeType.Ellipse:
                    draw.DrawEllipse((EllipseShape)shape);
                    return;
                case ScanShapeType.EllipticalArc:
                    draw.DrawEllipticalArc((EllipticalArcShape)shape);
                    return;
                case ScanShapeType.Line:
                    var line = (LineShape)shape;
                    draw.DrawLine(line.Start, line.End);
                    return;
                case ScanShapeType.Degree3Bezier:
                    draw.DrawBezier((Degree3BezierShape)shape);
                    return;
                case ScanShapeType.DynamicText:
                    draw.DrawDynamicText((DynamicTextShape)shape);
                    return;
                case ScanShapeType.DynamicArcText:
                    draw.DrawDynamicArcText((DynamicArcTextShape)shape);
                    return;
                case ScanShapeType.Text:
                    draw.DrawText((TextShape)shape);
                    return;
                case ScanShapeType.ArcText:
                    draw.DrawArcText((ArcTextShape)shape);
                    return;
                case ScanShapeType.Spiral:
                    draw.DrawSpiral((SpiralShape)shape);
                    return;
                case ScanShapeType.DataMatrixBarcode:
                    draw.DrawDataMatrix((DataMatrixBarcodeShape)shape);
                    return;
                case ScanShapeType.LinearBarcode:
                    draw.DrawLinearBarcode((LinearBarcodeShape)shape);
                    return;
                case ScanShapeType.QRCodeBarcode:
                    draw.DrawQRCode((QRCodeBarcodeShape)shape);
                    return;
                case ScanShapeType.MicroQRCodeBarcode:
                    draw.DrawMicroQRCode((MicroQRCodeBarcodeShape)shape);
                    return;
                case ScanShapeType.PDF417Barcode:
                    draw.DrawPdf417((PdfBarcodeShape)shape);
                    return;
                case ScanShapeType.MacroPDF417Barcode:
                    draw.DrawMacroPdf417((MacroPdfBarcodeShape)shape);
                    return;
                case ScanShapeType.Hatch:
                    draw.DrawHatch((HatchShape)shape);
                    return;
                case ScanShapeType.RasterImage:
                    draw.DrawRasterImage((RasterImageShape)shape);
                    return;
                case ScanShapeType.DashLine:
                    draw.DrawDashLine((DashLineShape)shape);
                    return;
                case ScanShapeType.Drill:
                    draw.DrawDrill((DrillShape)shape);
                    return;
                case ScanShapeType.Semi_T7_0516Barcode:
                    draw.DrawSemiT70516((SemiT70516BarcodeShape)shape);
                    return;
                case ScanShapeType.Group:
                    foreach (ScanShape child in ((GroupShape)shape).Shapes)
                    {
                        child.Draw(draw);
                    }
                    return;
                default:
                    return;
            }
        }

        public static int[] GetTextData(this DynamicTextShape shape)
        {
            return ShapeConverter.ToIxtador(shape).ToTextData();
        }

        public static int[] GetTextData(this DynamicArcTextShape shape)
        {
            return ShapeConverter.ToIxtador(shape).ToTextData();
        }

        /// <summary>
        /// Arc text converts through ToIxtadorArcText rather than ToIxtador.
        /// </summary>
        public static int[] GetTextData(this ArcTextShape shape)
        {
            return ShapeConverter.ToIxtadorArcText(shape).ToTextData();
        }

        /// <summary>
        /// As for TextShape, the matrix comes from the converted framework text.
        /// </summary>
        public static int[] GetTextData(this DynamicTextShape shape, out Matrix matrix)
        {
            IxtadorText text = ShapeConverter.ToIxtador(shape);
            int[] textData = text.ToTextData();
            matrix = GetTextMatrix(text);
            return textData;
        }

        /// <summary>
        /// Only the font-unit scaling is returned; unlike GetMatrix, no shape Transform is
        /// included.
        /// </summary>
        public static int[] GetTextData(this DynamicArcTextShape shape, out Matrix matrix)
        {
            int[] textData = ShapeConverter.ToIxtador(shape).ToTextData();
            matrix = new Matrix();
            matrix.Scale(1f / ShapeHelper.FontUnitScale, 1f / ShapeHelper.FontUnitScale);
            return textData;
        }

        /// <summary>
        /// As in the dynamic arc text overload, the matrix holds only the font-unit scaling.
        /// </summary>
        public static int[] GetTextData(this ArcTextShape shape, out Matrix matrix)
        {
            int[] textData = ShapeConverter.ToIxtadorArcText(shape).ToTextData();
            matrix = new Matrix();
            matrix.Scale(1f / ShapeHelper.FontUnitScale, 1f / ShapeHelper.FontUnitScale);
            return textData;
        }
    }
}
