/*
 * Turns a scanning image's command sets into script text, program segments and streamed data
 * blocks. AppendCommandSets and AppendSplitCommandSets walk the sets in order. Each set is first
 * offered to this.A; if that declines, the set is exported as a stream when the export exceeds
 * 32768 bytes, or otherwise built into a TDJ segment by CreateSegment, which applies settings and
 * then geometry. The split variant first breaks single hatch commands into one set per hatch
 * pattern. Line and polyline output reads and updates shared instance state: currentEntry,
 * currentX/currentY and the laserParameters field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Point3D = WelveVex.ScanDevice.Base.Point3D;
using ScanCommand = WelveVex.ScanDevice.ScanInterface.Command.ScanCommand;

namespace A
{
	internal partial class ToScriptConverter
	{
		/// <summary>
		/// Appends a fixed run of invariant-culture fragments: two without arguments, then one per
		/// parameter from marking speed through repeat count, then two more without arguments.
		/// InvariantCulture keeps the numeric text the same on every machine locale.
		/// </summary>
		private void AppendLaserParameters(StringBuilder builder, LaserParameters parameters)
		{
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157115), Array.Empty<object>()));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157182), Array.Empty<object>()));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157384), parameters.MarkingSpeed));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157435), parameters.JumpSpeed));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157486), parameters.MarkDelay));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157537), parameters.JumpDelay));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157588), parameters.LaserOnDelay));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157645), parameters.LaserOffDelay));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157704), parameters.PolyDelay));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157755), parameters.PipelineDelay));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157824), parameters.RepeatCount));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157879), Array.Empty<object>()));
			builder.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157912), Array.Empty<object>()));
		}

		/// <summary>
		/// For each set, a non-null segment from this.A counts as fully handled, and nothing else
		/// is written for that set. Otherwise the set goes to the repeated or the single branch.
		/// isLast is true only for the final set (i == count - 1), so with 4 sets only i = 3 passes
		/// true to CreateSegment.
		/// </summary>
		private void AppendCommandSets(ScanningImage image, WDJ program, StringBuilder script, Dictionary<int, SDJ> streams, IEnumerable<LaserVariable> variables, IList<string> messages)
		{
			int count = image.ScanCommandSets.Count<ScanCommandSet>();
			for (int i = 0; i < count; i++)
			{
				ScanCommandSet commandSet = image.ScanCommandSets.ElementAt(i);
				TDJ segment = this.A(image, commandSet, image.VariablePolyDelayEnabled, script, program, variables, messages);
				if (segment != null)
				{
					program.A.Add(segment);
				}
				else if (ToScriptConverter.IsRepeated(commandSet, variables))
				{
					bool streamed = false;
					if (image.IsStreamed)
					{
						SDJ streamedData = this.CreateStreamedData(image, commandSet, image.DistanceUnitType);
						// Streaming is used only when the export is larger than 32768 bytes; a
						// null or smaller export falls through to an inline segment.
						// Dictionary.Add throws if the stream id is already a key.
						if (streamedData != null && streamedData.StreamedData.Length > 32768)
						{
							streams.Add(streamedData.Id, streamedData);
							script.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(145335), GetRepeatCountText(commandSet, variables), streamedData.Id));
							streamed = true;
						}
					}
					if (!streamed)
					{
						// The repeated form writes the repeat text and the new segment's A value
						// through one format string. The single form below writes the segment
						// between two fixed fragments.
						TDJ repeatedSegment = this.CreateSegment(image, commandSet, variables, image.VariablePolyDelayEnabled, i == count - 1);
						program.A.Add(repeatedSegment);
						script.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(145475), GetRepeatCountText(commandSet, variables), repeatedSegment.A));
					}
				}
				else
				{
					bool streamed = false;
					if (image.IsStreamed)
					{
						SDJ streamedData = this.CreateStreamedData(image, commandSet, image.DistanceUnitType);
						if (streamedData != null && streamedData.StreamedData.Length > 32768)
						{
							streams.Add(streamedData.Id, streamedData);
							script.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(145564), streamedData.Id));
							streamed = true;
						}
					}
					if (!streamed)
					{
						TDJ singleSegment = this.CreateSegment(image, commandSet, variables, image.VariablePolyDelayEnabled, i == count - 1);
						program.A.Add(singleSegment);
						script.Append(CHJ.A(145657));
						script.Append(singleSegment.A);
						script.Append(CHJ.A(144869));
					}
				}
			}
		}

		/// <summary>
		/// Works out how many sets will be emitted after splitting, so AppendCommandSet can tell
		/// which emitted set is last. Example: 3 sets where the second splits into 4 patterns gives
		/// total = 3 + (4 - 1) = 6, and index runs 0..5.
		/// </summary>
		private void AppendSplitCommandSets(ScanningImage image, WDJ program, StringBuilder script, Dictionary<int, SDJ> streams, IEnumerable<LaserVariable> variables, IList<string> messages)
		{
			int count = image.ScanCommandSets.Count<ScanCommandSet>();
			int total = count;
			foreach (ScanCommandSet set in image.ScanCommandSets)
			{
				// An unsplit set yields an empty list and keeps its single slot in total.
				// SplitHatchPatterns builds new sets on every call, so the lists counted here are
				// not the ones emitted below.
				int splitCount = this.SplitHatchPatterns(set).Count;
				if (splitCount > 0)
				{
					total += splitCount - 1;
				}
			}
			int index = 0;
			for (int i = 0; i < count; i++)
			{
				ScanCommandSet commandSet = image.ScanCommandSets.ElementAt(i);
				List<ScanCommandSet> patternSets = this.SplitHatchPatterns(commandSet);
				if (patternSets.Count > 0)
				{
					// The opening fragment carries the original set's repeat text and covers all
					// of its pattern sets. The closing fragment is written after the inner loop.
					script.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(157923), GetRepeatCountText(commandSet, variables)));
					for (int j = 0; j < patternSets.Count; j++)
					{
						ScanCommandSet patternSet = patternSets.ElementAt(j);
						// Each pattern set is emitted through the same path as an ordinary set.
						// The index counts emitted sets, and total is the number of sets after
						// splitting.
						this.AppendCommandSet(image, patternSet, index, total, program, script, streams, variables, messages);
						index++;
					}
					script.Append(CHJ.A(144874));
				}
				else
				{
					this.AppendCommandSet(image, commandSet, index, total, program, script, streams, variables, messages);
					index++;
				}
			}
		}

		/// <summary>
		/// Per-set logic matching AppendCommandSets, except isLast comes from the running index
		/// against the post-split total instead of the loop position. When the set is streamed,
		/// control simply reaches the end of the method.
		/// </summary>
		private void AppendCommandSet(ScanningImage image, ScanCommandSet commandSet, int index, int total, WDJ program, StringBuilder script, Dictionary<int, SDJ> streams, IEnumerable<LaserVariable> variables, IList<string> messages)
		{
			TDJ segment = this.A(image, commandSet, image.VariablePolyDelayEnabled, script, program, variables, messages);
			if (segment != null)
			{
				program.A.Add(segment);
				return;
			}
			if (ToScriptConverter.IsRepeated(commandSet, variables))
			{
				bool streamed = false;
				if (image.IsStreamed)
				{
					SDJ streamedData = this.CreateStreamedData(image, commandSet, image.DistanceUnitType);
					if (streamedData != null && streamedData.StreamedData.Length > 32768)
					{
						streams.Add(streamedData.Id, streamedData);
						script.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(145335), GetRepeatCountText(commandSet, variables), streamedData.Id));
						streamed = true;
					}
				}
				if (!streamed)
				{
					TDJ repeatedSegment = this.CreateSegment(image, commandSet, variables, image.VariablePolyDelayEnabled, index == total - 1);
					program.A.Add(repeatedSegment);
					script.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(145475), GetRepeatCountText(commandSet, variables), repeatedSegment.A));
					return;
				}
			}
			else
			{
				bool streamed = false;
				if (image.IsStreamed)
				{
					SDJ streamedData = this.CreateStreamedData(image, commandSet, image.DistanceUnitType);
					if (streamedData != null && streamedData.StreamedData.Length > 32768)
					{
						streams.Add(streamedData.Id, streamedData);
						script.Append(string.Format(CultureInfo.InvariantCulture, CHJ.A(145564), streamedData.Id));
						streamed = true;
					}
				}
				if (!streamed)
				{
					TDJ singleSegment = this.CreateSegment(image, commandSet, variables, image.VariablePolyDelayEnabled, index == total - 1);
					program.A.Add(singleSegment);
					script.Append(CHJ.A(145657));
					script.Append(singleSegment.A);
					script.Append(CHJ.A(144869));
				}
			}
		}

		/// <summary>
		/// Splits a set only when it holds exactly one command, that command is a HatchShape, and
		/// at least one of its patterns has laser parameters. Any other set gives an empty list,
		/// which callers treat as "not split".
		/// </summary>
		private List<ScanCommandSet> SplitHatchPatterns(ScanCommandSet commandSet)
		{
			List<ScanCommandSet> list = new List<ScanCommandSet>();
			if (commandSet.ScanCommands.Count == 1)
			{
				ScanCommand scanCommand = commandSet.ScanCommands[0];
				if (scanCommand.ScanCommandType == ScanCommandType.HatchShape)
				{
					ReadOnlyCollection<HatchPattern> hatchPatternList = ((HatchShapeScanCommand)scanCommand).HatchPatternList;
					if (this.HasPatternLaserParameters(hatchPatternList))
					{
						foreach (HatchPattern pattern in hatchPatternList)
						{
							// Each new command carries one cloned pattern together with the
							// original boundary shapes, segmentation error and Z offset. This way
							// each pattern is hatched inside the same outline.
							HatchPattern hatchPattern = pattern;
							HatchShapeScanCommand hatchShapeScanCommand = new HatchShapeScanCommand();
							List<HatchPattern> patterns = new List<HatchPattern>();
							patterns.Add(hatchPattern.Clone());
							hatchShapeScanCommand.AddPatterns(patterns);
							hatchShapeScanCommand.AddBoundaryShapes(((HatchShapeScanCommand)scanCommand).BoundaryShapeList);
							hatchShapeScanCommand.MaximumSegmentationError = ((HatchShapeScanCommand)scanCommand).MaximumSegmentationError;
							hatchShapeScanCommand.ZOffset = ((HatchShapeScanCommand)scanCommand).ZOffset;
							// Settings start as a copy of the parent set, and the pattern's own
							// parameters then override them. VariableName is not overridden, so it
							// stays from the parent.
							ScanCommandSet scanCommandSet = CloneLaserSettings(commandSet);
							if (hatchPattern.LaserParameters != null)
							{
								scanCommandSet.BreakAngle = hatchPattern.LaserParameters.BreakAngle;
								scanCommandSet.ChannelOneDutyCycle = hatchPattern.LaserParameters.ChannelOneDutyCycle;
								scanCommandSet.ChannelTwoDutyCycle = hatchPattern.LaserParameters.ChannelTwoDutyCycle;
								scanCommandSet.JumpDelay = hatchPattern.LaserParameters.JumpDelay;
								scanCommandSet.JumpSpeed = hatchPattern.LaserParameters.JumpSpeed;
								scanCommandSet.LaserOffDelay = hatchPattern.LaserParameters.LaserOffDelay;
								scanCommandSet.LaserOnDelay = hatchPattern.LaserParameters.LaserOnDelay;
								scanCommandSet.MarkDelay = hatchPattern.LaserParameters.MarkDelay;
								scanCommandSet.MarkingPowerPercentage = hatchPattern.LaserParameters.MarkingPowerPercentage;
								scanCommandSet.MarkingSpeed = hatchPattern.LaserParameters.MarkingSpeed;
								scanCommandSet.MaxRadialError = hatchPattern.LaserParameters.MaxRadialError;
								scanCommandSet.ModulationFrequency = hatchPattern.LaserParameters.ModulationFrequency;
								scanCommandSet.PipelineDelay = hatchPattern.LaserParameters.PipelineDelay;
								scanCommandSet.PolyDelay = hatchPattern.LaserParameters.PolyDelay;
								scanCommandSet.PulseWaveform = hatchPattern.LaserParameters.PulseWaveform;
								scanCommandSet.RepeatCount = hatchPattern.LaserParameters.RepeatCount;
								scanCommandSet.VelocityCompensationAggressiveness = hatchPattern.LaserParameters.VelocityCompensationAggressiveness;
								scanCommandSet.VelocityCompensationLimit = hatchPattern.LaserParameters.VelocityCompensationLimit;
								scanCommandSet.VelocityCompensationMode = hatchPattern.LaserParameters.VelocityCompensationMode;
								scanCommandSet.WobbleOverlapPercentage = hatchPattern.LaserParameters.WobbleOverlapPercentage;
								scanCommandSet.WobbleThickness = hatchPattern.LaserParameters.WobbleThickness;
							}
							else
							{
								// A pattern without its own parameters keeps the parent settings
								// but runs once. The parent's repeat count is already written
								// around all split sets.
								scanCommandSet.RepeatCount = 1;
							}
							scanCommandSet.AddScanningCommands(hatchShapeScanCommand);
							list.Add(scanCommandSet);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Copies the laser and motion settings plus VariableName into a new set, but no scan
		/// commands. A null source gives a set with default values.
		/// </summary>
		private ScanCommandSet CloneLaserSettings(ScanCommandSet source)
		{
			ScanCommandSet scanCommandSet = new ScanCommandSet();
			if (source != null)
			{
				scanCommandSet.BreakAngle = source.BreakAngle;
				scanCommandSet.ChannelOneDutyCycle = source.ChannelOneDutyCycle;
				scanCommandSet.ChannelTwoDutyCycle = source.ChannelTwoDutyCycle;
				scanCommandSet.JumpDelay = source.JumpDelay;
				scanCommandSet.JumpSpeed = source.JumpSpeed;
				scanCommandSet.LaserOffDelay = source.LaserOffDelay;
				scanCommandSet.LaserOnDelay = source.LaserOnDelay;
				scanCommandSet.MarkDelay = source.MarkDelay;
				scanCommandSet.MarkingPowerPercentage = source.MarkingPowerPercentage;
				scanCommandSet.MarkingSpeed = source.MarkingSpeed;
				scanCommandSet.MaxRadialError = source.MaxRadialError;
				scanCommandSet.ModulationFrequency = source.ModulationFrequency;
				scanCommandSet.PipelineDelay = source.PipelineDelay;
				scanCommandSet.PolyDelay = source.PolyDelay;
				scanCommandSet.PulseWaveform = source.PulseWaveform;
				scanCommandSet.RepeatCount = source.RepeatCount;
				scanCommandSet.VariableName = source.VariableName;
				scanCommandSet.VelocityCompensationAggressiveness = source.VelocityCompensationAggressiveness;
				scanCommandSet.VelocityCompensationLimit = source.VelocityCompensationLimit;
				scanCommandSet.VelocityCompensationMode = source.VelocityCompensationMode;
				scanCommandSet.WobbleOverlapPercentage = source.WobbleOverlapPercentage;
				scanCommandSet.WobbleThickness = source.WobbleThickness;
			}
			return scanCommandSet;
		}

		/// <summary>
		/// Stops at the first pattern with non-null laser parameters. An empty collection returns
		/// false.
		/// </summary>
		private bool HasPatternLaserParameters(ReadOnlyCollection<HatchPattern> patterns)
		{
			bool result = false;
			using (IEnumerator<HatchPattern> enumerator = patterns.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.LaserParameters != null)
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Without a variable name, the set counts as repeated when RepeatCount &gt; 1: 1 gives
		/// false, 2 gives true. With a name, RepeatCount is ignored, and the result is whether any
		/// variable satisfies the closure's predicate.
		/// </summary>
		private static bool IsRepeated(ScanCommandSet commandSet, IEnumerable<LaserVariable> variables)
		{
			ToScriptConverter.IEJ closure = new ToScriptConverter.IEJ();
			closure.cyy = commandSet;
			if (string.IsNullOrEmpty(closure.cyy.VariableName))
			{
				return closure.cyy.RepeatCount > 1;
			}
			return variables.FirstOrDefault(new Func<LaserVariable, bool>(closure.A)) != null;
		}

		/// <summary>
		/// Three outcomes. A named set with a matching variable gives the variable name plus a
		/// fixed suffix. A named set without a match gives a fixed fallback string. An unnamed set
		/// gives RepeatCount as invariant digits, e.g. 3 becomes "3".
		/// </summary>
		private static string GetRepeatCountText(ScanCommandSet commandSet, IEnumerable<LaserVariable> variables)
		{
			ToScriptConverter.JEJ closure = new ToScriptConverter.JEJ();
			closure.cyz = commandSet;
			int repeatCount;
			if (!string.IsNullOrEmpty(closure.cyz.VariableName))
			{
				LaserVariable laserVariable = variables.FirstOrDefault(new Func<LaserVariable, bool>(closure.A));
				if (laserVariable != null)
				{
					return laserVariable.Name + CHJ.A(145690);
				}
				return CHJ.A(145715);
			}
			else
			{
				repeatCount = closure.cyz.RepeatCount;
			}
			return repeatCount.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a non-public instance property of the image by reflection. The property must exist
		/// and hold a Dictionary&lt;string, string&gt;, or this call throws. A missing key gives no
		/// ids.
		/// </summary>
		private static IEnumerable<int> GetOptionIds(ScanningImage image)
		{
			Dictionary<string, string> dictionary = image.GetType().GetProperty(CHJ.A(143502), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(image, null) as Dictionary<string, string>;
			List<int> list = new List<int>();
			if (dictionary.ContainsKey(CHJ.A(143519)))
			{
				string[] parts = dictionary[CHJ.A(143519)].Split(new char[]
				{
					','
				});
				for (int i = 0; i < parts.Length; i++)
				{
					int id;
					// Entries that int.TryParse rejects are dropped, and Distinct removes repeats.
					// Example: "3, abc,3,7" gives 3 and 7, since surrounding whitespace is
					// accepted.
					if (int.TryParse(parts[i], out id))
					{
						list.Add(id);
					}
				}
			}
			return list.Distinct<int>();
		}

		/// <summary>
		/// Passes every distinct option id of the image to the segment, in parse order.
		/// </summary>
		private static void ApplyOptionIds(TDJ segment, ScanningImage image)
		{
			using (IEnumerator<int> enumerator = ToScriptConverter.GetOptionIds(image).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int id = enumerator.Current;
					segment.J(id);
				}
			}
		}

		/// <summary>
		/// The export uses the image's option ids and its simulated sky-writing flag. A null or
		/// empty export returns null. Every non-empty export takes a new sub index, whether or not
		/// the caller keeps the stream.
		/// </summary>
		private SDJ CreateStreamedData(ScanningImage image, ScanCommandSet commandSet, DistanceUnit distanceUnit)
		{
			IEnumerable<int> optionIds = ToScriptConverter.GetOptionIds(image);
			byte[] data = ScanningImageUtilities.ExportToSvi(commandSet, distanceUnit, optionIds, image.SimulatedSkyWritingEnabled);
			if (data != null && data.Length != 0)
			{
				return new SDJ(this.GetNextSubIndex(), data);
			}
			return null;
		}

		/// <summary>
		/// Settings are applied before the shapes are added. isLast is passed through to
		/// AddShapesToVectorImage.
		/// </summary>
		private TDJ CreateSegment(ScanningImage image, ScanCommandSet commandSet, IEnumerable<LaserVariable> variables, bool variablePolyDelay, bool isLast)
		{
			TDJ segment = this.CreateSegmentSettings(image, commandSet, variables, variablePolyDelay);
			this.AddShapesToVectorImage(commandSet, segment, image.SimulatedSkyWritingEnabled, variables, isLast);
			return segment;
		}

		private TDJ CreateSegmentSettings(ScanningImage image, ScanCommandSet commandSet, IEnumerable<LaserVariable> variables, bool variablePolyDelay)
		{
			// Each segment takes the next index from GetNextIndex, and option ids are attached
			// before any settings.
			TDJ segment = new TDJ(this.GetNextIndex());
			ToScriptConverter.ApplyOptionIds(segment, image);
			// Settings come from one of four paths. With no laserParameters, all settings come from the set. A
			// set with a variable name takes its settings from that variable. A named laserParameters again
			// uses the set. Otherwise each setting is applied one by one.
			if (this.laserParameters == null)
			{
				this.A(commandSet, variablePolyDelay, segment);
			}
			else if (!string.IsNullOrEmpty(commandSet.VariableName))
			{
				this.A(commandSet.VariableName, segment);
			}
			else if (!string.IsNullOrEmpty(this.laserParameters.Name))
			{
				this.A(commandSet, variablePolyDelay, segment);
			}
			else
			{
				this.A(commandSet.PipelineDelay, segment);
				this.A(commandSet.JumpDelay, segment);
				this.B(commandSet.JumpSpeed, segment);
				this.B(commandSet.MarkDelay, segment);
				this.D(commandSet.LaserOffDelay, segment);
				this.C(commandSet.LaserOnDelay, segment);
				this.E(commandSet.PolyDelay, segment);
				this.B(variablePolyDelay, segment);
				this.A(commandSet.VelocityCompensationMode, commandSet.VelocityCompensationLimit, commandSet.VelocityCompensationAggressiveness, segment);
				F(commandSet.PulseWaveform, segment);
				this.C(commandSet.MarkingPowerPercentage, segment);
				this.D(commandSet.MarkingSpeed, segment);
				// A positive wobble thickness sends thickness and overlap. Zero or a negative
				// value makes the other call, D(segment), instead.
				if (commandSet.WobbleThickness > 0f)
				{
					this.C(commandSet.WobbleThickness, commandSet.WobbleOverlapPercentage, segment);
				}
				else
				{
					this.D(segment);
				}
				// The modulation frequency is sent once with each channel's duty cycle.
				this.E(commandSet.ModulationFrequency, commandSet.ChannelOneDutyCycle, segment);
				F(commandSet.ModulationFrequency, commandSet.ChannelTwoDutyCycle, segment);
				this.E(commandSet.MaxRadialError, segment);
				F(commandSet.BreakAngle, segment);
			}
			return segment;
		}

		/// <summary>
		/// Fills the ref values from the matching variable when the set is named, or from the set
		/// itself when it is not. A named set with no matching variable leaves every ref value
		/// unchanged, so callers that start at zero keep zeros.
		/// </summary>
		private static void GetMotionParameters(ScanCommandSet commandSet, IEnumerable<LaserVariable> variables, ref float markingSpeed, ref float jumpSpeed, ref int jumpDelay, ref int markDelay, ref int polyDelay, ref float breakAngle)
		{
			ToScriptConverter.KEJ closure = new ToScriptConverter.KEJ();
			closure.cza = commandSet;
			if (!string.IsNullOrEmpty(closure.cza.VariableName))
			{
				LaserVariable laserVariable = variables.FirstOrDefault(new Func<LaserVariable, bool>(closure.A));
				if (laserVariable != null)
				{
					markDelay = laserVariable.MarkDelay;
					jumpDelay = laserVariable.JumpDelay;
					markingSpeed = laserVariable.MarkingSpeed;
					jumpSpeed = laserVariable.JumpSpeed;
					polyDelay = laserVariable.PolyDelay;
					breakAngle = laserVariable.BreakAngle;
					return;
				}
			}
			else
			{
				markDelay = closure.cza.MarkDelay;
				jumpDelay = closure.cza.JumpDelay;
				markingSpeed = closure.cza.MarkingSpeed;
				jumpSpeed = closure.cza.JumpSpeed;
				polyDelay = closure.cza.PolyDelay;
				breakAngle = closure.cza.BreakAngle;
			}
		}

		/// <summary>
		/// Follows the same lookup rules as GetMotionParameters for modulation frequency, both duty
		/// cycles and marking speed. The ref values are again left as passed when a named set has
		/// no matching variable.
		/// </summary>
		private static void GetModulationParameters(ScanCommandSet commandSet, IEnumerable<LaserVariable> variables, ref float modulationFrequency, ref float channelOneDutyCycle, ref float channelTwoDutyCycle, ref float markingSpeed)
		{
			ToScriptConverter.LEJ closure = new ToScriptConverter.LEJ();
			closure.czb = commandSet;
			if (!string.IsNullOrEmpty(closure.czb.VariableName))
			{
				LaserVariable laserVariable = variables.FirstOrDefault(new Func<LaserVariable, bool>(closure.A));
				if (laserVariable != null)
				{
					modulationFrequency = laserVariable.ModulationFrequency;
					channelOneDutyCycle = laserVariable.ChannelOneDutyCycle;
					channelTwoDutyCycle = laserVariable.ChannelTwoDutyCycle;
					markingSpeed = laserVariable.MarkingSpeed;
					return;
				}
			}
			else
			{
				modulationFrequency = closure.czb.ModulationFrequency;
				channelOneDutyCycle = closure.czb.ChannelOneDutyCycle;
				channelTwoDutyCycle = closure.czb.ChannelTwoDutyCycle;
				markingSpeed = closure.czb.MarkingSpeed;
			}
		}

		private bool IsAtLastPosition(float x, float y, float z)
		{
			// Only X and Y are compared with the stored current position; z is not used. The
			// squared-distance threshold is so small that only coincident or nearly coincident
			// points count as the same.
			float distanceSquared = (x - this.currentX) * (x - this.currentX) + (y - this.currentY) * (y - this.currentY);
			bool result = false;
			if (distanceSquared < 1.4E-44f)
			{
				result = true;
			}
			return result;
		}

		private void AddLine(Point3D start, Point3D end, TDJ segment, ScanCommandSet commandSet, bool skyWriting, IEnumerable<LaserVariable> variables)
		{
			// Sky writing extends each line by a run-in before its start and a run-out after its
			// end, each runLength long along the line's direction.
			if (skyWriting)
			{
				float startX = start.X;
				float startY = start.Y;
				float startZ = start.Z;
				float endX = end.X;
				float endY = end.Y;
				float endZ = end.Z;
				float dx = endX - startX;
				float dy = endY - startY;
				float dz = endZ - startZ;
				float jumpSpeed = 0f;
				float markingSpeed = 0f;
				int jumpDelay = 0;
				int markDelay = 0;
				float breakAngle = 0f;
				int polyDelay = 0;
				ToScriptConverter.GetMotionParameters(commandSet, variables, ref markingSpeed, ref jumpSpeed, ref jumpDelay, ref markDelay, ref polyDelay, ref breakAngle);
				// Run length is marking speed times mark delay divided by 1e6. Example: speed 1000
				// and delay 100 give 0.1. For a line from (0,0,0) to (10,0,0), factor = 0.1 / 10 =
				// 0.01, so the run-in is at (-0.1,0,0) and the run-out at (10.1,0,0).
				float runLength = markingSpeed * markDelay / 1E+06f;
				float length = (float)Math.Sqrt((double)(dx * dx + dy * dy + dz * dz));
				// A zero-length line gets factor 0, so its run-in and run-out points match its
				// endpoints. Zero speed or zero delay, including an unmatched variable, gives the
				// same result.
				float factor = length > 0f ? runLength / length : 0f;
				bool joined = false;
				if (this.currentEntry != null)
				{
					int count = this.currentEntry.A.Count;
					Point3D lastPoint = this.currentEntry.A[count - 1];
					// A pending entry whose last point meets this start in X/Y, with exactly equal
					// marking speed, is joined to the new line as a polyline vertex through
					// AddPolylineVertexWithSkyJump. Otherwise the pending entry's stored values
					// are written out first.
					if ((lastPoint.X - start.X) * (lastPoint.X - start.X) + (lastPoint.Y - start.Y) * (lastPoint.Y - start.Y) < 1.4E-43f && markingSpeed == this.currentEntry.D)
					{
						joined = true;
						this.AddPolylineVertexWithSkyJump(this.currentEntry.A[count - 2], start, end, segment, markingSpeed, jumpSpeed, jumpDelay, markDelay, breakAngle);
					}
					else
					{
						segment.D(this.currentEntry.D);
						segment.E(this.currentEntry.cyv, this.currentEntry.B, this.currentEntry.C);
						segment.B(this.currentEntry.cyw);
						segment.D(this.currentEntry.E);
						segment.A(this.currentEntry.cyx);
					}
					// The pending entry is always cleared here, then replaced below. A line's
					// run-out is held in currentEntry until the next line joins it or it is
					// written out.
					this.currentEntry = null;
				}
				if (!joined)
				{
					// Unjoined lines are written as: A(0), E at the run-in point, B(0), D with the
					// marking speed, then E at the true start.
					float runInX = startX - factor * dx;
					float runInY = startY - factor * dy;
					float runInZ = startZ - factor * dz;
					segment.A(0);
					segment.E(runInX, runInY, runInZ);
					segment.B(0);
					segment.D(markingSpeed);
					segment.E(startX, startY, startZ);
				}
				segment.F(end.X, end.Y, end.Z);
				float runOutX = endX + factor * dx;
				float runOutY = endY + factor * dy;
				float runOutZ = endZ + factor * dz;
				this.currentEntry = new ToScriptConverter.HEJ(start, end, runOutX, runOutY, runOutZ, markingSpeed, jumpSpeed, markDelay, jumpDelay);
				return;
			}
			// Without sky writing a line is just E at the start and F at the end.
			segment.E(start.X, start.Y, start.Z);
			segment.F(end.X, end.Y, end.Z);
		}

		/// <summary>
		/// With sky writing the whole polyline is handed to AddPolylineWithSkyJump. Otherwise each
		/// consecutive pair becomes one E/F call pair.
		/// </summary>
		private void AddPolyline(IList<Point3D> points, bool closed, TDJ segment, ScanCommandSet commandSet, bool skyWriting, IEnumerable<LaserVariable> variables)
		{
			if (skyWriting)
			{
				this.AddPolylineWithSkyJump(points, closed, segment, commandSet, variables);
				return;
			}
			for (int i = 0; i < points.Count - 1; i++)
			{
				Point3D from = points[i];
				Point3D to = points[i + 1];
				segment.E(from.X, from.Y, from.Z);
				segment.F(to.X, to.Y, to.Z);
			}
			// Closing adds the last-to-first edge. Example: 3 points, closed, give the edges 0-1,
			// 1-2 and 2-0. An empty point list with closed set makes the points[Count - 1] index
			// throw.
			if (closed)
			{
				Point3D last = points[points.Count - 1];
				Point3D first = points[0];
				segment.E(last.X, last.Y, last.Z);
				segment.F(first.X, first.Y, first.Z);
			}
		}
	}
}
