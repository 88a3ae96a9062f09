/*
 * Turns scan commands into device output in two ways. Raster, non-progressive marking, barcode and
 * built-in-function settings become text script lines appended to a StringBuilder. Hatches and
 * laser settings become calls on a BinaryVectorImage. The laser setters share a per-job cache,
 * jobLaserParameters together with jobVariablePolyDelayEnabled, and write to the image only when a
 * value differs from the cached one. InitializeJobParametersAndSetVectorImageLaserParameters
 * creates that cache and either writes a full explicit baseline or selects a named laser variable.
 * ResetLaserParameters refills the cache from the named variable's values and clears the name.
 */
namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using WelveVex.ScanDevice.Base;
    using WelveVex.ScanDevice.LightningII.Job;
    using WelveVex.ScanDevice.ScanInterface;
    using WelveVex.ScanDevice.ScanInterface.Command;

    internal partial class JobDataCreator
    {
        /// <summary>
        /// Emits a SetScanDirection line that combines the raster direction, lower-cased
        /// invariantly, with a pixelization name. The pixel names differ between the left-start and
        /// right-start raster groups: for example, Forward gives "lefttoright" in the first group and
        /// "toptobottom" in the second. An unmatched combination leaves the pixelization empty.
        /// </summary>
        private static void SetRasterScaningDirection(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            // The enum name is lower-cased invariantly, so TopToBottom becomes "toptobottom" in
            // every culture, and that text is the raster part of the argument.
            var rasterScanDir = rasterImageScanCommand.RasterScanningDirection.ToString().ToLower(CultureInfo.InvariantCulture);
            var pixelScanDir = string.Empty;

            switch (rasterImageScanCommand.RasterScanningDirection)
            {
                // With a vertical raster direction, the pixel names are horizontal ones.
                // Serpentine maps to the same text in both groups.
                case RasterScanningDirection.BottomToTop:
                case RasterScanningDirection.TopToBottom:
                    switch (rasterImageScanCommand.PixelScanningDirection)
                    {
                        case PixelScanningDirection.Backward:
                            pixelScanDir = "righttoleft";
                            break;
                        case PixelScanningDirection.Forward:
                            pixelScanDir = "lefttoright";
                            break;
                        case PixelScanningDirection.Serpentine:
                            pixelScanDir = "serpentine";
                            break;
                    }

                    break;
                // With a horizontal raster direction, the pixel names are vertical ones. Forward
                // here gives "toptobottom", not "lefttoright".
                case RasterScanningDirection.LeftToRight:
                case RasterScanningDirection.RightToLeft:
                    switch (rasterImageScanCommand.PixelScanningDirection)
                    {
                        case PixelScanningDirection.Backward:
                            pixelScanDir = "bottomtotop";
                            break;
                        case PixelScanningDirection.Forward:
                            pixelScanDir = "toptobottom";
                            break;
                        case PixelScanningDirection.Serpentine:
                            pixelScanDir = "serpentine";
                            break;
                    }

                    break;
            }

            // Example: TopToBottom with Serpentine gives
            // "Raster.ScanDirection.toptobottom.Pixelization.serpentine".
            var rasterdirection = string.Format(CultureInfo.InvariantCulture, "Raster.ScanDirection.{0}.Pixelization.{1}", rasterScanDir, pixelScanDir);

            // The line is prefixed with the command's script variable and ends in a newline, so
            // each call adds exactly one script line. An example is
            // "img.SetScanDirection(Raster.ScanDirection.toptobottom.Pixelization.serpentine)".
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.SetScanDirection({1})\n", rasterImageScanCommand.VariableName, rasterdirection));
        }

        /// <summary>
        /// Builds the modulation mode argument. JumpAndFire carries port, period, lead-in/out,
        /// settling time and on-time in that order. An unmatched mode leaves the text after
        /// "Raster.PixelModulationModes." empty.
        /// </summary>
        private static void SetPixelModulation(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            // This stays empty for any modulation not listed below, which leaves a bare
            // "Raster.PixelModulationModes." prefix in the output.
            var pixelModulationParameters = string.Empty;

            switch (rasterImageScanCommand.PixelModulation)
            {
                case PixelModulation.JumpAndFire:
                    // Both JumpAndFire and Power pass the port through GetPowerPort. The remaining
                    // numeric fields are formatted invariantly, so decimals always use a dot.
                    pixelModulationParameters = string.Format(
                        CultureInfo.InvariantCulture,
                        "JumpAndFire({0}, {1}, {2}, {3}, {4}, {5})",
                        GetPowerPort(rasterImageScanCommand.Port),
                        rasterImageScanCommand.PulsePeriod,
                        rasterImageScanCommand.LeadIn,
                        rasterImageScanCommand.LeadOut,
                        rasterImageScanCommand.SettlingTime,
                        rasterImageScanCommand.LaserOnTime);
                    break;
                case PixelModulation.LaserOnTime:
                    pixelModulationParameters = string.Format(CultureInfo.InvariantCulture, "LaserOnTime({0})", rasterImageScanCommand.LaserOnTime);
                    break;
                case PixelModulation.Power:
                    pixelModulationParameters = string.Format(CultureInfo.InvariantCulture, "Power({0})", GetPowerPort(rasterImageScanCommand.Port));
                    break;
                case PixelModulation.PulseWidth:
                    // PulseWidth takes no command fields, so its text is always "PulseWidth()".
                    pixelModulationParameters = string.Format(CultureInfo.InvariantCulture, "PulseWidth()");
                    break;
            }

            // For example, LaserOnTime with an on-time of 50 gives
            // "Raster.PixelModulationModes.LaserOnTime(50)".
            var modulationMode = string.Format(CultureInfo.InvariantCulture, "Raster.PixelModulationModes.{0}", pixelModulationParameters);

            // The result is written as "var.SetPixelModulation(...)" followed by a newline, the
            // same line shape as the scan-direction call.
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.SetPixelModulation({1})\n", rasterImageScanCommand.VariableName, modulationMode));
        }

        /// <summary>
        /// Writes exactly one script line: an enable call with the line count and function name, or
        /// a disable call with no arguments. The flag alone chooses between them.
        /// </summary>
        private static void SetNonProgressiveMarkingMode(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            if (rasterImageScanCommand.EnableNonProgressiveMode)
            {
                // The function name is inserted without quotes, so the script reads it as an
                // identifier rather than as a string literal.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.EnableNonProgressiveMarkingMode({1}, {2})\n", rasterImageScanCommand.VariableName,
                    rasterImageScanCommand.LineCount, rasterImageScanCommand.FunctionName));
            }
            else
            {
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.DisableNonProgressiveMarkingMode()\n", rasterImageScanCommand.VariableName));
            }
        }

        /// <summary>
        /// Chooses between two routes. The card route hands the whole hatch command to the vector
        /// image. The other route passes it to AddHatchAfterExploding.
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
        /// Hatches are generated on the card only when the command asks for it and every pattern is
        /// plain line hatching with no border gap and no incremental rotation. The first pattern that fails any of these ends the check. An empty pattern
        /// list with device generation requested counts as markable on the card.
        /// </summary>
        private static bool CanMarkHatchDirectlyInCardLevel(HatchShapeScanCommand hatchScanCommand)
        {
            // The result starts as the device-generation flag. When that flag is false, the loop
            // is skipped and false is returned at once.
            var canMarkHatch = hatchScanCommand.GenerateInScanDevice;

            if (hatchScanCommand.GenerateInScanDevice)
            {
                // Patterns are checked in list order. Only a pattern that passes all three tests
                // lets the loop continue to the next one.
                foreach (var hatchPattern in hatchScanCommand.HatchPatternList)
                {
                    if (hatchPattern.Style != HatchingStyle.Line)
                    {
                        canMarkHatch = false;
                        break;
                    }

                    // The cast is only reached for Line patterns, which are expected to be
                    // HatchPatternLine.
                    var hatchLinePattern = hatchPattern as HatchPatternLine;

                    // Only a strictly positive gap disqualifies a pattern, so a gap of 0.0 passes.
                    if (hatchLinePattern.BorderGap > 0.0f)
                    {
                        canMarkHatch = false;
                        break;
                    }

                    if (hatchLinePattern.IsIncrementalRotationEnabled)
                    {
                        canMarkHatch = false;
                        break;
                    }
                }
            }

            return canMarkHatch;
        }

        /// <summary>
        /// The whole command object is passed to the image unchanged. No geometry is computed at
        /// this level.
        /// </summary>
        private static void AddHatchDirectlyToCard(BinaryVectorImage vectorImage, HatchShapeScanCommand hatchScanCommand)
        {
            var segmentErrorTolerance = hatchScanCommand.MaximumSegmentationError;
            vectorImage.AddHatchCommand(hatchScanCommand);
        }

        /// <summary>
        /// Only SciLineBarcodeHatchPattern instances produce output. Any other pattern type appends
        /// nothing.
        /// </summary>
        private void AppendBarcodeScanDirection(SciBarcodeHatchPattern hatchPattern, BarcodeScanDirection hatchingDirection, BarcodeScanDirection hatchLineDirection, string varName, StringBuilder scriptBuilder)
        {
            if (hatchPattern is SciLineBarcodeHatchPattern pattern)
            {
                var hatchingDirectionText = "VerticalHatchDirection.LeftToRight";
                var hatchLineDirectionText = "VerticalHatchDirection.LeftToRight";
                // Both direction texts are overwritten in each branch, so the initial values never
                // reach the output.
                if (pattern.Vertical)
                {
                    // Each test checks a single value and sends everything else to the other
                    // choice. A vertical pattern with hatchingDirection TopToBottom therefore gets
                    // RightToLeft, because only LeftToRight yields LeftToRight.
                    hatchingDirectionText = hatchingDirection == BarcodeScanDirection.LeftToRight ? "VerticalHatchDirection.LeftToRight" : "VerticalHatchDirection.RightToLeft";
                    hatchLineDirectionText = hatchLineDirection == BarcodeScanDirection.TopToBottom ? "VerticalHatchLineScanDirection.TopToBottom" : "VerticalHatchLineScanDirection.BottomToTop";
                }
                else
                {
                    hatchingDirectionText = hatchingDirection == BarcodeScanDirection.TopToBottom ? "HorizontalHatchDirection.TopToBottom" : "HorizontalHatchDirection.BottomToTop";
                    hatchLineDirectionText = hatchLineDirection == BarcodeScanDirection.LeftToRight ? "HorizontalHatchLineScanDirection.LeftToRight" : "HorizontalHatchLineScanDirection.RightToLeft";
                }

                // Writes one line, "var.SetHatchingDirection(hatching, line)", using the vertical
                // or horizontal enum names chosen above.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.SetHatchingDirection({1}, {2})\n", varName, hatchingDirectionText, hatchLineDirectionText));
            }
        }

        /// <summary>
        /// Appends a script function named syncwithhosttime whose body calls
        /// system.syncwithhosttime. This lets script code, such as the function name used for
        /// non-progressive marking, refer to it by that short name.
        /// </summary>
        private void BuiltInFunctionByTextScript(StringBuilder scriptBuilder)
        {
            // A format string with no placeholders, so this appends just "\n" and separates the
            // function from the text before it.
            scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\n"));
            scriptBuilder.Append("function syncwithhosttime()\n");
            scriptBuilder.Append("system.syncwithhosttime()\n");
            scriptBuilder.Append("end\n");
        }

        /// <summary>
        /// Starts the per-job cache that all the change-only setters below compare against.
        /// </summary>
        private void InitializeJobParametersAndSetVectorImageLaserParameters(ScanCommandSet scanningShapes, bool variPolyDelayEnabled, BinaryVectorImage vectorImage)
        {
            // A new cache object is created on each call, so values from an earlier job never
            // suppress a write in this one.
            jobLaserParameters = new LaserParameters();
            // With no variable name, every parameter is written explicitly and mirrored into the
            // cache. Later setter calls can then skip values that are already in force.
            if (string.IsNullOrEmpty(scanningShapes.VariableName))
            {
                vectorImage.SetPipelineDelay(scanningShapes.PipelineDelay);
                jobLaserParameters.PipelineDelay = scanningShapes.PipelineDelay;
                vectorImage.SetJumpDelay(scanningShapes.JumpDelay);
                jobLaserParameters.JumpDelay = scanningShapes.JumpDelay;
                vectorImage.SetJumpSpeed(scanningShapes.JumpSpeed);
                jobLaserParameters.JumpSpeed = scanningShapes.JumpSpeed;
                vectorImage.SetMarkDelay(scanningShapes.MarkDelay);
                jobLaserParameters.MarkDelay = scanningShapes.MarkDelay;
                vectorImage.SetLaserOffDelay(scanningShapes.LaserOffDelay);
                jobLaserParameters.LaserOffDelay = scanningShapes.LaserOffDelay;
                vectorImage.SetLaserOnDelay(scanningShapes.LaserOnDelay);
                jobLaserParameters.LaserOnDelay = scanningShapes.LaserOnDelay;
                vectorImage.SetPolyDelay(scanningShapes.PolyDelay);
                jobLaserParameters.PolyDelay = scanningShapes.PolyDelay;
                vectorImage.SetVariablePolyDelayEnabled(variPolyDelayEnabled);
                jobVariablePolyDelayEnabled = variPolyDelayEnabled;
                vectorImage.SetVelocityCompensation(scanningShapes.VelocityCompensationMode, scanningShapes.VelocityCompensationLimit, scanningShapes.VelocityCompensationAggressiveness);
                jobLaserParameters.VelocityCompensationMode = scanningShapes.VelocityCompensationMode;
                jobLaserParameters.VelocityCompensationLimit = scanningShapes.VelocityCompensationLimit;
                jobLaserParameters.VelocityCompensationAggressiveness = scanningShapes.VelocityCompensationAggressiveness;
                // A negative waveform number is cached but not written to the image, matching how
                // SetPulseWaveform treats negative numbers.
                if (scanningShapes.PulseWaveform >= 0)
                {
                    vectorImage.SetPulseWaveform(scanningShapes.PulseWaveform);
                }

                jobLaserParameters.PulseWaveform = scanningShapes.PulseWaveform;
                vectorImage.SetPower(scanningShapes.MarkingPowerPercentage);
                jobLaserParameters.MarkingPowerPercentage = scanningShapes.MarkingPowerPercentage;
                vectorImage.SetMarkingSpeed(scanningShapes.MarkingSpeed);
                jobLaserParameters.MarkingSpeed = scanningShapes.MarkingSpeed;
                // Wobble is enabled only for a positive thickness. A thickness of 0 or less
                // disables it, while both values are still cached.
                if (scanningShapes.WobbleThickness > 0.0F)
                {
                    vectorImage.SetWobble(scanningShapes.WobbleThickness, scanningShapes.WobbleOverlapPercentage);
                    vectorImage.EnableWobble(true);
                }
                else
                {
                    vectorImage.EnableWobble(false);
                }

                jobLaserParameters.WobbleThickness = scanningShapes.WobbleThickness;
                jobLaserParameters.WobbleOverlapPercentage = scanningShapes.WobbleOverlapPercentage;
                // Both channels are written with the same modulation frequency, because the cache
                // holds one frequency shared by the two channels.
                vectorImage.SetLaserPulse(1, scanningShapes.ModulationFrequency, scanningShapes.ChannelOneDutyCycle);
                vectorImage.SetLaserPulse(2, scanningShapes.ModulationFrequency, scanningShapes.ChannelTwoDutyCycle);
                jobLaserParameters.ModulationFrequency = scanningShapes.ModulationFrequency;
                jobLaserParameters.ChannelOneDutyCycle = scanningShapes.ChannelOneDutyCycle;
                jobLaserParameters.ChannelTwoDutyCycle = scanningShapes.ChannelTwoDutyCycle;
                vectorImage.SetMaxRadialError(scanningShapes.MaxRadialError);
                jobLaserParameters.MaxRadialError = scanningShapes.MaxRadialError;
                vectorImage.SetBreakAngle(scanningShapes.BreakAngle);
                jobLaserParameters.BreakAngle = scanningShapes.BreakAngle;
                // An empty name marks that explicit values, not a named laser variable, are in
                // force.
                jobLaserParameters.Name = string.Empty;
            }
            else
            {
                // In this branch, only the variable is selected. The numeric cache fields keep
                // whatever the new LaserParameters starts with.
                SetLaserPropertyVariable(scanningShapes.VariableName, vectorImage);
            }
        }

        /// <summary>
        /// Selects a named laser variable on the image and records its name in the cache, writing
        /// only when the name changes.
        /// </summary>
        private void SetLaserPropertyVariable(string variableName, BinaryVectorImage vectorImage)
        {
            // The comparison ignores case, so "Laser1" after "laser1" sends nothing.
            if (string.Compare(jobLaserParameters.Name, variableName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                vectorImage.SetLaserPropertyVariable(variableName);
                jobLaserParameters.Name = variableName;
            }
        }

        /// <summary>
        /// Does not write to the image. It only refills the cache, so later setters compare against
        /// the values the named variable set.
        /// </summary>
        private void ResetLaserParameters(IEnumerable<LaserVariable> laserVariables)
        {
            if (!string.IsNullOrEmpty(jobLaserParameters.Name))
            {
                // Matching uses plain string equality, which is case-sensitive, and the first
                // match wins if names repeat. When nothing matches, the cache and the name are
                // left as they are.
                var laserVariable = laserVariables.FirstOrDefault(e => e.Name == jobLaserParameters.Name);
                if (laserVariable != null)
                {
                    jobLaserParameters.PipelineDelay = laserVariable.PipelineDelay;
                    jobLaserParameters.JumpDelay = laserVariable.JumpDelay;
                    jobLaserParameters.JumpSpeed = laserVariable.JumpSpeed;
                    jobLaserParameters.MarkDelay = laserVariable.MarkDelay;
                    jobLaserParameters.LaserOffDelay = laserVariable.LaserOffDelay;
                    jobLaserParameters.LaserOnDelay = laserVariable.LaserOnDelay;
                    jobLaserParameters.PolyDelay = laserVariable.PolyDelay;
                    jobLaserParameters.VelocityCompensationMode = laserVariable.VelocityCompensationMode;
                    jobLaserParameters.VelocityCompensationLimit = laserVariable.VelocityCompensationLimit;
                    jobLaserParameters.VelocityCompensationAggressiveness = laserVariable.VelocityCompensationAggressiveness;
                    jobLaserParameters.PulseWaveform = laserVariable.PulseWaveform;
                    jobLaserParameters.MarkingPowerPercentage = laserVariable.MarkingPowerPercentage;
                    jobLaserParameters.MarkingSpeed = laserVariable.MarkingSpeed;
                    jobLaserParameters.WobbleThickness = laserVariable.WobbleThickness;
                    jobLaserParameters.WobbleOverlapPercentage = laserVariable.WobbleOverlapPercentage;
                    jobLaserParameters.ModulationFrequency = laserVariable.ModulationFrequency;
                    jobLaserParameters.ChannelOneDutyCycle = laserVariable.ChannelOneDutyCycle;
                    jobLaserParameters.ChannelTwoDutyCycle = laserVariable.ChannelTwoDutyCycle;
                    jobLaserParameters.MaxRadialError = laserVariable.MaxRadialError;
                    jobLaserParameters.BreakAngle = laserVariable.BreakAngle;
                    // Clearing the name means a later SetLaserPropertyVariable with the same name
                    // is written to the image again.
                    jobLaserParameters.Name = string.Empty;
                }
            }
        }

        /// <summary>
        /// Each setter from here down follows one pattern: compare with the cached value, and on a
        /// difference write to the image and update the cache. Floats are compared exactly, so 1.0
        /// and 1.0000001 count as different.
        /// </summary>
        private void SetPipelineDelay(float pipelineDelay, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.PipelineDelay != pipelineDelay)
            {
                vectorImage.SetPipelineDelay(pipelineDelay);
                jobLaserParameters.PipelineDelay = pipelineDelay;
            }
        }

        private void SetJumpDelay(int jumpDelay, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.JumpDelay != jumpDelay)
            {
                vectorImage.SetJumpDelay(jumpDelay);
                jobLaserParameters.JumpDelay = jumpDelay;
            }
        }

        private void SetJumpSpeed(float jumpSpeed, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.JumpSpeed != jumpSpeed)
            {
                vectorImage.SetJumpSpeed(jumpSpeed);
                jobLaserParameters.JumpSpeed = jumpSpeed;
            }
        }

        private void SetMarkDelay(int markDelay, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.MarkDelay != markDelay)
            {
                vectorImage.SetMarkDelay(markDelay);
                jobLaserParameters.MarkDelay = markDelay;
            }
        }

        private void SetLaserOnDelay(int laserOnDelay, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.LaserOnDelay != laserOnDelay)
            {
                vectorImage.SetLaserOnDelay(laserOnDelay);
                jobLaserParameters.LaserOnDelay = laserOnDelay;
            }
        }

        private void SetLaserOffDelay(int laserOffDelay, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.LaserOffDelay != laserOffDelay)
            {
                vectorImage.SetLaserOffDelay(laserOffDelay);
                jobLaserParameters.LaserOffDelay = laserOffDelay;
            }
        }

        private void SetPolyDelay(int polyDelay, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.PolyDelay != polyDelay)
            {
                vectorImage.SetPolyDelay(polyDelay);
                jobLaserParameters.PolyDelay = polyDelay;
            }
        }

        /// <summary>
        /// Any one of the three values differing causes all three to be written together, since the
        /// image takes them in a single call.
        /// </summary>
        private void SetVelocityCompensation(VelocityCompensationMode velocityCompensationMode, float limit, float aggressiveness, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.VelocityCompensationMode != velocityCompensationMode ||
                jobLaserParameters.VelocityCompensationLimit != limit ||
                jobLaserParameters.VelocityCompensationAggressiveness != aggressiveness)
            {
                vectorImage.SetVelocityCompensation(velocityCompensationMode, limit, aggressiveness);
                jobLaserParameters.VelocityCompensationMode = velocityCompensationMode;
                jobLaserParameters.VelocityCompensationLimit = limit;
                jobLaserParameters.VelocityCompensationAggressiveness = aggressiveness;
            }
        }

        /// <summary>
        /// Every new number is cached, but only non-negative numbers are written. Going from -1 to
        /// 3 writes 3, while going from 3 to -1 writes nothing and caches -1.
        /// </summary>
        private void SetPulseWaveform(int waveformNumber, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.PulseWaveform != waveformNumber)
            {
                if (waveformNumber >= 0)
                {
                    vectorImage.SetPulseWaveform(waveformNumber);
                }

                jobLaserParameters.PulseWaveform = waveformNumber;
            }
        }

        private void SetLaserPowerPercentage(float laserPowerPercentage, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.MarkingPowerPercentage != laserPowerPercentage)
            {
                vectorImage.SetPower(laserPowerPercentage);
                jobLaserParameters.MarkingPowerPercentage = laserPowerPercentage;
            }
        }

        private void SetMarkSpeed(float markingSpeed, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.MarkingSpeed != markingSpeed)
            {
                vectorImage.SetMarkingSpeed(markingSpeed);
                jobLaserParameters.MarkingSpeed = markingSpeed;
            }
        }

        /// <summary>
        /// Writes when either value differs. After DisableWobble has set the cached thickness to 0,
        /// any positive thickness counts as a change and enables wobble again.
        /// </summary>
        private void EnableWobble(float wobbleThickness, float wobbleOverlapPercentage, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.WobbleOverlapPercentage != wobbleOverlapPercentage || jobLaserParameters.WobbleThickness != wobbleThickness)
            {
                vectorImage.SetWobble(wobbleThickness, wobbleOverlapPercentage);
                vectorImage.EnableWobble(true);
                jobLaserParameters.WobbleOverlapPercentage = wobbleOverlapPercentage;
                jobLaserParameters.WobbleThickness = wobbleThickness;
            }
        }

        /// <summary>
        /// Only a nonzero cached thickness triggers the write. The cached overlap percentage is
        /// left unchanged.
        /// </summary>
        private void DisableWobble(BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.WobbleThickness != 0.0f)
            {
                vectorImage.EnableWobble(false);
                jobLaserParameters.WobbleThickness = 0.0f;
            }
        }

        /// <summary>
        /// Changing the frequency here also updates the cached frequency used by
        /// SetLaserPulseChannel2, so the cached channel two duty cycle is cleared to have channel
        /// two written with the new frequency too.
        /// </summary>
        private void SetLaserPulseChannel1(float modulationFrequency, float channelOneDutyCycle, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.ModulationFrequency != modulationFrequency ||
                jobLaserParameters.ChannelOneDutyCycle != channelOneDutyCycle)
            {
                vectorImage.SetLaserPulse(1, modulationFrequency, channelOneDutyCycle);
                // NaN compares unequal to every float, itself included, so the next
                // SetLaserPulseChannel2 call is guaranteed to write.
                if (jobLaserParameters.ModulationFrequency != modulationFrequency) jobLaserParameters.ChannelTwoDutyCycle = float.NaN;
                jobLaserParameters.ModulationFrequency = modulationFrequency;
                jobLaserParameters.ChannelOneDutyCycle = channelOneDutyCycle;
            }
        }

        /// <summary>
        /// The frequency comparison uses the cache field shared with channel one, so a frequency
        /// already written through channel one with this duty cycle sends nothing here.
        /// </summary>
        private void SetLaserPulseChannel2(float modulationFrequency, float channelTwoDutyCycle, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.ModulationFrequency != modulationFrequency ||
                jobLaserParameters.ChannelTwoDutyCycle != channelTwoDutyCycle)
            {
                vectorImage.SetLaserPulse(2, modulationFrequency, channelTwoDutyCycle);
                jobLaserParameters.ModulationFrequency = modulationFrequency;
                jobLaserParameters.ChannelTwoDutyCycle = channelTwoDutyCycle;
            }
        }

        private void SetMaxRadialError(float maxRadialError, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.MaxRadialError != maxRadialError)
            {
                vectorImage.SetMaxRadialError(maxRadialError);
                jobLaserParameters.MaxRadialError = maxRadialError;
            }
        }

        private void SetBreakAngle(float breakAngle, BinaryVectorImage vectorImage)
        {
            if (jobLaserParameters.BreakAngle != breakAngle)
            {
                vectorImage.SetBreakAngle(breakAngle);
                jobLaserParameters.BreakAngle = breakAngle;
            }
        }

        /// <summary>
        /// The flag is cached in its own field beside jobLaserParameters and follows the same
        /// write-on-change rule.
        /// </summary>
        private void SetVariablePolyDelayEnabled(bool currentVariablePolyDelayEnabled, BinaryVectorImage vectorImage)
        {
            if (jobVariablePolyDelayEnabled != currentVariablePolyDelayEnabled)
            {
                vectorImage.SetVariablePolyDelayEnabled(currentVariablePolyDelayEnabled);
                jobVariablePolyDelayEnabled = currentVariablePolyDelayEnabled;
            }
        }

        /// <summary>
        /// Holds a vertex list, a three-axis lead-out, and the mark and jump speeds and delays as
        /// public mutable fields. It has no behaviour of its own.
        /// </summary>
        private class LastSkyJumpState
        {
            /// <summary>
            /// In the first constructor, this is the caller's list itself, so later changes made
            /// through either reference are visible in both.
            /// </summary>
            public IList<Point3D> Vertices;

            public float LeadOutX;

            public float LeadOutY;

            public float LeadOutZ;

            public float MarkSpeed;

            public float JumpSpeed;

            public int JumpDelay;

            public int MarkDelay;

            /// <summary>
            /// The parameters take the mark delay before the jump delay, the reverse of the order
            /// in which the fields are declared.
            /// </summary>
            public LastSkyJumpState(IList<Point3D> vertices, float leadOutX, float leadOutY, float leadOutZ, float markSpeed, float jumpSpeed, int markDelay, int jumpDelay)
            {
                Vertices = vertices;
                LeadOutX = leadOutX;
                LeadOutY = leadOutY;
                LeadOutZ = leadOutZ;
                MarkSpeed = markSpeed;
                JumpSpeed = jumpSpeed;
                MarkDelay = markDelay;
                JumpDelay = jumpDelay;
            }

            /// <summary>
            /// Builds a new two-element list from the start and end points, so the stored vertices
            /// are always exactly those two points in that order.
            /// </summary>
            public LastSkyJumpState(Point3D startPoint, Point3D endPoint, float leadOutX, float leadOutY, float leadOutZ, float markSpeed, float jumpSpeed, int markDelay, int jumpDelay)
            {
                Vertices = new List<Point3D>();
                Vertices.Add(startPoint);
                Vertices.Add(endPoint);
                LeadOutX = leadOutX;
                LeadOutY = leadOutY;
                LeadOutZ = leadOutZ;
                MarkSpeed = markSpeed;
                JumpSpeed = jumpSpeed;
                MarkDelay = markDelay;
                JumpDelay = jumpDelay;
            }
        }
    }
}
