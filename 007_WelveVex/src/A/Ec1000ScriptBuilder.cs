/*
 * Builds scan-device script text and drives a writer object for scan command sets.
 * WriteSingleCommand handles a set holding exactly one command by creating the writer and passing
 * the set to a type-specific overload. The static helpers test command kinds, name barcode types
 * and append raster-image attribute lines to a StringBuilder. The laser-parameter members keep
 * jobLaserParameters as a cache of the values last sent, so the Set* helpers write only on change.
 * SetLaserParameters (or LoadLaserVariable after a variable is selected) must fill that cache
 * before the change-only setters are used, or they compare against a blank baseline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Ixtador.Framework;

namespace A
{
	internal partial class Ec1000ScriptBuilder
	{
		/// <summary>
		/// Handles only sets whose ScanCommands count is exactly one. For each handled type, the
		/// writer is created first by this.A(image, commandSet, laserVariables, flag), and then an
		/// overload chosen by command kind appends that command's output to script. Command types
		/// not listed in the switch, and sets of any other size, return null without writing
		/// anything, so callers must expect a null writer.
		/// </summary>
		private TDJ WriteSingleCommand(ScanningImage image, ScanCommandSet commandSet, bool flag, StringBuilder script, WDJ context, IEnumerable<LaserVariable> laserVariables, IList<string> messages)
		{
			TDJ writer = null;
			if (commandSet.ScanCommands.Count == 1)
			{
				switch (commandSet.ScanCommands[0].ScanCommandType)
				{
				case ScanCommandType.Line:
					writer = this.A(image, commandSet, laserVariables, flag);
					A(commandSet, script, writer, laserVariables, messages, image.IsProcessedImage);
					break;
				case ScanCommandType.Arc:
					writer = this.A(image, commandSet, laserVariables, flag);
					B(commandSet, script, writer, laserVariables, messages, image.IsProcessedImage);
					break;
				// These six Ultrafast kinds are the same six that ContainsUltrafast tests for. A
				// new Ultrafast kind has to be added in both places.
				case ScanCommandType.Ultrafast_Shapes:
				case ScanCommandType.Ultrafast_Line:
				case ScanCommandType.Ultrafast_Arc:
				case ScanCommandType.Ultrafast_SkyWriting:
				case ScanCommandType.Ultrafast_SkyWritingArc:
				case ScanCommandType.Ultrafast_ClosedLoopSkywriting:
					writer = this.A(image, commandSet, laserVariables, flag);
					C(commandSet, script, writer, laserVariables, messages, image.IsProcessedImage);
					break;
				case ScanCommandType.HatchShape:
					writer = this.A(image, commandSet, laserVariables, flag);
					// HatchShape and Polyline go to overloads that also take context. Only the
					// HatchShape overload also receives IsProcessedImage.
					this.A(commandSet, script, writer, context, laserVariables, image.IsProcessedImage);
					break;
				case ScanCommandType.Polyline:
					writer = this.A(image, commandSet, laserVariables, flag);
					this.A(commandSet, script, writer, context, laserVariables);
					break;
				}
			}
			return writer;
		}

		/// <summary>
		/// Like the other Contains* helpers, this scans in list order and returns true at the first
		/// match. An empty list gives false.
		/// </summary>
		private static bool ContainsLine(IList<ScanCommand> commands)
		{
			using (IEnumerator<ScanCommand> enumerator = commands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ScanCommandType == ScanCommandType.Line)
					{
						return true;
					}
				}
			}
			return false;
		}

		private static bool ContainsArc(IList<ScanCommand> commands)
		{
			foreach (ScanCommand scanCommand in commands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.Arc)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainsPolyline(IList<ScanCommand> commands)
		{
			using (IEnumerator<ScanCommand> enumerator = commands.GetEnumerator())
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

		private static bool ContainsUltrafast(IList<ScanCommand> commands)
		{
			foreach (ScanCommand scanCommand in commands)
			{
				// All six Ultrafast enum values count as one family. Any one of them in the list
				// makes the result true.
				if (scanCommand.ScanCommandType == ScanCommandType.Ultrafast_Shapes || scanCommand.ScanCommandType == ScanCommandType.Ultrafast_Line || scanCommand.ScanCommandType == ScanCommandType.Ultrafast_Arc || scanCommand.ScanCommandType == ScanCommandType.Ultrafast_SkyWriting || scanCommand.ScanCommandType == ScanCommandType.Ultrafast_SkyWritingArc || scanCommand.ScanCommandType == ScanCommandType.Ultrafast_ClosedLoopSkywriting)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainsHatchShape(IList<ScanCommand> commands)
		{
			using (IEnumerator<ScanCommand> enumerator = commands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ScanCommandType == ScanCommandType.HatchShape)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Maps barcode families to a single localized title. For example, EAN8 and UPCE both give
		/// the UPC/EAN title, and CompactAztecCode gives the Aztec title. GS1_128 gets the
		/// Code128Dialog title, while Code128 itself and every unlisted type fall through to the
		/// plain Code128 title.
		/// </summary>
		private static string GetBarcodeTitle(BarcodeType type)
		{
			switch (type)
			{
			case BarcodeType.Code128:
				return Resources.BarcodeType_Code128;
			case BarcodeType.DataMatrix:
				return Resources.BarcodeType_DataMatrix;
			case BarcodeType.QR:
			case BarcodeType.QR_HighCapacity:
			case BarcodeType.QR_LowError:
			case BarcodeType.QR_LowErrorHighCapacity:
				return Resources.BarcodeType_QR;
			case BarcodeType.PDF417:
				return Resources.BarcodeType_PDF417;
			case BarcodeType.MaxiCode:
				return Resources.BarcodeType_MaxiCode;
			case BarcodeType.AztecCode:
			case BarcodeType.CompactAztecCode:
				return Resources.BarcodeType_Aztec;
			case BarcodeType.UPCA:
			case BarcodeType.EAN13:
			case BarcodeType.EAN8:
			case BarcodeType.UPCE:
			case BarcodeType.EAN2:
			case BarcodeType.EAN5:
				return Resources.BarcodeType_UPCEAN;
			case BarcodeType.ITF:
			case BarcodeType.ITF14:
			case BarcodeType.Code25:
				return Resources.BarcodeType_ITF;
			case BarcodeType.Code39:
			case BarcodeType.Code39Extended:
			case BarcodeType.Code93:
				return Resources.BarcodeType_Code39;
			case BarcodeType.GS1_128:
				return Resources.BarcodeType_Code128Dialog;
			default:
				return Resources.BarcodeType_Code128;
			}
		}

		/// <summary>
		/// Returns the enum name lowercased with the invariant culture, so QR_LowError becomes
		/// "qr_lowerror" on every system locale. Types not listed, such as Code128, DataMatrix,
		/// PDF417, MaxiCode and GS1_128, give an empty string.
		/// </summary>
		private static string GetBarcodeTypeName(BarcodeType type)
		{
			switch (type)
			{
			case BarcodeType.AztecCode:
			case BarcodeType.UPCA:
			case BarcodeType.QR:
			case BarcodeType.QR_HighCapacity:
			case BarcodeType.QR_LowError:
			case BarcodeType.QR_LowErrorHighCapacity:
			case BarcodeType.ITF:
			case BarcodeType.Code39:
			case BarcodeType.EAN13:
			case BarcodeType.ITF14:
			case BarcodeType.Code25:
			case BarcodeType.EAN8:
			case BarcodeType.UPCE:
			case BarcodeType.EAN2:
			case BarcodeType.EAN5:
			case BarcodeType.Code39Extended:
			case BarcodeType.Code93:
			case BarcodeType.CompactAztecCode:
				return type.ToString().ToLower(CultureInfo.InvariantCulture);
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Joins the two parts with a slash, so ("x", "qr") gives "x/qr". A null or empty name
		/// gives an empty string rather than "x/", so an empty result from GetBarcodeTypeName
		/// carries through unchanged.
		/// </summary>
		private static string CombineName(string prefix, string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				return prefix + "/" + name;
			}
			return string.Empty;
		}

		private static string FormatMarkingOrder(MarkingOrder order)
		{
			// The invariant-culture lowercasing keeps the emitted name independent of the current
			// culture's casing rules.
			return "markingorder=\"" + order.ToString().ToLower(CultureInfo.InvariantCulture);
		}

		private static string FormatFlag(bool value)
		{
			if (!value)
			{
				return "0";
			}
			return "1";
		}

		private static string FormatPowerPort(PowerPort port)
		{
			return "powerport=\"" + port.ToString().ToLower(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Declares an array named after the command variable and sized to the profile, then writes
		/// one set line per element with 1-based indices. For variable v and profile {0.5, 1}, it
		/// emits "Include v[2]", "set v[1] = 0.5" and "set v[2] = 1". Invariant culture keeps the
		/// decimal point as '.' whatever the thread locale.
		/// </summary>
		private static void AppendEnergyProfile(StringBuilder script, DynamicRasterImageScanCommand command)
		{
			float[] energyProfile = command.GetEnergyProfile();
			script.Append(string.Format(CultureInfo.InvariantCulture, "Include {0}[{1}]\n", new object[]
			{
				command.VariableName,
				energyProfile.Length
			}));
			for (int i = 0; i < energyProfile.Length; i++)
			{
				script.Append(string.Format(CultureInfo.InvariantCulture, "set {0}[{1}] = {2}\n", new object[]
				{
					command.VariableName,
					i + 1,
					energyProfile[i]
				}));
			}
		}

		/// <summary>
		/// Writes one decorate_blank_pixels line per range. An empty collection writes nothing.
		/// </summary>
		private static void AppendSkippingColorRanges(StringBuilder script, DynamicRasterImageScanCommand command)
		{
			using (IEnumerator<SkippingColorRange> enumerator = command.SkippingColorRanges.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SkippingColorRange skippingColorRange = enumerator.Current;
					// Both bounds are cast to int and put in order, so a range given as Low 200
					// and High 50 is emitted as "50 200".
					int lowValue = Math.Min((int)skippingColorRange.LowValue, (int)skippingColorRange.HighValue);
					int highValue = Math.Max((int)skippingColorRange.LowValue, (int)skippingColorRange.HighValue);
					script.Append(string.Format(CultureInfo.InvariantCulture, "decorate_blank_pixels {0} {1} {2}\n", new object[]
					{
						command.VariableName,
						lowValue,
						highValue
					}));
				}
			}
		}

		/// <summary>
		/// Emits one set_&lt;variable&gt;_attribute line with the lowercased raster direction. A
		/// pixel-direction suffix is added only for DownLeft, DownRight, UpLeft and UpRight.
		/// </summary>
		private static void AppendRasterScanningDirection(StringBuilder script, DynamicRasterImageScanCommand command)
		{
			RasterScanningDirection rasterScanningDirection = command.RasterScanningDirection;
			string direction = rasterScanningDirection.ToString().ToLower(CultureInfo.InvariantCulture);
			string pixelDirection = string.Empty;
			// The Down and Up groups map pixel directions the same way: Negative gives negdir,
			// Positive gives posdir and BiDirectional gives bidir. Any other raster direction, or
			// any unlisted pixel direction, leaves the suffix empty, and only the direction name
			// is written.
			switch (command.RasterScanningDirection)
			{
			case RasterScanningDirection.DownLeft:
			case RasterScanningDirection.DownRight:
				switch (command.PixelScanningDirection)
				{
				case PixelScanningDirection.Negative:
					pixelDirection = ",\"negdir\"";
					break;
				case PixelScanningDirection.Positive:
					pixelDirection = ",\"posdir\"";
					break;
				case PixelScanningDirection.BiDirectional:
					pixelDirection = ",\"bidir\"";
					break;
				}
				break;
			case RasterScanningDirection.UpLeft:
			case RasterScanningDirection.UpRight:
				switch (command.PixelScanningDirection)
				{
				case PixelScanningDirection.Negative:
					pixelDirection = ",\"negdir\"";
					break;
				case PixelScanningDirection.Positive:
					pixelDirection = ",\"posdir\"";
					break;
				case PixelScanningDirection.BiDirectional:
					pixelDirection = ",\"bidir\"";
					break;
				}
				break;
			}
			string attribute = string.Format(CultureInfo.InvariantCulture, "rasterscanningdirection=\"{0}{1}\"", new object[]
			{
				direction,
				pixelDirection
			});
			script.Append(string.Format(CultureInfo.InvariantCulture, "set_{0}_attribute \"{1}\"\n", new object[]
			{
				command.VariableName,
				attribute
			}));
		}

		/// <summary>
		/// Builds the pixelmodulation text from the mode. GatedDynamic carries the port and five
		/// timing values, FixedDynamic only laseron, GatedStatic only the port, and FixedStatic no
		/// extra values. Any other mode leaves the text empty, so the line still goes out with an
		/// empty pixelmodulationtype value.
		/// </summary>
		private static void AppendPixelModulation(StringBuilder script, DynamicRasterImageScanCommand command)
		{
			string modulation = string.Empty;
			switch (command.PixelModulation)
			{
			case PixelModulation.GatedDynamic:
				modulation = string.Format(CultureInfo.InvariantCulture, "pixelmodulation=\"gated_{0}\" pulseperiod=\"{1}\" leadin=\"{2}\" leadout=\"{3}\" settlingtime=\"{4}\" laseron=\"{5}\" ", new object[]
				{
					FormatPowerPort(command.Port),
					command.PulsePeriod,
					command.LeadIn,
					command.LeadOut,
					command.SettlingTime,
					command.LaserOnTime
				});
				break;
			case PixelModulation.FixedDynamic:
				modulation = string.Format(CultureInfo.InvariantCulture, "pixelmodulation=\"dynamic\" laseron=\"{0}\" ", new object[]
				{
					command.LaserOnTime
				});
				break;
			case PixelModulation.GatedStatic:
				modulation = string.Format(CultureInfo.InvariantCulture, "pixelmodulation=\"gated_{0}\" ", new object[]
				{
					FormatPowerPort(command.Port)
				});
				break;
			case PixelModulation.FixedStatic:
				modulation = string.Format(CultureInfo.InvariantCulture, "pixelmodulation=\"static\" ", new object[0]);
				break;
			}
			string attribute = string.Format(CultureInfo.InvariantCulture, "pixelmodulationtype=\"{0}\"", new object[]
			{
				modulation
			});
			script.Append(string.Format(CultureInfo.InvariantCulture, "set_{0}_attribute \"{1}\"\n", new object[]
			{
				command.VariableName,
				attribute
			}));
		}

		/// <summary>
		/// When enabled, this creates the nonprogressivemode entry with the line count and function
		/// name; otherwise it deletes that entry, so exactly one of the two statements is always
		/// appended. No trailing newline is written here, so the next text appended to script
		/// follows on the same line unless it begins with one.
		/// </summary>
		private static void AppendNonProgressiveMode(StringBuilder script, DynamicRasterImageScanCommand command)
		{
			if (command.EnableNonProgressiveMode)
			{
				script.Append(string.Format(CultureInfo.InvariantCulture, "create_{0} \"nonprogressivemode\" \"lines,{1};function,{2}\"", new object[]
				{
					command.VariableName,
					command.LineCount,
					command.FunctionName
				}));
				return;
			}
			script.Append(string.Format(CultureInfo.InvariantCulture, "delete_{0} \"nonprogressivemode\"", new object[]
			{
				command.VariableName
			}));
		}

		/// <summary>
		/// Sends the command to the writer directly when CanGenerateInScanDevice allows it.
		/// Otherwise it hands writer and command to NDJ.A.
		/// </summary>
		private static void AddHatchShape(TDJ writer, HatchShapeScanCommand command)
		{
			if (CanGenerateInScanDevice(command))
			{
				AddDeviceHatch(writer, command);
				return;
			}
			NDJ.A(writer, command);
		}

		/// <summary>
		/// Starts from GenerateInScanDevice and, when that is true, rejects at the first pattern
		/// that is not a Line style, has a BorderGap above zero, uses PointToPoint lines or has
		/// incremental rotation enabled. With the flag set and an empty pattern list, the result
		/// stays true.
		/// </summary>
		private static bool CanGenerateInScanDevice(HatchShapeScanCommand command)
		{
			bool result = command.GenerateInScanDevice;
			if (command.GenerateInScanDevice)
			{
				using (IEnumerator<HatchPattern> enumerator = command.HatchPatternList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						HatchPattern hatchPattern = enumerator.Current;
						if (hatchPattern.Style != HatchingStyle.Line)
						{
							result = false;
							break;
						}
						// Reached only for Line-style patterns, and the result is dereferenced
						// without a null check. The code therefore relies on every Line-style
						// pattern being a HatchPatternLine.
						HatchPatternLine hatchPatternLine = hatchPattern as HatchPatternLine;
						if (hatchPatternLine.BorderGap > 0f)
						{
							result = false;
							break;
						}
						if (hatchPatternLine.LineStyle == HatchLineStyle.PointToPoint)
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
				}
			}
			return result;
		}

		private static void AddDeviceHatch(TDJ writer, HatchShapeScanCommand command)
		{
			// The whole command is passed to writer.A in one call.
			writer.A(command);
		}

		/// <summary>
		/// Appends text only for SciLineBarcodeHatchPattern; any other pattern type appends
		/// nothing.
		/// </summary>
		private void AppendBarcodePattern(SciBarcodeHatchPattern pattern, BarcodeScanDirection startDirection, BarcodeScanDirection endDirection, string variableName, StringBuilder script)
		{
			SciLineBarcodeHatchPattern sciLineBarcodeHatchPattern = pattern as SciLineBarcodeHatchPattern;
			if (sciLineBarcodeHatchPattern != null)
			{
				string start = "";
				string end = "";
				// Vertical patterns: Reverse start gives no suffix and any other start gives
				// ",negdir"; Forward end gives ",posdir" and any other end gives ",negdir".
				// Horizontal patterns: Forward start gives ",negdir", otherwise ",posdir"; Reverse
				// end gives ",negdir", otherwise no suffix. For example, horizontal with Forward
				// at both ends yields st=f,negdir and end=f.
				if (sciLineBarcodeHatchPattern.Vertical)
				{
					if (startDirection == BarcodeScanDirection.Reverse)
					{
						start = "";
					}
					else
					{
						start = ",negdir";
					}
					if (endDirection == BarcodeScanDirection.Forward)
					{
						end = ",posdir";
					}
					else
					{
						end = ",negdir";
					}
				}
				else
				{
					if (startDirection == BarcodeScanDirection.Forward)
					{
						start = ",negdir";
					}
					else
					{
						start = ",posdir";
					}
					if (endDirection == BarcodeScanDirection.Reverse)
					{
						end = ",negdir";
					}
					else
					{
						end = "";
					}
				}
				// Writes, in order: selecting line,barcode on the variable, defining the "line"
				// pattern with the chosen start and end suffixes, unsetting, defining "barcode" in
				// terms of l=line, and finally selecting "line".
				script.Append(string.Format(CultureInfo.InvariantCulture, "set_{0} \"line,barcode\"\ndefine_pattern \"line\" \"line,st=f{1},end=f{2}\" |\nset_{0} \"unset\"\ndefine_pattern \"barcode\" \"pattern,l=line\" | set_{0} \"line\"\n", new object[]
				{
					variableName,
					start,
					end
				}));
			}
		}

		/// <summary>
		/// Appends four fixed lines that clear and then set Variables. The text does not depend on
		/// any argument or on builder state.
		/// </summary>
		private void AppendVariableReset(StringBuilder script)
		{
			script.Append("clear_Variables\n");
			script.Append("set_Variables \"DRILL_HOLE/*Drill/FIDUCIAL/BT_COIL\"\n");
			script.Append("set_Variables \"0 0\"\n");
			script.Append("set_Variables \"MarkingLibrary\"\n");
		}

		/// <summary>
		/// Without a variable name every parameter is written unconditionally and cached in jobLaserParameters, so
		/// the change-only setters below have a complete baseline. With a variable name only the
		/// variable is selected.
		/// </summary>
		private void SetLaserParameters(ScanCommandSet commandSet, bool flag, TDJ writer)
		{
			// The cache is replaced on every call, so earlier tracked values are dropped. In the
			// variable branch, SetLaserVariable then compares the name against this fresh object
			// rather than against the previously selected variable.
			this.jobLaserParameters = new LaserParameters();
			if (string.IsNullOrEmpty(commandSet.VariableName))
			{
				writer.A(commandSet.PipelineDelay);
				this.jobLaserParameters.PipelineDelay = commandSet.PipelineDelay;
				writer.B(commandSet.JumpDelay);
				this.jobLaserParameters.JumpDelay = commandSet.JumpDelay;
				writer.D(commandSet.JumpSpeed);
				this.jobLaserParameters.JumpSpeed = commandSet.JumpSpeed;
				writer.A(commandSet.MarkDelay);
				this.jobLaserParameters.MarkDelay = commandSet.MarkDelay;
				writer.D(commandSet.LaserOffDelay);
				this.jobLaserParameters.LaserOffDelay = commandSet.LaserOffDelay;
				writer.C(commandSet.LaserOnDelay);
				this.jobLaserParameters.LaserOnDelay = commandSet.LaserOnDelay;
				writer.E(commandSet.PolyDelay);
				this.jobLaserParameters.PolyDelay = commandSet.PolyDelay;
				// The variable-poly-delay flag is cached in a separate field that the reset above
				// does not touch. SetVariablePolyDelayEnabled compares against that field.
				writer.A(flag);
				this.jobVariablePolyDelayEnabled = flag;
				writer.A(commandSet.VelocityCompensationMode, commandSet.VelocityCompensationLimit, commandSet.VelocityCompensationAggressiveness);
				this.jobLaserParameters.VelocityCompensationMode = commandSet.VelocityCompensationMode;
				this.jobLaserParameters.VelocityCompensationLimit = commandSet.VelocityCompensationLimit;
				this.jobLaserParameters.VelocityCompensationAggressiveness = commandSet.VelocityCompensationAggressiveness;
				// A negative waveform is cached but never written, matching SetPulseWaveform.
				if (commandSet.PulseWaveform >= 0)
				{
					writer.G(commandSet.PulseWaveform);
				}
				this.jobLaserParameters.PulseWaveform = commandSet.PulseWaveform;
				writer.C(commandSet.MarkingPowerPercentage);
				this.jobLaserParameters.MarkingPowerPercentage = commandSet.MarkingPowerPercentage;
				writer.B(commandSet.MarkingSpeed);
				this.jobLaserParameters.MarkingSpeed = commandSet.MarkingSpeed;
				// A thickness above zero writes thickness and overlap and then passes true to
				// writer.B; zero or a negative value passes false. Both values are cached in
				// either case, so DisableWobble and SetWobble later compare against them.
				if (commandSet.WobbleThickness > 0f)
				{
					writer.C(commandSet.WobbleThickness, commandSet.WobbleOverlapPercentage);
					writer.B(true);
				}
				else
				{
					writer.B(false);
				}
				this.jobLaserParameters.WobbleThickness = commandSet.WobbleThickness;
				this.jobLaserParameters.WobbleOverlapPercentage = commandSet.WobbleOverlapPercentage;
				// Both channels are written with the same ModulationFrequency, and the cache holds
				// a single frequency for both.
				writer.F(1, commandSet.ModulationFrequency, commandSet.ChannelOneDutyCycle);
				writer.F(2, commandSet.ModulationFrequency, commandSet.ChannelTwoDutyCycle);
				this.jobLaserParameters.ModulationFrequency = commandSet.ModulationFrequency;
				this.jobLaserParameters.ChannelOneDutyCycle = commandSet.ChannelOneDutyCycle;
				this.jobLaserParameters.ChannelTwoDutyCycle = commandSet.ChannelTwoDutyCycle;
				writer.G(commandSet.MaxRadialError);
				this.jobLaserParameters.MaxRadialError = commandSet.MaxRadialError;
				writer.H(commandSet.BreakAngle);
				this.jobLaserParameters.BreakAngle = commandSet.BreakAngle;
				// The empty name marks the cache as holding explicit values, so a later
				// SetLaserVariable with any non-empty name writes it.
				this.jobLaserParameters.Name = string.Empty;
				return;
			}
			this.SetLaserVariable(commandSet.VariableName, writer);
		}

		/// <summary>
		/// Writes the name only if it differs from the cached one, ignoring case. A cached "Fine"
		/// followed by a request for "FINE" writes nothing.
		/// </summary>
		private void SetLaserVariable(string name, TDJ writer)
		{
			if (string.Compare(this.jobLaserParameters.Name, name, StringComparison.OrdinalIgnoreCase) != 0)
			{
				writer.A(name);
				this.jobLaserParameters.Name = name;
			}
		}

		/// <summary>
		/// After a variable is selected, copies that variable's stored values into the cache so the
		/// change-only setters compare against what the variable set. Nothing changes when the
		/// cached name is empty or no variable matches.
		/// </summary>
		private void LoadLaserVariable(IEnumerable<LaserVariable> laserVariables)
		{
			if (!string.IsNullOrEmpty(this.jobLaserParameters.Name))
			{
				// The lookup uses ==, which is case-sensitive, unlike SetLaserVariable's
				// case-insensitive comparison. With duplicate names, the first match wins.
				LaserVariable laserVariable = laserVariables.FirstOrDefault((LaserVariable variable) => variable.Name == this.jobLaserParameters.Name);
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
					// Clearing the name means the next SetLaserVariable call writes the name
					// again, even if it is the same variable.
					this.jobLaserParameters.Name = string.Empty;
				}
			}
		}

		/// <summary>
		/// Each change-only setter compares with exact equality against the cache, writes on a
		/// difference and then updates the cache. A repeated value, such as 10 after 10, writes
		/// nothing.
		/// </summary>
		private void SetPipelineDelay(float value, TDJ writer)
		{
			if (this.jobLaserParameters.PipelineDelay != value)
			{
				writer.A(value);
				this.jobLaserParameters.PipelineDelay = value;
			}
		}

		private void SetJumpDelay(int value, TDJ writer)
		{
			if (this.jobLaserParameters.JumpDelay != value)
			{
				writer.B(value);
				this.jobLaserParameters.JumpDelay = value;
			}
		}

		private void SetJumpSpeed(float value, TDJ writer)
		{
			if (this.jobLaserParameters.JumpSpeed != value)
			{
				writer.D(value);
				this.jobLaserParameters.JumpSpeed = value;
			}
		}

		/// <summary>
		/// writer.A here resolves to the int overload, separate from the float overload used by
		/// SetPipelineDelay. Changing this parameter's type would silently switch overloads, and
		/// the same holds for the B, C, D and G pairs below.
		/// </summary>
		private void SetMarkDelay(int value, TDJ writer)
		{
			if (this.jobLaserParameters.MarkDelay != value)
			{
				writer.A(value);
				this.jobLaserParameters.MarkDelay = value;
			}
		}

		private void SetLaserOnDelay(int value, TDJ writer)
		{
			if (this.jobLaserParameters.LaserOnDelay != value)
			{
				writer.C(value);
				this.jobLaserParameters.LaserOnDelay = value;
			}
		}

		private void SetLaserOffDelay(int value, TDJ writer)
		{
			if (this.jobLaserParameters.LaserOffDelay != value)
			{
				writer.D(value);
				this.jobLaserParameters.LaserOffDelay = value;
			}
		}

		private void SetPolyDelay(int value, TDJ writer)
		{
			if (this.jobLaserParameters.PolyDelay != value)
			{
				writer.E(value);
				this.jobLaserParameters.PolyDelay = value;
			}
		}

		private void SetVelocityCompensation(VelocityCompensationMode mode, float limit, float aggressiveness, TDJ writer)
		{
			// If any one of the three values differs, all three are rewritten together and cached.
			if (this.jobLaserParameters.VelocityCompensationMode != mode || this.jobLaserParameters.VelocityCompensationLimit != limit || this.jobLaserParameters.VelocityCompensationAggressiveness != aggressiveness)
			{
				writer.A(mode, limit, aggressiveness);
				this.jobLaserParameters.VelocityCompensationMode = mode;
				this.jobLaserParameters.VelocityCompensationLimit = limit;
				this.jobLaserParameters.VelocityCompensationAggressiveness = aggressiveness;
			}
		}

		/// <summary>
		/// A changed negative value is cached but not sent to the writer. A later return to a value
		/// of zero or more is then seen as a change and written.
		/// </summary>
		private void SetPulseWaveform(int value, TDJ writer)
		{
			if (this.jobLaserParameters.PulseWaveform != value)
			{
				if (value >= 0)
				{
					writer.G(value);
				}
				this.jobLaserParameters.PulseWaveform = value;
			}
		}

		private void SetMarkingPower(float value, TDJ writer)
		{
			if (this.jobLaserParameters.MarkingPowerPercentage != value)
			{
				writer.C(value);
				this.jobLaserParameters.MarkingPowerPercentage = value;
			}
		}

		private void SetMarkingSpeed(float value, TDJ writer)
		{
			if (this.jobLaserParameters.MarkingSpeed != value)
			{
				writer.B(value);
				this.jobLaserParameters.MarkingSpeed = value;
			}
		}

		/// <summary>
		/// If either value differs, both are written and wobble is enabled. The choice between
		/// enabling and disabling is left to the caller, who picks this method or DisableWobble.
		/// </summary>
		private void SetWobble(float thickness, float overlapPercentage, TDJ writer)
		{
			if (this.jobLaserParameters.WobbleOverlapPercentage != overlapPercentage || this.jobLaserParameters.WobbleThickness != thickness)
			{
				writer.C(thickness, overlapPercentage);
				writer.B(true);
				this.jobLaserParameters.WobbleOverlapPercentage = overlapPercentage;
				this.jobLaserParameters.WobbleThickness = thickness;
			}
		}

		private void DisableWobble(TDJ writer)
		{
			// Acts only when the cached thickness is non-zero and resets only the thickness,
			// keeping the overlap. After disabling from 0.1 and 50, a later SetWobble(0.1, 50)
			// still writes because the cached thickness is now 0.
			if (this.jobLaserParameters.WobbleThickness != 0f)
			{
				writer.B(false);
				this.jobLaserParameters.WobbleThickness = 0f;
			}
		}

		private void SetChannelOneModulation(float frequency, float dutyCycle, TDJ writer)
		{
			// The frequency is shared with channel two, so this check compares against the
			// frequency last cached by either channel's setter.
			if (this.jobLaserParameters.ModulationFrequency != frequency || this.jobLaserParameters.ChannelOneDutyCycle != dutyCycle)
			{
				writer.F(1, frequency, dutyCycle);
				this.jobLaserParameters.ModulationFrequency = frequency;
				this.jobLaserParameters.ChannelOneDutyCycle = dutyCycle;
			}
		}

		private void SetChannelTwoModulation(float frequency, float dutyCycle, TDJ writer)
		{
			// Updating the shared frequency here also changes the baseline that
			// SetChannelOneModulation compares against.
			if (this.jobLaserParameters.ModulationFrequency != frequency || this.jobLaserParameters.ChannelTwoDutyCycle != dutyCycle)
			{
				writer.F(2, frequency, dutyCycle);
				this.jobLaserParameters.ModulationFrequency = frequency;
				this.jobLaserParameters.ChannelTwoDutyCycle = dutyCycle;
			}
		}

		private void SetMaxRadialError(float value, TDJ writer)
		{
			if (this.jobLaserParameters.MaxRadialError != value)
			{
				writer.G(value);
				this.jobLaserParameters.MaxRadialError = value;
			}
		}

		private void SetBreakAngle(float value, TDJ writer)
		{
			if (this.jobLaserParameters.BreakAngle != value)
			{
				writer.H(value);
				this.jobLaserParameters.BreakAngle = value;
			}
		}

		private void SetVariablePolyDelayEnabled(bool value, TDJ writer)
		{
			// Compares against jobVariablePolyDelayEnabled, which SetLaserParameters sets but its
			// cache reset does not clear.
			if (this.jobVariablePolyDelayEnabled != value)
			{
				writer.A(value);
				this.jobVariablePolyDelayEnabled = value;
			}
		}

		/// <summary>
		/// Holds a point list together with five float values and two counts. One constructor
		/// stores the given list reference as is; the other builds a new two-point list from start
		/// and end.
		/// </summary>
		private class SegmentData
		{
			public SegmentData(IList<Point3D> points, float firstValue, float secondValue, float thirdValue, float fourthValue, float fifthValue, int firstCount, int secondCount)
			{
				this.Points = points;
				this.FirstValue = firstValue;
				this.SecondValue = secondValue;
				this.ThirdValue = thirdValue;
				this.FourthValue = fourthValue;
				this.FifthValue = fifthValue;
				this.FirstCount = firstCount;
				this.SecondCount = secondCount;
			}

			public SegmentData(Point3D start, Point3D end, float firstValue, float secondValue, float thirdValue, float fourthValue, float fifthValue, int firstCount, int secondCount)
			{
				this.Points = new List<Point3D>();
				this.Points.Add(start);
				this.Points.Add(end);
				this.FirstValue = firstValue;
				this.SecondValue = secondValue;
				this.ThirdValue = thirdValue;
				this.FourthValue = fourthValue;
				this.FifthValue = fifthValue;
				this.FirstCount = firstCount;
				this.SecondCount = secondCount;
			}

			public IList<Point3D> Points;

			public float FirstValue;

			public float SecondValue;

			public float ThirdValue;

			public float FourthValue;

			public float FifthValue;

			public int SecondCount;

			public int FirstCount;
		}
	}
}
