/*
 * Converts program shapes such as text, barcodes, arcs, circles, Bézier paths, hatches and spirals
 * into flat lists of Dot, Line and Polyline primitives placed at one z height. Most public methods
 * build the matching Ixtador framework shape from the program shape's properties, then hand it to
 * the three-argument ExplodeDeclarableShape, which runs ShapeExplode.Explode and passes each
 * resulting primitive to the four-argument overload for conversion. The dynamic text methods
 * instead fill a parameter body for an instance ShapeExplode, and the per-character method renders
 * glyphs itself. No state is shared between calls, and every method logs its inputs and locals
 * through Logger.Exception before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Forms;
using WelveVex.Extension.Properties;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace WelveVex.Extension.Algorithm
{
	/// <summary>
	/// Static class with no fields, so its methods share no state and need no set-up or particular
	/// call order; each call builds its own framework shape and returns a new result collection.
	/// </summary>
	public static class ShapeExplodeHelper
	{

		#region private member
        /// <summary>
        /// Explode a dot, line, polyline or elliptical arc shape.
        /// </summary>
        static void ExplodeDeclarableShape(IxtadorShape shape, float z, float maxSegmentationError, Collection<ShapeBase> result)
        {
            // All locals are declared before the try block so the catch can hand them to
            // Logger.Exception; any still at null or default show how far the conversion got
            // before it failed.
            var shapeType = default(IxtadorShapeType);
            IxtadorDot dot = null;
            Dot newDot = null;
            IxtadorLine line = null;
            Line newLine = null;
            IxtadorPolyline polyline = null;
            Polyline points = null;
            ShapeExplodeResult explodResult = default(ShapeExplodeResult);
            IxtadorPolyline arcPolyline = null;
            Polyline arcPoints = null;
            try
            {
                // Only the four cases below add anything to result; a primitive of any other type
                // falls through the switch, adds nothing and raises no error.
                shapeType = shape.GetShapeType();
                switch (shapeType)
                {
                    case IxtadorShapeType.Dot:
                        {
                            // The cast relies on GetShapeType agreeing with the runtime type; if
                            // they disagree, dot is null and the next line throws, which the catch
                            // logs and rethrows.
                            dot = shape as IxtadorDot;
                            // The z argument replaces any height the source shape carries, so a
                            // dot at (3, 4) exploded with z 1.5 becomes Dot(3, 4, 1.5).
                            newDot = new Dot() { X = dot.X, Y = dot.Y, Z = z };
                            result.Add(newDot);
                            break;
                        }
                    case IxtadorShapeType.Line:
                        {
                            line = shape as IxtadorLine;
                            // P0 becomes Start and P1 becomes End, so the line keeps its
                            // direction; both ends get the same z argument.
                            newLine = new Line
                            {
                                Start = new Point(line.P0.X, line.P0.Y, z),
                                End = new Point(line.P1.X, line.P1.Y, z)
                            };
                            result.Add(newLine);
                            break;
                        }
                    case IxtadorShapeType.Polyline:
                        {
                            polyline = shape as IxtadorPolyline;
                            points = new Polyline();
                            // Points are copied in their original order, each with its height
                            // replaced by z; a polyline with no points still adds an empty
                            // Polyline to result.
                            foreach (var p in polyline.Points)
                            {
                                points.Points.Add(new Point(p.X, p.Y, z));
                            }
                            // The closed flag is carried over so a closed outline keeps its
                            // closing segment after conversion.
                            points.IsClosed = polyline.IsClosed;
                            result.Add(points);
                            break;
                        }
                    case IxtadorShapeType.EllipticalArc:
                        {
                            // Only the first shape of the arc explosion is used, and it is cast to
                            // IxtadorPolyline. Any further shapes are ignored. If the explosion
                            // returns nothing, the arc contributes nothing and no error is raised.
                            explodResult = ShapeExplode.Explode(shape as IxtadorEllipticalArc, ExplodeOption.MaxError, true, maxSegmentationError);
                            if (explodResult.Shapes.Count > 0)
                            {
                                arcPolyline = explodResult.Shapes[0] as IxtadorPolyline;
                                arcPoints = new Polyline();
                                foreach (var p in arcPolyline.Points)
                                {
                                    arcPoints.Points.Add(new Point(p.X, p.Y, z));
                                }
                                arcPoints.IsClosed = arcPolyline.IsClosed;
                                result.Add(arcPoints);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Logger.Exception receives the inputs and every local, and the bare throw
                // rethrows the original exception with its stack trace, so callers see the real
                // failure rather than a wrapper.
                Logger.Exception(ex, shape, z, maxSegmentationError, result, dot, newDot, line, newLine, shapeType, polyline, points, explodResult, arcPolyline, arcPoints);
                throw;
            }
        }

        /// <summary>
        /// This overload first explodes any Ixtador shape into primitives and then converts each one
        /// with the overload above, all at the same z. On success it returns a new collection,
        /// which is empty when the explosion yields no convertible primitives.
        /// </summary>
        static Collection<ShapeBase> ExplodeDeclarableShape(IxtadorShape shape, float z, float maxSegmentationError)
        {
            Collection<ShapeBase> result = null;
            IEnumerator<IxtadorShape> e = null;
            try
            {
                // The result collection is created before the explosion runs so that, on failure,
                // the catch can log whatever primitives were appended so far.
                result = new Collection<ShapeBase>();
                // The framework explodes the whole shape first; each primitive it yields,
                // including any elliptical arc, is then converted by the four-argument overload,
                // which appends to the shared result rather than returning its own collection.
                e = ShapeExplode.Explode(shape, ExplodeOption.MaxError, true, maxSegmentationError).Shapes.GetEnumerator();
                try
                {
                    // The hand-written enumerator loop behaves like foreach: the finally block
                    // disposes the enumerator even when a conversion throws partway through.
                    while (e.MoveNext())
                    {
                        ShapeExplodeHelper.ExplodeDeclarableShape(e.Current, z, maxSegmentationError, result);
                    }
                }
                finally
                {
                    if (e != null)
                    {
                        e.Dispose();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, shape, z, maxSegmentationError, result, e);
                throw;
            }
        }

        /// <summary>
        /// explode shape outline to polyline.
        /// </summary>
        static ICollection<ShapeBase> ExplodeShapeOutlineToPolyline(PolylineShape shape, float maxSegmentationError)
        {
            // Copies a PolylineShape's points into a framework polyline, keeping each point's own
            // z, then explodes it so the outline comes back as program primitives.
            IxtadorPolyline polyline = null;
            IEnumerator<Point3D> e = null;
            Point3D p = null;
            try
            {
                // The framework polyline is obtained from ShapeFactory inside InvokeHelper.Invoke
                // and cast with as; the points are added to it afterwards.
                polyline = InvokeHelper.Invoke(() => { return ShapeFactory.CreateShape(IxtadorShapeType.Polyline); }) as IxtadorPolyline;
                e = shape.Points.GetEnumerator();
                try
                {
                    while (e.MoveNext())
                    {
                        p = e.Current;
                        polyline.Points.Add(new IxtadorPoint(p.X, p.Y, p.Z));
                    }
                }
                finally
                {
                    if (e != null)
                    {
                        e.Dispose();
                    }
                }
                // The closed flag is set after all points are added, and is then carried through
                // to the output Polyline by the conversion step.
                polyline.IsClosed = shape.IsClosed;
                // The output z is read from the first point only, so points at different heights
                // are flattened to it; for example points at z 0 and z 2 both come out at z 0.
                return ShapeExplodeHelper.ExplodeDeclarableShape(polyline, polyline.Points[0].Z, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, shape, maxSegmentationError, polyline, e, p);
                throw;
            }
        }

        /// <summary>
        /// explode MicroQRCode barcode to polyline
        /// </summary>
        static ICollection<ShapeBase> ExplodeMicroQRCodeBarcodeShape(MicroQRCodeBarcodeShape shape)
        {
            IxtadorBarcode barcode = null;
            try
            {
                // Builds a framework barcode from a Micro QR shape and explodes it; the PDF417,
                // Macro PDF417 and public barcode methods below follow the same sequence with
                // their own settings type.
                barcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
                var second = new MicroQRCodeSettings();
                // The settings object is handed to barcode.Set while still holding its defaults,
                // and every settings field below is written after that call.
                barcode.Set(second);
                second.Data = shape.Data;
                second.ErrorCorrectionLevel = shape.ErrorCorrectionLevel;
                second.DataMode = shape.DataMode;
                second.EncodingMode = shape.EncodingMode;
                second.MaskPattern = shape.MaskPattern;
                InvokeHelper.Invoke(delegate {
                    second.ModuleSize = shape.ModuleSize;
                });
                second.AutoValidation = shape.AutoValidation;
                second.Inverse = shape.Inverse;
                second.ModuleSize = shape.ModuleSize;
                second.HumanReadableTextHeight = shape.HumanReadableTextHeight;
                // Margins and rotation are written on the barcode itself, not on the settings
                // object, while the code-specific options stay on the settings.
                barcode.HorizontalMargin = shape.HorizontalMargin;
                barcode.VerticalMargin = shape.VerticalMargin;
                barcode.Rotation = shape.Rotation;
                second.MarkingOrder = shape.MarkingOrder;
                // The program's hatch pattern enum is mapped to the framework's through
                // LocalEnumConverter before being assigned.
                second.HatchPattern = LocalEnumConverter.Convert(shape.HatchPattern);
                // The location keeps all three coordinates, and Location.Z is passed again as the
                // explosion z, so every output primitive ends up at the barcode's own height.
                barcode.SetLocation(new IxtadorPoint(shape.Location.X, shape.Location.Y, shape.Location.Z));
                // Barcode explosion takes no tolerance from the caller;
                // ExplodeHelper.DefaultShapeMaxSegmentationError is used instead.
                return ShapeExplodeHelper.ExplodeDeclarableShape(barcode, shape.Location.Z, ExplodeHelper.DefaultShapeMaxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, shape, barcode);
                throw;
            }
        }
        /// <summary>
        /// explode PDF417 barcode to polyline
        /// </summary>
        static ICollection<ShapeBase> ExplodePdfBarcodeShape(PdfBarcodeShape shape)
        {
            IxtadorBarcode barcode = null;
            try
            {
                // Same construction as the Micro QR helper, but with PDF417 settings: version
                // number, security level, column and row counts, height to width ratio and case
                // type.
                barcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
                var pdfBarcodeSetting = new PDF417BarcodeSetting();
                barcode.Set(pdfBarcodeSetting);
                pdfBarcodeSetting.Data = shape.Data;
                pdfBarcodeSetting.VersionNumber = shape.VersionNumber;
                pdfBarcodeSetting.SecurityLevel = shape.SecurityLevel;
                pdfBarcodeSetting.Columns = shape.Columns;
                pdfBarcodeSetting.Rows = shape.Rows;
                pdfBarcodeSetting.RatioHeightWidth = shape.RatioHeightWidth;
                InvokeHelper.Invoke(delegate {
                    pdfBarcodeSetting.ModuleSize = shape.ModuleSize;
                });
                pdfBarcodeSetting.AutoValidation = shape.AutoValidation;
                pdfBarcodeSetting.Inverse = shape.Inverse;
                pdfBarcodeSetting.ModuleSize = shape.ModuleSize;
                pdfBarcodeSetting.CaseType = shape.CaseType;
                barcode.HorizontalMargin = shape.HorizontalMargin;
                barcode.VerticalMargin = shape.VerticalMargin;
                barcode.Rotation = shape.Rotation;
                pdfBarcodeSetting.MarkingOrder = shape.MarkingOrder;
                pdfBarcodeSetting.HatchPattern = LocalEnumConverter.Convert(shape.HatchPattern);
                barcode.SetLocation(new IxtadorPoint(shape.Location.X, shape.Location.Y, shape.Location.Z));
                return ShapeExplodeHelper.ExplodeDeclarableShape(barcode, shape.Location.Z, ExplodeHelper.DefaultShapeMaxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, shape, barcode);
                throw;
            }
        }

        /// <summary>
        /// Same sequence as the PDF417 helper using MacroPDF417 settings; the shape's
        /// ErrorCorrectionLevel goes to ECL, Segments to NumSegment, and SegmentIndex and
        /// CompactionMode are copied as they are.
        /// </summary>
        static ICollection<ShapeBase> ExplodeMacroPdfBarcodeShape(MacroPdfBarcodeShape shape)
        {
            IxtadorBarcode barcode = null;
            try
            {
                barcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
                MacroPDF417BarcodeSetting setting = new MacroPDF417BarcodeSetting();
                barcode.Set(setting);
                setting.Data = shape.Data;
                setting.CompactionMode = shape.CompactionMode;
                setting.ECL = shape.ErrorCorrectionLevel;
                setting.NumSegment = shape.Segments;
                setting.SegmentIndex = shape.SegmentIndex;
                setting.RatioHeightWidth = shape.RatioHeightWidth;
                InvokeHelper.Invoke(delegate {
                    setting.ModuleSize = shape.ModuleSize;
                });
                setting.AutoValidation = shape.AutoValidation;
                setting.Inverse = shape.Inverse;
                setting.ModuleSize = shape.ModuleSize;
                setting.CaseType = shape.CaseType;
                barcode.HorizontalMargin = shape.HorizontalMargin;
                barcode.VerticalMargin = shape.VerticalMargin;
                barcode.Rotation = shape.Rotation;
                setting.MarkingOrder = shape.MarkingOrder;
                setting.HatchPattern = LocalEnumConverter.Convert(shape.HatchPattern);
                barcode.SetLocation(new IxtadorPoint(shape.Location.X, shape.Location.Y, shape.Location.Z));
                return ShapeExplodeHelper.ExplodeDeclarableShape(barcode, shape.Location.Z, ExplodeHelper.DefaultShapeMaxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, shape, barcode);
                throw;
            }
        }
		#endregion

		/// <summary>
		/// Builds a framework text object from the TextShape's layout properties, turns its
		/// characters into RTF, and explodes the result into one flat collection at the text's z.
		/// </summary>
		public static ICollection<ShapeBase> ExplodeTextShape(TextShape textShape, float maxSegmentationError)
        {
            IxtadorText ixtadorText = null;
            List<CharacterSetting> charSettingList = null;
            List<Ixtador.Framework.Hatch.HatchPattern> listHatchPattern = null;
            RtfGenerator rtfGenerator = null;
            IxtadorPoint rtbBytePoint = null;
            IEnumerator<WelveVex.ScanDevice.Base.HatchPattern> e1 = null;
            WelveVex.ScanDevice.Base.HatchPattern hp = null;
            IEnumerator<Character> e2 = null;
            CharacterSetting setting = null;
            try
            {
                ixtadorText = ShapeFactory.CreateShape(IxtadorShapeType.Text) as IxtadorText;
                // A PropertyExtender is created only when the factory left none on the new text
                // object; an existing one is kept.
                if (ixtadorText.PropertyExtender == null)
                {
                    ixtadorText.PropertyExtender = new PropertyExtender();
                }
                rtbBytePoint = new IxtadorPoint(textShape.Location.X, textShape.Location.Y, textShape.Location.Z);
                InvokeHelper.Invoke(() => ixtadorText.SetLocation(rtbBytePoint));
                ixtadorText.AlignmentPoint = textShape.AlignmentPoint;
                ixtadorText.CharacterHeight = textShape.CharacterHeight;
                ixtadorText.CharacterSpace = textShape.CharacterSpace;
                ixtadorText.LineSpace = textShape.LineSpace;
                ixtadorText.MarkingOrder = textShape.MarkingOrder;
                ixtadorText.LineSpaceStyle = textShape.LineSpaceStyle;
                ixtadorText.HorizontalAlign = textShape.HorizontalAlign;
                ixtadorText.VerticalAlign = textShape.VerticalAlign;
                ixtadorText.Rotation = textShape.Rotation;
                charSettingList = new List<CharacterSetting>();
                listHatchPattern = new List<Ixtador.Framework.Hatch.HatchPattern>();
                // The hatch patterns are converted once, before the characters are read, so every
                // character receives the same complete list.
                e1 = textShape.ListHatch.GetEnumerator();
                try
                {
                    while (e1.MoveNext())
                    {
                        hp = e1.Current;
                        listHatchPattern.Add(hp.ToShapeExplodeHatchPattern());
                    }
                }
                finally
                {
                    if (e1 != null)
                    {
                        e1.Dispose();
                    }
                }
                e2 = textShape.Characters.GetEnumerator();
                try
                {
                    while (e2.MoveNext())
                    {
                        setting = e2.Current.ToShapeExplodeCharacter();
                        // The shape-level IsStroke overrides whatever each character setting came
                        // with, so stroke mode is uniform across the text.
                        setting.IsStroke = textShape.IsStroke;
                        // The converted hatch patterns are appended after any the character
                        // setting already holds, and the same pattern objects are shared by every
                        // character.
                        setting.ListHatch.AddRange(listHatchPattern);
                        charSettingList.Add(setting);
                    }
                }
                finally
                {
                    if (e2 != null)
                    {
                        e2.Dispose();
                    }
                }
                rtfGenerator = new RtfGenerator();
                // The characters reach the text only through the generated RTF. The location and
                // layout properties above are set directly on ixtadorText.
                ixtadorText.SetStyledText(rtfGenerator.Generate(charSettingList));
                // The output z is Location.Z for every primitive, including all glyph outlines the
                // text explodes into.
                return ShapeExplodeHelper.ExplodeDeclarableShape(ixtadorText, textShape.Location.Z, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, textShape, maxSegmentationError, ixtadorText, charSettingList, listHatchPattern, rtfGenerator, rtbBytePoint, e1, hp, e2, setting);
                throw;
            }
        }

		/// <summary>
		/// explode Text shape.
		/// </summary>
		/// <param name="textShape">The Text shape.</param>
		/// <param name="maxSegmentationError">Maximal error when converting curves to polylines, in unit of microns.</param>
		public static ICollection<ICollection<ShapeBase>> ExplodeTextShapeToCharacters(TextShape textShape, float maxSegmentationError)
        {
            // Like ExplodeTextShape, but returns one collection per rendered glyph so callers can
            // handle each character separately.
            List<CharacterSetting> charSettingList = null;
            List<Ixtador.Framework.Hatch.HatchPattern> listHatchPattern = null;
            RtfGenerator rtfGenerator = null;
            Collection<ICollection<ShapeBase>> result = null;
            IEnumerator<WelveVex.ScanDevice.Base.HatchPattern> e1 = null;
            WelveVex.ScanDevice.Base.HatchPattern hp = null;
            IEnumerator<Character> e2 = null;
            CharacterSetting setting = null;
            IEnumerator<ICollection<IxtadorShape>> e3 = null;
            Collection<ShapeBase> charResult = null;
            IEnumerator<IxtadorShape> e4 = null;
            try
            {
                charSettingList = new List<CharacterSetting>();
                listHatchPattern = new List<Ixtador.Framework.Hatch.HatchPattern>();
                e1 = textShape.ListHatch.GetEnumerator();
                try
                {
                    while (e1.MoveNext())
                    {
                        hp = e1.Current;
                        listHatchPattern.Add(hp.ToShapeExplodeHatchPattern());
                    }
                }
                finally
                {
                    if (e1 != null)
                    {
                        e1.Dispose();
                    }
                }
                // Characters are converted exactly as in ExplodeTextShape: shape-level IsStroke
                // overrides each one and the shared hatch list is appended.
                e2 = textShape.Characters.GetEnumerator();
                try
                {
                    while (e2.MoveNext())
                    {
                        setting = e2.Current.ToShapeExplodeCharacter();
                        setting.IsStroke = textShape.IsStroke;
                        setting.ListHatch.AddRange(listHatchPattern);
                        charSettingList.Add(setting);
                    }
                }
                finally
                {
                    if (e2 != null)
                    {
                        e2.Dispose();
                    }
                }
                rtfGenerator = InvokeHelper.Invoke(() => { return new RtfGenerator(); });
                // The text is rendered with its height, spacing, alignment, stroke flag and line
                // space style; location and rotation are not passed to the renderer and are
                // applied to each sub-glyph afterwards.
                TextRenderResult renderResult = TextRenderUtil.RenderEx(rtfGenerator.Generate(charSettingList), textShape.CharacterHeight,
                    textShape.CharacterSpace, textShape.LineSpace, 0f, 0f, 0f,
                    textShape.HorizontalAlign, textShape.VerticalAlign, textShape.IsStroke, textShape.AlignmentPoint, 
                    textShape.LineSpaceStyle, TtfReturnType.FLATTEN);
                result = new Collection<ICollection<ShapeBase>>();
                e3 = renderResult.GetGlyphs().GetEnumerator();
                try
                {
                    while (e3.MoveNext())
                    {
                        var glyph = e3.Current;
                        // Each glyph's collection is added to result before it is filled, so a
                        // glyph that yields no convertible primitive still leaves an empty entry
                        // and the entry count matches the glyph count.
                        charResult = new Collection<ShapeBase>();
                        result.Add(charResult);
                        e4 = glyph.GetEnumerator();
                        try
                        {
                            while (e4.MoveNext())
                            {
                                var subGlyph = e4.Current;
                                var copy = subGlyph;
                                // Line width is set, then the sub-glyph is rotated about the
                                // render origin, then moved to the text location; rotating before
                                // translating makes the text turn about its own location, so a
                                // point at the render origin ends up exactly at (Location.X,
                                // Location.Y).
                                copy.SetLineWidth(textShape.CharacterSpace, textShape.LineSpace);
                                copy.Rotate(0f, 0f, textShape.Rotation);
                                copy.Translate(textShape.Location.X, textShape.Location.Y);
                                var z = textShape.Location.Z;
                                // Sub-glyphs go straight to the four-argument overload without a
                                // further ShapeExplode pass, so only dots, lines, polylines and
                                // elliptical arcs among them are kept and other types are dropped.
                                ExplodeDeclarableShape(copy, z, maxSegmentationError, charResult);
                            }
                        }
                        finally
                        {
                            if (e4 != null)
                            {
                                e4.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    if (e3 != null)
                    {
                        e3.Dispose();
                    }
                }
                return result;

            }
            catch (Exception ex)
            {
                Logger.Exception(ex, textShape, maxSegmentationError, charSettingList, listHatchPattern, rtfGenerator, result, e1, hp, e2, setting, e3, charResult, e4);
                throw;
            }
        }

        public static ICollection<ShapeBase> ExplodeTextShape(DynamicTextShape dynamicTextShape, float maxSegmentationError)
        {
			// The explode object and parameter body are created outside the try block so the catch
			// can log them even when the name checks fail.
			var raw = new ShapeExplode();
			ExplodeParameterBodyForText parameters = new ExplodeParameterBodyForText();
            try
            {
                // A missing name is rejected first, before ToLower is called on it.
                if (dynamicTextShape.Name == null)
                    throw new ArgumentNullException("dynamicTextShape", "The dynamic text shape name must not be null.");
                // The name "text" is accepted in any letter case; any other name must pass
                // DynamicTextShape.IsTextShape or an ArgumentException is thrown, which the catch
                // logs and rethrows like any other failure.
                if (dynamicTextShape.Name.ToLower() != "text")
                {
                    if (!DynamicTextShape.IsTextShape(dynamicTextShape.Name))
                        throw new ArgumentException("The name of the dynamic shape " + dynamicTextShape.Name + " (" + dynamicTextShape.Display + ") is not text or barcode shape.");
                }
				
                parameters.text = dynamicTextShape.Text;
                parameters.markingOrder = dynamicTextShape.MarkingOrder;
                parameters.PlaceHolder = dynamicTextShape.ObjectName;

                // Character height, character space and hatch line style are read from the synced
                // property table rather than from the shape; each cast fails if the stored value
                // is not of the cast type.
                var propertyTable = DynamicTextShape.SyncUpdateProperties(dynamicTextShape, false);
                parameters.characterHeight = (float)PropertyTable.GetValue(propertyTable, ShapeProperty.CharacterHeight);
                parameters.characterSpace = (float)PropertyTable.GetValue(propertyTable, ShapeProperty.CharacterSpace);
                parameters.hatchLineStyle = (HatchLineStyle)PropertyTable.GetValue(propertyTable, ShapeProperty.HatchLineStyle);
                parameters.IdTextSettingList = dynamicTextShape.IdTextSettingList;

				// Placement uses only Location.X, Location.Y and Rotation; Location.Z is not
				// passed, and ExplodeTargetType.Shape selects the output the method returns.
				return raw.Explode(
					parameters,
					new Point2d(dynamicTextShape.Location.X, dynamicTextShape.Location.Y),
                    dynamicTextShape.Rotation,
                    maxSegmentationError,
                    ExplodeTargetType.Shape);
			}
			catch(Exception ex)
			{
				Logger.Exception(ex, dynamicTextShape, maxSegmentationError, raw, parameters);
				throw;
            }
        }

        /// <summary>
        /// Arc text counterpart of the dynamic text overload: same name checks against "arctext"
        /// and IsArcTextShape, same property table reads, plus the reference curve, arc centre and
        /// character direction.
        /// </summary>
        public static ICollection<ShapeBase> ExplodeTextShape(DynamicArcTextShape dynamicArcTextShape, float maxSegmentationError)
        {
			var raw = new ShapeExplode();
			var parameters = new ExplodeParameterBodyForArcText();
            try
            {
                if (dynamicArcTextShape.Name == null)
                    throw new System.ArgumentNullException("dynamicTextShape", "The dynamic text shape name must not be null.");
                if (dynamicArcTextShape.Name.ToLower() != "arctext")
                {
                    if (!DynamicTextShape.IsArcTextShape(dynamicArcTextShape.Name))
                        throw new System.ArgumentException("The name of the dynamic shape " + dynamicArcTextShape.Name + " (" + dynamicArcTextShape.Display + ") is not text or barcode shape.");
                }
                parameters.text = dynamicArcTextShape.Text;
                parameters.markingOrder = dynamicArcTextShape.MarkingOrder;
                parameters.PlaceHolder = dynamicArcTextShape.ObjectName;

                // The reference curve, rotation direction, arc centre and horizontal character
                // direction together set where and how characters follow the arc.
                parameters.refCurve = dynamicArcTextShape.ConvertArcTaskRelatedData();
                // RotateClockWise true maps to ClockWise and false to AntiClockWise; no other
                // value is possible.
                parameters.rotateDir = (dynamicArcTextShape.RotateClockWise ? TextCharacterRotateDirection.ClockWise : TextCharacterRotateDirection.AntiClockWise);
                parameters.centerX = dynamicArcTextShape.ArcCenter.X;
                parameters.centerY = dynamicArcTextShape.ArcCenter.Y;
                parameters.centerZ = dynamicArcTextShape.ArcCenter.Z;
                parameters.horizontalDirection = dynamicArcTextShape.ConvertArcTaskCharacterHorizontalDirection();

                var propertyTable = DynamicArcTextShape.SyncUpdateProperties(dynamicArcTextShape, false);
                parameters.characterHeight = (float)PropertyTable.GetValue(propertyTable, ShapeProperty.CharacterHeight);
                parameters.characterSpace = (float)PropertyTable.GetValue(propertyTable, ShapeProperty.CharacterSpace);
                parameters.hatchLineStyle = (HatchLineStyle)PropertyTable.GetValue(propertyTable, ShapeProperty.HatchLineStyle);
                parameters.IdTextSettingList = dynamicArcTextShape.IdTextSettingList;

				// The arc centre is passed as the placement point with a rotation of 0, so
				// orientation comes only from the curve and direction values set in the parameter
				// body.
				return raw.Explode(
					parameters,
					new Point2d(dynamicArcTextShape.ArcCenter.X, dynamicArcTextShape.ArcCenter.Y),
					0.0f,
                    maxSegmentationError,
                    ExplodeTargetType.Shape);
			}
			catch(Exception ex)
			{
				Logger.Exception(ex, dynamicArcTextShape, maxSegmentationError, raw, parameters);
				throw;
            }
        }

        /// <summary>
        /// Builds a linear barcode setting from the shape, including barcode type, bar width scale,
        /// barcode height and the human readable option, then explodes it at Location.Z with the
        /// default tolerance.
        /// </summary>
        public static ICollection<ShapeBase> ExplodeBarcodeShape(LinearBarcodeShape barcodeShape)
        {
            IxtadorBarcode barcode = null;
            try
            {
                barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
                var setting = new LinearBarcodeSettings();
                barcode.Set(setting);
                setting.Data = barcodeShape.Data;
                setting.Type = barcodeShape.BarcodeType;
                InvokeHelper.Invoke(delegate {
                    setting.ModuleSize = barcodeShape.ModuleSize;
                });
                setting.AutoValidation = barcodeShape.AutoValidation;
                setting.Inverse = barcodeShape.Inverse;
                barcode.Rotation = barcodeShape.Rotation;
                setting.BarWidthScale = barcodeShape.BarWidthScale;
                setting.BarcodeHeight = barcodeShape.BarcodeHeight;
                barcode.HorizontalMargin = barcodeShape.HorizontalMargin;
                barcode.VerticalMargin = barcodeShape.VerticalMargin;
                setting.MarkingOrder = barcodeShape.MarkingOrder;
                setting.HatchPattern = LocalEnumConverter.Convert(barcodeShape.HatchPattern);
                barcode.SetLocation(new IxtadorPoint(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z));
                // The human readable option is mapped through LocalEnumConverter to the
                // framework's enum before assignment.
                setting.Humanreadable = LocalEnumConverter.Convert(barcodeShape.Humanreadable);
                return ShapeExplodeHelper.ExplodeDeclarableShape(barcode, barcodeShape.Location.Z, ExplodeHelper.DefaultShapeMaxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, barcodeShape, barcode);
                throw;
            }
        }

        /// <summary>
        /// Data Matrix counterpart of the barcode builders: format, symbol size and ECI are copied
        /// to the settings along with the common module size, inverse, validation, margins,
        /// rotation and hatch.
        /// </summary>
        public static ICollection<ShapeBase> ExplodeBarcodeShape(DataMatrixBarcodeShape barcodeShape)
        {
            IxtadorBarcode barcode = null;
            try
            {
                barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
                var setting = new DataMatrixSettings();
                barcode.Set(setting);
                setting.Data = barcodeShape.Data;
                setting.Format = barcodeShape.Format;
                setting.Size = barcodeShape.Size;
                InvokeHelper.Invoke(delegate {
                    setting.ModuleSize = barcodeShape.ModuleSize;
                });
                setting.AutoValidation = barcodeShape.AutoValidation;
                setting.Inverse = barcodeShape.Inverse;
                setting.ModuleSize = barcodeShape.ModuleSize;
                setting.ECI = barcodeShape.ECI;
                barcode.HorizontalMargin = barcodeShape.HorizontalMargin;
                barcode.VerticalMargin = barcodeShape.VerticalMargin;
                barcode.Rotation = barcodeShape.Rotation;
                setting.MarkingOrder = barcodeShape.MarkingOrder;
                setting.HatchPattern = LocalEnumConverter.Convert(barcodeShape.HatchPattern);
                barcode.SetLocation(new IxtadorPoint(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z));
                return ShapeExplodeHelper.ExplodeDeclarableShape(barcode, barcodeShape.Location.Z, ExplodeHelper.DefaultShapeMaxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, barcodeShape, barcode);
                throw;
            }
        }

        /// <summary>
        /// QR code counterpart of the barcode builders: error correction level, QR type, mode,
        /// human readable text and ECI are copied along with the common fields.
        /// </summary>
        public static ICollection<ShapeBase> ExplodeBarcodeShape(QRCodeBarcodeShape barcodeShape)
        {
            IxtadorBarcode barcode = null;
            try
            {
                barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
                var setting = new QRCodeSettings();
                barcode.Set(setting);
                setting.Data = barcodeShape.Data;
                setting.ErrorCorrectionLevel = barcodeShape.ErrorCorrectionLevel;
                setting.TypeQRCode = barcodeShape.TypeQRCode;
                setting.Mode = barcodeShape.Mode;
                setting.HumanReadableText = barcodeShape.HumanReadableText;
                InvokeHelper.Invoke(delegate {
                    setting.ModuleSize = barcodeShape.ModuleSize;
                });
                setting.AutoValidation = barcodeShape.AutoValidation;
                setting.Inverse = barcodeShape.Inverse;
                setting.ModuleSize = barcodeShape.ModuleSize;
                setting.ECI = barcodeShape.ECI;
                barcode.HorizontalMargin = barcodeShape.HorizontalMargin;
                barcode.VerticalMargin = barcodeShape.VerticalMargin;
                barcode.Rotation = barcodeShape.Rotation;
                setting.MarkingOrder = barcodeShape.MarkingOrder;
                setting.HatchPattern = LocalEnumConverter.Convert(barcodeShape.HatchPattern);
                barcode.SetLocation(new IxtadorPoint(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z));
                return ShapeExplodeHelper.ExplodeDeclarableShape(barcode, barcodeShape.Location.Z, ExplodeHelper.DefaultShapeMaxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, barcodeShape, barcode);
                throw;
            }
        }

        /// <summary>
        /// A circle is exploded as an arc starting at angle 0 with a sweep of 360, which is the
        /// largest sweep ExplodeEllipticalArc accepts.
        /// </summary>
        public static ICollection<ShapeBase> ExplodeCircle(float centerX, float centerY, float centerZ, float radius, float maxSegmentationError)
        {
            float sweepAngle = 0;
            try
            {
                sweepAngle = 360;
                return ExplodeArc(centerX, centerY, centerZ, radius, 0, sweepAngle, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, centerX, centerY, centerZ, radius, maxSegmentationError, sweepAngle);
                throw;
            }
        }


        /// <summary>
        /// Unpacks the ArcShape's centre, radius, start and sweep angles and forwards them to the
        /// numeric overload.
        /// </summary>
        public static ICollection<ShapeBase> ExplodeArc(ArcShape arc, float maxSegmentationError)
        {
            try
            {
                return ExplodeArc(arc.Center.X, arc.Center.Y, arc.Center.Z, arc.Radius, arc.StartAngle, arc.SweepAngle, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, arc, maxSegmentationError);
                throw;
            }
        }

        public static ICollection<ShapeBase> ExplodeArc(float centerX, float centerY, float centerZ, float radius, float startAngle, float sweepAngle, float maxSegmentationError)
        {
            try
            {
                // A circular arc is passed as an elliptical arc with major axis angle 0 and minor
                // to major ratio 1, with the radius given as majorAxisLength.
                return ExplodeEllipticalArc(centerX, centerY, centerZ, radius, 0, 1, startAngle, sweepAngle, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, centerX, centerY, centerZ, radius, startAngle, sweepAngle, maxSegmentationError);
                throw;
            }
        }

        public static ICollection<ShapeBase> ExplodeEllipticalArc(float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle,
            float ratioMinorMajor, float startAngle, float sweepAngle, float maxSegmentationError)
        {
            Collection<ShapeBase> result = null;
            try
            {
                result = null;
                // Sweeps up to and including ±360 are accepted; for example 360 passes while 360.5
                // or -361 throw a HardwareException built from the ExtensionText messages, before
                // any framework shape is created.
                if ((sweepAngle > 360) || (sweepAngle < -360))
                {
                    throw new HardwareException(ExtensionText.ArcSweepAngleOverRange, ExtensionText.ArcSweepAngleOverRangeSuggest);
                }
                var ellipticalArc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                // The centre is written field by field on the Center object the factory created
                // with the shape.
                ellipticalArc.Center.X = centerX;
                ellipticalArc.Center.Y = centerY;
                ellipticalArc.Center.Z = centerZ;
                InvokeHelper.Invoke(() => { ellipticalArc.MajorAxisLength = majorAxisLength; });
                ellipticalArc.MajorAxisAngle = majorAxisAngle;
                ellipticalArc.RatioMinorMajor = ratioMinorMajor;
                ellipticalArc.StartAngle = startAngle;
                ellipticalArc.SweepAngle = sweepAngle;
                // centerZ is used as the output z, so every primitive of the arc lies at the
                // centre's height.
                result = ShapeExplodeHelper.ExplodeDeclarableShape(ellipticalArc, centerZ, maxSegmentationError);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, centerX, centerY, centerZ, majorAxisLength, majorAxisAngle, ratioMinorMajor, startAngle, sweepAngle, maxSegmentationError, result);
                throw;
            }
        }
        /// <summary>
        /// explode bezier curve
        /// </summary>
        /// <param name="controlPoints">the control points of a bezier curve.</param>
        public static ICollection<ShapeBase> ExplodeDeg3BezierPath(IEnumerable<Point3D> controlPoints,float maxSegmentationError)
        {
            IxtadorBezierPath bezierCurve = null;
            IEnumerator<Point3D> e = null;
            Point3D p = null;
            try
            {
                // Control points are copied in order, each keeping its own z, into the framework
                // Bézier path.
                bezierCurve = InvokeHelper.Invoke(() => { return ShapeFactory.CreateShape(IxtadorShapeType.BezierPath); }) as IxtadorBezierPath;
                e = controlPoints.GetEnumerator();
                try
                {
                    while (e.MoveNext())
                    {
                        p = e.Current;
                        bezierCurve.PointCollection.Add(new IxtadorPoint(p.X, p.Y, p.Z));
                    }
                }
                finally
                {
                    if (e != null)
                    {
                        e.Dispose();
                    }
                }
                // A cubic path needs 3n+1 control points: 4 points give one segment and 7 give
                // two, while 5 gives 4 % 3 = 1 and is rejected; an empty input gives -1 % 3 = -1
                // in C#, so it is rejected here before Points[0] is read.
                if ((bezierCurve.PointCollection.Count -1) % 3 != 0)
                {
                    throw new ArgumentOutOfRangeException(ExtensionText.DegreeNotEquals3, ExtensionText.BezierPathCheckDegree);
                }
                // The output z comes from the first control point, so the whole curve is flattened
                // to that height.
                return ShapeExplodeHelper.ExplodeDeclarableShape(bezierCurve, bezierCurve.PointCollection[0].Z, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, controlPoints, maxSegmentationError, bezierCurve, e, p);
                throw;
            }
        }

        public static ICollection<ShapeBase> ExplodeHatchShape(HatchShape hatchShape, float maxSegmentationError)
        {
            IxtadorHatch shape = null;
            float z = 0f;
            try
            {
                // The hatch is converted to the framework type by ToIxtadorHatch, and that result
                // is what gets exploded.
                shape = hatchShape.ToIxtadorHatch();
                InvokeHelper.Invoke((MethodInvoker)null);
                // The output z is fixed at 0, whatever heights the hatch shape's own geometry
                // carries.
                z = 0;
                return ShapeExplodeHelper.ExplodeDeclarableShape(shape, z, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, hatchShape, maxSegmentationError, shape, z);
                throw;
            }
        }

        /// <summary>
        /// explode spiral
        /// </summary>
        public static ICollection<ShapeBase> ExplodeSpiralShape(SpiralShape spiralShape, float maxSegmentationError)
        {
            try
            {
                // Copies curve type, location, radii, loop count, pitch, direction, angle,
                // tightness and outward flag onto a framework spiral.
                var spiralIxtador = ShapeFactory.CreateShape(IxtadorShapeType.Spiral) as IxtadorSpiral;
                spiralIxtador.CurveType = spiralShape.CurveType;
                spiralIxtador.SetLocation(new IxtadorPoint(spiralShape.Location.X, spiralShape.Location.Y, spiralShape.Location.Z));
                // Final radius, initial radius and loop count are set through setter methods
                // rather than properties, in that order, before the remaining properties.
                spiralIxtador.SetFinalRadius(spiralShape.FinalRadius);
                spiralIxtador.SetInitialRadius(spiralShape.InitialRadius);
                spiralIxtador.SetLoops(spiralShape.Loops);
                InvokeHelper.Invoke(delegate {
                    spiralIxtador.Pitch = spiralShape.Pitch;
                });
                spiralIxtador.IsClockWise = spiralShape.IsClockWise;
                spiralIxtador.Angle = spiralShape.Angle;
                spiralIxtador.Tightness = spiralShape.Tightness;
                spiralIxtador.IsOutward = spiralShape.IsOutward;
                // The spiral is exploded at Location.Z with the caller's tolerance, so all output
                // primitives lie at the spiral's height.
                return ShapeExplodeHelper.ExplodeDeclarableShape(spiralIxtador, spiralShape.Location.Z, maxSegmentationError);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, spiralShape, maxSegmentationError);
                throw;
            }
        }

    }
}
