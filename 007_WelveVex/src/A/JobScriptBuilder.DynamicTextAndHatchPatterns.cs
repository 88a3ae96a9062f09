/*
 * Turns dynamic arc text, dynamic text and dynamic raster image scan commands into script text,
 * appending one formatted fragment per property to a shared StringBuilder and keying each fragment
 * by the command's variable name. The two text writers share most format strings and end by
 * handing the same variable name to a hatch writer: either the single line hatch pattern or the
 * numbered list of hatch patterns. The list writer gives each written pattern its own name and
 * then links it back to the text variable. Angles stored in radians are written in degrees, and
 * every value is formatted with the invariant culture, so the script does not depend on the
 * machine's locale. Nothing is ever removed from the builder, so the order of the appends is the
 * order of the script.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using Lorderia.Hardware.ScanDevice.ScanInterface;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace A
{
	internal partial class JobScriptBuilder
	{
		/// <summary>
		/// Writes the script for one dynamic arc text command. The caller must pass a
		/// DynamicArcTextScanCommand: the `as` cast gives null for any other type, and the first
		/// property read would then throw NullReferenceException.
		/// </summary>
		private void AppendDynamicArcText(ScanCommand command, StringBuilder builder)
		{
			DynamicArcTextScanCommand dynamicArcTextScanCommand = command as DynamicArcTextScanCommand;
			// A null or empty DefaultText writes nothing at all, not even the opening fragment, so
			// the arc text gets no script variable.
			if (!string.IsNullOrEmpty(dynamicArcTextScanCommand.DefaultText))
			{
				// The fragment from QUI.A(3751) is formatted with no arguments and opens the
				// block. The dynamic text and raster image writers also start their blocks with
				// it.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(3751), new object[0]));
				// The variable name is read once and passed as the first format argument of every
				// later fragment, which ties each property to this one script variable.
				string variableName = dynamicArcTextScanCommand.VariableName;
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(144878), dynamicArcTextScanCommand.VariableName));
				// When no serial number variable name is set, DefaultText goes through
				// JobScriptBuilder.B and is written as the value. Otherwise a different fragment
				// is written that takes only the variable name.
				if (string.IsNullOrEmpty(dynamicArcTextScanCommand.SerialNumberVariableName))
				{
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(144909), variableName, JobScriptBuilder.B(dynamicArcTextScanCommand.DefaultText)));
				}
				else
				{
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156481), variableName));
				}
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156510), variableName, dynamicArcTextScanCommand.FontName));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(144967), variableName, dynamicArcTextScanCommand.Center.X));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145000), variableName, dynamicArcTextScanCommand.Center.Y));
				// Elevation uses the same format string (145033) that the dynamic text writer uses
				// for Location.Z.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145033), variableName, dynamicArcTextScanCommand.Elevation));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145070), variableName, JobScriptBuilder.A(dynamicArcTextScanCommand.Clockwise)));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145107), variableName, JobScriptBuilder.A(dynamicArcTextScanCommand.EvaluateVariableTags)));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145166), variableName, dynamicArcTextScanCommand.InterCharacterGap));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145209), variableName, dynamicArcTextScanCommand.Radius));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145240), variableName, ScriptFieldAttribute.GetName(dynamicArcTextScanCommand.TextAlign)));
				// StartAngle is converted from radians to degrees with value * 180 / 3.1415927f.
				// For example, 1.5707964 gives 90 and 0.5 gives about 28.65.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145269), variableName, dynamicArcTextScanCommand.StartAngle * 180f / 3.1415927f));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145308), variableName, dynamicArcTextScanCommand.TextHeight));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145339), variableName, dynamicArcTextScanCommand.DotDurationInMicroseconds));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(144216), variableName, JobScriptBuilder.A(dynamicArcTextScanCommand.MarkingOrder)));
				// Matrix.Elements gives the six affine values in order m11, m12, m21, m22, dx, dy.
				// All six are joined into one list value. Each element is formatted with the
				// invariant culture, the same culture passed to Format.
				float[] elements = dynamicArcTextScanCommand.TransformationMatrix.Elements;
				// The single list value is built from the QUI.A(156604) prefix, the six elements
				// separated by five QUI.A(36368) separators, and the QUI.A(156607) suffix. The
				// result is then passed as one argument.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156541), variableName, QUI.A(156604) + elements[0].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[1].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[2].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[3].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[4].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[5].ToString(CultureInfo.InvariantCulture) + QUI.A(156607)));
				// Arc text writes only ScaleX, and it does so after the matrix. Dynamic text
				// writes ScaleX and ScaleY earlier, with other format strings.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156610), variableName, dynamicArcTextScanCommand.ScaleX));
				// When the primitive line hatch pattern is set, only HatchPattern is written and
				// HatchPatternList is ignored. Otherwise only the list is written.
				if (dynamicArcTextScanCommand.IsPrimitiveLineHatchPatternSet)
				{
					this.AppendTextHatchPattern(dynamicArcTextScanCommand.HatchPattern, variableName, builder);
				}
				else
				{
					this.AppendTextHatchPatternList(dynamicArcTextScanCommand.HatchPatternList, variableName, builder);
				}
			}
		}

		/// <summary>
		/// Writes the script for one dynamic text command, in the same order and with the same
		/// empty-text rule as the arc writer. Position comes from Location instead of Center,
		/// Radius or Elevation. The caller must pass a DynamicTextScanCommand, or the `as` cast
		/// yields null and the next line throws.
		/// </summary>
		private void AppendDynamicText(ScanCommand command, StringBuilder builder)
		{
			DynamicTextScanCommand dynamicTextScanCommand = command as DynamicTextScanCommand;
			if (!string.IsNullOrEmpty(dynamicTextScanCommand.DefaultText))
			{
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(3751), new object[0]));
				string variableName = dynamicTextScanCommand.VariableName;
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145380), dynamicTextScanCommand.VariableName));
				// Same choice as in the arc writer: the literal default text is written only when
				// no serial number variable name is set.
				if (string.IsNullOrEmpty(dynamicTextScanCommand.SerialNumberVariableName))
				{
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(144909), variableName, JobScriptBuilder.B(dynamicTextScanCommand.DefaultText)));
				}
				else
				{
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156481), variableName));
				}
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156510), variableName, dynamicTextScanCommand.FontName));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145425), variableName, dynamicTextScanCommand.Location.X));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145446), variableName, dynamicTextScanCommand.Location.Y));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145033), variableName, dynamicTextScanCommand.Location.Z));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145467), variableName, dynamicTextScanCommand.ScaleX));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145498), variableName, dynamicTextScanCommand.ScaleY));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145107), variableName, JobScriptBuilder.A(dynamicTextScanCommand.EvaluateVariableTags)));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145166), variableName, dynamicTextScanCommand.InterCharacterGap));
				// RotationAngle goes from radians to degrees. For example, 3.1415927 gives 180.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145529), variableName, dynamicTextScanCommand.RotationAngle * 180f / 3.1415927f));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145308), variableName, dynamicTextScanCommand.TextHeight));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145339), variableName, dynamicTextScanCommand.DotDurationInMicroseconds));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(144216), variableName, JobScriptBuilder.A(dynamicTextScanCommand.MarkingOrder)));
				// The reference position is written as the name that ScriptFieldAttribute.GetName
				// returns for the enum value, not as its number.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156645), variableName, ScriptFieldAttribute.GetName(dynamicTextScanCommand.ReferencePosition)));
				float[] elements = dynamicTextScanCommand.TransformationMatrix.Elements;
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156541), variableName, QUI.A(156604) + elements[0].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[1].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[2].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[3].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[4].ToString(CultureInfo.InvariantCulture) + QUI.A(36368) + elements[5].ToString(CultureInfo.InvariantCulture) + QUI.A(156607)));
				// Same hatch choice as the arc writer: one line hatch pattern, or the pattern
				// list, never both.
				if (dynamicTextScanCommand.IsPrimitiveLineHatchPatternSet)
				{
					this.AppendTextHatchPattern(dynamicTextScanCommand.HatchPattern, variableName, builder);
				}
				else
				{
					this.AppendTextHatchPatternList(dynamicTextScanCommand.HatchPatternList, variableName, builder);
				}
			}
		}

		/// <summary>
		/// Writes the script for one dynamic raster image command. Unlike the text writers it has
		/// no emptiness check, so a block is always appended. It requires a
		/// DynamicRasterImageScanCommand, since the `as` cast gives null for anything else.
		/// </summary>
		private void AppendDynamicRasterImage(ScanCommand command, StringBuilder builder)
		{
			DynamicRasterImageScanCommand dynamicRasterImageScanCommand = command as DynamicRasterImageScanCommand;
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(3751), new object[0]));
			string variableName = dynamicRasterImageScanCommand.VariableName;
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143109), variableName));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143164), variableName, dynamicRasterImageScanCommand.Location.X));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143187), variableName, dynamicRasterImageScanCommand.Location.Y));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143212), variableName, dynamicRasterImageScanCommand.Location.Z));
			// Angle is written exactly as stored, with no degree conversion applied.
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143253), variableName, dynamicRasterImageScanCommand.Angle));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143286), variableName, dynamicRasterImageScanCommand.DotsPerUnitLengthHorizontal));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143335), variableName, dynamicRasterImageScanCommand.DotsPerUnitLengthVertical));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143380), variableName, dynamicRasterImageScanCommand.Height));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143415), variableName, dynamicRasterImageScanCommand.Width));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143448), variableName, dynamicRasterImageScanCommand.RasterLineOffsetX));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143505), variableName, dynamicRasterImageScanCommand.RasterLineOffsetY));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143562), variableName, dynamicRasterImageScanCommand.LeadPixelsColor));
			// The block is finished by five helpers, C, B, A, D and E, called in this fixed order.
			// Each gets the same builder and command, so their fragments land in the script in
			// that order.
			C(builder, dynamicRasterImageScanCommand);
			JobScriptBuilder.B(builder, dynamicRasterImageScanCommand);
			JobScriptBuilder.A(builder, dynamicRasterImageScanCommand);
			D(builder, dynamicRasterImageScanCommand);
			E(builder, dynamicRasterImageScanCommand);
		}

		/// <summary>
		/// Writes the barcode hatch fragments for one pattern, choosing the branch by
		/// BarcodeHatchPatternType. Each branch casts with `as` to the class that matches the type,
		/// so a pattern whose type value does not match its class would yield null there. A type
		/// other than Line, Dot, Helix, Circle or DotCircle writes nothing.
		/// </summary>
		private void AppendBarcodeHatchPattern(BarcodeHatchPattern pattern, string variableName, StringBuilder builder)
		{
			BarcodeHatchPatternType barcodeHatchPatternType = pattern.BarcodeHatchPatternType;
			if (barcodeHatchPatternType == BarcodeHatchPatternType.Line)
			{
				LineBarcodeHatchPattern lineBarcodeHatchPattern = pattern as LineBarcodeHatchPattern;
				// Vertical and Serpentine pick one of four format strings. For example, Vertical
				// false with Serpentine true uses QUI.A(145948). All four variants are then
				// followed by the same line-space fragment.
				if (lineBarcodeHatchPattern.Vertical)
				{
					if (lineBarcodeHatchPattern.Serpentine)
					{
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145778), variableName));
					}
					else
					{
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145873), variableName));
					}
				}
				else if (lineBarcodeHatchPattern.Serpentine)
				{
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145948), variableName));
				}
				else
				{
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146047), variableName));
				}
				// LineSpace uses format 145737, the same one the Helix branch uses for its line
				// space.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145737), variableName, lineBarcodeHatchPattern.LineSpace));
				return;
			}
			if (barcodeHatchPatternType == BarcodeHatchPatternType.Dot)
			{
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145558), variableName));
				// Dot duration uses format 145623, which the DotCircle branch reuses.
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145623), variableName, (pattern as DotBarcodeHatchPattern).DotDuration));
				return;
			}
			if (barcodeHatchPatternType == BarcodeHatchPatternType.Helix)
			{
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145668), variableName));
				builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145737), variableName, (pattern as HelixBarcodeHatchPattern).LineSpace));
				return;
			}
			// The check is inverted: Circle skips this block and falls through to the last two
			// appends. Any other type not handled above is written here only if it is DotCircle,
			// and otherwise returns having written nothing.
			if (barcodeHatchPatternType != BarcodeHatchPatternType.Circle)
			{
				if (barcodeHatchPatternType == BarcodeHatchPatternType.DotCircle)
				{
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146244), variableName));
					DotCircleBarcodeHatchPattern dotCircleBarcodeHatchPattern = pattern as DotCircleBarcodeHatchPattern;
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(145623), variableName, dotCircleBarcodeHatchPattern.DotDuration));
					// Circle radius uses format 146197, the same one the Circle branch writes.
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146197), variableName, dotCircleBarcodeHatchPattern.CircleRadius));
					builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146329), variableName, dotCircleBarcodeHatchPattern.DotsPerCircle));
				}
				return;
			}
			// Only BarcodeHatchPatternType.Circle reaches this point.
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146126), variableName));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146197), variableName, (pattern as CircleBarcodeHatchPattern).CircleRadius));
		}

		/// <summary>
		/// Writes the single line hatch pattern as four fragments: the style's enum name, the line
		/// space, the angle converted from radians to degrees, and the repeat count.
		/// </summary>
		private void AppendTextHatchPattern(LineHatchPattern pattern, string variableName, StringBuilder builder)
		{
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146382), variableName, pattern.Style.ToString()));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146457), variableName, pattern.LineSpace));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(146510), variableName, pattern.Angle * 180f / 3.1415927f));
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156712), variableName, pattern.RepeatCount));
		}

		/// <summary>
		/// Writes a list of hatch patterns under one text variable. After the opening fragment,
		/// each pattern of a known style gets its own script name, built from variableName and a
		/// running number, then its fields, then a fragment linking it to variableName. An empty
		/// list writes only the opening fragment.
		/// </summary>
		private void AppendTextHatchPatternList(ReadOnlyCollection<HatchPattern> patterns, string variableName, StringBuilder builder)
		{
			// num numbers only the patterns actually written. It starts at 1 and is incremented
			// only after a written pattern. For a list of Line, an unhandled style, then Offset,
			// the two written patterns get numbers 1 and 2.
			int num = 1;
			// flag records whether the current pattern produced a block. It is set at the end of
			// each handled case and cleared after the link fragment, so each pattern can add at
			// most one link.
			bool flag = false;
			string text = string.Empty;
			builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156769), variableName));
			using (IEnumerator<HatchPattern> enumerator = patterns.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					HatchPattern hatchPattern = enumerator.Current;
					// The casts below are direct casts, so a pattern whose Style does not match
					// its class throws InvalidCastException. Styles with no case fall through
					// without writing anything or using up a number.
					switch (hatchPattern.Style)
					{
					case HatchingStyle.Line:
					{
						HatchPatternLine hatchPatternLine = (HatchPatternLine)hatchPattern;
						// Without incremental rotation, the pattern is named and opened with its
						// own format strings (156818, 156843) and writes one fixed Angle.
						if (!hatchPatternLine.IsIncrementalRotationEnabled)
						{
							string patternName = string.Format(CultureInfo.InvariantCulture, QUI.A(156818), variableName, num);
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156843), patternName));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156910), patternName, this.GetLineStyleText(hatchPatternLine.LineStyle)));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156991), patternName, hatchPatternLine.Spacing));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157028), patternName, hatchPatternLine.BaseX));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157061), patternName, hatchPatternLine.BaseY));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157094), patternName, hatchPatternLine.BorderGap));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157135), patternName, hatchPatternLine.BorderGapDirection.ToString()));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157232), patternName, hatchPatternLine.CornerStyle.ToString()));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157301), patternName, JobScriptBuilder.A(hatchPatternLine.WithOffset)));
							// The angle goes from radians to degrees. For example, 0.7853982 gives
							// 45.
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(143253), patternName, hatchPatternLine.Angle * 180f / 3.1415927f));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149633), patternName, hatchPatternLine.IndividualHatchLineRepeatCount));
							text = patternName;
							flag = true;
						}
						else
						{
							// With incremental rotation, different name and opening formats are
							// used. The single Angle is replaced by start angle, step angle (both
							// in degrees) and step count, while the shared fields before and after
							// are the same.
							string patternName = string.Format(CultureInfo.InvariantCulture, QUI.A(157350), variableName, num);
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157397), patternName));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156910), patternName, this.GetLineStyleText(hatchPatternLine.LineStyle)));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(156991), patternName, hatchPatternLine.Spacing));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157028), patternName, hatchPatternLine.BaseX));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157061), patternName, hatchPatternLine.BaseY));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157094), patternName, hatchPatternLine.BorderGap));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157135), patternName, hatchPatternLine.BorderGapDirection.ToString()));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157232), patternName, hatchPatternLine.CornerStyle.ToString()));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157301), patternName, JobScriptBuilder.A(hatchPatternLine.WithOffset)));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157478), patternName, hatchPatternLine.IncrementalStartAngle * 180f / 3.1415927f));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157521), patternName, hatchPatternLine.IncrementalStepAngle * 180f / 3.1415927f));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157572), patternName, hatchPatternLine.IncrementalStepCount));
							builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149633), patternName, hatchPatternLine.IndividualHatchLineRepeatCount));
							text = patternName;
							flag = true;
						}
						break;
					}
					case HatchingStyle.Offset:
					{
						// Offset, InOffset and Helix each use their own name and opening formats,
						// but share the corner style format 157232 and the repeat count format
						// 149633 with the Line case.
						string patternName = string.Format(CultureInfo.InvariantCulture, QUI.A(157631), variableName, num);
						HatchPatternOffset hatchPatternOffset = (HatchPatternOffset)hatchPattern;
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157668), patternName));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157232), patternName, hatchPatternOffset.CornerStyle.ToString()));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157739), patternName, hatchPatternOffset.OffsetGap));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157780), patternName, this.GetOffsetStyleText(hatchPatternOffset.OffsetStyle)));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149633), patternName, hatchPatternOffset.IndividualHatchLineRepeatCount));
						text = patternName;
						flag = true;
						break;
					}
					case HatchingStyle.InOffset:
					{
						string patternName = string.Format(CultureInfo.InvariantCulture, QUI.A(157849), variableName, num);
						HatchPatternOffsetInOut hatchPatternOffsetInOut = (HatchPatternOffsetInOut)hatchPattern;
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157888), patternName));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157232), patternName, hatchPatternOffsetInOut.CornerStyle.ToString()));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157969), patternName, hatchPatternOffsetInOut.InsideOffsetCount));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(158026), patternName, hatchPatternOffsetInOut.InsideOffsetGap));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(158079), patternName, hatchPatternOffsetInOut.OutsideOffsetCount));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(158138), patternName, hatchPatternOffsetInOut.OutsideOffsetGap));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149633), patternName, hatchPatternOffsetInOut.IndividualHatchLineRepeatCount));
						text = patternName;
						flag = true;
						break;
					}
					case HatchingStyle.Helix:
					{
						string patternName = string.Format(CultureInfo.InvariantCulture, QUI.A(158193), variableName, num);
						HatchPatternHelix hatchPatternHelix = (HatchPatternHelix)hatchPattern;
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(158220), patternName));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(157232), patternName, hatchPatternHelix.CornerStyle.ToString()));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(158289), patternName, hatchPatternHelix.HelixGap));
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(149633), patternName, hatchPatternHelix.IndividualHatchLineRepeatCount));
						text = patternName;
						flag = true;
						break;
					}
					}
					// text still holds the name just built, so the link fragment pairs the text
					// variable with this pattern's name before the counter moves on.
					if (flag)
					{
						builder.Append(string.Format(CultureInfo.InvariantCulture, QUI.A(158328), variableName, text));
						num++;
						flag = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns the enum name of the line style, except that Tangential is written under the
		/// Zigzag name. Every other value is written as its own name.
		/// </summary>
		private string GetLineStyleText(HatchLineStyle style)
		{
			string text = style.ToString();
			if (style == HatchLineStyle.Tangential)
			{
				text = HatchLineStyle.Zigzag.ToString();
			}
			return text;
		}

		/// <summary>
		/// Returns the offset style's enum name, except that SpiralOut and SpiralIn are replaced by
		/// the texts from QUI.A(158379) and QUI.A(158394).
		/// </summary>
		private string GetOffsetStyleText(HatchOffsetStyle style)
		{
			string text = style.ToString();
			if (style == HatchOffsetStyle.SpiralOut)
			{
				text = QUI.A(158379);
			}
			else if (style == HatchOffsetStyle.SpiralIn)
			{
				text = QUI.A(158394);
			}
			return text;
		}

		/// <summary>
		/// Puts a fresh JRI into target.A before passing the fonts to it. The fonts therefore
		/// always go to the new instance, never to one set on target.A earlier.
		/// </summary>
		private static void CreateFontTables(KRI target, IEnumerable<EmbeddedFont> fonts)
		{
			target.A = new JRI();
			target.A.A(fonts);
		}
	}
}
