/*
 * Turns scan command sets into mark table commands and script text, and keeps the laser settings
 * of the current job so that repeated settings are not emitted again. CreateMarkTableCommand
 * builds a command object for a set that holds a single scan command and hands it to a writer
 * chosen by the command type. The raster and barcode helpers append "Call ..." lines keyed by a
 * command's VariableName. ApplyLaserParameters replaces the jobLaserParameters cache, then either
 * pushes every parameter or selects a named laser variable. The Set* methods compare each value
 * against that cache and emit a command only on a change, so they rely on ApplyLaserParameters
 * having created the cache first.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace A
{
	internal partial class MainScriptBuilder
	{
		/// <summary>
		/// Writes one script line for each DynamicRasterImage command in the set and skips every
		/// other type. Each line is a backslash, the mark table command's A, a comma, an optional
		/// backslash-wrapped block from dfa, then a comma and the new wrapper's A. Each wrapper is
		/// also added to dynamicRasterImageWrapperList, so the wrapper list and the script lines
		/// stay in the same order.
		/// </summary>
		private void AppendDynamicRasterImages(ScanCommandSet scanCommandSet, StringBuilder markScriptBuilder, RFJ markTableCommand, UFJ dynamicRasterImageWrapperList, IEnumerable<LaserVariable> laserVariableList, bool isGraphImageProcessedImage)
		{
			foreach (ScanCommand scanCommand in scanCommandSet.ScanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.DynamicRasterImage)
				{
					DynamicRasterImageScanCommand dynamicRasterImageScanCommand = scanCommand as DynamicRasterImageScanCommand;
					markScriptBuilder.Append("\\");
					markScriptBuilder.Append(markTableCommand.A);
					markScriptBuilder.Append(",");
					// The same static test runs again after the line is written. Both calls get
					// the same arguments, so the opening block and the closing "End If" are
					// written as a pair.
					if (MainScriptBuilder.A(scanCommandSet, laserVariableList))
					{
						markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\\{0}\\", new object[]
						{
							this.dfa(scanCommandSet, laserVariableList)
						}));
					}
					// The wrapper is created before its A is formatted into the line, because the
					// line refers to the wrapper by that value.
					KFJ dynamicRasterImageWrapper = new KFJ(dynamicRasterImageScanCommand, this.A(), scanCommandSet);
					dynamicRasterImageWrapperList.A.Add(dynamicRasterImageWrapper);
					markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, ",{0}\n", new object[]
					{
						dynamicRasterImageWrapper.A
					}));
					if (MainScriptBuilder.A(scanCommandSet, laserVariableList))
					{
						markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "End If\n", new object[0]));
					}
				}
			}
		}

		/// <summary>
		/// Returns a command only when the set holds exactly one scan command of a type listed in
		/// the switch. For an empty set, a set of two or more commands, or any other type, it
		/// returns null and writes nothing, so callers have to handle null.
		/// </summary>
		private RFJ CreateMarkTableCommand(WelveVex.ScanDevice.ScanInterface.ScanningImage scanningImage, ScanCommandSet scanCommandSet, bool isCoordinateSchemeLightBurn, StringBuilder markScriptBuilder, UFJ dynamicRasterImageWrapperList, IEnumerable<LaserVariable> laserVariableList, IList<string> unusedLaserVariableList)
		{
			RFJ result = null;
			if (scanCommandSet.ScanCommands.Count == 1)
			{
				ScanCommandType scanCommandType = scanCommandSet.ScanCommands[0].ScanCommandType;
				// Every case builds the command the same way with this.A and differs only in the
				// writer that appends the script text. To add a type, add a case here and, if it
				// belongs to the hatch group, add it to ContainsHatching as well.
				switch (scanCommandType)
				{
				case ScanCommandType.Polyline:
					result = this.A(scanningImage, scanCommandSet, laserVariableList, isCoordinateSchemeLightBurn);
					MainScriptBuilder.A(scanCommandSet, markScriptBuilder, result, laserVariableList, unusedLaserVariableList, scanningImage.IsProcessedImage);
					break;
				case ScanCommandType.Polygon:
					result = this.A(scanningImage, scanCommandSet, laserVariableList, isCoordinateSchemeLightBurn);
					MainScriptBuilder.B(scanCommandSet, markScriptBuilder, result, laserVariableList, unusedLaserVariableList, scanningImage.IsProcessedImage);
					break;
				// These six types share writer C. ContainsHatching treats the same six types as
				// hatching.
				case ScanCommandType.Aperture:
				case ScanCommandType.Hatching:
				case ScanCommandType.HatchShape:
				case ScanCommandType.Rectangle:
				case ScanCommandType.Ellipse:
				case ScanCommandType.SciBarcodeHatching:
					result = this.A(scanningImage, scanCommandSet, laserVariableList, isCoordinateSchemeLightBurn);
					MainScriptBuilder.C(scanCommandSet, markScriptBuilder, result, laserVariableList, unusedLaserVariableList, scanningImage.IsProcessedImage);
					break;
				case ScanCommandType.DynamicRasterImage:
					result = this.A(scanningImage, scanCommandSet, laserVariableList, isCoordinateSchemeLightBurn);
					this.AppendDynamicRasterImages(scanCommandSet, markScriptBuilder, result, dynamicRasterImageWrapperList, laserVariableList, scanningImage.IsProcessedImage);
					break;
				case ScanCommandType.StaticRasterImage:
					result = this.A(scanningImage, scanCommandSet, laserVariableList, isCoordinateSchemeLightBurn);
					this.A(scanCommandSet, markScriptBuilder, result, dynamicRasterImageWrapperList, laserVariableList);
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Stops at the first Polyline and returns true. It returns false for an empty list.
		/// </summary>
		private static bool ContainsPolyline(IList<ScanCommand> scanCommands)
		{
			using (IEnumerator<ScanCommand> enumerator = scanCommands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ScanCommandType == ScanCommandType.Polyline)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same scan as ContainsPolyline, but it matches Polygon.
		/// </summary>
		private static bool ContainsPolygon(IList<ScanCommand> scanCommands)
		{
			using (IEnumerator<ScanCommand> enumerator = scanCommands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ScanCommandType == ScanCommandType.Polygon)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same scan as ContainsPolyline, but it matches StaticRasterImage.
		/// </summary>
		private static bool ContainsStaticRasterImage(IList<ScanCommand> scanCommands)
		{
			using (IEnumerator<ScanCommand> enumerator = scanCommands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ScanCommandType == ScanCommandType.StaticRasterImage)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true as soon as a command belongs to the hatch group used in
		/// CreateMarkTableCommand.
		/// </summary>
		private static bool ContainsHatching(IList<ScanCommand> scanCommands)
		{
			using (IEnumerator<ScanCommand> enumerator = scanCommands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ScanCommand scanCommand = enumerator.Current;
					ScanCommandType scanCommandType = scanCommand.ScanCommandType;
					switch (scanCommandType)
					{
					case ScanCommandType.Aperture:
					case ScanCommandType.Hatching:
					case ScanCommandType.HatchShape:
					case ScanCommandType.Rectangle:
					case ScanCommandType.Ellipse:
					case ScanCommandType.SciBarcodeHatching:
						// The break only leaves the switch, so control falls to the return true
						// below. The default case's continue moves on to the next command.
						break;
					default:
						continue;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same scan as ContainsPolyline, but it matches DynamicRasterImage.
		/// </summary>
		private static bool ContainsDynamicRasterImage(IList<ScanCommand> scanCommands)
		{
			using (IEnumerator<ScanCommand> enumerator = scanCommands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ScanCommandType == ScanCommandType.DynamicRasterImage)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a barcode type to a comma-separated group string; several types share one group.
		/// For example, EAN13 gives "ean8,ean13,upce" and ITF14 gives "itf,itf14,upca". Any type
		/// not listed, Code128 included, gives "code128".
		/// </summary>
		private static string GetBarcodeSymbologyGroup(BarcodeType barcodeType)
		{
			switch (barcodeType)
			{
			case BarcodeType.Code128:
				return "code128";
			case BarcodeType.Aztec:
				return "azteccode";
			case BarcodeType.Code16K:
			case BarcodeType.Code39:
			case BarcodeType.Code93:
			case BarcodeType.Codabar:
				return "code128,code39,code93,codabar";
			case BarcodeType.DataMatrix:
				return "datamatrix";
			case BarcodeType.QRCode:
				return "qr";
			case BarcodeType.ITF:
			case BarcodeType.ITF14:
				return "itf,itf14,upca";
			case BarcodeType.GS1DataMatrix:
			case BarcodeType.MicroPDF417:
			case BarcodeType.PDF417:
			case BarcodeType.MaxiCode:
			case BarcodeType.GS1Databar:
			case BarcodeType.MicroQRCode:
				return "datamatrix,pdf417,qr";
			case BarcodeType.EAN8:
			case BarcodeType.EAN13:
			case BarcodeType.UPCE:
				return "ean8,ean13,upce";
			case BarcodeType.GridMatrix:
			case BarcodeType.HanXin:
			case BarcodeType.RMQRCode:
				return "hanxin,gridmatrix,rmqr";
			case BarcodeType.GS1DotCode:
				return "graphic";
			case BarcodeType.DotCode:
				return "dotcode";
			default:
				return "code128";
			}
		}

		/// <summary>
		/// Returns the enum name in lower case for the listed types and an empty string for all
		/// others. For example, EAN13 gives "ean13", while Code128, Aztec, DataMatrix, QRCode and
		/// DotCode give an empty string.
		/// </summary>
		private static string GetBarcodeTypeName(BarcodeType barcodeType)
		{
			switch (barcodeType)
			{
			case BarcodeType.ITF:
			case BarcodeType.GS1DataMatrix:
			case BarcodeType.Code16K:
			case BarcodeType.Code39:
			case BarcodeType.Code93:
			case BarcodeType.Codabar:
			case BarcodeType.EAN8:
			case BarcodeType.GridMatrix:
			case BarcodeType.MicroPDF417:
			case BarcodeType.EAN13:
			case BarcodeType.UPCE:
			case BarcodeType.PDF417:
			case BarcodeType.MaxiCode:
			case BarcodeType.GS1Databar:
			case BarcodeType.MicroQRCode:
			case BarcodeType.HanXin:
			case BarcodeType.RMQRCode:
			case BarcodeType.ITF14:
				return barcodeType.ToString().ToLower(CultureInfo.InvariantCulture);
			}
			return string.Empty;
		}

		/// <summary>
		/// Joins name and value with a comma, or returns an empty string when value is null or
		/// empty, so an empty barcode type name leaves no argument at all. For example, ("t",
		/// "ean13") gives "t,ean13" and ("t", "") gives "".
		/// </summary>
		private static string JoinArgument(string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				return name + "," + value;
			}
			return string.Empty;
		}

		/// <summary>
		/// Prefixes the lower-cased enum member name, so every MarkingOrder value gives
		/// "--ma_order_" followed by its name.
		/// </summary>
		private static string GetMarkingOrderArgument(MarkingOrder markingOrder)
		{
			return "--ma_order_" + markingOrder.ToString().ToLower(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// false gives "-y" and true gives "-n".
		/// </summary>
		private static string GetYesNoArgument(bool value)
		{
			if (!value)
			{
				return "-y";
			}
			return "-n";
		}

		/// <summary>
		/// Builds the power channel setting text from the lower-cased PowerPort name.
		/// AppendProgramming embeds this text inside a quoted argument.
		/// </summary>
		private static string GetPowerChannelSetting(PowerPort powerPort)
		{
			return "settings.current_part.laser.power_channel " + powerPort.ToString().ToLower(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Erases and recreates the table named by the command's VariableName, sized to the profile
		/// length, then writes one row per profile entry. Rows are 1-based, the column is 1, and
		/// the value has one decimal. For example, {12.34f, 5f} gives row 1 "12.3" and row 2 "5.0".
		/// An empty profile produces a table of size 0 and no rows.
		/// </summary>
		private static void AppendEnergyProfile(StringBuilder markScriptBuilder, DynamicRasterImageScanCommand dynamicRasterImageScanCommand)
		{
			float[] energyProfile = dynamicRasterImageScanCommand.GetEnergyProfile();
			markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call Erase(\"{0}\")\nCall ProduceTable(\"{0}\",{1})\n'Energy Density\n", new object[]
			{
				dynamicRasterImageScanCommand.VariableName,
				energyProfile.Length
			}));
			for (int i = 0; i < energyProfile.Length; i++)
			{
				markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call SetTableValue(\"{0}\",{1},1,\"{2:0.0}\")\n", new object[]
				{
					dynamicRasterImageScanCommand.VariableName,
					i + 1,
					energyProfile[i]
				}));
			}
		}

		/// <summary>
		/// Writes one SetTableValue call per skipping range, always with 1 as the second argument.
		/// The bounds are put in ascending order first, so a range entered as Low 200 and High 50
		/// is written as 50,200.
		/// </summary>
		private static void AppendSkippingColorRanges(StringBuilder markScriptBuilder, DynamicRasterImageScanCommand dynamicRasterImageScanCommand)
		{
			using (IEnumerator<SkippingColorRange> enumerator = dynamicRasterImageScanCommand.SkippingColorRanges.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SkippingColorRange skippingColorRange = enumerator.Current;
					int lowValue = Math.Min(skippingColorRange.LowValue, skippingColorRange.HighValue);
					int highValue = Math.Max(skippingColorRange.LowValue, skippingColorRange.HighValue);
					markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call SetTableValue(\"{0}\",1,{1},{2})\n", new object[]
					{
						dynamicRasterImageScanCommand.VariableName,
						lowValue,
						highValue
					}));
				}
			}
		}

		/// <summary>
		/// Builds the scanning order as the lower-cased raster direction name followed by a call on
		/// a trace mode. Horizontal with Serpentine, for example, gives
		/// horizontal("trace_bidirectionally") and a newline. A raster direction not listed, or a
		/// pixel direction not listed, leaves the trace mode empty. The text keeps its inner quotes
		/// and newline when it is placed inside the quoted second argument.
		/// </summary>
		private static void AppendScanningOrder(StringBuilder markScriptBuilder, DynamicRasterImageScanCommand dynamicRasterImageScanCommand)
		{
			string str = dynamicRasterImageScanCommand.RasterScanningDirection.ToString().ToLower(CultureInfo.InvariantCulture);
			string str2 = string.Empty;
			switch (dynamicRasterImageScanCommand.RasterScanningDirection)
			{
			case RasterScanningDirection.Horizontal:
			case RasterScanningDirection.Vertical:
				// For line rasters, Forward and Reverse choose left-to-right and right-to-left
				// tracing.
				switch (dynamicRasterImageScanCommand.PixelScanningDirection)
				{
				case PixelScanningDirection.Forward:
					str2 = "trace_in_from_left_to_right";
					break;
				case PixelScanningDirection.Reverse:
					str2 = "trace_in_from_right_to_left";
					break;
				case PixelScanningDirection.Serpentine:
					str2 = "trace_bidirectionally";
					break;
				}
				break;
			case RasterScanningDirection.ConcentricFromCenter:
			case RasterScanningDirection.RadialCenterOut:
				// For concentric and radial rasters, Forward and Reverse choose bottom-to-top and
				// top-to-bottom tracing instead.
				switch (dynamicRasterImageScanCommand.PixelScanningDirection)
				{
				case PixelScanningDirection.Forward:
					str2 = "trace_in_from_bottom_to_top";
					break;
				case PixelScanningDirection.Reverse:
					str2 = "trace_in_from_top_to_bottom";
					break;
				case PixelScanningDirection.Serpentine:
					str2 = "trace_bidirectionally";
					break;
				}
				break;
			}
			string text = string.Format(CultureInfo.InvariantCulture, "{0}(\"{1}\")\n", new object[]
			{
				str,
				str2
			});
			markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call SetScanningOrder(\"{0}\",\"{1}\")\n", new object[]
			{
				dynamicRasterImageScanCommand.VariableName,
				text
			}));
		}

		/// <summary>
		/// Builds a ProgramPart call, followed by the activation call for the pixel modulation
		/// mode, and passes both as one quoted argument. A modulation value not listed leaves only
		/// "Call ProgramPart()" and its newline. No newline follows the SetProgramming call, so
		/// whatever is appended next continues on the same line.
		/// </summary>
		private static void AppendProgramming(StringBuilder markScriptBuilder, DynamicRasterImageScanCommand dynamicRasterImageScanCommand)
		{
			string arg = string.Empty;
			switch (dynamicRasterImageScanCommand.PixelModulation)
			{
			// Skywriting passes the power channel setting and five timing values in this fixed
			// order. The DynamicRate case passes only LaserOnTime, and StaticRate passes only the
			// channel setting.
			case PixelModulation.Skywriting:
				arg = string.Format(CultureInfo.InvariantCulture, "Call ActivateMOPA(\"{0}\",{1},{2},{3},{4},{5})\n", new object[]
				{
					MainScriptBuilder.GetPowerChannelSetting(dynamicRasterImageScanCommand.Port),
					dynamicRasterImageScanCommand.PulsePeriod,
					dynamicRasterImageScanCommand.LeadIn,
					dynamicRasterImageScanCommand.LeadOut,
					dynamicRasterImageScanCommand.SettlingTime,
					dynamicRasterImageScanCommand.LaserOnTime
				});
				break;
			case PixelModulation.DynamicRate:
				arg = string.Format(CultureInfo.InvariantCulture, "Call ActivateDynamicRate(\"{0}\")\n", new object[]
				{
					dynamicRasterImageScanCommand.LaserOnTime
				});
				break;
			case PixelModulation.StaticRate:
				arg = string.Format(CultureInfo.InvariantCulture, "Call ActivateStaticRate(\"{0}\")\n", new object[]
				{
					MainScriptBuilder.GetPowerChannelSetting(dynamicRasterImageScanCommand.Port)
				});
				break;
			case PixelModulation.ContinuousWave:
				arg = string.Format(CultureInfo.InvariantCulture, "Call ActivateContinuousWave()\n", new object[0]);
				break;
			}
			string str = string.Format(CultureInfo.InvariantCulture, "Call ProgramPart()\n{0}", new object[]
			{
				arg
			});
			markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call SetProgramming(\"{0}\",\"{1}\")", new object[]
			{
				dynamicRasterImageScanCommand.VariableName,
				str
			}));
		}

		/// <summary>
		/// Chooses non-progressive mode, with a line count and a function name, when
		/// EnableNonProgressiveMode is set, and progressive mode otherwise. Like AppendProgramming,
		/// it appends no trailing newline.
		/// </summary>
		private static void AppendProgressiveMode(StringBuilder markScriptBuilder, DynamicRasterImageScanCommand dynamicRasterImageScanCommand)
		{
			if (dynamicRasterImageScanCommand.EnableNonProgressiveMode)
			{
				markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call NonProgressiveMode(\"{0}\",{1},\"{2}\")", new object[]
				{
					dynamicRasterImageScanCommand.VariableName,
					dynamicRasterImageScanCommand.LineCount,
					dynamicRasterImageScanCommand.FunctionName
				}));
				return;
			}
			markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call ProgressiveMode(\"{0}\")", new object[]
			{
				dynamicRasterImageScanCommand.VariableName
			}));
		}

		/// <summary>
		/// Adds the hatch shape to the command as is when the scan device can generate the hatch
		/// itself. Otherwise it hands the shape to LFJ.A.
		/// </summary>
		private static void AddHatchShape(RFJ markTableCommand, HatchShapeScanCommand hatchShapeScanCommand)
		{
			if (MainScriptBuilder.CanGenerateHatchInScanDevice(hatchShapeScanCommand))
			{
				MainScriptBuilder.AddHatchShapeToScanDevice(markTableCommand, hatchShapeScanCommand);
				return;
			}
			LFJ.A(markTableCommand, hatchShapeScanCommand);
		}

		/// <summary>
		/// Returns true only when GenerateInScanDevice is set and every pattern is a straight Line
		/// style with no border gap, no wavy line and no incremental rotation. Any pattern that
		/// breaks one of these rules ends the scan with false. An empty pattern list with the flag
		/// set returns true.
		/// </summary>
		private static bool CanGenerateHatchInScanDevice(HatchShapeScanCommand hatchShapeScanCommand)
		{
			bool result = hatchShapeScanCommand.GenerateInScanDevice;
			if (hatchShapeScanCommand.GenerateInScanDevice)
			{
				using (IEnumerator<HatchPattern> enumerator = hatchShapeScanCommand.HatchPatternList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						HatchPattern hatchPattern = enumerator.Current;
						if (hatchPattern.Style != HatchingStyle.Line)
						{
							result = false;
							break;
						}
						HatchPatternLine hatchPatternLine = hatchPattern as HatchPatternLine;
						if (hatchPatternLine.BorderGap > 0f)
						{
							result = false;
							break;
						}
						if (hatchPatternLine.LineStyle == HatchLineStyle.Wavy)
						{
							result = false;
							break;
						}
						if (hatchPatternLine.IsIncrementalRotationEnabled)
						{
							result = false;
							break;
						}
					}
					return result;
				}
			}
			return result;
		}

		private static void AddHatchShapeToScanDevice(RFJ markTableCommand, HatchShapeScanCommand hatchShapeScanCommand)
		{
			markTableCommand.A(hatchShapeScanCommand);
		}

		/// <summary>
		/// Writes a barcode hatch call only for SciLineBarcodeHatchPattern. Any other pattern type
		/// appends nothing. The first angle follows the line direction and the second follows the
		/// step direction.
		/// </summary>
		private void AppendBarcodeHatch(SciBarcodeHatchPattern hatchPattern, BarcodeScanDirection lineScanDirection, BarcodeScanDirection stepScanDirection, string variableName, StringBuilder markScriptBuilder)
		{
			SciLineBarcodeHatchPattern sciLineBarcodeHatchPattern = hatchPattern as SciLineBarcodeHatchPattern;
			if (sciLineBarcodeHatchPattern != null)
			{
				string str = "0.0";
				string str2 = "0.0";
				// For a vertical pattern, a Downward line gives 0 and any other line direction
				// gives 180, while a Forward step gives 90 and any other gives 270. For example,
				// Downward with Forward gives angles 0.0 and 90.0.
				if (sciLineBarcodeHatchPattern.Vertical)
				{
					if (lineScanDirection == BarcodeScanDirection.Downward)
					{
						str = "0.0";
					}
					else
					{
						str = "180.0";
					}
					if (stepScanDirection == BarcodeScanDirection.Forward)
					{
						str2 = "90.0";
					}
					else
					{
						str2 = "270.0";
					}
				}
				else
				{
					// For a horizontal pattern the angles turn a quarter turn: a Forward line
					// gives 90, otherwise 270, and a Downward step gives 180, otherwise 0.
					if (lineScanDirection == BarcodeScanDirection.Forward)
					{
						str = "90.0";
					}
					else
					{
						str = "270.0";
					}
					if (stepScanDirection == BarcodeScanDirection.Downward)
					{
						str2 = "180.0";
					}
					else
					{
						str2 = "0.0";
					}
				}
				markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call SetScanBarcodeHatch(\"{0}\",90,QINT_VECTOR,{1},{2},0,0)\n", new object[]
				{
					variableName,
					str,
					str2
				}));
			}
		}

		/// <summary>
		/// Emits the output port, a laser-on delay call and a comment line, then closes with "End
		/// If". This text opens no If, so it has to follow an If block that is already open in the
		/// script.
		/// </summary>
		private void AppendOutputPortSetup(StringBuilder markScriptBuilder, string outputPort)
		{
			markScriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Call SetOutputPort(\"{0}\")\n", new object[]
			{
				outputPort
			}));
			markScriptBuilder.Append("Call LaserOnDelay()\n");
			markScriptBuilder.Append("'Pipeline Delay = 0\n");
			markScriptBuilder.Append("End If\n");
		}

		/// <summary>
		/// Starts a new parameter cache on every call, so earlier compare-and-skip state is
		/// dropped. Without a variable name, every parameter is sent unconditionally and recorded.
		/// With a variable name, the variable is selected instead, and the fresh cache holds no
		/// parameter values from the set.
		/// </summary>
		private void ApplyLaserParameters(ScanCommandSet scanCommandSet, bool isOptionEnabled, RFJ markTableCommand)
		{
			this.jobLaserParameters = new LaserParameters();
			if (string.IsNullOrEmpty(scanCommandSet.VariableName))
			{
				markTableCommand.A(scanCommandSet.PipelineDelay);
				this.jobLaserParameters.PipelineDelay = scanCommandSet.PipelineDelay;
				markTableCommand.B(scanCommandSet.JumpDelay);
				this.jobLaserParameters.JumpDelay = scanCommandSet.JumpDelay;
				markTableCommand.D(scanCommandSet.JumpSpeed);
				this.jobLaserParameters.JumpSpeed = scanCommandSet.JumpSpeed;
				markTableCommand.A(scanCommandSet.MarkDelay);
				this.jobLaserParameters.MarkDelay = scanCommandSet.MarkDelay;
				markTableCommand.D(scanCommandSet.LaserOffDelay);
				this.jobLaserParameters.LaserOffDelay = scanCommandSet.LaserOffDelay;
				markTableCommand.C(scanCommandSet.LaserOnDelay);
				this.jobLaserParameters.LaserOnDelay = scanCommandSet.LaserOnDelay;
				markTableCommand.E(scanCommandSet.PolyDelay);
				this.jobLaserParameters.PolyDelay = scanCommandSet.PolyDelay;
				markTableCommand.A(isOptionEnabled);
				this.jobOptionEnabled = isOptionEnabled;
				markTableCommand.A(scanCommandSet.VelocityCompensationMode, scanCommandSet.VelocityCompensationLimit, scanCommandSet.VelocityCompensationAggressiveness);
				this.jobLaserParameters.VelocityCompensationMode = scanCommandSet.VelocityCompensationMode;
				this.jobLaserParameters.VelocityCompensationLimit = scanCommandSet.VelocityCompensationLimit;
				this.jobLaserParameters.VelocityCompensationAggressiveness = scanCommandSet.VelocityCompensationAggressiveness;
				// A negative waveform is not sent but is still recorded, so SetPulseWaveform later
				// compares against it.
				if (scanCommandSet.PulseWaveform >= 0)
				{
					markTableCommand.G(scanCommandSet.PulseWaveform);
				}
				this.jobLaserParameters.PulseWaveform = scanCommandSet.PulseWaveform;
				markTableCommand.C(scanCommandSet.MarkingPowerPercentage);
				this.jobLaserParameters.MarkingPowerPercentage = scanCommandSet.MarkingPowerPercentage;
				markTableCommand.B(scanCommandSet.MarkingSpeed);
				this.jobLaserParameters.MarkingSpeed = scanCommandSet.MarkingSpeed;
				// A wobble thickness above zero takes priority over a wobble pattern, and only the
				// pattern branch records the pattern. When neither applies, wobble is turned off.
				// Thickness and overlap are recorded in every case.
				if (scanCommandSet.WobbleThickness > 0f)
				{
					markTableCommand.C(scanCommandSet.WobbleThickness, scanCommandSet.WobbleOverlapPercentage);
					markTableCommand.B(true);
				}
				else if (scanCommandSet.WobblePattern != null)
				{
					markTableCommand.A(scanCommandSet.WobblePattern);
					this.jobLaserParameters.WobblePattern = scanCommandSet.WobblePattern;
					markTableCommand.B(true);
				}
				else
				{
					markTableCommand.B(false);
				}
				this.jobLaserParameters.WobbleThickness = scanCommandSet.WobbleThickness;
				this.jobLaserParameters.WobbleOverlapPercentage = scanCommandSet.WobbleOverlapPercentage;
				// Both channels are sent the same modulation frequency, each with its own duty
				// cycle.
				markTableCommand.F(1, scanCommandSet.ModulationFrequency, scanCommandSet.ChannelOneDutyCycle);
				markTableCommand.F(2, scanCommandSet.ModulationFrequency, scanCommandSet.ChannelTwoDutyCycle);
				this.jobLaserParameters.ModulationFrequency = scanCommandSet.ModulationFrequency;
				this.jobLaserParameters.ChannelOneDutyCycle = scanCommandSet.ChannelOneDutyCycle;
				this.jobLaserParameters.ChannelTwoDutyCycle = scanCommandSet.ChannelTwoDutyCycle;
				markTableCommand.G(scanCommandSet.MaxRadialError);
				this.jobLaserParameters.MaxRadialError = scanCommandSet.MaxRadialError;
				markTableCommand.H(scanCommandSet.BreakAngle);
				this.jobLaserParameters.BreakAngle = scanCommandSet.BreakAngle;
				// An empty name marks the cache as holding explicit values rather than a selected
				// variable.
				this.jobLaserParameters.Name = string.Empty;
				return;
			}
			this.SelectLaserVariable(scanCommandSet.VariableName, markTableCommand);
		}

		/// <summary>
		/// Sends the variable selection only when the name differs from the cached name, ignoring
		/// case. For example, selecting "Fast" after "fast" sends nothing.
		/// </summary>
		private void SelectLaserVariable(string variableName, RFJ markTableCommand)
		{
			if (string.Compare(this.jobLaserParameters.Name, variableName, StringComparison.OrdinalIgnoreCase) != 0)
			{
				markTableCommand.A(variableName);
				this.jobLaserParameters.Name = variableName;
			}
		}

		/// <summary>
		/// When a variable is selected, copies its parameters into the cache, so later Set* calls
		/// compare against real values. It then clears the name, just as ApplyLaserParameters does
		/// for explicit values. If the name matches no variable, the cache and the name stay as
		/// they were.
		/// </summary>
		private void ResolveLaserVariable(IEnumerable<LaserVariable> laserVariableList)
		{
			if (!string.IsNullOrEmpty(this.jobLaserParameters.Name))
			{
				LaserVariable laserVariable = laserVariableList.FirstOrDefault(new Func<LaserVariable, bool>(this.IsCurrentLaserVariable));
				if (laserVariable != null)
				{
					this.jobLaserParameters.PipelineDelay = laserVariable.PipelineDelay;
					this.jobLaserParameters.JumpDelay = laserVariable.JumpDelay;
					this.jobLaserParameters.JumpSpeed = laserVariable.JumpSpeed;
					this.jobLaserParameters.MarkDelay = laserVariable.MarkDelay;
					this.jobLaserParameters.LaserOffDelay = laserVariable.LaserOffDelay;
					this.jobLaserParameters.LaserOnDelay = laserVariable.LaserOnDelay;
					this.jobLaserParameters.PolyDelay = laserVariable.PolyDelay;
					this.jobLaserParameters.VelocityCompensationMode = laserVariable.VelocityCompensationMode;
					this.jobLaserParameters.VelocityCompensationLimit = laserVariable.VelocityCompensationLimit;
					this.jobLaserParameters.VelocityCompensationAggressiveness = laserVariable.VelocityCompensationAggressiveness;
					this.jobLaserParameters.PulseWaveform = laserVariable.PulseWaveform;
					this.jobLaserParameters.MarkingPowerPercentage = laserVariable.MarkingPowerPercentage;
					this.jobLaserParameters.MarkingSpeed = laserVariable.MarkingSpeed;
					this.jobLaserParameters.WobbleThickness = laserVariable.WobbleThickness;
					this.jobLaserParameters.WobbleOverlapPercentage = laserVariable.WobbleOverlapPercentage;
					this.jobLaserParameters.ModulationFrequency = laserVariable.ModulationFrequency;
					this.jobLaserParameters.ChannelOneDutyCycle = laserVariable.ChannelOneDutyCycle;
					this.jobLaserParameters.ChannelTwoDutyCycle = laserVariable.ChannelTwoDutyCycle;
					this.jobLaserParameters.MaxRadialError = laserVariable.MaxRadialError;
					this.jobLaserParameters.BreakAngle = laserVariable.BreakAngle;
					this.jobLaserParameters.Name = string.Empty;
				}
			}
		}

		/// <summary>
		/// Each Set* method sends its value only when it differs from the cached value and then
		/// records it. Calling SetPipelineDelay(2f) twice, for example, sends one command. Float
		/// values are compared exactly.
		/// </summary>
		private void SetPipelineDelay(float pipelineDelay, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.PipelineDelay != pipelineDelay)
			{
				markTableCommand.A(pipelineDelay);
				this.jobLaserParameters.PipelineDelay = pipelineDelay;
			}
		}

		/// <summary>
		/// Uses the same compare-and-skip pattern for the jump delay.
		/// </summary>
		private void SetJumpDelay(int jumpDelay, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.JumpDelay != jumpDelay)
			{
				markTableCommand.B(jumpDelay);
				this.jobLaserParameters.JumpDelay = jumpDelay;
			}
		}

		private void SetJumpSpeed(float jumpSpeed, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.JumpSpeed != jumpSpeed)
			{
				markTableCommand.D(jumpSpeed);
				this.jobLaserParameters.JumpSpeed = jumpSpeed;
			}
		}

		private void SetMarkDelay(int markDelay, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.MarkDelay != markDelay)
			{
				markTableCommand.A(markDelay);
				this.jobLaserParameters.MarkDelay = markDelay;
			}
		}

		/// <summary>
		/// Uses the same compare-and-skip pattern as the other delays, through the command's C
		/// method.
		/// </summary>
		private void SetLaserOnDelay(int laserOnDelay, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.LaserOnDelay != laserOnDelay)
			{
				markTableCommand.C(laserOnDelay);
				this.jobLaserParameters.LaserOnDelay = laserOnDelay;
			}
		}

		private void SetLaserOffDelay(int laserOffDelay, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.LaserOffDelay != laserOffDelay)
			{
				markTableCommand.D(laserOffDelay);
				this.jobLaserParameters.LaserOffDelay = laserOffDelay;
			}
		}

		private void SetPolyDelay(int polyDelay, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.PolyDelay != polyDelay)
			{
				markTableCommand.E(polyDelay);
				this.jobLaserParameters.PolyDelay = polyDelay;
			}
		}

		/// <summary>
		/// Sends all three velocity compensation values together whenever any one of them changes.
		/// </summary>
		private void SetVelocityCompensation(VelocityCompensationMode velocityCompensationMode, float velocityCompensationLimit, float velocityCompensationAggressiveness, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.VelocityCompensationMode != velocityCompensationMode || this.jobLaserParameters.VelocityCompensationLimit != velocityCompensationLimit || this.jobLaserParameters.VelocityCompensationAggressiveness != velocityCompensationAggressiveness)
			{
				markTableCommand.A(velocityCompensationMode, velocityCompensationLimit, velocityCompensationAggressiveness);
				this.jobLaserParameters.VelocityCompensationMode = velocityCompensationMode;
				this.jobLaserParameters.VelocityCompensationLimit = velocityCompensationLimit;
				this.jobLaserParameters.VelocityCompensationAggressiveness = velocityCompensationAggressiveness;
			}
		}

		/// <summary>
		/// A changed negative waveform is recorded but not sent, the same way ApplyLaserParameters
		/// treats it.
		/// </summary>
		private void SetPulseWaveform(int pulseWaveform, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.PulseWaveform != pulseWaveform)
			{
				if (pulseWaveform >= 0)
				{
					markTableCommand.G(pulseWaveform);
				}
				this.jobLaserParameters.PulseWaveform = pulseWaveform;
			}
		}

		private void SetMarkingPowerPercentage(float markingPowerPercentage, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.MarkingPowerPercentage != markingPowerPercentage)
			{
				markTableCommand.C(markingPowerPercentage);
				this.jobLaserParameters.MarkingPowerPercentage = markingPowerPercentage;
			}
		}

		private void SetMarkingSpeed(float markingSpeed, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.MarkingSpeed != markingSpeed)
			{
				markTableCommand.B(markingSpeed);
				this.jobLaserParameters.MarkingSpeed = markingSpeed;
			}
		}

		/// <summary>
		/// Sends thickness and overlap, and turns wobble on, whenever either value changes. If both
		/// match the cache, nothing is sent, wobble is not turned on, and its current state is left
		/// as it was.
		/// </summary>
		private void SetWobble(float wobbleThickness, float wobbleOverlapPercentage, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.WobbleOverlapPercentage != wobbleOverlapPercentage || this.jobLaserParameters.WobbleThickness != wobbleThickness)
			{
				markTableCommand.C(wobbleThickness, wobbleOverlapPercentage);
				markTableCommand.B(true);
				this.jobLaserParameters.WobbleOverlapPercentage = wobbleOverlapPercentage;
				this.jobLaserParameters.WobbleThickness = wobbleThickness;
			}
		}

		/// <summary>
		/// Always sends the disable command and sets the cached thickness to 0. A later SetWobble
		/// with any non-zero thickness then differs from the cache and turns wobble back on. For
		/// example, after disabling, SetWobble(0.2f, 50f) with a cached thickness of 0.2 sends
		/// again because the cache now holds 0.
		/// </summary>
		private void DisableWobble(RFJ markTableCommand)
		{
			markTableCommand.B(false);
			this.jobLaserParameters.WobbleThickness = 0f;
		}

		/// <summary>
		/// The cached modulation frequency is shared with channel two, while the duty cycle is
		/// tracked per channel.
		/// </summary>
		private void SetChannelOneModulation(float modulationFrequency, float dutyCycle, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.ModulationFrequency != modulationFrequency || this.jobLaserParameters.ChannelOneDutyCycle != dutyCycle)
			{
				markTableCommand.F(1, modulationFrequency, dutyCycle);
				this.jobLaserParameters.ModulationFrequency = modulationFrequency;
				this.jobLaserParameters.ChannelOneDutyCycle = dutyCycle;
			}
		}

		private void SetChannelTwoModulation(float modulationFrequency, float dutyCycle, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.ModulationFrequency != modulationFrequency || this.jobLaserParameters.ChannelTwoDutyCycle != dutyCycle)
			{
				markTableCommand.F(2, modulationFrequency, dutyCycle);
				this.jobLaserParameters.ModulationFrequency = modulationFrequency;
				this.jobLaserParameters.ChannelTwoDutyCycle = dutyCycle;
			}
		}

		private void SetMaxRadialError(float maxRadialError, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.MaxRadialError != maxRadialError)
			{
				markTableCommand.G(maxRadialError);
				this.jobLaserParameters.MaxRadialError = maxRadialError;
			}
		}

		private void SetBreakAngle(float breakAngle, RFJ markTableCommand)
		{
			if (this.jobLaserParameters.BreakAngle != breakAngle)
			{
				markTableCommand.H(breakAngle);
				this.jobLaserParameters.BreakAngle = breakAngle;
			}
		}

		/// <summary>
		/// The option flag has its own field, jobOptionEnabled, outside the parameter object, but
		/// follows the same compare-and-skip rule.
		/// </summary>
		private void SetOptionFlag(bool isOptionEnabled, RFJ markTableCommand)
		{
			if (this.jobOptionEnabled != isOptionEnabled)
			{
				markTableCommand.A(isOptionEnabled);
				this.jobOptionEnabled = isOptionEnabled;
			}
		}

		/// <summary>
		/// Used as the lookup predicate in ResolveLaserVariable. String == here is case-sensitive.
		/// </summary>
		private bool IsCurrentLaserVariable(LaserVariable laserVariable)
		{
			return laserVariable.Name == this.jobLaserParameters.Name;
		}

		private partial class SkyJumpState
		{
			/// <summary>
			/// Holds a point list, three lead-out coordinates, two float values and a start and end
			/// index. It stores the list reference it is given, so later changes to that list are
			/// visible through Points.
			/// </summary>
			public SkyJumpState(IList<Point3D> points, float leadOutX, float leadOutY, float leadOutZ, float firstValue, float secondValue, int startIndex, int endIndex)
			{
				this.Points = points;
				this.LeadOutX = leadOutX;
				this.LeadOutY = leadOutY;
				this.LeadOutZ = leadOutZ;
				this.FirstValue = firstValue;
				this.SecondValue = secondValue;
				this.StartIndex = startIndex;
				this.EndIndex = endIndex;
			}

			public IList<Point3D> Points;

			public float FirstValue;

			public float SecondValue;

			public int EndIndex;

			public int StartIndex;
		}
	}
}
