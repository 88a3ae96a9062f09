/*
 * Computes rectangular extents for scan shapes, layers, point lists and barcode data in two forms:
 * AlignedBoundingBox objects filled by the public GetBoundingBox overloads, and IxtadorRectangle
 * or RectangleF extents filled by the Boundary overloads. Lines, circular arcs, ellipses,
 * elliptical arcs and cubic Bezier segments are measured analytically. Text, spirals and
 * elliptical arcs are first rebuilt as framework shapes or generated outlines and then measured by
 * ShapeUtil.Boundary. Layer and shape-list overloads fold per-shape extents into four min/max
 * accumulators that start at float.MaxValue and float.MinValue, and report false when any
 * accumulator still holds its start value. The GetPolyline overloads turn barcodes, spirals, text
 * and raster images into closed four-point outlines, and the GetBarcode overloads measure
 * generated barcode point data. Each method catches any exception, passes it with its working
 * values to Trace.WriteException and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using DrawingMatrix = System.Drawing.Drawing2D.Matrix;

namespace WelveVex.Extension.Algorithm
{
    /// <summary>
    /// Provides methods that determine the axis-aligned bounding box of scan shapes.
    /// </summary>
    public static partial class BoundingBoxHelper
    {
        #region Shape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified shape.
        /// </summary>
        /// <param name="shape">Shape</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        private static bool Boundary(IxtadorShape shape,
                                     AlignedBoundingBox boundingBox)
        {
            try
            {
                // Wraps the one shape in a single-element list so that the list overload below
                // does all the measuring. The return value is whatever that overload reports.
                List<IxtadorShape> shapeList = new List<IxtadorShape>();
                shapeList.Add(shape);
                return Boundary(shapeList, boundingBox);
            }
            catch (Exception ex)
            {
                // Using throw; rather than throw ex keeps the original stack trace after the
                // arguments have been handed to Trace.WriteException. Every catch block in this
                // class follows the same pattern.
                Trace.WriteException(ex, shape, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified shape set.
        /// </summary>
        /// <param name="shapeList">Shape set.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        private static bool Boundary(List<IxtadorShape> shapeList,
                                     AlignedBoundingBox boundingBox)
        {
            // Declared outside the try so that the catch block can pass the partly built rectangle
            // to Trace.WriteException.
            IxtadorRectangle boundary = null;

            try
            {
                boundary = IxtadorRectangle.New();
                // ShapeUtil.Boundary fills the fresh rectangle from all the shapes together. Its
                // result is only returned: the copy below runs whether it is true or false, so a
                // caller must check the return value before using the box.
                bool result = ShapeUtil.Boundary(shapeList, boundary);

                // The left-top corner becomes the box origin, including its Z value. Angle is
                // reset to 0 because the extents come straight from the rectangle's axis-aligned
                // corners.
                boundingBox.Coordinate = new Point3D(
                    boundary.LeftTopPoint.X,
                    boundary.LeftTopPoint.Y,
                    boundary.LeftTopPoint.Z);
                boundingBox.Width = boundary.Width;
                boundingBox.Height = boundary.Height;
                boundingBox.Angle = 0;

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shapeList, boundingBox, boundary);
                throw;
            }
        }

        /// <summary>
        /// Gets the corner points of the specified text, transformed by its matrix.
        /// </summary>
        /// <param name="ixtadorText">Text shape.</param>
        /// <returns>Corner points, or <b>null</b> if the text has no extents.</returns>
        private static PointF[] GetPointList(IxtadorText ixtadorText)
        {
            PointF[] points = null;
            DrawingMatrix matrix = null;

            try
            {
                // Both corners must exist. If either is null, the method returns null without
                // creating a matrix, and GetBoundingBox(TextShape) turns that null into a false
                // result.
                if (ixtadorText.LeftTopPoint != null)
                {
                    if (ixtadorText.RightBottomPoint != null)
                    {
                        points = new PointF[4];
                        matrix = ixtadorText.GetMatrix();

                        // Corners are stored clockwise from the left-top: [0] left-top, [1]
                        // right-top, [2] right-bottom, [3] left-bottom. GetBoundingBox(TextShape)
                        // depends on this order when it reads the width from [1] and the height
                        // from [3].
                        points[0] = new PointF(ixtadorText.LeftTopPoint.X, ixtadorText.LeftTopPoint.Y);
                        points[1] = new PointF(ixtadorText.RightBottomPoint.X, ixtadorText.LeftTopPoint.Y);
                        points[2] = new PointF(ixtadorText.RightBottomPoint.X, ixtadorText.RightBottomPoint.Y);
                        points[3] = new PointF(ixtadorText.LeftTopPoint.X, ixtadorText.RightBottomPoint.Y);

                        // TransformPoints overwrites the array elements in place with their
                        // positions mapped through the text's matrix. The matrix is disposed
                        // before the corners are returned.
                        matrix.TransformPoints(points);
                        matrix.Dispose();
                        return points;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, ixtadorText, points, matrix);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified dynamical text shape.
        /// </summary>
        /// <param name="textShape">Dynamic text shape</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(DynamicTextShape textShape,
                                          AlignedBoundingBox boundingBox)
        {
            TextBoxAttributes boundingBoxAttributes = default(TextBoxAttributes);
            object attributes = null;
            MarkAttributes mark = default(MarkAttributes);
            ICollection<ShapeBase> boundingBoxExShapeList = null;
            bool result = false;
            float left = 0f;
            float bottom = 0f;
            float angle = 0f;

            try
            {
                // A missing font is an error rather than a false result. The exception goes
                // through the outer catch, is passed to Trace.WriteException and is rethrown.
                if (textShape.Font == null)
                {
                    throw new ExceptionUnKnowShape(ExceptionCoreString.ExceptionShape, Resources.DynamicTextFontIsNull);
                }

                // Only a font whose name matches the resource name, ignoring case, is checked for
                // glyphs; any other font skips the check. A matching font without glyphs raises
                // ExceptionLackOfFontGlyph instead of producing an empty box.
                if (string.Compare(textShape.Font.Name, Resources.RestrictedFontName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!FontUtil.HasGlyphs(textShape.Font))
                    {
                        throw new ExceptionLackOfFontGlyph(ExceptionCoreString.ExceptionFont, textShape.Font);
                    }
                }

                // The builder turns the font and text into a collection of shapes that are then
                // measured together. The box therefore reflects those generated shapes rather than
                // a stored width and height.
                BoundingBoxShapeBuilder builder = new BoundingBoxShapeBuilder();

                //边界框属性
                boundingBoxAttributes = default(TextBoxAttributes);
                // Size and spacing come from the shape, but Alignment is always Left here,
                // whatever alignment the dynamic text itself uses.
                boundingBoxAttributes.CharacterHeight = textShape.CharacterHeight;
                boundingBoxAttributes.CharacterWidth = textShape.CharacterWidth;
                boundingBoxAttributes.CharacterSpace = textShape.CharacterSpace;
                boundingBoxAttributes.Alignment = TextBoxAlignment.Left;
                boundingBoxAttributes.LineSpace = textShape.LineSpace;
                boundingBoxAttributes.Style = textShape.FontStyle;

                // The mark settings are read by reflection from a property whose name is held in
                // resources. Unboxing requires each stored value to be exactly float or
                // HatchLineStyle. A null or differently typed value throws, and the exception
                // reaches the outer catch.
                attributes = ReflectionHelper.GetValue(MemberKind.Property, textShape, Resources.MarkMemberName);
                mark = default(MarkAttributes);
                mark.PenWidth = (float)ReflectionHelper.GetValue(attributes, Resources.PenWidthMemberName);
                mark.Spacing = (float)ReflectionHelper.GetValue(attributes, Resources.SpacingMemberName);
                mark.HatchLineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)ReflectionHelper.GetValue(attributes, Resources.HatchLineStyleMemberName);
                boundingBoxAttributes.Mark = mark;

                // Position and angle are not part of the attributes, and the three trailing
                // arguments are zero. The measured corner is placed into the shape's frame
                // afterwards.
                boundingBoxExShapeList = builder.CreateShapes(boundingBoxAttributes,
                                                              textShape.Font,
                                                              textShape.Text,
                                                              0f,
                                                              0f,
                                                              0f);

                try
                {
                    result = Boundary(boundingBoxExShapeList, boundingBox);
                }
                catch
                {
                    throw;
                }

                // Boundary left the measured left-top corner in Coordinate. That corner is rotated
                // by the shape's angle in radians and offset by the shape's coordinate. Example:
                // corner (2, 1), angle π/2 and coordinate (10, 20) give x = 10 + 2·0 − 1·1 = 9 and
                // y = 20 + 2·1 + 1·0 = 22.
                left = boundingBox.Coordinate.X;
                bottom = boundingBox.Coordinate.Y;
                angle = textShape.Angle;

                // Set changes the Point3D that Boundary created, and Z is forced to 0. Width and
                // Height stay as measured before rotation, and Angle records the rotation, so the
                // result describes an oriented box around the rotated text.
                boundingBox.Coordinate.Set(
                    (float)(textShape.Coordinate.X + left * Math.Cos(angle) - bottom * Math.Sin(angle)),
                    (float)(textShape.Coordinate.Y + left * Math.Sin(angle) + bottom * Math.Cos(angle)),
                    0f);
                boundingBox.Angle = angle;

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, textShape, boundingBox, boundingBoxAttributes, attributes, mark,
                                     boundingBoxExShapeList, result, left, bottom, angle);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified arc text shape.
        /// </summary>
        /// <param name="arcTextShape">Arc text shape</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(DynamicArcTextShape arcTextShape,
                                          AlignedBoundingBox boundingBox)
        {
            ArcTextBoxAttributes boundingBoxAttributes = default(ArcTextBoxAttributes);
            object attributes = null;
            MarkAttributes mark = default(MarkAttributes);
            ICollection<ShapeBase> boundingBoxExShapeList = null;
            bool result = false;

            try
            {
                // Same font and glyph checks as the dynamic text overload, with its own resource
                // message for a missing font.
                if (arcTextShape.Font == null)
                {
                    throw new ExceptionUnKnowShape(ExceptionCoreString.ExceptionShape, Resources.ArcTextFontIsNull);
                }

                if (string.Compare(arcTextShape.Font.Name, Resources.RestrictedFontName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!FontUtil.HasGlyphs(arcTextShape.Font))
                    {
                        throw new ExceptionLackOfFontGlyph(ExceptionCoreString.ExceptionFont, arcTextShape.Font);
                    }
                }

                BoundingBoxShapeBuilder builder = new BoundingBoxShapeBuilder();

                //边界框属性
                boundingBoxAttributes = default(ArcTextBoxAttributes);
                boundingBoxAttributes.CharacterHeight = arcTextShape.CharacterHeight;
                boundingBoxAttributes.CharacterWidth = arcTextShape.CharacterWidth;
                // Unlike the dynamic text overload, the alignment is converted from the shape's
                // own setting and the direction follows IsClockwise. The arc's center, radius,
                // spacing and start angle also go into the attributes.
                boundingBoxAttributes.Alignment = BoundingBoxShapeBuilder.ToAlignment(arcTextShape.Alignment);
                boundingBoxAttributes.Direction = arcTextShape.IsClockwise
                                                  ? ArcTextDirection.Clockwise
                                                  : ArcTextDirection.CounterClockwise;
                boundingBoxAttributes.CenterX = arcTextShape.Center.X;
                boundingBoxAttributes.CenterY = arcTextShape.Center.Y;
                boundingBoxAttributes.Radius = arcTextShape.Radius;
                boundingBoxAttributes.CharacterSpace = arcTextShape.CharacterSpace;
                boundingBoxAttributes.StartAngle = arcTextShape.StartAngle;

                // The mark values are read by reflection with the same resource names and the same
                // unboxing rules as in the dynamic text overload.
                attributes = ReflectionHelper.GetValue(MemberKind.Property, arcTextShape, Resources.MarkMemberName);
                mark = default(MarkAttributes);
                mark.PenWidth = (float)ReflectionHelper.GetValue(attributes, Resources.PenWidthMemberName);
                mark.Spacing = (float)ReflectionHelper.GetValue(attributes, Resources.SpacingMemberName);
                mark.HatchLineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)ReflectionHelper.GetValue(attributes, Resources.HatchLineStyleMemberName);
                boundingBoxAttributes.Mark = mark;

                // The box is returned as Boundary produced it. No rotation or offset is applied
                // afterwards, so Angle stays 0.
                boundingBoxExShapeList = builder.CreateShapes(boundingBoxAttributes,
                                                              arcTextShape.Font,
                                                              arcTextShape.Text);

                try
                {
                    result = Boundary(boundingBoxExShapeList, boundingBox);
                }
                catch
                {
                    throw;
                }

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, arcTextShape, boundingBox, boundingBoxAttributes, attributes, mark,
                                     boundingBoxExShapeList, result);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified text shape.
        /// </summary>
        /// <param name="textShape">Text shape</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(TextShape textShape,
                                          AlignedBoundingBox boundingBox)
        {
            IxtadorText ixtadorText = null;
            List<CharacterSetting> characterSettingList = null;
            List<Ixtador.Framework.Hatch.HatchPattern> hatchPatternList = null;
            RtfGenerator generator = null;
            PointF[] pointArray = null;

            try
            {
                // A framework text object is rebuilt from the shape's layout values so that its
                // own corner points and matrix can be used for measuring. An Extender is attached
                // only when the factory returned an object without one.
                ixtadorText = IxtadorShape.Create(IxtadorShapeType.Text) as IxtadorText;
                if (ixtadorText.Extender == null)
                {
                    ixtadorText.Extender = new PropertyExtender();
                }

                ixtadorText.Coordinate = GeometryUtil.CreatePoint(
                    textShape.Coordinate.X,
                    textShape.Coordinate.Y,
                    textShape.Coordinate.Z);
                ixtadorText.Angle = textShape.Angle;
                ixtadorText.Height = textShape.Height;
                ixtadorText.Width = textShape.Width;
                ixtadorText.TopMargin = textShape.TopMargin;
                ixtadorText.BottomMargin = textShape.BottomMargin;
                ixtadorText.LeftMargin = textShape.LeftMargin;
                ixtadorText.RightMargin = textShape.RightMargin;
                ixtadorText.AutoSizing = textShape.AutoSizing;
                ixtadorText.HorizontalAlign = textShape.HorizontalAlign;
                ixtadorText.VerticalAlign = textShape.VerticalAlign;
                ixtadorText.IsResize = textShape.IsResize;

                characterSettingList = new List<CharacterSetting>();
                hatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
                // Each scan hatch pattern is converted once. The whole converted list is then
                // appended to every character's setting, so all characters receive the same hatch
                // list contents.
                foreach (WelveVex.ScanDevice.Base.HatchPattern scanHatchPattern in textShape.HatchPatternList)
                {
                    Ixtador.Framework.Hatch.HatchPattern ixtadorHatchPattern = HatchPatternExtensions.ToHatchPattern(scanHatchPattern);
                    hatchPatternList.Add(ixtadorHatchPattern);
                }

                // Every character takes the shape's font, replacing any font set by the
                // conversion.
                foreach (Character character in textShape.CharacterList)
                {
                    CharacterSetting characterSetting = ScanDeviceConverter.Convert(character);
                    characterSetting.Font = textShape.Font;
                    characterSetting.HatchPatternList.AddRange(hatchPatternList);
                    characterSettingList.Add(characterSetting);
                }

                // The character settings are turned into generated text content. Text is assigned
                // before GetPointList reads the corners.
                generator = new RtfGenerator();
                ixtadorText.Text = generator.GenerateText(characterSettingList);

                try
                {
                    pointArray = GetPointList(ixtadorText);
                }
                catch
                {
                    throw;
                }

                // No corner points means the text has no extents. In that case false is returned
                // and boundingBox is left unchanged.
                if (pointArray == null)
                {
                    return false;
                }

                // Undoes the rotation so that the edges line up with the axes. Matrix.RotateAt
                // takes degrees, so −Angle in radians is converted; for example, an Angle of π/6
                // becomes −30°. Rotating about corner [0] leaves that corner where the text matrix
                // put it, so it becomes the box origin.
                DrawingMatrix matrix = new DrawingMatrix();
                float angle = -ixtadorText.Angle;
                matrix.RotateAt(angle * 180f / (float)Math.PI, pointArray[0]);
                matrix.TransformPoints(pointArray);

                boundingBox.Coordinate = new Point3D(
                    pointArray[0].X,
                    pointArray[0].Y, 0);

                // Once the rotation is removed, [1] differs from [0] only in X and [3] differs
                // from [0] only in Y, so these differences are the text's width and height. Angle
                // then carries the orientation back to the caller.
                boundingBox.Height = pointArray[3].Y - pointArray[0].Y;
                boundingBox.Width = pointArray[1].X - pointArray[0].X;
                boundingBox.Angle = textShape.Angle;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, textShape, boundingBox, ixtadorText, characterSettingList,
                                     hatchPatternList, generator, pointArray);
                throw;
            }

            // Every path that does not throw and has corner points returns true.
            return true;
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified barcode.
        /// </summary>
        /// <param name="barcodeShape">Barcode shape.</param>
        /// <param name="boundingBox">Boundary extents.</param>        
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(LinearBarcodeShape barcodeShape,
                                          AlignedBoundingBox boundingBox)
        {
            try
            {
                // A linear barcode already stores its size, so position, size and angle are copied
                // without generating the barcode.
                boundingBox.Coordinate = new Point3D(
                  barcodeShape.Coordinate.X,
                  barcodeShape.Coordinate.Y,
                  barcodeShape.Coordinate.Z);

                boundingBox.Height = barcodeShape.Height;

                boundingBox.Width = barcodeShape.Width;
                boundingBox.Angle = barcodeShape.Angle;
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeShape, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified data matrix barcode.
        /// </summary>
        /// <param name="barcodeShape">Data matrix barcode.</param>
        /// <param name="boundingBox">Boundary extents.</param>        
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(DataMatrixBarcodeShape barcodeShape,
                                          AlignedBoundingBox boundingBox)
        {
            try
            {
                // The width is measured from generated barcode data by GetBarcode, while height,
                // position and angle come straight from the shape. That width is the largest X in
                // the data, measured from X = 0, not maximum minus minimum.
                boundingBox.Width = GetBarcode(barcodeShape);
                boundingBox.Coordinate = new Point3D(
                  barcodeShape.Coordinate.X,
                  barcodeShape.Coordinate.Y,
                  barcodeShape.Coordinate.Z);
                boundingBox.Height = barcodeShape.Height;
                boundingBox.Angle = barcodeShape.Angle;
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeShape, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified QRCode barcode.
        /// </summary>
        /// <param name="barcodeShape">QRCode barcode.</param>
        /// <param name="boundingBox">Boundary extents.</param>        
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        public static bool GetBoundingBox(QRCodeBarcodeShape barcodeShape,
                                          AlignedBoundingBox boundingBox)
        {
            try
            {
                // Same steps as the data matrix overload, with the width taken from a generated QR
                // code.
                boundingBox.Width = GetBarcode(barcodeShape);
                boundingBox.Coordinate = new Point3D(
                  barcodeShape.Coordinate.X,
                  barcodeShape.Coordinate.Y,
                  barcodeShape.Coordinate.Z);
                boundingBox.Height = barcodeShape.Height;
                boundingBox.Angle = barcodeShape.Angle;
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeShape, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified hatch shape.
        /// </summary>
        /// <param name="hatchShape">Hatch shape.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(HatchShape hatchShape,
                                          AlignedBoundingBox boundingBox)
        {
            IxtadorRectangle boundary = null;
            bool result = false;

            try
            {
                try
                {
                    boundary = IxtadorRectangle.New();
                    // Which Boundary overload runs depends on the type of ShapeList. When it
                    // reports no extents, boundingBox keeps its previous values, but the method
                    // still returns true, since result is set whenever no exception occurs.
                    if (Boundary(hatchShape.ShapeList, boundary))
                    {
                        boundingBox.Coordinate = new Point3D(
                            boundary.LeftTopPoint.X,
                            boundary.LeftTopPoint.Y,
                            boundary.LeftTopPoint.Z);
                        boundingBox.Width = boundary.Width;
                        boundingBox.Height = boundary.Height;
                        boundingBox.Angle = 0;
                    }

                    result = true;
                }
                catch
                {
                    throw;
                }

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, hatchShape, boundingBox, boundary, result);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified spiral shape.
        /// </summary>
        /// <param name="spiralShape">Spiral shape.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(SpiralShape spiralShape,
                                          AlignedBoundingBox boundingBox)
        {
            IxtadorSpiral ixtadorSpiral = null;

            try
            {
                // The scan spiral's values are copied onto a framework spiral, which is then
                // measured through the single-shape overload and ShapeUtil.Boundary.
                ixtadorSpiral = IxtadorShape.Create(IxtadorShapeType.Spiral) as IxtadorSpiral;
                ixtadorSpiral.LineType = spiralShape.LineType;
                ixtadorSpiral.Coordinate = GeometryUtil.CreatePoint(
                    spiralShape.Coordinate.X,
                    spiralShape.Coordinate.Y,
                    spiralShape.Coordinate.Z);

                ixtadorSpiral.LoopSpace = spiralShape.LoopSpace;
                ixtadorSpiral.LoopCount = spiralShape.LoopCount;
                ixtadorSpiral.MinRadius = spiralShape.MinRadius;
                ixtadorSpiral.MaxRadius = spiralShape.MaxRadius;
                ixtadorSpiral.HorizontalGap = spiralShape.HorizontalGap;
                ixtadorSpiral.VerticalGap = spiralShape.VerticalGap;
                ixtadorSpiral.PenColor = spiralShape.PenColor;
                ixtadorSpiral.Brightness = spiralShape.Brightness;

                try
                {
                    // The cast selects the single-IxtadorShape overload. Its result is not used,
                    // and the method returns true.
                    Boundary((IxtadorShape)ixtadorSpiral, boundingBox);
                }
                catch
                {
                    throw;
                }

                // Boundary set Z from the measured left-top corner; here it is replaced with the
                // spiral's own Z.
                boundingBox.Coordinate.Z = spiralShape.Coordinate.Z;
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, spiralShape, boundingBox, ixtadorSpiral);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified arc shape.
        /// </summary>
        /// <param name="arcShape">Arc shape.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(ArcShape arcShape,
                                          AlignedBoundingBox boundingBox)
        {
            try
            {
                // An arc is measured as an elliptical arc with a major axis angle of 0 and a
                // minor-to-major ratio of 1, with Radius passed as the major axis length.
                // AngleFrom and AngleSpan become the start and sweep angles.
                return GetEllipticalArcBoundingBox(
                       arcShape.Coordinate.X,
                       arcShape.Coordinate.Y,
                       arcShape.Coordinate.Z,
                       arcShape.Radius,
                       0,
                       1,
                       arcShape.AngleFrom,
                       arcShape.AngleSpan,
                       boundingBox);
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, arcShape, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified circle.
        /// </summary>
        /// <param name="centerX">X-coordinate of the circle's center.</param>
        /// <param name="centerY">Y-coordinate of the circle's center.</param>
        /// <param name="centerZ">Z-coordinate of the circle's center.</param>
        /// <param name="radius">The circle's radius.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetCircleBoundingBox(float centerX,
                                                float centerY,
                                                float centerZ,
                                                float radius,
                                                AlignedBoundingBox boundingBox)
        {
            try
            {
                // Example: center (5, 5, 1) and radius 2 give origin (3, 3, 1) and a 4 by 4 box. A
                // negative radius is not rejected and yields a negative width and height.
                boundingBox.Coordinate = new Point3D(
                                              centerX - radius,
                                              centerY - radius,
                                              centerZ);
                boundingBox.Width = 2 * radius;
                boundingBox.Height = boundingBox.Width;
                boundingBox.Angle = 0;
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, centerX, centerY, centerZ, radius, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified elliptical arc.
        /// </summary>
        /// <param name="centerX">X-coordinate of the elliptical arc's center.</param>
        /// <param name="centerY">Y-coordinate of the elliptical arc's center.</param>
        /// <param name="centerZ">Z-coordinate of the elliptical arc's center.</param>
        /// <param name="majorAxisLength">The ellipse's major axis length.</param>
        /// <param name="majorAxisAngle">The ellipse's major axis angle. </param>
        /// <param name="ratioMinorMajor">The ratio of the minor axis to the major axis.</param>
        /// <param name="startAngle">Start angle.</param>
        /// <param name="sweepAngle">Sweep angle.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetEllipticalArcBoundingBox(float centerX,
                                                       float centerY,
                                                       float centerZ,
                                                       float majorAxisLength,
                                                       float majorAxisAngle,
                                                       float ratioMinorMajor,
                                                       float startAngle,
                                                       float sweepAngle,
                                                       AlignedBoundingBox boundingBox)
        {
            IxtadorEllipticalArc ixtadorEllipticalArc = null;
            bool result = false;

            try
            {
                // Coordinate is set field by field, so the created arc must already carry a
                // Coordinate object. The parameters are passed on unchanged, in the units the
                // caller used.
                ixtadorEllipticalArc = IxtadorShape.Create(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                ixtadorEllipticalArc.Coordinate.X = centerX;
                ixtadorEllipticalArc.Coordinate.Y = centerY;
                ixtadorEllipticalArc.Coordinate.Z = centerZ;

                ixtadorEllipticalArc.MajorAxisLength = majorAxisLength;
                ixtadorEllipticalArc.MajorAxisAngle = majorAxisAngle;
                ixtadorEllipticalArc.MinorMajorRate = ratioMinorMajor;
                ixtadorEllipticalArc.StartAngle = startAngle;
                ixtadorEllipticalArc.SweepAngle = sweepAngle;

                try
                {
                    // The cast selects the single-IxtadorShape overload.
                    result = Boundary((IxtadorShape)ixtadorEllipticalArc, boundingBox);
                }
                catch
                {
                    throw;
                }

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, centerX, centerY, centerZ, majorAxisLength, majorAxisAngle, ratioMinorMajor, startAngle, sweepAngle, boundingBox, ixtadorEllipticalArc, result);
                throw;
            }
        }

        #endregion

        #region ScanLayer

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified layer set.
        /// </summary>
        /// <param name="layerList">Layer set.</param>
        /// <param name="boundingBox">Boundary extents.</param>        
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        public static bool GetBoundingBox(IList<ScanLayer> layerList,
                                          ref RectangleF boundingBox)
        {
            IxtadorRectangle boundary = null;

            try
            {
                // A fresh rectangle is filled by the layer-list overload. boundingBox is written
                // only when that overload returns true; otherwise it is left as it was.
                boundary = IxtadorRectangle.New();
                if (Boundary(layerList, boundary))
                {
                    Rectangle(boundary, ref boundingBox);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, layerList, boundingBox, boundary);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified layer.
        /// </summary>
        /// <param name="layer">Layer.</param>
        /// <param name="boundingBox">Boundary extents.</param>        
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        public static bool GetBoundingBox(ScanLayer layer,
                                          ref RectangleF boundingBox)
        {
            IxtadorRectangle boundary = null;

            try
            {
                // Same pattern as the layer-list overload, for a single layer.
                boundary = IxtadorRectangle.New();
                if (Boundary(layer, boundary))
                {
                    Rectangle(boundary, ref boundingBox);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, layer, boundingBox, boundary);
                throw;
            }
        }

        #endregion

        #region ScanShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified shape set.
        /// </summary>
        /// <param name="shapeList">Shape set.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        public static bool GetBoundingBox(IList<ScanShape> shapeList, ref RectangleF boundingBox)
        {
            IxtadorRectangle boundary = null;
            try
            {
                // Same pattern as the layer overloads, but for a flat shape list.
                boundary = IxtadorRectangle.New();
                if (Boundary(shapeList, boundary))
                {
                    Rectangle(boundary, ref boundingBox);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shapeList, boundingBox, boundary);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified shape.
        /// </summary>
        /// <param name="shape">Shape.</param>
        /// <param name="boundingBox">Boundary extents.</param>        
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool GetBoundingBox(ScanShape shape, ref RectangleF boundingBox)
        {
            IxtadorRectangle boundary = null;
            try
            {
                // Uses the ScanShape overload of Boundary for a single shape, and copies into the
                // RectangleF only on success.
                boundary = IxtadorRectangle.New();
                if (Boundary(shape, boundary))
                {
                    Rectangle(boundary, ref boundingBox);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, boundingBox, boundary);
                throw;
            }
        }

        #endregion

        #region PolylineShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified polyline.
        /// </summary>
        /// <param name="polyline">Polyline shape.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(PolylineShape polyline, IxtadorRectangle boundary)
        {
            try
            {
                // A polyline's extents are taken from its vertices. A null PointList makes the
                // point overload return false.
                return Boundary(polyline.PointList, boundary);
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, polyline, boundary);
                throw;
            }
        }

        #endregion

        #region ArcShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified arc.
        /// </summary>
        /// <param name="arc">Arc shape.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(ArcShape arc, IxtadorRectangle boundary)
        {
            float ratioMinorMajor = 0f;
            float majorAxisAngle = 0f;
            float majorAxisLength = 0f;
            float minorAxisLength = 0f;
            double startX = default(double);
            double endX = default(double);
            double startY = default(double);
            double endY = default(double);
            double angle = default(double);
            float tempX = 0f;
            float tempY = 0f;

            try
            {
                // An arc is treated as an ellipse with equal axes and no rotation, so each general
                // elliptical formula below reduces to the circle's. minorAxisLength equals Radius,
                // and every sin(majorAxisAngle) term is 0.
                ratioMinorMajor = 1f;
                majorAxisAngle = 0f;
                majorAxisLength = arc.Radius;
                minorAxisLength = majorAxisLength * ratioMinorMajor;

                // The box starts from the arc's two end points, at parameters AngleFrom and
                // AngleFrom + AngleSpan in radians. Example: center (0, 0), radius 1, AngleFrom 0
                // and AngleSpan π give ends (1, 0) and (−1, 0), so Y starts as 0 to 0.
                startX = arc.Coordinate.X + majorAxisLength * Math.Cos(arc.AngleFrom + majorAxisAngle);
                endX = arc.Coordinate.X + majorAxisLength * Math.Cos(arc.AngleFrom + majorAxisAngle + arc.AngleSpan);
                startY = arc.Coordinate.Y + minorAxisLength * Math.Sin(arc.AngleFrom + majorAxisAngle);
                endY = arc.Coordinate.Y + minorAxisLength * Math.Sin(arc.AngleFrom + majorAxisAngle + arc.AngleSpan);

                boundary.LeftTopPoint.X = (float)Math.Min(startX, endX);
                boundary.LeftTopPoint.Y = (float)Math.Min(startY, endY);
                boundary.RightBottomPoint.X = (float)Math.Max(startX, endX);
                boundary.RightBottomPoint.Y = (float)Math.Max(startY, endY);

                // A curve can reach beyond its ends only where its tangent is horizontal or
                // vertical. For Y, the parameter where dy/dθ is zero is atan2(b·cos φ, a·sin φ);
                // with φ = 0 that is π/2, the top of the circle. In the example above, if
                // CheckInSegment accepts π/2, the top point y = 1 widens Y to 0 to 1.
                angle = Math.Atan2(minorAxisLength * Math.Cos(majorAxisAngle), majorAxisLength * Math.Sin(majorAxisAngle));
                if (ZAlgorithm.CheckInSegment((float)angle, arc.AngleFrom, arc.AngleSpan))
                {
                    tempY = (float)(arc.Coordinate.Y + majorAxisLength * Math.Cos(angle) * Math.Sin(majorAxisAngle) +
                                    minorAxisLength * Math.Sin(angle) * Math.Cos(majorAxisAngle));

                    boundary.LeftTopPoint.Y = Math.Min(boundary.LeftTopPoint.Y, tempY);
                    boundary.RightBottomPoint.Y = Math.Max(boundary.RightBottomPoint.Y, tempY);
                }

                // The opposite Y extreme lies half a turn away. Because atan2 returns at least −π,
                // adding π keeps the value non-negative, and the remainder folds it into [0, 2π).
                // For π/2 this gives 3π/2, the bottom of the circle.
                angle = (angle + Math.PI) % (2 * Math.PI);
                if (ZAlgorithm.CheckInSegment((float)angle, arc.AngleFrom, arc.AngleSpan))
                {
                    tempY = (float)(arc.Coordinate.Y + majorAxisLength * Math.Cos(angle) * Math.Sin(majorAxisAngle) +
                                    minorAxisLength * Math.Sin(angle) * Math.Cos(majorAxisAngle));

                    boundary.LeftTopPoint.Y = Math.Min(boundary.LeftTopPoint.Y, tempY);
                    boundary.RightBottomPoint.Y = Math.Max(boundary.RightBottomPoint.Y, tempY);
                }

                // For X, the zero of dx/dθ is atan2(−b·sin φ, a·cos φ), which is 0 here, the
                // rightmost point; the next step adds π for the leftmost. Each extreme widens the
                // box only if CheckInSegment accepts that angle for the arc's start and span.
                angle = Math.Atan2(-minorAxisLength * Math.Sin(majorAxisAngle), majorAxisLength * Math.Cos(majorAxisAngle));
                if (ZAlgorithm.CheckInSegment((float)angle, arc.AngleFrom, arc.AngleSpan))
                {
                    tempX = (float)(arc.Coordinate.X + majorAxisLength * Math.Cos(angle) * Math.Cos(majorAxisAngle) -
                                    minorAxisLength * Math.Sin(angle) * Math.Sin(majorAxisAngle));

                    boundary.LeftTopPoint.X = Math.Min(boundary.LeftTopPoint.X, tempX);
                    boundary.RightBottomPoint.X = Math.Max(boundary.RightBottomPoint.X, tempX);
                }

                angle = (angle + Math.PI) % (2 * Math.PI);
                if (ZAlgorithm.CheckInSegment((float)angle, arc.AngleFrom, arc.AngleSpan))
                {
                    tempX = (float)(arc.Coordinate.X + majorAxisLength * Math.Cos(angle) * Math.Cos(majorAxisAngle) -
                                    minorAxisLength * Math.Sin(angle) * Math.Sin(majorAxisAngle));

                    boundary.LeftTopPoint.X = Math.Min(boundary.LeftTopPoint.X, tempX);
                    boundary.RightBottomPoint.X = Math.Max(boundary.RightBottomPoint.X, tempX);
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, arc, boundary, ratioMinorMajor, majorAxisAngle, majorAxisLength, minorAxisLength,
                                     startX, endX, startY, endY, angle, tempX, tempY);
                throw;
            }
        }

        #endregion

        #region EllipseShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified ellipse.
        /// </summary>
        /// <param name="ellipse">Ellipse shape.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(EllipseShape ellipse, IxtadorRectangle boundary)
        {
            float majorAxisLength = 0f;
            float minorAxisLength = 0f;
            float majorAxisAngle = 0f;
            float majorAxisRotationAngle = 0f;
            double startX = default(double);
            double endX = default(double);
            double startY = default(double);
            double endY = default(double);
            double angle = default(double);
            float tempX = 0f;
            float tempY = 0f;

            try
            {
                // Axis lengths come from the shape, with the minor axis equal to the major length
                // times MinorMajorRate. The rotation used in every formula is the local
                // majorAxisAngle of 0, while ellipse.MajorAxisAngle serves as the start parameter
                // of a full 2π sweep.
                majorAxisLength = ellipse.MajorAxisLength;
                minorAxisLength = majorAxisLength * ellipse.MinorMajorRate;
                majorAxisAngle = 0f;
                majorAxisRotationAngle = (float)(2 * Math.PI);

                // Start and end are evaluated at parameters θ and θ + 2π, so they are the same
                // point and only seed the box; the four extreme checks below supply the rest.
                // Example: center (0, 0), major length 4, rate 0.5 and MajorAxisAngle 0 give the
                // seed (4, 0). With all four extremes accepted, the box is −4 to 4 by −2 to 2.
                startX = ellipse.Coordinate.X + majorAxisLength * Math.Cos(ellipse.MajorAxisAngle) * Math.Cos(majorAxisAngle)
                              - minorAxisLength * Math.Sin(ellipse.MajorAxisAngle) * Math.Sin(majorAxisAngle);
                endX = ellipse.Coordinate.X + majorAxisLength * Math.Cos(ellipse.MajorAxisAngle + majorAxisRotationAngle) * Math.Cos(majorAxisAngle)
                                      - minorAxisLength * Math.Sin(ellipse.MajorAxisAngle + majorAxisRotationAngle) * Math.Sin(majorAxisAngle);
                startY = ellipse.Coordinate.Y + majorAxisLength * Math.Cos(ellipse.MajorAxisAngle) * Math.Sin(majorAxisAngle)
                                       + minorAxisLength * Math.Sin(ellipse.MajorAxisAngle) * Math.Cos(majorAxisAngle);
                endY = ellipse.Coordinate.Y + majorAxisLength * Math.Cos(ellipse.MajorAxisAngle + majorAxisRotationAngle) * Math.Sin(majorAxisAngle)
                                      + minorAxisLength * Math.Sin(ellipse.MajorAxisAngle + majorAxisRotationAngle) * Math.Cos(majorAxisAngle);

                boundary.LeftTopPoint.X = (float)Math.Min(startX, endX);
                boundary.LeftTopPoint.Y = (float)Math.Min(startY, endY);
                boundary.RightBottomPoint.X = (float)Math.Max(startX, endX);
                boundary.RightBottomPoint.Y = (float)Math.Max(startY, endY);

                // With the rotation at 0, these parameters are π/2 and 3π/2 for Y, and 0 and π for
                // X. The extremes are therefore center Y ± minor and center X ± major, each added
                // when CheckInSegment accepts it for a 2π sweep starting at MajorAxisAngle.
                angle = Math.Atan2(minorAxisLength * Math.Cos(majorAxisAngle), majorAxisLength * Math.Sin(majorAxisAngle));
                if (ZAlgorithm.CheckInSegment((float)angle, ellipse.MajorAxisAngle, majorAxisRotationAngle))
                {
                    tempY = (float)(ellipse.Coordinate.Y + majorAxisLength * Math.Cos(angle) * Math.Sin(majorAxisAngle) +
                                    minorAxisLength * Math.Sin(angle) * Math.Cos(majorAxisAngle));

                    boundary.LeftTopPoint.Y = Math.Min(boundary.LeftTopPoint.Y, tempY);
                    boundary.RightBottomPoint.Y = Math.Max(boundary.RightBottomPoint.Y, tempY);
                }

                angle = (angle + Math.PI) % (2 * Math.PI);
                if (ZAlgorithm.CheckInSegment((float)angle, ellipse.MajorAxisAngle, majorAxisRotationAngle))
                {
                    tempY = (float)(ellipse.Coordinate.Y + majorAxisLength * Math.Cos(angle) * Math.Sin(majorAxisAngle) +
                                    minorAxisLength * Math.Sin(angle) * Math.Cos(majorAxisAngle));

                    boundary.LeftTopPoint.Y = Math.Min(boundary.LeftTopPoint.Y, tempY);
                    boundary.RightBottomPoint.Y = Math.Max(boundary.RightBottomPoint.Y, tempY);
                }

                angle = Math.Atan2(-minorAxisLength * Math.Sin(majorAxisAngle), majorAxisLength * Math.Cos(majorAxisAngle));
                if (ZAlgorithm.CheckInSegment((float)angle, ellipse.MajorAxisAngle, majorAxisRotationAngle))
                {
                    tempX = (float)(ellipse.Coordinate.X + majorAxisLength * Math.Cos(angle) * Math.Cos(majorAxisAngle) -
                                    minorAxisLength * Math.Sin(angle) * Math.Sin(majorAxisAngle));

                    boundary.LeftTopPoint.X = Math.Min(boundary.LeftTopPoint.X, tempX);
                    boundary.RightBottomPoint.X = Math.Max(boundary.RightBottomPoint.X, tempX);
                }

                angle = (angle + Math.PI) % (2 * Math.PI);
                if (ZAlgorithm.CheckInSegment((float)angle, ellipse.MajorAxisAngle, majorAxisRotationAngle))
                {
                    tempX = (float)(ellipse.Coordinate.X + majorAxisLength * Math.Cos(angle) * Math.Cos(majorAxisAngle) -
                                    minorAxisLength * Math.Sin(angle) * Math.Sin(majorAxisAngle));

                    boundary.LeftTopPoint.X = Math.Min(boundary.LeftTopPoint.X, tempX);
                    boundary.RightBottomPoint.X = Math.Max(boundary.RightBottomPoint.X, tempX);
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, ellipse, boundary, majorAxisLength, minorAxisLength, majorAxisAngle, majorAxisRotationAngle,
                                     startX, endX, startY, endY, angle, tempX, tempY);
                throw;
            }
        }

        #endregion

        #region EllipticalArcShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified elliptical arc.
        /// </summary>
        /// <param name="elliptical">Elliptical arc shape.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(EllipticalArcShape elliptical, IxtadorRectangle boundary)
        {
            float majorAxisLength = 0f;
            float minorAxisLength = 0f;
            double startX = default(double);
            double endX = default(double);
            double startY = default(double);
            double endY = default(double);
            double angle = default(double);
            float tempX = 0f;
            float tempY = 0f;

            try
            {
                // For a general elliptical arc, the point at parameter θ is center + a·cos θ·(cos
                // φ, sin φ) + b·sin θ·(−sin φ, cos φ). Here a and b are the axis lengths and φ is
                // MajorAxisAngle, and every point formula below is this expression.
                majorAxisLength = elliptical.MajorAxisLength;
                minorAxisLength = majorAxisLength * elliptical.MinorMajorRate;

                // The box is seeded from the points at StartAngle and at StartAngle + SweepAngle,
                // then widened by any axis extreme that lies inside the sweep.
                startX = elliptical.Coordinate.X + majorAxisLength * Math.Cos(elliptical.StartAngle) * Math.Cos(elliptical.MajorAxisAngle)
                                      - minorAxisLength * Math.Sin(elliptical.StartAngle) * Math.Sin(elliptical.MajorAxisAngle);
                endX = elliptical.Coordinate.X + majorAxisLength * Math.Cos(elliptical.StartAngle + elliptical.SweepAngle) * Math.Cos(elliptical.MajorAxisAngle)
                                      - minorAxisLength * Math.Sin(elliptical.StartAngle + elliptical.SweepAngle) * Math.Sin(elliptical.MajorAxisAngle);
                startY = elliptical.Coordinate.Y + majorAxisLength * Math.Cos(elliptical.StartAngle) * Math.Sin(elliptical.MajorAxisAngle)
                                       + minorAxisLength * Math.Sin(elliptical.StartAngle) * Math.Cos(elliptical.MajorAxisAngle);
                endY = elliptical.Coordinate.Y + majorAxisLength * Math.Cos(elliptical.StartAngle + elliptical.SweepAngle) * Math.Sin(elliptical.MajorAxisAngle)
                                      + minorAxisLength * Math.Sin(elliptical.StartAngle + elliptical.SweepAngle) * Math.Cos(elliptical.MajorAxisAngle);

                boundary.LeftTopPoint.X = (float)Math.Min(startX, endX);
                boundary.LeftTopPoint.Y = (float)Math.Min(startY, endY);
                boundary.RightBottomPoint.X = (float)Math.Max(startX, endX);
                boundary.RightBottomPoint.Y = (float)Math.Max(startY, endY);

                // Setting dy/dθ = −a·sin θ·sin φ + b·cos θ·cos φ to zero gives tan θ = b·cos φ /
                // (a·sin φ), solved with atan2 to keep the quadrant. Example: a = 3, b = 1, φ =
                // π/2 and center (0, 0) give θ = 0 and y = 3; the next step gives θ = π and y =
                // −3.
                angle = Math.Atan2(minorAxisLength * Math.Cos(elliptical.MajorAxisAngle), majorAxisLength * Math.Sin(elliptical.MajorAxisAngle));
                if (ZAlgorithm.CheckInSegment((float)angle, elliptical.StartAngle, elliptical.SweepAngle))
                {
                    tempY = (float)(elliptical.Coordinate.Y + majorAxisLength * Math.Cos(angle) * Math.Sin(elliptical.MajorAxisAngle) +
                                    minorAxisLength * Math.Sin(angle) * Math.Cos(elliptical.MajorAxisAngle));

                    boundary.LeftTopPoint.Y = Math.Min(boundary.LeftTopPoint.Y, tempY);
                    boundary.RightBottomPoint.Y = Math.Max(boundary.RightBottomPoint.Y, tempY);
                }

                angle = (angle + Math.PI) % (2 * Math.PI);
                if (ZAlgorithm.CheckInSegment((float)angle, elliptical.StartAngle, elliptical.SweepAngle))
                {
                    tempY = (float)(elliptical.Coordinate.Y + majorAxisLength * Math.Cos(angle) * Math.Sin(elliptical.MajorAxisAngle) +
                                    minorAxisLength * Math.Sin(angle) * Math.Cos(elliptical.MajorAxisAngle));

                    boundary.LeftTopPoint.Y = Math.Min(boundary.LeftTopPoint.Y, tempY);
                    boundary.RightBottomPoint.Y = Math.Max(boundary.RightBottomPoint.Y, tempY);
                }

                // Setting dx/dθ = −a·sin θ·cos φ − b·cos θ·sin φ to zero gives tan θ = −b·sin φ /
                // (a·cos φ). In the same example, θ = −π/2 gives x = 1 and θ + π = π/2 gives x =
                // −1, so with a full sweep the box is −1 to 1 by −3 to 3.
                angle = Math.Atan2(-minorAxisLength * Math.Sin(elliptical.MajorAxisAngle), majorAxisLength * Math.Cos(elliptical.MajorAxisAngle));
                if (ZAlgorithm.CheckInSegment((float)angle, elliptical.StartAngle, elliptical.SweepAngle))
                {
                    tempX = (float)(elliptical.Coordinate.X + majorAxisLength * Math.Cos(angle) * Math.Cos(elliptical.MajorAxisAngle) -
                                    minorAxisLength * Math.Sin(angle) * Math.Sin(elliptical.MajorAxisAngle));

                    boundary.LeftTopPoint.X = Math.Min(boundary.LeftTopPoint.X, tempX);
                    boundary.RightBottomPoint.X = Math.Max(boundary.RightBottomPoint.X, tempX);
                }

                angle = (angle + Math.PI) % (2 * Math.PI);
                if (ZAlgorithm.CheckInSegment((float)angle, elliptical.StartAngle, elliptical.SweepAngle))
                {
                    tempX = (float)(elliptical.Coordinate.X + majorAxisLength * Math.Cos(angle) * Math.Cos(elliptical.MajorAxisAngle) -
                                    minorAxisLength * Math.Sin(angle) * Math.Sin(elliptical.MajorAxisAngle));

                    boundary.LeftTopPoint.X = Math.Min(boundary.LeftTopPoint.X, tempX);
                    boundary.RightBottomPoint.X = Math.Max(boundary.RightBottomPoint.X, tempX);
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, elliptical, boundary, majorAxisLength, minorAxisLength, startX, endX, startY, endY, angle, tempX, tempY);
                throw;
            }
        }

        #endregion

        #region LineShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified line.
        /// </summary>
        /// <param name="line">Line shape.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(LineShape line, IxtadorRectangle boundary)
        {
            try
            {
                // Each axis is ordered independently, so a line from (5, 1) to (2, 4) gives X from
                // 2 to 5 and Y from 1 to 4. Equal coordinates take the else branch and give a
                // zero-width extent.
                if (line.StartPoint.X < line.EndPoint.X)
                {
                    boundary.LeftTopPoint.X = line.StartPoint.X;
                    boundary.RightBottomPoint.X = line.EndPoint.X;
                }
                else
                {
                    boundary.LeftTopPoint.X = line.EndPoint.X;
                    boundary.RightBottomPoint.X = line.StartPoint.X;
                }

                if (line.StartPoint.Y < line.EndPoint.Y)
                {
                    boundary.LeftTopPoint.Y = line.StartPoint.Y;
                    boundary.RightBottomPoint.Y = line.EndPoint.Y;
                }
                else
                {
                    boundary.LeftTopPoint.Y = line.EndPoint.Y;
                    boundary.RightBottomPoint.Y = line.StartPoint.Y;
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, line, boundary);
                throw;
            }
        }

        #endregion

        #region Degree3BezierShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified Bezier curve.
        /// </summary>
        /// <param name="bezier">Bezier curve shape.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(Degree3BezierShape bezier, IxtadorRectangle boundary)
        {
            IList<Point3D> bezierControlPointList = null;
            IxtadorRectangle bezierBoundary = null;
            int controlPointCount = default(int);

            try
            {
                bezierControlPointList = bezier.ControlPointList;

                // The box starts inverted at the float extremes so that the first segment's values
                // replace it. If fewer than four control points exist, the loop never runs, and
                // these extremes are returned together with true.
                boundary.LeftTopPoint.X = float.MaxValue;
                boundary.LeftTopPoint.Y = float.MaxValue;
                boundary.RightBottomPoint.X = float.MinValue;
                boundary.RightBottomPoint.Y = float.MinValue;

                // Control points form chained cubic segments that share end points: indices 0–3,
                // then 3–6, and so on. With 7 points there are two segments; with 6, only the
                // first four points are used, since index 3 fails the bound Count − 3.
                for (controlPointCount = 0; controlPointCount < bezierControlPointList.Count - 3; controlPointCount += 3)
                {
                    // Each segment's extents are merged into the running box by the four
                    // comparisons below.
                    bezierBoundary = BezierLineBound(
                                                     bezierControlPointList[controlPointCount],
                                                     bezierControlPointList[controlPointCount + 1],
                                                     bezierControlPointList[controlPointCount + 2],
                                                     bezierControlPointList[controlPointCount + 3]);

                    if (bezierBoundary.LeftTopPoint.X < boundary.LeftTopPoint.X)
                    {
                        boundary.LeftTopPoint.X = bezierBoundary.LeftTopPoint.X;
                    }

                    if (bezierBoundary.LeftTopPoint.Y < boundary.LeftTopPoint.Y)
                    {
                        boundary.LeftTopPoint.Y = bezierBoundary.LeftTopPoint.Y;
                    }

                    if (bezierBoundary.RightBottomPoint.X > boundary.RightBottomPoint.X)
                    {
                        boundary.RightBottomPoint.X = bezierBoundary.RightBottomPoint.X;
                    }

                    if (bezierBoundary.RightBottomPoint.Y > boundary.RightBottomPoint.Y)
                    {
                        boundary.RightBottomPoint.Y = bezierBoundary.RightBottomPoint.Y;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, bezier, boundary, bezierControlPointList, bezierBoundary, controlPointCount);
                throw;
            }
        }

        #endregion

        #region HatchShape

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified hatch shape.
        /// </summary>
        /// <param name="hatch">Hatch shape.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(HatchShape hatch, IxtadorRectangle boundary)
        {
            try
            {
                // A hatch is measured by the Boundary method of its framework counterpart, called
                // through the IxtadorShape type.
                return ((IxtadorShape)hatch.GetIxtadorHatch()).Boundary(boundary);
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, hatch, boundary);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Returns the extents of one cubic Bezier segment from its four control points. The curve
        /// is written in power form B(t) = temp3·t³ + temp2·t² + temp1·t + P1 for t in [0, 1]. Its
        /// extremes are the end points plus any zeros of B′(t) inside that range.
        /// </summary>
        private static IxtadorRectangle BezierLineBound(Point3D point1,
                                                    Point3D point2,
                                                    Point3D point3,
                                                    Point3D point4)
        {
            IxtadorPoint boundaryLT = null;
            IxtadorPoint boundaryRB = null;

            double a = default(double);
            double b = default(double);
            double c = default(double);

            double xA = default(double);
            double xB = default(double);
            double xC = default(double);

            double yValue1 = default(double);

            double x1 = default(double);
            double x2 = default(double);
            double x3 = default(double);

            double y1 = default(double);
            double y2 = default(double);
            double y3 = default(double);
            double y4 = default(double);

            double temp3 = default(double);
            double temp2 = default(double);
            double temp1 = default(double);
            double temp6 = default(double);
            double temp5 = default(double);
            double temp4 = default(double);

            double yRoot1 = default(double);
            double yRoot2 = default(double);
            double xRoot1 = default(double);
            double xRoot2 = default(double);

            double yValue2 = default(double);
            double xValue1 = default(double);
            double xValue2 = default(double);

            try
            {
                // The returned rectangle gets new corner points initialised to the float extremes,
                // so every comparison below can only tighten them.
                IxtadorRectangle boundary = IxtadorRectangle.New();
                boundaryLT = IxtadorPoint.New();
                boundaryRB = IxtadorPoint.New();

                boundaryLT.X = float.MaxValue;
                boundaryLT.Y = float.MaxValue;
                boundaryRB.X = float.MinValue;
                boundaryRB.Y = float.MinValue;

                boundary.LeftTopPoint = boundaryLT;
                boundary.RightBottomPoint = boundaryRB;

                x1 = point1.X;
                x2 = point2.X;
                x3 = point3.X;
                double x4 = point4.X;

                y1 = point1.Y;
                y2 = point2.Y;
                y3 = point3.Y;
                y4 = point4.Y;

                // Power-form coefficients for X: temp1 = 3(P2 − P1), temp2 = 3(P1 − 2P2 + P3), and
                // temp3 = −P1 + 3P2 − 3P3 + P4. The Y coefficients below follow the same pattern.
                temp1 = 3.0 * (x2 - x1);
                temp2 = 3.0 * (x3 - x2) - temp1;
                temp3 = x4 - x1 - temp1 - temp2;

                temp4 = 3.0 * (y2 - y1);
                temp5 = 3.0 * (y3 - y2) - temp4;
                temp6 = y4 - y1 - temp4 - temp5;

                // The derivative of Y is a·t² + b·t + c, with a = 3·temp6, b = 2·temp5 and c =
                // temp4. Example: Y control values 0, 3, 3, 0 give temp4 = 9, temp5 = −9 and temp6
                // = 0, so a = 0 and the linear branch finds t = −9 / −18 = 0.5.
                a = 3.0 * temp6;
                b = 2.0 * temp5;
                c = temp4;

                // With a negative discriminant, Math.Sqrt returns NaN, and every range comparison
                // with NaN is false, so no interior extreme is used. When a and b are both 0, the
                // roots stay 0 and only the start point is evaluated again.
                if (a != 0.0)
                {
                    yRoot1 = (-b + Math.Sqrt(b * b - 4.0 * a * c)) / (2.0 * a);
                    yRoot2 = (-b - Math.Sqrt(b * b - 4.0 * a * c)) / (2.0 * a);
                }
                else if (b != 0.0)
                {
                    yRoot1 = -c / b;
                    yRoot2 = -c / b;
                }

                xA = 3.0 * temp3;
                xB = 2.0 * temp2;
                xC = temp1;

                if (xA != 0.0)
                {
                    xRoot1 = (-xB + Math.Sqrt(xB * xB - 4.0 * xA * xC)) / (2.0 * xA);
                    xRoot2 = (-xB - Math.Sqrt(xB * xB - 4.0 * xA * xC)) / (2.0 * xA);
                }
                else if (xB != 0.0)
                {
                    xRoot1 = -xC / xB;
                    xRoot2 = -xC / xB;
                }

                // The segment's end points always lie on the curve, so they set the first real
                // extents.
                if (point1.X < boundaryLT.X)
                {
                    boundaryLT.X = point1.X;
                }

                if (point4.X < boundaryLT.X)
                {
                    boundaryLT.X = point4.X;
                }

                if (point1.Y < boundaryLT.Y)
                {
                    boundaryLT.Y = point1.Y;
                }

                if (point4.Y < boundaryLT.Y)
                {
                    boundaryLT.Y = point4.Y;
                }

                if (point1.X > boundaryRB.X)
                {
                    boundaryRB.X = point1.X;
                }

                if (point4.X > boundaryRB.X)
                {
                    boundaryRB.X = point4.X;
                }

                if (point1.Y > boundaryRB.Y)
                {
                    boundaryRB.Y = point1.Y;
                }

                if (point4.Y > boundaryRB.Y)
                {
                    boundaryRB.Y = point4.Y;
                }

                // Only roots inside [0, 1] lie on this segment. In the example, t = 0.5 gives y =
                // −9·0.25 + 9·0.5 + 0 = 2.25, so with both ends at 0 the Y range becomes 0 to
                // 2.25.
                if (0.0 <= yRoot1)
                {
                    if (yRoot1 <= 1.0)
                    {
                        yValue1 = temp6 * (yRoot1 * yRoot1 * yRoot1) + temp5 * (yRoot1 * yRoot1) + temp4 * yRoot1 + y1;
                        if (yValue1 < boundaryLT.Y)
                        {
                            boundaryLT.Y = (float)yValue1;
                        }

                        if (yValue1 > boundaryRB.Y)
                        {
                            boundaryRB.Y = (float)yValue1;
                        }
                    }
                }

                if (0.0 <= yRoot2)
                {
                    if (yRoot2 <= 1.0)
                    {
                        yValue2 = temp6 * (yRoot2 * yRoot2 * yRoot2) + temp5 * (yRoot2 * yRoot2) + temp4 * yRoot2 + y1;
                        if (yValue2 < boundaryLT.Y)
                        {
                            boundaryLT.Y = (float)yValue2;
                        }

                        if (yValue2 > boundaryRB.Y)
                        {
                            boundaryRB.Y = (float)yValue2;
                        }
                    }
                }

                if (0.0 <= xRoot1 && xRoot1 <= 1.0)
                {
                    xValue1 = temp3 * (xRoot1 * xRoot1 * xRoot1) + temp2 * (xRoot1 * xRoot1) + temp1 * xRoot1 + x1;
                    if (xValue1 < boundaryLT.X)
                    {
                        boundaryLT.X = (float)xValue1;
                    }

                    if (xValue1 > boundaryRB.X)
                    {
                        boundaryRB.X = (float)xValue1;
                    }
                }

                if (0.0 <= xRoot2 && xRoot2 <= 1.0)
                {
                    xValue2 = temp3 * (xRoot2 * xRoot2 * xRoot2) + temp2 * (xRoot2 * xRoot2) + temp1 * xRoot2 + x1;
                    if (xValue2 < boundaryLT.X)
                    {
                        boundaryLT.X = (float)xValue2;
                    }

                    if (xValue2 > boundaryRB.X)
                    {
                        boundaryRB.X = (float)xValue2;
                    }
                }

                return boundary;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, point1, point2, point3, point4, boundaryLT, boundaryRB, a, b, c,
                                     xA, xB, xC, yValue1, x1, x2, x3, y1, y2, y3, y4,
                                     temp3, temp2, temp1, temp6, temp5, temp4,
                                     yRoot1, yRoot2, xRoot1, xRoot2, yValue2, xValue1, xValue2);
                throw;
            }
        }

        /// <summary>
        /// Builds a closed four-point outline for a barcode shape: a rectangle of the barcode's
        /// width and height built from new points, given the barcode angle, then moved by the
        /// barcode coordinate.
        /// </summary>
        private static IxtadorPolyline GetPolyline(ScanShape shape)
        {
            IxtadorPolyline ixtadorPolyline = null;
            float barcodeWidth = default(float);
            float barcodeHeight = default(float);
            float barcodeAngle = default(float);
            Point3D barcodeCoordinate = null;
            ScanShapeType shapeType = default(ScanShapeType);

            try
            {
                ixtadorPolyline = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;
                barcodeWidth = 0;
                barcodeHeight = 0;
                barcodeAngle = 0;
                barcodeCoordinate = new Point3D();

                shapeType = shape.ShapeType;
                // ShapeType picks the concrete barcode type. The cast through object lets as
                // target a type the compiler may otherwise reject. If ShapeType disagrees with the
                // runtime type, as yields null and the next line throws. Any other type leaves
                // width, height and angle at 0.
                switch (shapeType)
                {
                    case ScanShapeType.DataMatrix:
                        var dataMatrixBarcode = (object)shape as DataMatrixBarcodeShape;
                        barcodeHeight = dataMatrixBarcode.Height;
                        // Data matrix, QR and micro QR widths come from generated barcode data,
                        // while linear, PDF417 and macro PDF417 widths are read from the shape.
                        barcodeWidth = GetBarcode(dataMatrixBarcode);
                        barcodeAngle = dataMatrixBarcode.Angle;
                        barcodeCoordinate = dataMatrixBarcode.Coordinate;
                        break;
                    case ScanShapeType.Linear:
                        var linearBarcode = (object)shape as LinearBarcodeShape;
                        barcodeHeight = linearBarcode.Height;
                        barcodeWidth = linearBarcode.Width;
                        barcodeAngle = linearBarcode.Angle;
                        barcodeCoordinate = linearBarcode.Coordinate;
                        break;
                    case ScanShapeType.QRCode:
                        var qrBarcode = (object)shape as QRCodeBarcodeShape;
                        barcodeHeight = ((object)shape as QRCodeBarcodeShape).Height;
                        barcodeWidth = GetBarcode(qrBarcode);
                        barcodeAngle = qrBarcode.Angle;
                        barcodeCoordinate = qrBarcode.Coordinate;
                        break;
                    case ScanShapeType.MicroQRCode:
                        var microQRBarcode = (object)shape as MicroQRCodeBarcodeShape;
                        barcodeHeight = microQRBarcode.Height;
                        barcodeWidth = GetBarcode(microQRBarcode);
                        barcodeAngle = microQRBarcode.Angle;
                        barcodeCoordinate = microQRBarcode.Coordinate;
                        break;
                    case ScanShapeType.PDF417:
                        var pdfBarcode = (object)shape as PdfBarcodeShape;
                        barcodeHeight = pdfBarcode.Height;
                        barcodeWidth = pdfBarcode.Width;
                        barcodeAngle = pdfBarcode.Angle;
                        barcodeCoordinate = pdfBarcode.Coordinate;
                        break;
                    case ScanShapeType.MacroPDF417:
                        var macroPdfBarcode = (object)shape as MacroPdfBarcodeShape;
                        barcodeHeight = ((object)shape as MacroPdfBarcodeShape).Height;
                        barcodeWidth = macroPdfBarcode.Width;
                        barcodeAngle = macroPdfBarcode.Angle;
                        barcodeCoordinate = macroPdfBarcode.Coordinate;
                        break;
                }

                // The corners, in order, are a new point, then new points moved by (width, 0), by
                // (width, height) and by (0, height). Example: width 20 and height 5 give the
                // offsets (0, 0), (20, 0), (20, 5) and (0, 5).
                ixtadorPolyline.PointCollection.Add(IxtadorPoint.New());
                ixtadorPolyline.PointCollection.Add(IxtadorPoint.New());
                ixtadorPolyline.PointCollection.Add(IxtadorPoint.New());
                ixtadorPolyline.PointCollection.Add(IxtadorPoint.New());
                ixtadorPolyline.PointCollection[1].Move(barcodeWidth, 0);
                ixtadorPolyline.PointCollection[2].Move(barcodeWidth, barcodeHeight);
                ixtadorPolyline.PointCollection[3].Move(0, barcodeHeight);
                ixtadorPolyline.ClosedPolyline = true;

                // Angle is assigned only when nonzero, and before the move by the barcode
                // coordinate. The move uses X and Y only, so Z does not affect the outline.
                if (barcodeAngle != 0)
                {
                    ixtadorPolyline.Angle = barcodeAngle;
                }

                ixtadorPolyline.Move(barcodeCoordinate.X, barcodeCoordinate.Y);
                return ixtadorPolyline;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, ixtadorPolyline, barcodeWidth, barcodeHeight, barcodeAngle, barcodeCoordinate, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Outlines a spiral by the square around its maximum radius. Example: center (10, 10) and
        /// MaxRadius 3 give (7, 7), (13, 7), (13, 13) and (7, 13). Z is not carried into the
        /// points.
        /// </summary>
        private static IxtadorPolyline GetPolyline(SpiralShape shape)
        {
            float spiralRadius = default(float);
            Point3D spiralCoordinate = null;

            try
            {
                IxtadorPolyline ixtadorPolyline = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;
                spiralRadius = shape.MaxRadius;
                spiralCoordinate = new Point3D(shape.Coordinate.X, shape.Coordinate.Y, shape.Coordinate.Z);

                ixtadorPolyline.PointCollection
                           .Add(GeometryUtil.CreatePoint(spiralCoordinate.X - spiralRadius, spiralCoordinate.Y - spiralRadius));
                ixtadorPolyline.PointCollection
                           .Add(GeometryUtil.CreatePoint(spiralCoordinate.X + spiralRadius, spiralCoordinate.Y - spiralRadius));
                ixtadorPolyline.PointCollection
                           .Add(GeometryUtil.CreatePoint(spiralCoordinate.X + spiralRadius, spiralCoordinate.Y + spiralRadius));
                ixtadorPolyline.PointCollection
                           .Add(GeometryUtil.CreatePoint(spiralCoordinate.X - spiralRadius, spiralCoordinate.Y + spiralRadius));
                ixtadorPolyline.ClosedPolyline = true;

                return ixtadorPolyline;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, spiralRadius, spiralCoordinate);
                throw;
            }
        }

        /// <summary>
        /// Outlines a text shape by the four corners of its framework text, mapped through the text
        /// matrix in the same left-top, right-top, right-bottom, left-bottom order as GetPointList.
        /// The corners are read directly, so the framework text must carry both corner points.
        /// </summary>
        private static IxtadorPolyline GetPolyline(TextShape shape)
        {
            IxtadorText ixtadorText = null;
            DrawingMatrix textMatrix = null;
            IxtadorPoint[] pointArray = null;

            try
            {
                ixtadorText = shape.GetIxtadorText();
                textMatrix = ixtadorText.GetMatrix();

                IxtadorPolyline ixtadorPolyline = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;

                pointArray = new IxtadorPoint[4];
                pointArray[0] = GeometryUtil.CreatePoint(ixtadorText.LeftTopPoint.X, ixtadorText.LeftTopPoint.Y);
                pointArray[1] = GeometryUtil.CreatePoint(ixtadorText.RightBottomPoint.X, ixtadorText.LeftTopPoint.Y);
                pointArray[2] = GeometryUtil.CreatePoint(ixtadorText.RightBottomPoint.X, ixtadorText.RightBottomPoint.Y);
                pointArray[3] = GeometryUtil.CreatePoint(ixtadorText.LeftTopPoint.X, ixtadorText.RightBottomPoint.Y);

                textMatrix.TransformPoints(pointArray);
                textMatrix.Dispose();
                // The transformed points become the polyline's vertices in corner order, and
                // ClosedPolyline joins the last vertex back to the first.
                ixtadorPolyline.PointCollection.AddRange(pointArray.ToList());
                ixtadorPolyline.ClosedPolyline = true;

                return ixtadorPolyline;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, ixtadorText, textMatrix, pointArray);
                throw;
            }
        }

        /// <summary>
        /// Same outline as the TextShape overload, built from the dynamic text's framework text.
        /// </summary>
        private static IxtadorPolyline GetPolyline(DynamicTextShape shape)
        {
            IxtadorText ixtadorText = null;
            DrawingMatrix textMatrix = null;
            IxtadorPoint[] pointArray = null;

            try
            {
                ixtadorText = shape.GetIxtadorText();
                textMatrix = ixtadorText.GetMatrix();

                IxtadorPolyline ixtadorPolyline = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;

                pointArray = new IxtadorPoint[4];
                pointArray[0] = GeometryUtil.CreatePoint(ixtadorText.LeftTopPoint.X, ixtadorText.LeftTopPoint.Y);
                pointArray[1] = GeometryUtil.CreatePoint(ixtadorText.RightBottomPoint.X, ixtadorText.LeftTopPoint.Y);
                pointArray[2] = GeometryUtil.CreatePoint(ixtadorText.RightBottomPoint.X, ixtadorText.RightBottomPoint.Y);
                pointArray[3] = GeometryUtil.CreatePoint(ixtadorText.LeftTopPoint.X, ixtadorText.RightBottomPoint.Y);

                textMatrix.TransformPoints(pointArray);
                textMatrix.Dispose();
                ixtadorPolyline.PointCollection.AddRange(pointArray.ToList());
                ixtadorPolyline.ClosedPolyline = true;

                return ixtadorPolyline;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, ixtadorText, textMatrix, pointArray);
                throw;
            }
        }

        /// <summary>
        /// Outlines dynamic arc text from the bounding corners of its path text. Null or empty text
        /// returns null rather than an outline.
        /// </summary>
        private static IxtadorPolyline GetPolyline(DynamicArcTextShape shape)
        {
            IxtadorPolyline ixtadorPolyline = null;
            IxtadorPathText ixtadorPathText = null;
            IxtadorPoint[] pointArray = null;

            try
            {
                ixtadorPolyline = null;

                if (!string.IsNullOrEmpty(shape.Text))
                {
                    ixtadorPathText = shape.GetIxtadorPathText();
                    ixtadorPolyline = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;

                    pointArray = new IxtadorPoint[4];
                    DrawingMatrix matrix = GetMatrix(ixtadorPathText);

                    // Corners run left-bottom, right-bottom, right-top, left-top. The two stored
                    // corners are cloned so that the array holds objects separate from the path
                    // text's own points.
                    pointArray[0] = ixtadorPathText.LeftBottomPoint.ToIxtadorPoint().GetClone();
                    pointArray[1] = GeometryUtil.CreatePoint(ixtadorPathText.RightTopPoint.X, ixtadorPathText.LeftBottomPoint.Y);
                    pointArray[2] = ixtadorPathText.RightTopPoint.ToIxtadorPoint().GetClone();
                    pointArray[3] = GeometryUtil.CreatePoint(ixtadorPathText.LeftBottomPoint.X, ixtadorPathText.RightTopPoint.Y);

                    matrix.TransformPoints(pointArray);
                    matrix.Dispose();
                    ixtadorPolyline.PointCollection.AddRange(pointArray.ToList());
                    ixtadorPolyline.ClosedPolyline = true;
                    return ixtadorPolyline;
                }

                return ixtadorPolyline;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, ixtadorPolyline, ixtadorPathText, pointArray);
                throw;
            }
        }

        /// <summary>
        /// Builds the path text transform. With MatrixOrder.Prepend, each call applies before the
        /// existing ones, so points are first rotated by VerticalAngle, then shifted along X by
        /// BaselineOffset, then scaled. X is scaled by Height and Y by Width, each divided by the
        /// standard path text font size.
        /// </summary>
        private static DrawingMatrix GetMatrix(IxtadorPathText shape)
        {
            try
            {
                DrawingMatrix matrix = new DrawingMatrix();
                matrix.Scale(shape.Height / MathConstant.PATH_TEXT_STANDARD_FONT_SIZE,
                             shape.Width / MathConstant.PATH_TEXT_STANDARD_FONT_SIZE,
                             System.Drawing.Drawing2D.MatrixOrder.Prepend);

                matrix.Translate((float)Convert.ToDouble(shape.BaselineOffset), 0,
                                 System.Drawing.Drawing2D.MatrixOrder.Prepend);

                // Matrix.Rotate takes degrees, so VerticalAngle in radians is converted; π/2
                // becomes 90°.
                matrix.Rotate(shape.VerticalAngle * 180f / (float)Math.PI,
                              System.Drawing.Drawing2D.MatrixOrder.Prepend);

                return matrix;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape);
                throw;
            }
        }

        /// <summary>
        /// Same outline as the dynamic arc text overload. Here the result is null when the path
        /// text lacks either corner, rather than when the text is empty.
        /// </summary>
        private static IxtadorPolyline GetPolyline(ArcTextShape shape)
        {
            IxtadorPolyline ixtadorPolyline = null;
            IxtadorPathText ixtadorPathText = null;
            IxtadorPoint[] pointArray = null;

            try
            {
                ixtadorPolyline = null;
                ixtadorPathText = shape.GetIxtadorPathText();

                if (ixtadorPathText.LeftBottomPoint != null)
                {
                    if (ixtadorPathText.RightTopPoint != null)
                    {
                        ixtadorPolyline = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;

                        pointArray = new IxtadorPoint[4];
                        DrawingMatrix matrix = GetMatrix(ixtadorPathText);

                        pointArray[0] = ixtadorPathText.LeftBottomPoint.ToIxtadorPoint().GetClone();
                        pointArray[1] = GeometryUtil.CreatePoint(ixtadorPathText.RightTopPoint.X, ixtadorPathText.LeftBottomPoint.Y);
                        pointArray[2] = ixtadorPathText.RightTopPoint.ToIxtadorPoint().GetClone();
                        pointArray[3] = GeometryUtil.CreatePoint(ixtadorPathText.LeftBottomPoint.X, ixtadorPathText.RightTopPoint.Y);

                        matrix.TransformPoints(pointArray);
                        matrix.Dispose();
                        ixtadorPolyline.PointCollection.AddRange(pointArray.ToList());
                        ixtadorPolyline.ClosedPolyline = true;
                    }
                }

                return ixtadorPolyline;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, ixtadorPolyline, ixtadorPathText, pointArray);
                throw;
            }
        }

        /// <summary>
        /// Outlines a raster image as a slanted quadrilateral anchored at StartPoint. Null is
        /// returned when there is no StartPoint.
        /// </summary>
        private static IxtadorPolyline GetPolyline(RasterImageShape shape)
        {
            IxtadorPolyline ixtadorPolyline = null;
            float lineWidth = default(float);
            IxtadorPoint startPoint = null;
            IxtadorPoint point1 = null;
            IxtadorPoint point2 = null;
            IxtadorPoint endPoint = null;

            try
            {
                ixtadorPolyline = null;

                if (shape.StartPoint != null)
                {
                    IxtadorPoint startLocation = GeometryUtil.CreatePoint(shape.StartPoint.X, shape.StartPoint.Y, shape.StartPoint.Z);
                    lineWidth = 0.1f;
                    // Each corner is its own clone, so moving or rotating one does not shift the
                    // others or the rotation center.
                    startPoint = startLocation.GetClone();
                    point1 = startLocation.GetClone();
                    point2 = startLocation.GetClone();

                    // The corners are: the start; the start moved by (MarkingOffset, 0); that
                    // point moved further by (MarkingLength·0.1, MarkingLength); and the start
                    // moved by (MarkingLength·0.1, MarkingLength). Each is rotated by
                    // PlacementAngle about the start. Example: start (0, 0), offset 5, length 10
                    // and angle 0 give (0, 0), (5, 0), (6, 10) and (1, 10).
                    point1.Move(shape.MarkingOffset, 0);
                    point1.Rotate(shape.PlacementAngle, startPoint);

                    endPoint = startLocation.GetClone();
                    endPoint.Move((float)(shape.MarkingLength * Convert.ToDouble(lineWidth)), shape.MarkingLength);
                    endPoint.Rotate(shape.PlacementAngle, startPoint);

                    point2.Move(shape.MarkingOffset, 0);
                    point2.Move((float)(shape.MarkingLength * Convert.ToDouble(lineWidth)), shape.MarkingLength);
                    point2.Rotate(shape.PlacementAngle, startPoint);

                    ixtadorPolyline = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;
                    ixtadorPolyline.PointCollection.Add(startPoint);
                    ixtadorPolyline.PointCollection.Add(point1);
                    ixtadorPolyline.PointCollection.Add(point2);
                    ixtadorPolyline.PointCollection.Add(endPoint);
                    ixtadorPolyline.ClosedPolyline = true;
                }

                return ixtadorPolyline;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shape, ixtadorPolyline, lineWidth, startPoint, point1, point2, endPoint);
                throw;
            }
        }

        #region Common Method

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified layer set.
        /// </summary>
        /// <param name="layerList">Layer set.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool Boundary(IList<ScanLayer> layerList, IxtadorRectangle boundary)
        {
            float left = 0f;
            float bottom = 0f;
            float right = 0f;
            float top = 0f;
            int index = 0;

            try
            {
                // The accumulators start inverted at the float extremes, and the private list
                // overload only ever tightens them. They carry over from layer to layer, so the
                // result covers all layers together.
                left = float.MaxValue;
                bottom = float.MaxValue;
                right = float.MinValue;
                top = float.MinValue;

                for (index = 0; index < layerList.Count; index++)
                {
                    Boundary(layerList[index].ShapeList, ref left, ref bottom, ref right, ref top);
                }

                // Any accumulator still at its start value means no shape produced extents, which
                // includes the cases of no layers or only empty layers; false is returned and
                // boundary is left as it was. The minima go to LeftTopPoint and the maxima to
                // RightBottomPoint.
                if (left != float.MaxValue)
                {
                    if (bottom != float.MaxValue)
                    {
                        if (right != float.MinValue)
                        {
                            if (top != float.MinValue)
                            {
                                boundary.LeftTopPoint.X = left;
                                boundary.LeftTopPoint.Y = bottom;
                                boundary.RightBottomPoint.X = right;
                                boundary.RightBottomPoint.Y = top;

                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, layerList, boundary, left, bottom, right, top, index);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified layer.
        /// </summary>
        /// <param name="layer">Layer.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool Boundary(ScanLayer layer, IxtadorRectangle boundary)
        {
            float left = 0f;
            float bottom = 0f;
            float right = 0f;
            float top = 0f;

            try
            {
                left = float.MaxValue;
                bottom = float.MaxValue;
                right = float.MinValue;
                top = float.MinValue;

                // Same accumulation and start-value checks as the layer-list overload, applied to
                // one layer's shapes.
                Boundary(layer.ShapeList, ref left, ref bottom, ref right, ref top);

                if (left != float.MaxValue)
                {
                    if (bottom != float.MaxValue && right != float.MinValue)
                    {
                        if (top != float.MinValue)
                        {
                            boundary.LeftTopPoint.X = left;
                            boundary.LeftTopPoint.Y = bottom;
                            boundary.RightBottomPoint.X = right;
                            boundary.RightBottomPoint.Y = top;

                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, layer, boundary, left, bottom, right, top);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified shape set.
        /// </summary>
        /// <param name="shapeList">Shape set.</param>
        /// <param name="boundary">Boundary extents.</param>
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>
        public static bool Boundary(IList<ScanShape> shapeList, IxtadorRectangle boundary)
        {
            float left = 0f;
            float bottom = 0f;
            float right = 0f;
            float top = 0f;

            try
            {
                left = float.MaxValue;
                bottom = float.MaxValue;
                right = float.MinValue;
                top = float.MinValue;

                // Same accumulation for a plain shape list; an empty list returns false.
                Boundary(shapeList, ref left, ref bottom, ref right, ref top);

                if (left != float.MaxValue)
                {
                    if (bottom != float.MaxValue)
                    {
                        if (right != float.MinValue)
                        {
                            if (top != float.MinValue)
                            {
                                boundary.LeftTopPoint.X = left;
                                boundary.LeftTopPoint.Y = bottom;
                                boundary.RightBottomPoint.X = right;
                                boundary.RightBottomPoint.Y = top;

                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shapeList, boundary, left, bottom, right, top);
                throw;
            }
        }

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified point set.
        /// </summary>
        /// <param name="pointList">Point set.</param>
        /// <param name="shapeBoundary">Boundary of shape that created by the point array.</param>            
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        public static bool Boundary(IList<Point3D> pointList, IxtadorRectangle shapeBoundary)
        {
            bool result = false;
            int pointIndex = 0;
            Point3D point = null;

            try
            {
                // A null list returns false and leaves shapeBoundary untouched. An empty list
                // returns true with LeftTopPoint at float.MaxValue and RightBottomPoint at
                // float.MinValue. Z values are ignored throughout.
                if (pointList != null)
                {
                    shapeBoundary.RightBottomPoint.X = float.MinValue;
                    shapeBoundary.RightBottomPoint.Y = float.MinValue;
                    shapeBoundary.LeftTopPoint.X = float.MaxValue;
                    shapeBoundary.LeftTopPoint.Y = float.MaxValue;

                    for (pointIndex = 0; pointIndex < pointList.Count; pointIndex++)
                    {
                        point = pointList[pointIndex];

                        if (point.X < shapeBoundary.LeftTopPoint.X)
                        {
                            shapeBoundary.LeftTopPoint.X = point.X;
                        }

                        if (point.Y < shapeBoundary.LeftTopPoint.Y)
                        {
                            shapeBoundary.LeftTopPoint.Y = point.Y;
                        }

                        if (point.X > shapeBoundary.RightBottomPoint.X)
                        {
                            shapeBoundary.RightBottomPoint.X = point.X;
                        }

                        if (point.Y > shapeBoundary.RightBottomPoint.Y)
                        {
                            shapeBoundary.RightBottomPoint.Y = point.Y;
                        }
                    }

                    result = true;
                }
                else
                {
                    result = false;
                }

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, pointList, shapeBoundary, result, pointIndex, point);
                throw;
            }
        }

        /// <summary>
        /// Extends the extents given by the two corner points with the specified point.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        /// <param name="minPoint">Corner holding the minimum coordinates.</param>
        /// <param name="maxPoint">Corner holding the maximum coordinates.</param>
        private static void UpdateBoundary(float x, float y, Point3D minPoint, Point3D maxPoint)
        {
            // Grows the corner pair to include (x, y). Neither corner is reset, so both must be
            // seeded first. Example: min (1, 1), max (3, 3) and point (5, 0) give min (1, 0) and
            // max (5, 3).
            try
            {
                if (x < minPoint.X)
                {
                    minPoint.X = x;
                }

                if (y < minPoint.Y)
                {
                    minPoint.Y = y;
                }

                if (x > maxPoint.X)
                {
                    maxPoint.X = x;
                }

                if (y > maxPoint.Y)
                {
                    maxPoint.Y = y;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, x, y, minPoint, maxPoint);
                throw;
            }
        }

        private static void Rectangle(IxtadorRectangle shapeBoundary, ref RectangleF boundingBox)
        {
            try
            {
                // The RectangleF takes the left-top corner as its location, and Width and Height
                // come from the IxtadorRectangle's own properties.
                boundingBox.X = shapeBoundary.LeftTopPoint.X;
                boundingBox.Y = shapeBoundary.LeftTopPoint.Y;
                boundingBox.Width = shapeBoundary.Width;
                boundingBox.Height = shapeBoundary.Height;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, boundingBox, shapeBoundary);
                throw;
            }
        }

        #region Barcode

        /// <summary>
        /// Gets the width of the specified data matrix barcode.
        /// </summary>
        /// <param name="barcodeGraph">Barcode.</param>
        /// <returns>Barcode width.</returns>
        private static float GetBarcode(DataMatrixBarcodeShape barcodeGraph)
        {
            float width = 0.0f;
            DataMatrixSettings settings = null;
            BarcodeData barcodeData = null;
            int extraCount = 0;

            try
            {
                // width starts at float.MinValue, but any exception is rethrown, so a returned
                // value always comes from the generated data.
                float temp = float.MinValue;
                width = temp;
                // A framework barcode is created and assigned the data matrix settings before they
                // are filled in. The same settings object is then filled from the scan shape, and
                // Create generates the point data from which the width is measured.
                var shape = IxtadorShape.Create(IxtadorShapeType.Barcode) as IxtadorBarcode;
                settings = IxtadorBarcode.NewDataMatrixSetting();
                shape.AssignSetting(settings);

                settings.EncodingData = barcodeGraph.EncodingData;
                settings.CodingFormat = barcodeGraph.Format;
                settings.CodingSize = barcodeGraph.Size;
                settings.Height = barcodeGraph.Height;
                settings.Mirrored = barcodeGraph.Mirrored;
                settings.Inverted = barcodeGraph.Reversal;
                settings.Height = barcodeGraph.Height;
                settings.FixedCodingStruct = barcodeGraph.IsFixedCodingStruct;

                shape.VisibleText = barcodeGraph.IsShowText;
                shape.TextOnTop = barcodeGraph.IsTextOnTop;
                settings.HatchPattern = ScanDeviceConverter.Convert(barcodeGraph.HatchPattern);
                settings.MarkingOrder = MarkingOrder.Normal;

                shape.Coordinate = GeometryUtil.CreatePoint(
                                     barcodeGraph.Coordinate.X,
                                     barcodeGraph.Coordinate.Y,
                                     barcodeGraph.Coordinate.Z);
                // extraCount is passed by ref to Create and is kept only for the trace in the
                // catch.
                barcodeData = settings.Create(ref extraCount);

                try
                {
                    width = GetBarcode(barcodeData);
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeGraph, width, settings, barcodeData, extraCount);
                throw;
            }

            return width;
        }

        /// <summary>
        /// Gets the width of the specified QRCode barcode.
        /// </summary>
        /// <param name="barcodeGraph">QRCode barcode graph.</param>
        /// <returns>Barcode width.</returns>
        private static float GetBarcode(QRCodeBarcodeShape barcodeGraph)
        {
            float width = 0.0f;
            QRCodeSettings settings = null;
            BarcodeData barcodeData = null;
            int extraCount = 0;

            try
            {
                float temp = float.MinValue;
                width = temp;
                var shape = IxtadorShape.Create(IxtadorShapeType.Barcode) as IxtadorBarcode;
                // Same steps as the data matrix overload, adding the QR-specific error correction
                // level, coding mode and mask pattern.
                settings = IxtadorBarcode.NewQRCodeSetting();
                shape.AssignSetting(settings);

                settings.EncodingData = barcodeGraph.EncodingData;
                settings.ErrorCorrectionLevel = barcodeGraph.ErrorCorrectionLevel;
                settings.CodingSize = barcodeGraph.Size;
                settings.CodingMode = barcodeGraph.Mode;
                settings.MaskPattern = barcodeGraph.MaskingPattern;
                settings.Height = barcodeGraph.Height;
                settings.Mirrored = barcodeGraph.Mirrored;
                settings.Inverted = barcodeGraph.Reversal;
                settings.Height = barcodeGraph.Height;
                settings.FixedCodingStruct = barcodeGraph.IsFixedCodingStruct;

                shape.VisibleText = barcodeGraph.IsShowText;
                shape.TextOnTop = barcodeGraph.IsTextOnTop;
                settings.HatchPattern = ScanDeviceConverter.Convert(barcodeGraph.HatchPattern);
                settings.MarkingOrder = MarkingOrder.Normal;

                shape.Coordinate = GeometryUtil.CreatePoint(
                                    barcodeGraph.Coordinate.X,
                                    barcodeGraph.Coordinate.Y,
                                    barcodeGraph.Coordinate.Z);
                barcodeData = settings.Create(ref extraCount);

                try
                {
                    width = GetBarcode(barcodeData);
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeGraph, width, settings, barcodeData, extraCount);
                throw;
            }

            return width;
        }

        /// <summary>
        /// Gets the width of the specified MicroQRCode barcode.
        /// </summary>
        /// <param name="barcodeGraph">MicroQRCode barcode graph.</param>
        /// <returns>Barcode width.</returns>
        private static float GetBarcode(MicroQRCodeBarcodeShape barcodeGraph)
        {
            float width = 0.0f;
            MicroQRCodeSettings settings = null;
            BarcodeData barcodeData = null;
            int extraCount = 0;

            try
            {
                width = float.MinValue;
                var shape = IxtadorShape.Create(IxtadorShapeType.Barcode) as IxtadorBarcode;
                // Same steps again for a micro QR code, with its own error correction, mode and
                // mask settings.
                settings = IxtadorBarcode.NewMicroQRCodeSetting();
                shape.AssignSetting(settings);

                settings.EncodingData = barcodeGraph.EncodingData;
                settings.ErrorCorrectionLevel = barcodeGraph.ErrorCorrectionLevel;
                settings.CodingSize = barcodeGraph.Size;
                settings.CodingMode = barcodeGraph.Mode;
                settings.MaskPattern = barcodeGraph.MaskingPattern;
                settings.Height = barcodeGraph.Height;
                settings.Mirrored = barcodeGraph.Mirrored;
                settings.Inverted = barcodeGraph.Reversal;
                settings.Height = barcodeGraph.Height;
                settings.FixedCodingStruct = barcodeGraph.IsFixedCodingStruct;

                shape.VisibleText = barcodeGraph.IsShowText;
                shape.TextOnTop = barcodeGraph.IsTextOnTop;
                settings.HatchPattern = ScanDeviceConverter.Convert(barcodeGraph.HatchPattern);
                settings.MarkingOrder = MarkingOrder.Normal;

                shape.Coordinate = GeometryUtil.CreatePoint(
                                     barcodeGraph.Coordinate.X,
                                     barcodeGraph.Coordinate.Y,
                                     barcodeGraph.Coordinate.Z);
                barcodeData = settings.Create(ref extraCount);

                try
                {
                    width = GetBarcode(barcodeData);
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeGraph, width, settings, barcodeData, extraCount);
                throw;
            }

            return width;
        }

        /// <summary>
        /// Gets the width of the specified barcode data.
        /// </summary>
        /// <param name="barcodeData">Barcode data.</param>
        /// <returns>Barcode width.</returns>
        internal static float GetBarcode(BarcodeData barcodeData)
        {
            List<PointF> pointList = null;
            float barcodeWidth = default(float);
            int pointCount = default(int);
            PointF point = default(PointF);

            try
            {
                pointList = new List<PointF>();
                // EncodingData is read as flat coordinate pairs: x0, y0, x1, y1 and so on. An odd
                // length makes the last pair read past the end, and empty data makes pointList[0]
                // throw; both exceptions reach the catch.
                for (pointCount = 0; pointCount < barcodeData.EncodingData.Length; pointCount += 2)
                {
                    pointList.Add(new PointF(barcodeData.EncodingData[pointCount], barcodeData.EncodingData[pointCount + 1]));
                }

                // Returns the largest X only, measured from 0 rather than from the smallest X.
                // Example: data 0, 0, 4.5, 1, 3, 2 gives points (0, 0), (4.5, 1) and (3, 2), and a
                // width of 4.5.
                point = pointList[0];
                barcodeWidth = point.X;

                for (pointCount = 0; pointCount < pointList.Count; pointCount++)
                {
                    point = pointList[pointCount];

                    if (point.X >= barcodeWidth)
                    {
                        barcodeWidth = point.X;
                    }
                }

                return barcodeWidth;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeData, pointList, barcodeWidth, pointCount, point);
                throw;
            }
        }

        /// <summary>
        /// Gets the extents of the specified barcode data.
        /// </summary>
        /// <param name="barcodeData">Barcode data.</param>
        /// <param name="boundingBox">Boundary extents.</param>
        private static void GetBarcode(BarcodeData barcodeData, AlignedBoundingBox boundingBox)
        {
            List<PointF> pointList = null;
            float minX = default(float);
            float maxX = default(float);
            float minY = default(float);
            float maxY = default(float);
            int pointCount = default(int);
            PointF point = default(PointF);

            try
            {
                // Reads the pairs in the same way as the width overload, but tracks both minima
                // and maxima.
                pointList = new List<PointF>();
                for (pointCount = 0; pointCount < barcodeData.EncodingData.Length; pointCount += 2)
                {
                    pointList.Add(new PointF(barcodeData.EncodingData[pointCount], barcodeData.EncodingData[pointCount + 1]));
                }

                point = pointList[0];
                minX = point.X;
                maxX = point.X;
                minY = point.Y;
                maxY = point.Y;

                for (pointCount = 0; pointCount < pointList.Count; pointCount++)
                {
                    point = pointList[pointCount];

                    if (point.X <= minX)
                    {
                        minX = point.X;
                    }

                    if (point.X >= maxX)
                    {
                        maxX = point.X;
                    }

                    if (point.Y <= minY)
                    {
                        minY = point.Y;
                    }

                    if (point.Y >= maxY)
                    {
                        maxY = point.Y;
                    }
                }

                // Only X and Y of the existing Coordinate change, so Coordinate must not be null;
                // Z and Angle keep their values. With the example data above, the result is origin
                // (0, 0), width 4.5 and height 2.
                boundingBox.Coordinate.X = minX;
                boundingBox.Coordinate.Y = minY;
                boundingBox.Width = maxX - minX;
                boundingBox.Height = maxY - minY;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, barcodeData, boundingBox, pointList, minY, maxY, pointCount, point);
                throw;
            }
        }

        #endregion

        #endregion

        #region 对Shape进行边界计算

        /// <summary>
        /// Gets the axis-aligned bounding box of the specified shape set.
        /// </summary>
        /// <param name="shapeList">Shape list.</param>
        /// <param name="minX">Selected shape X minimum.</param>
        /// <param name="minY">Selected shape Y minimum.</param>
        /// <param name="maxX">Selected shape X maximum.</param>
        /// <param name="maxY">Selected shape Y maximum.</param>        
        /// <returns><b>true</b> if the operation is successful; otherwise, <b>false</b> indicates failure.</returns>        
        private static bool Boundary(IList<ScanShape> shapeList,
                                     ref float minX,
                                     ref float minY,
                                     ref float maxX,
                                     ref float maxY)
        {
            // Each shape is measured into a fresh rectangle, and shapes whose Boundary reports
            // false are skipped. The ref accumulators are not reset here, so callers seed them and
            // can carry them across several lists.
            bool boundary = false;
            IxtadorRectangle tempBoundary = null;
            int count = default(int);

            try
            {
                boundary = false;

                for (count = 0; count < shapeList.Count; count++)
                {
                    ScanShape shape = shapeList[count];
                    tempBoundary = IxtadorRectangle.New();
                    // Uses the ScanShape overload of Boundary. The returned flag tells whether any
                    // shape contributed, but the public callers check the accumulators against
                    // their start values instead.
                    if (Boundary(shape, tempBoundary))
                    {
                        boundary = true;
                        if (tempBoundary.LeftTopPoint.X < minX)
                        {
                            minX = tempBoundary.LeftTopPoint.X;
                        }

                        if (tempBoundary.LeftTopPoint.Y < minY)
                        {
                            minY = tempBoundary.LeftTopPoint.Y;
                        }

                        if (tempBoundary.RightBottomPoint.X > maxX)
                        {
                            maxX = tempBoundary.RightBottomPoint.X;
                        }

                        if (tempBoundary.RightBottomPoint.Y > maxY)
                        {
                            maxY = tempBoundary.RightBottomPoint.Y;
                        }
                    }
                }

                return boundary;
            }
            catch (Exception ex)
            {
                Trace.WriteException(ex, shapeList, minX, minY, maxX, maxY, boundary, count, tempBoundary);
                throw;
            }
        }

        #endregion
    }
}
