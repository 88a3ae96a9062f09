/*
 * Translates shapes, barcode hatch patterns and layers between the device model and the Ixtador
 * framework types. Going to Ixtador, the internal ToIxtadorShape dispatches on ShapeType to
 * private overloads for barcodes, hatches and text, and calls itself for the children of groups
 * and hatches. Going back, ToDevShape either copies a direct equivalent or explodes the Ixtador
 * shape and converts each piece recursively. Each converter wraps its work in try/catch, passes
 * its input and whichever locals it had filled to Trace, then rethrows the original exception. The
 * two directions are not mirror images: ToDevShape turns an equal-radius, 360-degree Ixtador arc
 * into a device Circle, but explodes shapes of IxtadorShapeType.Circle into a Group.
 */
using System.Collections.Generic;
using System.Linq;
using WelveVex.Extension.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;

namespace WelveVex.Extension.Algorithm
{
    /// <summary>
    /// Converts shapes between the device model and Ixtador shapes in both directions; each
    /// converter declares its locals before the try block so the catch can pass partly built state
    /// to Trace.
    /// </summary>
    public static class ShapeExtensions
    {
        /// <summary>
        /// Converts one device shape into a Ixtador shape, recursing into groups and hatches; an
        /// unsupported ShapeType throws rather than returning null.
        /// </summary>
        internal static IxtadorShape ToIxtadorShape(this ShapeBase shape)
        {
            // These locals sit outside the try so that, whichever case fails, the catch can hand
            // Trace the one that was being filled; the rest are still null at that point.
            Dot dot = null;
            Line line = null;
            Arc arc = null;
            Circle circle = null;
            Polyline polyline = null;
            IxtadorPolyline ixtadorPolyline = null;
            IxtadorGroup ixtadorGroup = null;
            // Children of a group are collected here first and handed to the Ixtador group in a
            // single Add call.
            var ixtadorShapes = new List<IxtadorShape>();
            // Read before the try so the catch can pass the dispatched type to Trace.
            var shapeType = shape.Type;

            try
            {
                switch (shapeType)
                {
                    case ShapeType.Dot:
                        // The as-casts yield null if the runtime class does not match Type, and
                        // the next member access then throws into the catch.
                        dot = shape as Dot;
                        var ixtadorDot = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Dot) as IxtadorDot;
                        ixtadorDot.X = dot.X;
                        ixtadorDot.Y = dot.Y;
                        ixtadorDot.Z = dot.Z;
                        return ixtadorDot;

                    case ShapeType.Line:
                        line = shape as Line;
                        var ixtadorLine = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Line) as IxtadorLine;
                        ixtadorLine.P0 = line.P0.ToPoint();
                        ixtadorLine.P1 = line.P1.ToPoint();
                        return ixtadorLine;

                    case ShapeType.Arc:
                        arc = shape as Arc;
                        var ixtadorArc = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Arc) as IxtadorEllipticalArc;
                        ixtadorArc.Center = arc.Center.ToPoint();
                        ixtadorArc.XRadius = arc.XRadius;
                        // Both radii take the device arc's XRadius, so the Ixtador arc is
                        // circular, and ToDevShape's equal-radius test can map it back to an Arc
                        // instead of exploding it.
                        ixtadorArc.YRadius = arc.XRadius;
                        ixtadorArc.StartAngle = arc.StartAngle;
                        ixtadorArc.SweepAngle = arc.SweepAngle;
                        return ixtadorArc;

                    case ShapeType.Circle:
                        circle = shape as Circle;
                        var ixtadorCircle = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Circle) as IxtadorEllipticalArc;
                        ixtadorCircle.Center = circle.Center.ToPoint();
                        ixtadorCircle.XRadius = circle.Radius;
                        ixtadorCircle.YRadius = circle.Radius;
                        // A device circle becomes a full elliptical arc from 0 through 360 degrees
                        // with equal radii; for example, Radius 2.5 gives XRadius = YRadius = 2.5.
                        ixtadorCircle.StartAngle = 0f;
                        ixtadorCircle.SweepAngle = 360f;
                        return ixtadorCircle;

                    case ShapeType.Polyline:
                        polyline = shape as Polyline;
                        ixtadorPolyline = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
                        ixtadorPolyline.IsClosed = polyline.IsClosed;
                        // Points are appended in order to the polyline's existing Points
                        // collection; closure is carried by copying IsClosed, and no closing point
                        // is added.
                        foreach (var point in polyline.Points)
                            ixtadorPolyline.Points.Add(point.ToPoint());
                        return ixtadorPolyline;

                    // The cast picks the private overload at compile time, so ShapeType and the
                    // runtime class must agree for the right overload to receive a non-null
                    // object.
                    case ShapeType.LinearBarcode:
                        return (shape as LinearBarcode).ToIxtadorShape();

                    case ShapeType.DataMatrixBarcode:
                        return (shape as DataMatrixBarcode).ToIxtadorShape();

                    case ShapeType.QRCodeBarcode:
                        return (shape as QRCodeBarcode).ToIxtadorShape();

                    case ShapeType.Group:
                        var group = shape as Group;
                        ixtadorGroup = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Group) as IxtadorGroup;
                        // ToList walks a separate list built from group.Shapes rather than
                        // enumerating group.Shapes directly during the recursive calls.
                        var shapes = group.Shapes.ToList();
                        foreach (var item in shapes)
                        {
                            // Recursion converts a nested Group or Hatch fully before returning,
                            // one call frame per nesting level; null results are skipped so the
                            // Ixtador group holds only converted shapes.
                            var shapeItem = item.ToIxtadorShape();
                            if (null != shapeItem)
                                ixtadorShapes.Add(shapeItem);
                        }
                        // Children go to the group in one call after the loop; if any child
                        // throws, the group stays empty and the catch traces the children
                        // converted so far in ixtadorShapes.
                        ixtadorGroup.Add(ixtadorShapes);
                        return ixtadorGroup;

                    case ShapeType.Hatch:
                        return (shape as Hatch).ToIxtadorShape();


                    case ShapeType.HorizontalText:
                        return (shape as HorizontalText).ToIxtadorShape();

                    default:
                        // The exception has no message of its own; the shapeType passed to Trace
                        // in the catch is what records the unhandled value.
                        throw new System.InvalidOperationException();
                }
            }
            catch (System.Exception ex)
            {
                // Trace gets the exception plus every local, mostly null except those of the
                // failing case; throw without an operand then rethrows with the original stack
                // trace.
                ex.Trace(shape, dot, line, arc, circle, polyline, ixtadorPolyline, ixtadorGroup, ixtadorShapes, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Builds a Ixtador text whose Content is an RTF string built from per-character settings
        /// copied from the text's own properties.
        /// </summary>
        private static IxtadorShape ToIxtadorShape(this HorizontalText text)
        {
            IxtadorText ixtadorText = null;
            List<CharacterSetting> characterSettings = null;
            RtfGenerator ixtadorTextContentRtfGenerator = null;
            string p_strContent = null;
            int i = 0;
            char ch = ' ';
            CharacterSetting settingCharacter = null;

            try
            {
                ixtadorText = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Text) as IxtadorText;
                // Location is copied field by field into a new IxtadorPoint rather than through
                // ToPoint as the other shapes do.
                ixtadorText.TextLocation = new IxtadorPoint(text.Location.X, text.Location.Y, text.Location.Z);
                ixtadorText.Width = text.Width;
                ixtadorText.Height = text.Height;
                ixtadorText.Angle = text.Angle;
                ixtadorText.Bold = text.Bold;
                ixtadorText.Italic = text.Italic;
                ixtadorText.UnderLine = text.Underline;
                ixtadorText.TextLineSpaceStyle = text.LineSpaceStyle;
                ixtadorText.LineSpace = text.LineSpace;
                ixtadorText.TextHorizontalAlign = text.HorizontalAlign;
                ixtadorText.TextVerticalAlign = text.VerticalAlign;
                ixtadorText.Mirror = text.Mirror;
                // Create Content
                characterSettings = new List<CharacterSetting>();
                // If Content is null, reading Length throws, and the catch traces the partly
                // filled ixtadorText with p_strContent still null.
                p_strContent = text.Content;
                // i and ch are declared outside the loop so that on failure Trace shows the index
                // and character being processed.
                for (i = 0; i < p_strContent.Length; ++i)
                {
                    ch = p_strContent[i];

                    settingCharacter = new CharacterSetting();
                    settingCharacter.Character = ch;
                    settingCharacter.Width = text.Width;
                    settingCharacter.Height = text.Height;
                    settingCharacter.Angle = text.Angle;
                    settingCharacter.Bold = text.Bold;
                    settingCharacter.Italic = text.Italic;
                    settingCharacter.UnderLine = text.Underline;
                    // CharacterDelta and FirstLineIndent reach the Ixtador text only through these
                    // per-character settings; ixtadorText itself gets no such properties.
                    settingCharacter.CharacterDelta = text.CharacterDelta;
                    settingCharacter.LineSpace = text.LineSpace;
                    settingCharacter.LineSpaceStyle = text.LineSpaceStyle;
                    settingCharacter.FirstLineIndent = text.FirstLineIndent;
                    settingCharacter.TextVerticalAlignment = text.VerticalAlign;
                    settingCharacter.TextHorizontalAlignment = text.HorizontalAlign;
                    settingCharacter.Mirror = text.Mirror;

                    characterSettings.Add(settingCharacter);
                }
                ixtadorTextContentRtfGenerator = new RtfGenerator();
                // Content is replaced by the generated RTF; the plain string only reaches the
                // Ixtador text through the settings list.
                ixtadorText.Content = ixtadorTextContentRtfGenerator.GenerateRtfString(characterSettings);

                return ixtadorText;
            }
            catch (System.Exception ex)
            {
                ex.Trace(text, ixtadorText, characterSettings, ixtadorTextContentRtfGenerator, p_strContent,
                    i, ch, settingCharacter);
                throw;
            }
        }

        /// <summary>
        /// Converts a device hatch: each red pattern goes through ToHatchPattern, and each shape in
        /// Shapes goes through the public ToIxtadorShape, so a Group or Hatch inside a hatch is
        /// converted recursively.
        /// </summary>
        private static IxtadorShape ToIxtadorShape(this Hatch p_devHatch)
        {
            IxtadorHatch ixtadorHatch = null;
            List<HatchPattern> listHatchPatterns = null;
            List<IxtadorShape> ixtadorShapes = null;
            // Both enumerators are obtained before the try; inside it, the catch receives them
            // together with the current pattern and shape, showing how far each loop got.
            var enumeratorRedPatterns = p_devHatch.RedPatterns.GetEnumerator();
            ScanDevice.Base.HatchPattern redPattern = null;
            var enumeratorShapes = p_devHatch.Shapes.GetEnumerator();
            ShapeBase shape = null;

            try
            {
                ixtadorHatch = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Hatch) as IxtadorHatch;
                listHatchPatterns = new List<HatchPattern>();
                // Patterns are converted in enumeration order, so the Ixtador list keeps the
                // device order.
                while (enumeratorRedPatterns.MoveNext())
                {
                    redPattern = enumeratorRedPatterns.Current;
                    listHatchPatterns.Add(redPattern.ToHatchPattern());
                }
                // Replaces the Ixtador hatch's pattern list as a whole, not by appending.
                ixtadorHatch.RedPatterns = listHatchPatterns;

                // Every converted shape is added in order; a child that cannot be converted
                // throws, which also ends this hatch's conversion after it is traced here.
                ixtadorShapes = new List<IxtadorShape>();
                while (enumeratorShapes.MoveNext())
                {
                    shape = enumeratorShapes.Current;
                    ixtadorShapes.Add(shape.ToIxtadorShape());
                }
                ixtadorHatch.Shapes = ixtadorShapes;

                return ixtadorHatch;
            }
            catch (System.Exception ex)
            {
                ex.Trace(p_devHatch, ixtadorHatch, listHatchPatterns, ixtadorShapes, enumeratorRedPatterns,
                    redPattern, enumeratorShapes, shape);
                throw;
            }
        }

        /// <summary>
        /// Maps a QR barcode. Some values go to the shared IxtadorBarcode and others to
        /// QRCodeSettings.
        /// </summary>
        private static IxtadorShape ToIxtadorShape(this QRCodeBarcode p_devBarcodeQR)
        {
            // power receives the laser power reported by ToBarcodeHatchPattern and, like
            // qrCodeSettings, is passed to Trace if the mapping fails.
            QRCodeSettings qrCodeSettings = null;
            int power = 0;

            try
            {
                var ixtadorShape = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Barcode);
                var ixtadorBarcode = ixtadorShape as IxtadorBarcode;
                qrCodeSettings = new QRCodeSettings();
                // The settings object is attached before it is filled; since it is a reference,
                // the assignments below still reach the barcode.
                ixtadorBarcode.BarcodeSettings = qrCodeSettings;
                // Content
                qrCodeSettings.Content = p_devBarcodeQR.Content;
                // ErrorCorrectionLevel
                qrCodeSettings.ErrorCorrectionLevel = p_devBarcodeQR.ErrorCorrectionLevel;
                // Size
                qrCodeSettings.Size = p_devBarcodeQR.Size;
                // EncodingMode
                qrCodeSettings.EncodingMode = p_devBarcodeQR.EncodingMode;
                // Mask
                qrCodeSettings.MaskPattern = p_devBarcodeQR.MaskPattern;
                // QuietZone
                qrCodeSettings.QuietZoneSize = p_devBarcodeQR.QuietZoneSize;
                // ShowQuietZone
                qrCodeSettings.ShowQuietZone = p_devBarcodeQR.ShowQuietZone;
                // FilledBackground
                ixtadorBarcode.FilledBackground = p_devBarcodeQR.FilledBackground;
                qrCodeSettings.QuietZoneSize = p_devBarcodeQR.QuietZoneSize;

                ixtadorBarcode.Mirror = p_devBarcodeQR.Mirror;
                ixtadorBarcode.Bold = p_devBarcodeQR.Bold;

                ixtadorBarcode.FlipVertically = p_devBarcodeQR.FlipVertically;
                // DataOrder
                qrCodeSettings.MarkingOrder = p_devBarcodeQR.MarkingOrder;
                // Pitch
                ixtadorBarcode.Pitch = p_devBarcodeQR.Pitch;

                // BarcodeHatchPattern
                qrCodeSettings.HatchPattern = p_devBarcodeQR.BarcodeHatchPattern.ToBarcodeHatchPattern(out power);

                // BarcodePoint
                ixtadorBarcode.Point = new IxtadorPoint(p_devBarcodeQR.Position.X,
                    p_devBarcodeQR.Position.Y, p_devBarcodeQR.Position.Z);

                // HatchPattern may be null here, because ToBarcodeHatchPattern returns null for
                // pattern types it does not list.
                return ixtadorBarcode;
            }
            catch (System.Exception ex)
            {
                ex.Trace(p_devBarcodeQR, qrCodeSettings, power);
                throw;
            }
        }

        private static IxtadorShape ToIxtadorShape(this DataMatrixBarcode p_devBarcodeDM)
        {
            // The barcode is created and cast outside the try, so only the settings mapping below
            // is covered by the catch.
            var ixtadorShape = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Barcode);
            var ixtadorBarcode = ixtadorShape as IxtadorBarcode;
            DataMatrixSettings dataMatrixSettings = null;
            int power = 0;
            try
            {
                // BarcodeSettings
                dataMatrixSettings = new DataMatrixSettings();
                // As in the QR overload, the settings are attached first and filled through the
                // same reference afterwards.
                ixtadorBarcode.BarcodeSettings = dataMatrixSettings;

                // Content
                dataMatrixSettings.Content = p_devBarcodeDM.Content;
                // Format
                dataMatrixSettings.Format = p_devBarcodeDM.Format;
                // Size
                dataMatrixSettings.Size = p_devBarcodeDM.Size;
                // ModuleSize
                dataMatrixSettings.ModuleSize = (float)p_devBarcodeDM.ModuleSize;
                // TextMargin
                dataMatrixSettings.HasQuietZone = p_devBarcodeDM.TextMargin;
                // QuietZone
                dataMatrixSettings.QuietZoneSize = p_devBarcodeDM.QuietZoneSize;
                // ShowQuietZone
                dataMatrixSettings.ShowQuietZone = p_devBarcodeDM.ShowQuietZone;
                // ModuleSize
                dataMatrixSettings.ModuleSize = (float)p_devBarcodeDM.ModuleSize;

                // Mirror
                ixtadorBarcode.Mirror = p_devBarcodeDM.Mirror;
                // Bold
                ixtadorBarcode.Bold = p_devBarcodeDM.Bold;
                // Filled
                ixtadorBarcode.FilledBackground = p_devBarcodeDM.FilledBackground;
                // FlipVertically
                ixtadorBarcode.FlipVertically = p_devBarcodeDM.FlipVertically;

                // DataOrder
                dataMatrixSettings.MarkingOrder = p_devBarcodeDM.DataOrder;
                // Pitch
                ixtadorBarcode.Pitch = p_devBarcodeDM.Pitch;

                // BarcodeHatchPattern
                dataMatrixSettings.HatchPattern = p_devBarcodeDM.BarcodeHatchPattern.ToBarcodeHatchPattern(out power);
                // BarcodePoint
                ixtadorBarcode.Point = new IxtadorPoint(p_devBarcodeDM.Position.X,
                    p_devBarcodeDM.Position.Y, p_devBarcodeDM.Position.Z);

                // Position becomes the barcode Point component by component, not through ToPoint.
                return ixtadorBarcode;
            }
            catch (System.Exception ex)
            {
                ex.Trace(p_devBarcodeDM, dataMatrixSettings, power);
                throw;
            }
        }

        /// <summary>
        /// Maps a linear barcode much as the DataMatrix overload does, with the bar width cast to
        /// float as Width0 and text visibility read from HumanReadableData.IsVisible.
        /// </summary>
        private static IxtadorShape ToIxtadorShape(this LinearBarcode p_devBarcodeLinear)
        {
            var ixtadorShape = IxtadorShapeFactory.CreateIxtadorShape(IxtadorShapeType.Barcode);
            var ixtadorBarcode = ixtadorShape as IxtadorBarcode;
            LinearBarcodeSettings linearBarcodeSettings = null;
            int power = 0;
            try
            {
                // BarcodeSettings
                linearBarcodeSettings = new LinearBarcodeSettings();
                ixtadorBarcode.BarcodeSettings = linearBarcodeSettings;
                // linearBarcodeSettings Content
                linearBarcodeSettings.Content = p_devBarcodeLinear.Content;
                // BarcodeType
                linearBarcodeSettings.BarcodeType = p_devBarcodeLinear.BarcodeType;
                // NarrowBarWidth
                linearBarcodeSettings.Width0 = (float)p_devBarcodeLinear.Width0;
                linearBarcodeSettings.HasQuietZone = p_devBarcodeLinear.HasQuietZone;
                // Mirror
                ixtadorBarcode.Mirror = p_devBarcodeLinear.Mirror;
                // Bold
                ixtadorBarcode.Bold = p_devBarcodeLinear.Bold;
                // Filled
                ixtadorBarcode.FilledBackground = p_devBarcodeLinear.FilledBackground;
                // FlipVertically
                ixtadorBarcode.FlipVertically = p_devBarcodeLinear.FlipVertically;
                // DataOrder
                linearBarcodeSettings.MarkingOrder = p_devBarcodeLinear.MarkingOrder;
                // Pitch
                ixtadorBarcode.Pitch = p_devBarcodeLinear.Pitch;
                // BarcodeHatchPattern
                linearBarcodeSettings.HatchPattern = p_devBarcodeLinear.BarcodeHatchPattern.ToBarcodeHatchPattern(out power);
                // BarcodePoint
                ixtadorBarcode.Point = new IxtadorPoint(p_devBarcodeLinear.Position.X,
                    p_devBarcodeLinear.Position.Y, p_devBarcodeLinear.Position.Z);
                // IsShowText
                linearBarcodeSettings.IsShowText = p_devBarcodeLinear.HumanReadableData.IsVisible;

                // HumanReadableData is read last, so if it is null the exception comes after all
                // other fields are set, and the catch traces the filled settings.
                return ixtadorBarcode;
            }
            catch (System.Exception ex)
            {
                ex.Trace(p_devBarcodeLinear, linearBarcodeSettings, power);
                throw;
            }
        }

        /// <summary>
        /// Maps a device barcode hatch pattern to a Ixtador one and reports a laser power through
        /// "out power".
        /// </summary>
        private static BarcodeHatchPattern ToBarcodeHatchPattern(this ScanDevice.BarcodeHatchPattern p_devBarcodeHatchPattern, out int power)
        {
            // Declared before the try so the catch can show which cast had been made when a case
            // failed.
            ScanDevice.LineBarcodeHatchPattern lineBarcodeHatchPattern = null;
            ScanDevice.DotCircleBarcodeHatchPattern dotCircleBarcodeHatchPattern = null;
            ScanDevice.BarcodeHatchPatternType patternType = default(ScanDevice.BarcodeHatchPatternType);

            // Assigned before the try so the out value is set on every path: it stays 50 for Line,
            // Helix, Circle and unlisted types, and only Dot and DotCircle overwrite it with their
            // own Power.
            power = 50;
            try
            {
                patternType = p_devBarcodeHatchPattern.PatternType;
                switch (patternType)
                {
                    case ScanDevice.BarcodeHatchPatternType.Line:
                        var lineBarcodeHatchPatternObj = new LineBarcodeHatchPattern();
                        lineBarcodeHatchPattern = p_devBarcodeHatchPattern as ScanDevice.LineBarcodeHatchPattern;
                        // Device Width maps to Thickness; start and end points are copied as they
                        // are.
                        lineBarcodeHatchPatternObj.Thickness = lineBarcodeHatchPattern.Width;
                        lineBarcodeHatchPatternObj.StartPoint = lineBarcodeHatchPattern.StartPoint;
                        lineBarcodeHatchPatternObj.EndPoint = lineBarcodeHatchPattern.EndPoint;
                        return lineBarcodeHatchPatternObj;

                    case ScanDevice.BarcodeHatchPatternType.Helix:
                        var helixBarcodeHatchPattern = new HelixBarcodeHatchPattern();
                        // For a helix, EndPoint is the only value carried over.
                        helixBarcodeHatchPattern.EndPoint = (p_devBarcodeHatchPattern as ScanDevice.HelixBarcodeHatchPattern).EndPoint;
                        return helixBarcodeHatchPattern;

                    case ScanDevice.BarcodeHatchPatternType.Dot:
                        var dotBarcodeHatchPattern = new DotBarcodeHatchPattern();
                        // A dot pattern transfers nothing to the Ixtador object; its only effect
                        // is the power it reports.
                        power = (p_devBarcodeHatchPattern as ScanDevice.DotBarcodeHatchPattern).Power;
                        return dotBarcodeHatchPattern;

                    case ScanDevice.BarcodeHatchPatternType.Circle:
                        var circleBarcodeHatchPattern = new CircleBarcodeHatchPattern();
                        // The device stores a diameter and Ixtador a radius; for example, Diameter
                        // 4 gives Radius 2.
                        circleBarcodeHatchPattern.Radius = (p_devBarcodeHatchPattern as ScanDevice.CircleBarcodeHatchPattern).Diameter / 2;
                        return circleBarcodeHatchPattern;

                    case ScanDevice.BarcodeHatchPatternType.DotCircle:
                        var dotCircleBarcodeHatchPatternObj = new DotCircleBarcodeHatchPattern();
                        dotCircleBarcodeHatchPattern = p_devBarcodeHatchPattern as ScanDevice.DotCircleBarcodeHatchPattern;
                        // Unlike the Circle case, the diameter here is copied unhalved as
                        // CircleDiameter.
                        dotCircleBarcodeHatchPatternObj.DotsPerRow = dotCircleBarcodeHatchPattern.DotsPerRow;
                        dotCircleBarcodeHatchPatternObj.CircleDiameter = dotCircleBarcodeHatchPattern.CircleDiameter;
                        power = dotCircleBarcodeHatchPattern.Power;
                        return dotCircleBarcodeHatchPatternObj;

                    default:
                        // Unlisted pattern types give null rather than throwing, with power left
                        // at 50.
                        return null;
                }
            }
            catch (System.Exception ex)
            {
                // patternType stays at its default if reading PatternType itself threw, which
                // Trace then shows.
                ex.Trace(p_devBarcodeHatchPattern, power, lineBarcodeHatchPattern,
                    dotCircleBarcodeHatchPattern, patternType);
                throw;
            }
        }

        /// <summary>
        /// Derives device layer activity from Ixtador layer flags. A layer with none of the four
        /// flags gets neither property set here, and a layer can be active in both marking and
        /// cutting.
        /// </summary>
        internal static Layer ToDevLayer(this IxtadorLayer ixtadorLayer)
        {
            Layer layer = null;

            try
            {
                var devLayer = new Layer();

                devLayer.Name = ixtadorLayer.Name;
                // layer is set only after Name is copied, so a failure reading ixtadorLayer
                // reports layer as null.
                layer = devLayer;
                // Each test masks one flag and checks for a non-zero result; for example,
                // LayerType Marking|Masking sets ActiveInMarking through this test and
                // ActiveInCutting through the next.
                if (0 < (ixtadorLayer.LayerType & IxtadorLayerType.Marking) || 0 < (ixtadorLayer.LayerType & IxtadorLayerType.Alignment))
                    layer.ActiveInMarking = true;
                if (0 < (ixtadorLayer.LayerType & IxtadorLayerType.Cutting) || 0 < (ixtadorLayer.LayerType & IxtadorLayerType.Masking))
                    layer.ActiveInCutting = true;

                return layer;
            }
            catch (System.Exception ex)
            {
                ex.Trace(ixtadorLayer, layer);
                throw;
            }
        }

        /// <summary>
        /// Converts a Ixtador shape back to a device shape. Types with no direct device form are
        /// exploded into simpler shapes, and any type not listed returns null.
        /// </summary>
        internal static ShapeBase ToDevShape(this IxtadorShape p_ixtadorShape)
        {
            // All locals are declared before the try so the catch can hand each branch's partial
            // state to Trace.
            IxtadorDot ixtadorDot = null;
            IxtadorEllipticalArc ixtadorEllipticalArc = null;
            IxtadorHatch ixtadorHatch = null;
            Hatch DevHatch = null;
            IxtadorLine ixtadorLine = null;
            Polyline devPolyline = null;
            IxtadorPolyline ixtadorPolyline = null;
            Group devGroup = null;
            IxtadorShapeType ixtadorShapeType = default(IxtadorShapeType);
            ShapeExplodeResult explodeResult = null;
            IEnumerator<IxtadorShape> enumeratorShapes = null;
            IxtadorShape shape = null;
            IEnumerator<HatchPattern> enumeratorRedPatterns = null;
            HatchPattern pattern = null;

            // var types points as List<IxtadorPoint>.Enumerator, a struct that needs a starting
            // value; an empty list's enumerator supplies it, and the polyline case requires Points
            // to return that same enumerator type.
            var points = new List<IxtadorPoint>().GetEnumerator();
            IxtadorPoint point = null;
            IxtadorShape ixtadorShape = null;

            try
            {
                ixtadorShapeType = p_ixtadorShape.IxtadorShapeType;

                switch (ixtadorShapeType)
                {
                    case IxtadorShapeType.Dot:
                        ixtadorDot = p_ixtadorShape as IxtadorDot;
                        var dot = new Dot();
                        dot.X = ixtadorDot.X;
                        dot.Y = ixtadorDot.Y;
                        dot.Z = ixtadorDot.Z;
                        return dot;

                    case IxtadorShapeType.Arc:
                        ixtadorEllipticalArc = p_ixtadorShape as IxtadorEllipticalArc;
                        // The radii are compared by float subtraction with no tolerance, so only
                        // exactly equal radii take this path; for example, 3 and 3 do, while 3 and
                        // 3.0001 are exploded.
                        if (0 == ixtadorEllipticalArc.XRadius - ixtadorEllipticalArc.YRadius)
                        {
                            // Only a sweep of exactly 360 gives a Circle, and StartAngle and
                            // GapAngle are dropped in that case.
                            if (360 == ixtadorEllipticalArc.SweepAngle)
                            {
                                var circle = new Circle();
                                circle.Center = ixtadorEllipticalArc.Center.ToPoint();
                                circle.Radius = ixtadorEllipticalArc.XRadius;
                                return circle;
                            }
                            var arc = new Arc();
                            arc.Center = ixtadorEllipticalArc.Center.ToPoint();
                            arc.XRadius = ixtadorEllipticalArc.XRadius;
                            // GapAngle is added to the start: StartAngle 10 with GapAngle 5 gives
                            // a device arc starting at 15 with the same sweep; YRadius is not
                            // copied because it equals XRadius here.
                            arc.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.GapAngle;
                            arc.SweepAngle = ixtadorEllipticalArc.SweepAngle;
                            return arc;
                        }
                        else
                        {
                            // With unequal radii there is no device form, so the arc is exploded
                            // into simpler Ixtador shapes that are converted one by one.
                            explodeResult = p_ixtadorShape.Explode(ExplodeOption.Normal, false, 0.1f);
                            // If explosion gives null or no pieces, control reaches the
                            // break and the method returns null.
                            if (null != explodeResult.ExplodedShapes)
                            {
                                // X, Y值相等时，按照圆弧处理；否则按照线条处理
                                if (1 < explodeResult.ExplodedShapes.Count)
                                {
                                    // Several pieces are wrapped in a device Group; each piece
                                    // converts recursively, and a piece whose type has no case
                                    // here adds a null entry.
                                    devGroup = new Group();
                                    foreach (var explodedShape in explodeResult.ExplodedShapes)
                                        devGroup.Shapes.Add(explodedShape.ToDevShape());
                                    return devGroup;
                                }
                                // A single piece is returned on its own, without a wrapping Group.
                                if (1 == explodeResult.ExplodedShapes.Count)
                                    return explodeResult.ExplodedShapes.First().ToDevShape();
                            }
                        }
                        break;

                    case IxtadorShapeType.Hatch:
                        ixtadorHatch = p_ixtadorShape as IxtadorHatch;
                        DevHatch = new Hatch();
                        // Child shapes convert recursively in order, each result added as
                        // returned, and each Ixtador pattern is then mapped back through a
                        // ToBarcodeHatchPattern extension on HatchPattern.
                        enumeratorShapes = ixtadorHatch.Shapes.GetEnumerator();
                        while (enumeratorShapes.MoveNext())
                        {
                            shape = enumeratorShapes.Current;
                            DevHatch.Shapes.Add(shape.ToDevShape());
                        }
                        enumeratorRedPatterns = ixtadorHatch.RedPatterns.GetEnumerator();
                        while (enumeratorRedPatterns.MoveNext())
                        {
                            pattern = enumeratorRedPatterns.Current;
                            DevHatch.RedPatterns.Add(pattern.ToBarcodeHatchPattern());
                        }
                        return DevHatch;

                    case IxtadorShapeType.Line:
                        var devLine = new Line();
                        ixtadorLine = p_ixtadorShape as IxtadorLine;
                        devLine.P0 = ixtadorLine.P0.ToPoint();
                        devLine.P1 = ixtadorLine.P1.ToPoint();
                        return devLine;

                    case IxtadorShapeType.Polyline:
                        devPolyline = new Polyline();
                        ixtadorPolyline = p_ixtadorShape as IxtadorPolyline;
                        devPolyline.IsClosed = ixtadorPolyline.IsClosed;
                        // This replaces the empty starting enumerator; points and point stay in
                        // method scope so Trace can show the point being copied.
                        points = ixtadorPolyline.Points.GetEnumerator();
                        while (points.MoveNext())
                        {
                            point = points.Current;
                            devPolyline.Points.Add(point.ToPoint());
                        }
                        return devPolyline;

                    // These types are always exploded and wrapped in a Group, even when explosion
                    // gives one piece; Circle here is the Ixtador type value, separate from the
                    // Arc branch that can produce a device Circle.
                    case IxtadorShapeType.Barcode:
                    case IxtadorShapeType.Circle:
                    case IxtadorShapeType.Ellipse:
                    case IxtadorShapeType.Rectangle:
                    case IxtadorShapeType.Text:
                    case IxtadorShapeType.Arrow:
                    case IxtadorShapeType.CircularBeam:
                        explodeResult = p_ixtadorShape.Explode(ExplodeOption.Normal, false, 0.1f);
                        devGroup = new Group();
                        enumeratorShapes = explodeResult.ExplodedShapes.GetEnumerator();
                        while (enumeratorShapes.MoveNext())
                        {
                            ixtadorShape = enumeratorShapes.Current;
                            devGroup.Shapes.Add(ixtadorShape.ToDevShape());
                        }
                        return devGroup;
                }
                // Reached after the arc branch's break and for any type with no case, such as
                // IxtadorShapeType.Group, so callers must expect null.
                return null;
            }
            catch (System.Exception ex)
            {
                // The full set of locals lets the trace show which branch ran and which enumerator
                // item was current when the failure happened.
                ex.Trace(p_ixtadorShape, ixtadorDot, ixtadorEllipticalArc, ixtadorHatch, DevHatch,
                    ixtadorLine, devPolyline, ixtadorPolyline, devGroup, ixtadorShapeType, explodeResult,
                    enumeratorShapes, shape, enumeratorRedPatterns, pattern, points, point, ixtadorShape);
                throw;
            }
        }
    }
}
