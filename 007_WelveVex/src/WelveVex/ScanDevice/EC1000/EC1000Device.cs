/*
 * Turns the EC1000 device's scan commands into two kinds of output. For geometry, circular arcs
 * and circles go straight to the device's DDSRotate call. Elliptical arcs and Bézier paths are
 * first exploded by ShapeExploder into polylines, which are then either sent segment by segment as
 * DDS paths or passed to PolyLineProcessor together with the command set's laser delay variables.
 * For script text, ProcessFields walks every image, command set and command, and sends barcode
 * commands to writers that append "[Section]" blocks of Key=value lines to a shared StringBuilder.
 * All the writers shown check and fill the dynamicShapes collection, so each variable name is
 * written at most once in one pass.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Text;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Represents a device for laser scanner model 'EC1000'.
    /// </summary>
    internal partial class EC1000Device
    {
        /// <summary>
        /// Adds the commands of a single elliptical arc.
        /// </summary>
        /// <param name="command">An elliptical arc scan command.</param>
        /// <param name="device">A device.</param>
        /// <param name="commandSet">A command set.</param>
        /// <param name="variables">A collection of laser delay variables.</param>
        private static void SingleEllipticalArcProcessor(
           EllipticalArcScanCommand command,
           LaserDevice device,
           ScanCommandSet commandSet,
           IEnumerable<LaserVariable> variables)
        {
            // The arc is bracketed by two helper calls: one at the start angle (near) before the
            // arc and one at the end angle (num1 = start + sweep) after it. For example, start 0.5
            // and sweep 1.0 give an end angle of 1.5.
            float near = command.StartAngle;
            float num1 = near + command.SweepAngle;
            // These locals start at zero and are filled only through the ref parameters of
            // CommandPolyLineProcessor. Any value that call leaves untouched stays zero, so the
            // derived offset below also becomes zero.
            float laserOnDelay = 0.0f;
            float jumpDelay = 0.0f;
            int markDelay = 0;
            int poIyStart = 0;
            int laserOffDelay = 0;
            float wayMode = 0.0f;
            EC1000Device.CommandPolyLineProcessor(commandSet, variables, ref laserOnDelay, ref jumpDelay, ref markDelay, ref poIyStart, ref laserOffDelay, ref wayMode);
            // Scales the product of the two delay values down by one million. For example,
            // laserOnDelay 200 and poIyStart 500 give 200 × 500 / 1,000,000 = 0.1. Both bracketing
            // calls receive this value.
            float num2 = laserOnDelay * poIyStart / 1000000f;
            // Must run before DDSRotate so its output comes ahead of the arc. It is given the
            // start angle, unlike LineProcessor below, which gets the end angle.
            EC1000Device.MillDownProcessor(command.CenterPoint.X, command.CenterPoint.Y, command.CenterPoint.Z, near, command.MajorAxisLength, command.SweepAngle, num2, device, laserOnDelay);
            // The arc itself is sent in its original parameters: center, major axis length used as
            // the radius, start angle, sweep and segmentation error.
            device.DDSRotate(command.CenterPoint.X, command.CenterPoint.Y, command.CenterPoint.Z, command.MajorAxisLength, command.StartAngle, command.SweepAngle, command.MaximumSegmentationError);
            // Runs after the arc at the end angle. It receives the jump, mark and poIyStart values
            // that the arc call did not use.
            EC1000Device.LineProcessor(command.CenterPoint.X, command.CenterPoint.Y, command.CenterPoint.Z, num1, command.MajorAxisLength, command.SweepAngle, num2, device, jumpDelay, markDelay, poIyStart);
        }

        /// <summary>
        /// Copies the Bézier command's control points into a framework path shape, in order. It
        /// then picks an explode routine based on the segmentation error.
        /// </summary>
        private void ShapeToPointsProcessor(
           LaserDevice device,
           Degree3BezierPathScanCommand command,
           ScanCommandSet commandSet,
           bool considerCommandSet,
           IEnumerable<LaserVariable> variables)
        {
            IxtadorBezierPath shape = ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path) as IxtadorBezierPath;
            foreach (Point3D controlPoint in command.ControlPoints)
                shape.ControlPoints.Add(new IxtadorPoint(controlPoint.X, controlPoint.Y, controlPoint.Z));
            // A positive error selects the overload that uses it as the approximation precision
            // and honors the command set. Zero or a negative value falls back to the two-argument
            // overload, which uses the minimumSegmentSize field and ignores commandSet,
            // considerCommandSet and variables.
            if ((double)command.MaximumSegmentationError > 0.0)
                this.ShapeToPointsProcessor(device, shape, command.MaximumSegmentationError, commandSet, considerCommandSet, variables);
            else
                this.ShapeToPointsProcessor(device, shape);
        }
        /// <summary>
        /// Sends an elliptical arc command to the device. An arc whose minor/major ratio is exactly
        /// 1 is treated as circular and sent directly. Any other ratio is rebuilt as a framework
        /// elliptical arc and exploded into polylines.
        /// </summary>
        private void SingleEllipticalArcProcessor(
            LaserDevice device,
            EllipticalArcScanCommand command,
            ScanCommandSet commandSet,
            bool considerCommandSet,
            IEnumerable<LaserVariable> variables)
        {
            // This is an exact float comparison, so a ratio such as 0.9999999 takes the ellipse
            // branch.
            if ((double)command.RatioMinorMajor == 1.0)
            {
                // With considerCommandSet the static overload wraps the arc with the delay-based
                // calls before and after it. Without it, only the bare DDSRotate is issued.
                if (considerCommandSet)
                    EC1000Device.SingleEllipticalArcProcessor(command, device, commandSet, variables);
                else
                    device.DDSRotate(command.CenterPoint.X, command.CenterPoint.Y, command.CenterPoint.Z, command.MajorAxisLength, command.StartAngle, command.SweepAngle, command.MaximumSegmentationError);
            }
            else
            {
                // All the arc's parameters are copied onto the shape before exploding, because
                // ShapeToPointsProcessor works only from the shape.
                IxtadorEllipticalArc shape = ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticArc) as IxtadorEllipticalArc;
                shape.AxisAngle = command.AxisAngle;
                shape.CenterPoint.Copy(command.CenterPoint.X, command.CenterPoint.Y, command.CenterPoint.Z);
                shape.MajorLength = command.MajorAxisLength;
                shape.RatioMinorMajor = command.RatioMinorMajor;
                shape.StartAngle = command.StartAngle;
                shape.SweepAngle = command.SweepAngle;
                // Unlike the Bézier path, a non-positive error here does not switch overloads. It
                // uses 0.01 as the precision, so the command set is still honored.
                if ((double)command.MaximumSegmentationError > 0.0)
                    this.ShapeToPointsProcessor(device, shape, command.MaximumSegmentationError, commandSet, considerCommandSet, variables);
                else
                    this.ShapeToPointsProcessor(device, shape, 0.01f, commandSet, considerCommandSet, variables);
            }
        }
        /// <summary>
        /// Sends a full circle as a single DDSRotate from angle 0 over 6.28318548, which is 2π as a
        /// float. A non-positive segmentation error is replaced by 0.01.
        /// </summary>
        private static void SinglePreciseCircleProcessor(
         LaserDevice device,
         PrecisionCircleScanCommand command)
        {
            if ((double)command.MaximumSegmentationError > 0.0)
                device.DDSRotate(command.CenterPoint.X, command.CenterPoint.Y, command.CenterPoint.Z, command.Radius, 0.0f, 6.28318548f, command.MaximumSegmentationError);
            else
                device.DDSRotate(command.CenterPoint.X, command.CenterPoint.Y, command.CenterPoint.Z, command.Radius, 0.0f, 6.28318548f, 0.01f);
        }
        /// <summary>
        /// Explodes the shape using the minimumSegmentSize field as the precision. Each resulting
        /// polyline is then sent as separate two-point DDS paths, one BeginDDSPath/AddDDSLine pair
        /// per segment. Results that are not polylines are dropped.
        /// </summary>
        private void ShapeToPointsProcessor(LaserDevice device, IxtadorShape shape)
        {
            foreach (IxtadorShape resultShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.MaxRadius, true, minimumSegmentSize).ResultShapes)
            {
                if (resultShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline ixtadorPolyline = resultShape as IxtadorPolyline;
                    // Stops at Count - 1 so each pair is (i, i+1). Three vertices A, B, C give the
                    // segments A→B and B→C. A polyline with fewer than two vertices gives no
                    // segments here.
                    for (int index = 0; index < ixtadorPolyline.Vertices.Count - 1; ++index)
                    {
                        IxtadorPoint vertex1 = ixtadorPolyline.Vertices[index];
                        IxtadorPoint vertex2 = ixtadorPolyline.Vertices[index + 1];
                        device.BeginDDSPath(vertex1.X, vertex1.Y, vertex1.Z);
                        device.AddDDSLine(vertex2.X, vertex2.Y, vertex2.Z);
                    }
                    // For a closed polyline, one more segment runs from the last vertex back to
                    // vertex 0. So A, B, C closed adds C→A, for three segments in all.
                    if (ixtadorPolyline.Closed)
                    {
                        IxtadorPoint vertex3 = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - 1];
                        IxtadorPoint vertex4 = ixtadorPolyline.Vertices[0];
                        device.BeginDDSPath(vertex3.X, vertex3.Y, vertex3.Z);
                        device.AddDDSLine(vertex4.X, vertex4.Y, vertex4.Z);
                    }
                }
            }
        }
        /// <summary>
        /// Adds the commands of a single shape.
        /// </summary>
        /// <param name="device">A device.</param>
        /// <param name="shape">A shape.</param>
        private void ShapeToPointsProcessor(LaserDevice device, IxtadorShape shape, float approximationPrecision, ScanCommandSet commandSet, bool considerCommandSet, IEnumerable<LaserVariable> variables)
        {
            // The caller's approximation precision controls how finely curves are split. Only
            // polyline results are used, and other shape types are skipped.
            foreach (IxtadorShape resultShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.MaxRadius, true, approximationPrecision).ResultShapes)
            {
                if (resultShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline ixtadorPolyline = resultShape as IxtadorPolyline;
                    // The vertices are converted to Point3D in their original order, so
                    // PolyLineProcessor sees the same path direction.
                    List<Point3D> points = new List<Point3D>();
                    foreach (IxtadorPoint vertex in ixtadorPolyline.Vertices)
                    {
                        Point3D point3D = new Point3D(vertex.X, vertex.Y, vertex.Z);
                        points.Add(point3D);
                    }
                    // The closed flag is passed through rather than adding a closing vertex here,
                    // so PolyLineProcessor decides how to close the path.
                    this.PolyLineProcessor((IList<Point3D>)points, ixtadorPolyline.Closed, device, commandSet, considerCommandSet, variables);
                }
            }
        }
        /// <summary>
        /// Encloses a text in delimiters that do not occur in the text.
        /// </summary>
        /// <param name="text">A text.</param>
        /// <returns>The delimited text.</returns>
        private static string EncloseText(string text)
        {
            // Trace for "abc": neither "{" nor "}" occurs in it, so the loop never runs, length
            // stays 1, and the result is "$=$abc}=}". A null text throws at Contains.
            string oldValue = "{";
            string newValue = "}";
            int length = 1;
            // Each pass lengthens the run of '=' by one. The close marker is rebuilt in the body
            // and the open marker in the loop's update step, and then both are tested again. For
            // "a}b" the first test finds "}", so length becomes 2, the markers become "}==}" and
            // "$==$", neither occurs in the text, and the result is "$==$a}b}==}". Since the
            // markers keep growing, they eventually outgrow any finite text, so the loop ends.
            for (; text.Contains(oldValue) || text.Contains(newValue); oldValue = "$" + new string('=', length) + "$")
            {
                ++length;
                newValue = "}" + new string('=', length) + "}";
            }
            // The returned delimiters are built from the final length, not from the oldValue and
            // newValue variables.
            return "$" + new string('=', length) + "$" + text + "}" + new string('=', length) + "}";
        }
        /// <summary>
        /// Processes the fields of the script command.
        /// </summary>
        /// <param name="scanningImages">A list of scanning images.</param>
        /// <param name="stringBuilder">A string builder</param>
        private void ProcessFields(
           IList<ScanningImage> scanningImages,
           StringBuilder stringBuilder)
        {
            // Sections are appended in the order of images, then their command sets, then their
            // commands, so the script follows the scan order.
            for (int index = 0; index < scanningImages.Count; ++index)
            {
                foreach (ScanCommandSet scanCommandSet in scanningImages[index].ScanCommandSets)
                {
                    foreach (ScanCommand scanCommand in scanCommandSet.ScanCommands)
                    {
                        // Each case ends in continue, which moves on to the next command. Command
                        // types not listed, including every non-barcode command, add nothing.
                        switch (scanCommand.ScanCommandType)
                        {
                            case ScanCommandType.MacroDataMatrixBarcode:
                                MacroDataMatrixFields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.MacroAztecBarcode:
                                MacroAztecFields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.MacroPdf417Barcode:
                                this.MacroPDF417Fields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.DataMatrixBarcode:
                                DataMatrixFields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.AztecBarcode:
                                AztecFields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.PDF417Barcode:
                                this.PDF417Fields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.MicroQRCodeBarcode:
                                this.MicroQRCodeFields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.QRCodeBarcode:
                                this.QRCodeFields(scanCommand, stringBuilder);
                                continue;
                            case ScanCommandType.DotCodeBarcode:
                                DotCodeFields(scanCommand, stringBuilder);
                                continue;
                            default:
                                continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes a PDF417 field section for a Macro PDF417 command. A name that is already in dynamicShapes
        /// is skipped, so each variable name gets only one section across all images and command
        /// sets.
        /// </summary>
        private void MacroPDF417Fields(ScanCommand command, StringBuilder stringBuilder)
        {
            // An as cast: if the command is not of this type, the result is null and reading
            // VariableName throws.
            MacroPdf417BarcodeScanCommand barcodeScanCommand = command as MacroPdf417BarcodeScanCommand;
            string variableName = barcodeScanCommand.VariableName;
            // The shared dynamicShapes collection is keyed by variable name across every field
            // writer. A name already used by any barcode type, in any image, suppresses this
            // section.
            if (dynamicShapes.ContainsKey(variableName))
                return;
            // A blank line goes before each section header to separate it from the previous
            // section.
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "\r\n"));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "[PDF417Field]\r\nName={0}\r\n", (object)variableName));
            // Without a serial number variable, the literal branch is taken. With one, the line is
            // written as "%name%" using the barcode's own variable name.
            if (string.IsNullOrEmpty(barcodeScanCommand.SerialNumberVariableName))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text={0}\r\n", (object)variableName, (object)EC1000Device.EncloseText(barcodeScanCommand.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text=%{0}%\r\n", (object)variableName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0}\r\n", (object)variableName, (object)barcodeScanCommand.Height));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Width={0}\r\n", (object)variableName, (object)barcodeScanCommand.Width));
            // The hatch pattern lines sit between the size keys and InvertImage, while the
            // hatching direction lines come last. That keeps the key order of the section fixed.
            this.AppendHatchPattern(barcodeScanCommand.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "InvertImage={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "HPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "VPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Z));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0}\r\n", (object)variableName, (object)(barcodeScanCommand.Angle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ErrorCorrectionLevel={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Compaction={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.CompactionMode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.MarkingOrder)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "PrintRatio={0}\r\n", (object)variableName, (object)barcodeScanCommand.PrintRatio));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumRows={0}\r\n", (object)variableName, (object)barcodeScanCommand.NumberOfRows));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumColumns={0}\r\n", (object)variableName, (object)barcodeScanCommand.NumberOfColumns));
            this.AppendHatching(barcodeScanCommand.HatchPattern, barcodeScanCommand.HatchingDirection, barcodeScanCommand.HatchLineDirection, variableName, stringBuilder);
            // The name is registered only after the whole section is written, so a later command
            // with the same name returns early at the check above.
            dynamicShapes.Add(variableName, "");
        }
        /// <summary>
        /// Writes the same [PDF417Field] keys, in the same order, as the Macro PDF417 writer, but
        /// for a plain PDF417 command.
        /// </summary>
        private void PDF417Fields(ScanCommand command, StringBuilder stringBuilder)
        {
            Pdf417BarcodeScanCommand barcodeScanCommand = command as Pdf417BarcodeScanCommand;
            string variableName = barcodeScanCommand.VariableName;
            // Shares dynamicShapes with the other writers, so duplicates are skipped across all
            // barcode types.
            if (dynamicShapes.ContainsKey(variableName))
                return;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "\r\n"));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "[PDF417Field]\r\nName={0}\r\n", (object)variableName));
            // An empty or null serial number variable name selects the literal Text branch;
            // otherwise the %name% placeholder form is written.
            if (string.IsNullOrEmpty(barcodeScanCommand.SerialNumberVariableName))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text={0}\r\n", (object)variableName, (object)EC1000Device.EncloseText(barcodeScanCommand.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text=%{0}%\r\n", (object)variableName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0}\r\n", (object)variableName, (object)barcodeScanCommand.Height));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Width={0}\r\n", (object)variableName, (object)barcodeScanCommand.Width));
            this.AppendHatchPattern(barcodeScanCommand.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "InvertImage={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "HPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "VPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Z));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0}\r\n", (object)variableName, (object)(barcodeScanCommand.Angle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ErrorCorrectionLevel={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Compaction={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.CompactionMode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.MarkingOrder)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "PrintRatio={0}\r\n", (object)variableName, (object)barcodeScanCommand.PrintRatio));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumRows={0}\r\n", (object)variableName, (object)barcodeScanCommand.NumberOfRows));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "NumColumns={0}\r\n", (object)variableName, (object)barcodeScanCommand.NumberOfColumns));
            this.AppendHatching(barcodeScanCommand.HatchPattern, barcodeScanCommand.HatchingDirection, barcodeScanCommand.HatchLineDirection, variableName, stringBuilder);
            // Registering the name last means a section is counted only once it has been fully
            // appended.
            dynamicShapes.Add(variableName, "");
        }
        /// <summary>
        /// Writes a [MicroQRCodeField] section. Compared with the PDF417 writers it has no Width,
        /// PrintRatio or row and column keys. Instead it adds QRMode, QRMask and QRVersion, taken
        /// from the command's Mode, Mask and CodeSize through ScriptFieldAttribute.GetName.
        /// </summary>
        private void MicroQRCodeFields(ScanCommand command, StringBuilder stringBuilder)
        {
            MicroQRCodeBarcodeScanCommand barcodeScanCommand = command as MicroQRCodeBarcodeScanCommand;
            string variableName = barcodeScanCommand.VariableName;
            // A name already written by any writer stops this section before anything is appended,
            // so no partial section can result.
            if (dynamicShapes.ContainsKey(variableName))
                return;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "\r\n"));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "[MicroQRCodeField]\r\nName={0}\r\n", (object)variableName));
            // The same serial number rule as the other writers picks between the literal Text line
            // and the %name% placeholder.
            if (string.IsNullOrEmpty(barcodeScanCommand.SerialNumberVariableName))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text={0}\r\n", (object)variableName, (object)EC1000Device.EncloseText(barcodeScanCommand.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text=%{0}%\r\n", (object)variableName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0}\r\n", (object)variableName, (object)barcodeScanCommand.Height));
            this.AppendHatchPattern(barcodeScanCommand.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "InvertImage={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "HPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "VPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Z));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0}\r\n", (object)variableName, (object)(barcodeScanCommand.Angle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ErrorCorrectionLevel={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QRMode={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.Mode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QRMask={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.Mask)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QRVersion={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.CodeSize)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.MarkingOrder)));
            this.AppendHatching(barcodeScanCommand.HatchPattern, barcodeScanCommand.HatchingDirection, barcodeScanCommand.HatchLineDirection, variableName, stringBuilder);
            // The name is recorded after the section is complete, which blocks later commands with
            // the same name.
            dynamicShapes.Add(variableName, "");
        }
        /// <summary>
        /// Produces the same keys, in the same order, as the Micro QR writer, but under the
        /// [QRCodeField] header for a full QR code command.
        /// </summary>
        private void QRCodeFields(ScanCommand command, StringBuilder stringBuilder)
        {
            QRCodeBarcodeScanCommand barcodeScanCommand = command as QRCodeBarcodeScanCommand;
            string variableName = barcodeScanCommand.VariableName;
            // Because the check uses the shared collection, a QR command whose name matches an
            // earlier PDF417 or Micro QR section writes nothing.
            if (dynamicShapes.ContainsKey(variableName))
                return;
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "\r\n"));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "[QRCodeField]\r\nName={0}\r\n", (object)variableName));
            // The serial number variable name decides the form of the Text line, as in the other
            // writers.
            if (string.IsNullOrEmpty(barcodeScanCommand.SerialNumberVariableName))
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text={0}\r\n", (object)variableName, (object)EC1000Device.EncloseText(barcodeScanCommand.Text)));
            else
                stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Text=%{0}%\r\n", (object)variableName));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Height={0}\r\n", (object)variableName, (object)barcodeScanCommand.Height));
            this.AppendHatchPattern(barcodeScanCommand.HatchPattern, variableName, stringBuilder);
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "InvertImage={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.InvertImage)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QuietZone={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.QuietZone)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "HPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.X));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "VPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Y));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ZPos={0}\r\n", (object)variableName, (object)barcodeScanCommand.Location.Z));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Angle={0}\r\n", (object)variableName, (object)(barcodeScanCommand.Angle * 180f / 3.1415927f)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "ErrorCorrectionLevel={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.ErrorCorrectionLevel)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QRMode={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.Mode)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QRMask={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.Mask)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "QRVersion={0}\r\n", (object)variableName, (object)ScriptFieldAttribute.GetName((Enum)barcodeScanCommand.CodeSize)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "AutoExpand={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.AutoExpand)));
            stringBuilder.Append(string.Format((IFormatProvider)CultureInfo.InvariantCulture, "MarkingOrder={0}\r\n", (object)variableName, (object)EC1000Device.ToScriptValue(barcodeScanCommand.MarkingOrder)));
            this.AppendHatching(barcodeScanCommand.HatchPattern, barcodeScanCommand.HatchingDirection, barcodeScanCommand.HatchLineDirection, variableName, stringBuilder);
            // Adding the name at the end keeps the invariant that every name in dynamicShapes has
            // exactly one complete section in the builder.
            dynamicShapes.Add(variableName, "");
        }
    }
}
