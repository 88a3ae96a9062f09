/*
 * Builds a JobData for a scan device from scanning images, laser profiles, serial-number
 * definitions and embedded fonts. The output is binary vector images, raster images, streamed
 * images and one generated Lua script module. Create writes the script header first: the
 * transform, an image-name table, laser profile objects, serial-number objects and one object per
 * dynamic text, barcode or raster shape. It then builds one scanimage_<name> function per image in
 * a second buffer and splices that buffer in ahead of the scanall and scanimage dispatch
 * functions. For each command set, AddScanningShapes picks one route: a dynamic-shape script call,
 * a repeated vector image, a streamed image or a plain vector image. The instance shares two id
 * counters and a cache of the last laser settings written, so only changed settings are written.
 * Create resets that cache to null at the start of each image.
 */
namespace WelveVex.ScanDevice.LightningII.Job
{
	using System.Collections.Generic;
	using System;
	using System.Reflection;
	using WelveVex.ScanDevice.Base;
	using WelveVex.ScanDevice.EC1000.Job;
	using WelveVex.ScanDevice.ScanInterface.Command;
	using Lorderia.Hardware.ScanDevice.ScanInterface;
	using WelveVex.ScanDevice.ScanInterface;
	using Ixtador.Framework.Shapes;
	using Ixtador.Framework.Algorithms;
	using Ixtador.Framework.Factory;
	using System.Text;
	using System.Linq;

	/// <summary>
	/// Holds counters and a laser-settings cache as instance state. Neither id nor streamedImageID
	/// is ever reset, so a second Create call on the same instance continues numbering where the
	/// first call stopped.
	/// </summary>
	internal class JobDataCreator
	{
		#region Member, Event and Delegate Variables

		/// <summary>
		/// Next id handed out by GetId. Binary vector images, raster images and dynamic raster
		/// images all draw from this one sequence, so ids interleave across kinds, e.g. vector
		/// image 0, raster image 1, vector image 2.
		/// </summary>
		private int id;
		/// <summary>
		/// Separate sequence for streamed images. Its values become keys in the streamedImages
		/// dictionary passed to Create, so they must not collide with keys the caller already put
		/// there.
		/// </summary>
		private int streamedImageID;
		/// <summary>
		/// Laser settings most recently written into a vector image within the current image. Null
		/// means nothing has been written yet, so the next vector image gets the full set. A
		/// non-empty Name means a named laser profile is active rather than literal values.
		/// </summary>
		private LaserParameters jobLaserParameters;
		/// <summary>
		/// Last variable poly delay flag written. Unlike jobLaserParameters it is not cleared per
		/// image; it is overwritten whenever a full set of settings is written.
		/// </summary>
		private bool jobVariablePolyDelayEnabled;
		private PreviewInfo previewInfo;
		/// <summary>
		/// Job-level unit. It is copied into the header and selects the Units argument for every
		/// laser profile, while each image may carry its own unit for setunits.
		/// </summary>
		private DistanceUnit distanceUnitType;
		/// <summary>
		/// Tolerance passed to the shape exploder for Bezier paths that carry no positive
		/// segmentation error of their own. Create resets it per image from that image's unit.
		/// </summary>
		private float minimumSegmentSize;

		public const string ScriptModuleName = "ScriptModuleD09BDCE545FDCB62DF7";

		#endregion Member, Event and Delegate Variables

		/// <summary>
		/// Post-increment, so the first call returns 0, the next 1, and so on.
		/// </summary>
		private int GetId()
		{
			return this.id++;
		}

		/// <summary>
		/// Same post-increment pattern as GetId; the first streamed image gets id 0.
		/// </summary>
		private int GetStreamedImageID()
		{
			return this.streamedImageID++;
		}

		/// <summary>
		/// Stays 1 when the two-argument constructor is used.
		/// </summary>
		private int loopCount = 1;

		#region Constructor and Destructor

		/// <summary>
		/// Stores the unit and preview info and sets the job-level segment size. The same size is
		/// recomputed per image later.
		/// </summary>
		public JobDataCreator(DistanceUnit distanceUnitType, PreviewInfo previewInfo)
		{
			this.distanceUnitType = distanceUnitType;
			this.previewInfo = previewInfo;
			// Default of 0.001 segment size; for millimeters it becomes 0.001 × 25.4 = 0.0254.
			this.minimumSegmentSize = 0.001f;
			if (distanceUnitType == DistanceUnit.Millimeters)
			{
				this.minimumSegmentSize = this.minimumSegmentSize * 25.4f;
			}
		}

		/// <summary>
		/// Same as the two-argument constructor, but also stores loopCount.
		/// </summary>
		public JobDataCreator(DistanceUnit distanceUnitType, PreviewInfo previewInfo, int loopCount)
		{
			this.distanceUnitType = distanceUnitType;
			this.previewInfo = previewInfo;
			this.minimumSegmentSize = 0.001f;
			if (distanceUnitType == DistanceUnit.Millimeters)
			{
				this.minimumSegmentSize = this.minimumSegmentSize * 25.4f;
			}
			this.loopCount = loopCount;
		}

		#endregion Constructor and Destructor

		#region Member Function

		/// <summary>
		/// Resets the minimum segment size from an image's own unit, so images in different units
		/// each get their own value (0.001, or 0.0254 for millimeters).
		/// </summary>
		private void ModifyMinimumDistanceUnitAccordingToImageUnit(DistanceUnit distanceUnitType)
		{
			// Create calls this once per image before that image's shapes are added, so the value
			// affects only that image's Bezier explosion.
			this.minimumSegmentSize = 0.001f;
			if (distanceUnitType == DistanceUnit.Millimeters)
			{
				this.minimumSegmentSize = this.minimumSegmentSize * 25.4f;
			}
		}

		/// <summary>
		/// Unit argument for laser.createprofile in the script. Any unit other than inches or
		/// millimeters falls through to Units.Bits.
		/// </summary>
		private string GetUnitTypeEnumString()
		{
			// Reads the job-level unit, not an image's unit, so every laser profile in one script
			// gets the same Units argument.
			if (this.distanceUnitType == DistanceUnit.Inches)
			{
				return "Units.Inches";
			}
			else if (this.distanceUnitType == DistanceUnit.Millimeters)
			{
				return "Units.Millimeters";
			}
			return "Units.Bits";
		}

		/// <summary>
		/// Assembles the header, then builds the script in this order: the transform, the Images
		/// table, laser profiles, serial numbers, dynamic shape objects, scanall, then scanimage
		/// with the per-image functions spliced in before scanall, and finally the built-in helper.
		/// Vector and raster images are added to jobData as a side effect of building each image
		/// function. Streamed images go into the caller's streamedImages dictionary.
		/// </summary>
		public JobData Create(IList<ScanningImage> scanningImages, IEnumerable<ScanningScriptChunk> scripts, DocumentTransformMatrix transformMatrix, ScanningCompletionState afterCompletion, ScanningStartingState beforeStart, IEnumerable<EmbeddedFont> embeddedFonts, Dictionary<int, StreamedVectorImage> streamedImages, IEnumerable<LaserVariable> laserVariables, IEnumerable<SerialNumber> serialNumberVariables, int loopCount, string userName, string scanDocumentName, bool isSaveAndUseSerailNumberState, float serailNumberStateSaveDataExpirationTime)
		{
			JobData jobData = new JobData();
			// Header fields come from constructor state and the arguments. Iterations uses the
			// loopCount argument of this call.
			jobData.Header.DistanceUnitType = this.distanceUnitType;
			jobData.Header.PreviewInfo = this.previewInfo;
			jobData.Header.BeforeStart = beforeStart;
			jobData.Header.AfterCompletion = afterCompletion;
			jobData.Header.Iterations = loopCount;
			jobData.Header.UserName = userName;
			StringBuilder scriptBuilder = new StringBuilder();
			// Seven values: the four 2x2 matrix elements and the X, Y and Z offsets.
			// InvariantCulture keeps a decimal point, so 1.5 stays "1.5"; a culture with a decimal
			// comma would give "1,5", which the script would read as two arguments.
			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "settransform({0}, {1}, {2}, {3}, {4}, {5}, {6})\n", transformMatrix.TransformElement00, transformMatrix.TransformElement01, transformMatrix.TransformElement10, transformMatrix.TransformElement11, transformMatrix.OffsetX, transformMatrix.OffsetY, transformMatrix.OffsetZ));

			// Maps each image name to its list index. Images named A and B give "Images =
			// {A=0,B=1,}"; Lua accepts the trailing comma. Names are written unquoted as keys, so
			// each must be a valid script identifier.
			scriptBuilder.Append("Images = {");
			// Create table of images
			for (int i = 0; i < scanningImages.Count; i++)
			{
				ScanningImage scanningImage = scanningImages[i];
				scriptBuilder.Append(scanningImage.Name);
				scriptBuilder.Append("=");
				scriptBuilder.Append(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
				scriptBuilder.Append(",");
			}

			scriptBuilder.Append("}\n");

			// Create laser profiles and serial numbers
			foreach (var laserVariable in laserVariables)
			{
				string variableName = laserVariable.Name;
				// Profiles always carry VariPolyDelayFlag=false here. The per-image flag is
				// written into vector images instead, through SetVariablePolyDelayEnabled.
				var variPolyDelayEnabled = false;
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}=laser.createprofile({1})\n", variableName, GetUnitTypeEnumString()));
				// The enum member name is written as is after the VelocityCompensation prefix, so
				// C# member names must match the script's names.
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.velocitycompensationmode=VelocityCompensation.{1}\n", variableName, laserVariable.VelocityCompensationMode.ToString()));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.velocitycompensationlimit={1}\n", variableName, laserVariable.VelocityCompensationLimit));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.velocitycompensationaggressiveness={1}\n", variableName, laserVariable.VelocityCompensationAggressiveness));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.MarkSpeed={1}\n",variableName, laserVariable.MarkingSpeed));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.JumpSpeed={1}\n",variableName, laserVariable.JumpSpeed));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.Power={1}\n",variableName, laserVariable.MarkingPowerPercentage));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.WobbleThickness={1}\n", variableName, laserVariable.WobbleThickness));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.MarkDelay={1}\n", variableName, laserVariable.MarkDelay));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.JumpDelay={1}\n", variableName, laserVariable.JumpDelay));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.LaserOnDelay={1}\n", variableName, laserVariable.LaserOnDelay));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.LaserOffDelay={1}\n", variableName, laserVariable.LaserOffDelay));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.PolyDelay={1}\n", variableName, laserVariable.PolyDelay));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.LaserPipelineDelay={1}\n", variableName, laserVariable.PipelineDelay));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Frequency={1}\n", variableName, laserVariable.ModulationFrequency));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Dutycycle1={1}\n", variableName, laserVariable.ChannelOneDutyCycle));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Dutycycle2={1}\n", variableName, laserVariable.ChannelTwoDutyCycle));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.VariPolyDelayFlag={1}\n", variableName, ToString(variPolyDelayEnabled)));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.wobbleoverlap={1}\n", variableName, laserVariable.WobbleOverlapPercentage));
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.maxradialerror={1}\n", variableName, laserVariable.MaxRadialError));
				// Stored in radians, written in degrees: a BreakAngle of π/2 becomes 90.
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.breakangle={1}\n", variableName, (laserVariable.BreakAngle*180)/(float)Math.PI));
				// The repeat loops built by GetRepeatCountString read this value at run time.
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.repeatcount={1}\n", variableName, laserVariable.RepeatCount));
			}

			// Item objects are named <serial>_<Kind>_<n>. A serial SN with two numbers and one
			// fixed text gives SN_Number_1, SN_Number_2 and SN_FixedText_1.
			string Number_name = "_Number_";
			string FixedText_name = "_FixedText_";
			string NewLineText_name = "_NewLineText_";
			string User_name = "_User_";
			string DateCode_name = "_DateCode_";
			string TimeCode_name = "_TimeCode_";

			int numberIndex = 1;
			int fixedText_Index = 1;
			int NewLineText_Index = 1;
			int User_Index = 1;
			int DateCode_Index = 1;
			int TimeCode_Index = 1;

			foreach (var serialNumberVariable in serialNumberVariables)
			{
				string variableName = serialNumberVariable.Name;
				// Counters restart at 1 for each serial number. The names stay unique because each
				// carries its serial variable's name as a prefix.
				numberIndex = 1;
				fixedText_Index = 1;
				NewLineText_Index = 1;
				User_Index = 1;
				DateCode_Index = 1;
				TimeCode_Index = 1;

				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
				// Creates the serial object first. Each item below is built as its own object and
				// then attached with Add, in list order, which fixes the order the parts appear in
				// the text.
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.Create()\n", variableName));
						
				for (int i = 0; i < serialNumberVariable.SerialItemList.Count;i++)
				{
					SerialItem item = serialNumberVariable.SerialItemList[i];
					 switch (item.SerialItemType)
					{
						case SerialItemStyle.FixedText:
							// The cast relies on SerialItemType matching the item's concrete
							// class. The same holds for every case below.
							TextSerialItem textSerialItem = (TextSerialItem)item;
							string fixedText_variableName = variableName + FixedText_name + fixedText_Index.ToString();
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.FixedLengthText()\n", fixedText_variableName));
							// The text is wrapped in a long bracket, so quotes and backslashes
							// pass through literally. Null text becomes an empty string.
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Text  = {1}\n", fixedText_variableName, GenerateLuaDelimitString(textSerialItem.Text ?? string.Empty)));
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Add({1})\n", variableName, fixedText_variableName));
							fixedText_Index++;
							break;

						case SerialItemStyle.UserName:
							UserSerialItem userSerialItem = (UserSerialItem)item;
							 string userName_variableName = variableName + User_name + User_Index.ToString();
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.UserName()\n", userName_variableName));
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Add({1})\n", variableName, userName_variableName));
							User_Index++;
							break;

						case SerialItemStyle.NewLine:
							NewLineSerialItem newLineSerialItem = (NewLineSerialItem)item;
							 string newLineText_variableName = variableName + NewLineText_name + NewLineText_Index.ToString();
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.NewLine()\n", newLineText_variableName));
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Add({1})\n", variableName, newLineText_variableName));
							NewLineText_Index++;
							break;

						case SerialItemStyle.Number:
							NumberSerialItem Serial = (NumberSerialItem)item;
							string number_variableName = variableName + Number_name + numberIndex.ToString();
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequence()\n", number_variableName));
							// StartValue, Increment, RepeatCount, FixedLength and NumberSystem are
							// always written. EndValue and CurrentValue are written only when
							// their flags are set.
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.StartValue = {1}\n", number_variableName, Serial.StartNumber));
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Increment = {1}\n", number_variableName, Serial.Increment));
							if (Serial.IsEndNumberEnabled)
							{
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.EndValue = {1}\n", number_variableName, Serial.EndNumber));
							}
							if (Serial.IsCurrentNumberEnabled)
							{
							 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.CurrentValue = {1}\n", number_variableName, Serial.CurrentNumber));
							}
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.RepeatCount = {1}\n", number_variableName, Serial.RepeatCount));
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.FixedLength = {1}\n", number_variableName,Serial.FixedLength));
							// ScriptFieldAttribute.GetName supplies the script-side name of the
							// enum value.
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.NumberSystem = {1}\n", number_variableName, ScriptFieldAttribute.GetName(Serial.NumarelRepresentation)));

							// Up to three reset times. Each is built as its own object, e.g.
							// SN_Number_1_ResetTime1 with Hour, Minute and Second, then assigned
							// to the number sequence. Disabled slots write nothing.
							if (Serial.ResetTime1.IsEnabled)
							{
								var resetTime1VariableName = number_variableName + "_ResetTime1";
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequenceResetTime()\n", resetTime1VariableName));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Hour = {1}\n", resetTime1VariableName, Serial.ResetTime1.Hour));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Minute = {1}\n", resetTime1VariableName, Serial.ResetTime1.Minute));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Second = {1}\n", resetTime1VariableName, Serial.ResetTime1.Second));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.ResetTime1 = {1}\n", number_variableName, resetTime1VariableName));
               
							}
							if (Serial.ResetTime2.IsEnabled)
							{
								var resetTime2VariableName = number_variableName + "_ResetTime2";
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequenceResetTime()\n", resetTime2VariableName));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Hour = {1}\n", resetTime2VariableName, Serial.ResetTime2.Hour));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Minute = {1}\n", resetTime2VariableName, Serial.ResetTime2.Minute));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Second = {1}\n", resetTime2VariableName, Serial.ResetTime2.Second));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.ResetTime2 = {1}\n", number_variableName, resetTime2VariableName));
							}

							if (Serial.ResetTime3.IsEnabled)
							{
								var resetTime3VariableName = number_variableName + "_ResetTime3";
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequenceResetTime()\n", resetTime3VariableName));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Hour = {1}\n", resetTime3VariableName, Serial.ResetTime3.Hour));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Minute = {1}\n", resetTime3VariableName, Serial.ResetTime3.Minute));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Second = {1}\n", resetTime3VariableName, Serial.ResetTime3.Second));
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.ResetTime3 = {1}\n", number_variableName, resetTime3VariableName));
							}

							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Add({1})\n", variableName, number_variableName));
							numberIndex++;
							break;

						case SerialItemStyle.DateCode:
							DateSerialItem dateSerialItem = (DateSerialItem)item;
							string dateCode_variableName = variableName + DateCode_name + DateCode_Index.ToString();

							// With UseCurrentDate the constructor takes no arguments. Otherwise
							// the fixed Year, Month and Day are passed in that order.
							if (dateSerialItem.UseCurrentDate)
							{
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.DateCode()\n", dateCode_variableName));
							}
							else
							{
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.DateCode({1},{2},{3})\n", dateCode_variableName, dateSerialItem.Year, dateSerialItem.Month, dateSerialItem.Day));
							}

							// The format is put inside single quotes unchanged, unlike the
							// long-bracket text items.
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.CodeFormat = '{1}'\n", dateCode_variableName, dateSerialItem.CodeFormat));
							
							// Only positive increments write an Adjust call; zero or negative
							// values write nothing for that unit.
							if(dateSerialItem.IncrementYears > 0)
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.AdjustYear({1})\n", dateCode_variableName, dateSerialItem.IncrementYears));

							if (dateSerialItem.IncrementMonths > 0)
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.AdjustMonth({1})\n", dateCode_variableName, dateSerialItem.IncrementMonths));

							if (dateSerialItem.IncrementDays > 0)
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.AdjustDay({1})\n", dateCode_variableName, dateSerialItem.IncrementDays));

							if (dateSerialItem.IncrementWeeks > 0)
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.AdjustWeek({1})\n", dateCode_variableName, dateSerialItem.IncrementWeeks));

							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Add({1})\n", variableName, dateCode_variableName));

							DateCode_Index++;
							break;

						case SerialItemStyle.TimeCode:
							TimeSerialItem timeSerialItem = (TimeSerialItem)item;
							string timeCode_variableName = variableName + TimeCode_name + TimeCode_Index.ToString();
							if (timeSerialItem.UseCurrentTime)
							{
							 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.TimeCode()\n", timeCode_variableName));
							}
							else
							{
								// Same pattern as the date code: no arguments for the current
								// time, otherwise Hour, Minute and Second in that order.
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = SerialNumber.TimeCode({1},{2},{3})\n", timeCode_variableName, timeSerialItem.Hour, timeSerialItem.Minute, timeSerialItem.Second));
							}
							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.CodeFormat = '{1}'\n", timeCode_variableName, timeSerialItem.CodeFormat));

							if (timeSerialItem.IncrementHours > 0)
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.AdjustHour({1})\n", timeCode_variableName, timeSerialItem.IncrementHours));

							if (timeSerialItem.IncrementMinutes > 0)
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.AdjustMinute({1})\n", timeCode_variableName, timeSerialItem.IncrementMinutes));

							if (timeSerialItem.IncrementSeconds > 0)
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.AdjustSecond({1})\n", timeCode_variableName, timeSerialItem.IncrementSeconds));

							scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Add({1})\n", variableName, timeCode_variableName));

							TimeCode_Index++;
							break;
					}
					 // A blank script line after every item, whatever its type.
					 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
				}

				// These two settings are written inside the loop, once per serial number, always
				// with the same values. When there are no serial numbers they are not written at
				// all.
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "SerialNumber.Settings.FileNamePrefix ={0}\n", GenerateLuaDelimitString(scanDocumentName ?? string.Empty)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "SerialNumber.Settings.ExpiryTime = {0}\n", serailNumberStateSaveDataExpirationTime));

				// With state saving on, the script loads the stored state and, only if loading
				// succeeded, advances to the next state. Otherwise it removes any stored state for
				// this serial number.
				if (isSaveAndUseSerailNumberState)
				{
					var serialNumberLoadResultVariable = "serialNumberLoadingSuccess";
					// The local name is the same for every serial number; each "local" declaration
					// makes a new variable, so repeating it is allowed.
					scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,
							"local {0} = SerialNumber.LoadState({1})\n " +
							"if {2} == true then\n " +
							"{3}.CreateNextState()\n " +
							"end \n", serialNumberLoadResultVariable, variableName, serialNumberLoadResultVariable, variableName));
				}
				else
				{
				 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "SerialNumber.RemoveState({0})\n", variableName));
				}
			}

			// Must follow the serial numbers and precede every image function, because the dynamic
			// objects are top-level definitions that those functions refer to by name.
			this.InitializeDynamicShapes(scanningImages, scriptBuilder);

			// Touches only jobData, not the script.
			CreateFontTables(jobData, embeddedFonts);

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			// Records where the header ends. The per-image functions are inserted at this offset
			// later, so they sit after the definitions they use and before scanall.
			int headerPartLength = scriptBuilder.Length;
			// scanall scans every image once, in list order: three images give scanimage(0),
			// scanimage(1), scanimage(2).
			scriptBuilder.Append("function scanall()\n");
			for (int i = 0; i < scanningImages.Count; i++)
			{
				scriptBuilder.Append("scanimage(" + i + ")\n");
			}
			scriptBuilder.Append("end\n");

			// Holds the scanimage_<name> functions while the main buffer receives the dispatcher,
			// so both are built in one pass over the images.
			StringBuilder scriptBuilderAccordingToImageId = new StringBuilder();

			string scanImageStartWord = "scanimage_";
			scriptBuilder.Append("function scanimage(id)\n");
			// The pushstate and popstate pair brackets whichever image function the dispatcher
			// calls.
			scriptBuilder.Append("image.pushstate()\n");
			for (int i = 0; i < scanningImages.Count; i++)
			{
				ScanningImage scanningImage = scanningImages[i];
				// Clearing the cache makes the first vector image of each image write its full
				// laser settings. scanimage can be called for any id in any order, so an image
				// must not depend on settings left by a previous one.
				this.jobLaserParameters = null;
				// Builds an if/elseif chain on the index: two images give "if id==0 then
				// scanimage_A() elseif id==1 then scanimage_B()".
				if (i == 0)
				{
					scriptBuilder.Append("if id==" + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + " then\n");
				}
				else
				{
					scriptBuilder.Append("elseif id==" + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + " then\n");
				}
				var imageName = scanningImages[i].Name;
				var imageFunctionName = scanImageStartWord + imageName;
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}()\n", imageFunctionName));
				scriptBuilderAccordingToImageId.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "function {0}()\n", imageFunctionName));

				//Set Distance Unit a tag in Image
				switch (scanningImage.DistanceUnitType)
				{
					case DistanceUnit.Millimeters:
						{
							scriptBuilderAccordingToImageId.Append("setunits(units.millimeters)\n");
							break;
						}
					case DistanceUnit.Inches:
						{
							scriptBuilderAccordingToImageId.Append("setunits(units.inches)\n");
							break;
						}
				}
				// Must run before AddScanningShapes so Bezier explosion for this image uses this
				// image's unit.
				ModifyMinimumDistanceUnitAccordingToImageUnit(scanningImage.DistanceUnitType);

				// AddScanningShapes fills this with the serial variable names bound to this
				// image's dynamic shapes, one entry per use.
				List<string> modifiedSerializationVariableNameList = new List<string>();
				this.AddScanningShapes(scanningImage, jobData, scriptBuilderAccordingToImageId, streamedImages, 
					laserVariables, modifiedSerializationVariableNameList);
				var serializationVariableNameList = new List<string>();

				// Removes duplicates and keeps first-seen order: [SN, LOT, SN] becomes [SN, LOT].
				for (int j = 0; j < modifiedSerializationVariableNameList.Count; j++)
				{
					var serialVariableName = modifiedSerializationVariableNameList[j];
					if (!serializationVariableNameList.Contains(serialVariableName))
						serializationVariableNameList.Add(serialVariableName);
				}

				// Runs after all shapes, so a serial number used by several shapes shows the same
				// value in each of them and advances once per call of this image's function. With
				// saving on, SaveState is written before CreateNextState.
				for (int j = 0; j < serializationVariableNameList.Count; j++)
				{
					var serialVariableName = serializationVariableNameList[j];
					if (isSaveAndUseSerailNumberState)
					{
						scriptBuilderAccordingToImageId.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "SerialNumber.SaveState({0})\n", serialVariableName));
					}
					scriptBuilderAccordingToImageId.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.CreateNextState()\n", serialVariableName));
				}

				scriptBuilderAccordingToImageId.Append("end\n");
			}

			// The else/error branch is added only when the chain has at least one "if". With no
			// images the function holds just pushstate and popstate, because an "else" with no
			// opening "if" would not parse.
			if (scanningImages.Count > 0)
			{
				scriptBuilder.Append("else\nerror('Specified image could not be found.', 2)\nend\n");
			}
			scriptBuilder.Append("image.popstate()\n");
			scriptBuilder.Append("end\n");
			// Moves all per-image functions in at the header boundary recorded earlier.
			scriptBuilder.Insert(headerPartLength, scriptBuilderAccordingToImageId.ToString());

			// Appended after the splice, so it comes last in the script.
			this.BuiltInFunctionByTextScript(scriptBuilder);
			// Caller-supplied script chunks are added as they are; the generated script goes into
			// ScriptModules under ScriptModuleName.
			jobData.AddScripts(scripts);
			jobData.ScriptModules = new ScanningScriptChunk(JobDataCreator.ScriptModuleName, scriptBuilder.ToString());
			return jobData;
		}

		/// <summary>
		/// Each command set takes the first route that applies. A set holding exactly one dynamic
		/// or raster command becomes a script call. A set with a repeat count above one becomes a
		/// looped vector image. A large streamed export becomes a preload call. Anything else
		/// becomes a single scanvectorimage.
		/// </summary>
		private void AddScanningShapes(ScanningImage scanningImage, JobData jobData, 
			StringBuilder scriptBuilder, Dictionary<int, StreamedVectorImage> streamedImages, 
			IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
		{
			foreach (ScanCommandSet scanCommandSet in scanningImage.ScanCommandSets)
			{
				// Returns null unless the set holds exactly one command of a dynamic or raster
				// kind. Null sends the set on to the geometry routes below.
				BinaryVectorImage vectorImage = CreateVectorImageForDynamicShapes(scanningImage, scanCommandSet, 
					scanningImage.VariablePolyDelayEnabled, scriptBuilder, jobData, laserVariables, 
					serializationVariableNameList);

				if (vectorImage != null)
				{
					jobData.VectorImages.Add(vectorImage);
				}
				else if(HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
				{
					BinaryVectorImage binaryVectorImage = CreateVectorImage(scanningImage, scanCommandSet, laserVariables, scanningImage.VariablePolyDelayEnabled);
					jobData.VectorImages.Add(binaryVectorImage);
					scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "for index=1,{0} do scanvectorimage({1}) end\n", 
						GetRepeatCountString(scanCommandSet, laserVariables), binaryVectorImage.Id));
				}
				else
				{
					bool createVectorShapeScript = false;
					// The streamed route applies only when the image is flagged as streamed and
					// the export is longer than 32768. A shorter export falls through to a regular
					// vector image, but still uses up a streamed id, so ids can skip: the short
					// export takes 0 and the next kept one gets 1.
					if (scanningImage.IsStreamed == true)
					{
						StreamedVectorImage streamedImage = this.CreateStreamedVectorImage(scanningImage, scanCommandSet, scanningImage.DistanceUnitType);
						if ((streamedImage != null) && (streamedImage.StreamedData.Length > 32768))
						{
							streamedImages.Add(streamedImage.Id, streamedImage);
							
							scriptBuilder.Append("IO.PreloadStreamingVectorImageAndExecute(" + streamedImage.Id + ")\n");
							createVectorShapeScript = true;
						}
					}
					if (createVectorShapeScript == false)
					{
						BinaryVectorImage binaryVectorImage = CreateVectorImage(scanningImage, scanCommandSet, laserVariables, scanningImage.VariablePolyDelayEnabled);
						jobData.VectorImages.Add(binaryVectorImage);
						scriptBuilder.Append("scanvectorimage(");
						scriptBuilder.Append(binaryVectorImage.Id);
						scriptBuilder.Append(")\n");
					}
				}
			}
		}

		/// <summary>
		/// With no profile name, only a literal RepeatCount above one counts, so 1 or 0 gives
		/// false. With a name, the result is true whenever that profile exists, because its count
		/// is only known at run time. An unknown name gives false.
		/// </summary>
		private static bool HasRepeatCountGreaterThanOne(ScanCommandSet scanCommandSet, 
			IEnumerable<LaserVariable> laserVariables)
		{
			if (String.IsNullOrEmpty(scanCommandSet.VariableName))
				return scanCommandSet.RepeatCount > 1;

			var laserVariable = laserVariables.FirstOrDefault(e => e.Name == scanCommandSet.VariableName);
			return laserVariable != null;
		}

		/// <summary>
		/// Returns either the literal count, e.g. "3", or "&lt;name&gt;.RepeatCount" for the script
		/// to evaluate. The callers call this only after HasRepeatCountGreaterThanOne returned
		/// true, which needs the name to be found, so "-1" is not reached from them.
		/// </summary>
		private static string GetRepeatCountString(ScanCommandSet scanCommandSet, 
			IEnumerable<LaserVariable> laserVariables)
		{
			if (String.IsNullOrEmpty(scanCommandSet.VariableName))
				return scanCommandSet.RepeatCount.ToString(System.Globalization.CultureInfo.InvariantCulture);

			var laserVariable = laserVariables.FirstOrDefault(e => e.Name == scanCommandSet.VariableName);

			if(laserVariable != null)
				return laserVariable.Name + ".RepeatCount";

			return "-1";
		}

		/// <summary>
		/// Reads the image's non-public MetaData dictionary through reflection. The
		/// "RequiredLicenses" entry is split on commas, entries that do not parse as int are
		/// dropped and duplicates are removed. "3,abc,3, 7" yields 3 and 7, since int.TryParse
		/// accepts surrounding spaces.
		/// </summary>
		private static IEnumerable<int> GetRequireLicensesIds(ScanningImage scanningImage)
		{
			var metaData = scanningImage.GetType().GetProperty("MetaData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scanningImage, null) as Dictionary<string, string>;

			var requiredLicenses = new List<int>();

			if (metaData.ContainsKey("RequiredLicenses"))
			{
				var requiredLicensesString = metaData["RequiredLicenses"];

				var requiredLicensesSplit = requiredLicensesString.Split(new char[] { ',' });

				foreach (var requiredLicense in requiredLicensesSplit)
				{
					int requiredLicenseKey;
					var canParse = int.TryParse(requiredLicense, out requiredLicenseKey);
					if (canParse)
					{
						requiredLicenses.Add(requiredLicenseKey);
					}
				}
			}

			return requiredLicenses.Distinct();
		}

		/// <summary>
		/// Attaches every required license id to the vector image; no entry or no ids adds nothing.
		/// </summary>
		private static void AddRequireLicensesTableData(BinaryVectorImage vectorImage, ScanningImage scanningImage)
		{
			var licenseIds = GetRequireLicensesIds(scanningImage);
			foreach (var licenseId in licenseIds)
			{
				vectorImage.AddRequiredLicenseKey(licenseId);
			}
		}

		/// <summary>
		/// Exports the command set to a streamed image in the given unit, with the image's license
		/// ids and skywriting flag. A null or empty export returns null without taking an id.
		/// </summary>
		private StreamedVectorImage CreateStreamedVectorImage(ScanningImage scanningImage, ScanCommandSet scanCommandSet, DistanceUnit distanceUnit)
		{
			var licenseIds = GetRequireLicensesIds(scanningImage);

			var streamedData = ScanningImageUtilities.ExportToSvi(scanCommandSet, distanceUnit, licenseIds, scanningImage.SimulatedSkyWritingEnabled);

			if (streamedData != null && streamedData.Length > 0)
			{
				return new StreamedVectorImage(this.GetStreamedImageID(), streamedData);
			}

			return null;
		}

		/// <summary>
		/// Writes the laser settings first, then the geometry, so the settings apply to all
		/// geometry in this vector image.
		/// </summary>
		private BinaryVectorImage CreateVectorImage(ScanningImage scanningImage, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables, bool variPolyDelayEnabled)
		{
			BinaryVectorImage vectorImage = this.CreateInitialBinaryVectorImage(scanningImage, scanningShapes, laserVariables, variPolyDelayEnabled);
			this.AddShapesToVectorImage(scanningShapes.ScanCommands, vectorImage);
			return vectorImage;
		}

		/// <summary>
		/// Chooses how much laser state to write. If the cache is null, the full set is written. If
		/// the set names a profile, only a profile switch is written when the name differs. If an
		/// unnamed set follows a named profile, the full set is written again. Otherwise only the
		/// fields that differ from the cache are written. Two unnamed sets that differ only in
		/// MarkingSpeed 100 vs 200 give the second image just SetMarkingSpeed(200).
		/// </summary>
		private BinaryVectorImage CreateInitialBinaryVectorImage(ScanningImage scanningImage, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables, bool variPolyDelayEnabled)
		{
			BinaryVectorImage vectorImage = new BinaryVectorImage(this.GetId());
			AddRequireLicensesTableData(vectorImage, scanningImage);
			if (this.jobLaserParameters == null)
			{
				InitializeJobParametersAndSetVectorImageLaserParameters(scanningShapes, variPolyDelayEnabled, vectorImage);
			}
			else
			{
				if (!String.IsNullOrEmpty(scanningShapes.VariableName))
				{
					SetLaserPropertyVariable(scanningShapes.VariableName, vectorImage);
				}
				else
				{
					// After a named profile the cache holds only default numbers plus the profile
					// name, so per-field comparison would be meaningless and a full rewrite is
					// done instead.
					if (!String.IsNullOrEmpty(this.jobLaserParameters.Name))
					{
						InitializeJobParametersAndSetVectorImageLaserParameters(scanningShapes, variPolyDelayEnabled, vectorImage);
					}
					else
					{
						// Each setter compares with the cache and writes only on a change,
						// updating the cache as it goes.
						SetPipelineDelay(scanningShapes.PipelineDelay, vectorImage);

						SetJumpDelay(scanningShapes.JumpDelay, vectorImage);

						SetJumpSpeed(scanningShapes.JumpSpeed, vectorImage);

						SetMarkDelay(scanningShapes.MarkDelay, vectorImage);

						SetLaserOffDelay(scanningShapes.LaserOffDelay, vectorImage);

						SetLaserOnDelay(scanningShapes.LaserOnDelay, vectorImage);

						SetPolyDelay(scanningShapes.PolyDelay, vectorImage);

						SetVariablePolyDelayEnabled(variPolyDelayEnabled, vectorImage);

						SetVelocityCompensation(scanningShapes.VelocityCompensationMode, scanningShapes.VelocityCompensationLimit, scanningShapes.VelocityCompensationAggressiveness, vectorImage);

						SetPulseWaveform(scanningShapes.PulseWaveform, vectorImage);

						SetLaserPowerPercentage(scanningShapes.MarkingPowerPercentage, vectorImage);

						SetMarkSpeed(scanningShapes.MarkingSpeed, vectorImage);

						// A positive thickness turns wobble on with its overlap. Zero or less
						// turns it off.
						if (scanningShapes.WobbleThickness > 0)
						{
							EnableWobble(scanningShapes.WobbleThickness, scanningShapes.WobbleOverlapPercentage, vectorImage);
						}
						else
						{
							DisableWobble(vectorImage);
						}

						// Channel 1 must run before channel 2; see SetLaserPulseChannel1 for how a
						// frequency change carries over.
						SetLaserPulseChannel1(scanningShapes.ModulationFrequency, scanningShapes.ChannelOneDutyCycle, vectorImage);
						SetLaserPulseChannel2(scanningShapes.ModulationFrequency, scanningShapes.ChannelTwoDutyCycle, vectorImage);

						SetMaxRadialError(scanningShapes.MaxRadialError, vectorImage);
						SetBreakAngle(scanningShapes.BreakAngle, vectorImage);
					}
				}
			}
			return vectorImage;
		}

		/// <summary>
		/// Converts geometric commands into jump and mark moves. Every segment is written as a jump
		/// to its start plus a mark to its end, even when consecutive segments share a point.
		/// Command types not listed in the switch add nothing here.
		/// </summary>
		private void AddShapesToVectorImage(IList<ScanCommand> scanCommands, BinaryVectorImage vectorImage)
		{
			foreach (ScanCommand command in scanCommands)
			{
				switch (command.ScanCommandType)
				{
					case ScanCommandType.Line:
						{
							LineScanCommand lineScanCommand = command as LineScanCommand;
							vectorImage.JumpAbs(lineScanCommand.StartPoint.X, lineScanCommand.StartPoint.Y, lineScanCommand.StartPoint.Z);
							vectorImage.MarkAbs(lineScanCommand.Endpoint.X, lineScanCommand.Endpoint.Y, lineScanCommand.Endpoint.Z);
							break;
						}

					case ScanCommandType.Polyline:
						{
							PolylineScanCommand polylineScanCommand = command as PolylineScanCommand;
							// n vertices give n-1 jump/mark pairs; fewer than two vertices give
							// none from this loop.
							for (int i = 0; i < polylineScanCommand.Vertices.Count - 1; i++)
							{
								Point3D currVertex = polylineScanCommand.Vertices[i];
								Point3D nextVertex = polylineScanCommand.Vertices[i + 1];
								vectorImage.JumpAbs(currVertex.X, currVertex.Y, currVertex.Z);
								vectorImage.MarkAbs(nextVertex.X, nextVertex.Y, nextVertex.Z);
							}

							// if Closed=true, close the polyline by adding 1 more line.
							if (polylineScanCommand.Closed == true)
							{
								// The closing segment runs from the last vertex back to the first,
								// so a closed square of 4 vertices gives 4 pairs in total.
								Point3D currVertex = polylineScanCommand.Vertices[polylineScanCommand.Vertices.Count - 1];
								Point3D nextVertex = polylineScanCommand.Vertices[0];
								vectorImage.JumpAbs(currVertex.X, currVertex.Y, currVertex.Z);
								vectorImage.MarkAbs(nextVertex.X, nextVertex.Y, nextVertex.Z);
							}
							break;
						}

					case ScanCommandType.Dot:
						{
							DotScanCommand dotScanCommand = command as DotScanCommand;
							vectorImage.JumpAbs(dotScanCommand.X, dotScanCommand.Y, dotScanCommand.Z);
							// Jumps to the dot, then fires the laser in place for the given number
							// of microseconds.
							vectorImage.LaserOn(dotScanCommand.DotDurationMicroseconds);
							break;
						}
					case ScanCommandType.LaserDelay:
						{
							DelayScanCommand delayScanCommand = command as DelayScanCommand;
							// Delay, IO wait and port write commands pass their values straight to
							// the vector image.
							vectorImage.SetLaserDelay(delayScanCommand.SleepTime);
							break;
						}

					case ScanCommandType.WaitForIO:
						{
							WaitForIOScanCommand ioScanCommand = command as WaitForIOScanCommand;
							vectorImage.SetIODelay(ioScanCommand.Port, ioScanCommand.TriggerPolarity, ioScanCommand.WaitTime, ioScanCommand.DebounceTime);
							break;
						}

					case ScanCommandType.WritePort:
						{
							WritePortScanCommand writeIOScanCommand = command as WritePortScanCommand;
							vectorImage.SetWriteDigitalIO(writeIOScanCommand.Port, writeIOScanCommand.Value);
							break;
						}

					case ScanCommandType.Degree3Bezier:
						{
							var degree3BezierScanCommand = command as Degree3BezierPathScanCommand;
							this.AddDegree3BezierScanCommand(vectorImage, degree3BezierScanCommand);
							break;
						}

					case ScanCommandType.EllipticalArc:
						{
							var ellipticalArcScanCommand = command as EllipticalArcScanCommand;
							AddEllipticalArcScanCommand(vectorImage, ellipticalArcScanCommand);
							break;
						}

					case ScanCommandType.PrecisionCircle:
						{
							var precisionCircleScanCommand = command as PrecisionCircleScanCommand;
							AddPrecisionCircleScanCommand(vectorImage, precisionCircleScanCommand);
							break;
						}

					case ScanCommandType.Spiral:
						{
							var spiralScanCommand = command as SpiralScanCommand;
							AddSpiralScanCommand(vectorImage, spiralScanCommand);
							break;
						}

					case ScanCommandType.DrillShape:
						{
							var drillShapeScanCommand = command as DrillShapeScanCommand;
							AddDrillShapeScanCommand(vectorImage, drillShapeScanCommand);
							break;
						}

					case ScanCommandType.Hatch:
						{
							HatchShapeScanCommand hatchScanCommand = command as HatchShapeScanCommand;
							AddHatchScanCommand(vectorImage, hatchScanCommand);
							break;
						}
				}
			}
		}

		private static void AddDrillShapeScanCommand(BinaryVectorImage vectorImage, DrillShapeScanCommand drillShapeScanCommand)
		{
			// The drill command is handed to the vector image as a whole.
			vectorImage.MarkDrillShape(drillShapeScanCommand);
		}

		private static void AddSpiralScanCommand(BinaryVectorImage vectorImage, SpiralScanCommand spiralScanCommand)
		{
			// All spiral fields pass through unchanged; the vector image does the segmentation
			// using MaximumSegmentationError.
			vectorImage.MarkSpiral(spiralScanCommand.CenterPoint.X, spiralScanCommand.CenterPoint.Y, spiralScanCommand.CenterPoint.Z,
				spiralScanCommand.Clockwise, spiralScanCommand.Angle, spiralScanCommand.InnerRadius, spiralScanCommand.InnerRotations,
				spiralScanCommand.OuterRadius, spiralScanCommand.OuterRotations, spiralScanCommand.Outwards, spiralScanCommand.Pitch,
				spiralScanCommand.ReturnToStart, spiralScanCommand.MaximumSegmentationError);
		}

		/// <summary>
		/// Copies the control points into a library Bezier path and explodes it into polylines. A
		/// positive MaximumSegmentationError is used as the tolerance; otherwise the per-image
		/// minimumSegmentSize is used, which is why this overload is an instance method.
		/// </summary>
		private void AddDegree3BezierScanCommand(BinaryVectorImage vectorImage, Degree3BezierPathScanCommand degree3BezierPathScanCommand)
		{
			Ixtador.Framework.Shapes.IxtadorBezierPath ixtadorBezierPath = ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.BezierPath) as Ixtador.Framework.Shapes.IxtadorBezierPath;
			foreach (Point3D point in degree3BezierPathScanCommand.ControlPoints)
			{
				ixtadorBezierPath.ControlPoints.Add(new Ixtador.Framework.Shapes.IxtadorPoint(point.X, point.Y, point.Z));
			}

			if (degree3BezierPathScanCommand.MaximumSegmentationError > 0)
			{
				ExplodeAndAddIxtadorShape(vectorImage, ixtadorBezierPath, degree3BezierPathScanCommand.MaximumSegmentationError);
			}
			else
			{
				this.ExplodeAndAddIxtadorShape(vectorImage, ixtadorBezierPath);
			}
		}

		/// <summary>
		/// Marks a circular arc with straight lead segments. A start point S = C + r(cos a, sin a)
		/// gets a lead-in from S + (r/2)(sin a, −cos a). The end point E gets a lead-out to E +
		/// (r/2)(−sin b, cos b). With center (0,0), r=2, start 0 and sweep π/2: jump to (2,−1),
		/// mark to (2,0), arc to (0,2), then mark to (−1,2). Both lead segments are marked, not
		/// jumped.
		/// </summary>
		private static void AddCircularArc(BinaryVectorImage vectorImage, EllipticalArcScanCommand ellipticalArcScanCommand)
		{
			float startAngle = ellipticalArcScanCommand.StartAngle;
			float endAngle = ellipticalArcScanCommand.StartAngle + ellipticalArcScanCommand.SweepAngle;

			float majorAxisLength = ellipticalArcScanCommand.MajorAxisLength;

			float xStartPos = (majorAxisLength * (float)Math.Cos(startAngle)) + ellipticalArcScanCommand.CenterPoint.X;
			float yStartPos = (majorAxisLength * (float)Math.Sin(startAngle)) + ellipticalArcScanCommand.CenterPoint.Y;
			float zPos = ellipticalArcScanCommand.CenterPoint.Z;

			float xTangentialStartPos;
			float yTangentialStartPos;

			// Holds half the radius, which is the length of both lead segments.
			var arcCircleRadius = majorAxisLength / 2;
			xTangentialStartPos = xStartPos + arcCircleRadius * (float)Math.Sin(startAngle);
			yTangentialStartPos = yStartPos - arcCircleRadius * (float)Math.Cos(startAngle);
			vectorImage.JumpAbs(xTangentialStartPos, yTangentialStartPos, zPos);
			vectorImage.MarkAbs(xStartPos, yStartPos, zPos);
			vectorImage.MarkArc(ellipticalArcScanCommand.CenterPoint.X, ellipticalArcScanCommand.CenterPoint.Y,
				ellipticalArcScanCommand.CenterPoint.Z, ellipticalArcScanCommand.MajorAxisLength, ellipticalArcScanCommand.StartAngle,
				ellipticalArcScanCommand.SweepAngle, ellipticalArcScanCommand.MaximumSegmentationError);

			//Calculate Tangential Position
			var xEndPos = (majorAxisLength * (float)Math.Cos(endAngle)) + ellipticalArcScanCommand.CenterPoint.X;
			var yEndPos = (majorAxisLength * (float)Math.Sin(endAngle)) + ellipticalArcScanCommand.CenterPoint.Y;
			var xTangentialEndPos = xEndPos - arcCircleRadius * (float)Math.Sin(endAngle);
			var yTangentialEndPos = yEndPos + arcCircleRadius * (float)Math.Cos(endAngle);

			vectorImage.MarkAbs(xTangentialEndPos, yTangentialEndPos, zPos);
		}

		/// <summary>
		/// An exact ratio of 1 takes the circular-arc path with lead segments; any other ratio,
		/// even 0.9999, is exploded as an ellipse with no leads. The default tolerance is 0.01 when
		/// none is set.
		/// </summary>
		private static void AddEllipticalArcScanCommand(BinaryVectorImage vectorImage, EllipticalArcScanCommand ellipticalArcScanCommand)
		{
			if (ellipticalArcScanCommand.RatioMinorMajor == 1)
			{
				AddCircularArc(vectorImage, ellipticalArcScanCommand);
				return;
			}

			IxtadorEllipticalArc ixtadorEllipticalArc = Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
			ixtadorEllipticalArc.AxisAngle = ellipticalArcScanCommand.AxisAngle;
			ixtadorEllipticalArc.CenterPoint.Copy(ellipticalArcScanCommand.CenterPoint.X, ellipticalArcScanCommand.CenterPoint.Y, ellipticalArcScanCommand.CenterPoint.Z);
			ixtadorEllipticalArc.MajorLength = ellipticalArcScanCommand.MajorAxisLength;
			ixtadorEllipticalArc.RatioMinorMajor = ellipticalArcScanCommand.RatioMinorMajor;
			ixtadorEllipticalArc.StartAngle = ellipticalArcScanCommand.StartAngle;
			ixtadorEllipticalArc.SweepAngle = ellipticalArcScanCommand.SweepAngle;

			if (ellipticalArcScanCommand.MaximumSegmentationError > 0)
			{
				ExplodeAndAddIxtadorShape(vectorImage, ixtadorEllipticalArc, ellipticalArcScanCommand.MaximumSegmentationError);
			}
			else
			{
				ExplodeAndAddIxtadorShape(vectorImage, ixtadorEllipticalArc, 0.01f);
			}
		}

		/// <summary>
		/// Marks a full circle from angle 0 through 2π as a single arc. The default tolerance is
		/// 0.01 when the command has none.
		/// </summary>
		private static void AddPrecisionCircleScanCommand(BinaryVectorImage vectorImage, PrecisionCircleScanCommand precisionCircleScanCommand)
		{
			if (precisionCircleScanCommand.MaximumSegmentationError > 0)
			{
				vectorImage.MarkArc(precisionCircleScanCommand.CenterPoint.X, precisionCircleScanCommand.CenterPoint.Y,
					precisionCircleScanCommand.CenterPoint.Z, precisionCircleScanCommand.Radius, 0, 6.2831855f,
					precisionCircleScanCommand.MaximumSegmentationError);
			}
			else
			{
				vectorImage.MarkArc(precisionCircleScanCommand.CenterPoint.X, precisionCircleScanCommand.CenterPoint.Y,
					precisionCircleScanCommand.CenterPoint.Z, precisionCircleScanCommand.Radius, 0, 6.2831855f, 0.01f);
			}
		}

		/// <summary>
		/// Explodes with the DotsAndPolylines option but adds only polylines. Any dots in the
		/// result are skipped. Each polyline is written as jump/mark pairs, closing back to the
		/// first vertex when Closed.
		/// </summary>
		private void ExplodeAndAddIxtadorShape(BinaryVectorImage vectorImage, IxtadorShape shape)
		{
			var exploderResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, this.minimumSegmentSize);
			foreach (IxtadorShape ixtadorShape in exploderResult.ResultShapes)
			{
				if (ixtadorShape.ShapeType == IxtadorShapeType.Polyline)
				{
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline = ixtadorShape as Ixtador.Framework.Shapes.IxtadorPolyline;
					for (int j = 0; j < ixtadorPolyline.Vertices.Count - 1; j++)
					{
						Ixtador.Framework.Shapes.IxtadorPoint currVertex = ixtadorPolyline.Vertices[j];
						Ixtador.Framework.Shapes.IxtadorPoint nextVertex = ixtadorPolyline.Vertices[j + 1];
						vectorImage.JumpAbs(currVertex.X, currVertex.Y, currVertex.Z);
						vectorImage.MarkAbs(nextVertex.X, nextVertex.Y, nextVertex.Z);
					}

					// if Closed=true, close the polyline by adding 1 more line.
					if (ixtadorPolyline.Closed)
					{
						Ixtador.Framework.Shapes.IxtadorPoint currVertex = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - 1];
						Ixtador.Framework.Shapes.IxtadorPoint nextVertex = ixtadorPolyline.Vertices[0];
						vectorImage.JumpAbs(currVertex.X, currVertex.Y, currVertex.Z);
						vectorImage.MarkAbs(nextVertex.X, nextVertex.Y, nextVertex.Z);
					}
				}
			}
		}

		/// <summary>
		/// Same as the instance overload but with an explicit tolerance, so it needs no instance
		/// state and can be static.
		/// </summary>
		private static void ExplodeAndAddIxtadorShape(BinaryVectorImage vectorImage, IxtadorShape shape, float maximumSegmentationError)
		{
			var exploderResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, maximumSegmentationError);
			foreach (IxtadorShape ixtadorShape in exploderResult.ResultShapes)
			{
				if (ixtadorShape.ShapeType == IxtadorShapeType.Polyline)
				{
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline = ixtadorShape as Ixtador.Framework.Shapes.IxtadorPolyline;
					for (int j = 0; j < ixtadorPolyline.Vertices.Count - 1; j++)
					{
						Ixtador.Framework.Shapes.IxtadorPoint currVertex = ixtadorPolyline.Vertices[j];
						Ixtador.Framework.Shapes.IxtadorPoint nextVertex = ixtadorPolyline.Vertices[j + 1];
						vectorImage.JumpAbs(currVertex.X, currVertex.Y, currVertex.Z);
						vectorImage.MarkAbs(nextVertex.X, nextVertex.Y, nextVertex.Z);
					}

					// if Closed=true, close the polyline by adding 1 more line.
					if (ixtadorPolyline.Closed)
					{
						Ixtador.Framework.Shapes.IxtadorPoint currVertex = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - 1];
						Ixtador.Framework.Shapes.IxtadorPoint nextVertex = ixtadorPolyline.Vertices[0];
						vectorImage.JumpAbs(currVertex.X, currVertex.Y, currVertex.Z);
						vectorImage.MarkAbs(nextVertex.X, nextVertex.Y, nextVertex.Z);
					}
				}
			}
		}

		/// <summary>
		/// Wraps text in a Lua long bracket whose level is high enough that the text cannot end it.
		/// Level 1 is "[=[...]=]". While the text contains the opening or closing token of the
		/// current level, the level goes up. "a]=]b" becomes "[==[a]=]b]==]" and empty text becomes
		/// "[=[]=]". Contains is called on text, so it must not be null; the serial-number callers
		/// substitute string.Empty.
		/// </summary>
		private static string GenerateLuaDelimitString(string text)
		{
			var startToken = "[=[";
			var endToken = "]=]";
			int charCount = 1;
			while(text.Contains(startToken) || text.Contains(endToken))
			{
				charCount += 1;
				startToken = "[" + new string('=', charCount) + "[";
				endToken = "]" + new string('=', charCount) + "]";
			}

			return "[" + new string('=', charCount) + "[" + text + "]" + new string('=', charCount) + "]";
		}

		/// <summary>
		/// Defines one script object for each dynamic text, arc text, barcode or dynamic raster
		/// command across all images. They are written at top level before any image function, so
		/// variable names must be unique across the whole job. Plain raster images need no object
		/// and are not listed.
		/// </summary>
		private void InitializeDynamicShapes(IList<ScanningImage> scanningImages, StringBuilder scriptBuilder)
		{
			for (int i = 0; i < scanningImages.Count; i++)
			{
				foreach (ScanCommandSet scanCommandSet in scanningImages[i].ScanCommandSets)
				{
					foreach (ScanCommand command in scanCommandSet.ScanCommands)
					{
						switch (command.ScanCommandType)
						{
							case ScanCommandType.DynamicText:
								{
									this.InitializeDynamicText(command, scriptBuilder);
									break;
								}

							case ScanCommandType.DynamicArcText:
								{
									this.InitializeDynamicArcText(command, scriptBuilder);
									break;
								}

							case ScanCommandType.DataMatrix:
								{
									this.InitializeDynamicDatamatrixBarcode(command, scriptBuilder);
									break;
								}

							case ScanCommandType.LinearBarcode:
								{
									this.InitializeDynamicLinearBarcode(command, scriptBuilder);
									break;
								}

							case ScanCommandType.QRCode:
								{
									this.InitializeDynamicQrCode(command, scriptBuilder);
									break;
								}

							case ScanCommandType.MicroQRCode:
								{
									this.InitializeDynamicMicroQrCode(command, scriptBuilder);
									break;
								}

							case ScanCommandType.Pdf417:
								{
									this.InitializePdf417(command, scriptBuilder);
									break;
								}

							case ScanCommandType.MacroPdf417:
								{
									this.InitializeMacroPdf(command, scriptBuilder);
									break;
								}

							case ScanCommandType.DynamicRasterImage:
								{
									this.InitializeDynamicRasterImage(command, scriptBuilder);
									break;
								}
						}
					}
				}
			}
		}

		/// <summary>
		/// Pattern shared by the barcode setups. The text is set literally, or to '' when a serial
		/// number supplies it at scan time. Then come size, hatch pattern, flags and position; the
		/// angle goes from radians to degrees and enums become script names. The scan direction is
		/// last and applies only to line hatches.
		/// </summary>
		private void InitializeMacroPdf(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			MacroPdf417BarcodeScanCommand pdf417BarcodeScanCommand = scanCommand as MacroPdf417BarcodeScanCommand;

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			string variableName = pdf417BarcodeScanCommand.VariableName;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = barcodes.macropdf417()\n", variableName));
			
			if (String.IsNullOrEmpty(pdf417BarcodeScanCommand.SerialNumberVariableName))
			{
				// The literal text goes through the long-bracket wrapper so any characters pass
				// unchanged. The '' placeholder is replaced inside the image function before each
				// barcode is marked.
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(pdf417BarcodeScanCommand.Text)));
			}
			else
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
			}
		
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, pdf417BarcodeScanCommand.Height));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.width = {1}\n", variableName, pdf417BarcodeScanCommand.Width));
			this.AppendBarcodeHatchPattern(pdf417BarcodeScanCommand.HatchPattern, variableName, scriptBuilder);
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(pdf417BarcodeScanCommand.InvertImage)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(pdf417BarcodeScanCommand.QuietZone)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, pdf417BarcodeScanCommand.Location.X));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, pdf417BarcodeScanCommand.Location.Y));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, pdf417BarcodeScanCommand.Location.Z));
			// Angles are stored in radians and written in degrees, e.g. π/4 gives 45.
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (pdf417BarcodeScanCommand.Angle * 180 / (float)Math.PI)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName, ScriptFieldAttribute.GetName(pdf417BarcodeScanCommand.ErrorCorrectionLevel)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.compactionmode = {1}\n", variableName, ScriptFieldAttribute.GetName(pdf417BarcodeScanCommand.CompactionMode)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(pdf417BarcodeScanCommand.AutoExpand)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(pdf417BarcodeScanCommand.MarkingOrder)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.printratio = {1}\n", variableName, pdf417BarcodeScanCommand.PrintRatio));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.numberofrows = {1}\n", variableName, pdf417BarcodeScanCommand.NumberOfRows));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.numberofcolumns = {1}\n", variableName, pdf417BarcodeScanCommand.NumberOfColumns));

			this.AppendBarcodeScanDirection(pdf417BarcodeScanCommand.HatchPattern, pdf417BarcodeScanCommand.HatchingDirection, pdf417BarcodeScanCommand.HatchLineDirection, variableName, scriptBuilder);
		}

		/// <summary>
		/// Same sequence as the macro variant, creating barcodes.pdf417 instead.
		/// </summary>
		private void InitializePdf417(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			Pdf417BarcodeScanCommand pdf417BarcodeScanCommand = scanCommand as Pdf417BarcodeScanCommand;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			string variableName = pdf417BarcodeScanCommand.VariableName;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = barcodes.pdf417()\n", variableName));

			if (String.IsNullOrEmpty(pdf417BarcodeScanCommand.SerialNumberVariableName))
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(pdf417BarcodeScanCommand.Text)));
			}
			else
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
			}

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, pdf417BarcodeScanCommand.Height));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.width = {1}\n", variableName, pdf417BarcodeScanCommand.Width));
			this.AppendBarcodeHatchPattern(pdf417BarcodeScanCommand.HatchPattern, variableName, scriptBuilder);
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(pdf417BarcodeScanCommand.InvertImage)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(pdf417BarcodeScanCommand.QuietZone)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, pdf417BarcodeScanCommand.Location.X));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, pdf417BarcodeScanCommand.Location.Y));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, pdf417BarcodeScanCommand.Location.Z));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (pdf417BarcodeScanCommand.Angle * 180 / (float)Math.PI)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName, ScriptFieldAttribute.GetName(pdf417BarcodeScanCommand.ErrorCorrectionLevel)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.compactionmode = {1}\n", variableName, ScriptFieldAttribute.GetName(pdf417BarcodeScanCommand.CompactionMode)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(pdf417BarcodeScanCommand.AutoExpand)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(pdf417BarcodeScanCommand.MarkingOrder)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.printratio = {1}\n", variableName, pdf417BarcodeScanCommand.PrintRatio));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.numberofrows = {1}\n", variableName, pdf417BarcodeScanCommand.NumberOfRows));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.numberofcolumns = {1}\n", variableName, pdf417BarcodeScanCommand.NumberOfColumns));

			this.AppendBarcodeScanDirection(pdf417BarcodeScanCommand.HatchPattern, pdf417BarcodeScanCommand.HatchingDirection, pdf417BarcodeScanCommand.HatchLineDirection, variableName, scriptBuilder);
		}

		/// <summary>
		/// Writes no width, unlike PDF417. It adds encoding mode, mask pattern and code size as
		/// script enum names.
		/// </summary>
		private void InitializeDynamicMicroQrCode(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			MicroQRCodeBarcodeScanCommand microQRCodeBarcodeScanCommand = scanCommand as MicroQRCodeBarcodeScanCommand;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			string variableName = microQRCodeBarcodeScanCommand.VariableName;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = barcodes.microqrcode()\n", variableName));

			if (String.IsNullOrEmpty(microQRCodeBarcodeScanCommand.SerialNumberVariableName))
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(microQRCodeBarcodeScanCommand.Text)));
			}
			else
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
			}

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, microQRCodeBarcodeScanCommand.Height));
			this.AppendBarcodeHatchPattern(microQRCodeBarcodeScanCommand.HatchPattern, variableName, scriptBuilder);
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(microQRCodeBarcodeScanCommand.InvertImage)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(microQRCodeBarcodeScanCommand.QuietZone)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, microQRCodeBarcodeScanCommand.Location.X));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, microQRCodeBarcodeScanCommand.Location.Y));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, microQRCodeBarcodeScanCommand.Location.Z));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (microQRCodeBarcodeScanCommand.Angle * 180 / (float)Math.PI)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName, ScriptFieldAttribute.GetName(microQRCodeBarcodeScanCommand.ErrorCorrectionLevel)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.encodingmode = {1}\n", variableName, ScriptFieldAttribute.GetName(microQRCodeBarcodeScanCommand.Mode)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.maskpattern = {1}\n", variableName, ScriptFieldAttribute.GetName(microQRCodeBarcodeScanCommand.Mask)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.codesize = {1}\n", variableName, ScriptFieldAttribute.GetName(microQRCodeBarcodeScanCommand.CodeSize)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(microQRCodeBarcodeScanCommand.AutoExpand)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(microQRCodeBarcodeScanCommand.MarkingOrder)));

			this.AppendBarcodeScanDirection(microQRCodeBarcodeScanCommand.HatchPattern, microQRCodeBarcodeScanCommand.HatchingDirection, microQRCodeBarcodeScanCommand.HatchLineDirection, variableName, scriptBuilder);
		}

		/// <summary>
		/// Same field set as Micro QR, creating barcodes.qrcode.
		/// </summary>
		private void InitializeDynamicQrCode(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			QRCodeBarcodeScanCommand qRCodeBarcodeScanCommand = scanCommand as QRCodeBarcodeScanCommand;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			string variableName = qRCodeBarcodeScanCommand.VariableName;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = barcodes.qrcode()\n", variableName));
			if (String.IsNullOrEmpty(qRCodeBarcodeScanCommand.SerialNumberVariableName))
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(qRCodeBarcodeScanCommand.Text)));
			}
			else
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
			}

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, qRCodeBarcodeScanCommand.Height));
			this.AppendBarcodeHatchPattern(qRCodeBarcodeScanCommand.HatchPattern, variableName, scriptBuilder);
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(qRCodeBarcodeScanCommand.InvertImage)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(qRCodeBarcodeScanCommand.QuietZone)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, qRCodeBarcodeScanCommand.Location.X));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, qRCodeBarcodeScanCommand.Location.Y));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, qRCodeBarcodeScanCommand.Location.Z));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (qRCodeBarcodeScanCommand.Angle * 180 / (float)Math.PI)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName, ScriptFieldAttribute.GetName(qRCodeBarcodeScanCommand.ErrorCorrectionLevel)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.encodingmode = {1}\n", variableName, ScriptFieldAttribute.GetName(qRCodeBarcodeScanCommand.Mode)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.maskpattern = {1}\n", variableName, ScriptFieldAttribute.GetName(qRCodeBarcodeScanCommand.Mask)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.codesize = {1}\n", variableName, ScriptFieldAttribute.GetName(qRCodeBarcodeScanCommand.CodeSize)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(qRCodeBarcodeScanCommand.AutoExpand)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(qRCodeBarcodeScanCommand.MarkingOrder)));

			this.AppendBarcodeScanDirection(qRCodeBarcodeScanCommand.HatchPattern, qRCodeBarcodeScanCommand.HatchingDirection, qRCodeBarcodeScanCommand.HatchLineDirection, variableName, scriptBuilder);
		}

		/// <summary>
		/// The constructor argument comes from the barcode family and subtype. Code128B gives
		/// "barcodes.code128(code128.code128b)" and Codabar gives "barcodes.codabar()".
		/// Human-readable text settings follow, and linear barcodes write no scan direction.
		/// </summary>
		private void InitializeDynamicLinearBarcode(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			LinearBarcodeScanCommand linearBarcodeScanCommand = scanCommand as LinearBarcodeScanCommand;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			string variableName = linearBarcodeScanCommand.VariableName;
			string mainBarcodeTypeName = GetMainBarcodeTypeFromSubtypeEnum(linearBarcodeScanCommand.BarcodeType);
			string subBarcodeTypeName = GetSubBarcodeTypeFromSubtypeEnum(linearBarcodeScanCommand.BarcodeType);
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = barcodes.{1}({2})\n", variableName, mainBarcodeTypeName, GetBarcodeArgs(mainBarcodeTypeName, subBarcodeTypeName)));
			
			if (String.IsNullOrEmpty(linearBarcodeScanCommand.SerialNumberVariableName))
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName, GenerateLuaDelimitString(linearBarcodeScanCommand.Text)));
			}
			else
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
			}

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, linearBarcodeScanCommand.Height));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.width = {1}\n", variableName, linearBarcodeScanCommand.Width));
			this.AppendBarcodeHatchPattern(linearBarcodeScanCommand.HatchPattern, variableName, scriptBuilder);
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, linearBarcodeScanCommand.Location.X));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, linearBarcodeScanCommand.Location.Y));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, linearBarcodeScanCommand.Location.Z));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(linearBarcodeScanCommand.InvertImage)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(linearBarcodeScanCommand.QuietZone)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (linearBarcodeScanCommand.Angle * 180 / (float)Math.PI)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.printratio = {1}\n", variableName, linearBarcodeScanCommand.PrintRatio));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(linearBarcodeScanCommand.MarkingOrder)));
			// Written through the local ToString(bool) so the script gets lowercase true or false.
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.showhumanreadabletext = {1}\n", variableName, ToString(linearBarcodeScanCommand.HumanReadableData.ShowHumanReadableText)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadablemarkingorder = {1}\n", variableName, GetMarkingOrder(linearBarcodeScanCommand.HumanReadableData.MarkingOrder)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.fontface = '{1}'\n", variableName, linearBarcodeScanCommand.HumanReadableData.FontName));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.hatchlinespace = {1}\n", variableName, linearBarcodeScanCommand.HumanReadableData.HatchLineGap));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.Hatchlineangle = {1}\n", variableName, (linearBarcodeScanCommand.HumanReadableData.HatchLineAngle * 180 / (float)Math.PI)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.textheight = {1}\n", variableName, linearBarcodeScanCommand.HumanReadableData.TextHeight));
			// The override flags are the negation of the auto flags: AutoCalculateTextHeight true
			// writes overridedefaulttextheight = false.
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.overridedefaulttextheight = {1}\n", variableName, ToString(!linearBarcodeScanCommand.HumanReadableData.AutoCalculateTextHeight)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.overridedefaulttextmargin = {1}\n", variableName, ToString(!linearBarcodeScanCommand.HumanReadableData.AutoCalculateTextMargin)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.justifytext = {1}\n", variableName, ToString(linearBarcodeScanCommand.HumanReadableData.JustifyText)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.top = {1}\n", variableName, linearBarcodeScanCommand.HumanReadableData.TextMargin.TopMargin));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.bottom = {1}\n", variableName, linearBarcodeScanCommand.HumanReadableData.TextMargin.BottomMargin));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.left = {1}\n", variableName, linearBarcodeScanCommand.HumanReadableData.TextMargin.LeftMargin));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.humanreadabletext.textmargin.right = {1}\n", variableName, linearBarcodeScanCommand.HumanReadableData.TextMargin.RightMargin));
		}

		/// <summary>
		/// Follows the shared barcode pattern, adding matrix size and format as script enum names;
		/// datamatrix writes no width.
		/// </summary>
		private void InitializeDynamicDatamatrixBarcode(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			DataMatrixBarcodeScanCommand datamatrixBarcodeScanCommand = scanCommand as DataMatrixBarcodeScanCommand;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			string variableName = datamatrixBarcodeScanCommand.VariableName;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = barcodes.datamatrix()\n", variableName));
			
			if (String.IsNullOrEmpty(datamatrixBarcodeScanCommand.SerialNumberVariableName))
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.text = {1}\n", variableName, GenerateLuaDelimitString(datamatrixBarcodeScanCommand.Text)));
			}
			else
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
			}

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName, datamatrixBarcodeScanCommand.Height));
			this.AppendBarcodeHatchPattern(datamatrixBarcodeScanCommand.HatchPattern, variableName, scriptBuilder);
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(datamatrixBarcodeScanCommand.AutoExpand)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(datamatrixBarcodeScanCommand.InvertImage)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(datamatrixBarcodeScanCommand.QuietZone)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName, datamatrixBarcodeScanCommand.Location.X));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName, datamatrixBarcodeScanCommand.Location.Y));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName, datamatrixBarcodeScanCommand.Location.Z));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName, (datamatrixBarcodeScanCommand.Angle * 180 / (float)Math.PI)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.matrixsize = {1}\n", variableName, ScriptFieldAttribute.GetName(datamatrixBarcodeScanCommand.DataMatrixSize)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.format = {1}\n", variableName, ScriptFieldAttribute.GetName(datamatrixBarcodeScanCommand.DataMatrixFormat)));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(datamatrixBarcodeScanCommand.MarkingOrder)));

			this.AppendBarcodeScanDirection(datamatrixBarcodeScanCommand.HatchPattern, datamatrixBarcodeScanCommand.HatchingDirection, datamatrixBarcodeScanCommand.HatchLineDirection, variableName, scriptBuilder);
		}

		/// <summary>
		/// Writes nothing at all when DefaultText is null or empty. Otherwise it sets up a Text.Arc
		/// object with font, center, radius, alignment, start angle in degrees and a text hatch.
		/// </summary>
		private void InitializeDynamicArcText(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			DynamicArcTextScanCommand dynamicArcTextScanCommand = scanCommand as DynamicArcTextScanCommand;
			if (!string.IsNullOrEmpty(dynamicArcTextScanCommand.DefaultText))
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
				string variableName = dynamicArcTextScanCommand.VariableName;
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}=Text.Arc()\n", dynamicArcTextScanCommand.VariableName));
				if (String.IsNullOrEmpty(dynamicArcTextScanCommand.SerialNumberVariableName))
				{
					scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Text={1}\n", variableName, GenerateLuaDelimitString(dynamicArcTextScanCommand.DefaultText)));
				}
				else
				{
					scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Text = ''\n", variableName));
				}

				// The font name goes inside single quotes unchanged.
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Font='{1}'\n", variableName, dynamicArcTextScanCommand.FontName));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.CenterX={1}\n", variableName, dynamicArcTextScanCommand.Center.X));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.CenterY={1}\n", variableName, dynamicArcTextScanCommand.Center.Y));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Elevation={1}\n", variableName, dynamicArcTextScanCommand.Elevation));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Clockwise={1}\n", variableName, ToString(dynamicArcTextScanCommand.Clockwise)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.EvaluateVariableTags={1}\n", variableName, ToString(dynamicArcTextScanCommand.EvaluateVariableTags)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.CharacterGap={1}\n", variableName, dynamicArcTextScanCommand.InterCharacterGap));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Radius={1}\n", variableName, dynamicArcTextScanCommand.Radius));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Align={1}\n", variableName, ScriptFieldAttribute.GetName(dynamicArcTextScanCommand.TextAlign)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.StartAngle={1}\n", variableName, (dynamicArcTextScanCommand.StartAngle * 180 / (float)Math.PI)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Height={1}\n", variableName, dynamicArcTextScanCommand.TextHeight));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.dotduration={1}\n", variableName, dynamicArcTextScanCommand.DotDurationInMicroseconds));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(dynamicArcTextScanCommand.MarkingOrder)));

				this.AppendTextHatchPattern(dynamicArcTextScanCommand.HatchPattern, variableName, scriptBuilder);
			}
		}

		/// <summary>
		/// Same gating on DefaultText as arc text. A horizontal text object also gets position, X/Y
		/// scale, rotation in degrees and a reference position style.
		/// </summary>
		private void InitializeDynamicText(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			DynamicTextScanCommand dynamicTextScanCommand = scanCommand as DynamicTextScanCommand;
			if (!string.IsNullOrEmpty(dynamicTextScanCommand.DefaultText))
			{
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
				string variableName = dynamicTextScanCommand.VariableName;
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}=Text.Horizontal()\n", dynamicTextScanCommand.VariableName));
				if (String.IsNullOrEmpty(dynamicTextScanCommand.SerialNumberVariableName))
				{
					scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Text={1}\n", variableName, GenerateLuaDelimitString(dynamicTextScanCommand.DefaultText)));
				}
				else
				{
					scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Text = ''\n", variableName));
				}
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Font='{1}'\n", variableName, dynamicTextScanCommand.FontName));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.X={1}\n", variableName, dynamicTextScanCommand.Location.X));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Y={1}\n", variableName, dynamicTextScanCommand.Location.Y));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Elevation={1}\n", variableName, dynamicTextScanCommand.Location.Z));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.ScaleX={1}\n", variableName, dynamicTextScanCommand.ScaleX));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.ScaleY={1}\n", variableName, dynamicTextScanCommand.ScaleY));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.EvaluateVariableTags={1}\n", variableName, ToString(dynamicTextScanCommand.EvaluateVariableTags)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.CharacterGap={1}\n", variableName, dynamicTextScanCommand.InterCharacterGap));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Angle={1}\n", variableName, (dynamicTextScanCommand.RotationAngle * 180 / (float)Math.PI)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Height={1}\n", variableName, dynamicTextScanCommand.TextHeight));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.dotduration={1}\n", variableName, dynamicTextScanCommand.DotDurationInMicroseconds));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(dynamicTextScanCommand.MarkingOrder)));
				scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.referencepositionstyle = {1}\n", variableName, ScriptFieldAttribute.GetName(dynamicTextScanCommand.ReferencePosition)));

				AppendTextHatchPattern(dynamicTextScanCommand.HatchPattern, variableName, scriptBuilder);
			}
		}

		/// <summary>
		/// Builds a raster image object with position, resolution, size and line offsets, then scan
		/// direction, skipped color ranges, energy profile, pixel modulation and marking mode.
		/// Angle is written as stored, with no radians-to-degrees conversion.
		/// </summary>
		private void InitializeDynamicRasterImage(ScanCommand scanCommand, StringBuilder scriptBuilder)
		{
			DynamicRasterImageScanCommand rasterImageScanCommand = scanCommand as DynamicRasterImageScanCommand;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			string variableName = rasterImageScanCommand.VariableName;
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} = shapes.RasterImage()\n", variableName));

			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.X= {1}\n", variableName, rasterImageScanCommand.Location.X));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Y = {1}\n", variableName, rasterImageScanCommand.Location.Y));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Elevation = {1}\n", variableName, rasterImageScanCommand.Location.Z));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Angle = {1}\n", variableName, rasterImageScanCommand.Angle));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.dpihorizontal = {1}\n", variableName, rasterImageScanCommand.DotsPerUnitLengthHorizontal));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.dpiVertical = {1}\n", variableName, rasterImageScanCommand.DotsPerUnitLengthVertical));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.Height = {1}\n", variableName, rasterImageScanCommand.Height));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.Width = {1}\n", variableName, rasterImageScanCommand.Width));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.RasterLineOffsetX = {1}\n", variableName, rasterImageScanCommand.RasterLineOffsetX));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.RasterLineOffsetY = {1}\n", variableName, rasterImageScanCommand.RasterLineOffsetY));
			scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture,"{0}.LeadPixelsColor = {1}\n", variableName, rasterImageScanCommand.LeadPixelsColor));

			SetRasterScaningDirection(scriptBuilder, rasterImageScanCommand);
			SetSkippingColorRanges(scriptBuilder, rasterImageScanCommand);
			SetEnergyProfile(scriptBuilder, rasterImageScanCommand);
			SetPixelModulation(scriptBuilder, rasterImageScanCommand);
			SetNonProgressiveMarkingMode(scriptBuilder, rasterImageScanCommand);
		}

		/// <summary>
		/// Writes hatchstyle plus that style's own parameter: dot duration, line space, circle
		/// radius, or all three for circle-with-dot. A pattern type outside these five writes
		/// nothing.
		/// </summary>
		private void AppendBarcodeHatchPattern(SciBarcodeHatchPattern barcodeHatchPattern, string variableName, StringBuilder scriptBuilder)
		{
			switch (barcodeHatchPattern.BarcodeHatchPatternType)
			{
				case SciBarcodeHatchPatternType.Dot:
					{
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.dot\n", variableName));
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.dotduration = {1}\n", variableName, (barcodeHatchPattern as SciDotBarcodeHatchPattern).DotDuration));
						break;
					}

				case SciBarcodeHatchPatternType.Helix:
					{
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.helix\n", variableName));
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.linespace = {1}\n", variableName, (barcodeHatchPattern as SciHelixBarcodeHatchPattern).LineSpace));
						break;
					}

				case SciBarcodeHatchPatternType.Line:
					{
						SciLineBarcodeHatchPattern lineBarcodeHatchPattern = barcodeHatchPattern as SciLineBarcodeHatchPattern;
						// Vertical and Serpentine select one of four styles: both true gives
						// verticalserpentine, both false gives horizontal.
						if (lineBarcodeHatchPattern.Vertical)
						{
							if (lineBarcodeHatchPattern.Serpentine)
							{
							 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.verticalserpentine\n", variableName));
							}
							else
							{
							 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.vertical\n", variableName));
							}
						}
						else
						{
							if (lineBarcodeHatchPattern.Serpentine)
							{
							 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.horizontalserpentine\n", variableName));
							}
							else
							{
								scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.horizontal\n", variableName));
							}
						}
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.linespace = {1}\n", variableName, lineBarcodeHatchPattern.LineSpace));
						break;
					}

				case SciBarcodeHatchPatternType.Circle:
					{
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.circle\n", variableName));
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.circleradius = {1}\n", variableName, (barcodeHatchPattern as SciCircleBarcodeHatchPattern).CircleRadius));
						break;
					}

				case SciBarcodeHatchPatternType.DotCircle:
					{
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.hatchstyle = hatchstyle.circlewithdot\n", variableName));
						SciDotCircleBarcodeHatchPattern dotCircleBarcodeHatchPattern = barcodeHatchPattern as SciDotCircleBarcodeHatchPattern;
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.dotduration = {1}\n", variableName, dotCircleBarcodeHatchPattern.DotDuration));
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.circleradius = {1}\n", variableName, dotCircleBarcodeHatchPattern.CircleRadius));
						scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.dotcountpercell = {1}\n", variableName, dotCircleBarcodeHatchPattern.DotsPerCircle));
						break;
					}
			}
		}

		/// <summary>
		/// Writes the style enum name, the line spacing, the angle in degrees and the repeat count
		/// for a text object's hatch.
		/// </summary>
		private void AppendTextHatchPattern(LineHatchPattern hatchPattern, string varName, StringBuilder scriptBuilder)
		{
			 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Hatch.Style = LineHatchStyle.{1}\n", varName, hatchPattern.Style.ToString()));
			 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Hatch.LineSpace = {1}\n", varName, hatchPattern.LineSpace));
			 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Hatch.Angle = {1}\n", varName, (hatchPattern.Angle * 180.0f / (float)Math.PI)));
			 scriptBuilder.Append(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Hatch.RepeatCount = {1}\n", varName, hatchPattern.RepeatCount));
		}

		/// <summary>
		/// Builds a fresh table on each call, replacing any table already on jobData, and fills it
		/// from the embedded fonts.
		/// </summary>
		private static void CreateFontTables(JobData jobData, IEnumerable<EmbeddedFont> embeddedFonts)
		{
			jobData.FontTable = new FontTable();
			jobData.FontTable.CreateFontMemory(embeddedFonts);
		}

		/// <summary>
		/// For each dynamic text command, scanvectorimage is written first to apply the vector
		/// image's license keys and laser settings; that image has no geometry. Next come an
		/// optional repeat loop, the serial text assignment and Image.Text. With serial SN and
		/// repeat 2: "scanvectorimage(4)", "for index=1,2 do", "T.Text = SN.Text(false)",
		/// "Image.Text(T)", "end". The serial advances only after the whole image, so every
		/// repetition shows the same value.
		/// </summary>
		private static void AddDynamicTextToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, BinaryVectorImage vectorImage,
			IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
		{
			foreach (ScanCommand scanCommand in scanCommandSet.ScanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.DynamicText)
				{
					DynamicTextScanCommand dynamicTextScanCommand = scanCommand as DynamicTextScanCommand;
					string serializationString = (scanCommand as DynamicTextScanCommand).SerialNumberVariableName;
					scriptBuilder.Append("scanvectorimage(");
					scriptBuilder.Append(vectorImage.Id);
					scriptBuilder.Append(")\n");

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "for index=1,{0} do\n", 
							GetRepeatCountString(scanCommandSet, laserVariables)));
					}
					
					string variableName = dynamicTextScanCommand.VariableName;
					if (!string.IsNullOrEmpty(serializationString))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Text = {1}.Text({2})\n", variableName, serializationString, ToString(dynamicTextScanCommand.IgnoreNewLineCharacter)));
						// Added once per use; Create removes duplicates before writing one advance
						// per serial.
						serializationVariableNameList.Add(serializationString);
					}
					scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Image.Text({0})\n", variableName));

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "end\n"));
					}
				}
			}
		}

		/// <summary>
		/// Same output as the dynamic text version, for arc text commands.
		/// </summary>
		private static void AddDynamicArcTextToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, BinaryVectorImage vectorImage,
			IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
		{
			foreach (ScanCommand scanCommand in scanCommandSet.ScanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.DynamicArcText)
				{
					DynamicArcTextScanCommand dynamicArcTextScanCommand = scanCommand as DynamicArcTextScanCommand;
					string serializationString = (scanCommand as DynamicArcTextScanCommand).SerialNumberVariableName;
					scriptBuilder.Append("scanvectorimage(");
					scriptBuilder.Append(vectorImage.Id);
					scriptBuilder.Append(")\n");

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "for index=1,{0} do\n", 
							GetRepeatCountString(scanCommandSet, laserVariables)));
					}

					string variableName = dynamicArcTextScanCommand.VariableName;
					if (!string.IsNullOrEmpty(serializationString))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Text = {1}.Text({2})\n", variableName, serializationString, ToString(dynamicArcTextScanCommand.IgnoreNewLineCharacter)));
						serializationVariableNameList.Add(serializationString);
					}
					scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Image.Text({0})\n", variableName));

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "end\n"));
					}
				}
			}
		}

		/// <summary>
		/// Reads the variable name, serial binding and newline flag from whichever barcode type the
		/// command is. Non-barcode commands leave the name empty and write nothing. Each barcode is
		/// marked with image.barcode, using the same scanvectorimage, loop and serial steps as
		/// dynamic text.
		/// </summary>
		private static void AddDynamicBarcodeToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, BinaryVectorImage vectorImage,
			IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
		{
			foreach (ScanCommand scanCommand in scanCommandSet.ScanCommands)
			{
				string variableName = string.Empty;
				string serializationString = string.Empty;
				bool ignoreNewLineCharacter = false;
				switch (scanCommand.ScanCommandType)
				{
					case ScanCommandType.LinearBarcode:
						{
							variableName = (scanCommand as LinearBarcodeScanCommand).VariableName;
							serializationString = (scanCommand as LinearBarcodeScanCommand).SerialNumberVariableName;
							ignoreNewLineCharacter = (scanCommand as LinearBarcodeScanCommand).IgnoreNewLineCharacter;
							break;
						}

					case ScanCommandType.DataMatrix:
						{
							variableName = (scanCommand as DataMatrixBarcodeScanCommand).VariableName;
							serializationString = (scanCommand as DataMatrixBarcodeScanCommand).SerialNumberVariableName;
							ignoreNewLineCharacter = (scanCommand as DataMatrixBarcodeScanCommand).IgnoreNewLineCharacter;
							break;
						}

					case ScanCommandType.QRCode:
						{
							variableName = (scanCommand as QRCodeBarcodeScanCommand).VariableName;
							serializationString = (scanCommand as QRCodeBarcodeScanCommand).SerialNumberVariableName;
							ignoreNewLineCharacter = (scanCommand as QRCodeBarcodeScanCommand).IgnoreNewLineCharacter;
							break;
						}

					case ScanCommandType.MicroQRCode:
						{
							variableName = (scanCommand as MicroQRCodeBarcodeScanCommand).VariableName;
							serializationString = (scanCommand as MicroQRCodeBarcodeScanCommand).SerialNumberVariableName;
							ignoreNewLineCharacter = (scanCommand as MicroQRCodeBarcodeScanCommand).IgnoreNewLineCharacter;
							break;
						}

					case ScanCommandType.Pdf417:
						{
							variableName = (scanCommand as Pdf417BarcodeScanCommand).VariableName;
							serializationString = (scanCommand as Pdf417BarcodeScanCommand).SerialNumberVariableName;
							ignoreNewLineCharacter = (scanCommand as Pdf417BarcodeScanCommand).IgnoreNewLineCharacter;
							break;
						}

					case ScanCommandType.MacroPdf417:
						{
							variableName = (scanCommand as MacroPdf417BarcodeScanCommand).VariableName;
							serializationString = (scanCommand as MacroPdf417BarcodeScanCommand).SerialNumberVariableName;
							ignoreNewLineCharacter = (scanCommand as MacroPdf417BarcodeScanCommand).IgnoreNewLineCharacter;
							break;
						}
				}

				if (!string.IsNullOrEmpty(variableName))
				{
					scriptBuilder.Append("scanvectorimage(");
					scriptBuilder.Append(vectorImage.Id);
					scriptBuilder.Append(")\n");

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "for index=1,{0} do\n", 
							GetRepeatCountString(scanCommandSet, laserVariables)));
					}

					if (!string.IsNullOrEmpty(serializationString))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.text = {1}.Text({2})\n", variableName, serializationString, ToString(ignoreNewLineCharacter)));
						serializationVariableNameList.Add(serializationString);
					}
					scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "image.barcode({0})\n", variableName));

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "end\n"));
					}
				}
			}
		}

		/// <summary>
		/// Each raster command gets scanvectorimage for its settings, then a new RasterImage. The
		/// raster image takes its id from the shared counter after the vector image, e.g. vector 6
		/// then raster 7, and goes into jobData.RasterImages. With a repeat count, the
		/// scanrasterimage call is looped.
		/// </summary>
		private void CreateAndAddRasterImageToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, 
			BinaryVectorImage vectorImage, JobData jobData, IEnumerable<LaserVariable> laserVariables)
		{
			foreach (ScanCommand scanCommand in scanCommandSet.ScanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.RasterImage)
				{
					RasterScanCommand rasterScanCommand = scanCommand as RasterScanCommand;
					scriptBuilder.Append("scanvectorimage(");
					scriptBuilder.Append(vectorImage.Id);
					scriptBuilder.Append(")\n");

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "for index = 1,{0} do\n", 
							GetRepeatCountString(scanCommandSet, laserVariables)));
					}

					RasterImage rasterImage = new RasterImage(rasterScanCommand, this.GetId(), scanCommandSet);
					jobData.RasterImages.Add(rasterImage);
					scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "scanrasterimage({0})\n", rasterImage.Id));

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "end\n"));
					}
				}
			}
		}

		/// <summary>
		/// Same flow as the plain raster route, but builds a DynamicRasterImage and stores it in
		/// jobData.DynamicRasterImages.
		/// </summary>
		private void CreateAndAddDynamicRasterImageToScript(ScanCommandSet scanCommandSet, StringBuilder scriptBuilder, 
			BinaryVectorImage vectorImage, JobData jobData, IEnumerable<LaserVariable> laserVariables)
		{
			foreach (ScanCommand scanCommand in scanCommandSet.ScanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.DynamicRasterImage)
				{
					DynamicRasterImageScanCommand rasterImageScanCommand = scanCommand as DynamicRasterImageScanCommand;
					scriptBuilder.Append("scanvectorimage(");
					scriptBuilder.Append(vectorImage.Id);
					scriptBuilder.Append(")\n");

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "for index = 1,{0} do\n", 
							GetRepeatCountString(scanCommandSet, laserVariables)));
					}

					DynamicRasterImage rasterImage = new DynamicRasterImage(rasterImageScanCommand, this.GetId(), scanCommandSet);
					jobData.DynamicRasterImages.Add(rasterImage);
					scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "scanrasterimage({0})\n", rasterImage.Id));

					if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
					{
						scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "end\n"));
					}
				}
			}
		}

		/// <summary>
		/// Handles sets that hold exactly one command of a dynamic or raster kind. It creates a
		/// vector image carrying only licenses and laser settings, writes the script calls for the
		/// command, and returns the image for the caller to add to jobData. Every other set returns
		/// null.
		/// </summary>
		private BinaryVectorImage CreateVectorImageForDynamicShapes(ScanningImage scanningImage, ScanCommandSet scanCommandSet, 
			bool variPolyDelayEnabled, StringBuilder scriptBuilder, JobData jobData, IEnumerable<LaserVariable> laserVariables,
			IList<string> serializationVariableNameList)
		{
			BinaryVectorImage vectorImage = null;
			if (scanCommandSet.ScanCommands.Count == 1)
			{
				switch (scanCommandSet.ScanCommands[0].ScanCommandType)
				{
					case ScanCommandType.DynamicText:
						{
							vectorImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
							AddDynamicTextToScript(scanCommandSet, scriptBuilder, vectorImage, laserVariables, serializationVariableNameList);
							break;
						}
					case ScanCommandType.DynamicArcText:
						{
							vectorImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
							AddDynamicArcTextToScript(scanCommandSet, scriptBuilder, vectorImage, laserVariables, serializationVariableNameList);
							break;
						}
					case ScanCommandType.LinearBarcode:
					case ScanCommandType.DataMatrix:
					case ScanCommandType.QRCode:
					case ScanCommandType.MicroQRCode:
					case ScanCommandType.Pdf417:
					case ScanCommandType.MacroPdf417:
						{
							vectorImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
							AddDynamicBarcodeToScript(scanCommandSet, scriptBuilder, vectorImage, laserVariables, serializationVariableNameList);
							break;
						}

					case ScanCommandType.DynamicRasterImage:
						{
							vectorImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
							this.CreateAndAddDynamicRasterImageToScript(scanCommandSet, scriptBuilder, vectorImage, jobData, laserVariables);
							break;
						}

					case ScanCommandType.RasterImage:
						{
							vectorImage = CreateInitialBinaryVectorImage(scanningImage, scanCommandSet, laserVariables, variPolyDelayEnabled);
							this.CreateAndAddRasterImageToScript(scanCommandSet, scriptBuilder, vectorImage, jobData, laserVariables);
							break;
						}
				}
			}
			return vectorImage;
		}

		/// <summary>
		/// Returns true at the first command of the type checked; an empty list gives false. The
		/// four helpers below follow the same pattern.
		/// </summary>
		private static bool ContainDynamicText(IList<ScanCommand> scanCommands)
		{
			foreach (ScanCommand scanCommand in scanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.DynamicText)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainDynamicArcText(IList<ScanCommand> scanCommands)
		{
			foreach (ScanCommand scanCommand in scanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.DynamicArcText)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainRasterImage(IList<ScanCommand> scanCommands)
		{
			foreach (ScanCommand scanCommand in scanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.RasterImage)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainDynamicBarcode(IList<ScanCommand> scanCommands)
		{
			foreach (ScanCommand scanCommand in scanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.LinearBarcode ||
					scanCommand.ScanCommandType == ScanCommandType.DataMatrix ||
					scanCommand.ScanCommandType == ScanCommandType.QRCode ||
					scanCommand.ScanCommandType == ScanCommandType.MicroQRCode ||
					scanCommand.ScanCommandType == ScanCommandType.Pdf417 ||
					scanCommand.ScanCommandType == ScanCommandType.MacroPdf417)
				{
					return true;
				}
			}
			return false;
		}

		private static bool ContainDynamicRasterImage(IList<ScanCommand> scanCommands)
		{
			foreach (ScanCommand scanCommand in scanCommands)
			{
				if (scanCommand.ScanCommandType == ScanCommandType.DynamicRasterImage)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a barcode type to its script family, e.g. Ean8 and Ean13P5 both map to "ean". Any
		/// type not listed falls to "codabar".
		/// </summary>
		private static string GetMainBarcodeTypeFromSubtypeEnum(BarcodeType type)
		{
			switch (type)
			{
				case BarcodeType.Codabar:
					return "codabar";

				case BarcodeType.Code11:
					return "code11";

				case BarcodeType.Code128A:
				case BarcodeType.Code128B:
				case BarcodeType.Code128C:
					return "code128";

				case BarcodeType.Code2Of5Interleaved:
					return "code2of5";

				case BarcodeType.Code39:
					return "code39";

				case BarcodeType.Code93:
				case BarcodeType.Code93FullAscii:
					return "code93";

				case BarcodeType.Ean13:
				case BarcodeType.Ean8:
				case BarcodeType.Ean13P2:
				case BarcodeType.Ean13P5:
					return "ean";

				case BarcodeType.Upca:
				case BarcodeType.UpcaP2:
				case BarcodeType.UpcaP5:
					return "upca";

				case BarcodeType.Upce:
				case BarcodeType.UpceP2:
				case BarcodeType.UpceP5:
					return "upce";

				case BarcodeType.Msi:
					return "msi";

				default:
					return "codabar";
			}
		}

		/// <summary>
		/// Sub-type name is the lowercase enum name, e.g. Code93FullAscii gives code93fullascii;
		/// families with one variant give an empty string.
		/// </summary>
		private static string GetSubBarcodeTypeFromSubtypeEnum(BarcodeType type)
		{
			switch (type)
			{
				case BarcodeType.Code128A:
				case BarcodeType.Code128B:
				case BarcodeType.Code128C:
				case BarcodeType.Code93:
				case BarcodeType.Code93FullAscii:
				case BarcodeType.Ean13:
				case BarcodeType.Ean8:
				case BarcodeType.Ean13P2:
				case BarcodeType.Ean13P5:
				case BarcodeType.Upca:
				case BarcodeType.UpcaP2:
				case BarcodeType.UpcaP5:
				case BarcodeType.Upce:
				case BarcodeType.UpceP2:
				case BarcodeType.UpceP5:
					{
						// Lowercases with the invariant culture, so the result does not depend on
						// the machine's culture.
						return type.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
					}

				default:
					{
						return string.Empty;
					}
			}
		}

		/// <summary>
		/// Joins family and subtype, e.g. "ean" and "ean13p5" give "ean.ean13p5". An empty subtype
		/// gives an empty argument list.
		/// </summary>
		private static string GetBarcodeArgs(string mainType, string subType)
		{
			if (!string.IsNullOrEmpty(subType))
			{
				return mainType + "." + subType;
			}
			return string.Empty;
		}

		/// <summary>
		/// Lowercases the enum member name under the markingorder prefix, so script names must
		/// equal the C# names apart from case.
		/// </summary>
		private static string GetMarkingOrder(MarkingOrder markingOrder)
		{
			return "markingorder." + markingOrder.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// bool.ToString yields "True" and "False", which the script would not read as boolean
		/// literals, so lowercase strings are returned.
		/// </summary>
		private static string ToString(bool val)
		{
			if (!val)
			{
				return "false";
			}
			return "true";
		}

		/// <summary>
		/// Same lowercase enum naming for the pixel modulation modes that take a port.
		/// </summary>
		private static string GetPowerPort(PowerPort powerPort)
		{
			return "powerport." + powerPort.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sizes a script array and then fills it with 1-based indices: [0.5, 0.8] gives
		/// FloatArray(2), [1] = 0.5, [2] = 0.8. An empty profile writes only FloatArray(0).
		/// </summary>
		private static void SetEnergyProfile(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
		{
			float[] energyProfile = rasterImageScanCommand.GetEnergyProfile();
			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"{0}.energyprofile = Array.FloatArray({1})\n", rasterImageScanCommand.VariableName,
				energyProfile.Length));

			for (int i = 0; i < energyProfile.Length; i++)
			{
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"{0}.energyprofile[{1}] = {2}\n", rasterImageScanCommand.VariableName, i + 1,
					energyProfile[i]));
			}
		}

		/// <summary>
		/// Orders each range's bounds, so a range entered as (200, 50) is written as
		/// addSkippingColorRange(50, 200).
		/// </summary>
		private static void SetSkippingColorRanges(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
		{
			foreach (SkippingColorRange skippingColorRange in rasterImageScanCommand.SkippingColorRanges)
			{
				int lowbound = Math.Min(skippingColorRange.LowValue, skippingColorRange.HighValue);
				int highBound = Math.Max(skippingColorRange.LowValue, skippingColorRange.HighValue);

				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"{0}.addSkippingColorRange({1}, {2})\n", rasterImageScanCommand.VariableName, lowbound, highBound));
			}
		}

		/// <summary>
		/// The row direction is the lowercased enum name. The pixel direction depends on the axis:
		/// horizontal rows give lefttoright or righttoleft, and vertical rows give toptobottom or
		/// bottomtotop. TopToBottom with Backward gives
		/// Raster.ScanDirection.toptobottom.Pixelization.bottomtotop.
		/// </summary>
		private static void SetRasterScaningDirection(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
		{
			string rasterScanningDirection = rasterImageScanCommand.RasterScanningDirection.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
			string pixelScanningDirection = string.Empty;

			switch (rasterImageScanCommand.RasterScanningDirection)
			{
				case RasterScanningDirection.LeftToRight:
				case RasterScanningDirection.RightToLeft:
					{
						switch (rasterImageScanCommand.PixelScanningDirection)
						{
							case PixelScanningDirection.Backward:
								{
									pixelScanningDirection = "righttoleft";
									break;
								}

							case PixelScanningDirection.Forward:
								{
									pixelScanningDirection = "lefttoright";
									break;
								}

							case PixelScanningDirection.Serpentine:
								{
									pixelScanningDirection = "serpentine";
									break;
								}
						}
						break;
					}

				case RasterScanningDirection.TopToBottom:
				case RasterScanningDirection.BottomToTop:
					{
						switch (rasterImageScanCommand.PixelScanningDirection)
						{
							case PixelScanningDirection.Backward:
								{
									pixelScanningDirection = "bottomtotop";
									break;
								}

							case PixelScanningDirection.Forward:
								{
									pixelScanningDirection = "toptobottom";
									break;
								}

							case PixelScanningDirection.Serpentine:
								{
									pixelScanningDirection = "serpentine";
									break;
								}
						}
						break;
					}
			}
			string directionEnumName =
					string.Format(System.Globalization.CultureInfo.InvariantCulture, "Raster.ScanDirection.{0}.Pixelization.{1}",
					rasterScanningDirection, pixelScanningDirection);

			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"{0}.SetScanDirection({1})\n", rasterImageScanCommand.VariableName, directionEnumName));
		}

		/// <summary>
		/// Builds a mode call with its arguments, e.g. LaserOnTime with 20 gives
		/// SetPixelModulation(Raster.PixelModulationModes.LaserOnTime(20)). JumpAndFire passes
		/// port, pulse period, lead-in, lead-out, settling time and laser-on time in that order.
		/// </summary>
		private static void SetPixelModulation(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
		{
			string modulationSetting = string.Empty;

			switch (rasterImageScanCommand.PixelModulation)
			{
				case PixelModulation.JumpAndFire:
					{
						modulationSetting = string.Format(System.Globalization.CultureInfo.InvariantCulture,
						"JumpAndFire({0}, {1}, {2}, {3}, {4}, {5})", GetPowerPort(rasterImageScanCommand.Port), rasterImageScanCommand.PulsePeriod,
						rasterImageScanCommand.LeadIn, rasterImageScanCommand.LeadOut, rasterImageScanCommand.SettlingTime, rasterImageScanCommand.LaserOnTime);
						break;
					}

				case PixelModulation.LaserOnTime:
					{
						modulationSetting = string.Format(System.Globalization.CultureInfo.InvariantCulture,
						"LaserOnTime({0})", rasterImageScanCommand.LaserOnTime);
						break;
					}

				case PixelModulation.Power:
					{
						modulationSetting = string.Format(System.Globalization.CultureInfo.InvariantCulture,
						"Power({0})", GetPowerPort(rasterImageScanCommand.Port));
						break;
					}

				case PixelModulation.PulseWidth:
					{
						modulationSetting = string.Format(System.Globalization.CultureInfo.InvariantCulture,
						"PulseWidth()");
						break;
					}
			};

			string settingAndArgument = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Raster.PixelModulationModes.{0}", modulationSetting);
			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"{0}.SetPixelModulation({1})\n", rasterImageScanCommand.VariableName, settingAndArgument));
		}

		/// <summary>
		/// The enable call passes the line count and a function name, written unquoted as a script
		/// identifier. Otherwise the disable call is written explicitly.
		/// </summary>
		private static void SetNonProgressiveMarkingMode(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
		{
			if (rasterImageScanCommand.EnableNonProgressiveMode)
			{
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"{0}.EnableNonProgressiveMarkingMode({1}, {2})\n", rasterImageScanCommand.VariableName, 
					rasterImageScanCommand.LineCount, rasterImageScanCommand.FunctionName));
			}
			else
			{
				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
						"{0}.DisableNonProgressiveMarkingMode()\n", rasterImageScanCommand.VariableName));
			}
		}

		/// <summary>
		/// Sends the hatch to the vector image as one command when the device can hatch it itself;
		/// otherwise the hatch is exploded into geometry first.
		/// </summary>
		private static void AddHatchScanCommand(BinaryVectorImage vectorImage, HatchShapeScanCommand hatchScanCommand)
		{
			if (CanMarkHatchDirectlyInCardLevel(hatchScanCommand))
			{
				AddHatchDirectlyToCard(vectorImage, hatchScanCommand);
			}
			else
			{
				JobDataCreationSupportiveFunctions.AddHatchAfterExploding(vectorImage, hatchScanCommand);
			}
		}

		/// <summary>
		/// Device-side hatching needs the flag set and every pattern to be a line pattern, with no
		/// border gap; one failing pattern sends the whole hatch to host
		/// explosion. An empty pattern list keeps the flag as set.
		/// </summary>
		private static bool CanMarkHatchDirectlyInCardLevel(HatchShapeScanCommand hatchScanCommand)
		{
			var markHatchInScanDeviceLevel = hatchScanCommand.GenerateInScanDevice;

			// check line patterns
			if (hatchScanCommand.GenerateInScanDevice)
			{
				foreach (HatchPattern hatchPattern in hatchScanCommand.HatchPatternList)
				{
					if (hatchPattern.Style != HatchingStyle.Line)
					{
						markHatchInScanDeviceLevel = false;
						break;
					}
					// The cast result is used without a null check.
					var hatchPatternLine = hatchPattern as HatchPatternLine;
					if (hatchPatternLine.BorderGap > 0)
					{
						markHatchInScanDeviceLevel = false;
						break;
					}
				}
			}
			return markHatchInScanDeviceLevel;
		}

		private static void AddHatchDirectlyToCard(BinaryVectorImage vectorImage, HatchShapeScanCommand hatchScanCommand)
		{
			vectorImage.AddHatchCommand(hatchScanCommand);
		}

		/// <summary>
		/// Applies only to line hatch patterns; other patterns write nothing. Vertical lines pick
		/// the hatch direction from LeftToRight or not and the line direction from TopToBottom or
		/// not; horizontal lines swap the axes. A value from the other axis takes the else branch:
		/// a vertical hatch with TopToBottom hatching gives RightToLeft.
		/// </summary>
		private void AppendBarcodeScanDirection(SciBarcodeHatchPattern hatchPattern, 
			BarcodeScanDirection hatchingDirection, BarcodeScanDirection hatchLineDirection, 
			string varName, StringBuilder scriptBuilder)
		{
			var lineBarcodeHatchPattern = hatchPattern as SciLineBarcodeHatchPattern;
			if (lineBarcodeHatchPattern != null)
			{
				string hatchDirection = "VerticalHatchDirection.LeftToRight";
				string hatchLineDirectionString = "VerticalHatchDirection.LeftToRight"; ;

				if (lineBarcodeHatchPattern.Vertical)
				{
					if (hatchingDirection == BarcodeScanDirection.LeftToRight)
					{
						hatchDirection = "VerticalHatchDirection.LeftToRight";
					}
					else
					{
						hatchDirection = "VerticalHatchDirection.RightToLeft";
					}

					if (hatchLineDirection == BarcodeScanDirection.TopToBottom)
					{
						hatchLineDirectionString = "VerticalHatchLineScanDirection.TopToBottom";
					}
					else
					{
						hatchLineDirectionString = "VerticalHatchLineScanDirection.BottomToTop";
					}
				}
				else
				{
					if (hatchingDirection == BarcodeScanDirection.TopToBottom)
					{
						hatchDirection = "HorizontalHatchDirection.TopToBottom";
					}
					else
					{
						hatchDirection = "HorizontalHatchDirection.BottomToTop";
					}

					if (hatchLineDirection == BarcodeScanDirection.LeftToRight)
					{
						hatchLineDirectionString = "HorizontalHatchLineScanDirection.LeftToRight";
					}
					else
					{
						hatchLineDirectionString = "HorizontalHatchLineScanDirection.RightToLeft";
					}
				}

				scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.SetHatchingDirection({1}, {2})\n",
					varName,
					hatchDirection,
					hatchLineDirectionString));
			}
		}

		/// <summary>
		/// Writes a syncwithhosttime function to the script that calls system.syncwithhosttime.
		/// </summary>
		private void BuiltInFunctionByTextScript(StringBuilder scriptBuilder)
		{
			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\n"));
			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "function syncwithhosttime()\n"));
			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "system.syncwithhosttime()\n"));
			scriptBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "end\n"));
		}

		/// <summary>
		/// Starts a fresh cache. For an unnamed set it writes every setting to the vector image and
		/// records each one, then sets Name empty to mark literal values. For a named set it only
		/// selects the profile, leaving the cache numbers at their defaults.
		/// </summary>
		private void InitializeJobParametersAndSetVectorImageLaserParameters(ScanCommandSet scanningShapes, 
			bool variPolyDelayEnabled, BinaryVectorImage vectorImage)
		{
			this.jobLaserParameters = new LaserParameters();
			if (String.IsNullOrEmpty(scanningShapes.VariableName))
			{
				vectorImage.SetPipelineDelay(scanningShapes.PipelineDelay);
				this.jobLaserParameters.PipelineDelay = scanningShapes.PipelineDelay;

				vectorImage.SetJumpDelay(scanningShapes.JumpDelay);
				this.jobLaserParameters.JumpDelay = scanningShapes.JumpDelay;

				vectorImage.SetJumpSpeed(scanningShapes.JumpSpeed);
				this.jobLaserParameters.JumpSpeed = scanningShapes.JumpSpeed;

				vectorImage.SetMarkDelay(scanningShapes.MarkDelay);
				this.jobLaserParameters.MarkDelay = scanningShapes.MarkDelay;

				vectorImage.SetLaserOffDelay(scanningShapes.LaserOffDelay);
				this.jobLaserParameters.LaserOffDelay = scanningShapes.LaserOffDelay;

				vectorImage.SetLaserOnDelay(scanningShapes.LaserOnDelay);
				this.jobLaserParameters.LaserOnDelay = scanningShapes.LaserOnDelay;

				vectorImage.SetPolyDelay(scanningShapes.PolyDelay);
				this.jobLaserParameters.PolyDelay = scanningShapes.PolyDelay;

				vectorImage.SetVariablePolyDelayEnabled(variPolyDelayEnabled);
				this.jobVariablePolyDelayEnabled = variPolyDelayEnabled;

				vectorImage.SetVelocityCompensation(scanningShapes.VelocityCompensationMode,
					scanningShapes.VelocityCompensationLimit, scanningShapes.VelocityCompensationAggressiveness);
				this.jobLaserParameters.VelocityCompensationMode = scanningShapes.VelocityCompensationMode;
				this.jobLaserParameters.VelocityCompensationLimit = scanningShapes.VelocityCompensationLimit;
				this.jobLaserParameters.VelocityCompensationAggressiveness = scanningShapes.VelocityCompensationAggressiveness;

				// A negative waveform is not written but is still recorded, so a later identical
				// negative value makes no call either.
				if (scanningShapes.PulseWaveform >= 0)
				{
					vectorImage.SetPulseWaveform(scanningShapes.PulseWaveform);
				}
				this.jobLaserParameters.PulseWaveform = scanningShapes.PulseWaveform;

				vectorImage.SetPower(scanningShapes.MarkingPowerPercentage);
				this.jobLaserParameters.MarkingPowerPercentage = scanningShapes.MarkingPowerPercentage;

				vectorImage.SetMarkingSpeed(scanningShapes.MarkingSpeed);
				this.jobLaserParameters.MarkingSpeed = scanningShapes.MarkingSpeed;

				if (scanningShapes.WobbleThickness > 0)
				{
					vectorImage.SetWobble(scanningShapes.WobbleThickness, scanningShapes.WobbleOverlapPercentage);
					vectorImage.EnableWobble(true);
				}
				else
				{
					vectorImage.EnableWobble(false);
				}
				this.jobLaserParameters.WobbleThickness = scanningShapes.WobbleThickness;
				this.jobLaserParameters.WobbleOverlapPercentage = scanningShapes.WobbleOverlapPercentage;

				vectorImage.SetLaserPulse(1, scanningShapes.ModulationFrequency, scanningShapes.ChannelOneDutyCycle);
				vectorImage.SetLaserPulse(2, scanningShapes.ModulationFrequency, scanningShapes.ChannelTwoDutyCycle);
				this.jobLaserParameters.ModulationFrequency = scanningShapes.ModulationFrequency;
				this.jobLaserParameters.ChannelOneDutyCycle = scanningShapes.ChannelOneDutyCycle;
				this.jobLaserParameters.ChannelTwoDutyCycle = scanningShapes.ChannelTwoDutyCycle;

				vectorImage.SetMaxRadialError(scanningShapes.MaxRadialError);
				this.jobLaserParameters.MaxRadialError = scanningShapes.MaxRadialError;

				vectorImage.SetBreakAngle(scanningShapes.BreakAngle);
				this.jobLaserParameters.BreakAngle = scanningShapes.BreakAngle;

				this.jobLaserParameters.Name = string.Empty;
			}
			else
			{
				SetLaserPropertyVariable(scanningShapes.VariableName, vectorImage);
			}
		}

		/// <summary>
		/// Compares names case-insensitively, so "Profile1" after "profile1" writes nothing. A
		/// different name writes the switch and becomes the cached name.
		/// </summary>
		private void SetLaserPropertyVariable(string variableName, BinaryVectorImage vectorImage)
		{
			if (string.Compare(this.jobLaserParameters.Name, variableName, StringComparison.OrdinalIgnoreCase) != 0)
			{
				vectorImage.SetLaserPropertyVariable(variableName);
				this.jobLaserParameters.Name = variableName;
			}
		}

		/// <summary>
		/// Copies the active profile's values into the cache and clears Name, so later comparisons
		/// run against that profile's numbers. Nothing changes when no profile is active or the
		/// name is not among laserVariables.
		/// </summary>
		private void ResetLaserParameters(IEnumerable<LaserVariable> laserVariables)
		{
			if (!String.IsNullOrEmpty(this.jobLaserParameters.Name))
			{
				var laserVariable = laserVariables.FirstOrDefault(e => e.Name == this.jobLaserParameters.Name);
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
		/// The setters below all follow one rule: compare with the cache, and only on a difference
		/// write to the vector image and update the cache. Equal values write nothing.
		/// </summary>
		private void SetPipelineDelay(float pipelineDelay, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.PipelineDelay != pipelineDelay)
			{
				vectorImage.SetPipelineDelay(pipelineDelay);
				this.jobLaserParameters.PipelineDelay = (int)pipelineDelay;
			}
		}

		private void SetJumpDelay(int jumpDelay, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.JumpDelay != jumpDelay)
			{
				vectorImage.SetJumpDelay(jumpDelay);
				this.jobLaserParameters.JumpDelay = jumpDelay;
			}
		}

		private void SetJumpSpeed(float jumpSpeed, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.JumpSpeed != jumpSpeed)
			{
				vectorImage.SetJumpSpeed(jumpSpeed);
				this.jobLaserParameters.JumpSpeed = jumpSpeed;
			}
		}

		private void SetMarkDelay(int markDelay, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.MarkDelay != markDelay)
			{
				vectorImage.SetMarkDelay(markDelay);
				this.jobLaserParameters.MarkDelay = markDelay;
			}
		}

		private void SetLaserOnDelay(int laserOnDelay, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.LaserOnDelay != laserOnDelay)
			{
				vectorImage.SetLaserOnDelay(laserOnDelay);
				this.jobLaserParameters.LaserOnDelay = laserOnDelay;
			}
		}

		private void SetLaserOffDelay(int laserOffDelay, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.LaserOffDelay != laserOffDelay)
			{
				vectorImage.SetLaserOffDelay(laserOffDelay);
				this.jobLaserParameters.LaserOffDelay = laserOffDelay;
			}
		}

		private void SetPolyDelay(int polyDelay, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.PolyDelay != polyDelay)
			{
				vectorImage.SetPolyDelay(polyDelay);
				this.jobLaserParameters.PolyDelay = polyDelay;
			}
		}

		/// <summary>
		/// The three velocity values are treated as a group: a change in any one rewrites all
		/// three.
		/// </summary>
		private void SetVelocityCompensation(VelocityCompensationMode velocityCompensationMode, float limit,
			float aggressiveness, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.VelocityCompensationMode != velocityCompensationMode ||
				this.jobLaserParameters.VelocityCompensationLimit != limit ||
				this.jobLaserParameters.VelocityCompensationAggressiveness != aggressiveness)
			{
				vectorImage.SetVelocityCompensation(velocityCompensationMode, limit, aggressiveness);
				this.jobLaserParameters.VelocityCompensationMode = velocityCompensationMode;
				this.jobLaserParameters.VelocityCompensationLimit = limit;
				this.jobLaserParameters.VelocityCompensationAggressiveness = aggressiveness;
			}
		}

		/// <summary>
		/// As in the full write, a negative waveform is recorded without being written to the
		/// image.
		/// </summary>
		private void SetPulseWaveform(int waveformNumber, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.PulseWaveform != waveformNumber)
			{
				if (waveformNumber >= 0)
				{
					vectorImage.SetPulseWaveform(waveformNumber);
				}
				this.jobLaserParameters.PulseWaveform = waveformNumber;
			}
		}

		private void SetLaserPowerPercentage(float laserPowerPercentage, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.MarkingPowerPercentage != laserPowerPercentage)
			{
				vectorImage.SetPower(laserPowerPercentage);
				this.jobLaserParameters.MarkingPowerPercentage = laserPowerPercentage;
			}
		}

		private void SetMarkSpeed(float markingSpeed, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.MarkingSpeed != markingSpeed)
			{
				vectorImage.SetMarkingSpeed(markingSpeed);
				this.jobLaserParameters.MarkingSpeed = markingSpeed;
			}
		}

		/// <summary>
		/// Only thickness and overlap are compared. Because DisableWobble leaves thickness at 0, a
		/// later positive thickness always differs and wobble is switched back on.
		/// </summary>
		private void EnableWobble(float wobbleThickness, float wobbleOverlapPercentage, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.WobbleOverlapPercentage != wobbleOverlapPercentage ||
				this.jobLaserParameters.WobbleThickness != wobbleThickness)
			{
				vectorImage.SetWobble(wobbleThickness, wobbleOverlapPercentage);
				vectorImage.EnableWobble(true);
				this.jobLaserParameters.WobbleOverlapPercentage = wobbleOverlapPercentage;
				this.jobLaserParameters.WobbleThickness = wobbleThickness;
			}
		}

		/// <summary>
		/// A cached thickness of 0 stands for wobble off, so repeated disables write nothing after
		/// the first.
		/// </summary>
		private void DisableWobble(BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.WobbleThickness != 0)
			{
				vectorImage.EnableWobble(false);
				this.jobLaserParameters.WobbleThickness = 0;
			}
		}

		/// <summary>
		/// Both channels share the cached modulation frequency; a frequency change found by channel 1
		/// updates the cache and clears the cached channel 2 duty cycle, so channel 2 is written with
		/// the new frequency too.
		/// </summary>
		private void SetLaserPulseChannel1(float modulationFrequency, float channelOneDutyCycle, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.ModulationFrequency != modulationFrequency ||
				this.jobLaserParameters.ChannelOneDutyCycle != channelOneDutyCycle)
			{
				vectorImage.SetLaserPulse(1, modulationFrequency, channelOneDutyCycle);
				// With frequency going from 20 to 30 and both duty cycles at 50, channel 1 writes
				// (30, 50) and sets the cached duty 2 to NaN. Channel 2 then sees NaN != 50, which
				// is true because NaN never compares equal, and writes (30, 50).
				if (this.jobLaserParameters.ModulationFrequency != modulationFrequency) this.jobLaserParameters.ChannelTwoDutyCycle = float.NaN;
				this.jobLaserParameters.ModulationFrequency = modulationFrequency;
				this.jobLaserParameters.ChannelOneDutyCycle = channelOneDutyCycle;
			}
		}

		private void SetLaserPulseChannel2(float modulationFrequency, float channelTwoDutyCycle, BinaryVectorImage vectorImage)
		{
			// A change in either the shared frequency or this channel's duty cycle rewrites the
			// channel.
			if (this.jobLaserParameters.ModulationFrequency != modulationFrequency ||
				this.jobLaserParameters.ChannelTwoDutyCycle != channelTwoDutyCycle)
			{
				vectorImage.SetLaserPulse(2, modulationFrequency, channelTwoDutyCycle);
				this.jobLaserParameters.ModulationFrequency = modulationFrequency;
				this.jobLaserParameters.ChannelTwoDutyCycle = channelTwoDutyCycle;
			}
		}

		private void SetMaxRadialError(float maxRadialError, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.MaxRadialError != maxRadialError)
			{
				vectorImage.SetMaxRadialError(maxRadialError);
				this.jobLaserParameters.MaxRadialError = maxRadialError;
			}
		}

		private void SetBreakAngle(float breakAngle, BinaryVectorImage vectorImage)
		{
			if (this.jobLaserParameters.BreakAngle != breakAngle)
			{
				vectorImage.SetBreakAngle(breakAngle);
				this.jobLaserParameters.BreakAngle = breakAngle;
			}
		}

		private void SetVariablePolyDelayEnabled(bool currentVariablePolyDelayEnabled, BinaryVectorImage vectorImage)
		{
			// Compared with the flag recorded by the last full write or the last change, which
			// carries over between images.
			if (this.jobVariablePolyDelayEnabled != currentVariablePolyDelayEnabled)
			{
				vectorImage.SetVariablePolyDelayEnabled(currentVariablePolyDelayEnabled);
				this.jobVariablePolyDelayEnabled = currentVariablePolyDelayEnabled;
			}
		}

		#endregion Member Function
	}
}
