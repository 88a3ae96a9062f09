/*
 * Writes script text into a StringBuilder that declares and configures dynamic text objects,
 * dynamic raster image objects and their hatch settings, for use in job data.
 * InitializeDynamicText writes one text object's properties and then hands hatching to
 * AppendTextHatchPattern for a single line pattern, or to AppendTextHatchPatternList for a list of
 * patterns, each of which becomes its own named object attached to the text.
 * InitializeDynamicRasterImage writes a raster image's base properties and then calls a fixed
 * sequence of Set helpers on the same builder. AppendBarcodeHatchPattern maps a barcode hatch type
 * and its flags to a style line plus that style's parameters. Text declarations share the
 * dynamicShapes dictionary, which records each emitted variable name so that name is written once.
 * Angles stored in radians are converted to degrees as they are written, and every number is
 * formatted with the invariant culture.
 */
namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using WelveVex.ScanDevice.LightningII.Job;
    using WelveVex.ScanDevice.ScanInterface;
    using WelveVex.ScanDevice.ScanInterface.Command;

    using Lorderia.Hardware.ScanDevice.ScanInterface;

    internal partial class JobDataCreator
    {
        /// <summary>
        /// Callers must pass a DynamicTextScanCommand. With any other type the as cast gives null
        /// and the DefaultText read throws. The method writes nothing at all when DefaultText is
        /// null or empty, or when the variable name is already in dynamicShapes.
        /// </summary>
        private void InitializeDynamicText(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            DynamicTextScanCommand dynTextScanCommand = scanCommand as DynamicTextScanCommand;
            // A null or empty DefaultText skips the whole block, hatch settings included, and
            // leaves dynamicShapes unchanged. A later command with the same variable name and a
            // non-empty text can therefore still declare it.
            if (string.IsNullOrEmpty(dynTextScanCommand.DefaultText) == false)
            {
                string variableName = dynTextScanCommand.VariableName;
                // dynamicShapes is used here only as a set of declared names, since the stored
                // value is always string.Empty. If a second command arrives with the same
                // VariableName it adds no script, so the first command's properties are the ones
                // that stay in effect.
                if (!this.dynamicShapes.ContainsKey(variableName))
                {
                    // The format string has no placeholders, so this appends a bare newline that
                    // separates this block from the script already in the builder.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\n"));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}=Text.Horizontal()\n", dynTextScanCommand.VariableName));

                    // When a serial number variable name is set, the text starts as the empty
                    // literal '' instead of DefaultText. DefaultText is still required to be
                    // non-empty by the outer check for the declaration to be written at all.
                    if (string.IsNullOrEmpty(dynTextScanCommand.SerialNumberVariableName))
                    {
                        // DefaultText goes through GenerateLuaDelimitString rather than the plain
                        // single quotes used for Font on the next line.
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Text={1}\n", variableName, GenerateLuaDelimitString(dynTextScanCommand.DefaultText)));
                    }
                    else
                    {
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Text = ''\n", variableName));
                    }
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Font='{1}'\n", variableName, dynTextScanCommand.FontName));
                    // Location.Z is written as Elevation. The invariant culture keeps a decimal
                    // point in the output whatever the machine locale is, so 1.5 is written as 1.5
                    // and not 1,5, which would split the value in the assignment.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.X={1}\n", variableName, dynTextScanCommand.Location.X));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Y={1}\n", variableName, dynTextScanCommand.Location.Y));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Elevation={1}\n", variableName, dynTextScanCommand.Location.Z));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ScaleX={1}\n", variableName, dynTextScanCommand.ScaleX));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ScaleY={1}\n", variableName, dynTextScanCommand.ScaleY));
                    // The bool is turned into script text by this class's ToString overload, not
                    // by bool.ToString.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.EvaluateVariableTags={1}\n", variableName, ToString(dynTextScanCommand.EvaluateVariableTags)));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CharacterGap={1}\n", variableName, dynTextScanCommand.InterCharacterGap));
                    // RotationAngle is stored in radians and written in degrees. For example, π/2
                    // gives (π/2)·180/π = 90, so the line reads "T.Angle=90" for a variable T,
                    // give or take float rounding.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Angle={1}\n", variableName, dynTextScanCommand.RotationAngle * 180f / (float)Math.PI));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Height={1}\n", variableName, dynTextScanCommand.TextHeight));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.dotduration={1}\n", variableName, dynTextScanCommand.DotDurationInMicroseconds));
                    // MarkingOrder goes through GetMarkingOrder. On the next line,
                    // ReferencePosition is written as the name that ScriptFieldAttribute.GetName
                    // returns, not as its enum name.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(dynTextScanCommand.MarkingOrder)));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.referencepositionstyle = {1}\n", variableName,
                        WelveVex.ScanDevice.Base.ScriptFieldAttribute.GetName(dynTextScanCommand.ReferencePosition)));

                    // Only Elements[0] through Elements[5] are read. They are written in index
                    // order inside braces with no spaces, so elements 1,0,0,1,0,0 give
                    // "{1,0,0,1,0,0}". Each one is formatted with the invariant culture, because
                    // the string concatenation does not go through string.Format's provider.
                    float[] transformationValue = dynTextScanCommand.TransformationMatrix.Elements;
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.transformationmatrix = {1}\n", variableName,
                        "{" + transformationValue[0].ToString(CultureInfo.InvariantCulture) + "," + transformationValue[1].ToString(CultureInfo.InvariantCulture) + "," + transformationValue[2].ToString(CultureInfo.InvariantCulture) + "," +
                        transformationValue[3].ToString(CultureInfo.InvariantCulture) + "," + transformationValue[4].ToString(CultureInfo.InvariantCulture) + "," + transformationValue[5].ToString(CultureInfo.InvariantCulture) + "}"));

                    // The flag chooses between the single LineHatchPattern, written as Hatch.*
                    // properties on the text, and HatchPatternList, where each pattern is written
                    // as a separate object. Only one of the two is written for any text.
                    if (dynTextScanCommand.IsPrimitiveLineHatchPatternSet)
                    {
                        this.AppendTextHatchPattern(dynTextScanCommand.HatchPattern, variableName, scriptBuilder);
                    }
                    else
                    {
                        this.AppendTextHatchPatternList(dynTextScanCommand.HatchPatternList, variableName, scriptBuilder);
                    }
                    // The name is recorded only after the whole declaration has been appended.
                    // Only calls that actually wrote the block register it.
                    this.dynamicShapes.Add(variableName, string.Empty);
                }
            }
        }

        /// <summary>
        /// Unlike dynamic text, this method does no duplicate check and has no empty-input guard,
        /// so each call writes a new declaration and reassigns the variable. Angle is written
        /// exactly as stored, with no radian-to-degree conversion, unlike the text angles above.
        /// The as cast requires a DynamicRasterImageScanCommand, or the VariableName read throws.
        /// </summary>
        private void InitializeDynamicRasterImage(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            DynamicRasterImageScanCommand dynamicRasterImageScanCommand = scanCommand as DynamicRasterImageScanCommand;
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\n"));

            string variableName = dynamicRasterImageScanCommand.VariableName;
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = shapes.RasterImage()\n", variableName));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.X= {1}\n", variableName, dynamicRasterImageScanCommand.Location.X));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Y = {1}\n", variableName, dynamicRasterImageScanCommand.Location.Y));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Elevation = {1}\n", variableName, dynamicRasterImageScanCommand.Location.Z));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Angle = {1}\n", variableName, dynamicRasterImageScanCommand.Angle));
            // The two resolution values are written to properties named dpihorizontal and
            // dpiVertical, taken from the dots-per-unit-length fields as they are.
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.dpihorizontal = {1}\n", variableName, dynamicRasterImageScanCommand.DotsPerUnitLengthHorizontal));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.dpiVertical = {1}\n", variableName, dynamicRasterImageScanCommand.DotsPerUnitLengthVertical));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Height = {1}\n", variableName, dynamicRasterImageScanCommand.Height));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Width = {1}\n", variableName, dynamicRasterImageScanCommand.Width));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RasterLineOffsetX = {1}\n", variableName, dynamicRasterImageScanCommand.RasterLineOffsetX));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RasterLineOffsetY = {1}\n", variableName, dynamicRasterImageScanCommand.RasterLineOffsetY));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LeadPixelsColor = {1}\n", variableName, dynamicRasterImageScanCommand.LeadPixelsColor));

            // These helpers run after the base properties, in this fixed order. Each one appends
            // its own lines for the same command to the same builder, so the image's script stays
            // one contiguous block.
            SetRasterScaningDirection(scriptBuilder, dynamicRasterImageScanCommand);
            SetSkippingColorRanges(scriptBuilder, dynamicRasterImageScanCommand);
            SetEnergyProfile(scriptBuilder, dynamicRasterImageScanCommand);
            SetPixelModulation(scriptBuilder, dynamicRasterImageScanCommand);
            SetNonProgressiveMarkingMode(scriptBuilder, dynamicRasterImageScanCommand);
        }

        /// <summary>
        /// The switch trusts BarcodeHatchPatternType to match the object's runtime type. Each case
        /// casts with as, so a mismatch gives null and the property read throws. A type not listed
        /// reaches default and appends nothing, not even a hatchstyle line.
        /// </summary>
        private void AppendBarcodeHatchPattern(SciBarcodeHatchPattern barcodeHatchPattern, string variableName, StringBuilder scriptBuilder)
        {
            switch (barcodeHatchPattern.BarcodeHatchPatternType)
            {
                // The Dot style writes only the style and the dot duration. No spacing or radius
                // values are written for it.
                case SciBarcodeHatchPatternType.Dot:
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.dot\n", variableName));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.dotduration = {1}\n", variableName,
                        (barcodeHatchPattern as SciDotBarcodeHatchPattern).DotDuration));
                }
                break;

                case SciBarcodeHatchPatternType.Helix:
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.helix\n", variableName));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.linespace = {1}\n", variableName,
                        (barcodeHatchPattern as SciHelixBarcodeHatchPattern).LineSpace));
                }
                break;

                case SciBarcodeHatchPatternType.Line:
                {
                    var lineHatchPattern = barcodeHatchPattern as SciLineBarcodeHatchPattern;
                    // Vertical, Serpentine and MergeCells give eight combinations that map to six
                    // style names. The two merge-cells styles carry no direction, so the vertical
                    // branches add HatchingAngle = 90 and the horizontal branches leave the angle
                    // unwritten. For example, Vertical=true, Serpentine=false and MergeCells=true
                    // write MergeCellsUniDirectional followed by HatchingAngle = 90.
                    if (lineHatchPattern.Vertical)
                    {
                        if (lineHatchPattern.Serpentine)
                        {
                            if (lineHatchPattern.MergeCells)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.MergeCellsSerpentine\n", variableName));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.HatchingAngle = 90\n", variableName));
                            }
                            else
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.verticalserpentine\n", variableName));
                            }
                        }
                        else
                        {
                            if (lineHatchPattern.MergeCells)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.MergeCellsUniDirectional\n", variableName));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.HatchingAngle = 90\n", variableName));
                            }
                            else
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.vertical\n", variableName));
                            }
                        }
                    }
                    else
                    {
                        // In the horizontal branch, merge-cells styles get no HatchingAngle line.
                        // Any angle the barcode already had is therefore not overwritten here.
                        if (lineHatchPattern.Serpentine)
                        {
                            if (lineHatchPattern.MergeCells)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.MergeCellsSerpentine\n", variableName));
                            }
                            else
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.horizontalserpentine\n", variableName));
                            }
                        }
                        else
                        {
                            if (lineHatchPattern.MergeCells)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.MergeCellsUniDirectional\n", variableName));
                            }
                            else
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.horizontal\n", variableName));
                            }
                        }
                    }

                    // linespace is appended after whichever of the six style lines was chosen, so
                    // every Line variant ends with its spacing.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.linespace = {1}\n", variableName, lineHatchPattern.LineSpace));
                }
                break;

                case SciBarcodeHatchPatternType.Circle:
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.circle\n", variableName));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.circleradius = {1}\n", variableName,
                        (barcodeHatchPattern as SciCircleBarcodeHatchPattern).CircleRadius));
                }
                break;

                // The DotCircle style writes three parameters from one cast. DotsPerCircle goes
                // out under the script name dotcountpercell.
                case SciBarcodeHatchPatternType.DotCircle:
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.circlewithdot\n", variableName));
                    var circlebarcodehatchpattern = barcodeHatchPattern as SciDotCircleBarcodeHatchPattern;
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.dotduration = {1}\n", variableName, circlebarcodehatchpattern.DotDuration));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.circleradius = {1}\n", variableName, circlebarcodehatchpattern.CircleRadius));
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.dotcountpercell = {1}\n", variableName, circlebarcodehatchpattern.DotsPerCircle));
                }
                break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes a single line hatch as properties of the text's own Hatch member, not as a
        /// separate object. Style goes out by its enum name. Angle is converted from radians to
        /// degrees, so π/4 becomes 45.
        /// </summary>
        private void AppendTextHatchPattern(LineHatchPattern hatchPattern, string varName, StringBuilder scriptBuilder)
        {
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hatch.Style = LineHatchStyle.{1}\n", varName, hatchPattern.Style.ToString()));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hatch.LineSpace = {1}\n", varName, hatchPattern.LineSpace));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hatch.Angle = {1}\n", varName, hatchPattern.Angle * 180f / (float)Math.PI));
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hatch.RepeatCount = {1}\n", varName, hatchPattern.RepeatCount));
        }

        /// <summary>
        /// Each supported pattern becomes its own object named text_Kind_N, gets its properties,
        /// and is attached with AddHatchPattern. N starts at 1 and rises only when a pattern is
        /// attached, so skipped styles leave no gaps. For example, on text T1 the list [Line,
        /// unsupported, Helix] yields T1_Line_1 and T1_Helix_2.
        /// </summary>
        private void AppendTextHatchPatternList(ReadOnlyCollection<Base.HatchPattern> hatchPatternList, string textVarName, StringBuilder scriptBuilder)
        {
            int graphicHatchPatternCounter = 1;
            bool hatchPatternAddFlag = false;
            string textHatchVarName = string.Empty;

            // Hatch.LineSpace = 0 is written before any pattern. When the list is empty, it is the
            // only line this method emits.
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hatch.LineSpace = 0\n", textVarName));

            foreach (Base.HatchPattern item in hatchPatternList)
            {
                switch (item.Style)
                {
                    case Base.HatchingStyle.Line:
                    {
                        var hatchPatternLine = (Base.HatchPatternLine)item;
                        // A pattern without incremental rotation becomes a Line object with one
                        // fixed Angle. With incremental rotation it becomes an Incremental object,
                        // which takes StartAngle, IncrementAngle and IncrementStepCount instead.
                        // Both kinds share the line style, gap, base point, border and corner
                        // properties.
                        if (hatchPatternLine.IsIncrementalRotationEnabled == false)
                        {
                            // The name embeds the text variable and the counter, so patterns under
                            // different texts or at different positions never share a script
                            // variable.
                            string varName = string.Format(CultureInfo.InvariantCulture, "{0}_Line_{1}", textVarName, graphicHatchPatternCounter);
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = Shapes.HatchPattern.Line()\n", varName));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LineHatchStyle = LineHatchStyle.{1}\n", varName, this.GetLineStyleText(hatchPatternLine.LineStyle)));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LineGap = {1}\n", varName, hatchPatternLine.Spacing));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.BaseX = {1}\n", varName, hatchPatternLine.BaseX));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.BaseY = {1}\n", varName, hatchPatternLine.BaseY));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Bordergap = {1}\n", varName, hatchPatternLine.BorderGap));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.BorderGapDirection = BorderGapDirection.{1}\n", varName, hatchPatternLine.BorderGapDirection.ToString()));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CornerStyle = CornerStyle.{1}\n", varName, hatchPatternLine.CornerStyle.ToString()));
                            // The script's IncludeBorder property takes the WithOffset value,
                            // passed through the bool ToString helper.
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.IncludeBorder = {1}\n", varName, ToString(hatchPatternLine.WithOffset)));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Angle = {1}\n", varName, hatchPatternLine.Angle * 180f / (float)Math.PI));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RepeatCount = {1}\n", varName, hatchPatternLine.IndividualHatchLineRepeatCount));
                            textHatchVarName = varName;
                            hatchPatternAddFlag = true;
                        }
                        else
                        {
                            string varName = string.Format(CultureInfo.InvariantCulture, "{0}_IncrementalLine_{1}", textVarName, graphicHatchPatternCounter);
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = Shapes.HatchPattern.Incremental()\n", varName));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LineHatchStyle = LineHatchStyle.{1}\n", varName, this.GetLineStyleText(hatchPatternLine.LineStyle)));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LineGap = {1}\n", varName, hatchPatternLine.Spacing));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.BaseX = {1}\n", varName, hatchPatternLine.BaseX));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.BaseY = {1}\n", varName, hatchPatternLine.BaseY));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Bordergap = {1}\n", varName, hatchPatternLine.BorderGap));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.BorderGapDirection = BorderGapDirection.{1}\n", varName, hatchPatternLine.BorderGapDirection.ToString()));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CornerStyle = CornerStyle.{1}\n", varName, hatchPatternLine.CornerStyle.ToString()));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.IncludeBorder = {1}\n", varName, ToString(hatchPatternLine.WithOffset)));
                            // Both incremental angles are stored in radians and written in
                            // degrees. For example, a start of 0 and a step of π/6 write
                            // StartAngle = 0 and IncrementAngle = 30.
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.StartAngle = {1}\n", varName, hatchPatternLine.IncrementalStartAngle * 180f / (float)Math.PI));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.IncrementAngle = {1}\n", varName, hatchPatternLine.IncrementalStepAngle * 180f / (float)Math.PI));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.IncrementStepCount = {1}\n", varName, hatchPatternLine.IncrementalStepCount));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RepeatCount = {1}\n", varName, hatchPatternLine.IndividualHatchLineRepeatCount));
                            textHatchVarName = varName;
                            hatchPatternAddFlag = true;
                        }
                        break;
                    }

                    case Base.HatchingStyle.OffsetFill:
                    {
                        string varName = string.Format(CultureInfo.InvariantCulture, "{0}_OffsetFill_{1}", textVarName, graphicHatchPatternCounter);
                        var hatchPatternOffset = (Base.HatchPatternOffset)item;

                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = Shapes.HatchPattern.OffSet()\n", varName));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CornerStyle = CornerStyle.{1}\n", varName, hatchPatternOffset.CornerStyle.ToString()));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.OffsetGap = {1}\n", varName, hatchPatternOffset.OffsetGap));
                        // OffsetStyle goes through GetOffsetStyleText, which renames two of its
                        // values. CornerStyle, by contrast, is written by its enum name.
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.OffsetStyle = OffsetStyle.{1}\n", varName, this.GetOffsetStyleText(hatchPatternOffset.OffsetStyle)));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RepeatCount = {1}\n", varName, hatchPatternOffset.IndividualHatchLineRepeatCount));
                        textHatchVarName = varName;
                        hatchPatternAddFlag = true;
                        break;
                    }

                    case Base.HatchingStyle.OffsetInOut:
                    {
                        string varName = string.Format(CultureInfo.InvariantCulture, "{0}_OffsetInOut_{1}", textVarName, graphicHatchPatternCounter);
                        var hatchPatternOffsetInOut = (Base.HatchPatternOffsetInOut)item;
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = Shapes.HatchPattern.OffsetInOut()\n", varName));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CornerStyle = CornerStyle.{1}\n", varName, hatchPatternOffsetInOut.CornerStyle.ToString()));
                        // The inside and outside offset count and gap are written as four separate
                        // properties with the script's InSide and OutSide spelling.
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.InSideOffsetCount = {1}\n", varName, hatchPatternOffsetInOut.InsideOffsetCount));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.InSideOffsetGap = {1}\n", varName, hatchPatternOffsetInOut.InsideOffsetGap));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.OutSideOffsetCount = {1}\n", varName, hatchPatternOffsetInOut.OutsideOffsetCount));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.OutSideOffsetGap = {1}\n", varName, hatchPatternOffsetInOut.OutsideOffsetGap));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RepeatCount = {1}\n", varName, hatchPatternOffsetInOut.IndividualHatchLineRepeatCount));
                        textHatchVarName = varName;
                        hatchPatternAddFlag = true;
                        break;
                    }

                    case Base.HatchingStyle.Helix:
                    {
                        string varName = string.Format(CultureInfo.InvariantCulture, "{0}_Helix_{1}", textVarName, graphicHatchPatternCounter);
                        var hatchPatternHelix = (Base.HatchPatternHelix)item;
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = Shapes.HatchPattern.Helix()\n", varName));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CornerStyle = CornerStyle.{1}\n", varName, hatchPatternHelix.CornerStyle.ToString()));
                        // Only CornerStyle, HelixGap and RepeatCount are set on a helix pattern.
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.HelixGap = {1}\n", varName, hatchPatternHelix.HelixGap));
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RepeatCount = {1}\n", varName, hatchPatternHelix.IndividualHatchLineRepeatCount));
                        textHatchVarName = varName;
                        hatchPatternAddFlag = true;
                        break;
                    }

                    // An unsupported style sets no flag, so the check below attaches nothing and
                    // leaves the counter as it is.
                    default:
                        break;
                }
                // The flag is cleared after each attach. Without that, an unsupported style
                // following a supported one would attach the previous textHatchVarName a second
                // time.
                if (hatchPatternAddFlag)
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AddHatchPattern({1})\n", textVarName, textHatchVarName));
                    graphicHatchPatternCounter++;
                    hatchPatternAddFlag = false;
                }
            }
        }

        /// <summary>
        /// Every style passes through by its enum name.
        /// </summary>
        private string GetLineStyleText(Base.HatchLineStyle lineStyle)
        {
            string result = lineStyle.ToString();

            return result;
        }

        /// <summary>
        /// Only InwardToOut and OutToInward are given explicit text, InToOut and OutToIn.
        /// Any other value falls back to ToString.
        /// </summary>
        private string GetOffsetStyleText(Base.HatchOffsetStyle offsetStyle)
        {
            string result = offsetStyle.ToString();
            if (offsetStyle == Base.HatchOffsetStyle.InwardToOut)
            {
                result = "InToOut";
            }
            else if (offsetStyle == Base.HatchOffsetStyle.OutToInward)
            {
                result = "OutToIn";
            }

            return result;
        }

        /// <summary>
        /// Static and independent of instance state. Any FontTable already on jobData is replaced
        /// by a new one, and only then is its font memory built from embeddedFonts.
        /// </summary>
        private static void CreateFontTables(JobData jobData, IEnumerable<EmbeddedFont> embeddedFonts)
        {
            jobData.FontTable = new FontTable();
            jobData.FontTable.CreateFontMemory(embeddedFonts);
        }
    }
}
