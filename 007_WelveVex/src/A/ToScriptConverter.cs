/*
 * Builds the text of one scanning script from the images, transform, laser variables, serial
 * numbers and fonts it is given, and returns that text inside a ToScriptConverterResult. Create
 * writes into one StringBuilder in a fixed order: the transform, a table of image indexes, the
 * laser variable settings, the serial number blocks, the bounding boxes and fixed text, and then
 * one entry per image. The body of each image is built in a second builder during the last image
 * loop. That body is spliced back at a position recorded earlier, so it lands ahead of text
 * written after that point. Each image keeps its position in A as its index in every section, and
 * numbers are formatted with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Globalization;
using WelveVex.ScanDevice.Base;
using GC = Ixtador.Framework.Colors.IxtadorColor;
using WelveVex.ScanDevice.ScanInterface;
using Ixtador.Framework.Points;
using Lorderia.Hardware.ScanDevice.ScanInterface;
using Ixtador.Framework.Shapes;
using System.Linq.Expressions;
using System.Management;
using SDJ = System.Collections.Generic.List<WelveVex.ScanDevice.Base.ScriptVariable>;
using Renbetix.Logimi;
using Renbetix.Session;
using WelveVex.ScanDevice.Base.Security;
using SDK = System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<WelveVex.ScanDevice.Base.ScriptVariable>>;
using WDJ = WelveVex.ScanDevice.ScanInterface.ToScriptConverterResult;
using Ixtador.Framework.Vectors;
using WelveVex.ScanDevice.ScanInterface.GmrLaserPack;

namespace A
{
    internal partial class ToScriptConverter
    {
        public WDJ Create(
          IList<ScanningImage> A,
          IEnumerable<ScanningScriptChunk> B,
          DocumentTransformMatrix C,
          ScanningCompletionState D,
          ScanningStartingState E,
          IEnumerable<EmbeddedFont> F,
          SDK G,
          IEnumerable<LaserVariable> H,
          IEnumerable<SerialNumber> I,
          int J,
          string K,
          string L,
          bool M,
          float N,
          LaserParameters O)
        {
            // The result is created first so it can be handed to the font step and to this.B while
            // the text is still being built.
            WDJ toScriptConverterResult = new WDJ();
            toScriptConverterResult.A.A = distanceUnit;
            toScriptConverterResult.A.A = previewInfo;
            toScriptConverterResult.A.A = E;
            toScriptConverterResult.A.A = D;
            toScriptConverterResult.A.A = J;
            toScriptConverterResult.A.C = K;
            StringBuilder stringBuilder = new StringBuilder();
            // The transform goes out first as seven values: the four elements of its 2x2 matrix
            // and the X, Y and Z offsets. With the invariant culture, 1.5 is written as "1.5" and
            // never as "1,5", whatever locale the machine uses.
            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(143699), (object)C.TransformElement00, (object)C.TransformElement01, (object)C.TransformElement10, (object)C.TransformElement11, (object)C.OffsetX, (object)C.OffsetY, (object)C.OffsetZ));
            // This flag ends up holding VariablePolyDelayEnabled of the last image in A, because
            // each pass of the next loop overwrites it. With no images it stays false.
            bool flag = false;
            stringBuilder.Append(CHJ.A(143796));
            // Writes each image's name next to its position in A. Later sections refer to images
            // by the same index, so the order of A must stay the same through all the loops.
            for (int index = 0; index < A.Count; ++index)
            {
                ScanningImage scanningImage = A[index];
                stringBuilder.Append(scanningImage.Name);
                stringBuilder.Append(CHJ.A(143817));
                stringBuilder.Append(index.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture));
                stringBuilder.Append(CHJ.A(37564));
                flag = scanningImage.VariablePolyDelayEnabled;
            }
            stringBuilder.Append(CHJ.A(143820));
            // Each laser variable gets a fixed run of lines, all keyed by its name: units,
            // velocity compensation, speeds, power, wobble, delays, modulation, duty cycles,
            // waveform, radial error, break angle and repeat count. Its units come from the
            // variable itself, not from any image.
            foreach (LaserVariable laserVariable in H)
            {
                string name = laserVariable.Name;
                // The distance unit text comes from the instance method GetDistanceUnitText, and
                // the angle and time unit texts from the static helpers. All three fill one format
                // together with the name.
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151373), (object)name, (object)GetDistanceUnitText(laserVariable.DistanceUnit), (object)ToScriptConverter.GetAngleUnitText(laserVariable.AngleUnit), (object)ToScriptConverter.GetTimeUnitText(laserVariable.TimeUnit)));
                // The compensation mode is written by its enum name through ToString, not by its
                // numeric value.
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(143884), (object)name, (object)laserVariable.VelocityCompensationMode.ToString()));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(143993), (object)name, (object)laserVariable.VelocityCompensationLimit));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144062), (object)name, (object)laserVariable.VelocityCompensationAggressiveness));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144149), (object)name, (object)laserVariable.MarkingSpeed));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144186), (object)name, (object)laserVariable.JumpSpeed));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144223), (object)name, (object)laserVariable.MarkingPowerPercentage));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144252), (object)name, (object)laserVariable.WobbleThickness));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144301), (object)name, (object)laserVariable.MarkDelay));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144338), (object)name, (object)laserVariable.JumpDelay));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144375), (object)name, (object)laserVariable.LaserOnDelay));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144418), (object)name, (object)laserVariable.LaserOffDelay));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144463), (object)name, (object)laserVariable.PolyDelay));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144500), (object)name, (object)laserVariable.PipelineDelay));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144555), (object)name, (object)laserVariable.ModulationFrequency));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144592), (object)name, (object)laserVariable.ChannelOneDutyCycle));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144631), (object)name, (object)laserVariable.ChannelTwoDutyCycle));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151452), (object)name, (object)laserVariable.PulseWaveform));
                // The same flag value, taken from the last image, is written for every laser
                // variable, so no two variables differ on this line.
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144670), (object)name, (object)ToScriptConverter.A(flag)));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144723), (object)name, (object)laserVariable.WobbleOverlapPercentage));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151497), (object)name, (object)laserVariable.MaxRadialError));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151544), (object)name, (object)laserVariable.BreakAngle));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(144768), (object)name, (object)laserVariable.RepeatCount));
            }
            // The six name segments are fetched once and reused for every serial number. Each item
            // kind uses its own segment when naming the variable it generates.
            string format1 = CHJ.A(151583);
            string format2 = CHJ.A(151600);
            string format3 = CHJ.A(151623);
            string format4 = CHJ.A(151650);
            string format5 = CHJ.A(151663);
            string format6 = CHJ.A(151684);
            // Each serial number becomes one block: a heading with its name, one definition per
            // item, the values of L and N, and a closing line chosen by M.
            foreach (SerialNumber serialNumber in I)
            {
                string name = serialNumber.Name;
                // One counter per item kind, reset to 1 for every serial number: num1 for NUMBER,
                // num2 for TEXT, num3 for NEW_LINE, num4 for USER, num5 for DATE and num6 for
                // TIME. For example, items TEXT, NUMBER, TEXT on serial "S" give the names
                // S+format2+"1", S+format1+"1" and S+format2+"2".
                int num1 = 1;
                int num2 = 1;
                int num3 = 1;
                int num4 = 1;
                int num5 = 1;
                int num6 = 1;
                // This is the same format-free text that follows each item and that is written
                // again before the bounding boxes.
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(3751)));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151705), (object)name));
                // Items are written in list order. Each case declares a variable, sets its values
                // and then adds it to the serial number with the CHJ.A(151874) format, so the
                // serial's parts follow the list order.
                for (int index = 0; index < serialNumber.SerialItemList.Count; ++index)
                {
                    SerialItem serialItem = serialNumber.SerialItemList[index];
                    // A SerialItemType value that matches no case writes nothing and advances no
                    // counter, but the separator after the switch is still appended. Each cast
                    // assumes the item's runtime type agrees with its SerialItemType; if they
                    // disagree, the cast throws InvalidCastException.
                    switch (serialItem.SerialItemType)
                    {
                        case SerialItemStyle.TEXT:
                            // A TEXT item carries its literal text on a second line after its
                            // declaration.
                            TextSerialItem textSerialItem = (TextSerialItem)serialItem;
                            string str1 = name + format2 + num2.ToString();
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151762), (object)str1));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151837), (object)str1, (object)textSerialItem.Text));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151874), (object)name, (object)str1));
                            ++num2;
                            break;
                        // USER and NEW_LINE items are declared and added with no further values.
                        case SerialItemStyle.USER:
                            UserSerialItem userSerialItem = (UserSerialItem)serialItem;
                            string str2 = name + format4 + num4.ToString();
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151901), (object)str2));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151874), (object)name, (object)str2));
                            ++num4;
                            break;
                        case SerialItemStyle.NEW_LINE:
                            NewLineSerialItem serialItem1 = (NewLineSerialItem)serialItem;
                            string str3 = name + format3 + num3.ToString();
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151962), (object)str3));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151874), (object)name, (object)str3));
                            ++num3;
                            break;
                        case SerialItemStyle.NUMBER:
                            NumberSerialItem numberSerialItem = (NumberSerialItem)serialItem;
                            string str4 = name + format1 + num1.ToString();
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152021), (object)str4));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152094), (object)str4, (object)numberSerialItem.StartNumber));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152137), (object)str4, (object)numberSerialItem.Increment));
                            // The end and current numbers are written only when their flags are
                            // set. The start number, increment, repeat count, fixed length and
                            // representation are always written.
                            if (numberSerialItem.IsEndNumberEnabled)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152178), (object)str4, (object)numberSerialItem.EndNumber));
                            if (numberSerialItem.IsCurrentNumberEnabled)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152217), (object)str4, (object)numberSerialItem.CurrentNumber));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152264), (object)str4, (object)numberSerialItem.RepeatCount));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152309), (object)str4, (object)numberSerialItem.FixedLength));
                            // The representation is written through ScriptFieldAttribute.GetName
                            // on the enum, not through ToString.
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152354), (object)str4, (object)ScriptFieldAttribute.GetName((Enum)numberSerialItem.NumarelRepresentation)));
                            // There are up to three reset times, each optional. An enabled slot
                            // becomes its own variable, named str4 plus a suffix, with its hour,
                            // minute and second, and it is linked to the number with a format that
                            // differs per slot. A disabled slot writes nothing, so the three
                            // blocks do not depend on each other.
                            if (numberSerialItem.ResetTime1.IsEnabled)
                            {
                                string str5 = str4 + CHJ.A(152401);
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152424), (object)str5));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152515), (object)str5, (object)numberSerialItem.ResetTime1.Hour));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152546), (object)str5, (object)numberSerialItem.ResetTime1.Minute));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152581), (object)str5, (object)numberSerialItem.ResetTime1.Second));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152616), (object)str4, (object)str5));
                            }
                            if (numberSerialItem.ResetTime2.IsEnabled)
                            {
                                string str6 = str4 + CHJ.A(152659);
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152424), (object)str6));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152515), (object)str6, (object)numberSerialItem.ResetTime2.Hour));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152546), (object)str6, (object)numberSerialItem.ResetTime2.Minute));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152581), (object)str6, (object)numberSerialItem.ResetTime2.Second));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152682), (object)str4, (object)str6));
                            }
                            if (numberSerialItem.ResetTime3.IsEnabled)
                            {
                                string str7 = str4 + CHJ.A(152725);
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152424), (object)str7));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152515), (object)str7, (object)numberSerialItem.ResetTime3.Hour));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152546), (object)str7, (object)numberSerialItem.ResetTime3.Minute));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152581), (object)str7, (object)numberSerialItem.ResetTime3.Second));
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152748), (object)str4, (object)str7));
                            }
                            // The NUMBER variable is added to the serial only after all of its
                            // settings and reset times have been written.
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151874), (object)name, (object)str4));
                            ++num1;
                            break;
                        case SerialItemStyle.DATE:
                            DateSerialItem dateSerialItem = (DateSerialItem)serialItem;
                            string str8 = name + format5 + num5.ToString();
                            // With UseCurrentDate the date is declared without values; otherwise
                            // the year, month and day are given explicitly.
                            if (dateSerialItem.UseCurrentDate)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152791), (object)str8));
                            else
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152852), new object[4]
                                {
                                    (object) str8,
                                    (object) dateSerialItem.Year,
                                    (object) dateSerialItem.Month,
                                    (object) dateSerialItem.Day
                                }));
                            // DATE and TIME items share this code format line.
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152935), (object)str8, (object)dateSerialItem.CodeFormat));
                            // Each increment line appears only for a count above zero, so a zero
                            // or negative count leaves it out. For example, IncrementDays 1 with
                            // every other increment at 0 writes only the days line.
                            if (dateSerialItem.IncrementYears > 0)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152982), (object)str8, (object)dateSerialItem.IncrementYears));
                            if (dateSerialItem.IncrementMonths > 0)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153023), (object)str8, (object)dateSerialItem.IncrementMonths));
                            if (dateSerialItem.IncrementDays > 0)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153066), (object)str8, (object)dateSerialItem.IncrementDays));
                            if (dateSerialItem.IncrementWeeks > 0)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153105), (object)str8, (object)dateSerialItem.IncrementWeeks));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151874), (object)name, (object)str8));
                            ++num5;
                            break;
                        case SerialItemStyle.TIME:
                            TimeSerialItem timeSerialItem = (TimeSerialItem)serialItem;
                            string str9 = name + format6 + num6.ToString();
                            // Works the same way as DATE: either the current time, or an explicit
                            // hour, minute and second.
                            if (timeSerialItem.UseCurrentTime)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153146), (object)str9));
                            else
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153207), new object[4]
                                {
                                    (object) str9,
                                    (object) timeSerialItem.Hour,
                                    (object) timeSerialItem.Minute,
                                    (object) timeSerialItem.Second
                                }));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(152935), (object)str9, (object)timeSerialItem.CodeFormat));
                            // Follows the same rule as the date increments: only values above zero
                            // are written.
                            if (timeSerialItem.IncrementHours > 0)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153290), (object)str9, (object)timeSerialItem.IncrementHours));
                            if (timeSerialItem.IncrementMinutes > 0)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153331), (object)str9, (object)timeSerialItem.IncrementMinutes));
                            if (timeSerialItem.IncrementSeconds > 0)
                                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153376), (object)str9, (object)timeSerialItem.IncrementSeconds));
                            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(151874), (object)name, (object)str9));
                            ++num6;
                            break;
                    }
                    stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(3751)));
                }
                // L and N are repeated in every serial number block rather than written once for
                // the whole script. N is a float, so 0.5 prints with a period.
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153421), (object)L));
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153510), (object)N));
                // When M is set, one format receives the CHJ.A(153589) text and the serial name,
                // each twice. Otherwise a different format takes only the name.
                if (M)
                {
                    string str = CHJ.A(153589);
                    stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153642), new object[4]
                    {
                        (object) str,
                        (object) name,
                        (object) str,
                        (object) name
                    }));
                }
                else
                    stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(153824), (object)name));
            }
            // Called after all serial numbers are written, with the same images and builder, so
            // anything it appends comes after them.
            this.A(A, stringBuilder);
            // Receives the result object and the fonts F, but no builder.
            ToScriptConverter.A(toScriptConverterResult, F);
            stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(3751)));
            stringBuilder.Append(CHJ.A(153885));
            stringBuilder.Append(CHJ.A(153938));
            stringBuilder.Append(CHJ.A(153987));
            stringBuilder.Append(CHJ.A(154050));
            // Writes one line per image. When the lower-left X is below float.MaxValue, the line
            // holds the index, the lower-left X and Y, the width and the height. For example, a
            // box at (2, 3) of size 10 by 4 on image 0 writes 0, 2, 3, 10 and 4. When X is
            // float.MaxValue, infinity or NaN, the comparison is false and a different text with
            // only the image name is written.
            for (int index = 0; index < A.Count; ++index)
            {
                ScanningImage scanningImage = A[index];
                IxtadorRectangle boundingBox = scanningImage.BoundingBox;
                if (boundingBox.LowerLeftPoint.X < float.MaxValue)
                    stringBuilder.Append(CHJ.A(154089) + index.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture) + CHJ.A(154142) + boundingBox.LowerLeftPoint.X.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture) + CHJ.A(154163) + boundingBox.LowerLeftPoint.Y.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture) + CHJ.A(154178) + boundingBox.Width.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture) + CHJ.A(154195) + boundingBox.Height.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture) + CHJ.A(143820));
                else
                    stringBuilder.Append(CHJ.A(154214) + scanningImage.Name + CHJ.A(154267));
            }
            // These are fixed lines with no values. Several texts repeat, such as CHJ.A(144874),
            // which follows many of the blocks.
            stringBuilder.Append(CHJ.A(154346));
            stringBuilder.Append(CHJ.A(154431));
            stringBuilder.Append(CHJ.A(154464));
            stringBuilder.Append(CHJ.A(154523));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(154592));
            stringBuilder.Append(CHJ.A(144930));
            stringBuilder.Append(CHJ.A(154629));
            stringBuilder.Append(CHJ.A(145237));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(154708));
            stringBuilder.Append(CHJ.A(154431));
            stringBuilder.Append(CHJ.A(154464));
            stringBuilder.Append(CHJ.A(154523));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(144930));
            stringBuilder.Append(CHJ.A(154592));
            // One line per image index, in list order.
            for (int index = 0; index < A.Count; ++index)
                stringBuilder.Append(CHJ.A(154785) + index.ToString() + CHJ.A(144869));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(145237));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(154856));
            stringBuilder.Append(CHJ.A(154953));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(155269));
            stringBuilder.Append(CHJ.A(155318));
            stringBuilder.Append(CHJ.A(155359));
            stringBuilder.Append(CHJ.A(155511));
            stringBuilder.Append(CHJ.A(155614));
            stringBuilder.Append(CHJ.A(155683));
            stringBuilder.Append(CHJ.A(155762));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(155833));
            stringBuilder.Append(CHJ.A(155866));
            stringBuilder.Append(CHJ.A(155911));
            stringBuilder.Append(CHJ.A(155980));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(156055));
            stringBuilder.Append(CHJ.A(155318));
            stringBuilder.Append(CHJ.A(156128));
            stringBuilder.Append(CHJ.A(156195));
            stringBuilder.Append(CHJ.A(155269));
            stringBuilder.Append(CHJ.A(144874));
            stringBuilder.Append(CHJ.A(156272));
            stringBuilder.Append(CHJ.A(156319));
            stringBuilder.Append(CHJ.A(156398));
            stringBuilder.Append(CHJ.A(144874));
            // The value of length marks where the image bodies from stringBuilder1 are inserted
            // near the end. It is taken before the following appends, so the bodies end up ahead
            // of that text and of everything the image loop writes to stringBuilder.
            int length = stringBuilder.Length;
            stringBuilder.Append(CHJ.A(156398));
            stringBuilder.Append(CHJ.A(156471));
            stringBuilder.Append(CHJ.A(156564));
            stringBuilder.Append(CHJ.A(156673));
            // Another line per index, written after the insertion point, so it comes after the
            // inserted bodies.
            for (int index = 0; index < A.Count; ++index)
                stringBuilder.Append(CHJ.A(156754) + index.ToString() + CHJ.A(144869));
            stringBuilder.Append(CHJ.A(144874));
            // stringBuilder1 collects the body of each image while the loop below writes only a
            // short entry per image to stringBuilder. The two are joined by the Insert after the
            // loop.
            StringBuilder stringBuilder1 = new StringBuilder();
            // This is the prefix for each image's section name: format7 followed by the image
            // name. Two images with the same name therefore get the same section name.
            string format7 = CHJ.A(156817);
            stringBuilder.Append(CHJ.A(156880));
            stringBuilder.Append(CHJ.A(144930));
            int count = A.Count;
            // For each image in order, stringBuilder gets an entry for the index and the section
            // name. stringBuilder1 gets the section declaration, the unit text, the output of
            // this.B and one line per name collected.
            for (int index = 0; index < count; ++index)
            {
                ScanningImage scanningImage = A[index];
                // The field is set back to null for each image, so a value set while one image was
                // handled is gone before the next image starts.
                this.laserParameters = (LaserParameters)null;
                // Image 0 opens with a different leading text than the images after it. Both forms
                // carry the index followed by the same trailing text.
                if (index == 0)
                    stringBuilder.Append(CHJ.A(144967) + index.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture) + CHJ.A(144982));
                else
                    stringBuilder.Append(CHJ.A(144995) + index.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture) + CHJ.A(144982));
                string str1 = A[index].Name;
                string str2 = format7 + str1;
                stringBuilder.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(156969), (object)str2));
                stringBuilder1.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(156982), (object)str2));
                // Only Millimeter and Mils write a unit line; any other DistanceUnit leaves the
                // section without one.
                switch (scanningImage.DistanceUnitType)
                {
                    case DistanceUnit.Millimeter:
                        stringBuilder1.Append(CHJ.A(145018));
                        break;
                    case DistanceUnit.Mils:
                        stringBuilder1.Append(CHJ.A(145065));
                        break;
                }
                // The scale is set per image, since images in A can use different units. The call
                // comes before this.B runs for the same image.
                this.UpdateUnitScale(scanningImage.DistanceUnitType);
                List<string> stringList1 = new List<string>();
                // Called with the image, the result, stringBuilder1, G, H and the empty
                // stringList1. The names found in stringList1 afterwards are written below.
                this.B(scanningImage, toScriptConverterResult, stringBuilder1, G, H, stringList1);
                // Removes repeated names while keeping the order in which they first appear: ["p",
                // "q", "p"] becomes ["p", "q"]. Contains scans the whole list each time, so the
                // cost grows with the square of the count.
                List<string> stringList2 = new List<string>();
                for (int index1 = 0; index1 < stringList1.Count; ++index1)
                {
                    string str3 = stringList1[index1];
                    if (!stringList2.Contains(str3))
                        stringList2.Add(str3);
                }
                // Each distinct name gets one line, preceded by an extra line when M is set.
                for (int index1 = 0; index1 < stringList2.Count; ++index1)
                {
                    string str3 = stringList2[index1];
                    if (M)
                        stringBuilder1.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(157013), (object)str3));
                    stringBuilder1.Append(string.Format((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, CHJ.A(157070), (object)str3));
                }
                // Closes this image's text in stringBuilder1 before the next image begins.
                stringBuilder1.Append(CHJ.A(144874));
            }
            // Written only when the loop ran at least once, to go with the entries it added. With
            // no images it is left out.
            if (A.Count > 0)
                stringBuilder.Append(CHJ.A(145122));
            stringBuilder.Append(CHJ.A(145237));
            stringBuilder.Append(CHJ.A(144874));
            // The Insert has to run after the loop, because stringBuilder1 is filled only there.
            // Inserting at length places every image section ahead of the text appended after that
            // mark.
            stringBuilder.Insert(length, stringBuilder1.ToString());
            // Receives the builder and O once the image sections are in place.
            this.A(stringBuilder, O);
            this.A(stringBuilder);
            // The chunks B go to the result object; they are not written into stringBuilder.
            toScriptConverterResult.A(B);
            // The finished text becomes a ScanningScriptChunk named by CHJ.A(145272) and is stored
            // on the result. ToString makes a new string, so any later change to stringBuilder
            // would not reach it.
            toScriptConverterResult.A = new ScanningScriptChunk(CHJ.A(145272), stringBuilder.ToString());
            return toScriptConverterResult;
        }
    }
}
