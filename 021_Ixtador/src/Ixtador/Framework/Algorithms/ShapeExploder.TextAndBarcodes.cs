using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;


using Ixtador.Framework.Shapes;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Interfaces;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Explode Ixtador shapes into simpler objects containing IxtadorLines, IxtadorPolylines, and IxtadorEllipticalArcs.
    /// </summary>
    public sealed partial class ShapeExploder
    {
        #region SHAPES

        /// <summary>
        /// Explodes text into IxtadorLines and IxtadorPolylines.
        /// </summary>
        /// <param name="simpletext">The IxtadorSimpleText to explode</param>
        /// <param name="results">The exploded shapes</param>
        private static bool ExplodeSimpleText(IxtadorSimpleText simpletext, ShapeExplodeResult results)
        {
            // Flatness is reduced to a single tolerance that is used for every glyph stroke, so
            // all curves in this text share the same chord accuracy.
            float resolution = FlatnessExtensions.GetMinFlatness(simpletext.Flatness);
            float heightScalingFactor = simpletext.Height / AbstractSimpleFont.UnitHeight;

            // With MatrixOrder.Prepend, the transform added last is applied to glyph points first:
            // shear, then height and aspect scaling, then rotation, then the XScale and YScale
            // factors divided by UnitHeight.
            Matrix textTransform = new Matrix();
            textTransform.Scale((float)simpletext.XScale / AbstractSimpleFont.UnitHeight, (float)simpletext.YScale / AbstractSimpleFont.UnitHeight, MatrixOrder.Prepend);
            textTransform.Rotate((float)simpletext.Angle.Degrees, MatrixOrder.Prepend);
            // Dividing the X factor by Aspect makes a larger Aspect narrower. For example, Height
            // 20 with UnitHeight 10 gives a Y factor of 2, and with Aspect 2 an X factor of 1.
            textTransform.Scale(heightScalingFactor / simpletext.Aspect, heightScalingFactor, MatrixOrder.Prepend);
            // The shear receives the slant tangent itself as the shear factor.
            textTransform.Shear((float)simpletext.SlantAngleTangent, 0.0f, MatrixOrder.Prepend);

            // The font bakes the matrix into the returned shapes, so the matrix can be disposed
            // straight after this call.
            List<IxtadorShape> translatedShapeList = simpletext.Font.GetShapes(simpletext.Text, textTransform);
            textTransform.Dispose();

            // Each glyph shape is refined in place and then added to the results. A shape type
            // that is not listed here is dropped without any error.
            for (int i = 0; i < translatedShapeList.Count; i += 1)
            {
                switch (translatedShapeList[i].ShapeType)
                {
                    case IxtadorShapeType.Line:
                        ExplodeLine((IxtadorLine)translatedShapeList[i], resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        // The arc is flattened to a polyline at the text resolution before it is
                        // exploded, but the arc object itself is what goes into the results.
                        ExplodeEllipticalArc(((IxtadorEllipticalArc)translatedShapeList[i]).ToPolyline(resolution), resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;

                    case IxtadorShapeType.Dot:
                        ExplodeDot(((IxtadorDot)translatedShapeList[i]), resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;
                    case IxtadorShapeType.Polyline:
                        ExplodePolyline((IxtadorPolyline)translatedShapeList[i], resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;
                }
            }

            // This method always reports success, even when the font returns no shapes.
            return true;
        }

        /// <summary>
        /// Same as simple text, except that the full text transform is taken from the shape and the
        /// shape is also passed to the font for per-character layout.
        /// </summary>
        private static bool ExplodeText(IxtadorText gsidtext, ShapeExplodeResult results)
        {
            float resolution = FlatnessExtensions.GetMinFlatness(gsidtext.Flatness);

            Matrix textTransform = gsidtext.GetTransform4x4();

            List<IxtadorShape> translatedShapeList = gsidtext.Font.GetShapes(gsidtext.Text, textTransform, gsidtext);
            textTransform.Dispose();

            for (int i = 0; i < translatedShapeList.Count; i += 1)
            {
                switch (translatedShapeList[i].ShapeType)
                {
                    case IxtadorShapeType.Line:
                        ExplodeLine((IxtadorLine)translatedShapeList[i], resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        ExplodeEllipticalArc(((IxtadorEllipticalArc)translatedShapeList[i]).ToPolyline(resolution), resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;

                    case IxtadorShapeType.Dot:
                        ExplodeDot(((IxtadorDot)translatedShapeList[i]), resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;
                    case IxtadorShapeType.Polyline:
                        ExplodePolyline((IxtadorPolyline)translatedShapeList[i], resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Path text whose layout is stale is laid out on a clone, so exploding never changes the
        /// shape the caller passed in.
        /// </summary>
        private static bool ExplodePathText(IxtadorPathText ixtadorPathText, ShapeExplodeResult results)
        {
            float resolution = FlatnessExtensions.GetMinFlatness(ixtadorPathText.Flatness);

            IxtadorPathText pathTextLayout = ixtadorPathText;
            if (ixtadorPathText.NeedsLayout)
            {
                pathTextLayout = (IxtadorPathText)ixtadorPathText.Clone();
                pathTextLayout.Layout();
            }

            Matrix textTransform = pathTextLayout.GetTransform4x4();

            List<IxtadorShape> translatedShapeList = pathTextLayout.Font.GetShapes(pathTextLayout.Text, textTransform, pathTextLayout);
            textTransform.Dispose();

            for (int i = 0; i < translatedShapeList.Count; i += 1)
            {
                switch (translatedShapeList[i].ShapeType)
                {
                    case IxtadorShapeType.Line:
                        ExplodeLine((IxtadorLine)translatedShapeList[i], resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        ExplodeEllipticalArc(((IxtadorEllipticalArc)translatedShapeList[i]).ToPolyline(resolution), resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;

                    case IxtadorShapeType.Dot:
                        ExplodeDot(((IxtadorDot)translatedShapeList[i]), resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;
                    case IxtadorShapeType.Polyline:
                        ExplodePolyline((IxtadorPolyline)translatedShapeList[i], resolution);
                        results.ExplodedShapes.Add(translatedShapeList[i]);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Emits the barcode pattern, then the human-readable text, both in the order set by their
        /// marking plans. The result is the AND of every step that ran.
        /// </summary>
#if DUPLICATE_MEMBER // declared in ShapeExploder.ByTolerance.cs
        private static bool ExplodeBarcode(IxtadorBarcode gsibc, ShapeExplodeResult results)
        {
            bool explodedOK = true;
            Matrix tform = GetTransform4x4(gsibc);
            MarkingOrder patternPlan = gsibc.PatternMarkPlan;
            // Standard emits the symbology outline before the filled pattern, and ReverseStandard
            // swaps them. First emits only the outline, and any other plan emits only the pattern.
            if (patternPlan == MarkingOrder.Standard)
            {
                explodedOK = ExplodeSecondBarcodePattern(gsibc, tform, results);
                // The &= operator is not short-circuiting, so the second step still runs when the
                // first one reports no output.
                explodedOK &= ExplodeFirstBarcodePattern(gsibc, tform, results);
            }
            else if (patternPlan == MarkingOrder.ReverseStandard)
            {
                explodedOK = ExplodeFirstBarcodePattern(gsibc, tform, results);
                explodedOK &= ExplodeSecondBarcodePattern(gsibc, tform, results);
            }
            else if (patternPlan == MarkingOrder.First)
            {
                explodedOK = ExplodeSecondBarcodePattern(gsibc, tform, results);
            }
            else
            {
                explodedOK = ExplodeFirstBarcodePattern(gsibc, tform, results);
            }

            // Only linear barcodes carry bar text, and it is emitted only when its settings exist
            // and are visible.
            if (gsibc.Settings is LinearBarcodeSettings)
            {
                LinearBarcodeSettings settings = (LinearBarcodeSettings)gsibc.Settings;
                if (settings.BarTextSettings != null)
                {
                    if (settings.BarTextSettings.Visible)
                    {
                        MarkingOrder outputPlan = settings.BarTextSettings.TextMarkPlan;
                        // Standard emits the lower text before the full text, and ReverseStandard
                        // swaps them. First emits only the lower text, and any other plan emits
                        // only the full text.
                        if (outputPlan == MarkingOrder.Standard)
                        {
                            explodedOK &= ExplodeLowerBarcodeText(gsibc, tform, results);
                            explodedOK &= ExplodeBarcodeFullText(gsibc, tform, results);
                        }
                        else if (outputPlan == MarkingOrder.ReverseStandard)
                        {
                            explodedOK &= ExplodeBarcodeFullText(gsibc, tform, results);
                            explodedOK &= ExplodeLowerBarcodeText(gsibc, tform, results);

                        }
                        else if (outputPlan == MarkingOrder.First)
                        {
                            explodedOK &= ExplodeLowerBarcodeText(gsibc, tform, results);
                        }
                        else
                        {
                            explodedOK &= ExplodeBarcodeFullText(gsibc, tform, results);

                        }
                    }
                }
            }

            // The matrix is shared by every step above, so it may only be disposed after all of
            // them have finished.
            tform.Dispose();

            return explodedOK;
        }
#endif

        /// <summary>
        /// Each helper recomputes the pattern data from the barcode. The character width it returns
        /// is not used here.
        /// </summary>
        private static bool ExplodeFirstBarcodePattern(IxtadorBarcode gsibc, Matrix tform, ShapeExplodeResult results)
        {
            int characterWidth;
            BarcodeData barcodeData = gsibc.ComputePatternBySymbology(out characterWidth);
            IList<float> points = barcodeData.PatternPoints(gsibc.Settings);
            return ExplodeBarcodePattern(gsibc.Resolution, barcodeData.Pattern, points, barcodeData.PatternFilledShapeId, tform, results);
        }

        /// <summary>
        /// The points list holds flat x,y pairs and must contain an even count. It returns false
        /// only when there are no points, so an empty pattern counts as no output.
        /// </summary>
        private static bool ExplodeBarcodePattern(float resolution, float patternSize, IList<float> points, BarcodeFilledDataType startShape, Matrix tform, ShapeExplodeResult results)
        {
            bool hasValues = false;

            List<PointF> transformedPoints = QuickListPool.Get<PointF>();
            for (int i = 0; i < points.Count; i += 2)
            {
                transformedPoints.Add(new PointF(points[i], points[i + 1]));
            }

            PointF[] pts = new PointF[transformedPoints.Count];
            transformedPoints.CopyTo(pts);

            if (pts.Length > 0)
            {
                tform.TransformPoints(pts);
                hasValues = true;

                // Round and Square cells become one dot for each transformed point.
                if ((startShape == BarcodeFilledDataType.Round) || (startShape == BarcodeFilledDataType.Square))
                {
                    for (int i = 0; i < pts.Length; i += 1)
                    {
                        IxtadorDot dot = (IxtadorDot)IxtadorShape.Create(IxtadorShapeType.Dot);
                        dot.X = pts[i].X;
                        dot.Y = pts[i].Y;
                        ExplodeDot(dot, resolution);
                        results.ExplodedShapes.Add(dot);
                    }
                }
                else if (startShape == BarcodeFilledDataType.Oval)
                {
                    hasValues = true;
                    // For ovals, only every eighth point is taken as a center. Each one becomes an
                    // eight-segment circle whose radius is the pattern size.
                    for (int i = 0; i < pts.Length; i += 8)
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)IxtadorShape.Create(IxtadorShapeType.EllipticalArc);
                        arc.CreateControlPointArray(ManipulatorType.EllipticalArc, ArcDrawMode.CenterAndRadius);

                        arc.SetCenterPointXY(pts[i].X, pts[i].Y, resolution);
                        arc.SetRadius(patternSize);
                        arc.SegmentCount = 8.0f;
                        results.ExplodedShapes.Add(arc);
                    }
                }
                else
                {
                    // Bars use points in groups of four, drawing a line from the first point to
                    // the third. For example, eight points give the lines 0→2 and 4→6, while
                    // points 1, 3, 5 and 7 are ignored.
                    for (int i = 2; i < pts.Length; i += 4)
                    {
                        IxtadorLine line = (IxtadorLine)IxtadorShape.Create(IxtadorShapeType.Line);
                        line.SetStartPointXY(pts[i - 2].X, pts[i - 2].Y, resolution);
                        line.SetEndPointXY(pts[i].X, pts[i].Y, resolution);
                        results.ExplodedShapes.Add(line);
                    }
                }
            }
            return hasValues;
        }

        private static bool ExplodeSecondBarcodePattern(IxtadorBarcode gsibc, Matrix tform, ShapeExplodeResult results)
        {
            int characterWidth;
            BarcodeData barcodeData = gsibc.ComputePatternBySymbology(out characterWidth);
            IList<float> points = barcodeData.SymbologyPoints(gsibc.Settings);
            return ExplodeBarcodeSymbology(gsibc.Resolution, points, tform, results);
        }

        /// <summary>
        /// Expects at least three x,y pairs (more than four floats). Any smaller input returns
        /// false and adds nothing.
        /// </summary>
        private static bool ExplodeBarcodeSymbology(float resolution, IList<float> points, Matrix tform, ShapeExplodeResult results)
        {
            bool hasValues = false;

            PointF[] pts = null;
            if (points != null)
            {
                if (points.Count > 4)
                {
                    List<PointF> transformedPoints = QuickListPool.Get<PointF>();
                    for (int i = 0; i < points.Count; i += 2)
                    {
                        transformedPoints.Add(new PointF(points[i], points[i + 1]));
                    }

                    pts = new PointF[transformedPoints.Count];
                    transformedPoints.CopyTo(pts);

                    if (pts != null && pts.Length > 0)
                    {
                        tform.TransformPoints(pts);
                        hasValues = true;
                        IxtadorPolyline shape = (IxtadorPolyline)IxtadorShape.Create(IxtadorShapeType.Polyline);
                        float prevX = 0.0f;
                        float prevY = 0.0f;
                        float tolerance = 1e-5f;
                        bool needPrevious = true;
                        // The scan advances two points at a time. A point that lands within 1e-5
                        // of the start of the current run closes that polyline and begins a new
                        // run.
                        for (int i = 2; i < pts.Length; i += 2)
                        {
                            if (needPrevious)
                            {
                                shape.ControlPoints.Clear();
                                shape.Closed = false;
                                prevX = pts[i - 2].X;
                                prevY = pts[i - 2].Y;
                                shape.ControlPoints.AppendStartPoint(new PointF(pts[i - 2].X, pts[i - 2].Y));
                                shape.ControlPoints.AppendEndPoint(new PointF(pts[i].X, pts[i].Y));
                                needPrevious = false;
                            }
                            else if (((prevX - tolerance <= pts[i].X) && (prevX + tolerance >= pts[i].X)) &&
                                     ((prevY - tolerance <= pts[i].Y) && (prevY + tolerance >= pts[i].Y)))
                            {
                                shape.Closed = true;
                                results.ExplodedShapes.Add(shape.Clone());
                                shape.ControlPoints.Clear();
                                shape.Closed = false;
                                needPrevious = true;
                            }
                            else
                            {
                                shape.ControlPoints.AppendEndPoint(new PointF(pts[i].X, pts[i].Y));
                            }
                        }
                        // A trailing run that never closed is kept only if it has more than three
                        // control points, so short leftovers are discarded.
                        if (shape.ControlPoints.Count > 3)
                        {
                            results.ExplodedShapes.Add(shape.Clone());
                        }
                    }
                }
            }
            return hasValues;
        }

        private static bool ExplodeLowerBarcodeText(IxtadorBarcode gsibc, Matrix tform, ShapeExplodeResult results)
        {
            int characterWidth;
            BarcodeData barcodeData = gsibc.ComputePatternBySymbology(out characterWidth);
            IList<float> points = barcodeData.LowerTextPoints(gsibc.Settings);
            return ExplodeBarcodeText(gsibc.Resolution, points, tform, results);
        }

        private static bool ExplodeBarcodeFullText(IxtadorBarcode gsibc, Matrix tform, ShapeExplodeResult results)
        {
            int characterWidth;
            BarcodeData barcodeData = gsibc.ComputePatternBySymbology(out characterWidth);
            IList<float> points = barcodeData.FullTextPoints(gsibc.Settings);
            return ExplodeBarcodeText(gsibc.Resolution, points, tform, results);
        }

        /// <summary>
        /// Glyph outlines are scanned one point at a time, and a run closes when it returns to its
        /// start within 1e-5.
        /// </summary>
        private static bool ExplodeBarcodeText(float resolution, IList<float> points, Matrix tform, ShapeExplodeResult results)
        {
            bool hasValues = false;
            PointF[] pts = null;
            if (points != null)
            {
                if (points.Count > 4)
                {
                    List<PointF> transformedPoints = QuickListPool.Get<PointF>();
                    for (int i = 0; i < points.Count; i += 2)
                    {
                        transformedPoints.Add(new PointF(points[i], points[i + 1]));
                    }

                    pts = new PointF[transformedPoints.Count];
                    transformedPoints.CopyTo(pts);

                    if ((pts != null) && (pts.Length > 0))
                    {
                        tform.TransformPoints(pts);
                        hasValues = true;
                        IxtadorPolyline shape = (IxtadorPolyline)IxtadorShape.Create(IxtadorShapeType.Polyline);
                        float prevX = 0.0f;
                        float prevY = 0.0f;
                        float tolerance = 1e-5f;
                        bool needPrevious = true;
                        for (int i = 1; i < pts.Length; i++)
                        {
                            if (needPrevious)
                            {
                                shape.ControlPoints.Clear();
                                shape.Closed = false;
                                prevX = pts[i - 1].X;
                                prevY = pts[i - 1].Y;
                                shape.ControlPoints.AppendStartPoint(new PointF(pts[i - 1].X, pts[i - 1].Y));
                                shape.ControlPoints.AppendEndPoint(new PointF(pts[i].X, pts[i].Y));
                                needPrevious = false;
                            }
                            else if (((prevX - tolerance <= pts[i].X) && (prevX + tolerance >= pts[i].X)) &&
                                     ((prevY - tolerance <= pts[i].Y) && (prevY + tolerance >= pts[i].Y)))
                            {
                                shape.Closed = true;
                                results.ExplodedShapes.Add(shape.Clone());
                                shape.ControlPoints.Clear();
                                shape.Closed = false;
                                needPrevious = true;
                            }
                            else if ((pts[i - 1].X == pts[i - 2].X) && (pts[i - 1].Y == pts[i - 2].Y))
                            {
                                shape.ControlPoints.AppendEndPoint(new PointF(pts[i].X, pts[i].Y));
                            }
                            else
                            {
                                results.ExplodedShapes.Add(shape.Clone());
                                shape.ControlPoints.Clear();
                                shape.Closed = false;
                                // Otherwise the current run is emitted and i is stepped back, so
                                // the next pass starts a fresh run at the point that broke the
                                // chain.
                                i--;
                                needPrevious = true;
                            }
                        }
                        // As with the symbology outline, an unclosed tail is kept only if it has
                        // more than three control points.
                        if (shape.ControlPoints.Count > 3)
                        {
                            results.ExplodedShapes.Add(shape.Clone());
                        }
                    }
                }
            }
            return hasValues;
        }



        /// <summary>
        /// Dispatches on shape type. Lines and dots are already simple, so they return true without
        /// adding anything here.
        /// </summary>
        private static bool ExplodeShape(IxtadorShape shape, ShapeExplodeResult results, float resolution)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                case IxtadorShapeType.Dot:
                    return true;
                case IxtadorShapeType.EllipticalArc:
                    return ExplodeEllipticalArc((IxtadorEllipticalArc)shape, results.ExplodedShapes, resolution);
                case IxtadorShapeType.Polyline:
                    return ExplodePolyline((IxtadorPolyline)shape, results.ExplodedShapes);
                case IxtadorShapeType.Group:
                    return ExplodeGroup((IxtadorGroup)shape, results.ExplodedShapes, resolution);
                case IxtadorShapeType.RectangularArray:
                    return ExplodeRectangularArray((IxtadorRectangularArray)shape, results.ExplodedShapes, resolution);
                case IxtadorShapeType.PolarArray:
                    return ExplodePolarArray((IxtadorPolarArray)shape, results.ExplodedShapes, resolution);
                case IxtadorShapeType.Hatch:
                    return ExplodeHatch((IxtadorHatch)shape, results, resolution);
                case IxtadorShapeType.SimpleText:
                    return ExplodeSimpleText((IxtadorSimpleText)shape, results);
                case IxtadorShapeType.BezierPath:
                    return ExplodeBezierPath((IxtadorBezierPath)shape, results.ExplodedShapes, resolution);
                case IxtadorShapeType.Path:
                    return ExplodePath((IxtadorPath)shape, results.ExplodedShapes);
                case IxtadorShapeType.Logo:
                    return ExplodeLogo((IxtadorLogo)shape, results, resolution);
                case IxtadorShapeType.Text:
                    return ExplodeText((IxtadorText)shape, results);
                case IxtadorShapeType.PathText:
                    return ExplodePathText((IxtadorPathText)shape, results);
                case IxtadorShapeType.Spiral:
                    return ExplodeSpiral((IxtadorSpiral)shape, results, resolution);
                case IxtadorShapeType.Barcode:
                    return ExplodeBarcode((IxtadorBarcode)shape, results);
                // Unknown types go to the custom handler when one is set. Otherwise they are
                // skipped and reported as success.
                default:
                    if (ano != null)
                    {
                        return ano.ExplodeShape(shape, anp, results, resolution);
                    }
                    return true;
            }
        }

        /// <summary>
        /// Groups and arrays recurse over their member shapes and always report true, regardless of
        /// what the members produce.
        /// </summary>
        private static bool ExplodeGroup(IxtadorGroup group, IList<IxtadorShape> explodedShapes, float resolution)
        {
            ExplodeShapes(group.EnumerateComponentShapes(), explodedShapes);
            return true;
        }

        private static bool ExplodeRectangularArray(IxtadorRectangularArray array, IList<IxtadorShape> explodedShapes, float resolution)
        {
            // Only the visible array instances are exploded.
            ExplodeShapes(array.EnumerateVisibleShapes(), explodedShapes);
            return true;
        }

        private static bool ExplodePolarArray(IxtadorPolarArray array, IList<IxtadorShape> explodedShapes, float resolution)
        {
            ExplodeShapes(array.EnumerateVisibleShapes(), explodedShapes);
            return true;
        }

#if DUPLICATE_MEMBER // declared in ShapeExploder.ByTolerance.cs
        private static bool ExplodeHatch(IxtadorHatch hatch, ShapeExplodeResult results, float resolution)
        {
            // Only the hatch boundaries are exploded, and they are exploded as a single shape.
            ExplodeShape(hatch.HatchBoundaries, results.ExplodedShapes, resolution);
            return true;
        }
#endif

        private static bool ExplodePath(IxtadorPath path, IList<IxtadorShape> explodedShapes)
        {
            // The path is first converted into a group of simple components, and those components
            // are then exploded one by one.
            ExplodeShapes(ShapeExploder.ExplodePath(path).EnumerateComponentShapes(), explodedShapes);
            return true;
        }
        #endregion

    }
}
