/*
 * Converts the scan-device model (layers, shapes, text, barcodes, hatches, raster images) into
 * Ixtador framework shapes and layers, and also feeds Ixtador boundary shapes back into a
 * scan-side HatchShape. Layer conversion builds an empty layer from the scan layer's properties,
 * then sends each shape through ToIxtadorShape, which dispatches on the shape type to a dedicated
 * converter and finally copies extensions and properties onto the result. Reference-point helpers
 * derive a box from layers or from a text's corners and cursor positions, and pick one of nine or
 * three anchor points from it. All members are static and keep no state between calls; they only
 * read their arguments and mutate the objects passed in. A last pair of helpers copies and
 * compares the same set of laser timing parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI.Algorithm;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using ImageMagick;
using ScanHatchPattern = WelveVex.ScanDevice.Base.HatchPattern;
using IxtadorHatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using ScanPropertyExtender = Ixtador.Framework.Shapes.IPropertyExtender;
using IxtadorPropertyExtender = Ixtador.Framework.Shapes.IPropertyExtender;

namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// 模型相關擴充
    /// </summary>
    internal static class ModelExtensions
    {
        #region "BoundingBox"

        /// <summary>
        /// Maps a box position to a point built from the box's TopLeft, Center and BottomRight:
        /// left positions take X from TopLeft, right positions take X from BottomRight, top rows
        /// take Y and Z from TopLeft, bottom rows take them from BottomRight, and middle rows take
        /// them from Center.
        /// </summary>
        private static IxtadorPoint GetReferencePoint(ReferencePositionType location, BoundingBox box)
        {
            // A position not listed below, such as a baseline position, returns this
            // default-constructed point rather than null.
            IxtadorPoint point = new IxtadorPoint();
            switch (location)
            {
                case ReferencePositionType.Center:
                    point = new IxtadorPoint(box.Center.X, box.Center.Y, box.Center.Z);
                    break;
                case ReferencePositionType.LeftCenter:
                    // LeftCenter pairs the left edge X with the centre's Y and Z, so the point
                    // sits halfway down the left side.
                    point = new IxtadorPoint(box.TopLeft.X, box.Center.Y, box.Center.Z);
                    break;
                case ReferencePositionType.RightCenter:
                    point = new IxtadorPoint(box.BottomRight.X, box.Center.Y, box.Center.Z);
                    break;
                case ReferencePositionType.LeftTop:
                    point = new IxtadorPoint(box.TopLeft.X, box.TopLeft.Y, box.TopLeft.Z);
                    break;
                case ReferencePositionType.TopCenter:
                    point = new IxtadorPoint(box.Center.X, box.TopLeft.Y, box.TopLeft.Z);
                    break;
                case ReferencePositionType.TopRight:
                    point = new IxtadorPoint(box.BottomRight.X, box.TopLeft.Y, box.TopLeft.Z);
                    break;
                case ReferencePositionType.LeftBottom:
                    point = new IxtadorPoint(box.TopLeft.X, box.BottomRight.Y, box.BottomRight.Z);
                    break;
                case ReferencePositionType.BottomCenter:
                    point = new IxtadorPoint(box.Center.X, box.BottomRight.Y, box.BottomRight.Z);
                    break;
                case ReferencePositionType.RightBottom:
                    point = new IxtadorPoint(box.BottomRight.X, box.BottomRight.Y, box.BottomRight.Z);
                    break;
            }
            return point;
        }

        /// <summary>
        /// Acts only on an open path. It reads the first two and the last two segment points, so
        /// the path needs at least two of them, and it leaves a closed path untouched.
        /// </summary>
        private static void AdjustLineShapeBoundingBox(IxtadorBezierPath bezierShape)
        {
            if (!bezierShape.IsClosed)
            {
                var items = bezierShape.Segments;

                IxtadorPoint headControlPoint = new IxtadorPoint();
                IxtadorPoint tailControlPoint = new IxtadorPoint();
                IxtadorPoint headPoint, tailPoint;
                float distance, angle;

                #region Head Control Point

                // The head control point lies at the same distance from the head as items[1], in
                // the direction that GetAngle returns for the pair (items[1], items[0]).
                distance = MathHelper.GetDistance(items[0], items[1]);
                angle = MathHelper.GetAngle(items[1], items[0]);
                headPoint = items[0].Clone();

                headControlPoint.X = (float)(headPoint.X + distance * MathHelper.Cos(angle));
                headControlPoint.Y = (float)(headPoint.Y + distance * MathHelper.Sin(angle));

                #endregion

                #region Tail Control Point

                // The tail control point is built the same way from the last two points, with the
                // arguments in the order (second-to-last, last).
                distance = MathHelper.GetDistance(items[items.Count - 1], items[items.Count - 2]);
                angle = MathHelper.GetAngle(items[items.Count - 2], items[items.Count - 1]);
                tailPoint = items[items.Count - 1].Clone();

                tailControlPoint.X = (float)(tailPoint.X + distance * MathHelper.Cos(angle));
                tailControlPoint.Y = (float)(tailPoint.Y + distance * MathHelper.Sin(angle));

                #endregion
                // Appending tail control, head control and a copy of the head adds one cubic piece
                // that runs from the last point back to the first. Clones are added so the new
                // entries share no instance with the locals or with items[0].
                bezierShape.Segments.Add(tailControlPoint.Clone());
                bezierShape.Segments.Add(headControlPoint.Clone());
                bezierShape.Segments.Add(headPoint.Clone());
            }
        }

        /// <summary>
        /// Writes the combined X/Y extent of all shapes in all layers into the box and reports
        /// whether anything was measured. Z is not set.
        /// </summary>
        private static bool SetBoundingBox(IList<ScanLayer> layers, BoundingBox box)
        {
            // The sentinels make any real coordinate replace them. Top starts at MinValue and
            // bottom at MaxValue, so here top ends up as the largest Y and bottom as the smallest.
            float left = float.MaxValue, top = float.MinValue, right = float.MinValue, bottom = float.MaxValue;
            // find min max
            for (int i = 0; i < layers.Count; i++)
            {
                // Each layer's shape collection widens the four running values through the ref
                // parameters, so the layers accumulate into one extent.
                layers[i].Shapes.GetBoundingRectangle(ref left, ref top, ref right, ref bottom);
            }

            // A value still at its sentinel means no layer contributed bounds, for example with an
            // empty list. The box is then left as it was and false is returned.
            if (left != float.MaxValue && top != float.MinValue && right != float.MinValue && bottom != float.MaxValue)
            {
                box.TopLeft.X = left;
                box.TopLeft.Y = top;
                box.BottomRight.X = right;
                box.BottomRight.Y = bottom;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Turns a shape into simple line, polyline and arc pieces that a hatch can take as
        /// boundaries. The explode precision is scaled to the shape's size and to the finest hatch
        /// spacing.
        /// </summary>
        private static List<IxtadorShape> ExplodeShape(IxtadorShape shape, IReadOnlyCollection<ScanHatchPattern> hatchPatterns)
        {
            var result = new List<IxtadorShape>();
            float minSpacing = GetMinimumSpacing(hatchPatterns);
            float maxTolerance = 0.1f;
            // The tolerance is the smaller of the finest pattern spacing and 0.1. With no
            // patterns, or none of a measured style, minSpacing stays at MaxValue and 0.1 is used.
            float tolerance = minSpacing < maxTolerance ? minSpacing : maxTolerance;
            float precision = tolerance;
            var bounds = new IxtadorRectangle();
            if (shape.GetBoundingRect(bounds))
            {
                // Precision grows with the shape's diagonal. For a 30 by 40 box the diagonal is
                // 50; with a finest spacing of 0.05 the tolerance is 0.05, so the precision is
                // 2.5. If the bounding rectangle cannot be obtained, the precision stays equal to
                // the tolerance.
                precision = MathHelper.GetDistance(bounds.TopLeft, bounds.BottomRight) * tolerance;
                // A zero-size shape would give a precision of 0, so 0.01 is used instead.
                precision = precision == 0.0f ? 0.01f : precision;
            }

            ShapeExplodeResult exploded;
            // Text is exploded with the Outline option and every other type with All.
            if (shape.ShapeType == IxtadorShapeType.Text)
            {
                exploded = ShapeExplode.Explode(shape, ExplodeOption.Outline, ExplodePurpose.Hatch, true, precision);
            }
            else
            {
                exploded = ShapeExplode.Explode(shape, ExplodeOption.All, ExplodePurpose.Hatch, true, precision);
            }

            for (int i = 0; i < exploded.Shapes.Count; i++)
            {
                var type = exploded.Shapes[i].ShapeType;
                // Only these three types are kept and all other exploded pieces are dropped.
                // AddBoundaries handles each of these three types directly, so its recursive call
                // on the exploded list never reaches its default branch again.
                if (type == IxtadorShapeType.Polyline || type == IxtadorShapeType.Line || type == IxtadorShapeType.EllipticalArc)
                {
                    result.Add(exploded.Shapes[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the smallest spacing among the patterns. Each pattern is cast to the class that
        /// matches its Style, so a pattern whose class does not match its Style throws
        /// InvalidCastException. Styles not listed add nothing, and an empty collection yields
        /// float.MaxValue.
        /// </summary>
        private static float GetMinimumSpacing(IReadOnlyCollection<ScanHatchPattern> hatchPatterns)
        {
            float minSpacing = float.MaxValue;
            foreach (var pattern in hatchPatterns)
            {
                switch (pattern.Style)
                {
                    case HatchingStyle.Line:
                        var line = (HatchPatternLine)pattern;
                        if (line.Spacing < minSpacing) minSpacing = line.Spacing;
                        break;
                    case HatchingStyle.Offset:
                        var offset = (HatchPatternOffset)pattern;
                        if (offset.Spacing < minSpacing) minSpacing = offset.Spacing;
                        break;
                    case HatchingStyle.OffsetInOut:
                        var offsetInOut = (HatchPatternOffsetInOut)pattern;
                        if (offsetInOut.Spacing < minSpacing) minSpacing = offsetInOut.Spacing;
                        // OffsetInOut has two spacings and both take part in the minimum.
                        if (offsetInOut.InnerSpacing < minSpacing) minSpacing = offsetInOut.InnerSpacing;
                        break;
                    case HatchingStyle.Helix:
                        var helix = (HatchPatternHelix)pattern;
                        // For a helix, the pitch plays the role of the spacing.
                        if (helix.Pitch < minSpacing) minSpacing = helix.Pitch;
                        break;
                }
            }

            return minSpacing;
        }

        /// <summary>
        /// Returns the text's untransformed box corners in the order top-left, top-right,
        /// bottom-right, bottom-left. The two mixed corners combine the X of one stored corner with
        /// the Y of the other and are given no Z. Returns null when either stored corner is
        /// missing.
        /// </summary>
        private static IxtadorPoint[] GetCorners(IxtadorText text)
        {
            if (text.TopLeft != null && text.BottomRight != null)
            {
                var corners = new IxtadorPoint[4];
                corners[0] = text.TopLeft.ToIxtadorPoint();
                corners[1] = new IxtadorPoint(text.BottomRight.X, text.TopLeft.Y);
                corners[2] = text.BottomRight.ToIxtadorPoint();
                corners[3] = new IxtadorPoint(text.TopLeft.X, text.BottomRight.Y);
                return corners;
            }

            return null;
        }

        /// <summary>
        /// Picks the anchor named by the text's own ReferencePosition from the untransformed
        /// corners, taking Z from the text's Location. Missing corners or an unlisted style give
        /// (0, 0, Z).
        /// </summary>
        public static IxtadorPoint GetReferencePoint(IxtadorText text)
        {
            IxtadorPoint[] corners = GetCorners(text);
            float x = 0.0f;
            float y = 0.0f;
            if (corners != null && corners.Length > 3)
            {
                switch (text.ReferencePosition)
                {
                    case ReferencePositionStyle.TopLeft:
                        x = corners[0].X;
                        y = corners[0].Y;
                        break;
                    case ReferencePositionStyle.TopCenter:
                        x = (corners[0].X + corners[1].X) / 2.0f;
                        y = corners[0].Y;
                        break;
                    case ReferencePositionStyle.TopRight:
                        x = corners[1].X;
                        y = corners[1].Y;
                        break;
                    case ReferencePositionStyle.MiddleLeft:
                        x = corners[0].X;
                        y = (corners[0].Y + corners[3].Y) / 2.0f;
                        break;
                    case ReferencePositionStyle.MiddleCenter:
                        // Example: with top-left (0, 0) and bottom-right (20, 10), MiddleCenter
                        // gives (10, 5) and BottomCenter gives (10, 10).
                        x = (corners[0].X + corners[2].X) / 2.0f;
                        y = (corners[0].Y + corners[2].Y) / 2.0f;
                        break;
                    case ReferencePositionStyle.MiddleRight:
                        x = corners[1].X;
                        y = (corners[1].Y + corners[2].Y) / 2.0f;
                        break;
                    case ReferencePositionStyle.BottomLeft:
                        x = corners[3].X;
                        y = corners[3].Y;
                        break;
                    case ReferencePositionStyle.BottomCenter:
                        x = (corners[3].X + corners[2].X) / 2.0f;
                        y = corners[3].Y;
                        break;
                    case ReferencePositionStyle.BottomRight:
                        x = corners[2].X;
                        y = corners[2].Y;
                        break;
                }
            }

            return new IxtadorPoint(x, y, text.Location.Z);
        }

        /// <summary>
        /// The position's numeric range only chooses the branch. The box branch then uses the
        /// text's own ReferencePosition, while the baseline branch uses the position argument
        /// itself. A position in neither range returns null.
        /// </summary>
        public static IxtadorPoint GetReferencePoint(IxtadorText text, ReferencePositionType position)
        {
            IxtadorPoint point = null;
            if (position >= ReferencePositionType.LeftTop && position <= ReferencePositionType.RightBottom)
            {
                point = GetReferencePoint(text);
            }
            else if (position >= ReferencePositionType.BaselineLeft && position <= ReferencePositionType.BaselineRight)
            {
                point = GetBaselineReferencePoint(text, position);
            }

            if (point != null)
            {
                // The anchor is computed in the text's local space and then moved into place by
                // the text's transform. The point was created by the calls above, so it is
                // transformed in place.
                point.Transform(text.Transform);
            }

            return point;
        }

        /// <summary>
        /// Takes X from the top corners and Y from the first line's baseline points, so for
        /// multi-line text the baseline anchors always refer to the first line.
        /// </summary>
        private static IxtadorPoint GetBaselineReferencePoint(IxtadorText text, ReferencePositionType position)
        {
            float x = 0.0f;
            float y = 0.0f;
            List<IxtadorPoint> baseline = GetBaselinePoints(text);
            IxtadorPoint[] corners = GetCorners(text);
            // Three baseline points are needed: the first line's start, middle and end entries.
            // With fewer points, or no corners, the result is (0, 0, Z).
            if (baseline.Count > 2 && corners != null && corners.Length > 1)
            {
                switch (position)
                {
                    case ReferencePositionType.BaselineLeft:
                        x = corners[0].X;
                        y = baseline[0].Y;
                        break;
                    case ReferencePositionType.BaselineCenter:
                        // BaselineCenter takes X halfway along the top edge and Y from
                        // baseline[1], which is the middle entry of the first line's triple.
                        x = (corners[0].X + corners[1].X) / 2.0f;
                        y = baseline[1].Y;
                        break;
                    case ReferencePositionType.BaselineRight:
                        x = corners[1].X;
                        y = baseline[2].Y;
                        break;
                }
            }

            return new IxtadorPoint(x, y, text.Location.Z);
        }

        /// <summary>
        /// Emits a triple for each text line: its start, a midpoint, and its end. A line is closed
        /// off when the next line start appears or at the last cursor position. Example: positions
        /// (0,10 start), (50,10), (0,20 start), (30,20) give (0,10), (25,10), (50,10), (0,20),
        /// (15,20), (30,20).
        /// </summary>
        private static List<IxtadorPoint> GetBaselinePoints(IxtadorText text)
        {
            CursorPosition[] positions = text.GetCursorPositions();
            var points = new List<IxtadorPoint>();
            CursorPosition lineStart = default(CursorPosition);
            for (int i = 0; i < positions.Length; i++)
            {
                CursorPosition current = positions[i];
                if (current.IsLineStart)
                {
                    // The first position has no earlier line to close, so only later line starts
                    // flush the previous line.
                    if (i != 0)
                    {
                        CursorPosition previous = positions[i - 1];
                        // The midpoint averages the start and end X but reuses the start's Y, not
                        // an average of the two Y values.
                        points.Add(new IxtadorPoint((lineStart.X + previous.X) / 2.0f, lineStart.Y));
                        points.Add(new IxtadorPoint(previous.X, previous.Y));
                    }

                    lineStart = current;
                    points.Add(new IxtadorPoint(current.X, current.Y));
                }
                else if (i == positions.Length - 1)
                {
                    CursorPosition last = positions[i];
                    points.Add(new IxtadorPoint((lineStart.X + last.X) / 2.0f, lineStart.Y));
                    points.Add(new IxtadorPoint(last.X, last.Y));
                }
            }

            return points;
        }

        /// <summary>
        /// Does nothing when either shape is null, which happens for scan shape types that
        /// ToIxtadorShape does not convert. Otherwise it creates an extender if one is missing and
        /// upserts every source entry.
        /// </summary>
        private static void CopyExtensions(IxtadorShape shape, ScanShape scanShape)
        {
            if (shape != null && scanShape != null)
            {
                var extensions = scanShape.Extensions;
                if (extensions != null && extensions.Count > 0)
                {
                    if (shape.Extensions == null)
                    {
                        shape.Extensions = new PropertyExtender();
                    }

                    foreach (var item in extensions)
                    {
                        // The target receives the object returned by Clone rather than the
                        // source's own value, so later edits on one shape do not go through a
                        // shared reference.
                        var value = (ScanPropertyExtender)item.Value.Clone();
                        SetExtension(item.Key, value, shape.Extensions);
                    }
                }
            }
        }

        /// <summary>
        /// Upsert: an existing key is overwritten and a new key is added, so copying the same key
        /// twice leaves the last value in place.
        /// </summary>
        private static void SetExtension(string key, ScanPropertyExtender value, IxtadorPropertyExtender extensions)
        {
            if (extensions.ContainsProperty(key))
            {
                extensions.SetProperty(key, value);
                return;
            }

            extensions.AddProperty(key, value);
        }

        /// <summary>
        /// Copies the spiral's parameters one for one. The centre is rebuilt as a new point, so the
        /// result does not hold the scan shape's centre object.
        /// </summary>
        private static IxtadorSpiral ToIxtadorSpiral(SpiralShape scanSpiral)
        {
            IxtadorSpiral spiral = ShapeFactory.Create(IxtadorShapeType.Spiral) as IxtadorSpiral;
            spiral.ShowAsSpiral = scanSpiral.ShowAsSpiral;
            spiral.Center = new IxtadorPoint(scanSpiral.Center.X, scanSpiral.Center.Y, scanSpiral.Center.Z);
            spiral.ArcCount = scanSpiral.ArcCount;
            spiral.PitchValue = scanSpiral.PitchValue;
            spiral.Clockwise = scanSpiral.Clockwise;
            spiral.StartAngle = scanSpiral.StartAngle;
            spiral.EndAngle = scanSpiral.EndAngle;
            spiral.PointCountPerRing = scanSpiral.PointCountPerRing;
            spiral.InnerRadius = scanSpiral.InnerRadius;
            spiral.OuterRadius = scanSpiral.OuterRadius;

            return spiral;
        }

        /// <summary>
        /// The settings object is attached to the barcode before it is filled. The data is set
        /// first, the shape-level Rotate, Fill and Size go on the barcode itself, and the hatch
        /// patterns and human-readable data pass through their own converters.
        /// </summary>
        internal static IxtadorBarcode ToIxtadorShape(LinearBarcodeShape linearBarcode)
        {
            IxtadorShape linearResult = ShapeFactory.Create(IxtadorShapeType.LinearBarcode);
            IxtadorBarcode result = linearResult as IxtadorBarcode;
            var barcodeSettings = new LinearBarcodeSettings();
            result.BarcodeSettings = barcodeSettings;

            barcodeSettings.SetData(linearBarcode.Data);
            barcodeSettings.Type = linearBarcode.Type;
            barcodeSettings.Magnify = linearBarcode.Magnify;
            barcodeSettings.Height = linearBarcode.Height;
            barcodeSettings.IsMirrorImage = linearBarcode.IsMirrorImage;
            barcodeSettings.IsInverse = linearBarcode.IsInverse;
            barcodeSettings.Magnify = linearBarcode.Magnify;
            barcodeSettings.CheckCharacter = linearBarcode.CheckCharacter;

            // Rotate, Fill and Size belong to the barcode shape, not to its settings, which carry
            // the symbology options.
            result.Rotate = linearBarcode.Rotate;
            result.Fill = linearBarcode.Fill;
            result.Size = linearBarcode.Size;

            barcodeSettings.MarkingOrder = linearBarcode.MarkingOrder;
            barcodeSettings.HatchPatterns = linearBarcode.HatchPattern.ToBarcodeHatchPattern();
            // The reference point is rebuilt from its coordinates instead of assigning the scan
            // point object.
            result.RefPoint = new IxtadorPoint(linearBarcode.RefPoint.X, linearBarcode.RefPoint.Y, linearBarcode.RefPoint.Z);
            barcodeSettings.HumanReadableData = linearBarcode.HumanReadableData.ToIxtadorBarcodeHumanReadableData();
            return result;
        }

        /// <summary>
        /// Data Matrix mapping: the same common fields as the other two-dimensional codes, plus
        /// rectangle mode, format and symbol size.
        /// </summary>
        internal static IxtadorBarcode ToIxtadorShape(DataMatrixBarcodeShape barcode)
        {
            IxtadorShape resultLinear = ShapeFactory.Create(IxtadorShapeType.DataMatrixBarcode);
            IxtadorBarcode result = resultLinear as IxtadorBarcode;

            var wsSettings = new DataMatrixSettings();
            result.BarcodeSettings = wsSettings;
            wsSettings.SetData(barcode.Data);
            wsSettings.Magnify = barcode.Magnify;
            wsSettings.IsMirrorImage = barcode.IsMirrorImage;
            wsSettings.IsInverse = barcode.IsInverse;
            wsSettings.Magnify = barcode.Magnify;
            wsSettings.IsRectangle = barcode.IsRectangle;

            result.Rotate = barcode.Rotate;
            result.Fill = barcode.Fill;
            result.Size = barcode.Size;
            wsSettings.MarkingOrder = barcode.MarkingOrder;
            wsSettings.HatchPatterns = barcode.HatchPattern.ToBarcodeHatchPattern();
            result.RefPoint = new IxtadorPoint(barcode.RefPoint.X, barcode.RefPoint.Y, barcode.RefPoint.Z);
            wsSettings.Format = barcode.Format;
            wsSettings.SymbolSize = barcode.SymbolSize;
            return result;
        }

        /// <summary>
        /// Uses the same field set as the Data Matrix converter, with the SEMI T7 shape type and
        /// settings class.
        /// </summary>
        internal static IxtadorBarcode ToIxtadorShape(SemiT70516BarcodeShape barcode)
        {
            IxtadorShape resultSemiT7 = ShapeFactory.Create(IxtadorShapeType.SemiT70516Barcode);
            IxtadorBarcode result = resultSemiT7 as IxtadorBarcode;

            var wsSettings = new SEMI_T7_0516Settings();
            result.BarcodeSettings = wsSettings;
            wsSettings.SetData(barcode.Data);
            wsSettings.Magnify = barcode.Magnify;
            wsSettings.IsMirrorImage = barcode.IsMirrorImage;
            wsSettings.IsInverse = barcode.IsInverse;
            wsSettings.Magnify = barcode.Magnify;
            wsSettings.IsRectangle = barcode.IsRectangle;

            result.Rotate = barcode.Rotate;
            result.Fill = barcode.Fill;
            result.Size = barcode.Size;
            wsSettings.MarkingOrder = barcode.MarkingOrder;
            wsSettings.HatchPatterns = barcode.HatchPattern.ToBarcodeHatchPattern();
            result.RefPoint = new IxtadorPoint(barcode.RefPoint.X, barcode.RefPoint.Y, barcode.RefPoint.Z);
            wsSettings.Format = barcode.Format;
            wsSettings.SymbolSize = barcode.SymbolSize;

            return result;
        }

        /// <summary>
        /// QR mapping: data first, then the common fields, then error correction, module size,
        /// encoding and back fill.
        /// </summary>
        internal static IxtadorBarcode ToIxtadorShape(QRCodeBarcodeShape barcode)
        {
            IxtadorShape result = ShapeFactory.Create(IxtadorShapeType.QRCodeBarcode);
            IxtadorBarcode linear = result as IxtadorBarcode;

            var qrSettings = new QRCodeSettings();
            linear.BarcodeSettings = qrSettings;
            qrSettings.SetData(barcode.Data);  // 放第一個因為會受到模組大小影響 size
            qrSettings.Magnify = barcode.Magnify;
            qrSettings.IsMirrorImage = barcode.IsMirrorImage;
            qrSettings.IsInverse = barcode.IsInverse;
            qrSettings.Magnify = barcode.Magnify;
            qrSettings.Format = barcode.Format;

            linear.Rotate = barcode.Rotate;
            linear.Fill = barcode.Fill;
            linear.Size = barcode.Size;
            qrSettings.MarkingOrder = barcode.MarkingOrder;
            qrSettings.HatchPatterns = barcode.HatchPattern.ToBarcodeHatchPattern();
            linear.RefPoint = new IxtadorPoint(barcode.RefPoint.X, barcode.RefPoint.Y, barcode.RefPoint.Z);

            qrSettings.ErrorCorrectionLevel = barcode.ErrorCorrectionLevel;
            // The settings' Size comes from QrCodeSize and is separate from the shape Size set
            // above.
            qrSettings.Size = barcode.QrCodeSize;
            qrSettings.EncodingMode = barcode.EncodingMode;
            // BackFill is copied only for regular QR codes; the Micro QR converter copies Pattern
            // instead.
            qrSettings.BackFill = barcode.BackFill;

            return linear;
        }

        /// <summary>
        /// Same layout as the QR converter, with the Micro QR shape type and settings class.
        /// </summary>
        internal static IxtadorBarcode ToIxtadorShape(MicroQRCodeBarcodeShape barcode)
        {
            IxtadorShape result = ShapeFactory.Create(IxtadorShapeType.MicroQRCodeBarcode);
            IxtadorBarcode linear = result as IxtadorBarcode;

            var qrSettings = new MicroQRCodeSettings();
            linear.BarcodeSettings = qrSettings;
            qrSettings.SetData(barcode.Data);  // 放第一個因為會受到模組大小影響 size
            qrSettings.Magnify = barcode.Magnify;
            qrSettings.IsMirrorImage = barcode.IsMirrorImage;
            qrSettings.IsInverse = barcode.IsInverse;
            qrSettings.Magnify = barcode.Magnify;
            qrSettings.Format = barcode.Format;

            linear.Rotate = barcode.Rotate;
            linear.Fill = barcode.Fill;
            linear.Size = barcode.Size;
            qrSettings.MarkingOrder = barcode.MarkingOrder;
            qrSettings.HatchPatterns = barcode.HatchPattern.ToBarcodeHatchPattern();
            linear.RefPoint = new IxtadorPoint(barcode.RefPoint.X, barcode.RefPoint.Y, barcode.RefPoint.Z);

            qrSettings.ErrorCorrectionLevel = barcode.ErrorCorrectionLevel;
            qrSettings.Size = barcode.QrCodeSize;
            qrSettings.EncodingMode = barcode.EncodingMode;
            qrSettings.Pattern = barcode.Pattern;
            return linear;
        }

        /// <summary>
        /// PDF417 mapping: data first, row height right after it, then the common fields, then
        /// compaction, error correction and the row and column counts.
        /// </summary>
        internal static IxtadorBarcode ToIxtadorShape(PdfBarcodeShape barcode)
        {
            IxtadorShape result = ShapeFactory.Create(IxtadorShapeType.PdfBarcode);
            IxtadorBarcode linear = result as IxtadorBarcode;

            var pdfSettings = new PDF417BarcodeSetting();
            linear.BarcodeSettings = pdfSettings;
            pdfSettings.SetData(barcode.Data);  // 放第一個因為會受到模組大小影響 rowheight
            pdfSettings.Magnify = barcode.Magnify;
            pdfSettings.RowHeight = barcode.RowHeight;
            pdfSettings.IsMirrorImage = barcode.IsMirrorImage;
            pdfSettings.IsInverse = barcode.IsInverse;
            pdfSettings.Magnify = barcode.Magnify;
            pdfSettings.Format = barcode.Format;

            linear.Rotate = barcode.Rotate;
            linear.Fill = barcode.Fill;
            linear.Size = barcode.Size;
            pdfSettings.MarkingOrder = barcode.MarkingOrder;
            pdfSettings.HatchPatterns = barcode.HatchPattern.ToBarcodeHatchPattern();
            linear.RefPoint = new IxtadorPoint(barcode.RefPoint.X, barcode.RefPoint.Y, barcode.RefPoint.Z);

            pdfSettings.CompactionMode = barcode.CompactionMode;
            pdfSettings.ErrorCorrectionLevel = barcode.ErrorCorrectionLevel;
            // Row and Column are both copied here; the Macro PDF converter copies only Column.
            pdfSettings.Row = barcode.Row;
            pdfSettings.Column = barcode.Column;

            return linear;
        }

        /// <summary>
        /// Same layout as the PDF417 converter, except that there is no Row and the file sequence
        /// indicator is added.
        /// </summary>
        internal static IxtadorBarcode ToIxtadorShape(MacroPdfBarcodeShape barcode)
        {
            IxtadorShape result = ShapeFactory.Create(IxtadorShapeType.MacroPdfBarcode);
            IxtadorBarcode linear = result as IxtadorBarcode;
            var pdfSettings = new MacroPDF417BarcodeSetting();
            linear.BarcodeSettings = pdfSettings;
            pdfSettings.SetData(barcode.Data);  // 放第一個因為會受到模組大小影響 size
            pdfSettings.Magnify = barcode.Magnify;
            pdfSettings.RowHeight = barcode.RowHeight;
            pdfSettings.IsMirrorImage = barcode.IsMirrorImage;
            pdfSettings.IsInverse = barcode.IsInverse;
            pdfSettings.Magnify = barcode.Magnify;
            pdfSettings.Format = barcode.Format;

            linear.Rotate = barcode.Rotate;
            linear.Fill = barcode.Fill;
            linear.Size = barcode.Size;
            pdfSettings.MarkingOrder = barcode.MarkingOrder;
            pdfSettings.HatchPatterns = barcode.HatchPattern.ToBarcodeHatchPattern();
            linear.RefPoint = new IxtadorPoint(barcode.RefPoint.X, barcode.RefPoint.Y, barcode.RefPoint.Z);

            pdfSettings.CompactionMode = barcode.CompactionMode;
            pdfSettings.ErrorCorrectionLevel = barcode.ErrorCorrectionLevel;
            pdfSettings.Column = barcode.Column;
            // The indicator is read from the shape's FileIndicator property.
            pdfSettings.FileSequenceIndicator = barcode.FileIndicator;

            return linear;
        }

        /// <summary>
        /// Converts each boundary recursively and each pattern on its own. Boundaries of unlisted
        /// types come back null from ToIxtadorShape.
        /// </summary>
        internal static IxtadorHatch ToIxtadorHatchShape(HatchShape hatchShape)
        {
            // The as cast leaves result null if the factory returns another type, and the next
            // member access would then throw.
            var result = ShapeFactory.Create(IxtadorShapeType.Hatch) as IxtadorHatch;
            List<IxtadorShape> bounds = new List<IxtadorShape>();
            foreach (var item in hatchShape.BoundaryShapes)
            {
                // Boundaries pass through the general dispatcher, so a boundary of an unconverted
                // type adds a null entry to the list.
                bounds.Add(ToIxtadorShape(item));
            }

            result.Boundaries = bounds;

            foreach (var item in hatchShape.HatchPatterns)
            {
                // Each pattern goes through ToHatchPattern and is added one at a time, whereas
                // DynamicHatchToIxtadorHatch converts with ToIxtadorHatchPattern and assigns the
                // whole list.
                result.AddHatchPattern(item.ToHatchPattern());
            }

            return result;
        }

        /// <summary>
        /// Builds an image shape from the raster shape, collecting all imaging options in an
        /// ImagePropData that is applied in one call at the end.
        /// </summary>
        private static IxtadorImage ToIxtadorImage(RasterImageShape rasterImageShape)
        {
            var result = ShapeFactory.Create(IxtadorShapeType.Image) as IxtadorImage;

            result.RefPoint = new IxtadorPoint(rasterImageShape.RefPoint.X, rasterImageShape.RefPoint.Y, rasterImageShape.RefPoint.Z);
            result.Width = rasterImageShape.Width;
            result.Height = rasterImageShape.Height;
            result.DataMimeType = rasterImageShape.MimeType;
            // The converted image is cast to MagickImage, so any other return type throws
            // InvalidCastException.
            result.ImageSource = (MagickImage)rasterImageShape.Image.ToMagickImage();

            var data = new ImagePropData();
            data.Data1Bit = rasterImageShape.LaserOn1BitImage;
            data.Data8Bit = rasterImageShape.LaserOn8BitImage;
            data.IsMirrorImage = rasterImageShape.IsMirrorImage;
            data.Rotation = rasterImageShape.ImageRotation;
            data.GammaCorrectionFactor = rasterImageShape.GammaCorrectionFactor;
            data.Direction = rasterImageShape.ImageDirection;
            data.LeftRightOffset = rasterImageShape.LeftRightOffset;
            data.UpDownOffset = rasterImageShape.UpDownOffset;
            data.ColorCenter = rasterImageShape.ColorCenter;
            data.LeftRightFlip = rasterImageShape.LeftRightFlip;
            data.UpDownFlip = rasterImageShape.UpDownFlip;
            data.ColorReverse = rasterImageShape.ColorReverse;
            data.ConvertionImageBitType = rasterImageShape.Type;
            data.Brightness = rasterImageShape.Brightness;
            data.Contrast = rasterImageShape.Contrast;
            data.Threshold = rasterImageShape.Threshold;
            data.Resolution = rasterImageShape.Resolution;
            data.PixelDuration = rasterImageShape.PixelDuration;
            data.LinePitch = rasterImageShape.LinePitch;
            data.Bidirectional = rasterImageShape.Bidirectional;
            // The skip list is cleared so that it holds only the ranges copied below.
            data.SkippingSettings.Clear();
            data.Dithering = rasterImageShape.Dithering;

            if (rasterImageShape.SkippingSettings != null)
            {
                // Each range is rebuilt as a new object, so the image's list shares no entries
                // with the scan shape.
                foreach (SkippingColorRange skip in rasterImageShape.SkippingSettings)
                {
                    SkippingColorRange newSkip = new SkippingColorRange();
                    newSkip.Color = skip.Color;
                    newSkip.Range = skip.Range;
                    data.SkippingSettings.Add(newSkip);
                }
            }

            // The four vertexes run clockwise from RefPoint, taken as the top-left corner.
            // Example: RefPoint (5, 5) with width 10 and height 4 gives (5,5), (15,5), (15,9),
            // (5,9).
            float left = result.RefPoint.X;
            float top = result.RefPoint.Y;
            float z = result.RefPoint.Z;

            data.Vertexes[0] = new Point3D(left, top, z);
            data.Vertexes[1] = new Point3D(left + result.Width, top, z);
            data.Vertexes[2] = new Point3D(left + result.Width, top + result.Height, z);
            data.Vertexes[3] = new Point3D(left, top + result.Height, z);

            data.BindingFileName = rasterImageShape.BindingFileName;
            data.BindingProperties = rasterImageShape.BindingProperties;
            data.IsBinding = rasterImageShape.IsBinding;
            data.AutoResize = rasterImageShape.AutoResize;
            data.KeepAspectRatio = rasterImageShape.KeepAspectRatio;

            // The data is applied only after it is complete. UpdateBounds later reads these
            // vertexes back through GetImageProp.
            result.SetImageProp(data);
            return result;
        }

        /// <summary>
        /// A value stored in the shape's extensions under the looked-up key takes precedence.
        /// Otherwise the tolerance is one thousandth of the bounding diagonal, so a 30 by 40 shape
        /// gets 0.05.
        /// </summary>
        private static float GetTolerance(this IxtadorShape shape)
        {
            if (shape.Extensions != null)
            {
                if (shape.Extensions.ContainsProperty(""))
                {
                    return shape.Extensions.GetProperty<float>("");
                }
            }

            var bounds = new IxtadorRectangle();
            // The return value of GetBoundingRect is ignored. If it fails, the tolerance comes
            // from the freshly created rectangle.
            shape.GetBoundingRect(bounds);
            return (float)Math.Sqrt(bounds.Width * bounds.Width + bounds.Height * bounds.Height) * 0.001f;
        }

        /// <summary>
        /// Uses a Y-down convention: top means the smallest Y and bottom the largest. Example: dots
        /// at (0, 0) and (10, 20) give (5, 10) for MiddleCenter and (10, 20) for BottomRight.
        /// </summary>
        public static IxtadorPoint GetReferencePoint(ReferencePositionStyle style, IList<IxtadorLayer> layers)
        {
            IxtadorPoint min = new IxtadorPoint(float.MaxValue, float.MaxValue);
            IxtadorPoint max = new IxtadorPoint(float.MinValue, float.MinValue);
            // Only dots, polylines, lines and images are measured. If none are found, min and max
            // keep their extreme seeds and the result is built from them.
            FindBounds(layers, min, max);
            IxtadorPoint point = null;
            switch (style)
            {
                case ReferencePositionStyle.TopLeft:
                    // TopLeft returns the min point object itself, while every other style returns
                    // a new point. None of them sets Z.
                    point = min;
                    break;
                case ReferencePositionStyle.TopCenter:
                    point = new IxtadorPoint((min.X + max.X) / 2.0f, min.Y);
                    break;
                case ReferencePositionStyle.TopRight:
                    point = new IxtadorPoint(max.X, min.Y);
                    break;
                case ReferencePositionStyle.MiddleLeft:
                    point = new IxtadorPoint(min.X, (min.Y + max.Y) / 2.0f);
                    break;
                case ReferencePositionStyle.MiddleCenter:
                    point = new IxtadorPoint((min.X + max.X) / 2.0f, (min.Y + max.Y) / 2.0f);
                    break;
                case ReferencePositionStyle.MiddleRight:
                    point = new IxtadorPoint(max.X, (min.Y + max.Y) / 2.0f);
                    break;
                case ReferencePositionStyle.BottomLeft:
                    point = new IxtadorPoint(min.X, max.Y);
                    break;
                case ReferencePositionStyle.BottomCenter:
                    point = new IxtadorPoint((min.X + max.X) / 2.0f, max.Y);
                    break;
                case ReferencePositionStyle.BottomRight:
                    point = new IxtadorPoint(max.X, max.Y);
                    break;
            }

            return point;
        }

        /// <summary>
        /// Widens min and max in place, so the caller must seed them with opposite extremes. Shape
        /// types other than the four below are skipped, and groups are not entered.
        /// </summary>
        public static void FindBounds(IList<IxtadorLayer> layers, IxtadorPoint min, IxtadorPoint max)
        {
            foreach (var layer in layers)
            {
                foreach (var shape in layer.Shapes)
                {
                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Dot:
                            // Each cast matches its case, so the overload for the concrete type is
                            // chosen at compile time.
                            UpdateBounds(shape as IxtadorDot, min, max);
                            break;
                        case IxtadorShapeType.Polyline:
                            UpdateBounds(shape as IxtadorPolyline, min, max);
                            break;
                        case IxtadorShapeType.Line:
                            UpdateBounds(shape as IxtadorLine, min, max);
                            break;
                        case IxtadorShapeType.Image:
                            UpdateBounds(shape as IxtadorImage, min, max);
                            break;
                    }
                }
            }
        }

        public static void UpdateBounds(IxtadorPolyline polyline, IxtadorPoint min, IxtadorPoint max)
        {
            foreach (var point in polyline.Points)
            {
                UpdateBounds(point, min, max);
            }
        }

        /// <summary>
        /// Only X and Y of the dot are measured.
        /// </summary>
        public static void UpdateBounds(IxtadorDot dot, IxtadorPoint min, IxtadorPoint max)
        {
            UpdateBounds(new IxtadorPoint(dot.X, dot.Y), min, max);
        }

        /// <summary>
        /// Measures the vertexes that ToIxtadorImage stored. An image without prop data adds
        /// nothing.
        /// </summary>
        public static void UpdateBounds(IxtadorImage image, IxtadorPoint min, IxtadorPoint max)
        {
            ImagePropData data = image.GetImageProp();
            if (data != null)
            {
                foreach (var vertex in data.Vertexes)
                {
                    UpdateBounds(new IxtadorPoint(vertex.X, vertex.Y), min, max);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void UpdateBounds(IxtadorPoint point, IxtadorPoint min, IxtadorPoint max)
        {
            // The four checks are independent, not else-chained, so the first point of a fresh
            // search updates both min and max.
            if (point.X > max.X) max.X = point.X;
            if (point.Y > max.Y) max.Y = point.Y;
            if (point.X < min.X) min.X = point.X;
            if (point.Y < min.Y) min.Y = point.Y;
        }

        /// <summary>
        /// Only the two endpoints are measured.
        /// </summary>
        private static void UpdateBounds(IxtadorLine line, IxtadorPoint min, IxtadorPoint max)
        {
            UpdateBounds(line.Start, min, max);
            UpdateBounds(line.End, min, max);
        }

        /// <summary>
        /// Returns null when no layer yields bounds; otherwise returns the chosen anchor of the
        /// combined box.
        /// </summary>
        public static IxtadorPoint GetReferencePoint(ReferencePositionType location, IList<ScanLayer> layers)
        {
            IxtadorPoint point = null;
            BoundingBox box = new BoundingBox();
            if (SetBoundingBox(layers, box))
            {
                point = GetReferencePoint(location, box);
            }

            return point;
        }

        /// <summary>
        /// Feeds each Ixtador shape into the scan hatch as a boundary of matching kind. Types
        /// without a direct mapping are first exploded into simple pieces with the hatch patterns'
        /// spacing.
        /// </summary>
        public static void AddBoundaries(HatchShape hatch, IReadOnlyCollection<IxtadorShape> boundaries, IReadOnlyCollection<ScanHatchPattern> hatchPatterns)
        {
            foreach (var shape in boundaries)
            {
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        var polyline = shape as IxtadorPolyline;
                        IList<Point3D> points = polyline.Points.ToPoint3DList();
                        // A closed polyline becomes a polygon and an open one becomes a polyline.
                        if (polyline.IsClosed)
                        {
                            hatch.AddPolygon(points);
                        }
                        else
                        {
                            hatch.AddPolyline(points);
                        }
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        var arc = shape as IxtadorEllipticalArc;
                        // Each arc computes its own tolerance, taken from its extensions or its
                        // size.
                        float tolerance = GetTolerance(arc);
                        // The manipulator's arc type chooses between circle and circular arc. Any
                        // other type goes to the general elliptical call, which also passes
                        // RadiusY and the rotation Angle.
                        if (arc.ShapeManipulator.ArcType == EllipticalArcType.Circle)
                        {
                            hatch.AddCircle(arc.Center.X, arc.Center.Y, arc.Center.Z, arc.Radius, tolerance);
                        }
                        else if (arc.ShapeManipulator.ArcType == EllipticalArcType.CircularArc)
                        {
                            hatch.AddArc(arc.Center.X, arc.Center.Y, arc.Center.Z, arc.Radius, arc.StartAngle, arc.Span, tolerance);
                        }
                        else
                        {
                            hatch.AddEllipticalArc(arc.Center.X, arc.Center.Y, arc.Center.Z, arc.Radius, arc.RadiusY, arc.Angle, arc.StartAngle, arc.Span, tolerance);
                        }
                        break;

                    case IxtadorShapeType.BezierPath:
                        // The path segments, including any added by AdjustLineShapeBoundingBox,
                        // are passed as one Bezier point list.
                        IList<Point3D> bezierPoints = (shape as IxtadorBezierPath).Segments.ToPoint3DList();
                        hatch.AddBezier(bezierPoints);
                        break;

                    case IxtadorShapeType.Line:
                        var line = shape as IxtadorLine;
                        // Only X and Y are passed, so a line's Z is dropped here.
                        hatch.AddLine(line.Start.X, line.Start.Y, line.End.X, line.End.Y);
                        break;

                    default:
                        // The exploded pieces are all of the types handled above, so this
                        // recursion is one level deep.
                        List<IxtadorShape> exploded = ExplodeShape(shape, hatchPatterns);
                        AddBoundaries(hatch, exploded.AsReadOnly(), hatchPatterns);
                        break;
                }
            }
        }

        /// <summary>
        /// Overwrites all three coordinates of an existing target instead of creating a new point.
        /// </summary>
        public static void CopyTo(Point3D source, IxtadorPoint target)
        {
            target.X = source.X;
            target.Y = source.Y;
            target.Z = source.Z;
        }

        /// <summary>
        /// Returns a new list of each layer's Clone, in the original order.
        /// </summary>
        public static IList<ScanLayer> CloneLayers(IList<ScanLayer> layers)
        {
            IList<ScanLayer> result = new List<ScanLayer>();
            foreach (var layer in layers)
            {
                result.Add(layer.Clone());
            }

            return result;
        }

        /// <summary>
        /// Maps the nine box positions by name. Every other value, including the baseline
        /// positions, falls back to TopLeft.
        /// </summary>
        public static ReferencePositionStyle ToReferencePositionStyle(ReferencePositionType location)
        {
            ReferencePositionStyle style = ReferencePositionStyle.TopLeft;
            switch (location)
            {
                case ReferencePositionType.LeftTop:
                    style = ReferencePositionStyle.TopLeft;
                    break;
                case ReferencePositionType.TopCenter:
                    style = ReferencePositionStyle.TopCenter;
                    break;
                case ReferencePositionType.TopRight:
                    style = ReferencePositionStyle.TopRight;
                    break;
                case ReferencePositionType.LeftCenter:
                    style = ReferencePositionStyle.MiddleLeft;
                    break;
                case ReferencePositionType.Center:
                    style = ReferencePositionStyle.MiddleCenter;
                    break;
                case ReferencePositionType.RightCenter:
                    style = ReferencePositionStyle.MiddleRight;
                    break;
                case ReferencePositionType.LeftBottom:
                    style = ReferencePositionStyle.BottomLeft;
                    break;
                case ReferencePositionType.BottomCenter:
                    style = ReferencePositionStyle.BottomCenter;
                    break;
                case ReferencePositionType.RightBottom:
                    style = ReferencePositionStyle.BottomRight;
                    break;
            }

            return style;
        }

        /// <summary>
        /// Copies the public character fields directly and moves the rest by name through
        /// PropertyAccessor wrappers around the source and the new setting.
        /// </summary>
        internal static CharacterSetting ToCharacterSetting(Character character)
        {
            var source = new PropertyAccessor(character);
            var setting = new CharacterSetting();
            var target = new PropertyAccessor(setting);
            setting.IsStrikeOut = character.IsStrikeOut;
            setting.V = character.V;
            setting.Rotation = character.Rotation;
            setting.Style = character.Style;
            setting.CondenseExpand = character.CondenseExpand;
            setting.Height = character.Height;
            setting.Name = character.Name;
            target.SetValue("", character.Tag);

            // The as cast yields null when the value is missing or not a list of patterns, and
            // Bold is then left untouched. Otherwise each pattern is cloned so that the setting
            // shares none with the character.
            var bold = source.GetValue("") as List<IxtadorHatchPattern>;
            if (bold != null)
            {
                var copies = new List<IxtadorHatchPattern>();
                foreach (var item in bold)
                {
                    copies.Add(item.Clone());
                }

                setting.Bold = copies;
            }

            setting.Space = character.Space;
            // These are unboxing casts, so a null value or one of another type throws.
            setting.Script = (TextScript)source.GetValue("");
            setting.Skew = (float)source.GetValue("");
            setting.BaselineOffset = (float)source.GetValue("");
            setting.OffsetX = (float)source.GetValue("");
            setting.OffsetY = (float)source.GetValue("");
            setting.Size = character.Size;
            setting.Italic = character.Italic;
            setting.MarkingOrder = character.MarkingOrder;
            return setting;
        }

        /// <summary>
        /// Builds a text shape from the static text: layout and transform first, then one character
        /// setting per source character, then the RTF content in one NewText call.
        /// </summary>
        public static IxtadorText TextToIxtadorText(TextShape textShape)
        {
            var result = ShapeFactory.Create(IxtadorShapeType.Text) as IxtadorText;
            // A fresh extender replaces whatever the factory created, so the only entry afterwards
            // is the laser parameters.
            result.Extensions = new PropertyExtender();

            result.RefPoint = new IxtadorPoint(textShape.RefPoint.X, textShape.RefPoint.Y, textShape.RefPoint.Z);
            result.Width = textShape.Width;
            result.Length = textShape.Length;
            result.Height = textShape.Height;
            result.Angle = textShape.Angle;
            result.LineSpacing = textShape.LineSpacing;
            result.CharacterSpacing = textShape.CharacterSpacing;
            result.ItalicAngle = textShape.ItalicAngle;
            result.TextDirection = textShape.TextDirection;
            result.HorizontalAlign = textShape.HorizontalAlign;
            result.VerticalAlign = textShape.VerticalAlign;
            result.Vertical = textShape.Vertical;
            // The transformation is cloned, so changes on the result do not reach the scan shape.
            result.Transform = textShape.Transformation.Clone();

            var chars = new List<CharacterSetting>();
            var hatchForSettingBold = new List<IxtadorHatchPattern>();
            foreach (var item in textShape.BoldHatchs)
            {
                // Text-level bold patterns are converted with the text width as an extra argument.
                hatchForSettingBold.Add(item.ToHatchPattern(textShape.Width));
            }

            foreach (var character in textShape.Characters)
            {
                var c = ToCharacterSetting(character);
                c.Underline = textShape.Underline;
                // Inserting at index 0 puts the text-level patterns ahead of each character's own.
                // The same pattern instances are shared by every character.
                c.Bold.InsertRange(0, hatchForSettingBold);
                chars.Add(c);
            }

            result.Extensions.AddProperty(XmlConstant.LaserParameters, textShape.LaserParameters);
            // NewText runs last, after every character setting is complete, because the RTF is
            // generated from that finished list.
            result.NewText(new RtfGenerator().GenerateString(chars));
            return result;
        }

        /// <summary>
        /// Builds a text shape whose characters all share one font name, size and spacing, then
        /// moves it so its chosen anchor lands on the point where it was created.
        /// </summary>
        public static IxtadorText DynamicTextToIxtadorText(DynamicTextShape dynamicTextShape)
        {
            var shape = ShapeFactory.Create(IxtadorShapeType.Text);
            var result = shape as IxtadorText;

            // Unlike TextToIxtadorText, an extender already created by the factory is kept.
            if (result.Extensions == null)
            {
                result.Extensions = new PropertyExtender();
            }

            result.RefPoint = new IxtadorPoint(dynamicTextShape.RefPoint.X, dynamicTextShape.RefPoint.Y, dynamicTextShape.RefPoint.Z);
            result.Width = dynamicTextShape.Width;
            result.Height = dynamicTextShape.Height;
            result.Angle = dynamicTextShape.Angle;
            result.MarkingOrder = dynamicTextShape.MarkingOrder;
            result.Transform = dynamicTextShape.Transformation.Clone();
            var hatchForSettingBold = new List<IxtadorHatchPattern>();

            // UseBoldHatch selects the single BoldHatch; otherwise the BoldHatchs list is used.
            // When the single hatch is null, no bold pattern is applied.
            if (dynamicTextShape.UseBoldHatch == true)
            {
                // 將單一的粗化 hatch 給轉換為清單
                if (dynamicTextShape.BoldHatch != null)
                {
                    hatchForSettingBold.Add(dynamicTextShape.BoldHatch.ToHatchPattern());
                }
            }
            else
            {
                // 將多個粗化 hatch 給轉換為清單
                foreach (var item in dynamicTextShape.BoldHatchs)
                {
                    hatchForSettingBold.Add(item.ToHatchPattern());
                }
            }

            var chars = new List<CharacterSetting>();
            // Each character of the plain string becomes one setting. An empty string produces
            // empty text.
            foreach (var item in dynamicTextShape.Text.ToCharArray())
            {
                var c = new CharacterSetting();
                c.Name = dynamicTextShape.Name;
                c.Size = dynamicTextShape.Size;
                c.Space = dynamicTextShape.Space;
                c.V = item;
                c.Bold.AddRange(hatchForSettingBold);
                c.Underline = false;
                c.MarkingOrder = dynamicTextShape.MarkingOrder;
                chars.Add(c);
            }

            result.NewText(new RtfGenerator().GenerateString(chars));

            // The anchor is set before it is measured. The box branch of GetReferencePoint reads
            // the text's own ReferencePosition, and the baseline branch reads the position passed
            // here.
            result.SetReferencePosition(dynamicTextShape.ReferencePosition, false);
            var referencePoint = GetReferencePoint(result, dynamicTextShape.ReferencePosition);
            // Moving by Location minus anchor puts the anchor where Location was. Example:
            // Location (10, 5) and anchor (14, 7) give a move of (-4, -2).
            var offsetX = result.Location.X - referencePoint.X;
            var offsetY = result.Location.Y - referencePoint.Y;
            result.Move(offsetX, offsetY);

            return result;
        }

        /// <summary>
        /// Patterns are converted first and assigned as a whole list, then each boundary goes
        /// through the general dispatcher, where unconverted types become null entries.
        /// </summary>
        public static IxtadorHatch DynamicHatchToIxtadorHatch(HatchShape dynamicHatchShape)
        {
            var shape = ShapeFactory.Create(IxtadorShapeType.Hatch);
            var result = shape as IxtadorHatch;
            List<IxtadorHatchPattern> patterns = new List<IxtadorHatchPattern>();

            foreach (var item in dynamicHatchShape.HatchPatterns)
            {
                patterns.Add(item.ToIxtadorHatchPattern());
            }

            result.HatchPatterns = patterns;

            List<IxtadorShape> shapes = new List<IxtadorShape>();
            foreach (var item in dynamicHatchShape.BoundaryShapes)
            {
                shapes.Add(ToIxtadorShape(item));
            }

            result.Boundaries = shapes;
            return result;
        }

        /// <summary>
        /// Lays the dynamic text on a full circle centred at the shape's reference point, starting
        /// at the shape's angle, with the same bold-hatch choice as dynamic text.
        /// </summary>
        public static IxtadorPathText DynamicArcTextToIxtadorPathText(DynamicArcTextShape dynamicArcTextShape)
        {
            var result = ShapeFactory.Create(IxtadorShapeType.PathText) as IxtadorPathText;
            if (result.Extensions == null)
            {
                result.Extensions = new PropertyExtender();
            }

            var ixtadorEllipticalArc = ShapeFactory.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
            ixtadorEllipticalArc.SetShapeManipulator(ManipulatorFactory.CreateEllipticalArcManipulator(IxtadorManipulatorType.Default));
            ixtadorEllipticalArc.Radius = dynamicArcTextShape.Radius;
            ixtadorEllipticalArc.Center.SetValue(dynamicArcTextShape.RefPoint.X, dynamicArcTextShape.RefPoint.Y, dynamicArcTextShape.RefPoint.Z);
            ixtadorEllipticalArc.RadiusY = 0.0f;
            ixtadorEllipticalArc.StartAngle = dynamicArcTextShape.Angle;
            // Because the span is fixed at 360 here, the test below is always false. Text inside
            // therefore gets Right and text outside gets Left.
            ixtadorEllipticalArc.Span = 360.0f;
            result.Path = ixtadorEllipticalArc;
            result.SurroundTransform = dynamicArcTextShape.SurroundTransform.Clone();
            result.HorizontalAlign = dynamicArcTextShape.HorizontalAlign;
            result.MarkingOrder = dynamicArcTextShape.MarkingOrder;

            // 判斷路徑的文字該往內寫還是往外寫 P.S. 角度數小於180度，則表示往裡寫，大於180度就往外寫
            bool isArcLessThan180Deg = (ixtadorEllipticalArc.Span < 180);

            // 文字在弧形裡還是要在弧形外
            bool isTextInside = dynamicArcTextShape.TextDirectionInside;

            if (isTextInside == true)
            {
                // 字在裡頭
                if (isArcLessThan180Deg == true) result.TextDirection = PathTextDirection.Left;
                else result.TextDirection = PathTextDirection.Right;
            }
            else
            {
                // 字在外面
                if (isArcLessThan180Deg == true) result.TextDirection = PathTextDirection.Right;
                else result.TextDirection = PathTextDirection.Left;
            }

            var hatchForSettingBold = new List<IxtadorHatchPattern>();

            if (dynamicArcTextShape.UseBoldHatch == true)
            {
                // 將單一的粗化 hatch 給轉換為清單
                if (dynamicArcTextShape.BoldHatch != null)
                {
                    hatchForSettingBold.Add(dynamicArcTextShape.BoldHatch.ToHatchPattern());
                }
            }
            else
            {
                // 將多個粗化 hatch 給轉換為清單
                foreach (var item in dynamicArcTextShape.BoldHatchs)
                {
                    hatchForSettingBold.Add(item.ToHatchPattern());
                }
            }

            var chars = new List<CharacterSetting>();

            // Every character gets the same name, size, spacing and bold patterns; an empty string
            // yields no characters.
            foreach (var item in dynamicArcTextShape.Text.ToCharArray())
            {
                var c = new CharacterSetting();
                c.Underline = false; // 這要在前面設，因為設粗化後會判斷是否底線
                c.Name = dynamicArcTextShape.Name;
                c.Size = dynamicArcTextShape.Size;
                c.Space = dynamicArcTextShape.Space;
                c.V = item;
                c.Bold.AddRange(hatchForSettingBold);
                c.CondenseExpand = dynamicArcTextShape.CondenseExpand; // 這要在後面設，因為 相疊比 會影響到底線位置
                c.MarkingOrder = dynamicArcTextShape.MarkingOrder;
                chars.Add(c);
            }

            result.NewText(new RtfGenerator().GenerateString(chars));
            return result;
        }

        /// <summary>
        /// Adds a mirror to the surround transform. It moves the path centre to the origin, rotates
        /// by -angle, flips Y, rotates back by angle and returns to the centre, which mirrors
        /// across the line through the centre at that angle.
        /// </summary>
        private static void DistortShape(ArcTextShape arcTextShape)
        {
            // The axis sits at half the arc angle, so an ArcAngle of 120 gives 60.
            float angle = arcTextShape.ArcAngle * 1.0f / 2.0f;
            if (arcTextShape.LetterSpacingUniform)
            {
                // When letter spacing is uniform, the axis is widened by 180/170. For example,
                // 60 becomes about 63.53, which matches the span stretch applied in
                // DynamicPathTextToPathText.
                angle *= 180.0f / 170.0f;
            }

            var center = arcTextShape.PathCentralLocation;
            // Every step uses MatrixOrder.Append, so the steps apply in the order written, after
            // the existing transform.
            arcTextShape.SurroundTransform.Translate(-center.X, -center.Y, MatrixOrder.Append);
            arcTextShape.SurroundTransform.RotateAt(-angle, new PointF(0.0f, 0.0f), MatrixOrder.Append);
            arcTextShape.SurroundTransform.Scale(1.0f, -1.0f, MatrixOrder.Append);
            arcTextShape.SurroundTransform.RotateAt(angle, new PointF(0.0f, 0.0f), MatrixOrder.Append);
            arcTextShape.SurroundTransform.Translate(center.X, center.Y, MatrixOrder.Append);
        }

        /// <summary>
        /// Builds path text on a half circle from an arc-text shape. The surround transform is
        /// distorted first when required, and each character is scaled and rotated by the shape's
        /// factors.
        /// </summary>
        public static IxtadorPathText DynamicPathTextToPathText(ArcTextShape arcTextShape)
        {
            // Work is done on the object returned by Clone, so DistortShape changes that object's
            // transform and not the caller's argument.
            arcTextShape = (ArcTextShape)arcTextShape.Clone();
            Matrix originalTransform = null;

            if (arcTextShape.IsSurroundDeformation)
            {
                // The undistorted transform is saved so it can be put back on the clone at the
                // end.
                originalTransform = arcTextShape.SurroundTransform.Clone();
                DistortShape(arcTextShape);
            }

            var shape = ShapeFactory.Create(IxtadorShapeType.PathText);
            var result = shape as IxtadorPathText;

            if (result.Extensions == null)
            {
                result.Extensions = new PropertyExtender();
            }

            var ixtadorEllipticalArc = ShapeFactory.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
            ixtadorEllipticalArc.SetShapeManipulator(ManipulatorFactory.CreateEllipticalArcManipulator(IxtadorManipulatorType.Default));
            ixtadorEllipticalArc.Radius = arcTextShape.Radius;
            ixtadorEllipticalArc.Center.SetValue(arcTextShape.PathCentralLocation.X, arcTextShape.PathCentralLocation.Y, arcTextShape.PathCentralLocation.Z);
            ixtadorEllipticalArc.RadiusY = 0.0f;
            // The half circle starts at 180 - ArcAngle, so an ArcAngle of 30 starts it at 150.
            ixtadorEllipticalArc.StartAngle = 180.0f - arcTextShape.ArcAngle;
            ixtadorEllipticalArc.Span = 180.0f;

            result.Path = ixtadorEllipticalArc;
            result.HorizontalAlign = arcTextShape.HorizontalAlign;

            if (arcTextShape.LetterSpacingUniform)
            {
                // Uniform spacing widens the span from 180 to about 190.59, matching the axis
                // stretch in DistortShape.
                ixtadorEllipticalArc.Span = ixtadorEllipticalArc.Span * (180.0f / 170.0f);
            }

            var hatchForSettingBold = new List<IxtadorHatchPattern>();

            foreach (var item in arcTextShape.BoldHatchs)
            {
                hatchForSettingBold.Add(item.ToHatchPattern());
            }

            result.Rotation = arcTextShape.Rotation;
            // The result takes its own clone of the possibly distorted transform, so the restore
            // below does not affect it.
            result.SurroundTransform = arcTextShape.SurroundTransform.Clone();

            var chars = new List<CharacterSetting>();

            foreach (var character in arcTextShape.Characters)
            {
                var c = ToCharacterSetting(character);
                c.Underline = arcTextShape.Underline;
                // Per-character values are multiplied by the shape-level factors rather than
                // replaced. A condense of 0.8 under a shape factor of 1.25 becomes 1.0.
                c.CondenseExpand = c.CondenseExpand * arcTextShape.CondenseExpand;
                c.Height = c.Height * arcTextShape.HeightFactor;
                // The shape rotation is added to each character's rotation, computed in double,
                // and the sum is normalized by NormalizeAngle.
                c.Rotation = (float)MathHelper.NormalizeAngle(Convert.ToDouble(c.Rotation) + Convert.ToDouble(arcTextShape.Rotation));
                c.Bold.AddRange(hatchForSettingBold);
                chars.Add(c);
            }

            result.NewText(new RtfGenerator().GenerateString(chars));

            if (arcTextShape.IsSurroundDeformation)
            {
                // The saved transform goes back onto the working clone after the result has taken
                // its copy.
                arcTextShape.SurroundTransform = originalTransform;
            }

            return result;
        }

        /// <summary>
        /// Converts one scan shape by type. A type not listed leaves the result null. Extensions
        /// and then generic properties are applied after the switch, so they are added on top of
        /// whatever the converters set.
        /// </summary>
        public static IxtadorShape ToIxtadorShape(ScanShape scanShape)
        {
            IxtadorShape result = null;
            switch (scanShape.ShapeType)
            {
                case ScanShapeType.Dot:
                    var tmp = scanShape as DotShape;
                    var dot = ShapeFactory.Create(IxtadorShapeType.Dot) as IxtadorDot;
                    dot.Pos = tmp.Pos;
                    dot.PenNo = tmp.PenNo;
                    dot.MarkingOrder = tmp.MarkingOrder;
                    result = dot;
                    // The laser parameter is stored as a value on the converted dot.
                    result.SetValue(XmlConstant.LaserParameter, tmp.LaserParameter);
                    break;

                case ScanShapeType.Line:
                    var line2 = scanShape as LineShape;
                    var lineDrawing = ShapeFactory.Create(IxtadorShapeType.Line) as IxtadorLine;
                    lineDrawing.Start = Point3DExtensions.ToIxtadorPoint(line2.Start);
                    lineDrawing.End = Point3DExtensions.ToIxtadorPoint(line2.End);
                    result = lineDrawing;
                    break;

                case ScanShapeType.Polyline:
                    var polyline = scanShape as PolylineShape;
                    var polylineResult = ShapeFactory.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;
                    polylineResult.IsClosed = polyline.IsClosed;
                    foreach (var item in polyline.Path)
                    {
                        polylineResult.Points.Add(Point3DExtensions.ToIxtadorPoint(item));
                    }

                    result = polylineResult;
                    break;

                case ScanShapeType.Arc:
                    var arc2 = scanShape as ArcShape;
                    var circleAndArc = ShapeFactory.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                    // The manipulator is installed before centre, radius and angles are set on the
                    // arc.
                    circleAndArc.SetShapeManipulator(ManipulatorFactory.CreateEllipticalArcManipulator(IxtadorManipulatorType.Default));
                    circleAndArc.Center = Point3DExtensions.ToIxtadorPoint(arc2.Center);
                    circleAndArc.Radius = arc2.Radius;
                    circleAndArc.RadiusY = 0.0f;
                    circleAndArc.Span = arc2.Span;
                    circleAndArc.StartAngle = arc2.StartAngle;
                    result = circleAndArc;
                    break;

                case ScanShapeType.Circle:
                    var circle2 = scanShape as CircleShape;
                    var circleDraw = ShapeFactory.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                    circleDraw.SetShapeManipulator(ManipulatorFactory.CreateEllipticalArcManipulator(IxtadorManipulatorType.Default));
                    circleDraw.Center = Point3DExtensions.ToIxtadorPoint(circle2.Center);
                    circleDraw.Radius = circle2.Radius;
                    circleDraw.RadiusY = 0.0f;
                    // A circle is a full 360 span with RadiusY 0, and its StartAngle is left at
                    // the factory value.
                    circleDraw.Span = 360.0f;
                    result = circleDraw;
                    break;

                case ScanShapeType.Ellipse:
                    var circle3 = scanShape as EllipseShape;
                    var ellipse = ShapeFactory.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                    ellipse.SetShapeManipulator(ManipulatorFactory.CreateEllipticalArcManipulator(IxtadorManipulatorType.Default));
                    ellipse.Center = Point3DExtensions.ToIxtadorPoint(circle3.Center);
                    ellipse.Radius = circle3.HorizontalRadius;
                    ellipse.RadiusY = circle3.VerticalRadius;
                    ellipse.Angle = circle3.Angle;
                    ellipse.Span = 360.0f;
                    ellipse.StartAngle = circle3.StartAngle;
                    result = ellipse;
                    break;

                case ScanShapeType.EllipticalArc:
                    var tmpEllipticalArc = scanShape as EllipticalArcShape;
                    var ellipticalArc = ShapeFactory.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                    ellipticalArc.SetShapeManipulator(ManipulatorFactory.CreateEllipticalArcManipulator(IxtadorManipulatorType.Default));
                    ellipticalArc.Center = Point3DExtensions.ToIxtadorPoint(tmpEllipticalArc.Center);
                    ellipticalArc.Radius = tmpEllipticalArc.HorizontalRadius;
                    ellipticalArc.RadiusY = tmpEllipticalArc.VerticalRadius;
                    ellipticalArc.Angle = tmpEllipticalArc.Angle;
                    ellipticalArc.Span = tmpEllipticalArc.Span;
                    ellipticalArc.StartAngle = tmpEllipticalArc.StartAngle;
                    result = ellipticalArc;
                    break;

                case ScanShapeType.Degree3Bezier:
                    var tmpDegree3Bezier = scanShape as Degree3BezierShape;
                    var bezier = ShapeFactory.Create(IxtadorShapeType.BezierPath) as IxtadorBezierPath;

                    foreach (var item in tmpDegree3Bezier.Points)
                    {
                        bezier.Segments.Add(Point3DExtensions.ToIxtadorPoint(item));
                    }

                    // For a closed source, the new path goes through AdjustLineShapeBoundingBox,
                    // which appends the closing points when the path does not report itself
                    // closed.
                    if (tmpDegree3Bezier.IsClosed == true)
                    {
                        AdjustLineShapeBoundingBox(bezier);
                    }

                    result = bezier;
                    break;

                case ScanShapeType.DynamicText:
                    result = DynamicTextToIxtadorText(scanShape as DynamicTextShape);
                    break;

                case ScanShapeType.DynamicArcText:
                    result = DynamicArcTextToIxtadorPathText(scanShape as DynamicArcTextShape);
                    break;

                case ScanShapeType.Text:
                    result = TextToIxtadorText(scanShape as TextShape);
                    break;

                case ScanShapeType.ArcText:
                    result = DynamicPathTextToPathText(scanShape as ArcTextShape);
                    break;

                case ScanShapeType.Spiral:
                    result = ToIxtadorSpiral(scanShape as SpiralShape);
                    break;

                case ScanShapeType.DataMatrixBarcode:
                    result = ToIxtadorShape(scanShape as DataMatrixBarcodeShape);
                    break;

                case ScanShapeType.LinearBarcode:
                    result = ToIxtadorShape(scanShape as LinearBarcodeShape);
                    break;

                case ScanShapeType.QRCodeBarcode:
                    result = ToIxtadorShape(scanShape as QRCodeBarcodeShape);
                    break;

                case ScanShapeType.MicroQRCodeBarcode:
                    result = ToIxtadorShape(scanShape as MicroQRCodeBarcodeShape);
                    break;

                case ScanShapeType.PdfBarcode:
                    result = ToIxtadorShape(scanShape as PdfBarcodeShape);
                    break;

                case ScanShapeType.MacroPdfBarcode:
                    result = ToIxtadorShape(scanShape as MacroPdfBarcodeShape);
                    break;

                case ScanShapeType.Hatch:
                    result = ToIxtadorHatchShape(scanShape as HatchShape);
                    break;

                case ScanShapeType.RasterImage:
                    result = ToIxtadorImage(scanShape as RasterImageShape);
                    break;

                case ScanShapeType.DashLine:
                    var dashLine = scanShape as DashLineShape;
                    var dashLineResult = ShapeFactory.Create(IxtadorShapeType.Line) as IxtadorLine;
                    // Only X and Y are copied onto the factory's existing endpoints.
                    dashLineResult.Start.X = dashLine.Start.X;
                    dashLineResult.Start.Y = dashLine.Start.Y;
                    dashLineResult.End.X = dashLine.End.X;
                    dashLineResult.End.Y = dashLine.End.Y;

                    // Dash width and distance are applied only when the new line's stroke settings
                    // are dash settings.
                    var dashResultSettings = dashLineResult.StrokeSettings as DashStrokeSettings;

                    if (dashResultSettings != null)
                    {
                        dashResultSettings.DashWidth = dashLine.DashWidth;
                        dashResultSettings.DashDistance = dashLine.DashDistance;
                    }

                    result = dashLineResult;
                    break;
                
                case ScanShapeType.Group:
                    var groupShape = scanShape as GroupShape;
                    var resultGroup = ShapeFactory.Create(IxtadorShapeType.Group) as IxtadorGroup;

                    foreach(var item in groupShape.Shapes)
                    {
                        // Children convert recursively, so nested groups are handled, and an
                        // unconverted child is added as null.
                        var dynamicShape = ToIxtadorShape(item);

                        resultGroup.Children.Add(dynamicShape);
                    }

                    result = resultGroup;
                    break;
            }

            // Called even when result is null; CopyExtensions then does nothing.
            CopyExtensions(result, scanShape);

            // Properties come last, after extensions.
            if (result != null && scanShape.Properties != null)
            {
                result.SetValue(scanShape.Properties);
            }

            return result;
        }

        /// <summary>
        /// Convert a ScanLayer to IxtadorLayer
        /// </summary>
        /// <param name="layers">A list of ScanLayer</param>
        /// <returns>a list of IxtadorLayer</returns>
        public static IList<IxtadorLayer> ToIxtadorShapeLayer(IList<ScanLayer> layers)
        {
            // Converts the layers in order, one new layer per source layer.
            var result = new List<IxtadorLayer>();
            foreach (var layer in layers)
            {
                var item = ToIxtadorShapeLayer(layer);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Convert a ScanLayer to IxtadorLayer
        /// <para/>
        /// structure of layer item is all the same, but also the shape property in it 
        /// </summary>
        /// <param name="layer">scanLayer</param>
        /// <returns>a IxtadorLayer</returns>
        public static IxtadorLayer ToIxtadorShapeLayer(ScanLayer layer)
        {
            // The layer is created with its properties first, then each converted shape is added
            // in source order, including any null results.
            var newLayer = ToBaseIxtadorShapeLayer(layer);
            foreach (var shape in layer.Shapes)
            {
                var newShape = ToIxtadorShape(shape);
                newLayer.AddShape(newShape);
            }

            return newLayer;
        }

        /// <summary>
        /// Convert ScanLayer to IxtadorLayer
        /// </summary>
        /// <param name="layer">ScanLayer</param>
        /// <returns>IxtadorLayer</returns>
        public static IxtadorLayer ToBaseIxtadorShapeLayer(ScanLayer layer)
        {
            // The new layer carries only the source layer's properties and no shapes.
            var newLayer = LayerFactory.Create();
            newLayer.SetValue(layer.LayerProperty);
            return newLayer;
        }
        #endregion

        #region "LaserParameters"

        #region Class State

        /// <summary>
        /// LaserParameters as source assign to destination.
        /// </summary>
        /// <param name="src">source</param>
        /// <param name="dest">destination</param>
        public static void Assign(this LaserParameters src, LaserParameters dest)
        {
            // Does nothing when either argument is null.
            if (src != null)
            {
                if (dest != null)
                {
                    // Copies 21 timing, speed and curve properties field by field onto the
                    // existing destination.
                    dest.SyncPosDelayDistance = src.SyncPosDelayDistance;
                    dest.PropateJumpAcc = src.PropateJumpAcc;
                    dest.PropateJumpSpeed = src.PropateJumpSpeed;
                    dest.PropateLineAcc = src.PropateLineAcc;
                    dest.PropateLineSpeed = src.PropateLineSpeed;
                    dest.GlobalEndDelay = src.GlobalEndDelay;
                    dest.GlobalJumpDelay = src.GlobalJumpDelay;
                    dest.GlobalLaserOffDelay = src.GlobalLaserOffDelay;
                    dest.GlobalLaserOnDelay = src.GlobalLaserOnDelay;
                    dest.GlobalLineEndDelay = src.GlobalLineEndDelay;
                    dest.GlobalPolygonDelay = src.GlobalPolygonDelay;
                    dest.GlobalPreFlightDelay = src.GlobalPreFlightDelay;
                    dest.GlobalPreFlightEndDelay = src.GlobalPreFlightEndDelay;
                    dest.GlobalScannerDelay = src.GlobalScannerDelay;
                    dest.GlobalPostFlightDelay = src.GlobalPostFlightDelay;
                    dest.PenDelay = src.PenDelay;
                    dest.CurveLength = src.CurveLength;
                    dest.CurveLengthA = src.CurveLengthA;
                    dest.WriteFinPosDelay = src.WriteFinPosDelay;
                    dest.ErrFunction = src.ErrFunction;
                    dest.ErrorLimit = src.ErrorLimit;
                }
            }
        }

        /// <summary>
        /// Determine whether these two sources differ.
        /// </summary>
        /// <param name="paramsA">source</param>
        /// <param name="paramsB">destination</param>
        /// <returns>returns true if any value differs, otherwise returns false.</returns>
        public static bool NotEquals(this LaserParameters paramsA, LaserParameters paramsB)
        {
            // Compares exactly the 21 properties that Assign copies, and is true as soon as one
            // differs. A null paramsA or paramsB throws when its members are read.
            return paramsA.PropateJumpSpeed != paramsB.PropateJumpSpeed || paramsA.PropateJumpAcc != paramsB.PropateJumpAcc
                || paramsA.SyncPosDelayDistance != paramsB.SyncPosDelayDistance
                || paramsA.PropateLineAcc != paramsB.PropateLineAcc || paramsA.PropateLineSpeed != paramsB.PropateLineSpeed
                || paramsA.GlobalEndDelay != paramsB.GlobalEndDelay || paramsA.GlobalJumpDelay != paramsB.GlobalJumpDelay
                || paramsA.GlobalLaserOffDelay != paramsB.GlobalLaserOffDelay || paramsA.GlobalLaserOnDelay != paramsB.GlobalLaserOnDelay
                || paramsA.GlobalLineEndDelay != paramsB.GlobalLineEndDelay || paramsA.GlobalPolygonDelay != paramsB.GlobalPolygonDelay
                || paramsA.GlobalPreFlightDelay != paramsB.GlobalPreFlightDelay || paramsA.GlobalPreFlightEndDelay != paramsB.GlobalPreFlightEndDelay
                || paramsA.GlobalScannerDelay != paramsB.GlobalScannerDelay || paramsA.PenDelay != paramsB.PenDelay
                || paramsA.GlobalPostFlightDelay != paramsB.GlobalPostFlightDelay
                || paramsA.CurveLength != paramsB.CurveLength || paramsA.CurveLengthA != paramsB.CurveLengthA
                || paramsA.WriteFinPosDelay != paramsB.WriteFinPosDelay || paramsA.ErrFunction != paramsB.ErrFunction
                || paramsA.ErrorLimit != paramsB.ErrorLimit;
        }
        #endregion
        #endregion
    }
}
