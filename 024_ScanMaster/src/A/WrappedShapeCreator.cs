/*
 * Converts a TextShape description into a list of IxtadorShape objects. Straight text is fitted to
 * the four corners in Point3Dlist, and text is laid along an elliptical arc when TextRadius passes
 * a threshold. Each path builds one CharacterSetting per character, turns the list into RTF with
 * RtfGenerator, measures the resulting shape with Boundary, then scales, moves and rotates it
 * using the angle derived from M11/M12. Depending on TextFilled and InvertFilledText, the text is
 * returned as outline, hatched, or hatched inside a surrounding frame. RowCount/ColumnCount can
 * wrap the result in a rectangular array, and helpers set curve detail, laser power, scan
 * direction and font face names.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using ScanMaster.Data.Laser;
using Point3D = WelveVex.ScanDevice.Base.Point3D;
namespace A
{
    /// <summary>
    /// Static class with no fields. Every method works only on its arguments, so calls share no
    /// state and can be made in any order.
    /// </summary>
    static class WrappedShapeCreator
    {
        /// <summary>
        /// Entry point. Routes to the arc layout when TextRadius is strictly greater than the
        /// threshold from ROK.esw; a radius equal to or below it takes the box layout. It returns
        /// whatever list the chosen branch builds.
        /// </summary>
        public static IList<IxtadorShape> CreateShapes(TextShape textData, IScanProjectContext context)
        {
            if (textData.TextRadius > ROK.esw(31519))
            {
                return CreateArcText(textData, context);
            }
            return CreateRectangleText(textData, context);
        }

        /// <summary>
        /// Builds straight text fitted to the quadrilateral in Point3Dlist in two passes. The first
        /// text shape gets unscaled characters only so its natural size can be measured. The
        /// characters are then regenerated with CharacterScaleX/Y so the glyphs stretch to the box
        /// side lengths. The scaled shape is centred on the box, rotated, given laser parameters
        /// and curve detail. It is then returned plain, arrayed, filled or inverted-filled.
        /// </summary>
        private static IList<IxtadorShape> CreateRectangleText(TextShape textData, IScanProjectContext context)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            // Four entries of Point3Dlist are read by index; a list shorter than the largest index
            // makes the indexer throw.
            Point3D point3D = textData.Point3Dlist[ROK.A(31523)];
            Point3D point3D2 = textData.Point3Dlist[ROK.A(31527)];
            Point3D point3D3 = textData.Point3Dlist[ROK.A(31531)];
            Point3D point3D4 = textData.Point3Dlist[ROK.A(31535)];
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31539));
            // Every vertex has its Y negated, so the box is mirrored top-to-bottom into shape
            // coordinates; both arc methods repeat the same flip.
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D.X, (float) (-point3D.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D2.X, (float) (-point3D2.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D3.X, (float) (-point3D3.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D4.X, (float) (-point3D4.Y)));
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            // The bounding rectangle is taken before the polyline is rotated, so its Center is the
            // unrotated box centre. The text is later moved onto this point and rotated about it.
            bool flag = ixtadorPolyline.Boundary(ixtadorRectangle);
            // Math.Atan2(M12, M11) gives the angle in radians from the two matrix terms. For
            // example, M11 = 1 and M12 = 0 give 0, while M11 = 0 and M12 = 1 give about 1.5708.
            float num = (float) Math.Atan2(textData.M12, textData.M11);
            // num4 combines the X and Y differences between point3D and point3D2 through Math.Pow
            // and Math.Sqrt. It becomes the target width, feeding num8 and later TextBoxWidth.
            float num2 = point3D.X - point3D2.X;
            float num3 = point3D.Y - point3D2.Y;
            float num4 = System.Convert.ToSingle(Math.Sqrt(Math.Pow((double)num2, ROK.esx(31543)) + Math.Pow((double)num3, ROK.esx(31551))));
            // The same measure between point3D and point3D4 gives num7, the target height used for
            // num9 and TextBoxHeight.
            float num5 = point3D.X - point3D4.X;
            float num6 = point3D.Y - point3D4.Y;
            float num7 = System.Convert.ToSingle(Math.Sqrt(Math.Pow((double)num5, ROK.esx(31559)) + Math.Pow((double)num6, ROK.esx(31567))));
            ixtadorPolyline.Rotate((float) num);
            // This first text shape acts only as a measuring probe. Its Boundary, taken after
            // unscaled characters are set, gives the string's natural width and height.
            IxtadorText ixtadorText = ((IxtadorText) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31575))) as IxtadorText;
            ixtadorText.SetReferencePointStyle((ReferencePositionStyle) ROK.A(31579), ROK.A(31583) != 0);
            ixtadorText.LineSpace = textData.LineSpace;
            ixtadorText.LineSpaceStyle = (TextLineSpaceStyle) ROK.A(31587);
            ixtadorText.TextBoxWidth = textData.TextBoxWidth;
            ixtadorText.TextBoxHeight = textData.TextHeight;
            ixtadorText.VerticalAlign = (TextVerticalAlign) textData.VerticalAlign;
            ixtadorText.HorizontalAlign = (TextHorizontalAlign) textData.HorizontalAlign;
            string text = textData.Text;
            List<CharacterSetting> list = new List<CharacterSetting>();
            string @string = text;
            // One CharacterSetting per char of Text, in order; an empty Text yields an empty list.
            for (int i = ROK.A(31591); i < @string.Length; i += ROK.A(31595))
            {
                char character = @string[i];
                CharacterSetting characterSetting = new CharacterSetting();
                characterSetting.Character = character;
                // GetFontFaceName depends only on textData, so every character receives the same
                // face name.
                characterSetting.FontFaceName = GetFontFaceName(textData);
                characterSetting.FontStyle = textData.FontStyle;
                characterSetting.TextHeight = textData.TextHeight;
                characterSetting.HorizontalCharGap = textData.CharacterGap;
                list.Add(characterSetting);
            }
            IList<CharacterSetting> characters = list;
            RtfGenerator rtfGenerator = new RtfGenerator();
            ixtadorText.Text = rtfGenerator.GenerateRtf(characters);
            IxtadorRectangle ixtadorRectangle2 = new IxtadorRectangle();
            // Boundary fills the rectangle passed in; its Width and Height here are the unscaled
            // text extents.
            bool flag2 = ixtadorText.Boundary(ixtadorRectangle2);
            // The scale factors map natural size onto the box. With num4 = 40 and a measured width
            // of 20, num8 = 2; with num7 = 10 and a measured height of 5, num9 = 2.
            float num8 = num4 / ixtadorRectangle2.Width;
            float num9 = num7 / ixtadorRectangle2.Height;
            // The list is cleared and rebuilt rather than edited, so the second pass uses fresh
            // CharacterSetting objects carrying the scale factors.
            list.Clear();
            string @string2 = text;
            for (int j = ROK.A(31599); j < @string2.Length; j += ROK.A(31603))
            {
                char character = @string2[j];
                CharacterSetting characterSetting = new CharacterSetting();
                characterSetting.Character = character;
                characterSetting.FontFaceName = GetFontFaceName(textData);
                characterSetting.FontStyle = textData.FontStyle;
                characterSetting.TextHeight = textData.TextHeight;
                characterSetting.HorizontalCharGap = textData.CharacterGap;
                characterSetting.CharacterScaleX = num8;
                characterSetting.CharacterScaleY = num9;
                list.Add(characterSetting);
            }
            // A second, separate text shape receives the scaled characters and becomes the result.
            // Settings made only on the probe, such as the reference point style, are not copied
            // onto it.
            IxtadorText ixtadorText2 = (IxtadorText) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31607));
            ixtadorText2.LineSpace = textData.LineSpace;
            ixtadorText2.LineSpaceStyle = (TextLineSpaceStyle) ROK.A(31611);
            // A PropertyExtender is created when absent, so the shape has one before the
            // property-setting calls below.
            if (ixtadorText2.Extender == null)
            {
                ixtadorText2.Extender = new PropertyExtender();
            }
            characters = list;
            RtfGenerator rtfGenerator2 = new RtfGenerator();
            ixtadorText2.Text = rtfGenerator2.GenerateRtf(characters);
            IxtadorRectangle ixtadorRectangle3 = new IxtadorRectangle();
            bool flag3 = ixtadorText2.Boundary(ixtadorRectangle3);
            // This offset moves the text centre onto the box centre. A box centre of (10, 5) and a
            // text centre of (2, 1) give a move of (8, 4).
            float num10 = ixtadorRectangle.Center.X - ixtadorRectangle3.Center.X;
            float num11 = ixtadorRectangle.Center.Y - ixtadorRectangle3.Center.Y;
            ixtadorText2.Move(num10, num11);
            // The rotation by -num comes after the move and pivots on the box centre, so the text
            // turns in place rather than around its own origin.
            ixtadorText2.Rotate(-num, ixtadorRectangle.Center);
            LaserMarkParameters laserProperties = textData.LaserProperties;
            // JQJ.A receives the scaled text, not the probe, before any array or hatch is built
            // around it.
            JQJ.A(context, laserProperties, ixtadorText2, ROK.A(31615) != 0);
            // From here ixtadorText refers to the scaled shape; the probe is no longer touched.
            ixtadorText = ixtadorText2;
            SetCurveDetail(ixtadorText, textData.TextCurveDetail);
            // When TextJustfication matches either constant, HorizontalAlign is set on the scaled
            // shape. Other values leave the alignment the factory gave it, since textData's
            // alignment was copied only to the probe.
            if (textData.TextJustfication == ROK.A(31619))
            {
                ixtadorText.HorizontalAlign = (TextHorizontalAlign) ROK.A(31623);
            }
            else if (textData.TextJustfication == ROK.A(31627))
            {
                ixtadorText.HorizontalAlign = (TextHorizontalAlign) ROK.A(31631);
            }
            // After layout, the box size is set to the measured side lengths num7 and num4 rather
            // than to TextHeight or TextBoxWidth.
            ixtadorText.TextBoxHeight = num7;
            ixtadorText.TextBoxWidth = num4;
            // TextFilled 0 means outline text. It is returned alone, or wrapped in a rectangular
            // array when RowCount or ColumnCount exceeds its threshold.
            if (textData.TextFilled == 0)
            {
                if (textData.RowCount > ROK.A(31635) || textData.ColumnCount > ROK.A(31639))
                {
                    // No hatch is passed, so the array's BasicShapeList holds only the text.
                    IxtadorRectangularArray ixtadorRectangularArray = CreateRectangularArray(ixtadorText, textData.RowCount, textData.ColumnCount, textData.RowOffset, textData.ColumnOffset, textData.ArrayAngle, (IxtadorShapeFlags) ROK.A(31643), null);
                    if (ixtadorRectangularArray != null)
                    {
                        ixtadorRectangularArray.ShapeFlag = textData.ArrayShapeFlag;
                        ixtadorRectangularArray.ArrayScanDirection = GetScanDirection(textData);
                        shapes.Add(ixtadorRectangularArray);
                    }
                    return shapes;
                }
                shapes.Add(ixtadorText);
                return shapes;
            }
            else
            {
                // Filled text without inversion goes to CreateFilledText. InvertFilledText
                // matching its constant goes to CreateInvertedFilledText. Any other combination
                // returns the still-empty list.
                if (textData.TextFilled == ROK.A(31647) && textData.InvertFilledText == 0)
                {
                    return CreateFilledText(ixtadorText, textData);
                }
                if (textData.InvertFilledText == ROK.A(31651))
                {
                    shapes = CreateInvertedFilledText(ixtadorText, textData);
                }
                return shapes;
            }
        }

        /// <summary>
        /// Fills the glyph outlines with a hatch whose only boundary is the text. Without
        /// TextOutlineFilled the text gets the flag from ROK.A; with it, the text's laser power is
        /// set to TextOutlinePower. The result is the text then the hatch, or a single array
        /// containing the hatch then the text.
        /// </summary>
        private static IList<IxtadorShape> CreateFilledText(IxtadorText text, TextShape textData)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorHatch ixtadorHatch = (IxtadorHatch)ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31791));
            HatchPattern hatchPattern = textData.HatchPattern;
            ((HatchPatternLine)hatchPattern).Spacing = ROK.esw(31795) / textData.FontResolution;
            IxtadorShapeFlags ixtadorShapeFlags = (IxtadorShapeFlags) ROK.A(31799);
            ixtadorHatch.AddHatchPatterns(hatchPattern);
            ((IxtadorShape) ixtadorHatch).ShapeFlag = ixtadorShapeFlags;
            List<IxtadorShape> list = new List<IxtadorShape>();
            list.Add(text);
            // AddBoundaryShapes receives a fresh list holding only the text.
            ixtadorHatch.AddBoundaryShapes(list);
            if (!textData.TextOutlineFilled)
            {
                ((IxtadorShape) text).ShapeFlag = (IxtadorShapeFlags) ROK.A(31803);
            }
            else
            {
                float textOutlinePower = textData.TextOutlinePower;
                // SetLaserPower changes nothing when the text has no Extender or no
                // LaserProperties entry.
                SetLaserPower((IxtadorShape) text, textOutlinePower);
            }
            SetCurveDetail((IxtadorShape) text, textData.TextCurveDetail);
            // In the array case the hatch is passed along, so only the array is returned. If no
            // array is produced, the text and hatch are returned separately, exactly as in the
            // else branch.
            if (textData.RowCount > ROK.A(31807) || textData.ColumnCount > ROK.A(31811))
            {
                IxtadorRectangularArray ixtadorRectangularArray = CreateRectangularArray((IxtadorShape) text, textData.RowCount, textData.ColumnCount, textData.RowOffset, textData.ColumnOffset, textData.ArrayAngle, (IxtadorShapeFlags) ROK.A(31815), ixtadorHatch);
                if (ixtadorRectangularArray != null)
                {
                    ixtadorRectangularArray.ShapeFlag = textData.ArrayShapeFlag;
                    ixtadorRectangularArray.ArrayScanDirection = GetScanDirection(textData);
                    shapes.Add(ixtadorRectangularArray);
                    return shapes;
                }
                shapes.Add((IxtadorShape) text);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
            else
            {
                shapes.Add((IxtadorShape) text);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
        }

        /// <summary>
        /// Inverted fill. A closed rectangular frame is built around the text's bounding box, grown
        /// by InvertedTextBorder on every side. The frame and the text are then passed together as
        /// boundaries of a single hatch.
        /// </summary>
        private static IList<IxtadorShape> CreateInvertedFilledText(IxtadorText text, TextShape textData)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            float invertedTextBorder = textData.InvertedTextBorder;
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            // The bounding box is taken from the already moved and rotated text. The frame below
            // is built from its LowerLeftPoint, Width and Height, so it follows the box's axes,
            // not the text angle.
            bool flag = text.Boundary(ixtadorRectangle);
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31819));
            // Corners run lower-left, lower-right, upper-right, upper-left. With lower-left (0,
            // 0), width 20, height 10 and border 2, they are (-2, -2), (22, -2), (22, 12), (-2,
            // 12); a negative border shrinks the frame instead.
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X - invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y - invertedTextBorder));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X + ixtadorRectangle.Width + invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y - invertedTextBorder));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X + ixtadorRectangle.Width + invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y + ixtadorRectangle.Height + invertedTextBorder));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X - invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y + ixtadorRectangle.Height + invertedTextBorder));
            ixtadorPolyline.Closed = (ROK.A(31823) != 0);
            // Without outline fill, both frame and text get flags from ROK.A. With it, only the
            // text's laser power changes, and the frame keeps the flags the factory gave it.
            if (!textData.TextOutlineFilled)
            {
                ((IxtadorShape) ixtadorPolyline).ShapeFlag = (IxtadorShapeFlags) ROK.A(31827);
                ((IxtadorShape) text).ShapeFlag = (IxtadorShapeFlags) ROK.A(31831);
            }
            else
            {
                float textOutlinePower = textData.TextOutlinePower;
                SetLaserPower((IxtadorShape) text, textOutlinePower);
            }
            SetCurveDetail((IxtadorShape) text, textData.TextCurveDetail);
            IxtadorHatch ixtadorHatch = (IxtadorHatch) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31835));
            IxtadorShapeFlags ixtadorShapeFlags = (IxtadorShapeFlags) ROK.A(31839);
            // Unlike CreateFilledText, the hatch pattern is used as stored, with no Spacing
            // change.
            ixtadorHatch.AddHatchPatterns(textData.HatchPattern);
            ((IxtadorShape) ixtadorHatch).ShapeFlag = ixtadorShapeFlags;
            List<IxtadorShape> list = new List<IxtadorShape>();
            list.Add(ixtadorPolyline);
            list.Add(text);
            ixtadorHatch.AddBoundaryShapes(list);
            // The array holds the hatch and text but not the frame. Without an array, the order is
            // frame, text, hatch.
            if (textData.RowCount > ROK.A(31843) || textData.ColumnCount > ROK.A(31847))
            {
                IxtadorRectangularArray ixtadorRectangularArray = CreateRectangularArray((IxtadorShape) text, textData.RowCount, textData.ColumnCount, textData.RowOffset, textData.ColumnOffset, textData.ArrayAngle, (IxtadorShapeFlags) ROK.A(31851), ixtadorHatch);
                if (ixtadorRectangularArray != null)
                {
                    ixtadorRectangularArray.ShapeFlag = textData.ArrayShapeFlag;
                    ixtadorRectangularArray.ArrayScanDirection = GetScanDirection(textData);
                    shapes.Add(ixtadorRectangularArray);
                    return shapes;
                }
                shapes.Add(ixtadorPolyline);
                shapes.Add(text);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
            else
            {
                shapes.Add(ixtadorPolyline);
                shapes.Add(text);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
        }

        /// <summary>
        /// Chooses the arc layout by FontType: the one value matching the constant uses
        /// CreateScaledCurvedText, and every other value uses CreateCurvedText.
        /// </summary>
        private static IList<IxtadorShape> CreateArcText(TextShape textData, IScanProjectContext context)
        {
            string text = textData.Text;
            if (textData.FontType == ROK.A(31903))
            {
                return CreateScaledCurvedText(text, textData, context);
            }
            return CreateCurvedText(text, textData, context);
        }

        /// <summary>
        /// Lays the text along an elliptical arc whose radius is TextRadius. Glyph size comes from
        /// CharacterScaleX/Y set to TextWidth/TextHeight over a constant base height. The arc
        /// centre is derived from the rotated corner polyline. The laid-out text is moved onto the
        /// box centre and rotated back. It is then returned plain, arrayed with a copy of the arc,
        /// filled with the arc appended, or inverted-filled.
        /// </summary>
        private static IList<IxtadorShape> CreateCurvedText(string text, TextShape textData, IScanProjectContext context)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            // Alignment, conversion mode and line spacing are configured first. The Path is
            // assigned only once the arc exists.
            IxtadorPathText ixtadorPathText = (IxtadorPathText) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31907));
            ixtadorPathText.HorizontalAlign = (TextHorizontalAlign) ROK.A(31911);
            ixtadorPathText.TextDataConversionMode = (TtfConversionMode) ROK.A(31915);
            ixtadorPathText.LineSpace = textData.LineSpace;
            ixtadorPathText.LineSpaceStyle = (TextLineSpaceStyle) ROK.A(31919);
            if (ixtadorPathText.Extender == null)
            {
                ixtadorPathText.Extender = new PropertyExtender();
            }
            Point3D point3D = textData.Point3Dlist[ROK.A(31923)];
            Point3D point3D2 = textData.Point3Dlist[ROK.A(31927)];
            Point3D point3D3 = textData.Point3Dlist[ROK.A(31931)];
            Point3D point3D4 = textData.Point3Dlist[ROK.A(31935)];
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31939));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D.X, (float) (-point3D.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D2.X, (float) (-point3D2.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D3.X, (float) (-point3D3.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D4.X, (float) (-point3D4.Y)));
            float num = (float) Math.Atan2((double) textData.M12, (double) textData.M11);
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            // The rectangle comes from the unrotated polyline; its Center is the target of the
            // final move.
            bool flag = ixtadorPolyline.Boundary(ixtadorRectangle);
            ixtadorPolyline.Rotate(num);
            IxtadorRectangle ixtadorRectangle2 = new IxtadorRectangle();
            bool flag2 = ixtadorPolyline.Boundary(ixtadorRectangle2);
            // The arc centre X is the sum of two vertices' X divided by a constant, and Y is built
            // the same way. Both read the polyline after Rotate, so they follow the rotated box.
            float num2 = (ixtadorPolyline.Vertices[ROK.A(31943)].X + ixtadorPolyline.Vertices[ROK.A(31947)].X) / ROK.esw(31951);
            float num3 = (ixtadorPolyline.Vertices[ROK.A(31955)].Y + ixtadorPolyline.Vertices[ROK.A(31959)].Y) / ROK.esw(31963);
            List<CharacterSetting> list = new List<CharacterSetting>();
            for (int i = ROK.A(31967); i < text.Length; i += ROK.A(31975))
            {
                char character = text[i];
                CharacterSetting characterSetting = new CharacterSetting();
                characterSetting.Character = character;
                characterSetting.FontFaceName = GetFontFaceName(textData);
                characterSetting.FontStyle = textData.FontStyle;
                // The base TextHeight is a constant, while the requested TextHeight and TextWidth
                // go into CharacterScaleY and CharacterScaleX, so the scale factors carry the
                // size.
                characterSetting.TextHeight = ROK.esw(31971);
                characterSetting.CharacterScaleY = textData.TextHeight;
                characterSetting.CharacterScaleX = textData.TextWidth;
                characterSetting.HorizontalCharGap = textData.CharacterGap;
                list.Add(characterSetting);
            }
            IList<CharacterSetting> characters = list;
            RtfGenerator rtfGenerator = new RtfGenerator();
            ixtadorPathText.Text = rtfGenerator.GenerateRtf(characters);
            // The arc is the baseline path. MajorLength is TextRadius, and the minor axis follows
            // from RatioMinorMajor.
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(31979));
            ixtadorEllipticalArc.StartAngle = ROK.esw(31983);
            ixtadorEllipticalArc.SweepAngle = ROK.esw(31987);
            float num4 = num2;
            // Centre Y is num3 divided by a constant, minus TextRadius. If that quotient is 30 and
            // TextRadius is 25, the centre sits at Y = 5.
            float num5 = num3 / ROK.esw(32003) - textData.TextRadius;
            float y = ROK.esw(31999);
            ixtadorEllipticalArc.CenterPoint.X = num4;
            ixtadorEllipticalArc.CenterPoint.Y = num5;
            ixtadorEllipticalArc.CenterPoint.Z = y;
            ixtadorEllipticalArc.MajorLength = (float) textData.TextRadius;
            ixtadorEllipticalArc.RatioMinorMajor = ROK.esw(32007);
            ixtadorEllipticalArc.Manipulator = ShapeFactory.GetManipulator((IxtadorManipulatorType) ROK.A(32011));
            ixtadorPathText.Path = ixtadorEllipticalArc;
            ixtadorPathText.TextDirection = (PathTextDirection) ROK.A(32015);
            ixtadorPathText.TextAlign = (PathTextAlign) ROK.A(32019);
            ((IxtadorShape) ixtadorEllipticalArc).ShapeFlag = (IxtadorShapeFlags) ROK.A(32023);
            // The start offset from GetStartOffset scales with TextRadius, so doubling the radius
            // doubles the offset.
            float num6 = GetStartOffset(textData, ixtadorPathText);
            ixtadorPathText.StartOffset = num6;
            IxtadorRectangle ixtadorRectangle3 = new IxtadorRectangle();
            // The text's position depends on Path and StartOffset, so both must be set before this
            // measurement used for centring.
            bool flag3 = ixtadorPathText.Boundary(ixtadorRectangle3);
            float num7 = ixtadorRectangle.Center.X - ixtadorRectangle3.Center.X;
            float num8 = ixtadorRectangle.Center.Y - ixtadorRectangle3.Center.Y;
            ixtadorPathText.Move(num7, num8);
            // The rotation pivots on the unrotated box centre, after the move.
            ixtadorPathText.Rotate(-num, ixtadorRectangle.Center);
            ixtadorPathText.Associativity = (ROK.A(32027) != 0);
            LaserMarkParameters laserProperties = textData.LaserProperties;
            JQJ.A(context, laserProperties, ixtadorPathText, ROK.A(32031) != 0);
            // In the outline case curve detail is set here; in the filled cases the helper methods
            // set it.
            if (textData.TextFilled == 0)
            {
                SetCurveDetail((IxtadorShape) ixtadorPathText, textData.TextCurveDetail);
                if (textData.RowCount > ROK.A(32035) || textData.ColumnCount > ROK.A(32039))
                {
                    IxtadorRectangularArray ixtadorRectangularArray = CreateRectangularArray((IxtadorShape) ixtadorPathText, textData.RowCount, textData.ColumnCount, textData.RowOffset, textData.ColumnOffset, textData.ArrayAngle, (IxtadorShapeFlags) ROK.A(32043), null);
                    if (ixtadorRectangularArray != null)
                    {
                        ixtadorRectangularArray.ShapeFlag = textData.ArrayShapeFlag;
                        ixtadorRectangularArray.ArrayScanDirection = GetScanDirection(textData);
                        // The array branch returns a Clone of the arc ahead of the array, not the
                        // arc object used as the path. Nothing is added if CreateRectangularArray
                        // returns null.
                        shapes.Add(ixtadorEllipticalArc.Clone());
                        shapes.Add(ixtadorRectangularArray);
                    }
                }
                else
                {
                    shapes.Add(ixtadorPathText);
                }
            }
            else if (textData.TextFilled == ROK.A(32047) && textData.InvertFilledText == 0)
            {
                // The shapes from CreateFilledPathText come first, and the arc object itself is
                // appended last.
                foreach (IxtadorShape current in CreateFilledPathText(ixtadorPathText, textData, context))
                {
                    shapes.Add(current);
                }
                shapes.Add(ixtadorEllipticalArc);
            }
            else if (textData.InvertFilledText == ROK.A(32051))
            {
                // The inverted branch adds only the helper's shapes, without the arc.
                foreach (IxtadorShape current2 in CreateInvertedFilledPathText(ixtadorPathText, textData, context))
                {
                    shapes.Add(current2);
                }
            }
            return shapes;
        }

        /// <summary>
        /// Arc variant used for one FontType. Characters get TextHeight directly, and the arc is
        /// centred on constants. A two-pass Y scale makes the laid-out text height match
        /// TextHeight. Only TextFilled 0 adds shapes, and the array branch returns the arc then the
        /// array without setting a scan direction.
        /// </summary>
        private static IList<IxtadorShape> CreateScaledCurvedText(string text, TextShape textData, IScanProjectContext context)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorPathText ixtadorPathText = (IxtadorPathText) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32195));
            ixtadorPathText.LineSpaceStyle = (TextLineSpaceStyle) ROK.A(32199);
            ixtadorPathText.LineSpace = textData.LineSpace;
            ixtadorPathText.HorizontalAlign = (TextHorizontalAlign) ROK.A(32203);
            if (ixtadorPathText.Extender == null)
            {
                ixtadorPathText.Extender = new PropertyExtender();
            }
            Point3D point3D = textData.Point3Dlist[ROK.A(32207)];
            Point3D point3D2 = textData.Point3Dlist[ROK.A(32211)];
            Point3D point3D3 = textData.Point3Dlist[ROK.A(32215)];
            Point3D point3D4 = textData.Point3Dlist[ROK.A(32219)];
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32223));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D.X, (float) (-point3D.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D2.X, (float) (-point3D2.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D3.X, (float) (-point3D3.Y)));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint((float) point3D4.X, (float) (-point3D4.Y)));
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            bool flag = ixtadorPolyline.Boundary(ixtadorRectangle);
            float num7 = (float) Math.Atan2((double) textData.M12, (double) textData.M11);
            ixtadorPolyline.Rotate(num7);
            float textWidth = textData.TextWidth;
            float textHeight = textData.TextHeight;
            // The initial Y scale num8 is a constant, and the X scale num9 keeps the
            // width-to-height ratio. TextWidth 6 and TextHeight 3 give num9 = 2 × num8.
            float num8 = ROK.esw(32259);
            float num9 = num8 * textWidth / textHeight;
            List<CharacterSetting> list = new List<CharacterSetting>();
            for (int i = ROK.A(32263); i < text.Length; i += ROK.A(32267))
            {
                char character = text[i];
                CharacterSetting characterSetting = new CharacterSetting();
                characterSetting.Character = character;
                characterSetting.FontFaceName = GetFontFaceName(textData);
                characterSetting.FontStyle = textData.FontStyle;
                characterSetting.TextHeight = textData.TextHeight;
                characterSetting.HorizontalCharGap = textData.CharacterGap;
                characterSetting.CharacterScaleX = num9;
                characterSetting.CharacterScaleY = num8;
                list.Add(characterSetting);
            }
            IList<CharacterSetting> characters = list;
            RtfGenerator rtfGenerator = new RtfGenerator();
            ixtadorPathText.Text = rtfGenerator.GenerateRtf(characters);
            // The arc is centred on constants, not on the box; the later Move brings the measured
            // text onto the box centre wherever the arc sits.
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32271));
            ixtadorEllipticalArc.StartAngle = ROK.esw(32275);
            ixtadorEllipticalArc.SweepAngle = ROK.esw(32279);
            ixtadorEllipticalArc.CenterPoint.X = ROK.esw(32283);
            ixtadorEllipticalArc.CenterPoint.Y = ROK.esw(32287);
            ixtadorEllipticalArc.CenterPoint.Z = ROK.esw(32291);
            ixtadorEllipticalArc.MajorLength = (float) textData.TextRadius;
            ixtadorEllipticalArc.RatioMinorMajor = ROK.esw(32295);
            ixtadorEllipticalArc.Manipulator = ShapeFactory.GetManipulator((IxtadorManipulatorType) ROK.A(32299));
            ixtadorPathText.Path = ixtadorEllipticalArc;
            ixtadorPathText.TextDirection = (PathTextDirection) ROK.A(32303);
            ixtadorPathText.TextAlign = (PathTextAlign) ROK.A(32307);
            ((IxtadorShape) ixtadorEllipticalArc).ShapeFlag = (IxtadorShapeFlags) ROK.A(32311);
            // StartOffset is set before measuring because it changes where the text is laid out.
            ixtadorPathText.StartOffset = GetStartOffset(textData, ixtadorPathText);
            IxtadorRectangle ixtadorRectangle2 = new IxtadorRectangle();
            bool flag2 = ixtadorPathText.Boundary(ixtadorRectangle2);
            // Second pass: ScaleY becomes TextHeight over the measured height. TextHeight 10 and a
            // measured height of 4 give 2.5; ScaleX stays at num9.
            num8 = textHeight / ixtadorRectangle2.Height;
            // The loop edits the CharacterSetting objects inside list, and characters refers to
            // that same list, so the RTF regenerated next picks up the new scale.
            foreach (CharacterSetting characterSetting in list)
            {
                characterSetting.CharacterScaleY = num8;
            }
            ixtadorPathText.Text = rtfGenerator.GenerateRtf(characters);
            // Re-measured after rescaling; the centring move uses this second measurement.
            ixtadorRectangle2 = new IxtadorRectangle();
            flag2 = ixtadorPathText.Boundary(ixtadorRectangle2);
            float num10 = ixtadorRectangle.Center.X - ixtadorRectangle2.Center.X;
            float num11 = ixtadorRectangle.Center.Y - ixtadorRectangle2.Center.Y;
            ixtadorPathText.Move(num10, num11);
            ixtadorPathText.Rotate(-num7, ixtadorRectangle.Center);
            ixtadorPathText.Associativity = (ROK.A(32315) != 0);
            LaserMarkParameters laserProperties = textData.LaserProperties;
            JQJ.A(context, laserProperties, ixtadorPathText, ROK.A(32319) != 0);
            if (textData.TextFilled == 0)
            {
                SetCurveDetail((IxtadorShape) ixtadorPathText, textData.TextCurveDetail);
                // A null array adds nothing; otherwise the arc is added first, then the array with
                // ArrayShapeFlag.
                if (textData.RowCount > ROK.A(32323) || textData.ColumnCount > ROK.A(32327))
                {
                    IxtadorRectangularArray ixtadorRectangularArray = CreateRectangularArray((IxtadorShape) ixtadorPathText, textData.RowCount, textData.ColumnCount, textData.RowOffset, textData.ColumnOffset, textData.ArrayAngle, (IxtadorShapeFlags) ROK.A(32331), null);
                    if (ixtadorRectangularArray != null)
                    {
                        shapes.Add(ixtadorEllipticalArc);
                        ixtadorRectangularArray.ShapeFlag = textData.ArrayShapeFlag;
                        shapes.Add(ixtadorRectangularArray);
                    }
                }
                else
                {
                    shapes.Add(ixtadorPathText);
                }
            }
            return shapes;
        }

        /// <summary>
        /// Path-text counterpart of CreateFilledText: a hatch bounded by the path text, with
        /// spacing from FontResolution and the same outline flag or power choice.
        /// </summary>
        private static IList<IxtadorShape> CreateFilledPathText(IxtadorPathText pathText, TextShape textData, IScanProjectContext context)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorHatch ixtadorHatch = (IxtadorHatch)ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32459));
            HatchPattern hatchPattern = textData.HatchPattern;
            ((HatchPatternLine)hatchPattern).Spacing = ROK.esw(32463) / textData.FontResolution;
            IxtadorShapeFlags ixtadorShapeFlags = (IxtadorShapeFlags) ROK.A(32467);
            ixtadorHatch.AddHatchPatterns(hatchPattern);
            ((IxtadorShape) ixtadorHatch).ShapeFlag = ixtadorShapeFlags;
            List<IxtadorShape> list = new List<IxtadorShape>();
            list.Add(pathText);
            ixtadorHatch.AddBoundaryShapes(list);
            if (!textData.TextOutlineFilled)
            {
                ((IxtadorShape) pathText).ShapeFlag = (IxtadorShapeFlags) ROK.A(32471);
            }
            else
            {
                float textOutlinePower = textData.TextOutlinePower;
                SetLaserPower((IxtadorShape) pathText, textOutlinePower);
            }
            SetCurveDetail((IxtadorShape) pathText, textData.TextCurveDetail);
            if (textData.RowCount > ROK.A(32475) || textData.ColumnCount > ROK.A(32479))
            {
                // Uses the TextShape overload, which reads the row and column counts, offsets and
                // ArrayAngle from textData itself.
                IxtadorRectangularArray ixtadorRectangularArray = CreateRectangularArray((IxtadorShape) pathText, textData, (IxtadorShapeFlags) ROK.A(32483), ixtadorHatch);
                if (ixtadorRectangularArray != null)
                {
                    ixtadorRectangularArray.ShapeFlag = textData.ArrayShapeFlag;
                    ixtadorRectangularArray.ArrayScanDirection = GetScanDirection(textData);
                    shapes.Add(ixtadorRectangularArray);
                    return shapes;
                }
                shapes.Add((IxtadorShape) pathText);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
            else
            {
                shapes.Add((IxtadorShape) pathText);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
        }

        /// <summary>
        /// Inverted fill for path text, step for step like CreateInvertedFilledText. It builds a
        /// closed frame around the text's bounding box grown by InvertedTextBorder, and both frame
        /// and text bound one hatch.
        /// </summary>
        private static IList<IxtadorShape> CreateInvertedFilledPathText(IxtadorPathText pathText, TextShape textData, IScanProjectContext context)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            float invertedTextBorder = textData.InvertedTextBorder;
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            bool flag = pathText.Boundary(ixtadorRectangle);
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32487));
            // Corners run lower-left, lower-right, upper-right, upper-left around the box, each
            // pushed out by the border.
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X - invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y - invertedTextBorder));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X + ixtadorRectangle.Width + invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y - invertedTextBorder));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X + ixtadorRectangle.Width + invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y + ixtadorRectangle.Height + invertedTextBorder));
            ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X - invertedTextBorder, ixtadorRectangle.LowerLeftPoint.Y + ixtadorRectangle.Height + invertedTextBorder));
            ixtadorPolyline.Closed = (ROK.A(32491) != 0);
            if (!textData.TextOutlineFilled)
            {
                ((IxtadorShape) ixtadorPolyline).ShapeFlag = (IxtadorShapeFlags) ROK.A(32495);
                ((IxtadorShape) pathText).ShapeFlag = (IxtadorShapeFlags) ROK.A(32499);
            }
            else
            {
                float textOutlinePower = textData.TextOutlinePower;
                SetLaserPower((IxtadorShape) pathText, textOutlinePower);
            }
            SetCurveDetail((IxtadorShape) pathText, textData.TextCurveDetail);
            IxtadorHatch ixtadorHatch = (IxtadorHatch) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32503));
            IxtadorShapeFlags ixtadorShapeFlags = (IxtadorShapeFlags) ROK.A(32507);
            ixtadorHatch.AddHatchPatterns(textData.HatchPattern);
            ((IxtadorShape) ixtadorHatch).ShapeFlag = ixtadorShapeFlags;
            List<IxtadorShape> list = new List<IxtadorShape>();
            list.Add(ixtadorPolyline);
            list.Add(pathText);
            ixtadorHatch.AddBoundaryShapes(list);
            // The array holds the hatch and path text. Otherwise the order is frame, path text,
            // hatch.
            if (textData.RowCount > ROK.A(32511) || textData.ColumnCount > ROK.A(32515))
            {
                IxtadorRectangularArray ixtadorRectangularArray = CreateRectangularArray((IxtadorShape) pathText, textData.RowCount, textData.ColumnCount, textData.RowOffset, textData.ColumnOffset, textData.ArrayAngle, (IxtadorShapeFlags) ROK.A(32519), ixtadorHatch);
                if (ixtadorRectangularArray != null)
                {
                    ixtadorRectangularArray.ShapeFlag = textData.ArrayShapeFlag;
                    ixtadorRectangularArray.ArrayScanDirection = GetScanDirection(textData);
                    shapes.Add(ixtadorRectangularArray);
                    return shapes;
                }
                shapes.Add(ixtadorPolyline);
                shapes.Add(pathText);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
            else
            {
                shapes.Add(ixtadorPolyline);
                shapes.Add(pathText);
                shapes.Add(ixtadorHatch);
                return shapes;
            }
        }

        /// <summary>
        /// Returns TextRadius times a constant converted to float, so the offset grows linearly
        /// with the radius; pathText is not read.
        /// </summary>
        private static float GetStartOffset(TextShape textData, IxtadorPathText pathText)
        {
            float num = System.Convert.ToSingle(ROK.esx(32575));
            return textData.TextRadius * num;
        }

        /// <summary>
        /// Centres text on the arc. num is path-text length over TextRadius; it is divided by a
        /// constant and subtracted from another constant. The difference is multiplied back by
        /// TextRadius, so longer text gets a smaller start offset.
        /// </summary>
        private static float GetCenteredStartOffset(TextShape textData, IxtadorPathText pathText)
        {
            float num = TextUtil.GetLengthOfPathText(pathText) / textData.TextRadius;
            float num2 = System.Convert.ToSingle(ROK.esx(32583) - num / ROK.esw(32591));
            return textData.TextRadius * num2;
        }

        /// <summary>
        /// Per-line variant. The effective radius shrinks by lineIndex × LineSpace, and both the
        /// length ratio and the returned offset use that radius. TextRadius 50, LineSpace 5 and
        /// lineIndex 2 give a radius of 40.
        /// </summary>
        private static float GetCenteredStartOffset(TextShape textData, IxtadorPathText pathText, int lineIndex)
        {
            float lengthOfPathText = TextUtil.GetLengthOfPathText(pathText);
            float num = textData.TextRadius - (float) lineIndex * textData.LineSpace;
            float num2 = lengthOfPathText / num;
            float num3 = System.Convert.ToSingle(ROK.esx(32595) - num2 / ROK.esw(32603));
            return num * num3;
        }

        /// <summary>
        /// Returns null unless rowCount or columnCount exceeds its threshold, so callers must
        /// handle null. A non-null hatch goes into BasicShapeList before the shape. Every caller in
        /// this class overwrites the shapeFlag set here with ArrayShapeFlag.
        /// </summary>
        internal static IxtadorRectangularArray CreateRectangularArray(IxtadorShape shape, int rowCount, int columnCount, float rowOffset, float columnOffset, float arrayAngle, IxtadorShapeFlags shapeFlag, IxtadorHatch hatch)
        {
            IxtadorRectangularArray result = null;
            if (rowCount > ROK.A(32607) || columnCount > ROK.A(32611))
            {
                result = (IxtadorRectangularArray) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32615));
                if (hatch != null)
                {
                    result.BasicShapeList.Add(hatch);
                }
                result.BasicShapeList.Add(shape);
                result.RowCount = rowCount;
                result.ColumnCount = columnCount;
                result.RowOffset = rowOffset;
                result.ColumnOffset = columnOffset;
                result.ArrayAngle = arrayAngle;
                result.ShapeFlag = shapeFlag;
            }
            return result;
        }

        /// <summary>
        /// Same construction as the other overload, but the counts, offsets and angle are read from
        /// textData.
        /// </summary>
        internal static IxtadorRectangularArray CreateRectangularArray(IxtadorShape shape, TextShape textData, IxtadorShapeFlags shapeFlag, IxtadorHatch hatch)
        {
            IxtadorRectangularArray result = null;
            int rowCount = textData.RowCount;
            int columnCount = textData.ColumnCount;
            float rowOffset = textData.RowOffset;
            float columnOffset = textData.ColumnOffset;
            float arrayAngle = textData.ArrayAngle;
            if (rowCount > ROK.A(32619) || columnCount > ROK.A(32623))
            {
                result = (IxtadorRectangularArray) ShapeFactory.CreateShape((IxtadorShapeType) ROK.A(32627));
                if (hatch != null)
                {
                    result.BasicShapeList.Add(hatch);
                }
                result.BasicShapeList.Add(shape);
                result.RowCount = rowCount;
                result.ColumnCount = columnCount;
                result.RowOffset = rowOffset;
                result.ColumnOffset = columnOffset;
                result.ArrayAngle = arrayAngle;
                result.ShapeFlag = shapeFlag;
            }
            return result;
        }

        /// <summary>
        /// Sets Power on the LaserProperties stored in the shape's Extender under
        /// LaserPropertiesPropertyName. It does nothing when there is no Extender or the entry is
        /// null, and the cast throws InvalidCastException for any other stored type.
        /// </summary>
        public static void SetLaserPower(IxtadorShape shape, float power)
        {
            if (shape.Extender != null)
            {
                LaserProperties laserProperties = (LaserProperties) shape.Extender.GetProperty(LaserProperties.LaserPropertiesPropertyName);
                if (laserProperties != null)
                {
                    laserProperties.Power = power;
                }
            }
        }

        /// <summary>
        /// Stores a value in the shape's Extender under the key from QOK.A, creating the Extender
        /// and registering the key when missing. The stored value is derived from the bounding-box
        /// diagonal; when Boundary returns false, nothing is set and the key stays registered with
        /// null.
        /// </summary>
        private static void SetCurveDetail(IxtadorShape shape, float curveDetail)
        {
            float val = curveDetail / ROK.esw(32631);
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            if (shape.Extender == null)
            {
                shape.Extender = new PropertyExtender();
            }
            // The registration check keeps a second call on the same shape from registering the
            // key twice.
            if (!shape.Extender.IsPropertyRegistered(QOK.A(81850)))
            {
                shape.Extender.RegisterProperty(QOK.A(81850), null);
            }
            if (shape.Boundary(ixtadorRectangle))
            {
                // The diagonal is multiplied by a constant. Width 3 and height 4 give a diagonal
                // of 5, so the value is 5 times that factor.
                val = (float) Math.Sqrt((double)(ixtadorRectangle.Width * ixtadorRectangle.Width + ixtadorRectangle.Height * ixtadorRectangle.Height)) * ROK.esw(32635);
                // One particular computed value is swapped for another constant before it is
                // stored.
                val = ((val == ROK.esw(32639)) ? ROK.esw(32643) : val);
                shape.Extender.SetProperty(QOK.A(81850), val);
            }
        }

        /// <summary>
        /// Starts from a default direction and replaces it when RasterScanDir is 0 or equals the
        /// constant from ROK.A; any other value keeps the default.
        /// </summary>
        private static RectangularArrayScanningDirection GetScanDirection(TextShape textData)
        {
            RectangularArrayScanningDirection result = (RectangularArrayScanningDirection) ROK.A(32647);
            if (textData.RasterScanDir == 0)
            {
                result = (RectangularArrayScanningDirection) ROK.A(32651);
            }
            else if (textData.RasterScanDir == ROK.A(32655))
            {
                result = (RectangularArrayScanningDirection) ROK.A(32659);
            }
            return result;
        }

        /// <summary>
        /// For one FontType, maps certain font names to replacement face names. Any other FontType,
        /// or a name matching no entry, returns FontName unchanged in its original case.
        /// </summary>
        static string GetFontFaceName(TextShape textData)
        {
            if (textData.FontType == ROK.A(32663))
            {
                // Upper-casing makes the lookup ignore case, so "abc" and "ABC" match the same
                // entry; a null FontName throws NullReferenceException here.
                string text = textData.FontName.ToUpper();
                // OOK.A turns the upper-cased name into a uint. The nested comparisons against
                // ROK.A constants narrow it to one candidate, and an exact string comparison with
                // a QOK.A value confirms the match before the replacement is returned.
                uint num = OOK.A(text);
                if (num <= (uint)ROK.A(32667))
                {
                    if (num <= (uint)ROK.A(32671))
                    {
                        if (num != (uint)ROK.A(32675))
                        {
                            if (num != (uint)ROK.A(32679))
                            {
                                if (num == (uint)ROK.A(32683))
                                {
                                    if (text == QOK.A(178231))
                                    {
                                        return QOK.A(178435);
                                    }
                                }
                                return textData.FontName;
                            }
                            if (text == QOK.A(178259))
                            {
                                return QOK.A(178491);
                            }
                            return textData.FontName;
                        }
                        else
                        {
                            if (text == QOK.A(178308))
                            {
                                return QOK.A(178582);
                            }
                            return textData.FontName;
                        }
                    }
                    else if (num != (uint)ROK.A(32687))
                    {
                        if (num != (uint)ROK.A(32691))
                        {
                            if (num == (uint)ROK.A(32695))
                            {
                                if (text == QOK.A(178287))
                                {
                                    return QOK.A(178547);
                                }
                            }
                            return textData.FontName;
                        }
                        if (text == QOK.A(178334))
                        {
                            return QOK.A(178636);
                        }
                        return textData.FontName;
                    }
                    else
                    {
                        if (text == QOK.A(178274))
                        {
                            return QOK.A(178520);
                        }
                        return textData.FontName;
                    }
                }
                else if (num <= (uint)ROK.A(32699))
                {
                    if (num != (uint)ROK.A(32703))
                    {
                        if (num != (uint)ROK.A(32707))
                        {
                            if (num == (uint)ROK.A(32711))
                            {
                                if (text == QOK.A(178343))
                                {
                                    return QOK.A(178659);
                                }
                            }
                            return textData.FontName;
                        }
                        if (text == QOK.A(178190))
                        {
                            return QOK.A(178352);
                        }
                        return textData.FontName;
                    }
                    else
                    {
                        if (text == QOK.A(178205))
                        {
                            return QOK.A(178381);
                        }
                        return textData.FontName;
                    }
                }
                else if (num != (uint)ROK.A(32715))
                {
                    if (num != (uint)ROK.A(32719))
                    {
                        if (num == (uint)ROK.A(32723))
                        {
                            if (text == QOK.A(178321))
                            {
                                return QOK.A(178609);
                            }
                        }
                        return textData.FontName;
                    }
                    if (text == QOK.A(178246))
                    {
                        return QOK.A(178464);
                    }
                    return textData.FontName;
                }
                else
                {
                    if (text == QOK.A(178222))
                    {
                        return QOK.A(178412);
                    }
                    return textData.FontName;
                }
            }
            else
            {
                // Any FontType other than the constant skips the mapping entirely.
                return textData.FontName;
            }
        }
    }

}
