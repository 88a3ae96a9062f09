/*
 * Turns higher-level shapes into flat lists of straight line segments and dots, stored in a
 * ShapeExplodeResult or a plain shape list. Elliptical arcs are sampled at an angle step derived
 * from the tolerance, and the samples are joined into IxtadorLine pieces. Text, logos and path
 * text first build a System.Drawing Matrix, then let a helper or the logo's float code produce
 * strokes, and finally apply a Z value to each stroke. Paths recurse into their children, spirals
 * walk a flat coordinate list in one or two directions, and barcodes call their text, code and
 * legend exploders in the order given by MarkingOrder.
 */
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Ixtador.Framework.Algorithms
{
    public sealed partial class ShapeExploder
    {
        /// <summary>
        /// Samples the arc on an axis-aligned ellipse with semi-axes a and b, rotates the samples
        /// by the arc's Matrix, shifts them to its center, merges close points and appends one
        /// IxtadorLine per consecutive pair to pVectorList; it always returns true.
        /// </summary>
        private static bool ExplodeEllipseInternal(IxtadorEllipticalArc pIxtadorEllipse, IList<IxtadorShape> pVectorList, float pToleranceInMM)
        {
            // first find out how small the delta angle must be so that my lines lie within my tolerance of the ellipse
            // use triangle rule to do this.
            float a = pIxtadorEllipse.RadiusX;
            // The second semi-axis comes from RadiusX scaled by AspectRatio, not from a separate
            // radius.
            float b = pIxtadorEllipse.RadiusX * pIxtadorEllipse.AspectRatio;
            float hypot = MathHelpers.Hypot(a, b);
            float deltaAngle;
            if (pToleranceInMM < (Constants.SmoothingFactor * hypot))
            {
                // For a circle of radius hypot, acos(1 - tol/hypot) is the half-angle at which a
                // chord's midpoint sits exactly tol inside the curve; e.g. tol 0.01 and hypot 5
                // give acos(0.998) ≈ 0.0632 rad, which is then scaled by SmallestAllowedStep.
                deltaAngle = Constants.SmallestAllowedStep * (float)Math.Acos(1.0 - (pToleranceInMM / hypot));
            }
            else
            {
                // When the tolerance is large compared with the radius, the chord rule is skipped
                // and the sweep is cut into MinifyFactor equal steps.
                deltaAngle = Math.Abs(pIxtadorEllipse.SweepAngle) / Constants.MinifyFactor;
            }

            // small protect against zero - not likely to happen, but just in case
            if (0 == deltaAngle)
            {
                // A zero step would make the sampling loops below never reach the end angle.
                deltaAngle = Constants.MinifyFactor;
            }

            float sweepAngle = pIxtadorEllipse.StartAngle;
            // i starts at 1 and is incremented before it is used. After the start point, samples
            // therefore fall at StartAngle + 2Δ, 3Δ and so on; e.g. start 0, sweep 1, Δ 0.3 gives
            // 0, 0.6, 0.9, then the end point at 1.
            int i = 1;
            List<IxtadorPoint> pEllipsePoints = new List<IxtadorPoint>();

            if (pIxtadorEllipse.SweepAngle > 0)
            {
                float endAngle = pIxtadorEllipse.StartAngle + pIxtadorEllipse.SweepAngle;
                while (sweepAngle < endAngle)
                {
                    // The point is built in the ellipse's own frame, transformed by the arc matrix
                    // and only then offset by the center. Swapping these steps would rotate the
                    // center offset as well.
                    IxtadorPoint point = new IxtadorPoint(a * (float)Math.Cos(sweepAngle), b * (float)Math.Sin(sweepAngle), pIxtadorEllipse.Center.ZOS);
                    point.Transform(pIxtadorEllipse.Matrix);
                    point.Offset(pIxtadorEllipse.Center.X, pIxtadorEllipse.Center.Y);
                    pEllipsePoints.Add(point);

                    i += 1;
                    sweepAngle = pIxtadorEllipse.StartAngle + (i * deltaAngle);
                }

                // The exact end angle is always appended, so the last segment ends on the arc's
                // end even when the step does not divide the sweep.
                IxtadorPoint endPoint = new IxtadorPoint(a * (float)Math.Cos(endAngle), b * (float)Math.Sin(endAngle), pIxtadorEllipse.Center.ZOS);
                endPoint.Transform(pIxtadorEllipse.Matrix);
                endPoint.Offset(pIxtadorEllipse.Center.X, pIxtadorEllipse.Center.Y);
                pEllipsePoints.Add(endPoint);
            }
            else
            {
                // A negative sweep walks the angle downward with the same step size, mirroring the
                // positive branch.
                float endAngle = pIxtadorEllipse.StartAngle + pIxtadorEllipse.SweepAngle;
                while (sweepAngle > endAngle)
                {
                    IxtadorPoint point = new IxtadorPoint(a * (float)Math.Cos(sweepAngle), b * (float)Math.Sin(sweepAngle), pIxtadorEllipse.Center.ZOS);
                    point.Transform(pIxtadorEllipse.Matrix);
                    point.Offset(pIxtadorEllipse.Center.X, pIxtadorEllipse.Center.Y);
                    pEllipsePoints.Add(point);

                    i += 1;
                    sweepAngle = pIxtadorEllipse.StartAngle - (i * deltaAngle);
                }

                IxtadorPoint endPoint = new IxtadorPoint(a * (float)Math.Cos(endAngle), b * (float)Math.Sin(endAngle), pIxtadorEllipse.Center.ZOS);
                endPoint.Transform(pIxtadorEllipse.Matrix);
                endPoint.Offset(pIxtadorEllipse.Center.X, pIxtadorEllipse.Center.Y);
                pEllipsePoints.Add(endPoint);
            }

            // Merging uses the same tolerance as the step calculation. If fewer than two points
            // remain, the loop below adds no lines.
            MergeClosePoints(pEllipsePoints, pToleranceInMM);

            for (int idx = 0; idx < pEllipsePoints.Count - 1; idx += 1)
            {
                IxtadorLine line = (IxtadorLine)IxtadorShapeBuilder.Create(IxtadorShapeType.Line);
                line.ListEntryPoint.Add(pEllipsePoints[idx]);
                line.ListExitPoint.Add(pEllipsePoints[idx + 1]);

                pVectorList.Add(line);
            }

            return true;
        }

        private static bool ExplodeHatch(IxtadorHatch pShape, ShapeExplodeResult pExplodeResult, float pToleranceInMM)
        {
            // Only the hatch outline is tessellated into Swath.
            ExplodeEllipseInternal(pShape.Outline, pExplodeResult.Swath, pToleranceInMM);

            return true;
        }

        /// <summary>
        /// Reads i_code as records of 9 floats with the opcode first. Move and Line add relative
        /// deltas to a running position, and a Line runs from the position left by the previous
        /// record to the new one. Arc records use 3 extra floats, for 12 in total. Unknown opcodes
        /// consume 9 floats and change nothing.
        /// </summary>
        private static void ExplodeCode(float[] i_code, IList<IxtadorShape> i_list, float i_tolerance)
        {
            float x = Constants.DEFAULT_BACKEND_POINT_COORDINATE;
            float y = Constants.DEFAULT_BACKEND_POINT_COORDINATE;
            float z = Constants.DEFAULT_BACKEND_POINT_COORDINATE;

            float prevx = Constants.DEFAULT_BACKEND_POINT_COORDINATE;
            float prevy = Constants.DEFAULT_BACKEND_POINT_COORDINATE;
            float prevz = Constants.DEFAULT_BACKEND_POINT_COORDINATE;

            for (int i = 0; i < i_code.Length; i += 9)
            {
                if (i_code[i] == (float)ExploderCode.Move)
                {
                    x += i_code[i + 1];
                    y += i_code[i + 2];
                    z += i_code[i + 3];
                }
                else if (i_code[i] == (float)ExploderCode.Line)
                {
                    x += i_code[i + 1];
                    y += i_code[i + 2];
                    z += i_code[i + 3];

                    IxtadorLine line = (IxtadorLine)IxtadorShapeBuilder.Create(IxtadorShapeType.Line);
                    line.ListEntryPoint.Add(prevx, prevy, prevz);
                    line.ListExitPoint.Add(x, y, z);

                    i_list.Add(line);
                }
                else if (i_code[i] == (float)ExploderCode.Arc)
                {
                    // The arc is anchored at the current position, with five parameters taken from
                    // the record.
                    IxtadorEllipticalArc arc = IxtadorEllipticalArc.CreateIxtadorShape(x, y, z,
                                  i_code[i + 1],
                                  i_code[i + 2],
                                  i_code[i + 3],
                                  i_code[i + 4],
                                  i_code[i + 5]);

                    List<IxtadorPoint> pointList = new List<IxtadorPoint>();

                    // The running position advances by the arc's own end delta in slots 6 to 8,
                    // independently of the sampled geometry.
                    x += i_code[i + 6];
                    y += i_code[i + 7];
                    z += i_code[i + 8];
                    if (arc != null)
                    {
                        // The arc is cut into a fixed number of equal angular steps using only
                        // RadiusX, so the points lie on a circle around the center and the
                        // tolerance plays no part.
                        float deltaAngle = arc.SweepAngle / Constants.MinifyFactor;
                        double pointX;
                        double pointY;
                        float pointZ = arc.Center.ZOS;

                        pointX = arc.Center.X + arc.RadiusX * Math.Cos(arc.StartAngle);
                        pointY = arc.Center.Y + arc.RadiusX * Math.Sin(arc.StartAngle);
                        // This first point takes pointZ, as the points after it do.
                        pointList.Add(new IxtadorPoint((float)pointX, (float)pointY, pointZ));

                        for (int index = 1; index < Constants.MinifyFactor; index += 1)
                        {
                            pointX = arc.Center.X + arc.RadiusX * Math.Cos(arc.StartAngle + (index * deltaAngle));
                            pointY = arc.Center.Y + arc.RadiusX * Math.Sin(arc.StartAngle + (index * deltaAngle));
                            pointList.Add(new IxtadorPoint((float)pointX, (float)pointY, pointZ));
                        }

                        // The exact end angle is added after the intermediate samples, so the
                        // final segment closes on StartAngle + SweepAngle.
                        pointX = arc.Center.X + arc.RadiusX * Math.Cos(arc.StartAngle + arc.SweepAngle);
                        pointY = arc.Center.Y + arc.RadiusX * Math.Sin(arc.StartAngle + arc.SweepAngle);
                        pointList.Add(new IxtadorPoint((float)pointX, (float)pointY, pointZ));

                        for (int n = 1; n < pointList.Count; n += 1)
                        {
                            IxtadorLine arcLine = (IxtadorLine)IxtadorShapeBuilder.Create(IxtadorShapeType.Line);
                            arcLine.ListEntryPoint.Add(pointList[n - 1].X, pointList[n - 1].Y, pointList[n - 1].ZOS);
                            arcLine.ListExitPoint.Add(pointList[n].X, pointList[n].Y, pointList[n].ZOS);

                            i_list.Add(arcLine);
                        }
                    }

                    // Together with the loop's += 9, this makes an Arc record 12 floats long.
                    i += 3;
                }

                // prev is updated after every record, including Move and unknown opcodes, so the
                // next Line starts wherever the cursor is.
                prevx = x;
                prevy = y;
                prevz = z;
            }
        }

        /// <summary>
        /// Builds a glyph transform, extracts the text strokes, then sets Z to the shape's
        /// Position.Z and flattens each stroke into Swath. Stroke types other than the four handled
        /// below are dropped. It always returns true.
        /// </summary>
        private static bool ExplodeSimpleText(IxtadorSimpleText pShape, ShapeExplodeResult pExplodeResult, float pToleranceInMM)
        {
            float pow = pShape.Position.Z;
            Matrix matrix = new Matrix();
            // X is scaled by Height and Y by Width, each divided by FONT_UNIT. With Prepend, every
            // later call acts on points before the earlier ones, so a point is translated first,
            // then rotated, sheared and finally scaled.
            matrix.Scale(pShape.Height / Constants.FONT_UNIT, pShape.Width / Constants.FONT_UNIT, MatrixOrder.Prepend);
            matrix.Shear((float)Math.Tan(pShape.ShearX), 0.0f, MatrixOrder.Prepend);
            // Matrix.Rotate expects degrees, so the radian Rotation is converted here.
            matrix.Rotate(pShape.Rotation * 180.0f / (float)Math.PI, MatrixOrder.Prepend);

            matrix.Translate(pShape.Position.X, pShape.Position.Y, MatrixOrder.Prepend);

            List<IxtadorShape> pStrokes = PathExtractorHelper.IxtadorShapesFromFont(pShape.FormattedText, matrix);
            // The matrix is released once the strokes are built and is not used afterwards.
            matrix.Dispose();

            for (int n = 0; n < pStrokes.Count; n += 1)
            {
                switch (pStrokes[n].Type)
                {
                    case IxtadorShapeType.Line:
                        ExplodeShape((IxtadorLine)pStrokes[n], pow);
                        pExplodeResult.Swath.Add(pStrokes[n]);
                        break;
                    case IxtadorShapeType.Dot:
                        ((IxtadorDot)pStrokes[n]).ExplodeShape(pow);
                        pExplodeResult.Swath.Add(pStrokes[n]);
                        break;
                    // The ellipse stroke is not added itself. Setting Center.ZOS first makes every
                    // tessellated point carry the text's Z.
                    case IxtadorShapeType.Ellipse:
                        ((IxtadorEllipticalArc)pStrokes[n]).Center.ZOS = pow;
                        bool b = ShapeExploder.ExplodeEllipseInternal((IxtadorEllipticalArc)pStrokes[n], pExplodeResult.Swath, pToleranceInMM);
                        break;
                    case IxtadorShapeType.PolyLine:
                        // The polyline gets its Z before it is split, so the resulting lines
                        // inherit it.
                        ExplodeShape((IxtadorPolyline)pStrokes[n], pow);
                        ExplodeSimpleShapeToLines((IxtadorPolyline)pStrokes[n], pExplodeResult.Swath);
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false without output when the rectangle or model bounds are missing. Otherwise
        /// it maps the logo's 9-float code into world space through one matrix and appends lines
        /// and dots to Swath.
        /// </summary>
        private static bool ExplodeLogo(IxtadorLogo pShape, ShapeExplodeResult pExplodeResult, float pToleranceInMM)
        {
            if ((pShape.IxtadorRectangle != null) && (pShape.ModelBounds != null))
            {
                float pow = pShape.Position.Z;

                float[] code = pShape.ExploderCodes;

                float x = Constants.DEFAULT_BACKEND_POINT_COORDINATE;
                float y = Constants.DEFAULT_BACKEND_POINT_COORDINATE;

                // scale 
                Matrix matrix = new Matrix();
                // Because each call prepends, this shift by the negative rectangle corner is the
                // last step applied to a point.
                matrix.Translate(-pShape.IxtadorRectangle.X, -pShape.IxtadorRectangle.Y, MatrixOrder.Prepend);
                if (pShape.Height == Constants.NOT_SET_DOUBLE)
                {
                    // A missing Height leaves the X factor at the NOT_SET_DOUBLE constant itself.
                    // Y still maps the model span to Width.
                    matrix.Scale((float)Constants.NOT_SET_DOUBLE, pShape.Width / (pShape.ModelBounds.Y - pShape.IxtadorRectangle.Y), MatrixOrder.Prepend);
                }
                else if (pShape.Width == Constants.NOT_SET_DOUBLE)
                {
                    matrix.Scale(pShape.Height / (pShape.ModelBounds.X - pShape.IxtadorRectangle.X), (float)Constants.NOT_SET_DOUBLE, MatrixOrder.Prepend);
                }
                else
                {
                    // Each factor maps the model span to the target size; e.g. Height 10 with
                    // ModelBounds.X 120 and rectangle X 20 gives 10 / 100 = 0.1.
                    matrix.Scale(pShape.Height / (pShape.ModelBounds.X - pShape.IxtadorRectangle.X), pShape.Width / (pShape.ModelBounds.Y - pShape.IxtadorRectangle.Y), MatrixOrder.Prepend);
                }

                // mirror
                if (pShape.Mirror == true)
                {
                    // The mirror scale and shift by Height are prepended, so they act on points
                    // before the size scaling.
                    matrix.Scale((float)Constants.NOT_SET_DOUBLE, (float)Constants.NOT_SET_DOUBLE, MatrixOrder.Prepend);
                    matrix.Translate(pShape.Height, 0, MatrixOrder.Prepend);
                }

                matrix.Shear((float)Math.Tan(pShape.ShearX), 0.0f, MatrixOrder.Prepend);
                matrix.Rotate(pShape.Rotation * 180.0f / (float)Math.PI, MatrixOrder.Prepend);
                matrix.Translate(pShape.Position.X, pShape.Position.Y, MatrixOrder.Prepend);

                // Arc samples are taken in untransformed code coordinates, so the angle step uses
                // this matrix-derived delta rather than pToleranceInMM.
                float deltaDashLength = ShapeExploder.ComputeDelta(pToleranceInMM, matrix);

                for (int i = 0; i < code.Length; i += 9)
                {
                    if (code[i] == (float)ExploderCode.Line)
                    {
                        IxtadorLine line = (IxtadorLine)IxtadorShapeBuilder.Create(IxtadorShapeType.Line);
                        IxtadorPoint[] vec = new IxtadorPoint[2];
                        // Both endpoints are transformed together. The pre-transform cursor x, y
                        // stays in code coordinates for later records.
                        vec[0] = new IxtadorPoint(x, y);
                        x += code[i + 1];
                        y += code[i + 2];
                        vec[1] = new IxtadorPoint(x, y);

                        IxtadorPoint.TransformPoints(matrix, vec);
                        line.ListEntryPoint.Add(vec[0]);
                        line.ListExitPoint.Add(vec[1]);

                        ExplodeShape(line, pow);

                        pExplodeResult.Swath.Add(line);
                    }
                    else if (code[i] == (float)ExploderCode.Move)
                    {
                        x += code[i + 1];
                        y += code[i + 2];
                    }
                    else if (code[i] == (float)ExploderCode.Arc)
                    {
                        // Logo arcs take four parameters anchored at the cursor, and the end delta
                        // sits in slots 5 and 6.
                        IxtadorEllipticalArc arc = IxtadorEllipticalArc.CreateIxtadorShape(x, y,
                                      code[i + 1],
                                      code[i + 2],
                                      code[i + 3],
                                      code[i + 4]);

                        x += code[i + 5];
                        y += code[i + 6];

                        if (arc != null)
                        {
                            // A zero sweep produces no points and no lines, but the cursor has
                            // still advanced.
                            if (arc.SweepAngle != 0)
                            {
                                // first find out how small the delta angle must be so that my lines lie within my tolerance of the ellipse
                                // use triangle rule to do this.
                                float a = arc.RadiusX;
                                // The arc is treated as a circle, so its radius alone stands in
                                // for the hypotenuse used for ellipses.
                                float hypot = a;
                                float deltaAngle;
                                if (deltaDashLength < (Constants.SmoothingFactor * hypot))
                                {
                                    deltaAngle = Constants.SmallestAllowedStep * (float)Math.Acos(1.0 - (deltaDashLength / hypot));
                                }
                                else
                                {
                                    deltaAngle = Math.Abs(arc.SweepAngle) / Constants.MinifyFactor;
                                }

                                // small protect against zero - not likely to happen, but just in case
                                if (0 == deltaAngle)
                                {
                                    deltaAngle = Constants.MinifyFactor;
                                }

                                float sweepAngle = arc.StartAngle;
                                int k = 1;
                                List<IxtadorPoint> pEllipsePoints = new List<IxtadorPoint>();

                                if (arc.SweepAngle > 0)
                                {
                                    float endAngle = arc.StartAngle + arc.SweepAngle;
                                    while (sweepAngle < endAngle)
                                    {
                                        IxtadorPoint point = new IxtadorPoint(a * (float)Math.Cos(sweepAngle), a * (float)Math.Sin(sweepAngle), arc.Center.ZOS);
                                        point.Offset(arc.Center.X, arc.Center.Y);
                                        pEllipsePoints.Add(point);

                                        k += 1;
                                        sweepAngle = arc.StartAngle + (k * deltaAngle);
                                    }

                                    IxtadorPoint endPoint = new IxtadorPoint(a * (float)Math.Cos(endAngle), a * (float)Math.Sin(endAngle), arc.Center.ZOS);
                                    endPoint.Offset(arc.Center.X, arc.Center.Y);
                                    pEllipsePoints.Add(endPoint);
                                }
                                else
                                {
                                    float endAngle = arc.StartAngle + arc.SweepAngle;
                                    while (sweepAngle > endAngle)
                                    {
                                        IxtadorPoint point = new IxtadorPoint(a * (float)Math.Cos(sweepAngle), a * (float)Math.Sin(sweepAngle), arc.Center.ZOS);
                                        point.Offset(arc.Center.X, arc.Center.Y);
                                        pEllipsePoints.Add(point);

                                        k += 1;
                                        sweepAngle = arc.StartAngle - (k * deltaAngle);
                                    }

                                    IxtadorPoint endPoint = new IxtadorPoint(a * (float)Math.Cos(endAngle), a * (float)Math.Sin(endAngle), arc.Center.ZOS);
                                    endPoint.Offset(arc.Center.X, arc.Center.Y);
                                    pEllipsePoints.Add(endPoint);
                                }

                                IxtadorPoint[] points = pEllipsePoints.ToArray();

                                // The samples are transformed only after they are generated, so
                                // merging and duplicate checks work in output coordinates with
                                // pToleranceInMM.
                                IxtadorPoint.TransformPoints(matrix, points);

                                List<IxtadorPoint> pList = new List<IxtadorPoint>();
                                pList.AddRange(points);

                                MergeClosePoints(pList, pToleranceInMM);

                                for (int idx = 1; idx < pList.Count; idx += 1)
                                {
                                    // Consecutive equal points are skipped so that no zero-length
                                    // lines are emitted.
                                    if (!pList[idx - 1].Equals(pList[idx]))
                                    {
                                        IxtadorLine line2 = (IxtadorLine)IxtadorShapeBuilder.Create(IxtadorShapeType.Line);
                                        line2.ListEntryPoint.Add(pList[idx - 1].X, pList[idx - 1].Y);
                                        line2.ListExitPoint.Add(pList[idx].X, pList[idx].Y);

                                        ExplodeShape(line2, pow);

                                        pExplodeResult.Swath.Add(line2);
                                    }
                                }
                            }
                        }

                        // With the loop's += 9, a logo Arc record spans 16 floats.
                        i += 7;
                    }
                    else if (code[i] == (float)ExploderCode.HorizontalLine)
                    {
                        // This opcode moves the cursor and marks a single transformed dot at the
                        // new position instead of drawing a line.
                        x += code[i + 1];
                        y += code[i + 2];

                        IxtadorPoint pt = new IxtadorPoint(x, y);
                        pt.ApplyMatrix(matrix);

                        IxtadorDot dot = IxtadorShapeBuilder.Create(IxtadorShapeType.Dot) as IxtadorDot;
                        dot.X = pt.X;
                        dot.Y = pt.Y;

                        dot.ExplodeShape(pow);

                        pExplodeResult.Swath.Add(dot);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Interpolates the bezier path into list1 and reads it as pairs of endpoints, (0,1), (2,3)
        /// and so on. A trailing unpaired point is ignored. It always returns true.
        /// </summary>
        private static bool ExplodeBezierPath(IxtadorBezierPath pShape, IList<IxtadorShape> pExplodeResult, float pToleranceInMM)
        {
            List<IxtadorPoint> list1 = new List<IxtadorPoint>();

            bool flag = true;

            // interpolate the shape based on the tolerance
            pShape.Interpolate(pToleranceInMM, list1);
            for (int index = 1; index < list1.Count; index += 2)
            {
                IxtadorLine ixtadorLine = (IxtadorLine)IxtadorShapeBuilder.Create(IxtadorShapeType.Line);

                ixtadorLine.ListEntryPoint.Add(list1[index - 1]);
                ixtadorLine.ListExitPoint.Add(list1[index]);
                
                pExplodeResult.Add(ixtadorLine);

            }


            return flag;
        }

        private static bool ExplodeText(IxtadorText pShape, ShapeExplodeResult pExplodeResult, float pToleranceInMM)
        {
            float pow = pShape.Position.Z;
            // The text supplies its own transform. The matrix is released right after the strokes
            // are extracted.
            Matrix matrix = pShape.ComputeTransformMatrix();

            List<IxtadorShape> pStrokes = PathExtractorHelper.IxtadorShapesFromMultiLinedText(pShape.FormattedText, matrix, pShape);
            matrix.Dispose();

            // The strokes are handled the same way as in ExplodeSimpleText, with Z taken from
            // Position.Z.
            for (int i = 0; i < pStrokes.Count; i++)
            {
                switch (pStrokes[i].Type)
                {
                    case IxtadorShapeType.Line:
                        ExplodeShape((IxtadorLine)pStrokes[i], pow);
                        pExplodeResult.Swath.Add(pStrokes[i]);
                        break;
                    case IxtadorShapeType.Dot:
                        ((IxtadorDot)pStrokes[i]).ExplodeShape(pow);
                        pExplodeResult.Swath.Add(pStrokes[i]);
                        break;
                    case IxtadorShapeType.Ellipse:
                        ((IxtadorEllipticalArc)pStrokes[i]).Center.ZOS = pow;
                        ExplodeEllipseInternal((IxtadorEllipticalArc)pStrokes[i], pExplodeResult.Swath, pToleranceInMM);
                        break;
                    case IxtadorShapeType.PolyLine:
                        ExplodeShape((IxtadorPolyline)pStrokes[i], pow);
                        ExplodeSimpleShapeToLines((IxtadorPolyline)pStrokes[i], pExplodeResult.Swath);
                        break;
                }
            }
            return true;
        }

        private static bool ExplodePathText(IxtadorPathText pShape, ShapeExplodeResult pExplodeResult, float pToleranceInMM)
        {
            // Path text uses the default coordinate as Z instead of the shape's position.
            float pow = Constants.DEFAULT_BACKEND_POINT_COORDINATE;
            IxtadorPathText shape = pShape;
            if (pShape.HorizontalFlip )
            {
                // Flipping works on a clone, so the caller's shape stays unchanged. The matrix and
                // text below come from that clone.
                shape = (IxtadorPathText)pShape.Clone();
                shape.FlipHorizontal();
            }

            Matrix matrix = shape.ComputeTransformMatrix();
            List<IxtadorShape> pStrokes = PathExtractorHelper.IxtadorShapesFromMultiLinedText(shape.FormattedText, matrix, shape);
            matrix.Dispose();

            for (int i = 0; i < pStrokes.Count; i++)
            {
                switch (pStrokes[i].Type)
                {
                    case IxtadorShapeType.Line:
                        ExplodeShape((IxtadorLine)pStrokes[i], pow);
                        pExplodeResult.Swath.Add(pStrokes[i]);
                        break;
                    case IxtadorShapeType.Dot:
                        ((IxtadorDot)pStrokes[i]).ExplodeShape(pow);
                        pExplodeResult.Swath.Add(pStrokes[i]);
                        break;
                    case IxtadorShapeType.Ellipse:
                        ((IxtadorEllipticalArc)pStrokes[i]).Center.ZOS = pow;
                        bool c = ExplodeEllipseInternal((IxtadorEllipticalArc)pStrokes[i], pExplodeResult.Swath, pToleranceInMM);
                        break;
                    case IxtadorShapeType.PolyLine:
                        ExplodeShape((IxtadorPolyline)pStrokes[i], pow);
                        bool d = ExplodeSimpleShapeToLines((IxtadorPolyline)pStrokes[i], pExplodeResult.Swath);
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Delegates each child to ExplodeInternal. A child that cannot be exploded is cloned into
        /// MovingOnly and, when pAddToMarking is set, cloned again into Swath, so the two lists
        /// never share one instance.
        /// </summary>
        private static bool ExplodePath(IxtadorPath pShape, ShapeExplodeResult pExplodeResult, float pToleranceInMM, bool pAddToMarking)
        {
            foreach (IxtadorShape child in ShapeExploder.GetChildren(pShape))
            {
                if (!ExplodeInternal(child, pExplodeResult, pToleranceInMM, pAddToMarking))
                {// cannot be exploded, so add it directly
                    pExplodeResult.MovingOnly.Add(child.Clone() as IxtadorShape);
                    if (pAddToMarking)
                    {
                        pExplodeResult.Swath.Add(child.Clone() as IxtadorShape);
                    }
                }
            }
            return true;
        }

        private static bool ExplodeSpiral(IxtadorSpiral pShape, ShapeExplodeResult pExplodeResult, float pToleranceInMM)
        {
            // The list is read as flat x, y pairs; e.g. 8 floats hold 4 points.
            List<float> radiusList = GetSpiralIntervals(pShape, pToleranceInMM);
            bool clockwise = pShape.IfSpiralIsClockwiseInPlotApp();
            for (int i = 0; i < 2; i++)
            {
                if (clockwise)
                {
                    // Forward pass: it joins point j to point j + 2 while j < Count - 3. With 8
                    // floats, j is 0, 2 and 4, giving 3 lines.
                    for (int j = 0; j < radiusList.Count - 3; j = j + 2)
                    {
                        IxtadorLine ixtadorLine = IxtadorShapeBuilder.Create(IxtadorShapeType.Line) as IxtadorLine;
                        ixtadorLine.ListEntryPoint.Add(radiusList[j], radiusList[j + 1], pShape.Center.ZOS);
                        ixtadorLine.ListExitPoint.Add(radiusList[j + 2], radiusList[j + 3], pShape.Center.ZOS);
                        pExplodeResult.Swath.Add(ixtadorLine);
                    }
                }
                else
                {
                    // Reverse pass: it joins point j to point j - 2 from the last pair down to j =
                    // 2. With 8 floats this also gives 3 lines, in the opposite direction.
                    for (int j = radiusList.Count - 2; j >= 2; j = j - 2)
                    {
                        IxtadorLine ixtadorLine = IxtadorShapeBuilder.Create(IxtadorShapeType.Line) as IxtadorLine;
                        ixtadorLine.ListEntryPoint.Add(radiusList[j], radiusList[j + 1], pShape.Center.ZOS);
                        ixtadorLine.ListExitPoint.Add(radiusList[j - 2], radiusList[j - 1], pShape.Center.ZOS);
                        pExplodeResult.Swath.Add(ixtadorLine);
                    }
                }
                if (!pShape.IfCutTwoRounds)
                {
                    break;
                }
                // The second round runs against the spiral's own direction, so a two-round cut
                // goes out and comes back.
                clockwise = !pShape.IfSpiralIsClockwiseInPlotApp();
            }
            return true;
        }

        private static bool ExplodeBarcode(IxtadorBarcode pShape, ShapeExplodeResult pExplodeResult)
        {
            bool ret = true;
            // One matrix is shared by every barcode part and is disposed only after all parts are
            // exploded.
            Matrix outputMatrix = ComputeMatrix(pShape);
            MarkingOrder markingOrder = MarkingOrderHelper.TextMarkingOrder(pShape);
            // MarkingOrder picks which part goes first. OnlyTextNumber emits only the text, and
            // any other value emits only the code. ret is combined with &=, so a single failing
            // part makes the result false.
            if (markingOrder == MarkingOrder.TextNumber)
            {
                ret = ExplodeTextBarcode(pShape, outputMatrix, pExplodeResult);
                ret &= ExplodeCodeBarcode(pShape, outputMatrix, pExplodeResult);
            }
            else if (markingOrder == MarkingOrder.NumberText)
            {
                ret = ExplodeCodeBarcode(pShape, outputMatrix, pExplodeResult);
                ret &= ExplodeTextBarcode(pShape, outputMatrix, pExplodeResult);
            }
            else if (markingOrder == MarkingOrder.OnlyTextNumber)
            {
                ret = ExplodeTextBarcode(pShape, outputMatrix, pExplodeResult);
            }
            else
            {
                ret = ExplodeCodeBarcode(pShape, outputMatrix, pExplodeResult);
            }
            if (pShape.Settings is LinearBarcodeSettings linearSettings)
            {
                if (linearSettings.Legend != null)
                {
                    if (BarcodeLegendHelper.IfLegendIsVisible(linearSettings.LegendSettings))
                    {
                        MarkingOrder context = BarcodeLegendHelper.TextMarkingOrder(linearSettings.LegendSettings);
                        // For the legend, TextNumber emits the legend code before the legend text,
                        // and NumberText emits the reverse. OnlyTextNumber emits only the legend
                        // code, and any other value emits only the legend text.
                        if (context == MarkingOrder.TextNumber)
                        {
                            ret &= ExplodeLegendCode(pShape, outputMatrix, pExplodeResult);
                            ret &= ExplodeLegendText(pShape, outputMatrix, pExplodeResult);
                        }
                        else if (context == MarkingOrder.NumberText)
                        {
                            ret &= ExplodeLegendText(pShape, outputMatrix, pExplodeResult);
                            ret &= ExplodeLegendCode(pShape, outputMatrix, pExplodeResult);
                        }
                        else if (context == MarkingOrder.OnlyTextNumber)
                        {
                            ret &= ExplodeLegendCode(pShape, outputMatrix, pExplodeResult);
                        }
                        else
                        {
                            ret &= ExplodeLegendText(pShape, outputMatrix, pExplodeResult);
                        }
                    }
                }
            }
            outputMatrix.Dispose();
            return ret;
        }
    }

}
