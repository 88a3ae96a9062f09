/*
 * Builds device script text for barcode, Data Matrix, dynamic text and raster image objects. Each
 * CreateScriptFor method casts the generic ScanCommand to its concrete command type and appends
 * formatted EC1000Strings templates to a StringBuilder the caller passes in, with the command's
 * VariableName as the first argument of each template. The barcode and text methods share
 * m_objectsWithInitialization, a dictionary of variable names already written, so a second command
 * with the same name adds nothing. Hatch pattern lines come from the two
 * GenerateHatchPatternScript overloads. All numbers are formatted with the invariant culture, and
 * most angles are converted from radians to degrees before being written.
 */
using System;
using System.Globalization;
using System.Text;

using Renbetix.Common.Session;

using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using WelveVex.ScanDevice.ScanInterface.ImageSensor;
using WelveVex.ScanDevice.ScanInterface.Proxies;

namespace WelveVex.ScanDevice.EC1000
{
    internal partial class ScriptGenerator
    {
        /// <summary>
        /// Appends the declaration and the full property list of a linear barcode object, at most
        /// once per variable name for the life of m_objectsWithInitialization.
        /// </summary>
        private void CreateScriptForBarcode(ScanCommand command, StringBuilder script)
        {
            // The command must really be a LinearBarcodeScanCommand: for any other type the
            // as-cast yields null and reading bc.VariableName throws a NullReferenceException.
            LinearBarcodeScanCommand bc = command as LinearBarcodeScanCommand;

            string variableName = bc.VariableName;
            // Guard against duplicate names: a later command that reuses a variable name appends
            // nothing, so the first command's values are the ones that end up in the script.
            if (!(m_objectsWithInitialization.ContainsKey(variableName)))
            {
                // Every object block opens with the shared function comment template. It is passed
                // through string.Format with no arguments, so any doubled braces in it come out as
                // single braces.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.FunctionCommentTemplate));

                // The barcode type is split into a main type value and a sub-type value. The main
                // value is written into the template directly, and both values go to
                // GetBarcodeTypeString to build the third argument.
                string barcodeType = GetBarcodeTypeValue(bc.BarcodeType);
                string subType = GetBarcodeTypeSubTypeValue(bc.BarcodeType);
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_1,
                    variableName,
                    barcodeType,
                    GetBarcodeTypeString(barcodeType, subType)));
                // A serial number variable takes the place of literal text. When
                // SerialNumberVariableName is non-empty, only the serial template with the
                // variable name is written and bc.Text is ignored. Otherwise the text is written
                // through GetRawValueForScript.
                if (!string.IsNullOrEmpty(bc.SerialNumberVariableName))
                {
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_SerialBarcode,
                        variableName));
                }
                else
                {
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_2,
                        variableName,
                        GetRawValueForScript(bc.Text)));
                }
                // Height and width are written as plain numbers. InvariantCulture keeps the
                // decimal separator a period on any machine, so 2.5 is written as "2.5" and never
                // "2,5".
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_3,
                    variableName,
                    bc.Height));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_4,
                    variableName,
                    bc.Width));

                // The hatch pattern lines go between the size lines and the location lines, so the
                // script keeps that order.
                GenerateHatchPatternScript(bc.HatchPattern, variableName, script);

                // X, Y and Z of the location each get their own template line, all with the same
                // variable name.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_7,
                    variableName,
                    bc.Location.X));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_8,
                    variableName,
                    bc.Location.Y));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_9,
                    variableName,
                    bc.Location.Z));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_5,
                    variableName,
                    GetRawValueForScript(bc.InvertImage)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_6,
                    variableName,
                    GetRawValueForScript(bc.QuietZone)));
                // The angle is held in radians and written in degrees as angle * 180 / π. For
                // example 0.7854 gives about 45, and π/2 gives 90.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_14,
                    variableName,
                    bc.Angle * 180 / (float)Math.PI));
                // PrintRatio is written unchanged, with no unit conversion.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_16,
                    variableName,
                    bc.PrintRatio));

                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_11,
                    variableName,
                    GetRawValueForScript(bc.MarkingOrder)));
                // The human readable text settings follow, all read from bc.HumanReadableData,
                // which must be non-null or this line throws.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_17,
                    variableName,
                    GetRawValueForScript(bc.HumanReadableData.ShowHumanReadableText)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_18,
                    variableName,
                    GetRawValueForScript(bc.HumanReadableData.MarkingOrder)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_19,
                    variableName,
                    bc.HumanReadableData.FontName));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_20,
                    variableName,
                    bc.HumanReadableData.HatchLineGap));
                // The hatch line angle of the human readable text is converted from radians to
                // degrees in the same way as the barcode angle.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_21,
                    variableName,
                    bc.HumanReadableData.HatchLineAngle * 180 / (float)Math.PI));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_22,
                    variableName,
                    bc.HumanReadableData.TextHeight));
                // The flag is negated before it is written. An auto-calculated text height writes
                // false and a manual height writes true. The margin flag on the next line works
                // the same way.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_23,
                    variableName,
                    GetRawValueForScript(!bc.HumanReadableData.AutoCalculateTextHeight)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_24,
                    variableName,
                    GetRawValueForScript(!bc.HumanReadableData.AutoCalculateTextMargin)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_25,
                    variableName,
                    GetRawValueForScript(bc.HumanReadableData.JustifyText)));
                // The four text margins are written in the order top, bottom, left, right, each as
                // a raw number.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_28_30,
                    variableName,
                    bc.HumanReadableData.TextMargin.TopMargin));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_28_31,
                    variableName,
                    bc.HumanReadableData.TextMargin.BottomMargin));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_28_32,
                    variableName,
                    bc.HumanReadableData.TextMargin.LeftMargin));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_28_33,
                    variableName,
                    bc.HumanReadableData.TextMargin.RightMargin));
                // The name is registered only after every line has been appended. The empty string
                // value is never read in these methods; only the key matters for the duplicate
                // guard.
                m_objectsWithInitialization.Add(variableName, "");
            }
        }

        /// <summary>
        /// Appends a Data Matrix object once per variable name, using the same guard and
        /// registration as the linear barcode. The command must be a DataMatrixBarcodeScanCommand.
        /// Compared with the linear barcode it writes no width, barcode type, print ratio or human
        /// readable text, and adds auto-expand, symbol size and format.
        /// </summary>
        private void CreateScriptForDataMatrix(ScanCommand command, StringBuilder script)
        {
            DataMatrixBarcodeScanCommand bc = command as DataMatrixBarcodeScanCommand;

            string variableName = bc.VariableName;
            if (!(m_objectsWithInitialization.ContainsKey(variableName)))
            {
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.FunctionCommentTemplate));

                // The Data Matrix declaration takes only the variable name. The linear barcode
                // declaration also carries type strings.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DataMatrix_1, 
                    variableName));
                // This is the same serial-number choice as in the linear barcode with the branches
                // swapped, so the output is the same. Empty or null SerialNumberVariableName
                // writes the literal text.
                if (string.IsNullOrEmpty(bc.SerialNumberVariableName))
                {
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_2,
                        variableName,
                        GetRawValueForScript(bc.Text)));
                }
                else
                {
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_SerialBarcode,
                        variableName));
                }
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_3,
                    variableName,
                    bc.Height));
                // The hatch pattern is written here, right after the height. The same HatchPattern
                // is passed again to GenerateHatchPatternAndDirectionScript at the end of the
                // block.
                GenerateHatchPatternScript(bc.HatchPattern, variableName, script);
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_34,
                    variableName,
                    GetRawValueForScript(bc.AutoExpand)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_5,
                    variableName,
                    GetRawValueForScript(bc.InvertImage)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_6,
                    variableName,
                    GetRawValueForScript(bc.QuietZone)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_7,
                    variableName,
                    bc.Location.X));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_8,
                    variableName,
                    bc.Location.Y));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_9,
                    variableName,
                    bc.Location.Z));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_14,
                    variableName,
                    bc.Angle * 180 / (float)Math.PI));                
                // The size and format enums are written through ScriptFieldAttribute.GetName, not
                // through ToString.
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DataMatrix_4,
                    variableName,
                    ScriptFieldAttribute.GetName(bc.DataMatrixSize)));                
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DataMatrix_5,
                    variableName,
                    ScriptFieldAttribute.GetName(bc.DataMatrixFormat)));
                script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_11,
                    variableName,
                    GetRawValueForScript(bc.MarkingOrder)));

                // The hatching direction and the hatch line direction are handed, together with
                // the pattern, to the combined helper. Its lines are the last ones before the name
                // is registered.
                GenerateHatchPatternAndDirectionScript(bc.HatchPattern, bc.HatchingDirection, bc.HatchLineDirection, variableName, script);

                m_objectsWithInitialization.Add(variableName, "");
            }
        }

        /// <summary>
        /// Appends a dynamic arc text object. It is skipped when DefaultText is null or empty: no
        /// lines are written and the name is not registered, so a later command with the same name
        /// and non-empty text still produces the block.
        /// </summary>
        private void CreateScriptForDynamicTextArc(ScanCommand command, StringBuilder script)
        {
            // The command must be a DynamicArcTextScanCommand; any other type gives null here and
            // a NullReferenceException on the next line.
            DynamicArcTextScanCommand bc = command as DynamicArcTextScanCommand;
            if (!String.IsNullOrEmpty(bc.DefaultText))
            {
                string variableName = bc.VariableName;
                // Within the text check, the same duplicate-name guard applies as for barcodes.
                if (!(m_objectsWithInitialization.ContainsKey(variableName)))
                {
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.FunctionCommentTemplate));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_1,
                        bc.VariableName));
                    // When no serial number variable is set, DefaultText is written through
                    // GetRawValueForScript. Otherwise the serial template with only the variable
                    // name is written.
                    if (string.IsNullOrEmpty(bc.SerialNumberVariableName))
                    {
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_2,
                            variableName,
                            GetRawValueForScript(bc.DefaultText)));
                    }
                    else
                    {
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_3,
                            variableName));
                    }
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_4,
                        variableName,
                        bc.FontName));
                    // The arc is placed by its center X and Y.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_5,
                        variableName,
                        bc.Center.X));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_6,
                        variableName,
                        bc.Center.Y));
                    // Elevation uses the raster text template DynamicTextRaster_9, the same one
                    // the raster text method uses for Location.Z.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_9,
                        variableName,
                        bc.Elevation));
                    // The Boolean settings for direction and variable tag evaluation are formatted
                    // through GetRawValueForScript.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_7,
                        variableName,
                        GetRawValueForScript(bc.Clockwise)));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_8,
                        variableName,
                        GetRawValueForScript(bc.EvaluateVariableTags)));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_9,
                        variableName,
                        bc.InterCharacterGap));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_10,
                        variableName,
                        bc.Radius));
                    // The text alignment enum goes through ScriptFieldAttribute.GetName, like the
                    // Data Matrix size and format.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_11,
                        variableName,
                        ScriptFieldAttribute.GetName(bc.TextAlign)));
                    // The start angle is converted from radians to degrees. For example π gives
                    // 180 and π/6 gives about 30.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_12,
                        variableName,
                        bc.StartAngle * 180 / (float)Math.PI));
                    // Text height and dot duration reuse the raster text templates, so arc and
                    // raster text write these two settings in the same form.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_17,
                        variableName,
                        bc.TextHeight));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_18,
                        variableName,
                        bc.DotDurationInMicroseconds));

                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_11,
                        variableName,
                        GetRawValueForScript(bc.MarkingOrder)));

                    // The first six entries of the transformation matrix are written as one
                    // brace-enclosed list. The doubled braces in the inner format give literal
                    // braces, so entries 1, 0, 0, 1, 5, 10 become "{1, 0, 0, 1, 5, 10}". The
                    // invariant culture keeps a value like 0.5 from using a comma that would clash
                    // with the list separators. Fewer than six entries throws an
                    // IndexOutOfRangeException.
                    float[] elements = bc.TransformationMatrix.Elements;
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_14,
                        variableName,
                        string.Format(CultureInfo.InvariantCulture, "{{{0}, {1}, {2}, {3}, {4}, {5}}}",
                            elements[0], elements[1], elements[2], elements[3], elements[4], elements[5])));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_17,
                        variableName,
                        bc.ScaleX));
                    // Only one hatch description is written. IsPrimitiveLineHatchPatternSet picks
                    // the single HatchPattern, otherwise HatchPatternList is used. Each call binds
                    // to the GenerateHatchPatternScript overload that matches the static type of
                    // the argument.
                    if (bc.IsPrimitiveLineHatchPatternSet)
                    {
                        GenerateHatchPatternScript(bc.HatchPattern, variableName, script);
                    }
                    else
                    {
                        GenerateHatchPatternScript(bc.HatchPatternList, variableName, script);
                    }
                    // The name is registered after the hatch lines, so the whole block counts as
                    // one initialization.
                    m_objectsWithInitialization.Add(variableName, "");
                }
            }
        }

        /// <summary>
        /// Appends a dynamic raster text object with the same DefaultText check and name guard as
        /// the arc text. The command must be a DynamicTextScanCommand. It reuses the arc text
        /// templates for the text, font, tag evaluation and gap, and adds location X, Y and Z,
        /// scale X and Y, rotation and reference position.
        /// </summary>
        private void CreateScriptForDynamicTextRaster(ScanCommand command, StringBuilder script)
        {
            DynamicTextScanCommand bc = command as DynamicTextScanCommand;
            if (!String.IsNullOrEmpty(bc.DefaultText))
            {
                string variableName = bc.VariableName;
                if (!(m_objectsWithInitialization.ContainsKey(variableName)))
                {
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.FunctionCommentTemplate));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_1,
                        bc.VariableName));
                    // This is the same serial-number choice as for the arc text, using the same
                    // DynamicArcText_2 and DynamicArcText_3 templates.
                    if (string.IsNullOrEmpty(bc.SerialNumberVariableName))
                    {
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_2,
                            variableName,
                            GetRawValueForScript(bc.DefaultText)));
                    }
                    else
                    {
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_3,
                            variableName));
                    }
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_4,
                        variableName,
                        bc.FontName));
                    // Raster text is placed by Location, not by a center point. Z goes through
                    // DynamicTextRaster_9, the template the arc text uses for elevation.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_5,
                        variableName,
                        bc.Location.X));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_6,
                        variableName,
                        bc.Location.Y));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_9,
                        variableName,
                        bc.Location.Z));
                    // Horizontal and vertical scale are written separately. The arc text writes
                    // only ScaleX.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_7,
                        variableName,
                        bc.ScaleX));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_8,
                        variableName,
                        bc.ScaleY));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_8,
                        variableName,
                        GetRawValueForScript(bc.EvaluateVariableTags)));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_9,
                        variableName,
                        bc.InterCharacterGap));
                    // The rotation angle is converted from radians to degrees. For example π/2
                    // gives 90.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_16,
                        variableName,
                        bc.RotationAngle * 180 / (float)Math.PI));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_17,
                        variableName,
                        bc.TextHeight));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_18,
                        variableName,
                        bc.DotDurationInMicroseconds));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_11,
                        variableName,
                        GetRawValueForScript(bc.MarkingOrder)));

                    // The reference position is written after the marking order, through
                    // ScriptFieldAttribute.GetName.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicTextRaster_4,
                        bc.VariableName,
                        ScriptFieldAttribute.GetName(bc.ReferencePosition)));
                    // The matrix is formatted the same way as for arc text: six entries in a brace
                    // list, and at least six must exist.
                    float[] elements = bc.TransformationMatrix.Elements;
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicArcText_14,
                        variableName,
                        string.Format(CultureInfo.InvariantCulture, "{{{0}, {1}, {2}, {3}, {4}, {5}}}",
                            elements[0], elements[1], elements[2], elements[3], elements[4], elements[5])));
                    // As for arc text, the flag picks either the single line hatch pattern or the
                    // pattern list, and only one of them is written.
                    if (bc.IsPrimitiveLineHatchPatternSet)
                    {
                        GenerateHatchPatternScript(bc.HatchPattern, variableName, script);
                    }
                    else
                    {
                        GenerateHatchPatternScript(bc.HatchPatternList, variableName, script);
                    }
                    m_objectsWithInitialization.Add(variableName, "");
                }
            }
        }

        /// <summary>
        /// Appends a dynamic raster image object. The command must be a
        /// DynamicRasterImageScanCommand. This method has no DefaultText check and no lookup in
        /// m_objectsWithInitialization, and it never registers the name, so every call appends a
        /// complete block.
        /// </summary>
        private void CreateScriptForDynamicRasterImage(ScanCommand command, StringBuilder script)
        {
            DynamicRasterImageScanCommand bc = command as DynamicRasterImageScanCommand;

            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.FunctionCommentTemplate));

            string variableName = bc.VariableName;
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_Declaration,
                variableName));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_LocationX,
                variableName,
                bc.Location.X));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_LocationY,
                variableName,
                bc.Location.Y));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_LocationZ,
                variableName,
                bc.Location.Z));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_Angle,
                variableName,
                bc.Angle));
            // The horizontal and vertical dot densities, the height and the width are each written
            // as a raw number on their own line.
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_DotsPerUnitLengthHorizontal,
                variableName,
                bc.DotsPerUnitLengthHorizontal));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_DotsPerUnitLengthVertical,
                variableName,
                bc.DotsPerUnitLengthVertical));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_Height,
                variableName,
                bc.Height));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_Width,
                variableName,
                bc.Width));
            // The raster line offsets in X and Y follow the size lines.
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_LineOffsetX,
                variableName,
                bc.RasterLineOffsetX));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_LineOffsetY,
                variableName,
                bc.RasterLineOffsetY));
            // LeadPixelsColor is formatted by string.Format with the invariant culture, using
            // whatever text its type produces.
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.DynamicRasterImage_LeadPixelsColor,
                variableName, 
                bc.LeadPixelsColor));
            // The remaining settings come from helpers called in a fixed order: marking order,
            // hatch pattern, marking properties, algorithm, then image data. Each helper gets the
            // same builder and command, so its lines follow the properties above in this order.
            SetRasterMarkingOrder(script, bc);
            GenerateDynamicRasterHatchPattern(script, bc);
            SetRasterMarkingProperties(script, bc);
            SetRasterImagesAlgorithm(script, bc);
            SetRasterImageData(script, bc);
        }

        /// <summary>
        /// Writes the type line and the parameter lines of a barcode hatch pattern. The branch is
        /// chosen by BarcodeHatchPatternType, and the pattern is then cast with as to the matching
        /// subclass. If the enum and the runtime type do not match, the cast gives null and reading
        /// a parameter throws. A type outside the five cases appends nothing.
        /// </summary>
        private void GenerateHatchPatternScript(SciBarcodeHatchPattern hatchPattern, string variableName, StringBuilder script)
        {
            switch (hatchPattern.BarcodeHatchPatternType)
            {
                // Dot pattern: the type line is followed by the dot duration.
                case SciBarcodeHatchPatternType.Dot:
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeDot,
                        variableName));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_DotDuration,
                        variableName,
                        (hatchPattern as SciDotBarcodeHatchPattern).DotDuration));
                    break;
                // Helix pattern: the type line is followed by the line spacing.
                case SciBarcodeHatchPatternType.Helix:
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeHelix,
                        variableName));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_LineSpace,
                        variableName,
                        (hatchPattern as SciHelixBarcodeHatchPattern).LineSpace));
                    break;
                case SciBarcodeHatchPatternType.Line:
                    {
                        // Line pattern: Vertical, Serpentine and MergeCells together pick the type
                        // template. For example Vertical true, Serpentine false and MergeCells
                        // true writes VerticalStaggeredDouble followed by the merge cells line.
                        SciLineBarcodeHatchPattern lineHatchPattern =
                            hatchPattern as SciLineBarcodeHatchPattern;
                        // In the vertical branch, MergeCells picks the double template and then
                        // adds the merge cells line. Without MergeCells, only the serpentine or
                        // staggered type line is written.
                        if (lineHatchPattern.Vertical)
                        {
                            if (lineHatchPattern.Serpentine)
                            {
                                if (lineHatchPattern.MergeCells)
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeVerticalSerpentineDouble,
                                        variableName));
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternMergeCells,
                                        variableName));
                                }
                                else
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeVerticalSerpentine,
                                        variableName));
                                }
                            }
                            else
                            {
                                if (lineHatchPattern.MergeCells)
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeVerticalStaggeredDouble,
                                        variableName));
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternMergeCells,
                                        variableName));
                                }
                                else
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeVerticalStaggered,
                                        variableName));
                                }
                            }
                        }
                        else
                        {
                            // In the horizontal branch without MergeCells, Serpentine true writes
                            // HorizontalSerpentine and false writes HorizontalStaggered.
                            if (lineHatchPattern.Serpentine)
                            {
                                if (lineHatchPattern.MergeCells)
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeVerticalSerpentineDouble,
                                        variableName));
                                }
                                else
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeHorizontalSerpentine,
                                        variableName));
                                }
                            }
                            else
                            {
                                if (lineHatchPattern.MergeCells)
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeVerticalStaggeredDouble,
                                        variableName));
                                }
                                else
                                {
                                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeHorizontalStaggered,
                                        variableName));
                                }
                            }
                        }
                        // The line spacing is appended for every line variant, after the type line
                        // and any merge cells line.
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_LineSpace,
                            variableName,
                            lineHatchPattern.LineSpace));
                    }
                    break;
                case SciBarcodeHatchPatternType.Circle:
                    // Circle pattern: the type line is followed by the circle radius.
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeCircle,
                        variableName));
                    script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_CircleRadius,
                        variableName,
                        (hatchPattern as SciCircleBarcodeHatchPattern).CircleRadius));
                    break;
                case SciBarcodeHatchPatternType.DotCircle:
                    {
                        // Dot-circle pattern: the type line is followed by the dot duration, the
                        // circle radius and the dots per circle, in that order. It reuses the
                        // parameter templates of the dot and circle patterns.
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_PatternTypeDotCircle,
                            variableName));
                        SciDotCircleBarcodeHatchPattern dotCirclePattern = hatchPattern as SciDotCircleBarcodeHatchPattern;
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_DotDuration,
                                                                    variableName,
                                                                    dotCirclePattern.DotDuration));
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_CircleRadius,
                            variableName,
                            dotCirclePattern.CircleRadius));
                        script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.BarcodeTemplate_12_DotsPerCircle,
                            variableName,
                            dotCirclePattern.DotsPerCircle));
                    }
                    break;
            }
        }

        /// <summary>
        /// This overload takes a LineHatchPattern and always writes four lines: style, line
        /// spacing, angle and repeat count. Unlike the barcode overload, it has no switch on a
        /// pattern type.
        /// </summary>
        private void GenerateHatchPatternScript(LineHatchPattern hatchPattern, string variableName, StringBuilder script)
        {
            // The style is written with its ToString text, not through
            // ScriptFieldAttribute.GetName.
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.HatchPattern_0,
                variableName,
                hatchPattern.Style.ToString()));
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.HatchPattern_1,
                variableName,
                hatchPattern.LineSpace));
            // The hatch angle is converted from radians to degrees. For example π/4 gives 45 and 0
            // stays 0.
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.HatchPattern_2,
                variableName,
                hatchPattern.Angle * 180 / (float)Math.PI));
            // The repeat count is written unchanged as the last hatch line.
            script.Append(string.Format(CultureInfo.InvariantCulture, EC1000Strings.HatchPattern_3,
                variableName,
                hatchPattern.RepeatCount));
        }
    }
}
