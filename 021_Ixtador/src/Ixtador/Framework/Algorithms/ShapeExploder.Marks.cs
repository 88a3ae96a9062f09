/*
 * Turns marking shapes (logos, simple, regular and path text, Bézier paths, compound paths,
 * spirals and barcodes) into dots, polylines and arc-derived shapes appended to a
 * ShapeExplodeResult. Most methods first build or obtain a transform Matrix. They then produce
 * geometry in local coordinates and map it into place, either directly or through the shared
 * helpers ExplodeShape and ExplodeMakrOfFilledData. A mark width, usually from DotRadus.Calc, is
 * carried as a dot radius or as a point's Z value. Output is appended to result.Shapes (and
 * AllShapes for paths), so the order of calls is the order of the output shapes.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Point = Ixtador.Framework.Shapes.IxtadorPoint;
using PointF = System.Drawing.PointF;

namespace Ixtador.Framework.Algorithms
{
    public sealed partial class ShapeExploder
    {
        /// <summary>
        /// explode mark of a IxtadorLogo
        /// </summary>
        private static bool ExplodeMarkOfLogo(IxtadorLogo logo, ShapeExplodeResult result, float flatteningDistance)
        {
            // Both corners are needed because they define the source rectangle that is scaled onto
            // the logo's Width and Height; without them nothing is added and false is returned.
            if (logo.MarkTopLeft != null && logo.MarkBottomRight != null)
            {
                // Used both as the Z value of figure points and as the radius of begin-figure
                // dots.
                float markWidth = DotRadus.Calc(logo.Location);
                var graphPath = logo.GraphPath;
                // Pen position in mark space. Path records hold deltas that are added to it, so
                // every record depends on all earlier ones and records cannot be processed out of
                // order.
                float curX = 0f;
                float curY = 0f;

                // Every step uses Append, so the steps apply in the order written: move the mark's
                // top-left corner to the origin, scale to logo size, optionally mirror, slant,
                // rotate, then move to Location. Example: a mark box from (10,10) to (110,60) with
                // Width 50 and Height 25 maps (110,60) to (100,50) and then to (50,25) before the
                // later steps.
                var matrix = new Matrix();
                matrix.Translate(-logo.MarkTopLeft.X, -logo.MarkTopLeft.Y,
                    MatrixOrder.Append);
                // A zero Width or Height leaves that axis unscaled (factor 1) instead of
                // collapsing it to zero; the other axis is still fitted to the logo.
                if (logo.Width == 0f)
                {
                    matrix.Scale(1f,
                        logo.Height / (logo.MarkBottomRight.Y - logo.MarkTopLeft.Y), MatrixOrder.Append);
                }
                else if (logo.Height == 0f)
                {
                    matrix.Scale(logo.Width / (logo.MarkBottomRight.X - logo.MarkTopLeft.X),
                        1f, MatrixOrder.Append);
                }
                else
                {
                    matrix.Scale(logo.Width / (logo.MarkBottomRight.X - logo.MarkTopLeft.X),
                        logo.Height / (logo.MarkBottomRight.Y - logo.MarkTopLeft.Y), MatrixOrder.Append);
                }
                // Mirroring about x=0 sends the scaled range 0..Width to -Width..0, and the
                // translate by Width moves it back to 0..Width, so flipping keeps the logo's box
                // in place.
                if (logo.FlipX == true)
                {
                    matrix.Scale(-1f, 1f, MatrixOrder.Append);
                    matrix.Translate(logo.Width, 0f, MatrixOrder.Append);
                }
                // ItalicAngle and Angle are radians. The shear factor is the tangent of the slant,
                // and Rotate takes degrees, hence the *180/π.
                matrix.Shear((float) System.Math.Tan(logo.ItalicAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(logo.Angle * 180f / (float) System.Math.PI, MatrixOrder.Append);
                matrix.Translate(logo.Location.X, logo.Location.Y, MatrixOrder.Append);

                // Arc sampling below uses this matrix-derived distance, while ExplodeShape
                // receives the plain flatteningDistance.
                float dotFlatteningDistance = CalcDotFlatteningDistance(flatteningDistance, matrix);
                List<Point> compoundPath = new List<Point>();
                // graphPath is a flat float array read as records of three values: type, dx, dy.
                // Arc records are seven values long, and the extra four are skipped inside the arc
                // branch.
                for (int i = 0; i < graphPath.Length; i += 3)
                {
                    if (graphPath[i] == IxtadorLogo.PathType_StartFigure)
                    {
                        // When a fresh path starts, the current pen position is added first (with
                        // no Z), so the polyline begins where the pen was before the move.
                        if (compoundPath.Count == 0)
                        {
                            compoundPath.Add(new Point(curX, curY));
                        }
                        curX += graphPath[i + 1];
                        curY += graphPath[i + 2];
                        compoundPath.Add(new Point(curX, curY, markWidth));
                    }
                    else if (graphPath[i] == IxtadorLogo.PathType_Line)
                    {
                        curX += graphPath[i + 1];
                        curY += graphPath[i + 2];
                        // A line record only moves the pen and adds no point. If the two values
                        // after it (indices i+3 and i+4) both equal PointSign_Positive, the
                        // collected path stays open. Otherwise it is flushed to ExplodeShape and a
                        // new list is started.
                        if (i + 4 < graphPath.Length && graphPath[i + 3] == IxtadorLogo.PointSign_Positive &&
                            graphPath[i + 4] == IxtadorLogo.PointSign_Positive)
                        {
                            continue;
                        }
                        ExplodeShape(compoundPath, matrix, flatteningDistance, result);
                        compoundPath = new List<Point>();
                    }
                    else if (graphPath[i] == IxtadorLogo.PathType_ARC)
                    {
                        // Points collected before the arc are flushed first, so the arc always
                        // becomes its own polyline.
                        ExplodeShape(compoundPath, matrix, flatteningDistance, result);
                        compoundPath = new List<Point>();
                        // The arc starts at the pen, and its four values after the type go to the
                        // constructor. The two values after those are the delta to the arc's end
                        // point.
                        var temporaryArc = new IxtadorEllipticalArc(curX, curY, graphPath[i + 1], graphPath[i + 2],
                            graphPath[i + 3], graphPath[i + 4]);
                        curX += graphPath[i + 5]; //EndPointX
                        curY += graphPath[i + 6];
                        if (temporaryArc != null)
                        {
                            // A zero sweep adds no shape, but the pen has still moved to the end
                            // point.
                            if (temporaryArc.SweepAngle != 0)
                            {
                                var distanceOfArcCenter = temporaryArc.Radius;
                                var distanceOfArcCenterToFlatteningDot = distanceOfArcCenter;
                                float arcFlatteningAngle;
                                // Step angle for chords whose sagitta equals d on radius r is
                                // 2·acos(1−d/r). Example: r=10, d=1 gives acos(0.9)≈0.451, so the
                                // step is ≈0.902 rad. Once d reaches 2r the acos argument would
                                // leave its range, so the else branch splits the sweep into about
                                // 18 steps instead.
                                if (dotFlatteningDistance < 2f * distanceOfArcCenterToFlatteningDot)
                                {
                                    arcFlatteningAngle = 2f *
                                        (float) System.Math.Acos(1 - dotFlatteningDistance /
                                                                 distanceOfArcCenterToFlatteningDot);
                                }
                                else
                                {
                                    arcFlatteningAngle = System.Math.Abs(temporaryArc.SweepAngle) / 18f;
                                }

                                // A zero step would never advance the angle and the sampling loop
                                // would not end, so one radian is used instead.
                                if (arcFlatteningAngle == 0)
                                {
                                    arcFlatteningAngle = 1;
                                }

                                // Each angle is computed as StartAngle + step·k rather than by
                                // repeated addition, so rounding error does not build up. The loop
                                // stops once the angle reaches the end, and the exact end point is
                                // appended afterwards. Example: start 0, sweep 1.0, step 0.4 gives
                                // angles 0, 0.4, 0.8 and then 1.0.
                                float temporaryAngle = temporaryArc.StartAngle;
                                int baseMultiply = 0;
                                var compoundPathOfArc = new List<Point>();
                                if (temporaryArc.SweepAngle > 0)
                                {
                                    float targetPathEndAngle = temporaryArc.StartAngle + temporaryArc.SweepAngle;
                                    while (temporaryAngle < targetPathEndAngle)
                                    {
                                        // Position is computed around the origin from the radius,
                                        // with the centre's Z; the point's Fix method then
                                        // receives the centre's X and Y.
                                        var point = new Point(
                                            distanceOfArcCenter * (float) System.Math.Cos(temporaryAngle),
                                            distanceOfArcCenter * (float) System.Math.Sin(temporaryAngle),
                                            temporaryArc.CenterPoint.Z);
                                        point.Fix(temporaryArc.CenterPoint.X, temporaryArc.CenterPoint.Y);
                                        compoundPathOfArc.Add(point);
                                        ++baseMultiply;
                                        temporaryAngle = temporaryArc.StartAngle + arcFlatteningAngle * baseMultiply;
                                    }

                                    var pointOfEnd = new Point(
                                        distanceOfArcCenter * (float) System.Math.Cos(targetPathEndAngle),
                                        distanceOfArcCenter * (float) System.Math.Sin(targetPathEndAngle),
                                        temporaryArc.CenterPoint.Z);
                                    pointOfEnd.Fix(temporaryArc.CenterPoint.X, temporaryArc.CenterPoint.Y);
                                    compoundPathOfArc.Add(pointOfEnd);
                                }
                                else
                                {
                                    // Negative sweep: the same sampling, stepping downward from
                                    // StartAngle to the end angle.
                                    float targetPathEndAngle = temporaryArc.StartAngle + temporaryArc.SweepAngle;
                                    while (temporaryAngle > targetPathEndAngle)
                                    {
                                        var point = new Point(
                                            distanceOfArcCenter * (float) System.Math.Cos(temporaryAngle),
                                            distanceOfArcCenter * (float) System.Math.Sin(temporaryAngle),
                                            temporaryArc.CenterPoint.Z);
                                        point.Fix(temporaryArc.CenterPoint.X, temporaryArc.CenterPoint.Y);
                                        compoundPathOfArc.Add(point);
                                        ++baseMultiply;
                                        temporaryAngle = temporaryArc.StartAngle - arcFlatteningAngle * baseMultiply;
                                    }

                                    var pointOfEnd = new Point(
                                        distanceOfArcCenter * (float) System.Math.Cos(targetPathEndAngle),
                                        distanceOfArcCenter * (float) System.Math.Sin(targetPathEndAngle),
                                        temporaryArc.CenterPoint.Z);
                                    pointOfEnd.Fix(temporaryArc.CenterPoint.X, temporaryArc.CenterPoint.Y);
                                    compoundPathOfArc.Add(pointOfEnd);
                                }

                                // Arc points go through the same logo matrix as the straight
                                // figures.
                                ExplodeShape(compoundPathOfArc, matrix, flatteningDistance, result);
                            }
                        }
                        // Together with the loop's +3, this skips all seven values of the arc
                        // record.
                        i += 4;
                    }
                    else if (graphPath[i] == IxtadorLogo.PathType_BeginFigure)
                    {
                        // Flushes the open path, moves the pen, and marks the new position with a
                        // single dot. That point is transformed here because it does not pass
                        // through ExplodeShape.
                        ExplodeShape(compoundPath, matrix, flatteningDistance, result);
                        compoundPath = new List<Point>();
                        curX += graphPath[i + 1];
                        curY += graphPath[i + 2];
                        var pointOfBegin = new Point(curX, curY);
                        pointOfBegin.Transform(matrix);
                        IxtadorDot logoDot = IxtadorShape.New(IxtadorShapeType.Dot) as IxtadorDot;
                        logoDot.X = pointOfBegin.X;
                        logoDot.Y = pointOfBegin.Y;
                        logoDot.Radius = markWidth;
                        result.Shapes.Add(logoDot);
                    }
                }

                // Flushes the points left after the last record. ExplodeShape ignores lists with
                // fewer than two points, so an empty final path adds nothing.
                ExplodeShape(compoundPath, matrix, flatteningDistance, result);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a point list through the matrix and appends it as one polyline. After the point
        /// list's Fix method runs with flatteningDistance, only adjacent duplicates are dropped.
        /// The polyline is added only if more than two points remain, so a single segment such as
        /// A, A, B (left as A, B) yields nothing.
        /// </summary>
        private static void ExplodeShape(List<Point> compoundPath, Matrix matrix, float flatteningDistance,
            ShapeExplodeResult result)
        {
            if (compoundPath.Count >= 2)
            {
                var polyline = (IxtadorPolyline) IxtadorShape.New(IxtadorShapeType.Polyline);
                var graphPaths = compoundPath.ToArray();
                matrix.Apply(graphPaths);
                var graphPathList = new List<Point>();
                graphPathList.AddRange(graphPaths);
                graphPathList.Fix(flatteningDistance);
                // The first point is always kept; each later point is compared only with the last
                // point kept.
                polyline.Points.Add(graphPathList.First());
                for (var i = 1; i < graphPathList.Count; ++i)
                {
                    if (!(graphPathList[i].Equals(polyline.Points[polyline.Points.Count - 1])))
                    {
                        polyline.Points.Add(graphPathList[i]);
                    }
                }

                if (polyline.Points.Count > 2)
                {
                    result.Shapes.Add(polyline);
                }
            }
        }

        /// <summary>
        /// explode mark of SimpleText
        /// </summary>
        private static bool ExplodeMarkOfSimpleText(IxtadorSimpleText text, ShapeExplodeResult result,
            float flatteningDistance)
        {
            // Location-dependent width, applied to every produced dot, polyline, line and arc.
            float markWidth = DotRadus.Calc(text.Location);

            var matrix = new Matrix();
            // Converts glyph units to marking units via FACTOR_OF_DOT_TO_POINT, then slants,
            // rotates and places them like the logo. There is no mark-box fitting here.
            matrix.Scale(text.WidthOfOnePoint / IxtadorText.FACTOR_OF_DOT_TO_POINT,
                text.HeightOfOnePoint / IxtadorText.FACTOR_OF_DOT_TO_POINT, MatrixOrder.Append);
            matrix.Shear((float) System.Math.Tan(text.ItalicAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(text.Angle * 180f / (float) System.Math.PI, MatrixOrder.Append);
            matrix.Translate(text.Location.X, text.Location.Y, MatrixOrder.Append);

            var listTtmp = GetGraphicsPathListOfSimpleText(text.Text, matrix);
            // The matrix is only needed while the glyph shapes are generated, so it is released
            // before the shapes are dispatched.
            matrix.Dispose();

            for (var i = 0; i < listTtmp.Count; ++i)
            {
                // Dots take markWidth as radius. Polylines take it through Explode and are added.
                // Lines go to the Explode overload that receives the result list, not added
                // directly. Arcs take it as centre Z and are flattened into result.Shapes, with
                // the return value ignored. Shapes of any other type are dropped, and the method
                // returns true.
                switch (listTtmp[i].ShapeType)
                {
                    case IxtadorShapeType.Dot:
                        ((IxtadorDot) listTtmp[i]).Radius = markWidth;
                        result.Shapes.Add(listTtmp[i]);
                        break;
                    case IxtadorShapeType.Polyline:
                        Explode((IxtadorPolyline) listTtmp[i], markWidth);
                        result.Shapes.Add(listTtmp[i]);
                        break;
                    case IxtadorShapeType.Line:
                        Explode((IxtadorLine) listTtmp[i], markWidth);
                        Explode((IxtadorLine) listTtmp[i], result.Shapes);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        ((IxtadorEllipticalArc) listTtmp[i]).CenterPoint.Z = markWidth;
                        var tmpResult = ExplodeMarkOfEllipticalArc((IxtadorEllipticalArc) listTtmp[i], result.Shapes,
                            flatteningDistance);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Flattens the Bézier into a point list and adds it as a polyline when it has more than
        /// one point, filled when FilledShape says so. It returns true in every case, even when
        /// nothing was added; ExplodeMarkOfPath uses this value as its outside flag.
        /// </summary>
        private static bool ExplodeMarkOfBezierPath(IxtadorBezierPath shape, IList<IxtadorShape> result, float flatteningDistance)
        {
            var temporaryList = new List<Point>();
            bool isSuccess = true;
            BezierPathExploder.ExplodeBezier(shape, flatteningDistance, temporaryList);
            if (temporaryList.Count > 1)
            {
                var tempPolyline = (IxtadorPolyline) IxtadorShape.New(IxtadorShapeType.Polyline);
                tempPolyline.Points.AddRange(temporaryList);
                result.Add(tempPolyline);
                if (FilledShape(shape))
                {
                    tempPolyline.Fill = true;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// explode mark of a IxtadorText
        /// </summary>
        private static bool ExplodeMarkOfText(IxtadorText text, ShapeExplodeResult result, float flatteningDistance)
        {
            // Geometry comes from the text's own matrix and font, and is dispatched by shape type
            // exactly as in ExplodeMarkOfSimpleText.
            float markWidth = DotRadus.Calc(text.Location);

            var matrix = text.GetMatrix();
            var explodedShapes = GetGraphicsPathList(text.Font, matrix, text);
            matrix.Dispose();
            for (var i = 0; i < explodedShapes.Count; ++i)
            {
                switch (explodedShapes[i].ShapeType)
                {
                    case IxtadorShapeType.Dot:
                        ((IxtadorDot) explodedShapes[i]).Radius = markWidth;
                        result.Shapes.Add(explodedShapes[i]);
                        break;
                    case IxtadorShapeType.Polyline:
                        Explode((IxtadorPolyline) explodedShapes[i], markWidth);
                        result.Shapes.Add(explodedShapes[i]);
                        break;
                    case IxtadorShapeType.Line:
                        Explode((IxtadorLine) explodedShapes[i], markWidth);
                        Explode((IxtadorLine) explodedShapes[i], result.Shapes);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        ((IxtadorEllipticalArc) explodedShapes[i]).CenterPoint.Z = markWidth;
                        var tmpResult = ExplodeMarkOfEllipticalArc((IxtadorEllipticalArc) explodedShapes[i],
                            result.Shapes, flatteningDistance);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// explode mark of a IxtadorPathText
        /// </summary>
        private static bool ExplodeMarkOfPathText(IxtadorPathText text, ShapeExplodeResult result, float flatteningDistance)
        {
            // Path text uses the fixed style width rather than a location-based width.
            float markWidth = IxtadorText.DEF_WIDTH_OF_TEXT_STYLE;
            if (text.FlipX)
            {
                // Mirroring is applied to a clone, so the caller's shape is left unmirrored.
                text = (IxtadorPathText) text.Clone();
                text.Mirror();
            }
            var matrix = GraphicsPathExtension.GetMatrix(text);
            var explodedShapes = GetGraphicsPathList(text.Font, matrix, text);
            matrix.Dispose();
            for (var i = 0; i < explodedShapes.Count; ++i)
            {
                switch (explodedShapes[i].ShapeType)
                {
                    case IxtadorShapeType.Dot:
                        ((IxtadorDot) explodedShapes[i]).Radius = markWidth;
                        result.Shapes.Add(explodedShapes[i]);
                        break;
                    case IxtadorShapeType.Polyline:
                        Explode((IxtadorPolyline) explodedShapes[i], markWidth);
                        result.Shapes.Add(explodedShapes[i]);
                        break;
                    case IxtadorShapeType.Line:
                        Explode((IxtadorLine) explodedShapes[i], markWidth);
                        Explode((IxtadorLine) explodedShapes[i], result.Shapes);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        ((IxtadorEllipticalArc) explodedShapes[i]).CenterPoint.Z = markWidth;
                        var tmpResult = ExplodeMarkOfEllipticalArc((IxtadorEllipticalArc) explodedShapes[i],
                            result.Shapes, flatteningDistance);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// explode mark of a IxtadorPath
        /// </summary>
        private static bool ExplodeMarkOfPath(IxtadorPath path, ShapeExplodeResult result, float flatteningDistance,
            bool isExplodePath)
        {
            // Concatenates the points of polyline children, and of polylines made from arc and
            // Bézier children, into one combined polyline in child order. The shapes produced from
            // arc and Bézier children are read for their points only and not added to the result
            // themselves.
            var childList = ShapeExploder.GetChildList(path);
            var temporaryList = new List<Point>();
            var chirdIsOutside = new List<IxtadorShape>();
            bool isOutside = false;
            // Starts from the path's flag. It is cleared as soon as any child reaches the
            // not-outside branch below, so the combined polyline is filled only if the flag was
            // set and no child did.
            bool isOutsizeByAllLines = path.IsOutsizeByAllLines;

            foreach (var shape in childList)
            {
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        // For a child of any type not listed, isOutside keeps the value left by
                        // the previous child.
                        if (shape == null)
                        {
                            break;
                        }
                        isOutside = false;
                        temporaryList.AddRange(((IxtadorPolyline) shape).Points);
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        // Scratch list shared by all children. It is cleared before each use, so
                        // only this child's output is read.
                        chirdIsOutside.Clear();
                        isOutside = ExplodeMarkOfEllipticalArc((IxtadorEllipticalArc) shape, chirdIsOutside, flatteningDistance);
                        for (var i = 0; i < chirdIsOutside.Count; ++i)
                        {
                            if (chirdIsOutside[i] is IxtadorPolyline)
                            {
                                temporaryList.AddRange(((IxtadorPolyline) chirdIsOutside[i]).Points);
                            }
                        }
                        break;

                    case IxtadorShapeType.BezierPath:
                        chirdIsOutside.Clear();
                        // ExplodeMarkOfBezierPath returns true, so Bézier children never reach the
                        // not-outside branch.
                        isOutside = ExplodeMarkOfBezierPath((IxtadorBezierPath) shape, chirdIsOutside, flatteningDistance);
                        for (var i = 0; i < chirdIsOutside.Count; ++i)
                        {
                            if (chirdIsOutside[i] is IxtadorPolyline)
                            {
                                temporaryList.AddRange(((IxtadorPolyline) chirdIsOutside[i]).Points);
                            }
                        }
                        break;
                }

                if (!isOutside)
                {
                    // Polyline children, and arc children whose explode call returned false, are
                    // cloned into AllShapes and, when isExplodePath is set, also into Shapes.
                    result.AllShapes.Add(shape.Clone());
                    if (isExplodePath == true)
                    {
                        result.Shapes.Add(shape.Clone());
                    }
                    isOutsizeByAllLines = false;
                }
            }
            if (temporaryList.Count > 0)
            {
                var temporaryPolyline = (IxtadorPolyline) IxtadorShape.New(IxtadorShapeType.Polyline);
                // The polyline takes the list itself, not a copy.
                temporaryPolyline.Points = temporaryList;
                if (isOutsizeByAllLines)
                {
                    temporaryPolyline.Fill = true;
                }
                result.Shapes.Add(temporaryPolyline);
            }

            return true;
        }

        /// <summary>
        /// explode mark of a IxtadorSpiral
        /// </summary>
        private static bool ExplodeMarkOfSpiral(IxtadorSpiral spiral, ShapeExplodeResult result, float flatteningDistance)
        {
            // CalcSpiralArchimedes returns a flat x,y list. It is read forward when IsOutToIn is
            // set and backward otherwise. The backward loop starts at Count−2, so an even count is
            // expected.
            var calcResult = CalcSpiralArchimedes(spiral, flatteningDistance);
            var spiralShape = IxtadorShape.New(IxtadorShapeType.Polyline) as IxtadorPolyline;
            bool isOutTomIn = spiral.IsOutToIn;

            for (int i = 0; i < 2; i++)
            {
                if (isOutTomIn)
                {
                    for (int index = 0; index < calcResult.Count; index += 2)
                    {
                        IxtadorPoint calcPoint = new IxtadorPoint(calcResult[index], calcResult[index + 1], spiral.CenterPoint.Z);
                        spiralShape.Points.Add(calcPoint);
                    }
                }
                else
                {
                    for (int index = calcResult.Count - 2; index >= 0; index -= 2)
                    {
                        IxtadorPoint calcPoint = new IxtadorPoint(calcResult[index], calcResult[index + 1], spiral.CenterPoint.Z);
                        spiralShape.Points.Add(calcPoint);
                    }
                }
                // Without Off only one pass is made. With Off, a second pass in the opposite
                // direction is appended to the same polyline, so the path runs along the track and
                // back.
                if (!spiral.Off)
                {
                    break;
                }

                // The second pass's direction is the opposite of IsOutToIn.
                isOutTomIn = spiral.IsOutToIn == false;
            }
            spiralShape.Fill = false;
            result.Shapes.Add(spiralShape);
            return true;
        }

        /// <summary>
        /// explode mark of a IxtadorBarcode
        /// </summary>
        private static bool Explode(IxtadorBarcode barcode, ShapeExplodeResult result)
        {
            bool isSuccess = true;

            var matrix = GetMatrix(barcode);
            var markingOrder = barcode.MarkingOrder;
            // MarkingOrder picks which parts are drawn and in which order, and shapes are appended
            // in that order. The bool &= always evaluates its right side, so a later part is still
            // drawn after an earlier failure; only the returned flag becomes false.
            if (markingOrder == MarkingOrder.Barcode_2D_GS1DB)
            {
                isSuccess = ExplodeMarkOfData(barcode, matrix, result);
                isSuccess &= ExplodeMarkOfEmbeddedData(barcode, matrix, result);
            }
            else if (markingOrder == MarkingOrder.Barcode_2D_DB_GS1)
            {
                isSuccess = ExplodeMarkOfEmbeddedData(barcode, matrix, result);
                isSuccess &= ExplodeMarkOfData(barcode, matrix, result);
            }
            else if (markingOrder == MarkingOrder.GS1DB)
            {
                isSuccess = ExplodeMarkOfData(barcode, matrix, result);
            }
            else
            {
                isSuccess = ExplodeMarkOfEmbeddedData(barcode, matrix, result);
            }

            // Linear optional data is handled only when Format is a LinearBarcodeSettings whose
            // OptionalDataLinear is valid. A null at either level skips the block through the
            // null-conditional.
            var linearBarcodeSettings = barcode.Format as LinearBarcodeSettings;
            if (linearBarcodeSettings?.OptionalDataLinear?.IsValid == true)
            {
                if (linearBarcodeSettings.OptionalDataLinear.MarkingOrder == MarkingOrder.Linear_GS1DB)
                {
                    isSuccess &= ExplodeMarkOfOptionalData(barcode, matrix, result);
                    isSuccess &= ExplodeMarkOfDataLinear(barcode, matrix, result);
                }
                else if (linearBarcodeSettings.OptionalDataLinear.MarkingOrder == MarkingOrder.Linear_GS1)
                {
                    isSuccess &= ExplodeMarkOfDataLinear(barcode, matrix, result);
                    isSuccess &= ExplodeMarkOfOptionalData(barcode, matrix, result);
                }
                else if (linearBarcodeSettings.OptionalDataLinear.MarkingOrder == MarkingOrder.DB)
                {
                    isSuccess &= ExplodeMarkOfOptionalData(barcode, matrix, result);
                }
                else
                {
                    isSuccess &= ExplodeMarkOfDataLinear(barcode, matrix, result);
                }
            }
            // The matrix is released only after every helper above has used it.
            matrix.Dispose();
            return isSuccess;
        }

        /// <summary>
        /// Embedded data is drawn with the location's Z as width and with the barcode data's own
        /// filled type.
        /// </summary>
        private static bool ExplodeMarkOfEmbeddedData(IxtadorBarcode barcode, Matrix matrix, ShapeExplodeResult result)
        {
            int originalMarkPower;
            var barcodeData = barcode.GetBarcodeData(out originalMarkPower);
            var filledDatas = barcodeData.GetEmbeddedFilled(barcode.Format);
            return ExplodeMakrOfFilledData(barcode.Location.Z, barcodeData.DotRadius, filledDatas,
                barcodeData.BarcodeFilledDataType, matrix, result);
        }

        /// <summary>
        /// Reads the float list as x,y pairs, so an even count is expected, and transforms every
        /// point. The filled type then decides the output shape. Empty input adds nothing and
        /// returns true.
        /// </summary>
        private static bool ExplodeMakrOfFilledData(float positionDecisionMakerWidth, float dotRadius,
            IList<float> filledDataAndFilledSkippingSize,
            BarcodeFilledDataType barcodeFilledDataType,
            Matrix matrix, ShapeExplodeResult result)
        {
            bool isSuccess = true;

            var temporaryList = new List<PointF>();
            for (var i = 0; i < filledDataAndFilledSkippingSize.Count; i += 2)
            {
                temporaryList.Add(new PointF(filledDataAndFilledSkippingSize[i],
                    filledDataAndFilledSkippingSize[i + 1]));
            }

            if (temporaryList.Count > 0)
            {
                var filledPoints = new PointF[temporaryList.Count];
                temporaryList.CopyTo(filledPoints);
                if (filledPoints.Length > 0)
                {
                    matrix.TransformPoints(filledPoints);
                    // One dot per even-indexed point, with positionDecisionMakerWidth as radius
                    // rather than dotRadius. Example: 8 floats give 4 points, so dots are made
                    // from points 0 and 2, and points 1 and 3 are transformed but unused.
                    if (barcodeFilledDataType == BarcodeFilledDataType.Dot ||
                        barcodeFilledDataType == BarcodeFilledDataType.DouglassPeucker)
                    {
                        isSuccess = true;
                        for (var i = 0; i < filledPoints.Length; i += 2)
                        {
                            var dot = (IxtadorDot) IxtadorShape.New(IxtadorShapeType.Dot);
                            dot.X = filledPoints[i].X;
                            dot.Y = filledPoints[i].Y;
                            dot.Radius = positionDecisionMakerWidth;
                            result.Shapes.Add(dot);
                        }
                    }
                    else if (barcodeFilledDataType == BarcodeFilledDataType.Bezier)
                    {
                        isSuccess = true;
                        // Every eighth point is the centre of a full circle of radius dotRadius,
                        // exploded through ExplodeArc with radius/2 as its third argument, or 0.1
                        // when the radius is zero. Example: radius 0.4 passes 0.2. ExplodeArc's
                        // return value is ignored.
                        for (var i = 0; i < filledPoints.Length; i += 8)
                        {
                            var arc = (IxtadorEllipticalArc) IxtadorShape.New(IxtadorShapeType.EllipticalArc);
                            arc.Manipulator = new IxtadorManipulator(IxtadorManipulatorType.EllipticalArc);
                            arc.CenterPoint.Set(filledPoints[i].X, filledPoints[i].Y, positionDecisionMakerWidth);
                            arc.Radius = dotRadius;
                            arc.SweepAngle = (float) (System.Math.PI * 2);
                            var diameter = arc.Radius != 0 ? arc.Radius / 2f : 0.1f;

                            var temporatyResult = ShapeExploder.ExplodeArc(arc, result, diameter, false);
                        }
                    }
                    else
                    {
                        // This branch sets isSuccess to false, so the method returns false for any
                        // non-empty input of these types.
                        isSuccess = false;
                        var lines = new List<Point>();
                        // Pairs points i−2 and i for i = 2, 6, 10, … into two-point polylines.
                        // Example: 8 points give segments 0–2 and 4–6.
                        for (var i = 2; i < filledPoints.Length; i += 4)
                        {
                            lines = new List<Point>();
                            lines.Add(new Point(filledPoints[i - 2].X, filledPoints[i - 2].Y,
                                positionDecisionMakerWidth));
                            lines.Add(new Point(filledPoints[i].X, filledPoints[i].Y,
                                positionDecisionMakerWidth));
                            var line = (IxtadorPolyline) IxtadorShape.New(IxtadorShapeType.Polyline);
                            line.Points = lines;
                            result.Shapes.Add(line);
                        }
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Linear data is always drawn as two-point line segments, whatever the data's own filled
        /// type.
        /// </summary>
        private static bool ExplodeMarkOfDataLinear(IxtadorBarcode barcode, Matrix matrix, ShapeExplodeResult result)
        {
            int originalMarkPower;
            var barcodeData = barcode.GetBarcodeData(out originalMarkPower);
            var filledDatas = barcodeData.GetLinearFilled(barcode.Format);

            return ExplodeMakrOfFilledData(barcode.Location.Z, barcodeData.DotRadius, filledDatas,
                BarcodeFilledDataType.Line, matrix, result);
        }
    }
}
