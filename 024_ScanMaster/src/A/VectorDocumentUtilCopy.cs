/*
 * Converts a scan image's designer shapes into scan-device vector commands, and fills the device
 * scan document with fonts, serial numbers, laser variables, the user name and the document name.
 * The UpdateScanImageVectorDocument overloads choose laser properties for each top-level shape and
 * apply them to the VectorImage. They then refresh lead-in/lead-out data, look up the
 * serialization variable and pass the shape to ProcessMarkingAShape. That method dispatches on
 * shape type and recurses through groups, arrays, exploded text, logos and paths, collecting
 * children in a GroupShape. Children the group refuses are replayed into the outer target
 * afterwards, and drill shapes take a separate transform-and-pattern path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using DrillPattern = ScanMaster.Data.Drill.DrillPattern;

namespace A
{
    /// <summary>
    /// Declares no fields, so its methods work only on their arguments. Per-run data such as the
    /// offset-holder list, the laser settings and the serialization settings is fetched once by the
    /// public entry points and passed down through every recursive call.
    /// </summary>
    internal static class VectorDocumentUtilCopy
    {
        /// <summary>
        /// Returns false only when the shape cannot be placed in target. That covers dynamic text,
        /// dynamic path text or a dynamic raster image aimed at a target that is not a VectorImage,
        /// an image whose raster conversion gave null, and a barcode the converter refused.
        /// Container branches use that false to defer the shape and replay it one level up. Every
        /// other branch returns true, including unknown shape types and branches that emit nothing.
        /// zOffset is the extra Z gathered from all ancestors, and each emitted point's Z gets it
        /// added.
        /// </summary>
        public static bool ProcessMarkingAShape(IxtadorShape shape, LaserSettings laserSettings, LaserProperties laserProperties, SerialNumberVariableSettings serialNumberSettings, float zOffset, VectorBase target, ProjectSettings projectSettings, Unit unit, bool silent)
        {
            bool added = true;
            // The branches are tested in order, so the runtime type checks for rectangular arrays,
            // polar arrays and LeadInLeadOutShape only see shapes whose ShapeType matched none of
            // the enum tests above them.
            if (shape.ShapeType == IxtadorShapeType.Drill)
            {
                // AddDrillShape reports nothing back. It either adds a device drill or, when the
                // recipe is missing and silent is false, shows an error; in both cases this branch
                // returns true.
                AddDrillShape(shape as ScanMaster.Data.Shapes.DrillShape, laserProperties, zOffset, target, projectSettings, unit, silent);
            }
            else if (shape.ShapeType == IxtadorShapeType.Dot)
            {
                IxtadorDot ixtadorDot = (IxtadorDot)shape;
                // The dot's own Z gets the inherited offset. The last argument is an int read from
                // the dot's extender under a fixed key.
                target.AddDot(ixtadorDot.X, ixtadorDot.Y, ixtadorDot.Z + zOffset, ((IxtadorShape)ixtadorDot).Extender.GetProperty<int>(EYJ.A(1994)));
            }
            else if (shape.ShapeType == IxtadorShapeType.Delay)
            {
                IxtadorDelay ixtadorDelay = (IxtadorDelay)shape;
                // The cast truncates the sleep value toward zero, so 2.9 is sent as 2.
                target.AddDelay((int)ixtadorDelay.SleepParameterValue);
            }
            else if (shape.ShapeType == IxtadorShapeType.WaitForIO)
            {
                IxtadorWaitForIO ixtadorWaitForIO = (IxtadorWaitForIO)shape;
                // The pin index and trigger value are cast straight onto the device enums, so
                // their numeric values decide which port and polarity the device receives.
                WaitForIOPort pinIndex = (WaitForIOPort)ixtadorWaitForIO.SelectedPin.PinIndex;
                WaitForIOTriggerPolarity triggerValue = (WaitForIOTriggerPolarity)ixtadorWaitForIO.SelectedTrigger.TriggerValue;
                // Wait and debounce times are truncated to whole numbers by the int casts.
                target.AddWaitForIO(pinIndex, triggerValue, (int)ixtadorWaitForIO.WaitTime, (int)ixtadorWaitForIO.DebounceTime);
            }
            else if (shape.ShapeType == IxtadorShapeType.WritePort)
            {
                IxtadorWritePort ixtadorWritePort = (IxtadorWritePort)shape;
                IList<WritePinStatus> statusList = ixtadorWritePort.StausList;
                // Write and ReadAndWrite send one command per pin that changes. Every other style
                // packs the whole status list into a single port value.
                if (ixtadorWritePort.WritePortStyle == WritePortStyle.ReadAndWrite || ixtadorWritePort.WritePortStyle == WritePortStyle.Write)
                {
                    // Write mode keeps the list index as the port number.
                    int portOffset = 0;
                    if (ixtadorWritePort.WritePortStyle == WritePortStyle.ReadAndWrite)
                    {
                        // In ReadAndWrite mode the index is shifted by 8 before the cast, so pin 0
                        // is sent as WritePort value 8 and pin 3 as 11.
                        portOffset = 8;
                    }
                    for (int i = 0; i < statusList.Count; i++)
                    {
                        WritePinStatus writePinStatus = statusList[i];
                        // Pins marked NoChange produce no command. For example, [Hight, NoChange,
                        // Low] in Write mode emits only (WritePort)0 with 1 and (WritePort)2 with
                        // 0.
                        if (writePinStatus != WritePinStatus.NoChange)
                        {
                            int pinValue = 0;
                            // Any status other than Hight that reaches here is written as 0.
                            if (writePinStatus == WritePinStatus.Hight)
                            {
                                pinValue = 1;
                            }
                            target.AddWritePort((WritePort)(i + portOffset), pinValue);
                        }
                    }
                }
                else
                {
                    int portValue = 0;
                    // Walking from the last entry down and shifting left puts entry 0 in the least
                    // significant bit. For [Hight, Low, Hight, Hight] the value goes 1, 3, 6, 13,
                    // which is binary 1101. NoChange entries count as 0 bits here.
                    for (int j = statusList.Count - 1; j >= 0; j--)
                    {
                        portValue <<= 1;
                        if (statusList[j] == WritePinStatus.Hight)
                        {
                            portValue++;
                        }
                    }
                    // WriteBit8 is the starting value, so every style other than Write16 that
                    // reaches this branch writes an 8-bit port.
                    WritePort writePort = WritePort.WriteBit8;
                    if (ixtadorWritePort.WritePortStyle == WritePortStyle.Write8)
                    {
                        writePort = WritePort.WriteBit8;
                    }
                    else if (ixtadorWritePort.WritePortStyle == WritePortStyle.Write16)
                    {
                        writePort = WritePort.WriteBit16;
                    }
                    // One command carries the whole packed value, whatever the list length.
                    target.AddWritePort(writePort, portValue);
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Line)
            {
                IxtadorLine ixtadorLine = (IxtadorLine)shape;
                StrokePatternType patternType = ixtadorLine.PatternType;
                // Only Normal and Dash patterns emit anything. Another pattern type, or a Dash
                // line whose settings are not DashStrokeSettings, adds nothing yet still counts as
                // added.
                if (patternType != StrokePatternType.Normal)
                {
                    if (patternType == StrokePatternType.Dash)
                    {
                        DashStrokeSettings dashStrokeSettings = ixtadorLine.LineStrokeSettings as DashStrokeSettings;
                        if (dashStrokeSettings != null)
                        {
                            // Both endpoints get the same zOffset, so the inherited offset moves
                            // the dashed line up or down without tilting it.
                            target.AddDashLine(ixtadorLine.StartPoint.X, ixtadorLine.StartPoint.Y, ixtadorLine.StartPoint.Z + zOffset, ixtadorLine.EndPoint.X, ixtadorLine.EndPoint.Y, ixtadorLine.EndPoint.Z + zOffset, dashStrokeSettings.DashDistance, dashStrokeSettings.SpaceDistance);
                        }
                    }
                }
                else
                {
                    // A plain line is sent as one segment, with both endpoint Z values shifted by
                    // the inherited offset.
                    target.AddLine(ixtadorLine.StartPoint.X, ixtadorLine.StartPoint.Y, ixtadorLine.StartPoint.Z + zOffset, ixtadorLine.EndPoint.X, ixtadorLine.EndPoint.Y, ixtadorLine.EndPoint.Z + zOffset);
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)shape;
                // The arc goes through the shared converter with an extra value taken from OIJ.A
                // for the arc. Polylines and hatches below use overloads without that value.
                global::ScanMaster.ScanDeviceShapeConverter.AddShape(target, ixtadorEllipticalArc, zOffset, OIJ.A((IxtadorShape)ixtadorEllipticalArc));
            }
            else if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                // Polylines and hatches are handed to the converter whole, and the converter's
                // result is not used.
                global::ScanMaster.ScanDeviceShapeConverter.AddShape(target, shape as IxtadorPolyline, zOffset);
            }
            else if (shape.ShapeType == IxtadorShapeType.Hatch)
            {
                global::ScanMaster.ScanDeviceShapeConverter.AddShape(target, shape as IxtadorHatch, zOffset);
            }
            else if (shape.ShapeType == IxtadorShapeType.Text)
            {
                IxtadorText ixtadorText = shape as IxtadorText;
                // Non-dynamic text is exploded into plain geometry and marked like a group. If
                // OIJ.A gives false for the TextProperties name, or the text is dynamic, control
                // falls through to the dynamic-text handling below.
                if (OIJ.A((IxtadorShape)ixtadorText, TextProperties.PropertyName))
                {
                    if (!((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                    {
                        // The value OIJ.B gives for the text is added to the inherited zOffset for
                        // every exploded piece, so offsets accumulate: 0.5 on the text plus 1.0
                        // inherited gives 1.5 for each piece.
                        float shapeZOffset = OIJ.B((IxtadorShape)ixtadorText);
                        ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.BeforeExplode, false, OIJ.A((IxtadorShape)ixtadorText));
                        GroupShape groupShape = new GroupShape();
                        List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                        foreach (IxtadorShape explodedShape in explodeResult.ResultShapes)
                        {
                            // OIJ.B is called with 0 on each piece before the piece is processed.
                            // The text's own value already travels in the offset argument of the
                            // recursive call.
                            OIJ.B(explodedShape, 0f);
                            // Pieces the GroupShape refuses are kept in a list instead of being
                            // dropped.
                            if (!VectorDocumentUtilCopy.ProcessMarkingAShape(explodedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                            {
                                notAddedShapes.Add(explodedShape);
                            }
                        }
                        // The group is added before refused pieces are replayed, so those pieces
                        // always follow the group in the device command order. Their replay result
                        // is not checked.
                        target.AddGroup(groupShape);
                        foreach (IxtadorShape notAddedShape in notAddedShapes)
                        {
                            VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                        }
                        // Returns straight away, so exploded text never reaches the dynamic-text
                        // code below.
                        return added;
                    }
                }
                // Dynamic text can only go into a VectorImage. When the target is a GroupShape
                // built by a container branch, the false result sends the text back so the
                // container replays it against its own target.
                if (target is VectorImage)
                {
                    TextProperties textProperties = ((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                    // With a serialization variable, the device text carries a serial number
                    // converted from it. The text's own setting decides whether new-line
                    // characters in the serial text are ignored. Without a variable, the text is
                    // added with no serial number.
                    if (serialNumberSettings != null)
                    {
                        // A device serial number is converted from the settings for each dynamic
                        // text marked here.
                        SerialNumberEx serialNumberEx = global::ScanMaster.ScanDeviceShapeConverter.ConvertSerialNumberVariable(serialNumberSettings);
                        serialNumberEx.IgnoreNewLineCharacter = textProperties.IsIgnoreNewLineInSerailizationText;
                        ((VectorImage)target).AddDynamicText(QVI.A(ixtadorText, zOffset), serialNumberEx);
                    }
                    else
                    {
                        ((VectorImage)target).AddDynamicText(QVI.A(ixtadorText, zOffset));
                    }
                }
                else
                {
                    added = false;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                IxtadorPathText ixtadorPathText = shape as IxtadorPathText;
                // Path text follows the same flow as plain text. Static path text is exploded and
                // marked as a group; dynamic path text becomes dynamic arc text when the target is
                // a VectorImage.
                if (OIJ.A((IxtadorShape)ixtadorPathText, TextProperties.PropertyName))
                {
                    if (!((IxtadorShape)ixtadorPathText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                    {
                        float shapeZOffset = OIJ.B((IxtadorShape)ixtadorPathText);
                        ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.BeforeExplode, false, OIJ.A((IxtadorShape)ixtadorPathText));
                        GroupShape groupShape = new GroupShape();
                        List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                        foreach (IxtadorShape explodedShape in explodeResult.ResultShapes)
                        {
                            OIJ.B(explodedShape, 0f);
                            if (!VectorDocumentUtilCopy.ProcessMarkingAShape(explodedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                            {
                                notAddedShapes.Add(explodedShape);
                            }
                        }
                        target.AddGroup(groupShape);
                        foreach (IxtadorShape notAddedShape in notAddedShapes)
                        {
                            VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                        }
                        return added;
                    }
                }
                // Outside a VectorImage the path text is refused, so the enclosing container can
                // replay it one level up.
                if (target is VectorImage)
                {
                    TextProperties textProperties = ((IxtadorShape)ixtadorPathText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                    if (serialNumberSettings != null)
                    {
                        SerialNumberEx serialNumberEx = global::ScanMaster.ScanDeviceShapeConverter.ConvertSerialNumberVariable(serialNumberSettings);
                        serialNumberEx.IgnoreNewLineCharacter = textProperties.IsIgnoreNewLineInSerailizationText;
                        ((VectorImage)target).AddDynamicArcText(PVI.A(ixtadorPathText, zOffset), serialNumberEx);
                    }
                    else
                    {
                        ((VectorImage)target).AddDynamicArcText(PVI.A(ixtadorPathText, zOffset));
                    }
                }
                else
                {
                    added = false;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Barcode)
            {
                // The converter's own result decides whether the barcode was accepted. The
                // serialization settings and the offset are forwarded to it.
                added = global::ScanMaster.ScanDeviceShapeConverter.AddShape(target, shape as IxtadorBarcode, serialNumberSettings, zOffset);
            }
            else if (shape.ShapeType == IxtadorShapeType.Logo)
            {
                // Logos are always exploded, with no dynamic check. Their pieces follow the same
                // group-then-replay order as exploded text.
                IxtadorLogo ixtadorLogo = shape as IxtadorLogo;
                float shapeZOffset = OIJ.B((IxtadorShape)ixtadorLogo);
                // The explode call receives the value OIJ.A gives for the logo. The logo's OIJ.B
                // value is added to the inherited offset for all pieces.
                ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.BeforeExplode, false, OIJ.A((IxtadorShape)ixtadorLogo));
                GroupShape groupShape = new GroupShape();
                List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                foreach (IxtadorShape explodedShape in explodeResult.ResultShapes)
                {
                    OIJ.B(explodedShape, 0f);
                    if (!VectorDocumentUtilCopy.ProcessMarkingAShape(explodedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                    {
                        notAddedShapes.Add(explodedShape);
                    }
                }
                target.AddGroup(groupShape);
                foreach (IxtadorShape notAddedShape in notAddedShapes)
                {
                    VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                global::ScanMaster.ScanDeviceShapeConverter.AddShape(target, shape as IxtadorBezierPath, zOffset, OIJ.A(shape));
            }
            else if (shape.ShapeType == IxtadorShapeType.Path)
            {
                IxtadorPath ixtadorPath = shape as IxtadorPath;
                CutterCompensationProperties cutterCompensationProperties = OIJ.eoz((IxtadorShape)ixtadorPath);
                LILOProperties leadInOutProperties = OIJ.epa((IxtadorShape)ixtadorPath);

                // Lead-in/lead-out properties take precedence over cutter compensation.
                // Compensation is used only when its Width is above 0, so a width of 0 or less
                // falls through to the plain explode branch.
                if (leadInOutProperties != null)
                {
                    // AddLeadInOutPath builds the lead shapes for the path and marks them as one
                    // group.
                    AddLeadInOutPath(ixtadorPath, leadInOutProperties, laserSettings, laserProperties, serialNumberSettings, zOffset, target, projectSettings, unit, silent);
                }
                else if (cutterCompensationProperties != null && cutterCompensationProperties.Width > 0f)
                {
                    float explodeValue = OIJ.A((IxtadorShape)ixtadorPath);
                    float shapeZOffset = OIJ.B((IxtadorShape)ixtadorPath);
                    ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes((IxtadorShape)ixtadorPath, ExplodeOption.BeforeExplode, false, explodeValue);
                    GroupShape groupShape = new GroupShape();
                    List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                    foreach (IxtadorShape explodedShape in explodeResult.ResultShapes)
                    {
                        OIJ.B(explodedShape, 0f);
                        // Each exploded piece is passed to OIJ.A together with the path's cutter
                        // compensation properties before it is processed.
                        OIJ.A(explodedShape, cutterCompensationProperties);
                        if (!VectorDocumentUtilCopy.ProcessMarkingAShape(explodedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                        {
                            notAddedShapes.Add(explodedShape);
                        }
                    }
                    // As in the other container branches, the group goes in first and refused
                    // pieces are replayed into target after it.
                    target.AddGroup(groupShape);
                    foreach (IxtadorShape notAddedShape in notAddedShapes)
                    {
                        VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                    }
                }
                else
                {
                    float explodeValue = OIJ.A((IxtadorShape)ixtadorPath);
                    float shapeZOffset = OIJ.B((IxtadorShape)ixtadorPath);
                    ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes((IxtadorShape)ixtadorPath, ExplodeOption.BeforeExplode, false, explodeValue);
                    GroupShape groupShape = new GroupShape();
                    List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                    foreach (IxtadorShape explodedShape in explodeResult.ResultShapes)
                    {
                        // Only exploded Text and PathText pieces get the path's explode value
                        // passed back to them through OIJ.A before recursion.
                        if (explodedShape.ShapeType == IxtadorShapeType.Text || explodedShape.ShapeType == IxtadorShapeType.PathText)
                        {
                            OIJ.A(explodedShape, explodeValue);
                        }
                        OIJ.B(explodedShape, 0f);
                        if (!VectorDocumentUtilCopy.ProcessMarkingAShape(explodedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                        {
                            notAddedShapes.Add(explodedShape);
                        }
                    }
                    target.AddGroup(groupShape);
                    foreach (IxtadorShape notAddedShape in notAddedShapes)
                    {
                        VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Group)
            {
                IxtadorGroup ixtadorGroup = shape as IxtadorGroup;
                // A group going directly into a VectorImage can use per-member laser properties or
                // repeats. A group nested inside another GroupShape is always wrapped as a plain
                // GroupShape.
                if (target is VectorImage)
                {
                    AddGroupToImage(ixtadorGroup, laserSettings, laserProperties, serialNumberSettings, zOffset, target as VectorImage, projectSettings, unit, silent);
                }
                else
                {
                    float shapeZOffset = OIJ.B((IxtadorShape)ixtadorGroup);
                    GroupShape groupShape = new GroupShape();
                    List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                    // Members get the group's OIJ.B value added to the inherited offset. Unlike
                    // the explode branches, OIJ.B is not called on the members.
                    foreach (IxtadorShape memberShape in ixtadorGroup.ShapeList)
                    {
                        if (!VectorDocumentUtilCopy.ProcessMarkingAShape(memberShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                        {
                            notAddedShapes.Add(memberShape);
                        }
                    }
                    // Members the nested group refuses are replayed into target after the group is
                    // added.
                    target.AddGroup(groupShape);
                    foreach (IxtadorShape notAddedShape in notAddedShapes)
                    {
                        VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Spiral)
            {
                IxtadorSpiral ixtadorSpiral = shape as IxtadorSpiral;
                // AddSpiral copies the spiral parameters into a device SpiralShape. The value from
                // OIJ.A is passed along as the spiral's extra parameter.
                AddSpiral(shape, zOffset, target, OIJ.A((IxtadorShape)ixtadorSpiral));
            }
            else if (shape is IxtadorRectangularArray rectangularArray)
            {
                // Arrays are matched by runtime type. Their ExplodedArrayShapes are marked as one
                // group, and refused items are replayed after it.
                float shapeZOffset = OIJ.B((IxtadorShape)rectangularArray);
                IEnumerable<IxtadorShape> explodedArrayShapes = rectangularArray.ExplodedArrayShapes;
                GroupShape groupShape = new GroupShape();
                List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                foreach (IxtadorShape arrayItem in explodedArrayShapes)
                {
                    if (!VectorDocumentUtilCopy.ProcessMarkingAShape(arrayItem, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                    {
                        notAddedShapes.Add(arrayItem);
                    }
                }
                target.AddGroup(groupShape);
                foreach (IxtadorShape notAddedShape in notAddedShapes)
                {
                    VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                }
            }
            else if (shape is IxtadorPolarArray polarArray)
            {
                // Polar arrays use the same group-then-replay sequence as rectangular arrays, with
                // the array's own OIJ.B value added to the offset.
                float shapeZOffset = OIJ.B((IxtadorShape)polarArray);
                IEnumerable<IxtadorShape> explodedArrayShapes = polarArray.ExplodedArrayShapes;
                GroupShape groupShape = new GroupShape();
                List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
                foreach (IxtadorShape arrayItem in explodedArrayShapes)
                {
                    if (!VectorDocumentUtilCopy.ProcessMarkingAShape(arrayItem, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                    {
                        notAddedShapes.Add(arrayItem);
                    }
                }
                target.AddGroup(groupShape);
                foreach (IxtadorShape notAddedShape in notAddedShapes)
                {
                    VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Image)
            {
                IxtadorImage ixtadorImage = shape as IxtadorImage;
                // WIJ.A returns null when no raster shape is produced for this image, and that
                // case is reported as not added.
                RasterImageShape rasterImageShape = WIJ.A(ixtadorImage, laserProperties, zOffset, unit, silent);
                if (rasterImageShape != null)
                {
                    // A non-dynamic image goes to any target as a plain raster image and returns
                    // at once. A dynamic image, or one where OIJ.A is false for that key, is
                    // accepted only by a VectorImage.
                    if (OIJ.A((IxtadorShape)ixtadorImage, EYJ.A(1963)))
                    {
                        if (!((IxtadorShape)ixtadorImage).Extender.GetProperty<ImageProperties>(EYJ.A(1963)).IsDynamic)
                        {
                            target.AddRasterImage(rasterImageShape);
                            return added;
                        }
                    }
                    if (target is VectorImage)
                    {
                        ((VectorImage)target).AddDynamicRasterImage(rasterImageShape);
                    }
                    else
                    {
                        added = false;
                    }
                }
                else
                {
                    added = false;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.OffsetCurve)
            {
                // Offset curves are replaced by their resulting cutter shapes, each added to the
                // same target with the same offset. The results of those calls are ignored, so
                // this branch always reports added.
                foreach (IxtadorShape cutterShape in (shape as CutterCompensatedShape).ResultedCutterShapeList)
                {
                    VectorDocumentUtilCopy.ProcessMarkingAShape(cutterShape, laserSettings, laserProperties, serialNumberSettings, zOffset, target, projectSettings, unit, silent);
                }
            }
            else if (shape is LeadInLeadOutShape leadInLeadOutShape)
            {
                // Only an original Polyline or Path is emitted. A missing original, or any other
                // original type, adds nothing but still returns true.
                if (leadInLeadOutShape.OriginalShape != null)
                {
                    LILOProperties leadInOutProperties = leadInLeadOutShape.LeadInOutProperties;
                    if (leadInLeadOutShape.OriginalShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        // A lead polyline is emitted directly by the converter, with its
                        // lead-in/lead-out properties and the inherited offset.
                        global::ScanMaster.ScanDeviceShapeConverter.AddShape(target, leadInLeadOutShape.OriginalShape as IxtadorPolyline, leadInOutProperties, zOffset);
                    }
                    else if (leadInLeadOutShape.OriginalShape.ShapeType == IxtadorShapeType.Path)
                    {
                        AddLeadInOutPath(leadInLeadOutShape.OriginalShape as IxtadorPath, leadInOutProperties, laserSettings, laserProperties, serialNumberSettings, zOffset, target, projectSettings, unit, silent);
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// Marks a group straight into the VectorImage in one of three modes, chosen by two bool
        /// properties on the group's extender. Both flags default to false when the extender is
        /// null or a key is not registered. The per-member laser mode is checked first and wins
        /// over the repeat mode. When neither flag is set, the members are wrapped in a GroupShape
        /// like any other container.
        /// </summary>
        private static void AddGroupToImage(IxtadorGroup group, LaserSettings laserSettings, LaserProperties laserProperties, SerialNumberVariableSettings serialNumberSettings, float zOffset, VectorImage target, ProjectSettings projectSettings, Unit unit, bool silent)
        {
            bool useMemberLaserProperties = false;
            bool repeatMembers = false;
            if (((IxtadorShape)group).Extender != null)
            {
                if (((IxtadorShape)group).Extender.IsPropertyRegistered(EYJ.A(3757)))
                {
                    useMemberLaserProperties = ((IxtadorShape)group).Extender.GetProperty<bool>(EYJ.A(3757));
                }
                if (((IxtadorShape)group).Extender.IsPropertyRegistered(EYJ.A(3780)))
                {
                    repeatMembers = ((IxtadorShape)group).Extender.GetProperty<bool>(EYJ.A(3780));
                }
            }
            // This clone is the fallback for members without their own properties. The repeat mode
            // sets RepeatCount to 0 on this clone, not on laserProperties.
            LaserProperties groupLaserProperties = laserProperties.Clone();
            if (useMemberLaserProperties)
            {
                // Each member's laser properties are applied to the VectorImage just before that
                // member is processed. Members use only the inherited zOffset, without the group's
                // OIJ.B value. They are not wrapped in a GroupShape, so a refused member is not
                // replayed.
                foreach (IxtadorShape memberShape in group.ShapeList)
                {
                    LaserProperties memberLaserProperties = GetMemberLaserProperties(memberShape);
                    if (memberLaserProperties == null)
                    {
                        memberLaserProperties = groupLaserProperties;
                    }
                    ApplyLaserProperties(laserSettings, memberLaserProperties, target);
                    VectorDocumentUtilCopy.ProcessMarkingAShape(memberShape, laserSettings, groupLaserProperties, serialNumberSettings, zOffset, target, projectSettings, unit, silent);
                }
                return;
            }
            float shapeZOffset = OIJ.B((IxtadorShape)group);
            if (repeatMembers)
            {
                // The group's RepeatCount becomes the number of outer passes and is then set to 0
                // on the clone. With RepeatCount 3 and members A and B, the output is A, B, A, B,
                // A, B. A RepeatCount of 0 or less emits nothing.
                int repeatCount = ((LaserPropertyBase)groupLaserProperties).RepeatCount;
                ((LaserPropertyBase)groupLaserProperties).RepeatCount = 0;
                for (int i = 0; i < repeatCount; i++)
                {
                    foreach (IxtadorShape memberShape in group.ShapeList)
                    {
                        LaserProperties memberLaserProperties = GetMemberLaserProperties(memberShape);
                        if (memberLaserProperties == null)
                        {
                            memberLaserProperties = groupLaserProperties;
                        }
                        // Before each member, SetRepeatCount receives that member's own
                        // RepeatCount. A member with no properties of its own falls back to the
                        // clone and so gets 0.
                        target.SetRepeatCount(((LaserPropertyBase)memberLaserProperties).RepeatCount);
                        VectorDocumentUtilCopy.ProcessMarkingAShape(memberShape, laserSettings, groupLaserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
                    }
                }
                return;
            }
            // Default mode: members are marked inside one GroupShape, then refused members are
            // replayed directly into the image.
            GroupShape groupShape = new GroupShape();
            List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
            foreach (IxtadorShape memberShape in group.ShapeList)
            {
                if (!VectorDocumentUtilCopy.ProcessMarkingAShape(memberShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                {
                    notAddedShapes.Add(memberShape);
                }
            }
            ((VectorBase)target).AddGroup(groupShape);
            foreach (IxtadorShape notAddedShape in notAddedShapes)
            {
                VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
            }
        }

        /// <summary>
        /// Turns a designer drill shape into one device DrillShape and adds it to target. The drill
        /// recipe and its passes are loaded first; without a recipe or with no passes, an error is
        /// shown unless silent is true. Jump recipes become jump-and-fire patterns, and Circle,
        /// PointAndShoot and Spiral recipes become controlled patterns. Every drill point goes
        /// through the same affine transform and gets zOffset added to its Z. An unsupported pass
        /// type leaves the shape out without any message.
        /// </summary>
        private static void AddDrillShape(ScanMaster.Data.Shapes.DrillShape drillShape, LaserProperties laserProperties, float zOffset, VectorBase target, ProjectSettings projectSettings, Unit unit, bool silent)
        {
            WelveVex.ScanDevice.DrillShape deviceDrillShape = null;
            IList<ControlledDrillPattern> controlledPatterns = new List<ControlledDrillPattern>();
            IList<JumpAndFireDrillShapePattern> jumpAndFirePatterns = new List<JumpAndFireDrillShapePattern>();
            IList<DrillPassRecipe> passRecipes = new List<DrillPassRecipe>();
            DrillPattern drillingRecipe = null;
            // The loader fills passRecipes and sets drillingRecipe through ref. Both must come
            // back non-empty for anything to be emitted.
            DrillShapePropertyUtil.UpdatePassRecipeAndDrillPatternWithLoadingDrillRecipe(drillShape, passRecipes, ref drillingRecipe, unit.UnitType);
            if (drillingRecipe != null && passRecipes != null && passRecipes.Count > 0)
            {
                // The transform is composed in append order: move the recipe's lower-left corner
                // to the origin, scale to the shape size, optionally mirror, shear, rotate, and
                // finally move to Location.
                Matrix matrix = new Matrix();
                matrix.Translate(-drillShape.CbnLowerLeftCorner.X, -drillShape.CbnLowerLeftCorner.Y, MatrixOrder.Append);
                // Worked example: lower-left (2,3), upper-right (6,5), Width 8 and Height 4 give
                // scales 8/4 = 2 and 4/2 = 2, so point (4,4) goes to (2,1) and then (4,2) before
                // shear, rotation and Location. A zero Width or Height keeps that axis at scale 1.
                // When both are 0, no scaling is applied at all.
                if (drillShape.Width != 0f || drillShape.Height != 0f)
                {
                    if (drillShape.Width == 0f)
                    {
                        matrix.Scale(1f, drillShape.Height / (drillShape.CbnUpperRightCorner.Y - drillShape.CbnLowerLeftCorner.Y), MatrixOrder.Append);
                    }
                    else if (drillShape.Height == 0f)
                    {
                        matrix.Scale(drillShape.Width / (drillShape.CbnUpperRightCorner.X - drillShape.CbnLowerLeftCorner.X), 1f, MatrixOrder.Append);
                    }
                    else
                    {
                        matrix.Scale(drillShape.Width / (drillShape.CbnUpperRightCorner.X - drillShape.CbnLowerLeftCorner.X), drillShape.Height / (drillShape.CbnUpperRightCorner.Y - drillShape.CbnLowerLeftCorner.Y), MatrixOrder.Append);
                    }
                }
                if (drillShape.FlippedHorizontally)
                {
                    // Mirroring sends x to -x, and translating by Width brings the shape back into
                    // the range 0 to Width, so x = 2 with Width 8 becomes 6.
                    matrix.Scale(-1f, 1f, MatrixOrder.Append);
                    matrix.Translate(drillShape.Width, 0f, MatrixOrder.Append);
                }
                // The shear factor is the tangent of ItalicAngle, which Math.Tan takes in radians.
                // An angle of 0 gives no shear.
                matrix.Shear((float)Math.Tan((double)drillShape.ItalicAngle), 0f, MatrixOrder.Append);
                // Matrix.Rotate takes degrees, so the radian angle is converted: 1.5707964 becomes
                // 90.
                matrix.Rotate(drillShape.DrillShapeAngle * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(drillShape.Location.X, drillShape.Location.Y, MatrixOrder.Append);
                // Elements lists the matrix as m11, m12, m21, m22, dx, dy. The four factors and
                // the offsets are read once, and every point loop below reuses them.
                float m11 = matrix.Elements[0];
                float m12 = matrix.Elements[1];
                float m21 = matrix.Elements[2];
                float m22 = matrix.Elements[3];
                float offsetX = matrix.OffsetX;
                float offsetY = matrix.OffsetY;
                // A Jump recipe with only JumpAndFire passes is finished here, whether or not any
                // pattern was built. A Jump recipe with any other pass makes this call return
                // false. BuildControlledPatterns then refuses Jump as well, so the method returns
                // with nothing added.
                if (BuildJumpAndFirePatterns(drillShape, drillingRecipe, passRecipes, jumpAndFirePatterns, laserProperties, projectSettings))
                {
                    if (jumpAndFirePatterns.Count > 0)
                    {
                        deviceDrillShape = new WelveVex.ScanDevice.DrillShape(jumpAndFirePatterns);
                        // Every drill point becomes one jump-and-fire point. Only X and Y are
                        // transformed; Z just gets the offset.
                        foreach (DrillPoint drillPoint in drillShape.DrillPointList)
                        {
                            // The transform is applied by hand here. Note that m21 multiplies Y in
                            // the x row, which follows System.Drawing's row-vector
                            // convention.
                            float x = m11 * drillPoint.X + m21 * drillPoint.Y + offsetX;
                            float y = m12 * drillPoint.X + m22 * drillPoint.Y + offsetY;
                            deviceDrillShape.AddJumpAndFirePoint(x, y, drillPoint.Z + zOffset);
                        }
                        target.AddDrill(deviceDrillShape);
                    }
                    return;
                }
                // Controlled patterns need at least one built pattern and no unsupported pass. An
                // unsupported pass anywhere makes the builder return false, and nothing is added
                // even though patterns for the other passes were already built.
                if (!BuildControlledPatterns(drillShape, drillingRecipe, passRecipes, controlledPatterns, laserProperties) || controlledPatterns.Count <= 0)
                {
                    return;
                }
                if (drillingRecipe.DrillingType == DrillPatternType.Circle)
                {
                    CircleDrillPattern circleDrillPattern = drillingRecipe as CircleDrillPattern;
                    // Only ByPass maps to ByPass; every other execution mode is sent as
                    // ByDrillShape.
                    DrillPatternExecuteMode executeMode = ((((DrillPattern)circleDrillPattern).DrillPatternExecutionMode == DrillPatternExecutionMode.ByPass) ? DrillPatternExecuteMode.ByPass : DrillPatternExecuteMode.ByDrillShape);
                    deviceDrillShape = new WelveVex.ScanDevice.DrillShape(controlledPatterns, executeMode);
                    // With UsePointRadiusAsMaxRadius each point keeps its own radius. Otherwise
                    // every point uses the recipe's MaxRadius.
                    if (circleDrillPattern.UsePointRadiusAsMaxRadius)
                    {
                        foreach (DrillPoint drillPoint in drillShape.DrillPointList)
                        {
                            float x = m11 * drillPoint.X + m21 * drillPoint.Y + offsetX;
                            float y = m12 * drillPoint.X + m22 * drillPoint.Y + offsetY;
                            deviceDrillShape.AddCirclePoint(x, y, drillPoint.Z + zOffset, drillPoint.Radius);
                        }
                    }
                    else
                    {
                        foreach (DrillPoint drillPoint in drillShape.DrillPointList)
                        {
                            float x = m11 * drillPoint.X + m21 * drillPoint.Y + offsetX;
                            float y = m12 * drillPoint.X + m22 * drillPoint.Y + offsetY;
                            deviceDrillShape.AddCirclePoint(x, y, drillPoint.Z + zOffset, circleDrillPattern.MaxRadius);
                        }
                    }
                }
                else if (drillingRecipe.DrillingType == DrillPatternType.PointAndShoot)
                {
                    DrillPatternExecuteMode executeMode = ((((DrillPattern)(drillingRecipe as PointAndShootDrillPattern)).DrillPatternExecutionMode == DrillPatternExecutionMode.ByPass) ? DrillPatternExecuteMode.ByPass : DrillPatternExecuteMode.ByDrillShape);
                    deviceDrillShape = new WelveVex.ScanDevice.DrillShape(controlledPatterns, executeMode);
                    foreach (DrillPoint drillPoint in drillShape.DrillPointList)
                    {
                        float x = m11 * drillPoint.X + m21 * drillPoint.Y + offsetX;
                        float y = m12 * drillPoint.X + m22 * drillPoint.Y + offsetY;
                        deviceDrillShape.AddPointAndShootPoint(x, y, drillPoint.Z + zOffset);
                    }
                }
                else
                {
                    // Any controlled recipe type other than Circle, PointAndShoot or Spiral
                    // returns without adding a drill.
                    if (drillingRecipe.DrillingType != DrillPatternType.Spiral)
                    {
                        return;
                    }
                    DrillPatternExecuteMode executeMode = ((((DrillPattern)(drillingRecipe as SpiralDrillPattern)).DrillPatternExecutionMode == DrillPatternExecutionMode.ByPass) ? DrillPatternExecuteMode.ByPass : DrillPatternExecuteMode.ByDrillShape);
                    deviceDrillShape = new WelveVex.ScanDevice.DrillShape(controlledPatterns, executeMode);
                    foreach (DrillPoint drillPoint in drillShape.DrillPointList)
                    {
                        float x = m11 * drillPoint.X + m21 * drillPoint.Y + offsetX;
                        float y = m12 * drillPoint.X + m22 * drillPoint.Y + offsetY;
                        deviceDrillShape.AddSpiralPoint(x, y, drillPoint.Z + zOffset);
                    }
                }
                // All three controlled types reach this single AddDrill call with a fully
                // populated device shape.
                target.AddDrill(deviceDrillShape);
                return;
            }
            // Reached only when the recipe is null or its pass list is empty. The message joins
            // three pieces with the same separator: what was not processed, a reason, and an
            // action, with the shape name formatted in.
            if (!silent)
            {
                string message = string.Empty;
                string shapeName = IxtadorShapeExtensions.GetName((IxtadorShape)drillShape);
                if (string.IsNullOrEmpty(shapeName))
                {
                    // A shape without a name gets a fixed label instead, so the message always
                    // names something.
                    shapeName = EYJ.A(3837);
                }
                if (drillShape.UseDrillingRecipe)
                {
                    // In recipe mode the first piece also names the drilling recipe. Otherwise a
                    // different text that carries only the shape name is used.
                    string notProceedText = string.Format(EYJ.A(3860), drillShape.DrillRecipeOfUseRecipeMode.DrillingName, shapeName);
                    string reasonText = EYJ.A(3979);
                    string firstPart = string.Concat(notProceedText, EYJ.A(4111), reasonText);
                    string actionText = string.Format(EYJ.A(4114), shapeName);
                    message = string.Concat(firstPart, EYJ.A(4111), actionText);
                }
                else
                {
                    string notProceedText = string.Format(EYJ.A(4225), shapeName);
                    string reasonText = EYJ.A(4280);
                    string firstPart = string.Concat(notProceedText, EYJ.A(4111), reasonText);
                    string actionText = string.Format(EYJ.A(4114), shapeName);
                    message = string.Concat(firstPart, EYJ.A(4111), actionText);
                }
                // One error box is shown per failing drill shape. With silent set, the shape is
                // skipped quietly.
                MessageBoxUtil.ShowError(message);
            }
        }

        /// <summary>
        /// Builds a device SpiralShape field by field. Only the center's Z is shifted by zOffset;
        /// radii, pitch, angle and rotation counts are copied unchanged. spiralParameter is passed
        /// through to AddSpiral as given.
        /// </summary>
        private static void AddSpiral(IxtadorShape shape, float zOffset, VectorBase target, float spiralParameter)
        {
            IxtadorSpiral ixtadorSpiral = shape as IxtadorSpiral;
            SpiralShape spiralShape = new SpiralShape();
            spiralShape.Angle = ixtadorSpiral.Angle;
            spiralShape.CenterPoint = new Point3D(ixtadorSpiral.CenterPoint.X, ixtadorSpiral.CenterPoint.Y, ixtadorSpiral.CenterPoint.Z + zOffset);
            spiralShape.Clockwise = ixtadorSpiral.Clockwise;
            spiralShape.InnerRadius = ixtadorSpiral.InnerRadius;
            spiralShape.InnerRotations = ixtadorSpiral.InnerRotations;
            spiralShape.OuterRadius = ixtadorSpiral.OuterRadius;
            spiralShape.OuterRotations = ixtadorSpiral.OuterRotations;
            spiralShape.Outwards = ixtadorSpiral.Outwards;
            spiralShape.Pitch = ixtadorSpiral.Pitch;
            spiralShape.ReturnToStart = ixtadorSpiral.ReturnToStart;
            target.AddSpiral(spiralShape, spiralParameter);
        }

        /// <summary>
        /// Converts one project laser variable into device parameters. Distance units follow the
        /// project unit through ConvertSourceUnitType. Angle and time units are fixed to degrees
        /// and microseconds, and the copied values are tagged with those units.
        /// </summary>
        private static LaserParameters CreateLaserParameters(LaserSettings laserSettings, LaserVariableProperties variableProperties, Unit unit)
        {
            LaserParameters laserParameters = new LaserParameters();
            laserParameters.Name = variableProperties.VariableName;
            laserParameters.SetDistanceUnit(VectorDocumentUtilCopy.ConvertSourceUnitType(unit.UnitType));
            laserParameters.SetAngleUnit(AngleUnit.Degree);
            laserParameters.SetTimeUnit(TimeUnit.Microseconds);
            laserParameters.MarkingPowerPercentage = ((LaserPropertyBase)variableProperties).Power;
            laserParameters.MarkingSpeed = ((LaserPropertyBase)variableProperties).MarkingSpeed;
            laserParameters.JumpSpeed = ((LaserPropertyBase)variableProperties).JumpSpeed;
            laserParameters.JumpDelay = ((LaserPropertyBase)variableProperties).JumpDelay;
            laserParameters.LaserOnDelay = ((LaserPropertyBase)variableProperties).LaserOnDelay;
            laserParameters.LaserOffDelay = ((LaserPropertyBase)variableProperties).LaserOffDelay;
            laserParameters.MarkDelay = ((LaserPropertyBase)variableProperties).MarkDelay;
            laserParameters.PolyDelay = ((LaserPropertyBase)variableProperties).PolyDelay;
            laserParameters.PipelineDelay = ((LaserPropertyBase)variableProperties).PipelineDelay;
            laserParameters.WobbleOverlapPercentage = ((LaserPropertyBase)variableProperties).WobbleOverlapPercentage;
            laserParameters.WobbleThickness = ((LaserPropertyBase)variableProperties).WobbleThickness;
            laserParameters.ModulationFrequency = ((LaserPropertyBase)variableProperties).ModulationFrequency;
            laserParameters.ChannelOneDutyCycle = ((LaserPropertyBase)variableProperties).DutyCycleOne;
            laserParameters.ChannelTwoDutyCycle = ((LaserPropertyBase)variableProperties).DutyCycleTwo;
            // The pulse waveform is sent only when the laser config shows it; otherwise 0 is sent.
            if (laserSettings.Config.Display.PulseWaveformVisibility)
            {
                laserParameters.PulseWaveform = ((LaserPropertyBase)variableProperties).PulseWaveform;
            }
            else
            {
                laserParameters.PulseWaveform = 0;
            }
            // When power depends on duty cycle, both duty cycles are replaced by Power, overriding
            // the values set earlier. For example, Power 40 with DutyCycleOne 20 sends 40 on both
            // channels.
            if (laserSettings.Config.PowerDependsOnDutyCycle)
            {
                laserParameters.ChannelOneDutyCycle = ((LaserPropertyBase)variableProperties).Power;
                laserParameters.ChannelTwoDutyCycle = ((LaserPropertyBase)variableProperties).Power;
            }
            else
            {
                laserParameters.ChannelOneDutyCycle = ((LaserPropertyBase)variableProperties).DutyCycleOne;
                laserParameters.ChannelTwoDutyCycle = ((LaserPropertyBase)variableProperties).DutyCycleTwo;
            }
            // The remaining motion and repeat settings are copied one to one from the variable.
            laserParameters.RepeatCount = ((LaserPropertyBase)variableProperties).RepeatCount;
            laserParameters.VelocityCompensationMode = ((LaserPropertyBase)variableProperties).VelocityCompensationMode;
            laserParameters.VelocityCompensationLimit = ((LaserPropertyBase)variableProperties).VelocityCompensationLimit;
            laserParameters.VelocityCompensationAggressiveness = ((LaserPropertyBase)variableProperties).VelocityCompensationAggressiveness;
            laserParameters.MaxRadialError = ((LaserPropertyBase)variableProperties).MaxRadialError;
            laserParameters.BreakAngle = ((LaserPropertyBase)variableProperties).BreakAngle;
            return laserParameters;
        }

        /// <summary>
        /// Returns null for a member that is itself a group with the per-member flag set, so
        /// AddGroupToImage falls back to the parent's cloned properties. Any other shape gets its
        /// own properties from LaserPropertiesUtilityFunctions, and a null from there leads to the
        /// same fallback.
        /// </summary>
        private static LaserProperties GetMemberLaserProperties(IxtadorShape shape)
        {
            IxtadorGroup ixtadorGroup = shape as IxtadorGroup;
            if (ixtadorGroup != null)
            {
                if (((IxtadorShape)ixtadorGroup).Extender != null)
                {
                    if (((IxtadorShape)ixtadorGroup).Extender.IsPropertyRegistered(EYJ.A(3757)))
                    {
                        if (((IxtadorShape)ixtadorGroup).Extender.GetProperty<bool>(EYJ.A(3757)))
                        {
                            return null;
                        }
                    }
                }
            }
            return LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape);
        }

        /// <summary>
        /// Chooses the properties for a top-level shape. A group with the per-member flag takes its
        /// layer's properties, since its members get their own inside AddGroupToImage. Image shapes
        /// get a clone whose marking speed is computed for the raster, and under polygon scanning
        /// the modulation frequency as well. A null result from the utility is returned unchanged.
        /// </summary>
        private static LaserProperties GetShapeLaserProperties(IxtadorShape shape, IxtadorLayer layer, ScanImage scanImage, ProjectSettings projectSettings)
        {
            IxtadorGroup ixtadorGroup = shape as IxtadorGroup;
            if (ixtadorGroup != null && ((IxtadorShape)ixtadorGroup).Extender != null && ((IxtadorShape)ixtadorGroup).Extender.IsPropertyRegistered(EYJ.A(3757)) && ((IxtadorShape)ixtadorGroup).Extender.GetProperty<bool>(EYJ.A(3757)))
            {
                return LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer, scanImage);
            }
            LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, layer, scanImage);
            if (laserProperties != null && shape.ShapeType == IxtadorShapeType.Image)
            {
                IxtadorImage ixtadorImage = (IxtadorImage)shape;
                LaserProperties imageLaserProperties = laserProperties.Clone();
                // With polygon scanning enabled, the marking speed comes straight from the
                // project's polygon head data and a modulation frequency is computed. Otherwise
                // only the marking speed is computed, and the clone keeps its modulation
                // frequency.
                if (projectSettings.PolygonScanningHeadSupportData != null && projectSettings.PolygonScanningHeadSupportData.PolygonScanningEnabled)
                {
                    ((LaserPropertyBase)imageLaserProperties).MarkingSpeed = projectSettings.PolygonScanningHeadSupportData.MarkingSpeed;
                    ((LaserPropertyBase)imageLaserProperties).ModulationFrequency = RasterShapeSupportiveUtil.CalculatePolygonScanningHeadModulationFrequency(ixtadorImage, imageLaserProperties, projectSettings.PolygonScanningHeadSupportData, projectSettings.DefaultUnit);
                    laserProperties = imageLaserProperties;
                }
                else
                {
                    ((LaserPropertyBase)imageLaserProperties).MarkingSpeed = RasterShapeSupportiveUtil.CalculateRasterMarkingSpeed(ixtadorImage, imageLaserProperties, projectSettings.PolygonScanningHeadSupportData, projectSettings.DefaultUnit);
                    laserProperties = imageLaserProperties;
                }
            }
            return laserProperties;
        }

        /// <summary>
        /// Every entry point calls this before marking a shape, so the VectorImage holds that
        /// shape's laser state when its geometry is added.
        /// </summary>
        private static void ApplyLaserProperties(LaserSettings laserSettings, LaserProperties laserProperties, VectorImage vectorImage)
        {
            UIJ.A(laserSettings, laserProperties, vectorImage);
        }

        /// <summary>
        /// Registers each required device license key on the VectorImage by invoking a non-public
        /// instance method, found by name through reflection. Each key is passed after a fixed
        /// first argument, as its integer value formatted with the invariant culture, so key 12 is
        /// sent as the text 12 whatever the UI culture.
        /// </summary>
        private static void AddRequiredLicenseKeys(ScanImage scanImage, VectorImage vectorImage)
        {
            foreach (DeviceLicenseKey licenseKey in scanImage.RequiredDeviceLicenseKeys)
            {
                // The method lookup is repeated for every key. With no required keys, no
                // reflection happens at all.
                MethodInfo method = vectorImage.GetType().GetMethod(EYJ.A(4345), BindingFlags.Instance | BindingFlags.NonPublic);
                method.Invoke(vectorImage, new object[]
                {
                    EYJ.A(4368),
                    ((int)licenseKey).ToString(CultureInfo.InvariantCulture)
                });
            }
        }

        /// <summary>
        /// Builds one controlled pattern per pass, in pass order. Returns true only when the recipe
        /// is not Jump and every pass type is Circle, PointSpiral or PointAndShoot. An unsupported
        /// pass sets the result to false, but the loop continues, so patterns for the other passes
        /// are still appended. An empty pass list returns true with no patterns.
        /// </summary>
        private static bool BuildControlledPatterns(ScanMaster.Data.Shapes.DrillShape drillShape, DrillPattern drillPattern, IList<DrillPassRecipe> passRecipes, IList<ControlledDrillPattern> patterns, LaserProperties laserProperties)
        {
            bool supported = false;
            if (drillPattern.DrillingType != DrillPatternType.Jump)
            {
                supported = true;
                foreach (DrillPassRecipe drillPassRecipe in passRecipes)
                {
                    if (drillPassRecipe.PassRecipeType == DrillPassRecipeType.Circle)
                    {
                        CirclePassRecipe circlePassRecipe = (CirclePassRecipe)drillPassRecipe;
                        CircleDrillPattern circleDrillPattern = drillPattern as CircleDrillPattern;
                        // Circle geometry comes from the recipe. The pass supplies only the laser
                        // parameters, through CreatePassLaserParameters.
                        CircleDrillShapePattern circleDrillShapePattern = new CircleDrillShapePattern(circleDrillPattern.MinRadius, circleDrillPattern.DeltaRadius, CreatePassLaserParameters(circleDrillPattern, circlePassRecipe, laserProperties), circleDrillPattern.UsePointRadiusAsMaxRadius, circleDrillPattern.MaxRadius, circleDrillPattern.RevsPerCircle, circleDrillPattern.IsClockwise, circleDrillPattern.IsConcentricCirclesEnabled);
                        patterns.Add(circleDrillShapePattern);
                    }
                    else if (drillPassRecipe.PassRecipeType == DrillPassRecipeType.PointSpiral)
                    {
                        SpiralPassRecipe spiralPassRecipe = (SpiralPassRecipe)drillPassRecipe;
                        SpiralDrillPattern spiralDrillPattern = drillPattern as SpiralDrillPattern;
                        SpiralDrillShapePattern spiralDrillShapePattern = new SpiralDrillShapePattern(spiralDrillPattern.InnerRadius, spiralDrillPattern.OuterRadius, spiralDrillPattern.Pitch, spiralDrillPattern.InnerRotations, spiralDrillPattern.OuterRotations, spiralDrillPattern.Clockwise, spiralDrillPattern.Outwards, spiralDrillPattern.ReturnToStart, spiralDrillPattern.Angle, CreatePassLaserParameters(spiralDrillPattern, spiralPassRecipe, laserProperties));
                        patterns.Add(spiralDrillShapePattern);
                    }
                    else if (drillPassRecipe.PassRecipeType == DrillPassRecipeType.PointAndShoot)
                    {
                        PointAndShootPassRecipe pointAndShootPassRecipe = (PointAndShootPassRecipe)drillPassRecipe;
                        PointAndShootDrillPattern pointAndShootDrillPattern = drillPattern as PointAndShootDrillPattern;
                        // Point-and-shoot passes add their own LaserOnTime to the pass laser
                        // parameters.
                        PointAndShootDrillShapePattern pointAndShootDrillShapePattern = new PointAndShootDrillShapePattern(pointAndShootPassRecipe.LaserOnTime, CreatePassLaserParameters(pointAndShootDrillPattern, pointAndShootPassRecipe, laserProperties));
                        patterns.Add(pointAndShootDrillShapePattern);
                    }
                    else
                    {
                        supported = false;
                    }
                }
            }
            return supported;
        }

        /// <summary>
        /// Returns true only for a Jump recipe whose passes are all JumpAndFire. Each pass becomes
        /// one pattern that carries its two pulse widths plus the project's modulation delay, pulse
        /// skew and off lag. Burst mode comes from the recipe.
        /// </summary>
        private static bool BuildJumpAndFirePatterns(ScanMaster.Data.Shapes.DrillShape drillShape, DrillPattern drillPattern, IList<DrillPassRecipe> passRecipes, IList<JumpAndFireDrillShapePattern> patterns, LaserProperties laserProperties, ProjectSettings projectSettings)
        {
            bool supported = false;
            if (drillPattern.DrillingType == DrillPatternType.Jump)
            {
                supported = true;
                foreach (DrillPassRecipe drillPassRecipe in passRecipes)
                {
                    if (drillPassRecipe.PassRecipeType == DrillPassRecipeType.JumpAndFire)
                    {
                        JumpAndFirePassRecipe jumpAndFirePassRecipe = (JumpAndFirePassRecipe)drillPassRecipe;
                        JumpAndFireDrillPattern jumpAndFireDrillPattern = drillPattern as JumpAndFireDrillPattern;
                        JumpAndFireDrillShapePattern jumpAndFireDrillShapePattern = new JumpAndFireDrillShapePattern(jumpAndFirePassRecipe.PulseWidth1, jumpAndFirePassRecipe.PulseWidth2, projectSettings.LaserModulationDelay, projectSettings.LaserPulseSkew, projectSettings.LaserOffLag, jumpAndFireDrillPattern.UsePulseBurstMode);
                        patterns.Add(jumpAndFireDrillShapePattern);
                        foreach (DrillPulseRecipe drillPulseRecipe in jumpAndFirePassRecipe.PulseRecipeList)
                        {
                            // The pass's pulse recipes are appended to the pattern in list order,
                            // each with on time, off time and iteration count.
                            DrillPulse drillPulse = new DrillPulse(drillPulseRecipe.PulseOnTime, drillPulseRecipe.PulseOffTime, drillPulseRecipe.PulseIterations);
                            jumpAndFireDrillShapePattern.AddDrillPulse(drillPulse);
                        }
                    }
                    else
                    {
                        supported = false;
                    }
                }
            }
            return supported;
        }

        /// <summary>
        /// JumpAndFire passes always use the shape's properties. Circle, Spiral and PointAndShoot
        /// passes use their own LaserProperties unless UseShapeLaserProperties is set. A pass of
        /// any other type also falls back to the shape's properties.
        /// </summary>
        private static LaserProperties GetPassLaserProperties(DrillPattern drillPattern, DrillPassRecipe passRecipe, LaserProperties shapeLaserProperties)
        {
            LaserProperties laserProperties = shapeLaserProperties;
            if (passRecipe.PassRecipeType != DrillPassRecipeType.JumpAndFire)
            {
                PointAndShootPassRecipe pointAndShootPassRecipe = passRecipe as PointAndShootPassRecipe;
                CirclePassRecipe circlePassRecipe = passRecipe as CirclePassRecipe;
                SpiralPassRecipe spiralPassRecipe = passRecipe as SpiralPassRecipe;
                if (pointAndShootPassRecipe != null)
                {
                    if (!pointAndShootPassRecipe.UseShapeLaserProperties)
                    {
                        laserProperties = pointAndShootPassRecipe.LaserProperties;
                    }
                }
                else if (circlePassRecipe != null)
                {
                    if (!circlePassRecipe.UseShapeLaserProperties)
                    {
                        laserProperties = circlePassRecipe.LaserProperties;
                    }
                }
                else if (spiralPassRecipe != null && !spiralPassRecipe.UseShapeLaserProperties)
                {
                    laserProperties = spiralPassRecipe.LaserProperties;
                }
            }
            return laserProperties;
        }

        /// <summary>
        /// Copies the chosen properties into device parameters field by field. Unlike
        /// CreateLaserParameters, no unit setters are called, no pulse waveform is set, and the
        /// duty cycles are copied as stored, with no power-dependence rule.
        /// </summary>
        private static LaserParameters CreatePassLaserParameters(DrillPattern drillPattern, DrillPassRecipe passRecipe, LaserProperties shapeLaserProperties)
        {
            LaserProperties laserProperties = GetPassLaserProperties(drillPattern, passRecipe, shapeLaserProperties);
            LaserParameters result = new LaserParameters
            {
                MarkingPowerPercentage = ((LaserPropertyBase)laserProperties).Power,
                MarkingSpeed = ((LaserPropertyBase)laserProperties).MarkingSpeed,
                JumpSpeed = ((LaserPropertyBase)laserProperties).JumpSpeed,
                JumpDelay = ((LaserPropertyBase)laserProperties).JumpDelay,
                LaserOnDelay = ((LaserPropertyBase)laserProperties).LaserOnDelay,
                LaserOffDelay = ((LaserPropertyBase)laserProperties).LaserOffDelay,
                MarkDelay = ((LaserPropertyBase)laserProperties).MarkDelay,
                PolyDelay = ((LaserPropertyBase)laserProperties).PolyDelay,
                PipelineDelay = ((LaserPropertyBase)laserProperties).PipelineDelay,
                WobbleOverlapPercentage = ((LaserPropertyBase)laserProperties).WobbleOverlapPercentage,
                WobbleThickness = ((LaserPropertyBase)laserProperties).WobbleThickness,
                ModulationFrequency = ((LaserPropertyBase)laserProperties).ModulationFrequency,
                ChannelOneDutyCycle = ((LaserPropertyBase)laserProperties).DutyCycleOne,
                ChannelTwoDutyCycle = ((LaserPropertyBase)laserProperties).DutyCycleTwo,
                VelocityCompensationMode = ((LaserPropertyBase)laserProperties).VelocityCompensationMode,
                VelocityCompensationLimit = ((LaserPropertyBase)laserProperties).VelocityCompensationLimit,
                VelocityCompensationAggressiveness = ((LaserPropertyBase)laserProperties).VelocityCompensationAggressiveness,
                MaxRadialError = ((LaserPropertyBase)laserProperties).MaxRadialError,
                BreakAngle = ((LaserPropertyBase)laserProperties).BreakAngle,
                RepeatCount = ((LaserPropertyBase)laserProperties).RepeatCount,
                Name = laserProperties.VariableName
            };
            return result;
        }

        /// <summary>
        /// Refreshes lead-in/lead-out data on a shape before it is marked. Only a closed Polyline
        /// or closed Path with user input gets a recomputed clone, built from the document-wide
        /// offset holders and stored back on its extender. Any other shape that has
        /// lead-in/lead-out properties has the property at that key unregistered. A shape for which
        /// OIJ.epa gives null is left unchanged.
        /// </summary>
        private static void UpdateLeadInOut(IxtadorShape shape, List<ShapeOffsetHolder> offsetHolders)
        {
            LILOProperties liloProperties = OIJ.epa(shape);
            if (liloProperties != null)
            {
                if (liloProperties.UserInputData != null)
                {
                    if ((shape.ShapeType == IxtadorShapeType.Polyline && ((IxtadorPolyline)shape).Closed) || (shape.ShapeType == IxtadorShapeType.Path && ((IxtadorPath)shape).Closed))
                    {
                        // The clone is filled and stored, so the object returned by OIJ.epa is not
                        // handed to CreateLeadInOut.
                        LILOProperties value = (LILOProperties)liloProperties.Clone();
                        LeadInOutUtil.CreateLeadInOut(shape, value, offsetHolders);
                        shape.Extender.SetProperty(EYJ.A(4401), value);
                        return;
                    }
                }
                // An open shape, or one without user input, loses the property at that key instead
                // of keeping stale lead data.
                shape.Extender.UnregisterProperty(EYJ.A(4401));
            }
        }

        /// <summary>
        /// Collected once per update call from the image's whole shape document, and shared by
        /// every UpdateLeadInOut call in that run.
        /// </summary>
        private static List<ShapeOffsetHolder> GetShapeOffsetHolders(ScanImage scanImage)
        {
            return LeadInOutUtil.GetScanImageShapeOffsetHolderList(scanImage.ShapeDocument.GetEnumerator());
        }

        /// <summary>
        /// Marks a path with lead-in/lead-out. LeadInOutUtil builds the resulting shapes, which are
        /// marked inside one GroupShape with the path's OIJ.B value added to the inherited offset.
        /// Shapes the group refuses are replayed into target afterwards.
        /// </summary>
        private static void AddLeadInOutPath(IxtadorPath path, LILOProperties liloProperties, LaserSettings laserSettings, LaserProperties laserProperties, SerialNumberVariableSettings serialNumberSettings, float zOffset, VectorBase target, ProjectSettings projectSettings, Unit unit, bool silent)
        {
            float shapeZOffset = OIJ.B((IxtadorShape)path);
            List<IxtadorShape> notAddedShapes = new List<IxtadorShape>();
            // zOffset goes to the builder and is also added in every recursive call below.
            IList<IxtadorShape> resultedShapes = LeadInOutUtil.CreateResultedShapes(path, liloProperties, zOffset);
            GroupShape groupShape = new GroupShape();
            foreach (IxtadorShape resultedShape in resultedShapes)
            {
                if (!VectorDocumentUtilCopy.ProcessMarkingAShape(resultedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, groupShape, projectSettings, unit, silent))
                {
                    notAddedShapes.Add(resultedShape);
                }
            }
            target.AddGroup(groupShape);
            foreach (IxtadorShape notAddedShape in notAddedShapes)
            {
                VectorDocumentUtilCopy.ProcessMarkingAShape(notAddedShape, laserSettings, laserProperties, serialNumberSettings, shapeZOffset + zOffset, target, projectSettings, unit, silent);
            }
        }

        /// <summary>
        /// Finds the serialization variable for a Barcode, Text or PathText that is dynamic and
        /// supports serialization. An id of 0 or less, or any other shape type, gives null. Groups
        /// are not searched, so members of a top-level group are marked with null settings passed
        /// down from here.
        /// </summary>
        private static SerialNumberVariableSettings GetSerializationVariable(IxtadorShape shape, ScanProject project)
        {
            int variableId = 0;
            if (shape.ShapeType == IxtadorShapeType.Barcode)
            {
                BarcodeProperties barcodeProperties = shape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                if (barcodeProperties.IsDynamic && barcodeProperties.IsSerializationSupport)
                {
                    variableId = barcodeProperties.SerializationVariableId;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Text)
            {
                TextProperties textProperties = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                if (textProperties.IsDynamic && textProperties.IsSerializationSupport)
                {
                    variableId = textProperties.SerializationVariableId;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                TextProperties textProperties = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                if (textProperties.IsDynamic && textProperties.IsSerializationSupport)
                {
                    variableId = textProperties.SerializationVariableId;
                }
            }
            SerialNumberVariableSettings serializationVariable = null;
            if (variableId > 0)
            {
                serializationVariable = SerializationUtil.GetSerializationVariable(variableId, project);
            }
            return serializationVariable;
        }

        /// <summary>
        /// Keeps only the hour, minute and second of ResetTime and drops the date part, so 14:30:05
        /// on any day gives ResetNumberAt(14, 30, 5). The enabled flag is copied across.
        /// </summary>
        private static ResetNumberAt CreateResetTime(ResetNumberInfo resetInfo)
        {
            DateTime resetTime = resetInfo.ResetTime;
            ResetNumberAt resetNumberAt = new ResetNumberAt(resetTime.Hour, resetTime.Minute, resetTime.Second);
            resetNumberAt.IsEnabled = resetInfo.IsEnabled;
            return resetNumberAt;
        }

        /// <summary>
        /// Rebuilds device vectors for every shape of every layer, in layer and list order,
        /// skipping shapes with the Adjust flag. For each shape, laser properties are applied to
        /// the VectorImage first, then lead-in/lead-out data is refreshed, then the serialization
        /// variable is found. Only then is the shape marked, starting from a zero offset. License
        /// keys are registered once, after all shapes.
        /// </summary>
        public static void UpdateScanImageVectorDocument(ITwoDScanProjectService owner, ScanProject project, ScanImage scanImage, VectorImage vectorImage, bool silent)
        {
            LaserSettings laserSettings = owner.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType);
            List<ShapeOffsetHolder> offsetHolders = GetShapeOffsetHolders(scanImage);
            for (int i = 0; i < scanImage.ShapeDocument.LayerList.Count; i++)
            {
                IxtadorLayer ixtadorLayer = scanImage.ShapeDocument.LayerList[i];
                for (int j = 0; j < ixtadorLayer.ShapeList.Count; j++)
                {
                    IxtadorShape ixtadorShape = ixtadorLayer.ShapeList[j];
                    if ((ixtadorShape.ShapeFlag & IxtadorShapeFlags.Adjust) == IxtadorShapeFlags.None)
                    {
                        // Properties are resolved against the shape's own layer, so layer-level
                        // settings apply to shapes without their own.
                        LaserProperties laserProperties = GetShapeLaserProperties(ixtadorShape, ixtadorLayer, scanImage, project.ProjectSettings);
                        ApplyLaserProperties(laserSettings, laserProperties, vectorImage);
                        UpdateLeadInOut(ixtadorShape, offsetHolders);
                        SerialNumberVariableSettings serialNumberSettings = GetSerializationVariable(ixtadorShape, project);
                        VectorDocumentUtilCopy.ProcessMarkingAShape(ixtadorShape, laserSettings, laserProperties, serialNumberSettings, 0f, vectorImage, project.ProjectSettings, scanImage.ShapeDocument.Units, silent);
                    }
                }
            }
            AddRequiredLicenseKeys(scanImage, vectorImage);
        }

        /// <summary>
        /// Runs the same per-shape sequence for a caller-chosen set of shapes, in the order the
        /// enumerable yields them. Each shape's layer is found through ShapeCompositeIndexSearcher
        /// over the image's document, so its layer-level laser properties can be resolved.
        /// </summary>
        public static void UpdateScanImageVectorDocument(ITwoDScanProjectService owner, ScanProject project, ScanImage scanImage, IEnumerable<IxtadorShape> shapes, VectorImage vectorImage, bool silent)
        {
            ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(scanImage.ShapeDocument);
            LaserSettings laserSettings = owner.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType);
            List<ShapeOffsetHolder> offsetHolders = GetShapeOffsetHolders(scanImage);
            foreach (IxtadorShape ixtadorShape in shapes)
            {
                if ((ixtadorShape.ShapeFlag & IxtadorShapeFlags.Adjust) != IxtadorShapeFlags.Adjust)
                {
                    // The searcher's layer index is used directly to pick the layer from the
                    // document's LayerList.
                    int layerIndex = shapeCompositeIndexSearcher.FindShapeIndex(ixtadorShape).LayerIndex;
                    IxtadorLayer ixtadorLayer = scanImage.ShapeDocument.LayerList[layerIndex];
                    LaserProperties laserProperties = GetShapeLaserProperties(ixtadorShape, ixtadorLayer, scanImage, project.ProjectSettings);
                    ApplyLaserProperties(laserSettings, laserProperties, vectorImage);
                    UpdateLeadInOut(ixtadorShape, offsetHolders);
                    SerialNumberVariableSettings serialNumberSettings = GetSerializationVariable(ixtadorShape, project);
                    VectorDocumentUtilCopy.ProcessMarkingAShape(ixtadorShape, laserSettings, laserProperties, serialNumberSettings, 0f, vectorImage, project.ProjectSettings, scanImage.ShapeDocument.Units, silent);
                }
            }
            AddRequiredLicenseKeys(scanImage, vectorImage);
        }

        /// <summary>
        /// Marks one shape with laser settings, properties and unit supplied by the caller. A null
        /// laserProperties skips the apply step, leaving the VectorImage with its current state.
        /// Lead-in/lead-out data is not refreshed, and no license keys are added here.
        /// </summary>
        public static void UpdateScanImageVectorDocument(LaserSettings laserSettings, IxtadorShape shape, LaserProperties laserProperties, ScanProject project, VectorImage vectorImage, Unit unit, bool silent)
        {
            if (laserProperties != null)
            {
                ApplyLaserProperties(laserSettings, laserProperties, vectorImage);
            }
            SerialNumberVariableSettings serialNumberSettings = GetSerializationVariable(shape, project);
            VectorDocumentUtilCopy.ProcessMarkingAShape(shape, laserSettings, laserProperties, serialNumberSettings, 0f, vectorImage, project.ProjectSettings, unit, silent);
        }

        /// <summary>
        /// Millimeter maps to Micrometer and Inch to InchThousandth. Any other unit type also falls
        /// back to Micrometer.
        /// </summary>
        public static DistanceUnit ConvertSourceUnitType(UnitType unitType)
        {
            DistanceUnit result = DistanceUnit.Micrometer;
            if (unitType != UnitType.Millimeter)
            {
                if (unitType == UnitType.Inch)
                {
                    result = DistanceUnit.InchThousandth;
                }
            }
            else
            {
                result = DistanceUnit.Micrometer;
            }
            return result;
        }

        /// <summary>
        /// Converts the dry-run speed from the application unit to the project unit. It then
        /// multiplies by 60 when the application unit is millimeters and divides by 60 when the
        /// project unit is millimeters. When both are millimeters the two steps cancel; application
        /// inches with project millimeters gives the converted value divided by 60.
        /// </summary>
        public static float GetPolygonHeadSpeed(ApplicationPreference preference, ScanProject project)
        {
            float speed = Unit.ConvertToUnits(preference.ApplicationDefaultUnit, project.ProjectSettings.DefaultUnit, preference.DryRunSpeed);
            Unit unit = preference.ApplicationDefaultUnit;
            if (unit.UnitType == UnitType.Millimeter)
            {
                speed *= 60f;
            }
            unit = project.ProjectSettings.DefaultUnit;
            if (unit.UnitType == UnitType.Millimeter)
            {
                speed /= 60f;
            }
            return speed;
        }

        public static void ScaleIxtadorRectangle(IxtadorRectangle rectangle, Unit fromUnit, Unit toUnit)
        {
            // The factor is what ConvertToUnits gives for one unit. A factor of 25.4, for example,
            // means both corners are scaled by 25.4.
            float factor = Unit.ConvertToUnits(fromUnit, toUnit, 1f);
            rectangle.LowerLeftPoint.Scale(factor);
            rectangle.UpperRightPoint.Scale(factor);
        }

        /// <summary>
        /// Builds one LaserParameters per project laser variable, in the order the LaserVariables
        /// values enumerate, with distances in the project's default unit. The whole collection is
        /// handed to the scan document in one call.
        /// </summary>
        public static void UpdateVectorDocumentLaserVariables(ITwoDScanProjectService owner, ScanDocument scanDocument, ScanProject project)
        {
            LaserSettings laserSettings = owner.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType);
            Collection<LaserParameters> collection = new Collection<LaserParameters>();
            foreach (LaserVariable laserVariable in project.LaserVariables.Values)
            {
                LaserParameters laserParameters = CreateLaserParameters(laserSettings, laserVariable.LaserProperties, project.ProjectSettings.DefaultUnit);
                collection.Add(laserParameters);
            }
            scanDocument.SetLaserPropertyVariableList(collection);
        }

        /// <summary>
        /// Embeds every font the project needs. Returns true as soon as one font cannot be
        /// embedded, after telling the user; false means every font went through. Fonts handled
        /// before a failure have already been passed to EmbedFont.
        /// </summary>
        public static bool EmbedProjectFonts(ScanDocument scanDocument, ScanProject project)
        {
            List<EmbeddingFont> embeddingFonts = new List<EmbeddingFont>();
            VectorDocumentUtilCopy.UpdateEmbeddingFontsViaDynamicTextAndBarcode(project, embeddingFonts);
            foreach (EmbeddingFont embeddingFont in embeddingFonts)
            {
                string fontPath = embeddingFont.FontName;
                // Names with either of two extensions, compared ignoring case, are resolved inside
                // the application's font folder. Any other name is passed to EmbedFont as it
                // stands.
                if (Path.GetExtension(embeddingFont.FontName).Equals(EYJ.A(4434), StringComparison.CurrentCultureIgnoreCase))
                {
                    fontPath = Path.Combine(ApplicationFolders.Fonts, embeddingFont.FontName);
                }
                else if (Path.GetExtension(embeddingFont.FontName).Equals(EYJ.A(4443), StringComparison.CurrentCultureIgnoreCase))
                {
                    fontPath = Path.Combine(ApplicationFolders.Fonts, embeddingFont.FontName);
                }
                MessageBoxOptions messageBoxOptions;
                // Right-to-left UI cultures get right-aligned, RTL-reading message boxes; 0 means
                // no options.
                if (!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    messageBoxOptions = 0;
                }
                else
                {
                    messageBoxOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
                }
                try
                {
                    // A font with no character index collection is not embedded. The user is
                    // warned and the method stops at once.
                    if (embeddingFont.FontEmbedData.EmbedIndexCollection != null)
                    {
                        scanDocument.EmbedFont(fontPath, FontStyle.Regular, embeddingFont.FontEmbedData.EmbedIndexCollection);
                    }
                    else
                    {
                        MessageBox.Show(YWI.ErrorMsg_MarkingNotProceed_EmptyCharacterSetEmbedFonts, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, messageBoxOptions);
                        return true;
                    }
                }
                catch (FileNotFoundException ex)
                {
                    // Only FileNotFoundException and ArgumentException are caught and shown; any
                    // other exception from EmbedFont leaves this method.
                    MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                    return true;
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies each serial-number variable of the project into the device format; variables of
        /// other kinds are skipped. The collection is set in one call, followed by the save-and-use
        /// serialization flag and its expiration time.
        /// </summary>
        public static void UpdateVectorDocumentSerialNumbers(ScanDocument scanDocument, ScanProject project)
        {
            Collection<WelveVex.ScanDevice.Base.SerialNumber> collection = new Collection<WelveVex.ScanDevice.Base.SerialNumber>();
            foreach (Variable variable in project.VariableList)
            {
                SerialNumberVariableSettings serialNumberVariableSettings = variable as SerialNumberVariableSettings;
                if (serialNumberVariableSettings != null)
                {
                    WelveVex.ScanDevice.Base.SerialNumber serialNumber = VectorDocumentUtilCopy.CreateSerialNumber(serialNumberVariableSettings);
                    collection.Add(serialNumber);
                }
            }
            scanDocument.SetSerialNumberVariableList(collection);
            scanDocument.IsSaveAndUseSerailizationState = project.ProjectSettings.IsSaveAndUseSerailizationState;
            scanDocument.SerailizationStateSaveDataExpirationTime = project.ProjectSettings.SerailizationStateSaveDataExpirationTime;
        }

        /// <summary>
        /// Sets the document's user name only when a user is signed in with a non-empty name.
        /// Otherwise the document is left unchanged.
        /// </summary>
        public static void UpdateVectorDocumentUserName(ScanDocument scanDocument)
        {
            if (UserManager.CurrentUser != null)
            {
                string userName = UserManager.CurrentUser.UserName;
                if (!string.IsNullOrEmpty(userName))
                {
                    scanDocument.SetUserName(userName);
                }
            }
        }

        /// <summary>
        /// Builds the document name from the project id, a fixed separator and the project name.
        /// Guid.ToString always gives a 36-character text, so only a null or empty project name
        /// leaves the name unchanged.
        /// </summary>
        public static void UpdateVectorDocumentName(ITwoDScanProjectService owner, ScanDocument scanDocument, ScanProject project)
        {
            string projectName = owner.Workspace2DVM.ActiveScanProjectVM.ProjectName;
            Guid projectId = project.ProjectId;
            string projectIdText = projectId.ToString();
            if (!string.IsNullOrEmpty(projectName))
            {
                if (!string.IsNullOrEmpty(projectIdText))
                {
                    string documentName = string.Concat(projectIdText, EYJ.A(4452), projectName);
                    if (!string.IsNullOrEmpty(documentName))
                    {
                        scanDocument.SetScanDocumentName(documentName);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the project's explicit embedded fonts, then adds or extends entries for
        /// dynamic text, path text and barcodes in every scan image. It walks all layers and
        /// recurses into groups, and skips scan images without a shape document.
        /// </summary>
        public static void UpdateEmbeddingFontsViaDynamicTextAndBarcode(ScanProject project, List<EmbeddingFont> embeddingFonts)
        {
            foreach (EmbeddingFont embeddingFont in project.EmbeddedFonts)
            {
                embeddingFonts.Add(embeddingFont);
            }
            if (project != null)
            {
                foreach (ScanImage scanImage in project.ScanImageList)
                {
                    if (scanImage.ShapeDocument != null)
                    {
                        for (int i = 0; i < scanImage.ShapeDocument.LayerList.Count; i++)
                        {
                            IxtadorLayer ixtadorLayer = scanImage.ShapeDocument.LayerList[i];
                            for (int j = 0; j < ixtadorLayer.ShapeList.Count; j++)
                            {
                                IxtadorShape ixtadorShape = ixtadorLayer.ShapeList[j];
                                VectorDocumentUtilCopy.GetEmbeddingFontInformationFromShapeRecursively(embeddingFonts, ixtadorShape);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only Text, PathText and Barcode shapes are inspected, and only Group shapes are
        /// descended into. Arrays, logos and other containers are not searched.
        /// </summary>
        public static void GetEmbeddingFontInformationFromShapeRecursively(List<EmbeddingFont> embeddingFonts, IxtadorShape shape)
        {
            if (shape.ShapeType == IxtadorShapeType.Text || shape.ShapeType == IxtadorShapeType.PathText || shape.ShapeType == IxtadorShapeType.Barcode)
            {
                VectorDocumentUtilCopy.UpdateEmbeddingTargetFromShape(embeddingFonts, shape);
            }
            if (shape.ShapeType == IxtadorShapeType.Group)
            {
                foreach (IxtadorShape memberShape in (shape as IxtadorGroup).ShapeList)
                {
                    VectorDocumentUtilCopy.GetEmbeddingFontInformationFromShapeRecursively(embeddingFonts, memberShape);
                }
            }
        }

        /// <summary>
        /// Adds or merges the embed list for one dynamic text, path text or barcode; a non-dynamic
        /// shape leaves isDynamic false, so nothing is added. Barcodes qualify only with linear
        /// settings that carry human-readable text, and that text's font is the one recorded. The
        /// freshly constructed property objects only stand in until a dynamic shape replaces one of
        /// them.
        /// </summary>
        public static void UpdateEmbeddingTargetFromShape(List<EmbeddingFont> embeddingFonts, IxtadorShape shape)
        {
            bool isDynamic = false;
            TextProperties textProperties = new TextProperties();
            BarcodeProperties barcodeProperties = new BarcodeProperties();
            Ixtador.Framework.Barcode.LinearBarcodeSettings linearBarcodeSettings = null;
            if (shape.ShapeType == IxtadorShapeType.Text)
            {
                IxtadorText ixtadorText = shape as IxtadorText;
                if (((IxtadorShape)ixtadorText).Extender != null && ((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                {
                    textProperties = ((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                    isDynamic = true;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                IxtadorPathText ixtadorPathText = shape as IxtadorPathText;
                if (((IxtadorShape)ixtadorPathText).Extender != null && ((IxtadorShape)ixtadorPathText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                {
                    textProperties = ((IxtadorShape)ixtadorPathText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                    isDynamic = true;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Barcode)
            {
                IxtadorBarcode ixtadorBarcode = shape as IxtadorBarcode;
                linearBarcodeSettings = ixtadorBarcode.BarcodeSettings as Ixtador.Framework.Barcode.LinearBarcodeSettings;
                if (((IxtadorShape)ixtadorBarcode).Extender != null && ((IxtadorShape)ixtadorBarcode).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic && linearBarcodeSettings != null && linearBarcodeSettings.HumanReadableTextData != null)
                {
                    barcodeProperties = ((IxtadorShape)ixtadorBarcode).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                    isDynamic = true;
                }
            }
            int[] embedList = null;
            string fontName = string.Empty;
            bool hasEmbedList = false;
            // The non-short-circuit & evaluates Embed and isDynamic first, and && then calls
            // GetEmbedList only when both are true. A list whose first entry is 255 is skipped.
            if (textProperties.Embed & isDynamic && textProperties.GetEmbedList()[0] != 255)
            {
                hasEmbedList = true;
                embedList = textProperties.GetEmbedList();
                fontName = textProperties.FontName;
            }
            if (barcodeProperties.Embed & isDynamic && barcodeProperties.GetEmbedList()[0] != 255)
            {
                hasEmbedList = true;
                embedList = barcodeProperties.GetEmbedList();
                // For barcodes the font name comes from the human-readable text settings, not from
                // the barcode properties.
                fontName = linearBarcodeSettings.HumanReadableTextData.HumanReadableFontName;
            }
            bool found = false;
            if (hasEmbedList)
            {
                // Merging is by exact, case-sensitive FontName. The first entry with that name
                // gets the selections through SetSelections; otherwise a new entry is appended, so
                // a font used by two shapes stays a single entry.
                for (int i = 0; i < embeddingFonts.Count; i++)
                {
                    if (embeddingFonts[i].FontName == fontName)
                    {
                        embeddingFonts[i].FontEmbedData.SetSelections(embedList, false);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    EmbeddingFont embeddingFont = new EmbeddingFont();
                    embeddingFont.FontName = fontName;
                    EmbeddingFontRangeData embeddingFontRangeData = new EmbeddingFontRangeData();
                    embeddingFontRangeData.SetSelections(embedList, false);
                    embeddingFont.FontEmbedData = embeddingFontRangeData;
                    embeddingFonts.Add(embeddingFont);
                }
            }
        }

        /// <summary>
        /// Returns false for shapes flagged InUnUse and for anything that is not Text; otherwise
        /// returns the validator's result.
        /// </summary>
        public static bool ValidateTextShape(IxtadorShape shape)
        {
            bool result = false;
            if ((shape.ShapeFlag & IxtadorShapeFlags.InUnUse) == IxtadorShapeFlags.None && shape.ShapeType == IxtadorShapeType.Text)
            {
                TextShapeValidator zxi = new TextShapeValidator();
                IxtadorText ixtadorText = shape as IxtadorText;
                result = zxi.Check(ixtadorText);
            }
            return result;
        }

        /// <summary>
        /// Converts a serialization variable into a device serial number, with one device item per
        /// stored item in list order. Item types without a case here leave serialItem null and are
        /// skipped.
        /// </summary>
        public static WelveVex.ScanDevice.Base.SerialNumber CreateSerialNumber(SerialNumberVariableSettings settings)
        {
            WelveVex.ScanDevice.Base.SerialNumber serialNumber = new WelveVex.ScanDevice.Base.SerialNumber(((Variable)settings).VariableName);
            for (int i = 0; i < settings.SerializationItemList.Count; i++)
            {
                SerialItemData serialItemData = settings.SerializationItemList[i];
                SerialItem serialItem = null;
                switch (serialItemData.SerialItemType)
                {
                    case SerialItemDataStyle.Text:
                        {
                            TextSerialItemData textSerialItemData = (TextSerialItemData)serialItemData;
                            serialItem = new WelveVex.ScanDevice.Base.TextSerialItem { Text = textSerialItemData.Text };
                            break;
                        }
                    case SerialItemDataStyle.User:
                        serialItem = new WelveVex.ScanDevice.Base.UserSerialItem();
                        break;
                    case SerialItemDataStyle.NewLine:
                        serialItem = new WelveVex.ScanDevice.Base.NewLineSerialItem();
                        break;
                    case SerialItemDataStyle.Number:
                        {
                            NumberSerialItemData numberSerialItemData = (NumberSerialItemData)serialItemData;
                            // All counter settings are copied one to one, including the optional
                            // current and end numbers with their enable flags.
                            WelveVex.ScanDevice.Base.NumberSerialItem numberSerialItem = new WelveVex.ScanDevice.Base.NumberSerialItem
                            {
                                StartNumber = numberSerialItemData.StartNumber,
                                CurrentNumber = numberSerialItemData.CurrentNumber,
                                EndNumber = numberSerialItemData.EndNumber,
                                FilterText = numberSerialItemData.FilterText,
                                FixedLength = numberSerialItemData.FixedLength,
                                Increment = numberSerialItemData.Increment,
                                IsCurrentNumberEnabled = numberSerialItemData.IsCurrentNumberEnabled,
                                IsEndNumberEnabled = numberSerialItemData.IsEndNumberEnabled,
                                IsRemoveLeadingZero = numberSerialItemData.IsRemoveLeadingZero,
                                NumarelRepresentation = numberSerialItemData.NumarelRepresentation,
                                RepeatCount = numberSerialItemData.RepeatCount
                            };
                            // Each of the three reset times keeps only its clock time and enabled
                            // flag, as built by CreateResetTime.
                            numberSerialItem.ResetTime1 = CreateResetTime(numberSerialItemData.ResetTime1);
                            numberSerialItem.ResetTime2 = CreateResetTime(numberSerialItemData.ResetTime2);
                            numberSerialItem.ResetTime3 = CreateResetTime(numberSerialItemData.ResetTime3);
                            serialItem = numberSerialItem;
                            break;
                        }
                    case SerialItemDataStyle.Date:
                        {
                            DateSerialItemData dateSerialItemData = (DateSerialItemData)serialItemData;
                            WelveVex.ScanDevice.Base.DateSerialItem dateSerialItem = new WelveVex.ScanDevice.Base.DateSerialItem
                            {
                                CodeFormat = dateSerialItemData.CodeFormat
                            };
                            int increment = dateSerialItemData.Increment;
                            // A date adjustment is applied only when it is enabled and the
                            // increment is above 0. Week with increment 2 calls AdjustWeek(2). An
                            // increment of 0 or less, or a modify style outside the four handled,
                            // leaves the date unadjusted.
                            if (dateSerialItemData.IsAdjustDateUsed)
                            {
                                if (increment > 0)
                                {
                                    DateCodeModifyStyle modifyStyle = dateSerialItemData.ModifyStyle;
                                    if (modifyStyle == DateCodeModifyStyle.Day)
                                    {
                                        dateSerialItem.AdjustDay(increment);
                                    }
                                    else if (modifyStyle == DateCodeModifyStyle.Week)
                                    {
                                        dateSerialItem.AdjustWeek(increment);
                                    }
                                    else if (modifyStyle == DateCodeModifyStyle.Month)
                                    {
                                        dateSerialItem.AdjustMonth(increment);
                                    }
                                    else if (modifyStyle == DateCodeModifyStyle.Year)
                                    {
                                        dateSerialItem.AdjustYear(increment);
                                    }
                                }
                            }
                            serialItem = dateSerialItem;
                            break;
                        }
                    case SerialItemDataStyle.Time:
                        {
                            TimeSerialItemData timeSerialItemData = (TimeSerialItemData)serialItemData;
                            // Time items carry only their code format, with no adjustment.
                            serialItem = new WelveVex.ScanDevice.Base.TimeSerialItem
                            {
                                CodeFormat = timeSerialItemData.CodeFormat
                            };
                            break;
                        }
                }
                if (serialItem != null)
                {
                    serialNumber.SerialItemList.Add(serialItem);
                }
            }
            return serialNumber;
        }
    }
}
