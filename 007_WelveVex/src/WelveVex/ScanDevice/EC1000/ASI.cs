using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace WelveVex.ScanDevice.EC1000
{
    partial class ASI
    {
        #region utility methods
        /// <summary>
        /// Set polyline handling from the hatch command
        /// </summary>
        /// <param name="jobFile"></param>
        /// <param name="commandSet"></param>
        private static void SetPolyline(Ec1000JobFileBuilder jobFile, HatchShapeScanCommand commandSet)
        {
            jobFile.SetPolyLine(commandSet);
        }

        /// <summary>
        /// Determine and write out mark direction controls
        /// </summary>
        /// <param name="barcodePattern"></param>
        /// <param name="primaryScanDirection"></param>
        /// <param name="secondaryScanDirection"></param>
        /// <param name="jobName"></param>
        /// <param name="sb"></param>
        private void WriteMarkDirectionForPattern(BarcodeHatchPattern barcodePattern, BarcodeScanDirection primaryScanDirection, BarcodeScanDirection secondaryScanDirection, string jobName, StringBuilder sb)
        {
            // Only line-barcode patterns get a direction command. Any other pattern type, or null,
            // writes nothing.
            LineBarcodeHatchPattern lbhp = barcodePattern as LineBarcodeHatchPattern;
            if (lbhp != null)
            {
                string primary = "";
                string secondary = "";
                // An empty code keeps the default direction and "P" selects the other one. Any
                // direction value other than the checked default yields "P", including values that
                // do not lie along this axis.
                if (lbhp.Vertical)
                {
                    // X is primary
                    if (primaryScanDirection == BarcodeScanDirection.LeftToRight) primary = "";
                    else primary = "P";
                    if (secondaryScanDirection == BarcodeScanDirection.TopToBottom) secondary = "";
                    else secondary = "P";
                }
                else
                {
                    // Y is primary
                    if (primaryScanDirection == BarcodeScanDirection.TopToBottom) primary = "";
                    else primary = "P";
                    if (secondaryScanDirection == BarcodeScanDirection.LeftToRight) secondary = "";
                    else secondary = "P";
                }
                // Example: a vertical pattern with primary RightToLeft and secondary TopToBottom
                // for job "J1" appends "SetBarcodeMarkDirection(J1,P,);".
                sb.Append(string.Format(CultureInfo.InvariantCulture, "SetBarcodeMarkDirection({0},{1},{2});\r\n", jobName, primary, secondary));
            }
        }

        /// <summary>
        /// Write various things at the end of the job file
        /// </summary>
        /// <param name="sb"></param>
        private void WritePostamble(StringBuilder sb)
        {
            // Page echo is turned on before the laser status is echoed and turned off only after
            // the wait, so both happen inside the echoed section.
            sb.Append(string.Format(CultureInfo.InvariantCulture, "ShowPageEcho(1);\r\n"));
            sb.Append("Echo(LaserOnSigStatus());\r\n");
            sb.Append("WaitTime(100000);\r\n");
            sb.Append("ShowPageEcho(0);\r\n");
        }

        /// <summary>
        /// Parse command into laser parameters class
        /// </summary>
        /// <param name="commandSet"></param>
        /// <param name="penUp"></param>
        /// <param name="jobFile"></param>
        private void SetLaserParameters(ScanCommandSet commandSet, bool penUp, Ec1000JobFileBuilder jobFile)
        {
            // The cache is replaced, not updated, so any values remembered from earlier commands
            // are dropped here.
            jobLaserParameters = new LaserParameters();
            // With no preset name every setting is written unconditionally and copied into the
            // cache. The cache then matches what the job file holds, and later IfChanged calls
            // compare against real values.
            if (string.IsNullOrEmpty(commandSet.VariableName))
            {
                jobFile.SetPipelineDelay(commandSet.PipelineDelay);
                jobLaserParameters.PipelineDelay = commandSet.PipelineDelay;
                jobFile.SetJumpDelay(commandSet.JumpDelay);
                jobLaserParameters.JumpDelay = commandSet.JumpDelay;
                jobFile.SetJumpSpeed(commandSet.JumpSpeed);
                jobLaserParameters.JumpSpeed = commandSet.JumpSpeed;
                jobFile.SetMarkDelay(commandSet.MarkDelay);
                jobLaserParameters.MarkDelay = commandSet.MarkDelay;
                jobFile.SetLaserOffDelay(commandSet.LaserOffDelay);
                jobLaserParameters.LaserOffDelay = commandSet.LaserOffDelay;
                jobFile.SetLaserOnDelay(commandSet.LaserOnDelay);
                jobLaserParameters.LaserOnDelay = commandSet.LaserOnDelay;
                jobFile.SetPolyDelay(commandSet.PolyDelay);
                jobLaserParameters.PolyDelay = commandSet.PolyDelay;

                // The on/off switch is cached separately in jobVelocityCompensationOn, taken from the pen state. It is
                // written before the mode, limit and aggressiveness.
                jobFile.SetVelocityCompensation(penUp);
                jobVelocityCompensationOn = penUp;

                jobFile.SetVelocityCompensation(commandSet.VelocityCompensationMode, commandSet.VelocityCompensationLimit, commandSet.VelocityCompensationAggressiveness);
                jobLaserParameters.VelocityCompensationMode = commandSet.VelocityCompensationMode;
                jobLaserParameters.VelocityCompensationLimit = commandSet.VelocityCompensationLimit;
                jobLaserParameters.VelocityCompensationAggressiveness = commandSet.VelocityCompensationAggressiveness;

                // A negative waveform writes nothing but is still cached, so the controller keeps
                // its previous waveform. SetPulseWaveformIfChanged treats negative values the same
                // way.
                if (commandSet.PulseWaveform >= 0)
                {
                    jobFile.SetPulseWaveform(commandSet.PulseWaveform);
                }
                jobLaserParameters.PulseWaveform = commandSet.PulseWaveform;

                jobFile.SetMarkingPowerPercentage(commandSet.MarkingPowerPercentage);
                jobLaserParameters.MarkingPowerPercentage = commandSet.MarkingPowerPercentage;
                jobFile.SetMarkingSpeed(commandSet.MarkingSpeed);
                jobLaserParameters.MarkingSpeed = commandSet.MarkingSpeed;

                // Zero or negative thickness turns wobble off without writing thickness or
                // overlap, yet both values are still cached below.
                if (commandSet.WobbleThickness > 0)
                {
                    // Only turn wobble on if the thickness is not zero (i.e. non-wobble)
                    jobFile.SetWobble(commandSet.WobbleThickness, commandSet.WobbleOverlapPercentage);
                    jobFile.SetWobbleOn(true);
                }
                else
                {
                    jobFile.SetWobbleOn(false);
                }
                jobLaserParameters.WobbleThickness = commandSet.WobbleThickness;
                jobLaserParameters.WobbleOverlapPercentage = commandSet.WobbleOverlapPercentage;

                jobFile.SetModulationFrequency(1, commandSet.ModulationFrequency, commandSet.ChannelOneDutyCycle);
                jobFile.SetModulationFrequency(2, commandSet.ModulationFrequency, commandSet.ChannelTwoDutyCycle);
                jobLaserParameters.ModulationFrequency = commandSet.ModulationFrequency;
                jobLaserParameters.ChannelOneDutyCycle = commandSet.ChannelOneDutyCycle;
                jobLaserParameters.ChannelTwoDutyCycle = commandSet.ChannelTwoDutyCycle;
                jobFile.SetMaxRadialError(commandSet.MaxRadialError);
                jobLaserParameters.MaxRadialError = commandSet.MaxRadialError;
                jobFile.SetBreakAngle(commandSet.BreakAngle);
                jobLaserParameters.BreakAngle = commandSet.BreakAngle;
                // Clearing the name marks the cache as holding explicit values rather than a
                // preset. A later preset name then always differs from it and gets written.
                jobLaserParameters.Name = string.Empty;                                                  // must clear this or it will get ignored on next command
            }
            else
            {
                // When a preset name is given, none of the individual settings are written or
                // cached here.
                SetLaserVariableIfValid(commandSet.VariableName, jobFile);
            }
        }

        /// <summary>
        /// Attempt to set laser parameters to named variables, avoid any unnecessary commands
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="jobFile"></param>
        void SetLaserVariableIfValid(string variableName, Ec1000JobFileBuilder jobFile)
        {
            // The comparison is case-insensitive: "Fine" and "FINE" count as the same preset, so
            // switching between them writes nothing.
            if (string.Compare(jobLaserParameters.Name, variableName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                // No need to do anything if the variable names are the same
                jobFile.SetLaserParameters(variableName);
                jobLaserParameters.Name = variableName;
            }
        }

        /// <summary>
        /// If variable preset already exists, restore all cached parameters to the exact value
        /// Otherwise keep the current inherited value from previous frame/path
        /// </summary>
        /// <param name="allVariables"></param>
        private void ApplyLaserVariableIfExist(IEnumerable<LaserVariable> allVariables)
        {
            // Nothing changes when no preset is active, when the list is empty, or when no preset
            // matches. The cache then keeps the values inherited from earlier paths.
            if (!string.IsNullOrEmpty(this.jobLaserParameters.Name))
            {
                // SameVariable compares names with ==, which is case-sensitive, unlike the
                // case-insensitive comparison in SetLaserVariableIfValid. With duplicate names the
                // first match wins.
                LaserVariable v = allVariables.FirstOrDefault(SameVariable);
                if (v != null)
                {
                    this.jobLaserParameters.PipelineDelay = v.PipelineDelay;
                    this.jobLaserParameters.JumpDelay = v.JumpDelay;
                    this.jobLaserParameters.JumpSpeed = v.JumpSpeed;
                    this.jobLaserParameters.MarkDelay = v.MarkDelay;
                    this.jobLaserParameters.LaserOffDelay = v.LaserOffDelay;
                    this.jobLaserParameters.LaserOnDelay = v.LaserOnDelay;
                    this.jobLaserParameters.PolyDelay = v.PolyDelay;

                    this.jobLaserParameters.VelocityCompensationMode = v.VelocityCompensationMode;
                    this.jobLaserParameters.VelocityCompensationLimit = v.VelocityCompensationLimit;
                    this.jobLaserParameters.VelocityCompensationAggressiveness = v.VelocityCompensationAggressiveness;

                    this.jobLaserParameters.PulseWaveform = v.PulseWaveform;
                    this.jobLaserParameters.MarkingPowerPercentage = v.MarkingPowerPercentage;
                    this.jobLaserParameters.MarkingSpeed = v.MarkingSpeed;
                    this.jobLaserParameters.WobbleThickness = v.WobbleThickness;
                    this.jobLaserParameters.WobbleOverlapPercentage = v.WobbleOverlapPercentage;
                    this.jobLaserParameters.ModulationFrequency = v.ModulationFrequency;
                    this.jobLaserParameters.ChannelOneDutyCycle = v.ChannelOneDutyCycle;
                    this.jobLaserParameters.ChannelTwoDutyCycle = v.ChannelTwoDutyCycle;
                    this.jobLaserParameters.MaxRadialError = v.MaxRadialError;
                    this.jobLaserParameters.BreakAngle = v.BreakAngle;

                    // After copying, the cache holds the preset's values as explicit settings.
                    // Clearing the name means the next preset request is written even if it names
                    // this same preset.
                    this.jobLaserParameters.Name = string.Empty;
                }
            }
        }

        /// <summary>
        /// If pipeline delay is not the same, set it
        /// </summary>
        /// <param name="pipelineDelay"></param>
        /// <param name="jobFile"></param>
        private void SetPipelineDelayIfChanged(int pipelineDelay, Ec1000JobFileBuilder jobFile)
        {
            // Each IfChanged method writes a command and updates the cache only when the value
            // differs, so the cache must always reflect what was last written. Floats compare
            // exactly, and NaN never equals itself, so a NaN value is written every time.
            if (jobLaserParameters.PipelineDelay != pipelineDelay)
            {
                jobFile.SetPipelineDelay(pipelineDelay);
                jobLaserParameters.PipelineDelay = pipelineDelay;
            }
        }

        /// <summary>
        /// If jump delay is not the same, set it
        /// </summary>
        /// <param name="jumpDelay"></param>
        /// <param name="jobFile"></param>
        private void SetJumpDelayIfChanged(int jumpDelay, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.JumpDelay != jumpDelay)
            {
                jobFile.SetJumpDelay(jumpDelay);
                jobLaserParameters.JumpDelay = jumpDelay;
            }
        }

        /// <summary>
        /// If jump speed is not the same, set it
        /// </summary>
        /// <param name="jumpSpeed"></param>
        /// <param name="jobFile"></param>
        private void SetJumpSpeedIfChanged(float jumpSpeed, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.JumpSpeed != jumpSpeed)
            {
                jobFile.SetJumpSpeed(jumpSpeed);
                jobLaserParameters.JumpSpeed = jumpSpeed;
            }
        }

        /// <summary>
        /// If mark delay is not the same, set it
        /// </summary>
        /// <param name="markDelay"></param>
        /// <param name="jobFile"></param>
        private void SetMarkDelayIfChanged(int markDelay, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.MarkDelay != markDelay)
            {
                jobFile.SetMarkDelay(markDelay);
                jobLaserParameters.MarkDelay = markDelay;
            }
        }

        /// <summary>
        /// If laser on delay is not the same, set it
        /// </summary>
        /// <param name="laserOnDelay"></param>
        /// <param name="jobFile"></param>
        private void SetLaserOnDelayIfChanged(int laserOnDelay, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.LaserOnDelay != laserOnDelay)
            {
                jobFile.SetLaserOnDelay(laserOnDelay);
                jobLaserParameters.LaserOnDelay = laserOnDelay;
            }
        }

        /// <summary>
        /// If laser off delay is not the same, set it
        /// </summary>
        /// <param name="laserOffDelay"></param>
        /// <param name="jobFile"></param>
        private void SetLaserOffDelayIfChanged(int laserOffDelay, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.LaserOffDelay != laserOffDelay)
            {
                jobFile.SetLaserOffDelay(laserOffDelay);
                jobLaserParameters.LaserOffDelay = laserOffDelay;
            }
        }

        /// <summary>
        /// If poly delay is not the same, set it
        /// </summary>
        /// <param name="polyDelay"></param>
        /// <param name="jobFile"></param>
        private void SetPolyDelayIfChanged(int polyDelay, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.PolyDelay != polyDelay)
            {
                jobFile.SetPolyDelay(polyDelay);
                jobLaserParameters.PolyDelay = polyDelay;
            }
        }

        /// <summary>
        /// If velocity compensation is not the same, set it
        /// </summary>
        /// <param name="velocityCompensationMode"></param>
        /// <param name="velocityCompensationLimit"></param>
        /// <param name="velocityCompensationAggressiveness"></param>
        /// <param name="jobFile"></param>
        private void SetVelocityCompensationIfChanged(VelocityCompensationMode velocityCompensationMode, float velocityCompensationLimit, float velocityCompensationAggressiveness, Ec1000JobFileBuilder jobFile)
        {
            if ((jobLaserParameters.VelocityCompensationMode != velocityCompensationMode) || (jobLaserParameters.VelocityCompensationLimit != velocityCompensationLimit) || (jobLaserParameters.VelocityCompensationAggressiveness != velocityCompensationAggressiveness))
            {
                jobFile.SetVelocityCompensation(velocityCompensationMode, velocityCompensationLimit, velocityCompensationAggressiveness);
                jobLaserParameters.VelocityCompensationMode = velocityCompensationMode;
                jobLaserParameters.VelocityCompensationLimit = velocityCompensationLimit;
                jobLaserParameters.VelocityCompensationAggressiveness = velocityCompensationAggressiveness;
            }
        }

        /// <summary>
        /// If pulse waveform is not the same, set it
        /// </summary>
        /// <param name="pulseWaveform"></param>
        /// <param name="jobFile"></param>
        private void SetPulseWaveformIfChanged(int pulseWaveform, Ec1000JobFileBuilder jobFile)
        {
            // A negative value updates the cache without writing anything. Repeating that value
            // later writes nothing, and any non-negative value then differs and is written.
            if (jobLaserParameters.PulseWaveform != pulseWaveform)
            {
                if (pulseWaveform >= 0)
                {
                    jobFile.SetPulseWaveform(pulseWaveform);
                }
                jobLaserParameters.PulseWaveform = pulseWaveform;
            }
        }

        /// <summary>
        /// If marking power percentage is not the same, set it
        /// </summary>
        /// <param name="markingPowerPercentage"></param>
        /// <param name="jobFile"></param>
        private void SetMarkingPowerPercentageIfChanged(float markingPowerPercentage, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.MarkingPowerPercentage != markingPowerPercentage)
            {
                jobFile.SetMarkingPowerPercentage(markingPowerPercentage);
                jobLaserParameters.MarkingPowerPercentage = markingPowerPercentage;
            }
        }

        /// <summary>
        /// If marking speed is not the same, set it
        /// </summary>
        /// <param name="markingSpeed"></param>
        /// <param name="jobFile"></param>
        private void SetMarkingSpeedIfChanged(float markingSpeed, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.MarkingSpeed != markingSpeed)
            {
                jobFile.SetMarkingSpeed(markingSpeed);
                jobLaserParameters.MarkingSpeed = markingSpeed;
            }
        }

        /// <summary>
        /// If wobble thickness or overlap percentage is not the same, set it
        /// </summary>
        /// <param name="wobbleThickness"></param>
        /// <param name="wobbleOverlapPercentage"></param>
        /// <param name="jobFile"></param>
        private void SetWobbleIfChanged(float wobbleThickness, float wobbleOverlapPercentage, Ec1000JobFileBuilder jobFile)
        {
            if ((jobLaserParameters.WobbleOverlapPercentage != wobbleOverlapPercentage) || (jobLaserParameters.WobbleThickness != wobbleThickness))
            {
                // This always turns wobble on. Passing zero thickness here would write a zero
                // thickness and still switch wobble on.
                jobFile.SetWobble(wobbleThickness, wobbleOverlapPercentage);
                jobFile.SetWobbleOn(true);
                jobLaserParameters.WobbleOverlapPercentage = wobbleOverlapPercentage;
                jobLaserParameters.WobbleThickness = wobbleThickness;
            }
        }

        /// <summary>
        /// If wobble is currently on, turn it off
        /// </summary>
        /// <param name="jobFile"></param>
        private void SetWobbleOffIfNotOff(Ec1000JobFileBuilder jobFile)
        {
            // A cached thickness of zero means wobble is off. Only the thickness is reset and the
            // overlap stays cached. A later non-zero thickness differs from zero, so wobble is
            // re-enabled even when the overlap is unchanged.
            if (jobLaserParameters.WobbleThickness != 0)
            {
                jobFile.SetWobbleOn(false);
                jobLaserParameters.WobbleThickness = 0;
            }
        }

        /// <summary>
        /// If modulation frequency/duty cycle is not the same, set it
        /// </summary>
        /// <param name="modulationFrequency"></param>
        /// <param name="channelOneDutyCycle"></param>
        /// <param name="jobFile"></param>
        private void SetChannelOneModulationFrequencyIfChanged(float modulationFrequency, float channelOneDutyCycle, Ec1000JobFileBuilder jobFile)
        {
            // One cached modulation frequency is shared by both channels, and each method updates
            // it when writing its own channel.
            if ((jobLaserParameters.ModulationFrequency != modulationFrequency) || (jobLaserParameters.ChannelOneDutyCycle != channelOneDutyCycle))
            {
                jobFile.SetModulationFrequency(1, modulationFrequency, channelOneDutyCycle);
                if (jobLaserParameters.ModulationFrequency != modulationFrequency) jobLaserParameters.ChannelTwoDutyCycle = float.NaN;   // channel two still holds the old frequency
                jobLaserParameters.ModulationFrequency = modulationFrequency;
                jobLaserParameters.ChannelOneDutyCycle = channelOneDutyCycle;
            }
        }

        /// <summary>
        /// If modulation frequency/duty cycle is not the same, set it
        /// </summary>
        /// <param name="modulationFrequency"></param>
        /// <param name="channelTwoDutyCycle"></param>
        /// <param name="jobFile"></param>
        private void SetChannelTwoModulationFrequencyIfChanged(float modulationFrequency, float channelTwoDutyCycle, Ec1000JobFileBuilder jobFile)
        {
            if ((jobLaserParameters.ModulationFrequency != modulationFrequency) || (jobLaserParameters.ChannelTwoDutyCycle != channelTwoDutyCycle))
            {
                jobFile.SetModulationFrequency(2, modulationFrequency, channelTwoDutyCycle);
                jobLaserParameters.ModulationFrequency = modulationFrequency;
                jobLaserParameters.ChannelTwoDutyCycle = channelTwoDutyCycle;
            }
        }

        /// <summary>
        /// If max radial error is not the same, set it
        /// </summary>
        /// <param name="maxRadialError"></param>
        /// <param name="jobFile"></param>
        private void SetMaxRadialErrorIfChanged(float maxRadialError, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.MaxRadialError != maxRadialError)
            {
                jobFile.SetMaxRadialError(maxRadialError);
                jobLaserParameters.MaxRadialError = maxRadialError;
            }
        }

        /// <summary>
        /// If break angle is not the same, set it
        /// </summary>
        /// <param name="breakAngle"></param>
        /// <param name="jobFile"></param>
        private void SetBreakAngleIfChanged(float breakAngle, Ec1000JobFileBuilder jobFile)
        {
            if (jobLaserParameters.BreakAngle != breakAngle)
            {
                jobFile.SetBreakAngle(breakAngle);
                jobLaserParameters.BreakAngle = breakAngle;
            }
        }

        /// <summary>
        /// If the velocity compensation on/off state has changed, set it
        /// </summary>
        /// <param name="velocityCompensationOn"></param>
        /// <param name="jobFile"></param>
        private void SetVelocityCompensationOnIfChanged(bool velocityCompensationOn, Ec1000JobFileBuilder jobFile)
        {
            // jobVelocityCompensationOn holds the last on/off state written, kept apart from the mode, limit and
            // aggressiveness cached in jobLaserParameters.
            if (jobVelocityCompensationOn != velocityCompensationOn)
            {
                jobFile.SetVelocityCompensation(velocityCompensationOn);
                jobVelocityCompensationOn = velocityCompensationOn;
            }
        }

        private bool SameVariable(LaserVariable variable)
        {

            return variable.Name == this.jobLaserParameters.Name;
        }
        #endregion

        /// <summary>
        /// private type to collect many paths together in a consistent form
        /// </summary>
        private class ApertureCommand
        {
            public IList<Point3D> Points;
            public float PipelineDelay;
            public float JumpDelay;
            public float JumpSpeed;
            public float MarkDelay;
            public float LaserOffDelay;
            public int LaserOnDelay;
            public int PolyDelay;

            public ApertureCommand(IList<Point3D> points, float laserParametersPipelineDelay, float laserParametersJumpDelay, float laserParametersJumpSpeed, float laserParametersMarkDelay, float laserParametersLaserOffDelay, int laserParametersLaserOnDelay, int laserParametersPolyDelay)
            {
                // The list is stored by reference, so later changes made by the caller show
                // through here.
                this.Points = points;
                this.PipelineDelay = laserParametersPipelineDelay;
                this.JumpDelay = laserParametersJumpDelay;
                this.JumpSpeed = laserParametersJumpSpeed;
                this.MarkDelay = laserParametersMarkDelay;
                this.LaserOffDelay = laserParametersLaserOffDelay;
                this.LaserOnDelay = laserParametersLaserOnDelay;
                this.PolyDelay = laserParametersPolyDelay;
            }

            public ApertureCommand(Point3D point, Point3D point3D, float laserParametersPipelineDelay, float laserParametersJumpDelay, float laserParametersJumpSpeed, float laserParametersMarkDelay, float laserParametersLaserOffDelay, int laserParametersLaserOnDelay, int laserParametersPolyDelay)
            {
                // This overload builds its own two-point list, a single segment from point to
                // point3D.
                Points = new List<Point3D>();
                Points.Add(point);
                Points.Add(point3D);
                this.PipelineDelay = laserParametersPipelineDelay;
                this.JumpDelay = laserParametersJumpDelay;
                this.JumpSpeed = laserParametersJumpSpeed;
                this.MarkDelay = laserParametersMarkDelay;
                this.LaserOffDelay = laserParametersLaserOffDelay;
                this.LaserOnDelay = laserParametersLaserOnDelay;
                this.PolyDelay = laserParametersPolyDelay;
            }
        };
    }
}
