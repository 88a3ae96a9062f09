/*
 * Builds the text of a main marking script from a scan job's images, laser variables and serial
 * numbers, and returns a UFJ result that carries that text as the chunk "scripts/Main.script".
 * Text is written in a fixed order: a transform header, image index lines, one parameter block per
 * laser variable, one configuration block per serial number, bounding-box lines, fixed sections,
 * and a per-image state branch. The per-image marking lines are collected in a second builder and
 * spliced back at an offset recorded earlier. Instance fields supply the unit and preview values,
 * and jobLaserParameters is cleared before each image.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using Lorderia.Hardware.ScanDevice.ScanInterface;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace A
{
    internal partial class MainScriptBuilder
    {
        /// <summary>
        /// Writes every section into one StringBuilder in a fixed order and returns a new UFJ. The
        /// images, laserVariables, serialNumbers and transform arguments are read or enumerated
        /// directly, so a null for any of them throws. Empty images or laserVariables only leave
        /// their sections out. The serialData, lineSpacing and useUserData values apply in the same
        /// way to every serial number.
        /// </summary>
        public UFJ Create(IList<ScanningImage> images, IEnumerable<ScanningScriptChunk> scriptChunks, DocumentTransformMatrix transform, ScanningCompletionState
            completionState, ScanningStartingState startingState, IEnumerable<EmbeddedFont> fonts, Dictionary<Int32, QFJ> objects, IEnumerable<LaserVariable> 
            laserVariables, IEnumerable<SerialNumber> serialNumbers, Int32 number, String label, String serialData, Boolean useUserData, Single lineSpacing, LaserParameters laserParameters)
        {
            // The result header is filled from instance fields and arguments before any script
            // text exists, so these values do not depend on anything built below.
            UFJ ufj = new UFJ();
            ufj.A.A = this.distanceUnitType;
            ufj.A.A = this.previewInfo;
            ufj.A.A = startingState;
            ufj.A.A = completionState;
            ufj.A.A = number;
            ufj.A.C = label;
            // Invariant culture keeps '.' as the decimal separator whatever the machine's culture
            // is, so a value of 1.5 is written as <1.5> and never as <1,5>.
            StringBuilder stringBuilder = new StringBuilder().Append(string.Format(CultureInfo.InvariantCulture, 
                "TransformElement00 = <{0}>\r\nTransformElement01 = <{1}>\r\nTransformElement10 = <{2}>\r\nTransformElement11 = <{3}>\r\nOffsetX = <{4}>\r\nOffsetY = <{5}>\r\nOffsetZ = <{6}>\r\n", 
                new Object[]
                {
                    transform.TransformElement00,
                    transform.TransformElement01,
                    transform.TransformElement10,
                    transform.TransformElement11,
                    transform.OffsetX,
                    transform.OffsetY,
                    transform.OffsetZ
                }));
            // After the loop this holds only the last image's flag, or false when images is empty,
            // and that single value is written for every laser variable below.
            Boolean variablePolyDelayEnabled = false;
            stringBuilder.Append("// image parameters\r\n");
            
            // Each image gets its position in the list as its index. For images named "Logo" and
            // "Text" the lines start "Logo_Index = <0" and "Text_Index = <1".
            for (Int32 i = 0; i < images.Count; i++)
            {
                ScanningImage scanningImage = images[i];
                stringBuilder.Append(scanningImage.Name).Append("_Index = <").
                    Append(i.ToString(CultureInfo.InvariantCulture)).Append(BJJ.A(37538));
                variablePolyDelayEnabled = scanningImage.VariablePolyDelayEnabled;
            }
            stringBuilder.Append(BJJ.A(143902));
            
            // Each laser variable gets its own block, and every key in it is qualified by the
            // variable's name. A variable named "Fill" gives lines such as "MarkingSpeed<Fill> =
            // <...>".
            foreach (LaserVariable laserVariable in laserVariables)
            {
                String name = laserVariable.Name;
                // The distance unit is formatted through the instance method dey, and the angle
                // and time units through the static A overload.
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    BJJ.A(151455), 
                    name, this.dey(laserVariable.DistanceUnit), 
                    MainScriptBuilder.A(laserVariable.AngleUnit), MainScriptBuilder.A(laserVariable.TimeUnit)));
                // The value written here is the literal <0>, and the velocity compensation mode
                // appears only as the second name inside the angle brackets.
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "MarkingMode<{0}, {1}> = <0>\r\n", name, 
                    laserVariable.VelocityCompensationMode.ToString()));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "VelocityCompensationLimit<{0}> = <{1}>\r\n", name
                    , laserVariable.VelocityCompensationLimit));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "VelocityCompensationAggressiveness<{0}> = <{1}>\r\n", name, laserVariable.VelocityCompensationAggressiveness));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "MarkingSpeed<{0}> = <{1}>\r\n", name, 
                    laserVariable.MarkingSpeed));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "JumpSpeed<{0}> = <{1}>\r\n", name, 
                    laserVariable.JumpSpeed));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "MarkingPower<{0}> = <{1}>\r\n", name, 
                    laserVariable.MarkingPowerPercentage));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "MarkStartDelay<{0}> = <{1}>\r\n", name, laserVariable.MarkDelay));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "JumpDelay<{0}> = <{1}>\r\n", name, 
                    laserVariable.JumpDelay));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "LaserOnDelay<{0}> = <{1}>\r\n", name, 
                    laserVariable.LaserOnDelay));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "LaserOffDelay<{0}> = <{1}>\r\n", name, laserVariable.LaserOffDelay));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "PolyDelay<{0}> = <{1}>\r\n", 
                    name, laserVariable.PolyDelay));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "LaserPipelineDelay<{0}> = <{1}>\r\n", 
                    name, laserVariable.PipelineDelay));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "ModulationFrequency<{0}> = <{1}>\r\n", 
                    name, laserVariable.ModulationFrequency));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "ChannelOneDutyCyclePercentage<{0}> = <{1}>\r\n", 
                    name, laserVariable.ChannelOneDutyCycle));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "ChannelTwoDutyCyclePercentage<{0}> = <{1}>\r\n", name,
                    laserVariable.ChannelTwoDutyCycle));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "PulseWaveform<{0}> = <{1}>\r\n", 
                    name, laserVariable.PulseWaveform));
                // Every laser variable receives the same flag, taken from the last image in the
                // image loop above.
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "VariablePolyDelayEnabled<{0}> = <{1}>\r\n", name,
                    MainScriptBuilder.A(variablePolyDelayEnabled)));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "MaxRadialErrorPercentage<{0}> = <{1}>\r\n", name, laserVariable.MaxRadialError));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "BreakAngle<{0}> = <{1}>\r\n", 
                    name, laserVariable.BreakAngle));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "WobbleRepeatCount<{0}> = <{1}>\r\n", 
                    name, laserVariable.RepeatCount));
                // With no wobble pattern, the block ends after the repeat count and no
                // WobblePattern line is written for this variable.
                if (laserVariable.WobblePattern != null)
                {
                    switch (laserVariable.WobblePattern.WobblePatternType)
                    {
                        case WobblePatternType.Lissajous:
                        {
                            // The cast depends on WobblePatternType matching the concrete class. A
                            // mismatch throws InvalidCastException.
                            LissajousWobblePattern lissajousWobblePattern = 
                                (LissajousWobblePattern)laserVariable.WobblePattern;
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                BJJ.A(151665), 
                                lissajousWobblePattern.XWidth, lissajousWobblePattern.YWidth, lissajousWobblePattern.XFrequency, 
                                lissajousWobblePattern.YFrequency, lissajousWobblePattern.XPhase));
                            // The pattern's parameter line comes first and the WobblePattern
                            // assignment after it, so the assignment follows the values it uses.
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "WobblePattern<{0}> = WobblePattern.Lissajous\r\n", name));
                            break;
                        }
                        case WobblePatternType.Circular:
                        {
                            CircularWobblePattern circularWobblePattern = 
                                (CircularWobblePattern)laserVariable.WobblePattern;
                            // Each circular subtype casts to its own class and writes its own
                            // parameter line. Only the last value differs: an overlap percentage
                            // for the two overlap subtypes and a period for ConstantPeriod.
                            Single thickness = circularWobblePattern.Thickness;
                            if (circularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
                            {
                                Single overlapPercentage = ((ConstantFluenceCircularWobblePattern)
                                    circularWobblePattern).OverlapPercentage;
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    BJJ.A(151845), 
                                    thickness, overlapPercentage));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "WobblePattern<{0}> = WobblePattern.Circular\r\n", name));
                                break;
                            }
                            if (circularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
                            {
                                Single overlapPercentage = 
                                    ((ConstantOverlapCircularWobblePattern)circularWobblePattern).OverlapPercentage;
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    BJJ.A(152029), 
                                    thickness, overlapPercentage));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "WobblePattern<{0}> = WobblePattern.Circular\r\n", name));
                                break;
                            }
                            if (circularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                            {
                                Single period = ((ConstantPeriodCircularWobblePattern)circularWobblePattern).Period;
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    BJJ.A(152228), 
                                    thickness, period));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "WobblePattern<{0}> = WobblePattern.Circular\r\n", name));
                                break;
                            }
                            // A subtype other than these three writes nothing at all, not even the
                            // WobblePattern<name> line.
                            break;
                        }
                        case WobblePatternType.Custom:
                        {
                            CustomWobblePattern customWobblePattern = 
                                (CustomWobblePattern)laserVariable.WobblePattern;
                            // X and Y must each hold at least 1024 entries, because indices 0 to
                            // 1023 are read and a shorter array throws. Entries 0 to 1022 are
                            // followed by one separator string and entry 1023 by another, which
                            // ends the array text.
                            stringBuilder.Append("int[] xPattern = new int[] {");
                            for (Int32 j = 0; j < 1023; j++)
                            {
                                // Convert.ToString without a culture formats with the current
                                // culture, unlike most of the other values in this method.
                                stringBuilder.Append(Convert.ToString(customWobblePattern.X[j]) + BJJ.A(37538));
                            }
                            stringBuilder.Append(Convert.ToString(customWobblePattern.X[1023]) + BJJ.A(143902));
                            stringBuilder.Append("int[] yPattern = new int[] {");
                            for (Int32 k = 0; k < 1023; k++)
                            {
                                stringBuilder.Append(Convert.ToString(customWobblePattern.Y[k]) + BJJ.A(37538));
                            }
                            stringBuilder.Append(Convert.ToString(customWobblePattern.Y[1023]) + BJJ.A(143902));
                            // The frequency arguments in the emitted WobblePattern call are
                            // CustomWobbleXFrequency and CustomWobbleYFrequency, in that
                            // order.
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "CustomWobbleXFrequency = <{0}>\r\nCustomWobbleYFrequency = <{1}>\r\n\r\nWobblePattern(xPattern, yPattern, CustomWobbleXFrequency, CustomWobbleYFrequency)\r\n", 
                                customWobblePattern.XFrequency, customWobblePattern.YFrequency));
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "WobblePattern<{0}> = WobblePattern.Custom\r\n", name));
                            break;
                        }
                    }
                }
            }
            
            // Each item kind builds its name from its own separator. For a serial named "S1", a
            // Text, Number, Text sequence gives "S1__1", "S1AA1" and "S1__2", and Date and Time
            // items give "S1\1" and "S1^1".
            String numberSeparator = "AA";
            String textSeparator = "__";
            String userSeparator = "$";
            String newLineSeparator = "#";
            String dateSeparator = "\\";
            String timeSeparator = "^";
            Int32 numberIndex = 1;
            Int32 textIndex = 1;
            Int32 newLineIndex = 1;
            Int32 userIndex = 1;
            Int32 dateIndex = 1;
            Int32 timeIndex = 1;
            // Every serial number gets a block that starts with a blank line and a comment line
            // naming it.
            foreach (SerialNumber serialNumber in serialNumbers)
            {
                String serialName = serialNumber.Name;
                // The counters restart for each serial number, so two serials named "S1" and "S2"
                // both number their first Text item 1, giving "S1__1" and "S2__1".
                numberIndex = 1;
                textIndex = 1;
                newLineIndex = 1;
                userIndex = 1;
                dateIndex = 1;
                timeIndex = 1;
                // A format with no placeholders returns its text unchanged, so this appends a
                // plain line break.
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\r\n", new Object[0]));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "// SerialNumber_{0} Config\r\n", serialName));
                for (Int32 l = 0; l < serialNumber.SerialItemList.Count; l++)
                {
                    // Items are handled in list order. A style that none of the cases match writes
                    // nothing except the blank line at the end of the loop body.
                    SerialItem serialItem = serialNumber.SerialItemList[l];
                    SerialItemStyle serialItemType = serialItem.SerialItemType;
                    switch (serialItemType)
                    {
                        case SerialItemStyle.Text:
                        {
                            // The cast relies on SerialItemType matching the concrete item class,
                            // and this holds for every case in this switch.
                            TextSerialItem textSerialItem = (TextSerialItem)serialItem;
                            String textName = serialName + textSeparator + textIndex;
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_SerialItemType = <SerialItemStyle.Text>\r\n", textName));
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_TextValue = <{1}>\r\n", textName, textSerialItem.Text));
                            // Every handled kind ends with an Add line that points the serial's
                            // data at the item's _SerialItemType key, so items are added in list
                            // order.
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "SerialData_{0}_Add<{1}_SerialItemType>\r\n", serialName, textName));
                            // The counter advances only for its own kind, so indices stay
                            // consecutive within each kind even when other kinds come in between.
                            textIndex++;
                            break;
                        }
                        case SerialItemStyle.User:
                        {
                            // A user item writes only its type and its Add line. It carries no
                            // value of its own here.
                            UserSerialItem userSerialItem = (UserSerialItem)serialItem;
                            String userName = serialName + userSeparator + userIndex;
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_SerialItemType = <SerialItemStyle.User>\r\n", userName));
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "SerialData_{0}_Add<{1}_SerialItemType>\r\n", serialName, userName));
                            userIndex++;
                            break;
                        }
                        case SerialItemStyle.NewLine:
                        {
                            NewLineSerialItem newLineSerialItem = (NewLineSerialItem)serialItem;
                            String newLineName = serialName + newLineSeparator + newLineIndex;
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_SerialItemType = <SerialItemStyle.NewLine>\r\n", newLineName));
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "SerialData_{0}_Add<{1}_SerialItemType>\r\n", serialName, newLineName));
                            newLineIndex++;
                            break;
                        }
                        case SerialItemStyle.Number:
                        {
                            NumberSerialItem numberSerialItem = (NumberSerialItem)serialItem;
                            String numberName = serialName + numberSeparator + numberIndex;
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_SerialItemType = <SerialItemStyle.Number>\r\n", numberName));
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_StartNumber = <{1}>\r\n", numberName, numberSerialItem.StartNumber));
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_IncrementBy = <{1}>\r\n", numberName, numberSerialItem.Increment));
                            // The end and current numbers are written only when their Enabled
                            // flags are set. Otherwise the keys are left out of the script
                            // entirely.
                            if (numberSerialItem.IsEndNumberEnabled)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_EndNumber = <{1}>\r\n", 
                                    numberName, numberSerialItem.EndNumber));
                            }
                            if (numberSerialItem.IsCurrentNumberEnabled)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_CurrentNumber = <{1}>\r\n", 
                                    numberName, numberSerialItem.CurrentNumber));
                            }
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_Repeat = <{1}>\r\n", numberName, 
                                numberSerialItem.RepeatCount));
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_FixedLength = <{1}>\r\n", numberName, 
                                numberSerialItem.FixedLength));
                            // The notation is written through ScriptFieldAttribute.GetName rather
                            // than through the enum's own ToString.
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_Notation = <{1}>\r\n", numberName, ScriptFieldAttribute.
                                GetName(numberSerialItem.NumarelRepresentation)));
                            // Each enabled reset time writes four fields and then a composite line
                            // that refers to them. For "S1AA1" the composite reads
                            // "S1AA1_ResetTime1 = <ResetTime( IsEnabled =
                            // S1AA1_ResetTime1_IsEnabled, Hour = S1AA1_ResetTime1_Hour, ...)>". A
                            // disabled reset time writes nothing.
                            if (numberSerialItem.ResetTime1.IsEnabled)
                            {
                                String resetName1 = numberName + "_ResetTime1";
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IsEnabled = <true>\r\n", resetName1));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Hour = <{1}>\r\n", resetName1, numberSerialItem.ResetTime1.Hour));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Minute = <{1}>\r\n", resetName1, numberSerialItem.ResetTime1.Minute));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Seconds = <{1}>\r\n", resetName1, numberSerialItem.ResetTime1.Second));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_ResetTime1 = <ResetTime( IsEnabled = {1}_IsEnabled, Hour = {1}_Hour, Minute = {1}_Minute, Second = {1}_Seconds)>\r\n", 
                                    numberName, resetName1));
                            }
                            // The same pattern is repeated for the second and third reset slots,
                            // each with its own _ResetTime2 or _ResetTime3 suffix.
                            if (numberSerialItem.ResetTime2.IsEnabled)
                            {
                                String resetName2 = numberName + "_ResetTime2";
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IsEnabled = <true>\r\n", 
                                    resetName2));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Hour = <{1}>\r\n", resetName2, 
                                    numberSerialItem.ResetTime2.Hour));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Minute = <{1}>\r\n", resetName2, numberSerialItem.ResetTime2.Minute));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Seconds = <{1}>\r\n", 
                                    resetName2, numberSerialItem.ResetTime2.Second));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_ResetTime2 = <ResetTime( IsEnabled = {1}_IsEnabled, Hour = {1}_Hour, Minute = {1}_Minute, Second = {1}_Seconds)>\r\n", 
                                    numberName, resetName2));
                            }
                            if (numberSerialItem.ResetTime3.IsEnabled)
                            {
                                String resetName3 = numberName + "_ResetTime3";
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IsEnabled = <true>\r\n", 
                                    resetName3));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Hour = <{1}>\r\n", resetName3, 
                                    numberSerialItem.ResetTime3.Hour));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Minute = <{1}>\r\n", 
                                    resetName3, numberSerialItem.ResetTime3.Minute));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_Seconds = <{1}>\r\n", resetName3, numberSerialItem.ResetTime3.Second));
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_ResetTime3 = <ResetTime( IsEnabled = {1}_IsEnabled, Hour = {1}_Hour, Minute = {1}_Minute, Second = {1}_Seconds)>\r\n", 
                                    numberName, resetName3));
                            }
                            // The Add line comes after all of the number's fields, so every key it
                            // depends on is already defined above it.
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "SerialData_{0}_Add<{1}_SerialItemType>\r\n", serialName, numberName));
                            numberIndex++;
                            break;
                        }
                        case SerialItemStyle.Date:
                        {
                            DateSerialItem dateSerialItem = (DateSerialItem)serialItem;
                            String dateName = serialName + dateSeparator + dateIndex;
                            // With the current date, only the flag is written. Otherwise the year,
                            // month and day follow as separate keys under the same name.
                            if (dateSerialItem.UseCurrentDate)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_UseCurrentDate = <true>\r\n", dateName));
                            }
                            else
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_UseCurrentDate = <false>\r\n{0}_Year = <{1}>\r\n{0}_Month = <{2}>\r\n{0}_Day = <{3}>\r\n", 
                                    new Object[]
                                    {
                                        dateName,
                                        dateSerialItem.Year,
                                        dateSerialItem.Month,
                                        dateSerialItem.Day
                                    }));
                            }
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_CodeFormat = <{1}>\r\n", dateName, dateSerialItem.CodeFormat));
                            // An increment is written only when it is greater than zero, so zero
                            // or negative increments are left out.
                            if (dateSerialItem.IncrementYears > 0)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IncYears = <{1}>\r\n", 
                                    dateName, dateSerialItem.IncrementYears));
                            }
                            if (dateSerialItem.IncrementMonths > 0)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IncMonths = <{1}>\r\n", dateName, dateSerialItem.IncrementMonths));
                            }
                            if (dateSerialItem.IncrementDays > 0)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IncDay = <{1}>\r\n", dateName, 
                                    dateSerialItem.IncrementDays));
                            }
                            if (dateSerialItem.IncrementWeeks > 0)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IncWks = <{1}>\r\n", dateName, dateSerialItem.IncrementWeeks));
                            }
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "SerialData_{0}_Add<{1}_SerialItemType>\r\n", serialName, dateName));
                            dateIndex++;
                            break;
                        }
                        case SerialItemStyle.Time:
                        {
                            TimeSerialItem timeSerialItem = (TimeSerialItem)serialItem;
                            String timeName = serialName + timeSeparator + timeIndex;
                            // Mirrors the date case: a fixed time writes hour, minute and second
                            // keys, and the current time writes only the flag.
                            if (timeSerialItem.UseCurrentTime)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_UseCurrentTime = <true>\r\n", timeName));
                            }
                            else
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_UseCurrentTime = <false>\r\n {0}_Hour = <{1}>\r\n{0}_Minute = <{2}>\r\n{0}_Seconds = <{3}>\r\n", 
                                    new Object[]
                                    {
                                        timeName,
                                        timeSerialItem.Hour,
                                        timeSerialItem.Minute,
                                        timeSerialItem.Second
                                    }));
                            }
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "{0}_CodeFormat = <{1}>\r\n", timeName, timeSerialItem.CodeFormat));
                            // As with dates, only positive increments are written.
                            if (timeSerialItem.IncrementHours > 0)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IncHrs = <{1}>\r\n", timeName, 
                                    timeSerialItem.IncrementHours));
                            }
                            if (timeSerialItem.IncrementMinutes > 0)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IncMins = <{1}>\r\n", timeName, timeSerialItem.IncrementMinutes));
                            }
                            if (timeSerialItem.IncrementSeconds > 0)
                            {
                                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                    "{0}_IncSecs = <{1}>\r\n", timeName, 
                                    timeSerialItem.IncrementSeconds));
                            }
                            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                                "SerialData_{0}_Add<{1}_SerialItemType>\r\n", serialName, timeName));
                            timeIndex++;
                            break;
                        }
                    }
                    // Every item, including one of an unmatched style, is followed by a blank
                    // line.
                    stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\r\n", new Object[0]));
                }
                // These two lines come after the item list and use the same serialData and
                // lineSpacing for every serial number.
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    BJJ.A(154428), 
                    serialData));
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    BJJ.A(154517), lineSpacing));
                // With user data, the row is added only through the conditional insert. For serial
                // "S1" the line reads "if <$Active_S1> == <$Active> Then
                // SerialData_S1_InsertUserData<Data = $Active_InputValue>". Otherwise a plain
                // AddSerialRow() is written.
                if (useUserData)
                {
                    String activeName = "$Active";
                    stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                        "if <{0}_{1}> == <{2}> Then SerialData_{3}_InsertUserData<Data = {0}_InputValue>\r\n", 
                        new Object[]
                        {
                            activeName,
                            serialName,
                            activeName,
                            serialName
                        }));
                }
                else
                {
                    stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                        "SerialData_{0}_AddSerialRow()\r\n", serialName));
                }
            }
            // These two calls run after the serial blocks and before the fixed text that follows.
            this.A(images, stringBuilder);
            MainScriptBuilder.A(ufj, fonts);
            stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\r\n", new Object[0]));
            stringBuilder.Append(BJJ.A(154892));
            stringBuilder.Append(BJJ.A(154945));
            stringBuilder.Append(BJJ.A(154994));
            stringBuilder.Append(BJJ.A(155057));
            // Each image writes the same placeholder Line(...) command first, so every image
            // contributes one such line whether or not its box is used.
            for (Int32 m = 0; m < images.Count; m++)
            {
                ScanningImage boundingImage = images[m];
                IxtadorRectangle boundingBox = boundingImage.BoundingBox;
                // An X below the largest finite Single value counts as a real box. An X equal to
                // that value, or NaN because it never compares as less, takes the empty-box
                // branch.
                if (boundingBox.LowerLeftPoint.X < 3.40282347E+38f)
                {
                    // The image index m names the BoundingBoxImage object, and the box's X, Y,
                    // width and height are written with invariant culture.
                    stringBuilder.Append(string.Concat(new String[]
                    {
                        "Line( charDistanceUnit = CharDistanceUnit.Chars, vectors = { {0.000, 0.000, 0.000},{0.000, 0.000, 0.000},{0.000, 0.000, 0.000} })\r\nBoundingBoxImage_",
                        m.ToString(),
                        ".SetTransform(new double[,] { {1, 0, 0}, {0, 1, 0}, {",
                        boundingBox.LowerLeftPoint.X.ToString(CultureInfo.InvariantCulture),
                        ",",
                        boundingBox.LowerLeftPoint.Y.ToString(CultureInfo.InvariantCulture),
                        ",",
                        boundingBox.Width.ToString(CultureInfo.InvariantCulture),
                        ",",
                        boundingBox.Height.ToString(CultureInfo.InvariantCulture),
                        BJJ.A(143902)
                    }));
                }
                else
                {
                    // For an empty box only a comment naming the image is written, and no
                    // transform is set.
                    stringBuilder.Append(string.Concat(new String[]
                    {
                        "Line( charDistanceUnit = CharDistanceUnit.Chars, vectors = { {0.000, 0.000, 0.000},{0.000, 0.000, 0.000},{0.000, 0.000, 0.000} })\r\n//ScanningImage.",
                        boundingImage.Name,
                        " BoundingBox is empty\r\n"
                    }));
                }
            }
            stringBuilder.Append(BJJ.A(155353));
            stringBuilder.Append(BJJ.A(155438));
            stringBuilder.Append(BJJ.A(155471));
            stringBuilder.Append(BJJ.A(155530));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(155599));
            stringBuilder.Append(BJJ.A(145012));
            stringBuilder.Append(BJJ.A(155636));
            stringBuilder.Append(BJJ.A(145319));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(155715));
            stringBuilder.Append(BJJ.A(155438));
            stringBuilder.Append(BJJ.A(155471));
            stringBuilder.Append(BJJ.A(155530));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(145012));
            stringBuilder.Append(BJJ.A(155599));
            // One line per image index, from 0 to Count - 1, is placed between fixed strings. An
            // empty image list writes none.
            for (Int32 resetIndex = 0; resetIndex < images.Count; resetIndex++)
            {
                stringBuilder.Append(BJJ.A(155792) + resetIndex.ToString() + BJJ.A(144951));
            }
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(145319));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(155863));
            stringBuilder.Append(BJJ.A(155960));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(156276));
            stringBuilder.Append(BJJ.A(156325));
            stringBuilder.Append(BJJ.A(156366));
            stringBuilder.Append(BJJ.A(156518));
            stringBuilder.Append(BJJ.A(156621));
            stringBuilder.Append(BJJ.A(156690));
            stringBuilder.Append(BJJ.A(156769));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(156840));
            stringBuilder.Append(BJJ.A(156873));
            stringBuilder.Append(BJJ.A(156918));
            stringBuilder.Append(BJJ.A(156987));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(157062));
            stringBuilder.Append(BJJ.A(156325));
            stringBuilder.Append(BJJ.A(157135));
            stringBuilder.Append(BJJ.A(157202));
            stringBuilder.Append(BJJ.A(156276));
            stringBuilder.Append(BJJ.A(144956));
            stringBuilder.Append(BJJ.A(157279));
            stringBuilder.Append(BJJ.A(157326));
            stringBuilder.Append(BJJ.A(157405));
            stringBuilder.Append(BJJ.A(144956));
            // This offset marks where the per-image marking text will be inserted at the end. Only
            // appends happen until then, so the offset still points to the same place.
            Int32 length = stringBuilder.Length;
            stringBuilder.Append(BJJ.A(157405));
            stringBuilder.Append(BJJ.A(157478));
            stringBuilder.Append(BJJ.A(157571));
            stringBuilder.Append(BJJ.A(157680));
            // A second run of one line per image index, with the same 0 to Count - 1 range as the
            // loop above.
            for (Int32 scanIndex = 0; scanIndex < images.Count; scanIndex++)
            {
                stringBuilder.Append(BJJ.A(157761) + scanIndex.ToString() + BJJ.A(144951));
            }
            stringBuilder.Append(BJJ.A(144956));
            // Marking lines for each image are gathered here instead of in stringBuilder, so they
            // can be spliced in at the recorded offset.
            StringBuilder imageBuilder = new StringBuilder();
            String timePrefix = BJJ.A(157824);
            stringBuilder.Append(BJJ.A(157887));
            stringBuilder.Append(BJJ.A(145012));
            for (Int32 n = 0; n < images.Count; n++)
            {
                ScanningImage markingImage = images[n];
                // Cleared at the start of every image, so a value set while one image is handled
                // does not carry over to the next.
                this.jobLaserParameters = null;
                // The first image opens the chain with if and later images continue it with
                // elseif. Three images give branches for "0", "1" and "2" matched against
                // currentState.
                if (n == 0)
                {
                    stringBuilder.Append(string.Concat(new String[]
                    {
                        "        if <currentState> == \"",
                        n.ToString(CultureInfo.InvariantCulture),
                        "\"\r\n"
                    }));
                }
                else
                {
                    stringBuilder.Append(string.Concat(new String[]
                    {
                        "        elseif <currentState> == \"",
                        n.ToString(CultureInfo.InvariantCulture),
                        "\"\r\n"
                    }));
                }
                String imageName = images[n].Name;
                // The time key joins a fixed prefix with the image name, and that key is used both
                // in the branch and in the data line written to imageBuilder.
                String timeName = timePrefix + imageName;
                stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "            @imageCompletionTime = Marking_Time.{0}.CompletionTime\r\n", timeName));
                imageBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                    "<Data={0}{0}{0}{0}DAC_{0}_{0}<TimeSpan:<ImageCompletionTime>>\\n>", timeName));
                // Only millimetres and inches add a unit suffix. Any other distance unit adds
                // nothing.
                switch (markingImage.DistanceUnitType)
                {
                    case DistanceUnit.Millimeter:
                        imageBuilder.Append(BJJ.A(145100));
                        break;
                    case DistanceUnit.Inch:
                        imageBuilder.Append(BJJ.A(145147));
                        break;
                }
                this.A(markingImage.DistanceUnitType);
                List<String> list = new List<String>();
                // B fills list with mark names for this image. Names can repeat, so the next loop
                // removes duplicates.
                this.B(markingImage, ufj, imageBuilder, objects, laserVariables, list);
                List<String> list2 = new List<String>();
                // Keeps the first occurrence of each name in its original order. The list ["A",
                // "B", "A"] becomes ["A", "B"], which writes MarkA() and then MarkB().
                for (Int32 itemIndex = 0; itemIndex < list.Count; itemIndex++)
                {
                    String item = list[itemIndex];
                    if (!list2.Contains(item))
                    {
                        list2.Add(item);
                    }
                }
                for (Int32 markIndex = 0; markIndex < list2.Count; markIndex++)
                {
                    String markName = list2[markIndex];
                    // With user data, each mark call is preceded by a per-mark line formatted with
                    // the mark name.
                    if (useUserData)
                    {
                        imageBuilder.Append(string.Format(CultureInfo.InvariantCulture, 
                            BJJ.A(158020), markName));
                    }
                    imageBuilder.Append(string.Format(CultureInfo.InvariantCulture, "                Mark{0}()\r\n", 
                        markName));
                }
                imageBuilder.Append(BJJ.A(144956));
            }
            // The closing text is written only when at least one branch was opened, so an empty
            // image list leaves no dangling close.
            if (images.Count > 0)
            {
                stringBuilder.Append(BJJ.A(145204));
            }
            stringBuilder.Append(BJJ.A(145319));
            stringBuilder.Append(BJJ.A(144956));
            // Puts all per-image marking text at the recorded offset, ahead of the text appended
            // after that point.
            stringBuilder.Insert(length, imageBuilder.ToString());
            // These calls run after the splice, so they receive the builder with the image section
            // already in place.
            this.A(stringBuilder, laserParameters);
            this.A(stringBuilder);
            // The given chunks are passed to the result before the main script chunk is set. The
            // main script path is fixed.
            ufj.A(scriptChunks);
            ufj.A = new ScanningScriptChunk("scripts/Main.script", stringBuilder.ToString());
            return ufj;
        }
    }
}
