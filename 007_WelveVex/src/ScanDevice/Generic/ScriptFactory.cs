/*
 * Converts scan commands into geometry and into script text. Circular arcs and circles go straight
 * to the result's AddArc. Bezier curves and true ellipses are broken into polylines by
 * ShapeExploder, then written either as separate move/line pairs or through AddPolylineShape with
 * the laser variables. ProcessSerialData walks images, then command sets, then commands, and hands
 * each barcode or text command to a writer that appends Create, SetData and property statements to
 * one shared StringBuilder. The barcode writers share dynamicShapes, so each variable name gets
 * one setup block however many commands use it, and DoubleQuoteString wraps literal text for
 * SetData.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using System.Text;
using System.IO;
using System.Linq;
using Point3D = WelveVex.ScanDevice.Base.Point3D;
using System.Xml.Serialization;
using Ixtador.Framework;
using Ixtador.Framework.Export;
using System.Globalization;

namespace ScanDevice.Generic
{
    partial class ScriptFactory
    {
        /// <summary>
        /// Writes a circular arc for a scan label in three steps. First an AddEllipticalArc call at
        /// the start angle with the mark delay, then the arc itself through AddArc, then a second
        /// AddEllipticalArc at the end angle with the jump delay and both speeds. The three calls
        /// reach convertedResult in that order.
        /// </summary>
        private static void ConvertEllipticalArc(EllipticalArcScanCommand newEllipticalCommand, PolylineConvertResult convertedResult, ScanCommandSet newScanCommandSet, IEnumerable<LaserVariable> variables)
        {
            float startAngle = newEllipticalCommand.StartAngle;
            // The end angle is the start plus the sweep, in the same units as both: a start of 0.5
            // with a sweep of 1.0 gives 1.5, and a negative sweep gives an end angle below the
            // start.
            float endAngle = startAngle + newEllipticalCommand.SweepAngle;
            float max_size = newEllipticalCommand.MajorAxisLength;

            // All six parameters start at zero and are passed by ref, so any that
            // GetLaserParameterForShape does not assign stay zero in the calls below.
            float jumpDelay = 0f;
            float markDelay = 0f;
            int jumpSpeed = 0;
            int markSpeed = 0;
            int jumpPower = 0;
            float value = 0f;
            GetLaserParameterForShape(newScanCommandSet, variables, ref markDelay, ref jumpDelay, ref jumpSpeed, ref markSpeed, ref jumpPower, ref value);
            // markPower is the mark delay times the mark speed divided by one million, computed in
            // float after the cast. A delay of 100 and a speed of 2000 give 200000 / 1000000 =
            // 0.2, and if either value is left at zero the result is 0.
            float markPower = ((float)markDelay * markSpeed) / 1000000;

            AddEllipticalArc(newEllipticalCommand.CenterPoint.X, newEllipticalCommand.CenterPoint.Y, newEllipticalCommand.CenterPoint.Z,
                startAngle, newEllipticalCommand.MajorAxisLength,
                newEllipticalCommand.SweepAngle, markPower, convertedResult,
                markDelay);

            // The arc geometry passes the command's segmentation error through unchanged,
            // including zero or negative values.
            convertedResult.AddArc(newEllipticalCommand.CenterPoint.X, newEllipticalCommand.CenterPoint.Y, newEllipticalCommand.CenterPoint.Z,
                newEllipticalCommand.MajorAxisLength,
                newEllipticalCommand.StartAngle, newEllipticalCommand.SweepAngle, newEllipticalCommand.MaximumSegmentationError);

            // This call passes endAngle where the first one passed startAngle, and the jump delay
            // and both speeds instead of the mark delay, so it goes to the other AddEllipticalArc
            // overload.
            AddEllipticalArc(newEllipticalCommand.CenterPoint.X, newEllipticalCommand.CenterPoint.Y, newEllipticalCommand.CenterPoint.Z,
                          endAngle, newEllipticalCommand.MajorAxisLength,
                          newEllipticalCommand.SweepAngle, markPower, convertedResult,
                          jumpDelay, jumpSpeed, markSpeed);
        }

        /// <summary>
        /// Copies the command's control points into a framework Bezier shape and writes it through
        /// one of the two AddBezierShape overloads, chosen by the segmentation error.
        /// </summary>
        private void ConvertBezierCurve(PolylineConvertResult convertedResult, Degree3BezierPathScanCommand bezierCmd, 
            ScanCommandSet newScanCommandSet, bool isScanLabel, IEnumerable<LaserVariable> variables)
        {
            // The factory result is cast with as, so if it is not an IxtadorBezierPath the
            // variable is null and the first Add in the loop throws a NullReferenceException,
            // provided there is at least one control point.
            IxtadorBezierPath GBezier = Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Bezier) as IxtadorBezierPath;

            // Control points keep their order and all three coordinates, because a Bezier curve's
            // shape depends on the order of its control points.
            foreach (WelveVex.ScanDevice.Base.Point3D point in bezierCmd.ControlPoints)
            {
                GBezier.ControlPoints.Add(new IxtadorPoint(point.X, point.Y, point.Z));
            }

            
            // A positive error selects the tolerance-driven overload, which goes through
            // AddPolylineShape with the laser variables. Zero or a negative value falls back to
            // the overload that uses the shared minimumSegmentSize setting and writes plain move/line pairs.
            if (bezierCmd.MaximumSegmentationError > 0)
            {
                AddBezierShape(convertedResult, GBezier, bezierCmd.MaximumSegmentationError, newScanCommandSet, isScanLabel, variables);
            }
            else
            {
                AddBezierShape(convertedResult, GBezier);
            }
        }

        /// <summary>
        /// Chooses the write path by the axis ratio. A ratio of exactly 1 is treated as a circular
        /// arc and written with AddArc: directly, or through ConvertEllipticalArc with laser
        /// parameters for a scan label. Any other ratio builds a framework elliptical arc and
        /// explodes it through the tolerance-driven AddBezierShape overload.
        /// </summary>
        private void ConvertEllipse(PolylineConvertResult convertedResult, EllipticalArcScanCommand newEllipticalCommand, ScanCommandSet newScanCommandSet, bool isScanLabel, IEnumerable<LaserVariable> variables)
        {
            // This is an exact float comparison, so a ratio such as 0.9999 takes the elliptical
            // path below.
            if (newEllipticalCommand.RatioMinorMajor == 1)
            {
                if (isScanLabel)
                {
                    ConvertEllipticalArc(newEllipticalCommand, convertedResult, newScanCommandSet, variables);
                }
                else
                {
                    // Outside a scan label the segmentation error is passed as is; unlike the
                    // elliptical branch below, zero or negative values get no 0.01 fallback here.
                    convertedResult.AddArc(newEllipticalCommand.CenterPoint.X, newEllipticalCommand.CenterPoint.Y, newEllipticalCommand.CenterPoint.Z,
                        newEllipticalCommand.MajorAxisLength,
                        newEllipticalCommand.StartAngle, newEllipticalCommand.SweepAngle, newEllipticalCommand.MaximumSegmentationError);
                }
            }
            else
            {
                // The as cast yields null if the factory returns another shape type, and the first
                // property assignment below would then throw.
                var ellipticalArc = ShapeFactory.CreateShape(IxtadorShapeType.Arc) as IxtadorEllipticalArc;

                // Every geometric field of the command is copied across, including AxisAngle and
                // the ratio, which the circular branch above does not read.
                ellipticalArc.AxisAngle = newEllipticalCommand.AxisAngle;
                ellipticalArc.CenterPoint.Copy(newEllipticalCommand.CenterPoint.X, newEllipticalCommand.CenterPoint.Y,
                    newEllipticalCommand.CenterPoint.Z);
                ellipticalArc.MajorLength = newEllipticalCommand.MajorAxisLength;
                ellipticalArc.RatioMinorMajor = newEllipticalCommand.RatioMinorMajor;
                ellipticalArc.StartAngle = newEllipticalCommand.StartAngle;
                ellipticalArc.SweepAngle = newEllipticalCommand.SweepAngle;

                // A positive error becomes the explode tolerance; zero or negative falls back to
                // 0.01. Unlike ConvertBezierCurve, this branch never takes the minimumSegmentSize
                // overload, so the laser variables always reach AddPolylineShape.
                if (newEllipticalCommand.MaximumSegmentationError > 0)
                {
                    AddBezierShape(convertedResult, ellipticalArc, newEllipticalCommand.MaximumSegmentationError,
                    newScanCommandSet, isScanLabel, variables);
                }
                else
                {
                    AddBezierShape(convertedResult, ellipticalArc, 0.01f,
                    newScanCommandSet, isScanLabel, variables);
                }
            }
        }

        /// <summary>
        /// Writes a full circle as one arc from angle 0 with a sweep of 2π (about 6.2832), using
        /// the command's centre and radius.
        /// </summary>
        private static void ConvertCircle(PolylineConvertResult convertedResult, PrecisionCircleScanCommand scanCommand)
        {
            // A positive segmentation error is used as the tolerance; zero or negative falls back
            // to 0.01, the same default the elliptical branch of ConvertEllipse uses.
            if (scanCommand.MaximumSegmentationError > 0)
            {
                convertedResult.AddArc(scanCommand.CenterPoint.X, scanCommand.CenterPoint.Y, scanCommand.CenterPoint.Z,
                    scanCommand.Radius, 0f, 2 * (float)Math.PI, scanCommand.MaximumSegmentationError);
            }
            else
            {
                convertedResult.AddArc(scanCommand.CenterPoint.X, scanCommand.CenterPoint.Y, scanCommand.CenterPoint.Z,
               scanCommand.Radius, 0f, 2 * (float)Math.PI, 0.01f);
            }
        }

        /// <summary>
        /// Explodes a shape using the shared minimumSegmentSize as tolerance and writes each
        /// resulting polyline as independent segments. Every edge gets its own MoveTo before its
        /// LineTo, so no segment relies on the position left by the previous one. Results that are
        /// not polylines produce no output.
        /// </summary>
        private void AddBezierShape(PolylineConvertResult convertedResult, IxtadorShape bezShape)
        {
            // Both the Bezier and the arc explode flags are set, so arc shapes passed here would
            // be broken down as well.
            IExplodeResult convertResult = ShapeExploder.ExplodeShapes(bezShape, ExplodeOption.ExplodeBezier  | ExplodeOption.ExplodeArc, true, minimumSegmentSize);
            foreach (IxtadorShape shape in convertResult.ResultShapes)
            {
                if (shape.ShapeType == IxtadorShapeType.Polyline)
                {
                    var polyline = shape as IxtadorPolyline;
                    // Walks consecutive vertex pairs: for vertices A, B, C this writes move A,
                    // line B, then move B, line C. A polyline with zero or one vertex yields no
                    // pairs in this loop.
                    for (int i = 0; i < polyline.Vertices.Count - 1; i++)
                    {
                        var p1 = polyline.Vertices[i];
                        var p2 = polyline.Vertices[i + 1];
                        convertedResult.MoveTo(p1.X, p1.Y, p1.Z);
                        convertedResult.LineTo(p2.X, p2.Y, p2.Z);
                    }

                    // For a closed polyline the edge from the last vertex back to the first is
                    // written as one more pair; with vertices A, B, C that adds move C, line A.
                    if (polyline.Closed)
                    {
                        IxtadorPoint p1 = polyline.Vertices[polyline.Vertices.Count - 1];
                        IxtadorPoint p2 = polyline.Vertices[0];
                        convertedResult.MoveTo(p1.X, p1.Y, p1.Z);
                        convertedResult.LineTo(p2.X, p2.Y, p2.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Explodes a shape with the given tolerance and hands each resulting polyline to
        /// AddPolylineShape, keeping vertex order and the closed flag, together with the command
        /// set, the label flag and the laser variables. Results that are not polylines are skipped.
        /// </summary>
        private void AddBezierShape(PolylineConvertResult convertedResult, IxtadorShape bezShape, float maxError,
            ScanCommandSet newScanCommandSet, bool isScanLabel, IEnumerable<LaserVariable> variables)
        {
            IExplodeResult convertResult = ShapeExploder.ExplodeShapes(bezShape, ExplodeOption.ExplodeBezier | ExplodeOption.ExplodeArc, true, maxError);
            foreach (IxtadorShape shape in convertResult.ResultShapes)
            {
                if (shape.ShapeType == IxtadorShapeType.Polyline)
                {
                    var ixtadorPolyline = shape as IxtadorPolyline;
                    // Each framework point becomes the device Point3D type that AddPolylineShape
                    // takes, with a new list for each polyline.
                    var points = new List<Point3D>();
                    foreach (IxtadorPoint ixtaDorPoint in ixtadorPolyline.Vertices)
                    {
                        var point = new Point3D(ixtaDorPoint.X, ixtaDorPoint.Y, ixtaDorPoint.Z);
                        points.Add(point);
                    }
                    // The closed flag is passed along instead of repeating the first vertex, so
                    // closing the shape is left to AddPolylineShape.
                    AddPolylineShape(points, ixtadorPolyline.Closed,convertedResult, newScanCommandSet, isScanLabel, variables);
                }
            }
        }

        /// <summary>
        /// Wraps text in a delimiter of a quote, a run of equals signs and a quote, placed on both
        /// sides. The loop lengthens the run while the text still contains the sequence being
        /// checked. For ABC the loop never runs and the result is quote, one equals sign, quote,
        /// ABC, then the same three characters. For text holding three quotes in a row, the first
        /// check matches and the count becomes 2. The text is then wrapped in quote, two equals
        /// signs, quote on each side.
        /// </summary>
        private static string DoubleQuoteString(string src)
        {
            string removeSequence = "\"\"\"";
            string changeSequence = @"""""""";
            int checkCount = 1;
            // Both strings are rebuilt together on every pass and the count only grows, so the
            // loop ends once the text no longer contains the current sequence. A null src throws
            // on the first Contains call.
            while (src.Contains(removeSequence) || src.Contains(changeSequence))
            {
                checkCount++;
                // From the second pass on, the checked sequence is a quote, count equals signs and
                // a quote; a count of 3 checks for quote, three equals signs, quote.
                removeSequence = "\"" + (new string('=', checkCount)) + "\"";
                changeSequence = @"""" + (new string('=', checkCount)) + @"""";
            }

            // The closing delimiter repeats the opening one with the same number of equals signs,
            // so both ends always match.
            return "\"" + new string('=', checkCount) + "\"" + src + @"""" 
                + (new string('=', checkCount)) + @"""";
        }


     

        /// <summary>
        /// Visits every command of every command set of every image, in list order, and dispatches
        /// each by ScanCommandType to its writer; all writers append to the same sb. Command types
        /// not listed in the switch produce no output.
        /// </summary>
        private void ProcessSerialData(IList<ScanningImage> scanningImages, StringBuilder sb)
        {
            for (int scanningImageIndex = 0; scanningImageIndex < scanningImages.Count; scanningImageIndex++)
            {
                foreach (var scanCommandSet in scanningImages[scanningImageIndex].ScanCommandSets)
                {
                    foreach (var scanCommand in scanCommandSet.ScanCommands)
                    {
                        switch (scanCommand.ScanCommandType)
                        {
                            case ScanCommandType.Text:
                                {
                                    ProcessTextCommand(scanCommand, sb);
                                }
                                break;
                            case ScanCommandType.Barcode1D:
                                {
                                    ProcessBarcode1DCommand(scanCommand, sb);
                                }
                                break;
                            case ScanCommandType.GS1DataMatrixBarcode:
                                {
                                    ProcessGS1DataMatrixCommand(scanCommand, sb);
                                }
                                break;
                            case ScanCommandType.DataMatrixBarcode:
                                {
                                    ProcessDataMatrixCommand(scanCommand, sb);
                                }
                                break;
                            case ScanCommandType.QRCodeBarcode:
                                {
                                    ProcessQRCodeCommand(scanCommand, sb);
                                }
                                break;
                            case ScanCommandType.MicroQRCodeBarcode:
                                {
                                    ProcessMicroQRCodeCommand(scanCommand, sb);
                                }
                                break;
                            case ScanCommandType.PDF417Barcode:
                                {
                                    ProcessPDF417Command(scanCommand, sb);
                                }
                                break;
                            // The break sits inside the braces in this case, which behaves the
                            // same as the break after the braces in the other cases.
                            case ScanCommandType.MacroPDF417Barcode:
                                {
                                    ProcessMacroPDF417Command(scanCommand, sb);
                                    break;
                                }
                            case ScanCommandType.AztecBarcode:
                                {
                                    ProcessAztecCommand(scanCommand, sb);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the setup script for one serial variable. dynamicShapes records which variable names are
        /// already written. Only the first command with a given name produces output, and later
        /// commands with the same name are ignored, even if their settings differ.
        /// </summary>
        private void ProcessMacroPDF417Command(ScanCommand scanCommand, StringBuilder sb)
        {
            // The cast uses as, so it depends on ProcessSerialData pairing this command type with
            // this writer; any other command would give null and throw at VariableName.
            var MacroPDF417Cmd = scanCommand as MacroPdf417BarcodeScanCommand;
            // The variable name serves both as the script identifier in every statement and as the
            // dynamicShapes key.
            var SerialVariableName = MacroPDF417Cmd.VariableName;

            if (!dynamicShapes.ContainsKey(SerialVariableName))
            {
                sb.Append((string.Format(CultureInfo.InvariantCulture, "", new object[0])));
                sb.Append(string.Format(CultureInfo.InvariantCulture, 
                    "PDF417Autoinc.Create(\"{0}\")",
                    SerialVariableName));
                // An empty or null SerialNumberVariableName means fixed text, written as a literal
                // through DoubleQuoteString. For VariableName bc1 and text ABC, the second
                // argument is ABC between quote-equals-quote delimiters.
                if (string.IsNullOrEmpty(MacroPDF417Cmd.SerialNumberVariableName))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "PDF417Autoinc.SetData(\"{0}\", {1})",
                        SerialVariableName, DoubleQuoteString(MacroPDF417Cmd.Text)));
                }
                else
                {
                    // With a serial number variable set, the same name fills both placeholders, so
                    // bc1 gives SetData("bc1", bc1.utf8key).
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "PDF417Autoinc.SetData(\"{0}\", {0}.utf8key)",
                        SerialVariableName));
                }
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.Height = \"{0}\"",
                    SerialVariableName,MacroPDF417Cmd.Height));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.Width = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.Width)); 
                // The hatch is handled twice: here with only the pattern, and again at the end
                // through the other ProcessHatch overload, which also takes the hatching and line
                // directions.
                ProcessHatch(MacroPDF417Cmd.HatchPattern, SerialVariableName, sb);
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.InvertImage = \"{0}\"",
                    SerialVariableName,ToScriptString( MacroPDF417Cmd.InvertImage)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.QuietZone = \"{0}\"",
                    SerialVariableName, ToScriptString( MacroPDF417Cmd.QuietZone)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.MarkingLocationX = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.Location.X));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.MarkingLocationY = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.Location.Y));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.MarkingLocationZ = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.Location.Z));
                // Angle is converted from radians to degrees before formatting: π/2 gives 90 and π
                // gives 180. InvariantCulture keeps the decimal separator a period whatever the
                // machine's locale.
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.AngleInDegree = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.Angle*180f/(float)Math.PI));
                // Settings such as ErrorCorrectionLevel and CompactionMode go through
                // ScriptFieldAttribute.GetName. InvertImage, QuietZone, AutoExpand and
                // MarkingOrder go through ToScriptString. Either way the value is converted before
                // it reaches string.Format.
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.ErrorCorrectionLevel = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(MacroPDF417Cmd.ErrorCorrectionLevel)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.CompactionMode = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(MacroPDF417Cmd.CompactionMode)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.AutoExpand = \"{0}\"",
                    SerialVariableName, ToScriptString(MacroPDF417Cmd.AutoExpand)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.MarkingOrder = \"{0}\"",
                    SerialVariableName, ToScriptString(MacroPDF417Cmd.MarkingOrder)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.PrintRatio = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.PrintRatio));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.NumberOfRows = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.NumberOfRows));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Autoinc.NumberOfColumns = \"{0}\"",
                    SerialVariableName, MacroPDF417Cmd.NumberOfColumns));
                ProcessHatch(MacroPDF417Cmd.HatchPattern, 
                    MacroPDF417Cmd.HatchingDirection,
                    MacroPDF417Cmd.HatchLineDirection, 
                    SerialVariableName, sb);
                
                // The name is recorded only after every statement is appended. If any step above
                // throws, the name stays unrecorded, and a later command with that name starts the
                // block again after whatever text sb already holds.
                dynamicShapes.Add(SerialVariableName, "");
            }
        }

        /// <summary>
        /// PDF417 counterpart of the Macro version. It follows the same once-per-variable rule
        /// through dynamicShapes and writes the same properties in the same order.
        /// </summary>
        private void ProcessPDF417Command(ScanCommand scanCommand, StringBuilder sb)
        {
            var PDF417Cmd = scanCommand as Pdf417BarcodeScanCommand;
            var SerialVariableName = PDF417Cmd.VariableName;

            if (!dynamicShapes.ContainsKey(SerialVariableName))
            {
                sb.Append((string.Format(CultureInfo.InvariantCulture, "", new object[0])));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.Create(\"{0}\")",
                    SerialVariableName));
                if (string.IsNullOrEmpty(PDF417Cmd.SerialNumberVariableName))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "PDF417Barcode.SetData(\"{0}\", {1})",
                        SerialVariableName, DoubleQuoteString(PDF417Cmd.Text)));
                }
                else
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "PDF417Barcode.SetData(\"{0}\", {0}.utf8key)",
                        SerialVariableName));
                }
                // PDF417 writes both Height and Width; the QR and Micro QR writers write Height
                // only.
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.Height = \"{0}\"",
                    SerialVariableName, PDF417Cmd.Height));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.Width = \"{0}\"",
                    SerialVariableName, PDF417Cmd.Width));
                ProcessHatch(PDF417Cmd.HatchPattern, SerialVariableName, sb);
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.InvertImage = \"{0}\"",
                    SerialVariableName, ToScriptString(PDF417Cmd.InvertImage)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.QuietZone = \"{0}\"",
                    SerialVariableName, ToScriptString(PDF417Cmd.QuietZone)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                "PDF417Barcode.MarkingLocationX = \"{0}\"",
                    SerialVariableName, PDF417Cmd.Location.X));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                "PDF417Barcode.MarkingLocationY = \"{0}\"",
                    SerialVariableName, PDF417Cmd.Location.Y));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.MarkingLocationZ = \"{0}\"",
                    SerialVariableName, PDF417Cmd.Location.Z));
                // Radians to degrees again: an angle of about 0.5236 gives about 30.
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.AngleInDegree = \"{0}\"",
                    SerialVariableName, PDF417Cmd.Angle * 180f / (float)Math.PI));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.ErrorCorrectionLevel = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(PDF417Cmd.ErrorCorrectionLevel)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.CompactionMode = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(PDF417Cmd.CompactionMode)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.AutoExpand = \"{0}\"",
                    SerialVariableName, ToScriptString(PDF417Cmd.AutoExpand)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.MarkingOrder = \"{0}\"",
                    SerialVariableName, ToScriptString(PDF417Cmd.MarkingOrder)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.PrintRatio = \"{0}\"",
                    SerialVariableName, PDF417Cmd.PrintRatio));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.NumberOfRows = \"{0}\"",
                    SerialVariableName, PDF417Cmd.NumberOfRows));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "PDF417Barcode.NumberOfColumns = \"{0}\"",
                    SerialVariableName, PDF417Cmd.NumberOfColumns));
                ProcessHatch(PDF417Cmd.HatchPattern,
                    PDF417Cmd.HatchingDirection,
                    PDF417Cmd.HatchLineDirection,
                    SerialVariableName, sb);

                // This is the same dynamicShapes used by the other barcode writers. A PDF417
                // command and a QR command sharing a variable name therefore produce only the
                // first one's block.
                dynamicShapes.Add(SerialVariableName, "");
            }
        }

        /// <summary>
        /// Writes the Micro QR setup block once per variable name. It follows the PDF417 pattern,
        /// but writes Height only. Mode, Mask and CodeSize take the place of compaction mode, print
        /// ratio and the row and column counts.
        /// </summary>
        private void ProcessMicroQRCodeCommand(ScanCommand scanCommand, StringBuilder sb)
        {
            var MicroQRCodeCmd = scanCommand as MicroQRCodeBarcodeScanCommand;
            var SerialVariableName = MicroQRCodeCmd.VariableName;

            // A name already in dynamicShapes, put there by this writer or by any other barcode
            // writer, skips the whole block.
            if (!dynamicShapes.ContainsKey(SerialVariableName))
            {
                sb.Append((string.Format(CultureInfo.InvariantCulture, "", new object[0])));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.Create(\"{0}\")",
                    SerialVariableName));
                // An empty or null SerialNumberVariableName selects fixed text wrapped by
                // DoubleQuoteString. Any other value switches SetData to the utf8key reference
                // built from the variable name.
                if (string.IsNullOrEmpty(MicroQRCodeCmd.SerialNumberVariableName))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "BarcodeMicroQRCode.SetData(\"{0}\", {1})",
                        SerialVariableName, DoubleQuoteString(MicroQRCodeCmd.Text)));
                }
                else
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "BarcodeMicroQRCode.SetData(\"{0}\", {0}.utf8key)",
                        SerialVariableName));
                }
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.Height = \"{0}\"",
                    SerialVariableName, MicroQRCodeCmd.Height));
                ProcessHatch(MicroQRCodeCmd.HatchPattern, SerialVariableName, sb);
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.InvertImage = \"{0}\"",
                    SerialVariableName, ToScriptString(MicroQRCodeCmd.InvertImage)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.QuietZone = \"{0}\"",
                    SerialVariableName, ToScriptString(MicroQRCodeCmd.QuietZone)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                "BarcodeMicroQRCode.MarkingLocationX = \"{0}\"",
                    SerialVariableName, MicroQRCodeCmd.Location.X));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                "BarcodeMicroQRCode.MarkingLocationY = \"{0}\"",
                    SerialVariableName, MicroQRCodeCmd.Location.Y));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.MarkingLocationZ = \"{0}\"",
                    SerialVariableName, MicroQRCodeCmd.Location.Z));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.AngleInDegree = \"{0}\"",
                    SerialVariableName, MicroQRCodeCmd.Angle * 180f / (float)Math.PI));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.ErrorCorrectionLevel = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(MicroQRCodeCmd.ErrorCorrectionLevel)));
                // Mode, Mask and CodeSize all go through ScriptFieldAttribute.GetName, the same
                // conversion used for ErrorCorrectionLevel.
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.Mode = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(MicroQRCodeCmd.Mode)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.Mask = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(MicroQRCodeCmd.Mask)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.CodeSize = \"{0}\"",
                    SerialVariableName, ScriptFieldAttribute.GetName(MicroQRCodeCmd.CodeSize)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.AutoExpand = \"{0}\"",
                    SerialVariableName, ToScriptString(MicroQRCodeCmd.AutoExpand)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeMicroQRCode.MarkingOrder = \"{0}\"",
                    SerialVariableName, ToScriptString(MicroQRCodeCmd.MarkingOrder)));
                // The second hatch call comes last, after MarkingOrder, in the same place as in
                // the PDF417 writers.
                ProcessHatch(MicroQRCodeCmd.HatchPattern,
                    MicroQRCodeCmd.HatchingDirection,
                    MicroQRCodeCmd.HatchLineDirection,
                    SerialVariableName, sb);

                dynamicShapes.Add(SerialVariableName, "");

            }
        }

        /// <summary>
        /// Writes the QR setup block once per variable name. Its statements and their order match
        /// the Micro QR writer; only the BarcodeQRCode prefix and the command type read differ.
        /// </summary>
        private void ProcessQRCodeCommand(ScanCommand scanCommand, StringBuilder sb)
        {
            var qrCodeCmd = scanCommand as QRCodeBarcodeScanCommand;
            var serialVariableName = qrCodeCmd.VariableName;
            
            if (!dynamicShapes.ContainsKey(serialVariableName))
            {
                sb.Append((string.Format(CultureInfo.InvariantCulture, "", new object[0])));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.Create(\"{0}\")",
                    serialVariableName));
                // For VariableName q1 with fixed text ABC, DoubleQuoteString's loop does not run,
                // because ABC has no three-quote run, and the text comes back between
                // single-equals delimiters.
                if (string.IsNullOrEmpty(qrCodeCmd.SerialNumberVariableName))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "BarcodeQRCode.SetData(\"{0}\", {1})",
                        serialVariableName, DoubleQuoteString(qrCodeCmd.Text)));
                }
                else
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        "BarcodeQRCode.SetData(\"{0}\", {0}.utf8key)",
                        serialVariableName));
                }
                // Like the Micro QR writer, this writes Height but no Width.
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.Height = \"{0}\"",
                   serialVariableName, qrCodeCmd.Height));
                ProcessHatch(qrCodeCmd.HatchPattern, serialVariableName, sb);
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.InvertImage = \"{0}\"",
                    serialVariableName, ToScriptString(qrCodeCmd.InvertImage)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.QuietZone = \"{0}\"",
                    serialVariableName, ToScriptString(qrCodeCmd.QuietZone)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                "BarcodeQRCode.MarkingLocationX = \"{0}\"",
                    serialVariableName, qrCodeCmd.Location.X));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                "BarcodeQRCode.MarkingLocationY = \"{0}\"",
                    serialVariableName, qrCodeCmd.Location.Y));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.MarkingLocationZ = \"{0}\"",
                    serialVariableName, qrCodeCmd.Location.Z));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.AngleInDegree = \"{0}\"",
                    serialVariableName, qrCodeCmd.Angle * 180f / (float)Math.PI));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.ErrorCorrectionLevel = \"{0}\"",
                    serialVariableName,  ScriptFieldAttribute.GetName(qrCodeCmd.ErrorCorrectionLevel)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.Mode = \"{0}\"",
                    serialVariableName, ScriptFieldAttribute.GetName(qrCodeCmd.Mode)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.Mask = \"{0}\"",
                    serialVariableName, ScriptFieldAttribute.GetName(qrCodeCmd.Mask)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.CodeSize = \"{0}\"",
                    serialVariableName,  ScriptFieldAttribute.GetName(qrCodeCmd.CodeSize)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    "BarcodeQRCode.AutoExpand = \"{0}\"",
                    serialVariableName,  ToScriptString(qrCodeCmd.AutoExpand)));
                sb.Append(string.Format(CultureInfo.InvariantCulture,
             "BarcodeQRCode.MarkingOrder = \"{0}\"",
                    serialVariableName, ToScriptString(qrCodeCmd.MarkingOrder)));
                // As in the other barcode writers, the hatching and line directions are passed
                // only in this final hatch call.
                ProcessHatch(qrCodeCmd.HatchPattern,
                    qrCodeCmd.HatchingDirection,
                    qrCodeCmd.HatchLineDirection,
                    serialVariableName, sb);
                
                // The stored empty string is never read in these writers; only the key's presence
                // matters to the ContainsKey checks.
                dynamicShapes.Add(serialVariableName, "");
               
            }
        }
    }
}
