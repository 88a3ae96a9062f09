/*
 * Builds script text and vector images for the scan command sets of a ScanningImage, as part of
 * JobDataCreator. For each set it chooses one of three outputs: a dynamic-shape image, a streamed
 * image registered in streamedImages and started with IO.PreloadStreamingVectorImageAndExecute, or
 * a BinaryVectorImage added to jobData.VectorImages and started with scanvectorimage. Sets that
 * repeat are wrapped in a Lua-style for loop. AddScanningShapes can also split a single hatch
 * command with several patterns into one set per pattern, each with that pattern's laser settings,
 * all inside one shared repeat loop. Image setup reads the instance field jobLaserParameters, and
 * IsGapZero compares against the stored lastPointX and lastPointY.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Reflection;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.LightningII.Job;

namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
    internal partial class JobDataCreator
    {
        #region 贴片机激光参数
        /// <summary>
        /// 添加激光参数设置
        /// </summary>
        /// <param name="scriptBuilder"></param>
        /// <param name="traceAligneParameter"></param>
        private void AppendSmdSettings(StringBuilder scriptBuilder, LaserParameters traceAligneParameter)
        {
            // Writes a script function GetDryrunLaserProfile that builds a laser profile in
            // millimeters, radians and microseconds and fills it from the passed parameters.
            // InvariantCulture keeps float values such as 1.5 in dot form rather than "1,5" on
            // comma-decimal systems. Each line starts with "\n" so the function begins on its own
            // line. The closing "end\n" leaves the builder at the start of a fresh line for
            // whatever is appended next.
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nfunction GetDryrunLaserProfile()"));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlocal laserVar = Laser.CreateProfile(Units.Millimeters, AngleUnits.Radians, TimeUnits.MicroSeconds)"));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.MarkSpeed = {0}", traceAligneParameter.MarkingSpeed));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.JumpSpeed = {0}", traceAligneParameter.JumpSpeed));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.MarkDelay = {0}", traceAligneParameter.MarkDelay));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.JumpDelay = {0}", traceAligneParameter.JumpDelay));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.LaserOnDelay = {0}", traceAligneParameter.LaserOnDelay));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.LaserOffDelay = {0}", traceAligneParameter.LaserOffDelay));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.PolyDelay = {0}", traceAligneParameter.PolyDelay));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.LaserPipelineDelay = {0}", traceAligneParameter.PipelineDelay));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nlaserVar.RepeatCount = {0}", traceAligneParameter.RepeatCount));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nreturn laserVar"));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture, "\nend\n"));
        }
        #endregion

        #region 原始算法
        /// <summary>
        /// Walks the command sets in order and appends one script step per set. Unlike
        /// AddScanningShapes it never splits hatch patterns, so here the index of a set equals its
        /// position in ScanCommandSets.
        /// </summary>
        private void AddScanningShapes_Original(ScanningImage scanningImage, JobData jobData, StringBuilder scriptBuilder, Dictionary<int, StreamedVectorImage> streamedImages, IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
        {
            // The count is taken once so that i == scanCommandSetCount - 1 can mark the final set
            // for CreateVectorImage.
            int scanCommandSetCount = scanningImage.ScanCommandSets.Count();

            for (int i = 0; i < scanCommandSetCount; i++)
            {
                ScanCommandSet scanningShapes = scanningImage.ScanCommandSets.ElementAt(i);

                // When this returns an image, the image is only added to the job and no
                // scanvectorimage line is appended here; the call receives scriptBuilder itself.
                BinaryVectorImage vectorImageForDynamicShapes = CreateVectorImageForDynamicShapes(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled, scriptBuilder, jobData, laserVariables, serializationVariableNameList);
                if (vectorImageForDynamicShapes != null)
                {
                    jobData.VectorImages.Add(vectorImageForDynamicShapes);
                }
                else
                {
                    // Repeating sets get a for loop whose upper bound comes from
                    // GetRepeatCountString. That bound is a plain number, a variable's RepeatCount
                    // expression, or -1.
                    if (HasRepeatCountGreaterThanOne(scanningShapes, laserVariables))
                    {
                        bool addStreamedData = false;

                        if (scanningImage.IsStreamed)
                        {
                            StreamedVectorImage streamedVectorImage = CreateStreamedVectorImage(scanningImage, scanningShapes, scanningImage.DistanceUnitType);
                            // Streaming is used only when the exported data is longer than 32768.
                            // A null result, or data of 32768 or less, leaves addStreamedData
                            // false, and the set falls through to an ordinary binary image.
                            if (streamedVectorImage != null && streamedVectorImage.StreamedData.Length > 32768) // don't use streaming if it is not needed, a simple preload will work
                            {
                                // Dictionary.Add throws if an image with the same Id is already
                                // registered, so each streamed image needs its own Id.
                                streamedImages.Add(streamedVectorImage.Id, streamedVectorImage);
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do IO.PreloadStreamingVectorImageAndExecute({1}) end\n", GetRepeatCountString(scanningShapes, laserVariables), streamedVectorImage.Id));
                                addStreamedData = true;
                            }
                        }

                        if (!addStreamedData)
                        {
                            // The flag is true only for the last set. For example, with 3 sets
                            // only i = 2 passes true on to AddShapesToVectorImage.
                            BinaryVectorImage vectorImage = CreateVectorImage(scanningImage, scanningShapes, laserVariables, scanningImage.VariablePolyDelayEnabled, i == scanCommandSetCount - 1);
                            jobData.VectorImages.Add(vectorImage);
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do scanvectorimage({1}) end\n", GetRepeatCountString(scanningShapes, laserVariables), vectorImage.Id));
                        }
                    }
                    else
                    {
                        bool addSteramedData = false;

                        if (scanningImage.IsStreamed)
                        {
                            StreamedVectorImage streamedVectorImage = CreateStreamedVectorImage(scanningImage, scanningShapes, scanningImage.DistanceUnitType);
                            if (streamedVectorImage != null && streamedVectorImage.StreamedData.Length > 32768) // don't use streaming if it is not needed, a simple preload will work
                            {
                                streamedImages.Add(streamedVectorImage.Id, streamedVectorImage);
                                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "IO.PreloadStreamingVectorImageAndExecute({0})\n", streamedVectorImage.Id));
                                addSteramedData = true;
                            }
                        }

                        if (!addSteramedData)
                        {
                            BinaryVectorImage vectorImage = CreateVectorImage(scanningImage, scanningShapes, laserVariables, scanningImage.VariablePolyDelayEnabled, i == scanCommandSetCount - 1);
                            jobData.VectorImages.Add(vectorImage);
                            // The same output as the repeated case but without a loop, for example
                            // "scanvectorimage(12)" followed by a newline.
                            scriptBuilder.Append("scanvectorimage(");
                            scriptBuilder.Append(vectorImage.Id);
                            scriptBuilder.Append(")\n");
                        }
                    }
                }
            }
        }
        #endregion

        #region 修改算法
        /// <summary>
        /// Same per-set handling as AddScanningShapes_Original, except that a set holding one hatch
        /// command with patterns that carry laser settings is split into one set per pattern. Those
        /// sets are emitted inside a single loop that uses the original set's repeat count.
        /// </summary>
        private void AddScanningShapes(ScanningImage scanningImage, JobData jobData, StringBuilder scriptBuilder, Dictionary<int, StreamedVectorImage> streamedImages, IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
        {
            int orginalCommandSetCount = scanningImage.ScanCommandSets.Count();
            // scanCommandSetCount grows by the extra sets of each split, while index counts every
            // emitted set, split ones included.
            int scanCommandSetCount = orginalCommandSetCount;
            // Index of the next emitted set, counting every split set as its own entry.
            int index = 0;

            for (int i = 0; i < orginalCommandSetCount; i++)
            {
                ScanCommandSet scanningShapes = scanningImage.ScanCommandSets.ElementAt(i);

                // An empty list means the set is not split and is handled as-is in the else
                // branch.
                var hatchShapeScanCommandSetList = CreateHatchShapeScanCommandSets(scanningShapes);
                if (hatchShapeScanCommandSetList.Count > 0)
                {
                    string repeatCountString = GetRepeatCountString(scanningShapes, laserVariables);
                    // For example, with 3 original sets where the first splits into 4, the count
                    // becomes 3 + 3 = 6 and the indices run 0 to 5. Because later splits are only
                    // added as they are reached, an earlier set can see a smaller count. Its index
                    // is still below count - 1, so only the final emitted set gets the last-set
                    // flag.
                    scanCommandSetCount += hatchShapeScanCommandSetList.Count - 1;
                    // This outer loop repeats all split sets together. Each split set also carries
                    // its pattern's own RepeatCount, which can add an inner loop. For example, an
                    // outer count of 2 and a pattern count of 3 scan that pattern 6 times. This
                    // call skips the check done by HasRepeatCountGreaterThanOne, so a VariableName
                    // with no matching variable writes -1 here.
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do \n", GetRepeatCountString(scanningShapes, laserVariables)));
                    for (int j = 0; j < hatchShapeScanCommandSetList.Count; j++)
                    {
                        var hatchShapeScanCommandSet = hatchShapeScanCommandSetList.ElementAt(j);
                        AddScanningShapesEx(scanningImage, hatchShapeScanCommandSet, index, scanCommandSetCount, jobData, scriptBuilder, streamedImages, laserVariables, serializationVariableNameList);
                        index++;
                    }
                    // Closes the loop opened above, after every split set has written its lines.
                    scriptBuilder.Append("end\n");
                }
                else
                {
                    // Sets that are not split still advance index, so the last-set test in
                    // AddScanningShapesEx stays aligned with the emitted order.
                    AddScanningShapesEx(scanningImage, scanningShapes, index, scanCommandSetCount, jobData, scriptBuilder, streamedImages, laserVariables, serializationVariableNameList);
                    index++;
                }
            }
        }

        /// <summary>
        /// Emits one command set using the same three-way choice as the original loop body.
        /// commandSetIndex and commandSetCount come from the caller because splitting means they no
        /// longer match positions in ScanCommandSets.
        /// </summary>
        private void AddScanningShapesEx(ScanningImage scanningImage, ScanCommandSet scanCommandSet, int commandSetIndex, int commandSetCount, JobData jobData, StringBuilder scriptBuilder, Dictionary<int, StreamedVectorImage> streamedImages, IEnumerable<LaserVariable> laserVariables, IList<string> serializationVariableNameList)
        {
            BinaryVectorImage vectorImageForDynamicShapes = 
                CreateVectorImageForDynamicShapes(scanningImage, scanCommandSet, scanningImage.VariablePolyDelayEnabled, scriptBuilder, jobData, laserVariables, serializationVariableNameList);
            if (vectorImageForDynamicShapes != null)
            {
                jobData.VectorImages.Add(vectorImageForDynamicShapes);
            }
            else
            {
                if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                {
                    bool addStreamedData = false;
                    if (scanningImage.IsStreamed)
                    {
                        StreamedVectorImage streamedVectorImage = CreateStreamedVectorImage(scanningImage, scanCommandSet, scanningImage.DistanceUnitType);
                        // The same 32768 threshold as the original path: a null export, or one
                        // that is not longer, produces a binary image instead.
                        if (streamedVectorImage != null && streamedVectorImage.StreamedData.Length > 32768) // don't use streaming if it is not needed, a simple preload will work
                        {
                            streamedImages.Add(streamedVectorImage.Id, streamedVectorImage);
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do IO.PreloadStreamingVectorImageAndExecute({1}) end\n", GetRepeatCountString(scanCommandSet, laserVariables), streamedVectorImage.Id));
                            addStreamedData = true;
                        }
                    }
                    if (!addStreamedData)
                    {
                        // The set is the last one only when its emitted index is commandSetCount -
                        // 1, as counted by AddScanningShapes.
                        BinaryVectorImage vectorImage = CreateVectorImage(scanningImage, scanCommandSet, laserVariables, scanningImage.VariablePolyDelayEnabled, commandSetIndex == commandSetCount - 1);
                        jobData.VectorImages.Add(vectorImage);
                        scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "for index=1,{0} do scanvectorimage({1}) end\n", GetRepeatCountString(scanCommandSet, laserVariables), vectorImage.Id));
                    }
                }
                else
                {
                    bool addSteramedData = false;
                    if (scanningImage.IsStreamed)
                    {
                        StreamedVectorImage streamedVectorImage = CreateStreamedVectorImage(scanningImage, scanCommandSet, scanningImage.DistanceUnitType);
                        if (streamedVectorImage != null && streamedVectorImage.StreamedData.Length > 32768) // don't use streaming if it is not needed, a simple preload will work
                        {
                            streamedImages.Add(streamedVectorImage.Id, streamedVectorImage);
                            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "IO.PreloadStreamingVectorImageAndExecute({0})\n", streamedVectorImage.Id));
                            addSteramedData = true;
                        }
                    }
                    if (!addSteramedData)
                    {
                        BinaryVectorImage vectorImage = CreateVectorImage(scanningImage, scanCommandSet, laserVariables, scanningImage.VariablePolyDelayEnabled, commandSetIndex == commandSetCount - 1);
                        jobData.VectorImages.Add(vectorImage);
                        scriptBuilder.Append("scanvectorimage(");
                        scriptBuilder.Append(vectorImage.Id);
                        scriptBuilder.Append(")\n");
                    }
                }
            }
        }

        /// <summary>
        /// Returns one new set per hatch pattern. It returns an empty list unless the set holds
        /// exactly one command, that command is a Hatch, and at least one pattern has
        /// LaserParameters. A single hatch with just one such pattern still returns a list of one,
        /// so the caller wraps it in a loop.
        /// </summary>
        private List<ScanCommandSet> CreateHatchShapeScanCommandSets(ScanCommandSet scanCommandSet)
        {
            var scanCommandSetList = new List<ScanCommandSet>();
            if (scanCommandSet.ScanCommands.Count == 1)
            {
                ScanCommand scanCommand = scanCommandSet.ScanCommands[0];
                if (scanCommand.ScanCommandType == ScanCommandType.Hatch)
                {
                    // The cast relies on the Hatch type check above.
                    var hatchPatternList = ((HatchShapeScanCommand)scanCommand).HatchPatternList;

                    if (CheckValiedLasterParamsExist(hatchPatternList))
                    {
                        foreach (var hatchPattern in hatchPatternList)
                        {
                            // new one hatch shape
                            HatchShapeScanCommand hatchShapeScanCommand = new HatchShapeScanCommand();

                            List<HatchPattern> hatchPatternList2 = new List<HatchPattern>();
                            // Each new command gets a clone of one pattern, so changes made to a
                            // split command do not reach the pattern list of the source command.
                            hatchPatternList2.Add(hatchPattern.Clone());

                            hatchShapeScanCommand.AddPatterns(hatchPatternList2);
                            // Every split command receives the source's boundary shapes,
                            // segmentation error and Z offset, so each pattern fills the same
                            // outline at the same height.
                            hatchShapeScanCommand.AddBoundaryShapes(((HatchShapeScanCommand)scanCommand).BoundaryShapeList);
                            hatchShapeScanCommand.MaximumSegmentationError = ((HatchShapeScanCommand)scanCommand).MaximumSegmentationError;
                            hatchShapeScanCommand.ZOffset = ((HatchShapeScanCommand)scanCommand).ZOffset;

                            // The copy starts from the source set's settings, including
                            // VariableName, which the lines below never overwrite.
                            ScanCommandSet newScanCommandSet = GetScanCommandSetCopy(scanCommandSet);
                            // A pattern's own parameters replace every copied laser setting,
                            // RepeatCount included.
                            if (hatchPattern.LaserParameters != null)
                            {
                                newScanCommandSet.BreakAngle = hatchPattern.LaserParameters.BreakAngle;
                                newScanCommandSet.ChannelOneDutyCycle = hatchPattern.LaserParameters.ChannelOneDutyCycle;
                                newScanCommandSet.ChannelTwoDutyCycle = hatchPattern.LaserParameters.ChannelTwoDutyCycle;
                                newScanCommandSet.JumpDelay = hatchPattern.LaserParameters.JumpDelay;
                                newScanCommandSet.JumpSpeed = hatchPattern.LaserParameters.JumpSpeed;
                                newScanCommandSet.LaserOffDelay = hatchPattern.LaserParameters.LaserOffDelay;
                                newScanCommandSet.LaserOnDelay = hatchPattern.LaserParameters.LaserOnDelay;
                                newScanCommandSet.MarkDelay = hatchPattern.LaserParameters.MarkDelay;
                                newScanCommandSet.MarkingPowerPercentage = hatchPattern.LaserParameters.MarkingPowerPercentage;
                                newScanCommandSet.MarkingSpeed = hatchPattern.LaserParameters.MarkingSpeed;
                                newScanCommandSet.MaxRadialError = hatchPattern.LaserParameters.MaxRadialError;
                                newScanCommandSet.ModulationFrequency = hatchPattern.LaserParameters.ModulationFrequency;
                                newScanCommandSet.PipelineDelay = hatchPattern.LaserParameters.PipelineDelay;
                                newScanCommandSet.PolyDelay = hatchPattern.LaserParameters.PolyDelay;
                                newScanCommandSet.PulseWaveform = hatchPattern.LaserParameters.PulseWaveform;
                                newScanCommandSet.RepeatCount = hatchPattern.LaserParameters.RepeatCount;
                                newScanCommandSet.VelocityCompensationAggressiveness = hatchPattern.LaserParameters.VelocityCompensationAggressiveness;
                                newScanCommandSet.VelocityCompensationLimit = hatchPattern.LaserParameters.VelocityCompensationLimit;
                                newScanCommandSet.VelocityCompensationMode = hatchPattern.LaserParameters.VelocityCompensationMode;
                                newScanCommandSet.WobbleOverlapPercentage = hatchPattern.LaserParameters.WobbleOverlapPercentage;
                                newScanCommandSet.WobbleThickness = hatchPattern.LaserParameters.WobbleThickness;
                            }
                            else
                            {
                                // 填充时原始模板不设置参数，替换Pattern读取的参数为空，导致打标异常
                                newScanCommandSet.RepeatCount = 1;
                            }

                            // Each new set holds only the one hatch command built above.
                            newScanCommandSet.AddScanningCommands(hatchShapeScanCommand);

                            scanCommandSetList.Add(newScanCommandSet);
                        }
                    }
                }
            }

            return scanCommandSetList;
        }

        /// <summary>
        /// Copies the laser settings and VariableName but no scan commands, so callers add commands
        /// themselves. A null source gives a set with default values.
        /// </summary>
        private ScanCommandSet GetScanCommandSetCopy(ScanCommandSet sourceScanCommandSet)
        {
            ScanCommandSet scanCommandSet = new ScanCommandSet();

            if (sourceScanCommandSet != null)
            {
                scanCommandSet.BreakAngle = sourceScanCommandSet.BreakAngle;
                scanCommandSet.ChannelOneDutyCycle = sourceScanCommandSet.ChannelOneDutyCycle;
                scanCommandSet.ChannelTwoDutyCycle = sourceScanCommandSet.ChannelTwoDutyCycle;
                scanCommandSet.JumpDelay = sourceScanCommandSet.JumpDelay;
                scanCommandSet.JumpSpeed = sourceScanCommandSet.JumpSpeed;
                scanCommandSet.LaserOffDelay = sourceScanCommandSet.LaserOffDelay;
                scanCommandSet.LaserOnDelay = sourceScanCommandSet.LaserOnDelay;
                scanCommandSet.MarkDelay = sourceScanCommandSet.MarkDelay;
                scanCommandSet.MarkingPowerPercentage = sourceScanCommandSet.MarkingPowerPercentage;
                scanCommandSet.MarkingSpeed = sourceScanCommandSet.MarkingSpeed;
                scanCommandSet.MaxRadialError = sourceScanCommandSet.MaxRadialError;
                scanCommandSet.ModulationFrequency = sourceScanCommandSet.ModulationFrequency;
                scanCommandSet.PipelineDelay = sourceScanCommandSet.PipelineDelay;
                scanCommandSet.PolyDelay = sourceScanCommandSet.PolyDelay;
                scanCommandSet.PulseWaveform = sourceScanCommandSet.PulseWaveform;
                scanCommandSet.RepeatCount = sourceScanCommandSet.RepeatCount;
                scanCommandSet.VariableName = sourceScanCommandSet.VariableName;
                scanCommandSet.VelocityCompensationAggressiveness = sourceScanCommandSet.VelocityCompensationAggressiveness;
                scanCommandSet.VelocityCompensationLimit = sourceScanCommandSet.VelocityCompensationLimit;
                scanCommandSet.VelocityCompensationMode = sourceScanCommandSet.VelocityCompensationMode;
                scanCommandSet.WobbleOverlapPercentage = sourceScanCommandSet.WobbleOverlapPercentage;
                scanCommandSet.WobbleThickness = sourceScanCommandSet.WobbleThickness;
            }

            return scanCommandSet;
        }

        /// <summary>
        /// Returns true at the first pattern with non-null LaserParameters. An empty list, or one
        /// where all parameters are null, gives false.
        /// </summary>
        private bool CheckValiedLasterParamsExist(ReadOnlyCollection<HatchPattern> hatchPatternList)
        {
            bool hadValiedLasterParams = false;
            foreach (var hatchPattern in hatchPatternList)
            {
                if (hatchPattern.LaserParameters != null)
                {
                    hadValiedLasterParams = true;
                    break;
                }
            }
            return hadValiedLasterParams;
        }
        #endregion

        #region 静态方法函数
        /// <summary>
        /// Checks if the specified ScanCommandSet has a repeat count greather than 1, or if variable name exists, checks if variable has repeat > than 1.
        /// </summary>
        /// <param name="scanCommandSet"></param>
        /// <param name="laserVariables"></param>
        /// <returns></returns>
        private static bool HasRepeatCountGreaterThanOne(ScanCommandSet scanCommandSet, IEnumerable<LaserVariable> laserVariables)
        {
            // Without a variable name, only the set's own count decides. For example, RepeatCount
            // 1 gives false and 2 gives true.
            if (string.IsNullOrEmpty(scanCommandSet.VariableName)) // we have no laser parameter variable, check directly to the command set
            {
                return scanCommandSet.RepeatCount > 1;
            }

            // With a variable name, any matching variable gives true whatever its value, and the
            // loop bound is then read in the script as Name.RepeatCount. A name with no exact
            // match gives false, even if the set's own RepeatCount is above 1.
            var var = laserVariables.FirstOrDefault(e => e.Name == scanCommandSet.VariableName);
            if (var != null)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns the string used for lua processing. it can be either a direct number (referring as is from the scanCommandSet), or a variable, or -1 to execute forever
        /// </summary>
        /// <param name="scanCommandSet"></param>
        /// <param name="laserVariables"></param>
        /// <returns></returns>
        private static string GetRepeatCountString(ScanCommandSet scanCommandSet, IEnumerable<LaserVariable> laserVariables)
        {
            // Examples: no variable name and RepeatCount 3 gives "3"; a matching variable named
            // laser1 gives "laser1.RepeatCount"; a name that matches no variable gives "-1".
            if (string.IsNullOrEmpty(scanCommandSet.VariableName)) // we have no laser parameter variable, lets take the original value
            {
                return scanCommandSet.RepeatCount.ToString(CultureInfo.InvariantCulture);
            }
            var var = laserVariables.FirstOrDefault(e => e.Name == scanCommandSet.VariableName);
            if (var != null)
            {
                return var.Name + ".RepeatCount";
            }
            return "-1";
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads the non-public instance property MetaData through reflection. The property must
        /// exist and hold a Dictionary&lt;string,string&gt;; otherwise GetProperty or the "as" cast
        /// yields null and the next call throws NullReferenceException.
        /// </summary>
        private static IEnumerable<int> GetRequireLicensesIds(ScanningImage scanningImage)
        {
            var MetaData = scanningImage.GetType().GetProperty("MetaData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scanningImage, null) as Dictionary<string, string>;
            var licenses = new List<int>();
            if (MetaData.ContainsKey("RequiredLicenses"))
            {
                // Entries are split on commas, and entries that do not parse are skipped.
                // Int32.TryParse accepts surrounding spaces by default, so "3, 7,x,3" yields 3 and
                // 7 after Distinct.
                foreach (var licenseString in MetaData["RequiredLicenses"].Split(','))
                {
                    int licenseId;
                    if (Int32.TryParse(licenseString, out licenseId))
                    {
                        licenses.Add(licenseId);
                    }
                }
            }
            // Distinct is deferred and runs each time a caller enumerates the result. Without a
            // RequiredLicenses key the result is empty.
            return licenses.Distinct();
        }

        /// <summary>
        /// Copies every license id from the image metadata into the vector image's required-license
        /// table.
        /// </summary>
        private static void AddRequireLicensesTableData(BinaryVectorImage vectorImage, ScanningImage scanningImage)
        {
            foreach (var licenseId in GetRequireLicensesIds(scanningImage))
            {
                vectorImage.AddRequiredLicenseKey(licenseId);
            }
        }

        /// <summary>
        /// Exports the set as SVI data together with the license ids and the sky-writing flag.
        /// Returns null for null or empty data; callers then apply the 32768 length check
        /// themselves.
        /// </summary>
        private StreamedVectorImage CreateStreamedVectorImage(ScanningImage scanningImage, ScanCommandSet scanCommandSet, DistanceUnit distanceUnit)
        {
            var requiredLicenses = GetRequireLicensesIds(scanningImage);
            var sviData = ScanningImageUtilities.ExportToSvi(scanCommandSet, distanceUnit, requiredLicenses, scanningImage.SimulatedSkyWritingEnabled);
            if (sviData != null && sviData.Length > 0)
            {
                return new StreamedVectorImage(GetStreamedImageID(), sviData);
            }
            return null;
        }

        /// <summary>
        /// Two steps: first the image header with its laser settings, then the shapes. The last-set
        /// flag is passed only to the shape step.
        /// </summary>
        private BinaryVectorImage CreateVectorImage(ScanningImage scanningImage, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables, bool variPolyDelayEnabled, bool isLastCommandSet)
        {
            BinaryVectorImage vectorImage = CreateInitialBinaryVectorImage(scanningImage, scanningShapes, laserVariables, variPolyDelayEnabled);
            AddShapesToVectorImage(scanningShapes, vectorImage, scanningImage.SimulatedSkyWritingEnabled, laserVariables, isLastCommandSet);
            return vectorImage;
        }

        /// <summary>
        /// Picks one of three ways to set laser settings: the job-parameter initializer, a
        /// reference to a named laser variable, or the set's own values written one by one.
        /// </summary>
        private BinaryVectorImage CreateInitialBinaryVectorImage(ScanningImage scanningImage, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables, bool variPolyDelayEnabled)
        {
            // License keys are added first, before any laser setting, in every path.
            BinaryVectorImage vectorImage = new BinaryVectorImage(GetId());

            AddRequireLicensesTableData(vectorImage, scanningImage);

            // With no job-level parameters, the initializer is used no matter whether the set
            // names a variable.
            if (jobLaserParameters == null)
            {
                InitializeJobParametersAndSetVectorImageLaserParameters(scanningShapes, variPolyDelayEnabled, vectorImage);
            }
            else
            {
                // A variable name takes precedence over the set's fixed values, so the image takes
                // its settings from the variable.
                if (!string.IsNullOrEmpty(scanningShapes.VariableName))
                {
                    SetLaserPropertyVariable(scanningShapes.VariableName, vectorImage);
                }
                else
                {
                    // Named job parameters go through the same initializer as the null case.
                    if (!string.IsNullOrEmpty(jobLaserParameters.Name))
                    {
                        InitializeJobParametersAndSetVectorImageLaserParameters(scanningShapes, variPolyDelayEnabled, vectorImage);
                    }
                    else
                    {
                        // Without a variable or named job parameters, each of the set's own values
                        // is written directly.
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

                        // Wobble is turned on only for a thickness above zero; a thickness of zero
                        // or less turns it off.
                        if (scanningShapes.WobbleThickness > 0)
                        {
                            EnableWobble(scanningShapes.WobbleThickness, scanningShapes.WobbleOverlapPercentage, vectorImage);
                        }
                        else
                        {
                            DisableWobble(vectorImage);
                        }

                        // Both pulse channels share the one modulation frequency, but each has its
                        // own duty cycle.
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
        /// get current command shape's laser properties
        /// </summary>
        /// <param name="scanningShapes">current scan command set</param>
        /// <param name="laserVariables">laser variables used in job</param>
        /// <param name="markingSpeed">marking speed out</param>
        /// <param name="jumpSpeed">jump speed out</param>
        /// <param name="jumpDelay">jump delay out</param>
        /// <param name="markDelay">mark delay out</param>
        /// <param name="polyDelay">poly delay out</param>
        private static void GetShapeLaserProperties(ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables, ref float markingSpeed, ref float jumpSpeed, ref int jumpDelay, ref int markDelay, ref int polyDelay, ref float breakAngleThreashold)
        {
            if (!string.IsNullOrEmpty(scanningShapes.VariableName))
            {
                // The first variable whose name matches exactly is used. Later duplicates with the
                // same name are ignored.
                LaserVariable currentVar = laserVariables.FirstOrDefault(var => var.Name == scanningShapes.VariableName);

                if (currentVar != null)
                {
                    markDelay = currentVar.MarkDelay;

                    jumpDelay = currentVar.JumpDelay;

                    markingSpeed = currentVar.MarkingSpeed;

                    jumpSpeed = currentVar.JumpSpeed;

                    polyDelay = currentVar.PolyDelay;

                    breakAngleThreashold = currentVar.BreakAngle;
                }
            }
            else
            {
                markDelay = scanningShapes.MarkDelay;

                jumpDelay = scanningShapes.JumpDelay;

                markingSpeed = scanningShapes.MarkingSpeed;

                jumpSpeed = scanningShapes.JumpSpeed;

                polyDelay = scanningShapes.PolyDelay;

                breakAngleThreashold = scanningShapes.BreakAngle;
            }
        }

        /// <summary>
        /// get current command shape's laser properties
        /// </summary>
        /// <param name="scanningShapes">current command</param>
        /// <param name="laserVariables">laser variables</param>
        /// <param name="frequency">frequency out</param>
        /// <param name="dutyCycle1">dutycycle1 out</param>
        /// <param name="dutyCycle2">dutycycle2 out</param>
        /// <param name="markingSpeed">marking speed out</param>
        private static void GetShapeLaserProperties(ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables, ref float frequency, ref float dutyCycle1, ref float dutyCycle2, ref float markingSpeed)
        {
            if (!string.IsNullOrEmpty(scanningShapes.VariableName))
            {
                LaserVariable currentVar = laserVariables.FirstOrDefault(var => var.Name == scanningShapes.VariableName);

                if (currentVar != null)
                {
                    frequency = currentVar.ModulationFrequency;

                    dutyCycle1 = currentVar.ChannelOneDutyCycle;

                    dutyCycle2 = currentVar.ChannelTwoDutyCycle;

                    markingSpeed = currentVar.MarkingSpeed;
                }
            }
            else
            {
                frequency = scanningShapes.ModulationFrequency;

                dutyCycle1 = scanningShapes.ChannelOneDutyCycle;

                dutyCycle2 = scanningShapes.ChannelTwoDutyCycle;

                markingSpeed = scanningShapes.MarkingSpeed;
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// check point gap is zero or not
        /// </summary>
        /// <param name="currentX">current point x</param>
        /// <param name="currentY">current point y</param>
        /// <param name="currentZ">current point z</param>
        /// <returns>gap is zero or not</returns>
        private bool IsGapZero(float currentX, float currentY, float currentZ)
        {
            // Squared distance, so no square root is taken. For example, a step of 3 in X and 4 in
            // Y gives 25.
            float currentGap = ((currentX - lastPointX) * (currentX - lastPointX)) + ((currentY - lastPointY) * (currentY - lastPointY));

            bool isGapZero = false;

            // 1.4e-44 is close to the smallest positive float, so only a gap that is exactly zero,
            // or one whose square underflows, counts as zero. For example, an X difference of
            // 1e-23 squares to zero in float and gives true, while 1e-20 squares to about 1e-40
            // and gives false.
            if (currentGap < 1.4e-44F)
            {
                isGapZero = true;
            }

            return isGapZero;
        }
        #endregion
    }
}
