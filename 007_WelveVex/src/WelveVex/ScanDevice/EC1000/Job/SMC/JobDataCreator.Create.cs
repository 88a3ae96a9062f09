/*
 * Builds a JobData for the scan device and assembles one generated script text in a StringBuilder,
 * which becomes the job's script module. Header fields come from the arguments and from the
 * creator's own state. The script is written in a fixed order: the transform, the image index
 * table, laser profiles, serial number objects, dynamic shapes, and then an align (dry run)
 * process and a marking process. The two processes share the scanall and scanimage entry points
 * through the laserProcess variable. Per-image scan functions are gathered in a second builder
 * while the marking dispatcher is written, then inserted at a remembered offset ahead of the
 * wrappers. EscapeScriptString guards each text value this method places inside single quotes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.LightningII.Job;
using Ixtador.Framework.Shapes;
using Ixtador.Framework;
using Lorderia.Hardware.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
    /// <summary>
	/// JobData Otherwise known as the temporary job file that the device thingy.
	/// </summary>
	internal partial class JobDataCreator
	{
        #region Utility Methods
        /// <summary>
        /// Creates a JobDataStructures and populates it with the required items.
        /// </summary>
        public JobData Create(IList<ScanningImage> scanningImages, IEnumerable<ScanningScriptChunk> scripts,
            DocumentTransformMatrix transformMatrix, ScanningCompletionState afterCompletion, ScanningStartingState beforeStart, IEnumerable<EmbeddedFont> embeddedFonts,
            Dictionary<Int32, StreamedVectorImage> streamedImages, IEnumerable<LaserVariable> laserVariables,
            IEnumerable<SerialNumber> serialNumberVariables, Int32 loopCount, string userName,
            string scanDocumentName, Boolean isSaveAndUseSerailNumberState, float serailNumberStateSaveDataExpirationTime, LaserParameters traceAligneParameters)
		{
            // The job is filled in place and returned; no step here checks for null arguments, so
            // a null collection fails on its first enumeration or Count.
            JobData Job = new JobData();
            // distanceUnitType and previewInfo are not parameters or locals, so they are read from
            // the creator's own state, which must be set before Create is called.
            Job.Header.DistanceUnitType = distanceUnitType;
            Job.Header.PreviewInfo = previewInfo;
            Job.Header.BeforeStart = beforeStart;
            Job.Header.AfterCompletion = afterCompletion;
            Job.Header.Iterations = loopCount;
            Job.Header.UserName = userName;

            // Everything for the script module goes into this builder; per-image functions go into
            // a separate builder and are spliced in near the end.
            StringBuilder scriptBuilder = new StringBuilder();

            // How to set the transform matrix
            // Now the matrix rows are formatted to scanner native format at user interface, so no need to format them here
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "settransform({0}, {1}, {2}, {3}, {4}, {5}, {6})\n",  
                new object[]{transformMatrix.TransformElement00
                    , transformMatrix.TransformElement01
                    , transformMatrix.TransformElement10
                    , transformMatrix.TransformElement11
                    , transformMatrix.OffsetX
                    , transformMatrix.OffsetY
                    , transformMatrix.OffsetZ}));

            // The flag is overwritten on every pass of the image loop, so it ends up holding the
            // last image's VariablePolyDelayEnabled value, or false when there are no images. That
            // single value is then written into every laser profile below.
            Boolean varidablePolyFlag = false;

            // Image index in the script starts from 0.
            scriptBuilder.Append("Images = {");
            // Maps each image name to its list position, e.g. images "Logo" and "Code" give
            // "Images = {Logo=0,Code=1,}". Names are written verbatim, so they must already be
            // valid key text for the script.
            for (int i = 0; i < scanningImages.Count; i++)
            {
                ScanningImage scanningImage = scanningImages[i];                
                scriptBuilder.Append(scanningImage.Name);
                scriptBuilder.Append("=");
                scriptBuilder.Append(i.ToString(CultureInfo.InvariantCulture));
                scriptBuilder.Append(",");
                // Only the value from the final iteration survives, because each pass assigns
                // rather than combines.
                varidablePolyFlag = scanningImage.VariablePolyDelayEnabled;
                
            }
            // An empty image list still produces "Images = {}", so the table always exists in the
            // script.
            scriptBuilder.Append("}\n");

            // Create Laser Parameters
            foreach (LaserVariable laserVariable in laserVariables)
            {
                // The variable's Name becomes the script variable that holds the profile, so each
                // laser variable needs a distinct, script-legal name.
                string profileVar = laserVariable.Name;
                // The three unit arguments are turned into script enum text by the helper methods,
                // so the profile reads its later values in those units.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}=laser.createprofile({1}, {2}, {3})\n", new object[] { profileVar, GetDistanceUnitTypeEnumString(laserVariable.DistanceUnit), GetAngleUnitTypeEnumString(laserVariable.AngleUnit), GetTimeUnitTypeEnumString(laserVariable.TimeUnit) }));
                // Only the mode uses ToString, which writes the enum member name after the
                // VelocityCompensation prefix. The other values are formatted with the invariant
                // culture so decimals always use a point.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.velocitycompensationmode=VelocityCompensation.{1}\n", new object[] { profileVar, laserVariable.VelocityCompensationMode.ToString() }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.velocitycompensationlimit={1}\n", new object[] { profileVar, laserVariable.VelocityCompensationLimit }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.velocitycompensationaggressiveness={1}\n", new object[] { profileVar, laserVariable.VelocityCompensationAggressiveness }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.MarkSpeed={1}\n", new object[] { profileVar, laserVariable.MarkingSpeed }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.JumpSpeed={1}\n", new object[] { profileVar, laserVariable.JumpSpeed }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Power={1}\n", new object[] { profileVar, laserVariable.MarkingPowerPercentage }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.WobbleThickness={1}\n", new object[] { profileVar, laserVariable.WobbleThickness }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.MarkDelay={1}\n", new object[] { profileVar, laserVariable.MarkDelay }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.JumpDelay={1}\n", new object[] { profileVar, laserVariable.JumpDelay }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LaserOnDelay={1}\n", new object[] { profileVar, laserVariable.LaserOnDelay }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LaserOffDelay={1}\n", new object[] { profileVar, laserVariable.LaserOffDelay }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.PolyDelay={1}\n", new object[] { profileVar, laserVariable.PolyDelay }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.LaserPipelineDelay={1}\n", new object[] { profileVar, laserVariable.PipelineDelay }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Frequency={1}\n", new object[] { profileVar, laserVariable.ModulationFrequency }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Dutycycle1={1}\n", new object[] { profileVar, laserVariable.ChannelOneDutyCycle }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Dutycycle2={1}\n", new object[] { profileVar, laserVariable.ChannelTwoDutyCycle }));
				scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.PulseWaveform={1}\n", new object[] { profileVar, laserVariable.PulseWaveform }));
                // This is the image-level flag computed above, not a property of the laser
                // variable, so all profiles receive the same value.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.VariPolyDelayFlag={1}\n", new object[] { profileVar, ToString(varidablePolyFlag) }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.wobbleoverlap={1}\n", new object[] { profileVar, laserVariable.WobbleOverlapPercentage }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.maxradialerror={1}\n", new object[] { profileVar, laserVariable.MaxRadialError }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.breakangle={1}\n", new object[] { profileVar, laserVariable.BreakAngle }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.repeatcount={1}\n", new object[] { profileVar, laserVariable.RepeatCount }));
            }

            // Variable name fix to use the compatible with device script(SMC file)
            const string NumberSequenceCountPostfix = "_Number_";
            // Item variables are named serial name + postfix + running count, e.g. serial "SN"
            // gives SN_FixedText_1, SN_Number_1 and SN_FixedText_2 for items FixedText, Number,
            // FixedText.
            const string FixedLengthTextItemPostfix = "_FixedText_";
            const string NewLineItemPostfix = "_NewLineText_";
            const string UserItemPostfix = "_User_";
            const string DateCodePostfix = "_DateCode_";
            const string TimeCodePostfix = "_TimeCode_";

            // These start values are replaced at the top of each serial number, so counting
            // restarts at 1 for every serial variable.
            Int32 numberSequenceCount = 1;
            Int32 fixedLengthTextItemCount = 1;
            Int32 newLineItemCount = 1;
            Int32 userItemCount = 1;
            Int32 dateCodeCount = 1;
            Int32 timeCodeCount = 1;
            // Each serial number becomes a SerialNumber object with its items created, configured
            // and added in list order. Its storage settings and load or remove state calls follow
            // right after its items.
            foreach (SerialNumber serialNumbers in serialNumberVariables)
            {
                String serialVariableName = serialNumbers.Name;
                // Resetting here keeps item names unique within one serial number only; uniqueness
                // across serial numbers relies on the serial name prefix.
                numberSequenceCount = 1;
                fixedLengthTextItemCount = 1;
                newLineItemCount = 1;
                userItemCount = 1;
                dateCodeCount = 1;
                timeCodeCount = 1;
                // The format string has no placeholders, so this appends a single newline that
                // separates serial blocks.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\n", new object[] { }));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.Create()\n", serialVariableName));
                // Items are added in list order, so the order the device concatenates them in is
                // the order of SerialItemList.
                for (Int32 j = 0; j < serialNumbers.SerialItemList.Count; j++)
                {
                    SerialItem serialItem = serialNumbers.SerialItemList[j];
                    // Each case casts to the concrete item type that matches SerialItemType. A
                    // style not listed here emits nothing but the blank line after the switch.
                    switch (serialItem.SerialItemType)
                    {
                        case SerialItemStyle.FixedText:
                            TextSerialItem text = (TextSerialItem)serialItem;
                            // varName is declared in this first case and reused by later cases,
                            // since all switch sections share one scope.
                            String varName = serialVariableName + FixedLengthTextItemPostfix + fixedLengthTextItemCount.ToString();

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.FixedLengthText()\n", varName));
                            // The text is escaped so quotes, backslashes or line breaks cannot end
                            // the single-quoted string early, e.g. O'Neil is written as O\'Neil.
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Text  = '{1}'\n", new object[] { varName, EscapeScriptString(text.Text) }));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Add({1})\n", new object[] { serialVariableName, varName }));
                            fixedLengthTextItemCount++;
                            break;
                        case SerialItemStyle.UserName:
                            UserSerialItem user = (UserSerialItem)serialItem;
                            varName = serialVariableName + UserItemPostfix + userItemCount.ToString();

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.UserName()\n", varName));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Add({1})\n", new object[] { serialVariableName, varName }));
                            userItemCount++;
                            break;
                        case SerialItemStyle.NewLine:
                            NewLineSerialItem newLine = (NewLineSerialItem)serialItem;
                            varName = serialVariableName + NewLineItemPostfix + newLineItemCount.ToString();

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.NewLine()\n", varName));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Add({1})\n", new object[] { serialVariableName, varName }));
                            newLineItemCount++;
                            break;
                        case SerialItemStyle.Number:
                            NumberSerialItem numberSequence = (NumberSerialItem)serialItem;
                            // A number sequence writes StartValue and Increment first. EndValue
                            // and CurrentValue follow only when enabled, then RepeatCount,
                            // FixedLength, NumberSystem and up to three reset times.
                            varName = serialVariableName + NumberSequenceCountPostfix + numberSequenceCount.ToString();

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequence()\n", varName));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.StartValue = {1}\n", new object[] { varName, numberSequence.StartNumber }));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Increment = {1}\n", new object[] { varName, numberSequence.Increment }));

                            // When the end number is disabled, no EndValue line is written and the
                            // script object keeps whatever default it has.
                            if (numberSequence.IsEndNumberEnabled == true)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.EndValue = {1}\n", new object[] { varName, numberSequence.EndNumber }));
                            }
                            // CurrentValue is only written when enabled, so a disabled current
                            // number leaves the sequence to begin from its own state.
                            if(numberSequence.IsCurrentNumberEnabled == true)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CurrentValue = {1}\n", new object[] { varName, numberSequence.CurrentNumber }));
                            }                            

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.RepeatCount = {1}\n", new object[] { varName, numberSequence.RepeatCount }));
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.FixedLength = {1}\n", new object[] { varName, numberSequence.FixedLength }));
                            // The number system text is the name the ScriptFieldAttribute helper
                            // returns for the representation value, not the enum's ToString.
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.NumberSystem = {1}\n", new object[] { varName, ScriptFieldAttribute.GetName(numberSequence.NumarelRepresentation) }));

                            // Each enabled reset time becomes its own object named after the
                            // sequence, e.g. SN_Number_1_ResetTime1, with hour, minute and second
                            // set. It is attached to the sequence before the sequence is added to
                            // the serial number.
                            if (numberSequence.ResetTime1.IsEnabled == true)
                            {
                                string resetVarName = varName + "_ResetTime1";
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequenceResetTime()\n", resetVarName));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hour = {1}\n", new object[] { resetVarName, numberSequence.ResetTime1.Hour }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Minute = {1}\n", new object[] { resetVarName, numberSequence.ResetTime1.Minute }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Second = {1}\n", new object[] { resetVarName, numberSequence.ResetTime1.Second }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ResetTime1 = {1}\n", new object[] { varName, resetVarName }));
                            }

                            if (numberSequence.ResetTime2.IsEnabled == true)
                            {
                                string resetVarName = varName + "_ResetTime2";
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequenceResetTime()\n", resetVarName));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hour = {1}\n", new object[] { resetVarName, numberSequence.ResetTime2.Hour }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Minute = {1}\n", new object[] { resetVarName, numberSequence.ResetTime2.Minute }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Second = {1}\n", new object[] { resetVarName, numberSequence.ResetTime2.Second }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ResetTime2 = {1}\n", new object[] { varName, resetVarName }));
                            }

                            if (numberSequence.ResetTime3.IsEnabled == true)
                            {
                                string resetVarName = varName + "_ResetTime3";
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.NumberSequenceResetTime()\n", resetVarName));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Hour = {1}\n", new object[] { resetVarName, numberSequence.ResetTime3.Hour }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Minute = {1}\n", new object[] { resetVarName, numberSequence.ResetTime3.Minute }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Second = {1}\n", new object[] { resetVarName, numberSequence.ResetTime3.Second }));
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ResetTime3 = {1}\n", new object[] { varName, resetVarName }));
                            }

                            // The sequence is added only after all its properties and reset times
                            // are set.
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Add({1})\n", new object[] { serialVariableName, varName }));
                            numberSequenceCount++;

                            break;
                        case SerialItemStyle.DateCode:
                            DateSerialItem dateItem = (DateSerialItem)serialItem;
                            varName = serialVariableName + DateCodePostfix + dateCodeCount.ToString();
                            // With UseCurrentDate the constructor takes no arguments; otherwise
                            // the stored year, month and day are passed, e.g. DateCode(2024,3,9)
                            // for year 2024, month 3, day 9.
                            if (dateItem.UseCurrentDate == true)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.DateCode()\n", varName));
                            }
                            else
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.DateCode({1},{2},{3})\n", new object[] { varName, dateItem.Year, dateItem.Month, dateItem.Day }));
                            }

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CodeFormat = '{1}'\n", new object[] { varName, EscapeScriptString(dateItem.CodeFormat) }));
                            // Only positive increments produce an Adjust call, so zero or negative
                            // increments are dropped and not emitted.
                            if (dateItem.IncrementYears > 0)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AdjustYear({1})\n", new object[] { varName, dateItem.IncrementYears }));
                            }
                            if (dateItem.IncrementMonths > 0)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AdjustMonth({1})\n", new object[] { varName, dateItem.IncrementMonths }));
                            }
                            if (dateItem.IncrementDays > 0)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AdjustDay({1})\n", new object[] { varName, dateItem.IncrementDays }));
                            }
                            if (dateItem.IncrementWeeks > 0)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AdjustWeek({1})\n", new object[] { varName, dateItem.IncrementWeeks }));
                            }

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Add({1})\n", new object[] { serialVariableName, varName }));
                            dateCodeCount++;
                            break;
                        case SerialItemStyle.TimeCode:
                            TimeSerialItem timeItem = (TimeSerialItem)serialItem;
                            varName = serialVariableName + TimeCodePostfix + timeCodeCount.ToString();

                            // Time codes follow the date pattern: the current time when
                            // UseCurrentTime is set, otherwise hour, minute and second as
                            // constructor arguments.
                            if (timeItem.UseCurrentTime == true)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.TimeCode()\n", varName));
                            }
                            else
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = SerialNumber.TimeCode({1},{2},{3})\n", new object[] { varName, timeItem.Hour, timeItem.Minute, timeItem.Second }));
                            }

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CodeFormat = '{1}'\n", new object[] { varName, EscapeScriptString(timeItem.CodeFormat) }));
                            // As with dates, only increments above zero are written; zero and
                            // negatives produce no AdjustHour, AdjustMinute or AdjustSecond line.
                            if (timeItem.IncrementHours > 0)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AdjustHour({1})\n", new object[] { varName, timeItem.IncrementHours }));
                            }
                            if (timeItem.IncrementMinutes > 0)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AdjustMinute({1})\n", new object[] { varName, timeItem.IncrementMinutes }));
                            }
                            if (timeItem.IncrementSeconds > 0)
                            {
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.AdjustSecond({1})\n", new object[] { varName, timeItem.IncrementSeconds }));
                            }

                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.Add({1})\n", new object[] { serialVariableName, varName }));
                            timeCodeCount++;
                            break;
                    }



                    // A blank line follows every item, whatever its style, keeping each item's
                    // block separated in the script.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\n", new object[] {}));
                }

                //saving scan document name as file name prefix
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "SerialNumber.Settings.FileNamePrefix ='{0}'\n", EscapeScriptString(scanDocumentName)));
                // These Settings lines sit inside the serial loop, so they are written again for
                // every serial number; with no serial numbers they are not written at all.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "SerialNumber.Settings.ExpiryTime = {0}\n", serailNumberStateSaveDataExpirationTime));
                // When state is saved and reused, the script tries to load the stored state and
                // only advances it with CreateNextState if loading returned true. Otherwise any
                // stored state for this serial is removed.
                if (isSaveAndUseSerailNumberState == true)
                {
                    string successVar = "serialNumberLoadingSuccess";
                    // successVar is declared local in the script, so each serial number's loading
                    // block gets its own result variable.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "local {0} = SerialNumber.LoadState({1})\n if {2} == true then\n {3}.CreateNextState()\n end \n", new object[] { successVar, serialVariableName, successVar, serialVariableName }));
                }
                else
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "SerialNumber.RemoveState({0})\n", serialVariableName));
                }
            }

            // Dynamic shape setup runs after serial numbers are declared, so anything it emits can
            // refer to them.
            InitializeDynamicShapes(scanningImages, scriptBuilder);

            // Fonts to tables
            CreateFontTables(Job, embeddedFonts);

            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\n", new object[] { }));

			// The marking and align tables start empty; their functions are attached to them by
			// the function definitions that follow.
			scriptBuilder.Append("marking_3D25B8D50A61 = {}\n");
			scriptBuilder.Append("align_3D25B8D50A61 = {}\n");
			scriptBuilder.Append("align_3D25B8D50A61.images = {}\n");

			//Initialise a variable for the current laser profile
			scriptBuilder.Append("laserProcess = nil\n");

			//Copy each bounds info into align_3D25B8D50A61.images
			for(int i = 0; i < scanningImages.Count; i++)
			{
				ScanningImage scanningImage = scanningImages[i];
                IxtadorRectangle bounds = scanningImage.BoundingBox;
                // A lower-left X equal to float.MaxValue is treated as having no bounds, and the
                // image gets a zero-sized box instead of its bounding values.
                if (bounds.LowerLeftPoint.X < float.MaxValue)
				{
					// Box entries use the image's zero-based list index as key, matching the ids
					// scanimage receives, e.g. image 2 gives images[2] = {llcX=..., llcY=...,
					// width=..., height=...}.
					scriptBuilder.Append("align_3D25B8D50A61.images[" 
						+ i.ToString() + "] = {llcX=" + bounds.LowerLeftPoint.X.ToString(CultureInfo.InvariantCulture)
						+ ", llcY=" + bounds.LowerLeftPoint.Y.ToString(CultureInfo.InvariantCulture)
						+ ", width=" + bounds.Width.ToString(CultureInfo.InvariantCulture) + ", height=" 
						+ bounds.Height.ToString(CultureInfo.InvariantCulture) + "}\n");
				}
				else
				{
					scriptBuilder.Append("align_3D25B8D50A61.images[" + i.ToString() + "] = {llcX=0, llcY=0, width=0, height=0}\n");
				}
			}

            //Add align function
            scriptBuilder.Append("function align_3D25B8D50A61.scanimage(id)\n");
			// count stays 1 unless a dry run profile is active, in which case the box is traced
			// repeatcount times.
			scriptBuilder.Append("local count = 1\n");
			scriptBuilder.Append("if dryRunProfile ~= nil then\n");
			scriptBuilder.Append("count = dryRunProfile.repeatcount\n");
			scriptBuilder.Append("end\n");
			scriptBuilder.Append("for i=1, count do\n");
			// State is pushed and popped around each repeat here, whereas scanall below pushes
			// once around the whole loop.
			scriptBuilder.Append("image.pushstate()\n");
            scriptBuilder.Append("align_3D25B8D50A61.scanvectorimage(id)\n");
			scriptBuilder.Append("image.popstate()\n");
            scriptBuilder.Append("end\n");
			scriptBuilder.Append("end\n");			

            //Add align all function            
            scriptBuilder.Append("function align_3D25B8D50A61.scanall()\n");
			scriptBuilder.Append("local count = 1\n");
			scriptBuilder.Append("if dryRunProfile ~= nil then\n");
			scriptBuilder.Append("count = dryRunProfile.repeatcount\n");
			scriptBuilder.Append("end\n");
			// The all-images align pass traces every image box once per repeat, with one push and
			// pop around the entire run.
			scriptBuilder.Append("image.pushstate()\n");
			scriptBuilder.Append("for i=1, count do\n");
			for(int i = 0; i < scanningImages.Count; i++)
			{
				// Ids are written as literals, so the loop produces one call per image, e.g. three
				// images give calls with 0, 1 and 2.
				scriptBuilder.Append("align_3D25B8D50A61.scanvectorimage("+i.ToString()+")\n");
			}
			scriptBuilder.Append("end\n");
			scriptBuilder.Append("image.popstate()\n");
			scriptBuilder.Append("end\n");

			//Add align helper funciton
			scriptBuilder.Append("function align_3D25B8D50A61.scanvectorimage(id)\n");
			// The helper only draws the stored box for the id; it does not scan the image's
			// shapes.
			scriptBuilder.Append("image.box(align_3D25B8D50A61.images[id].llcX, align_3D25B8D50A61.images[id].llcY, align_3D25B8D50A61.images[id].width, align_3D25B8D50A61.images[id].height)\n");
			scriptBuilder.Append("end\n");

			//Define some dry run mode functions
			scriptBuilder.Append("currentLaserState = nil\n");			
			// These globals hold the saved laser state and the active dry run profile between the
			// enable and disable calls.
			scriptBuilder.Append("dryRunProfile = nil\n");
			scriptBuilder.Append("function System.enabledryrunmode(dryrunLaserProfile, dryrunModeDiscryptor)\n");
			// The current laser profile is saved first so disabledryrunmode can restore it
			// afterwards.
			scriptBuilder.Append("currentLaserState = Laser.getcurrentlaserprofile()\n");			
			scriptBuilder.Append("if dryrunLaserProfile ~= nil then\n");
			// A nil profile leaves the laser settings unchanged and dryRunProfile stays nil, so
			// the align functions repeat only once.
			scriptBuilder.Append("Laser.ApplyProfile(dryrunLaserProfile)\n");
			scriptBuilder.Append("dryRunProfile = dryrunLaserProfile\n");
			scriptBuilder.Append("end\n");
			
			// The beam is switched off and the pointer on, so the align pass shows the box
			// outlines without marking.
			scriptBuilder.Append("laser.BeamOff()\n");
			scriptBuilder.Append("laser.PointerEnable()\n");
			
			//Set dryrun mode to :align
			scriptBuilder.Append("laserProcess = align_3D25B8D50A61\n");
			// laserProcess now points at the align table, so the global scanall and scanimage
			// wrappers trace boxes instead of marking.
			scriptBuilder.Append("System.dryrunMode = DryRunMode.align\n");
			scriptBuilder.Append("end\n");
			
			scriptBuilder.Append("function System.disabledryrunmode()\n");
			// Clearing dryRunProfile returns the align repeat count to 1 for any later use.
			scriptBuilder.Append("dryRunProfile = nil\n");
			scriptBuilder.Append("if currentLaserState ~= nil then\n");
			// The saved profile is applied only when one was saved, and the saved state is then
			// cleared so it is not reapplied later.
			scriptBuilder.Append("Laser.ApplyProfile(currentLaserState)\n");			
			scriptBuilder.Append("currentLaserState = nil\n");
			scriptBuilder.Append("end\n");
			scriptBuilder.Append("laser.PointerDisable()\n");
			
			//Reset dryrun mode to :marking
			scriptBuilder.Append("System.dryrunMode = DryRunMode.marking\n");
			// laserProcess goes back to the marking table, so the wrappers mark again.
			scriptBuilder.Append("laserProcess = marking_3D25B8D50A61\n");
			scriptBuilder.Append("end\n");

			// The offset just before the marking selection line is saved; the per-image scan
			// functions are inserted here once they are built.
			int cacheLoc = scriptBuilder.Length;
            // Marking is the default process when the script loads, until dry run mode is enabled.
            scriptBuilder.Append("laserProcess = marking_3D25B8D50A61\n");

            // Build a wrapper for scanall and scanimage
            scriptBuilder.Append("function scanall()\nlaserProcess.scanall()\nend\n");
            // The wrappers look up laserProcess each time they run, so switching it at runtime
            // redirects every later scanall or scanimage call.
            scriptBuilder.Append("function scanimage(id)\nlaserProcess.scanimage(id)\nend\n");

            // Build the scanall function
            scriptBuilder.Append("function marking_3D25B8D50A61.scanall()\n");
            // scanall marks images in list order by calling the dispatcher with each index.
            for (int i = 0; i < scanningImages.Count; i++)
            {
                scriptBuilder.Append("marking_3D25B8D50A61.scanimage(" + i.ToString() + ")\n");
            }
            scriptBuilder.Append("end\n");

            // Per-image function bodies are kept apart so the dispatcher can be written in one
            // pass and the bodies placed elsewhere in the script.
            StringBuilder scanImageFunctions = new StringBuilder();
            String scanimageFunctionNamePrefix = "marking_3D25B8D50A61.scanimage_";

            // Build the master scanimage function
            scriptBuilder.Append("function marking_3D25B8D50A61.scanimage(id)\n");
            // The dispatcher pushes image state before the chosen image runs and pops it
            // afterwards, so a per-image setunits does not leak into later calls.
            scriptBuilder.Append("image.pushstate()\n");

            // Each image adds one branch to an if/elseif chain, e.g. two images give "if id==0
            // then ... elseif id==1 then ... else error(...) end".
            for (int i = 0; i < scanningImages.Count; i++)
            {
                ScanningImage scanningImage = scanningImages[i];
                // The shared jobLaserParameters field is cleared before each image is processed,
                // so no value from the previous image is held when its shapes are added.
                jobLaserParameters = null;

                // The first image opens the chain with if and every later one continues it with
                // elseif.
                if (i == 0)
                {
                    scriptBuilder.Append("if id==" + i.ToString(CultureInfo.InvariantCulture) + " then\n");
                }
                else
                {
                    scriptBuilder.Append("elseif id==" + i.ToString(CultureInfo.InvariantCulture) + " then\n");
                }

                string vectorImageName = scanningImages[i].Name;
                //this is the scanimage function for the selected image
                string functionName = scanimageFunctionNamePrefix + vectorImageName;
                // The branch only calls the image's own function, whose name is the prefix plus
                // the image name.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}()\n", functionName));

                // The matching function definition goes into the separate builder, not the main
                // script.
                scanImageFunctions.Append(string.Format(CultureInfo.InvariantCulture, "function {0}()\n", functionName));
                //> set script's Unit to current script image.
                switch (scanningImage.DistanceUnitType)
                {
                    case DistanceUnit.Inches:
                        scanImageFunctions.Append("setunits(units.inches)\n");
                        break;
                    case DistanceUnit.Millimeters:
                        scanImageFunctions.Append("setunits(units.millimeters)\n");
                        break;
                    // Other unit types emit no setunits line, so the unit already in effect when
                    // the function runs is kept.
                    default:
                        break;
                }
                // This runs before the shapes are added, so the adjustment uses this image's
                // distance unit.
                ModifyMinimumDistanceUnitAccordingToImageUnit(scanningImage.DistanceUnitType);
                IList<String> serialNumberNames = new List<String>();
                // AddScanningShapes writes the image's shape calls into the function body and
                // collects the serial number names its shapes use into serialNumberNames.
                AddScanningShapes(scanningImage, Job, scanImageFunctions, streamedImages, laserVariables, serialNumberNames);

                // append to the bottom of image
                IList<String> uniqueSerialNumberVars = new List<String>();
                // Duplicates are removed while keeping first-seen order, e.g. A, B, A becomes A,
                // B, so each serial number advances once per image scan.
                for (int sn = 0; sn < serialNumberNames.Count; sn++)
                {
                    string serialNumberName = serialNumberNames[sn];
                    if (!uniqueSerialNumberVars.Contains(serialNumberName))
                    {
                        uniqueSerialNumberVars.Add(serialNumberName);
                    }

                }
                // After the shapes, each serial number used by the image is saved (when state
                // saving is on) and then moved to its next state.
                for (int sn = 0; sn < uniqueSerialNumberVars.Count; sn++)
                {
                    string serialNumberName = uniqueSerialNumberVars[sn];
                    if (isSaveAndUseSerailNumberState == true)
                    {
                        scanImageFunctions.Append(string.Format(CultureInfo.InvariantCulture, "SerialNumber.SaveState({0})\n", serialNumberName));
                    }
                    // CreateNextState is written whether or not state saving is on, so counters
                    // advance after every scan of the image.
                    scanImageFunctions.Append(string.Format(CultureInfo.InvariantCulture, "{0}.CreateNextState()\n", serialNumberName));
                }

                scanImageFunctions.Append("end\n");
            }
            // With no images no if branch was opened, so the else and end must be left out to keep
            // the script valid; the dispatcher then just pushes and pops state.
            if (scanningImages.Count > 0)
            {
                // An unknown id raises a script error instead of silently doing nothing.
                scriptBuilder.Append("else\nerror('Specified image could not be found.', 2)\nend\n");
            }
            scriptBuilder.Append("image.popstate()\n");
            scriptBuilder.Append("end\n");

            //Add align and marking job to the marking script
            scriptBuilder.Insert(cacheLoc, scanImageFunctions.ToString());

            // These two helpers append further script after the splice, so the saved offset was
            // still valid when the insert ran.
            AppendSmdSettings(scriptBuilder, traceAligneParameters);
            BuiltInFunctionByTextScript(scriptBuilder);

            // Caller-supplied script chunks are added to the job separately from the generated
            // module.
            Job.AddScripts(scripts);
            // The whole generated text becomes a single chunk stored under ScriptModuleName.
            Job.ScriptModules = new ScanningScriptChunk(ScriptModuleName, scriptBuilder.ToString());

            return Job;
        }

        /// <summary>
        /// Escapes a value so that it can be placed inside a single quoted script string.
        /// </summary>
        private static string EscapeScriptString(string value)
        {
            // A null value is returned as null; when formatted into a script line it yields empty
            // text between the quotes.
            if (value == null)
            {
                return value;
            }
            // Backslashes are doubled first so the backslashes added by the later replacements are
            // not doubled again, e.g. a\b'c becomes a\\b\'c, and a line break becomes the two
            // characters \n.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }
        #endregion
    }

}
