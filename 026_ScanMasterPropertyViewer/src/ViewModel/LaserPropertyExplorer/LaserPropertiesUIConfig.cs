/*
 * Holds one LaserPropertyUIConfig object per laser setting and fills in the allowed range for each
 * one, and a starting value for some wobble settings. The constructor creates every object up
 * front. Update must then run before the ranges mean anything. It takes them from the laser's
 * MinMax config, from fixed numbers, and from wobble constants. The constants are converted into
 * custom units when the unit asks for it. UpdateCircularWobbleSecondParamLimits can later narrow
 * only the CircularOverlap range, but the next Update call resets that range. Both methods pass a
 * caught exception and their inputs to Data2 and rethrow it.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMaster.Data.Laser;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    public class LaserPropertiesUIConfig
    {
        /// <summary>
        /// Update sets this first. All of its later unit-dependent steps read this field, not the
        /// parameter.
        /// </summary>
        private Unit Unit;

        /// <summary>
        /// Creates every config object here, so no property is null before the first Update. Update
        /// only changes limits and values on these same instances and never replaces them.
        /// </summary>
        public LaserPropertiesUIConfig( )
        {
            MarkSpeed = new LaserPropertyUIConfig<float>( );
            JumpSpeed = new LaserPropertyUIConfig<float>( );
            Power = new LaserPropertyUIConfig<float>( );
            Frequency = new LaserPropertyUIConfig<float>( );
            DutyCycle1 = new LaserPropertyUIConfig<float>( );
            DutyCycle2 = new LaserPropertyUIConfig<float>( );
            PulsePeriod = new LaserPropertyUIConfig<float>( );
            PulseWidth1 = new LaserPropertyUIConfig<float>( );
            PulseWidth2 = new LaserPropertyUIConfig<float>( );
            WobbleThickness = new LaserPropertyUIConfig<float>( );
            WobbleOverlap = new LaserPropertyUIConfig<float>( );
            RepeatCount = new LaserPropertyUIConfig<int>( );
            MarkDelay = new LaserPropertyUIConfig<int>( );
            JumpDelay = new LaserPropertyUIConfig<int>( );
            PolyDelay = new LaserPropertyUIConfig<int>( );
            LaserOnDelay = new LaserPropertyUIConfig<int>( );
            LaserOffDelay = new LaserPropertyUIConfig<int>( );
            PipelineDelay = new LaserPropertyUIConfig<float>( );
            PulseWaveform = new LaserPropertyUIConfig<int>( );
            CWMode = new LaserPropertyUIConfig<bool>( );
            VelocityCompensationMode = new LaserPropertyUIConfig<VelocityCompensationMode>( );
            VelocityCompensationLimit = new LaserPropertyUIConfig<float>( );
            VelocityCompensationAggressiveness = new LaserPropertyUIConfig<float>( );
            MaxRadialError = new LaserPropertyUIConfig<float>( );
            BreakAngle = new LaserPropertyUIConfig<float>( );
            DpiHorizontal = new LaserPropertyUIConfig<float>( );
            DpiVertical = new LaserPropertyUIConfig<float>( );
            RasterScanningDirection = new LaserPropertyUIConfig<RasterScanningDirection>( );
            PixelScanningDirection = new LaserPropertyUIConfig<PixelScanningDirection>( );
            PixelModulation = new LaserPropertyUIConfig<PixelModulation>( );
            Port = new LaserPropertyUIConfig<PowerPort>( );
            PulsePeriodPixel = new LaserPropertyUIConfig<float>( );
            LeadIn = new LaserPropertyUIConfig<float>( );
            LeadOut = new LaserPropertyUIConfig<float>( );
            SettlingTime = new LaserPropertyUIConfig<float>( );
            LaserOnTime = new LaserPropertyUIConfig<float>( );
            LissajousWobbleXWidth = new LaserPropertyUIConfig<float>( );
            LissajousWobbleYWidth = new LaserPropertyUIConfig<float>( );
            LissajousWobbleXFrequency = new LaserPropertyUIConfig<float>( );
            LissajousWobbleYFrequency = new LaserPropertyUIConfig<float>( );
            LissajousWobbleXPhase = new LaserPropertyUIConfig<float>( );
            CircularThickness = new LaserPropertyUIConfig<float>( );
            CircularOverlap = new LaserPropertyUIConfig<float>( );
            TableWobbleXFrequency = new LaserPropertyUIConfig<float>( );
            TableWobbleYFrequency = new LaserPropertyUIConfig<float>( );
            WobblePatternType = new LaserPropertyUIConfig<WobblePatternType>( );
            CircularWobbleSubType = new LaserPropertyUIConfig<CircularWobbleSubType>( );
            EnableWobble = new LaserPropertyUIConfig<bool>( );
        }

        /// <summary>
        /// The setters are private and only the constructor assigns them, so a reference taken to
        /// any of these objects stays valid across later Update calls.
        /// </summary>
        public LaserPropertyUIConfig<float> MarkSpeed { get; private set; }
        public LaserPropertyUIConfig<float> JumpSpeed { get; private set; }
        public LaserPropertyUIConfig<float> Power { get; private set; }
        public LaserPropertyUIConfig<float> Frequency { get; private set; }
        public LaserPropertyUIConfig<float> DutyCycle1 { get; private set; }
        public LaserPropertyUIConfig<float> DutyCycle2 { get; private set; }
        public LaserPropertyUIConfig<float> PulsePeriod { get; private set; }
        public LaserPropertyUIConfig<float> PulseWidth1 { get; private set; }
        public LaserPropertyUIConfig<float> PulseWidth2 { get; private set; }
        public LaserPropertyUIConfig<float> WobbleThickness { get; private set; }
        public LaserPropertyUIConfig<float> WobbleOverlap { get; private set; }
        public LaserPropertyUIConfig<int> RepeatCount { get; private set; }
        public LaserPropertyUIConfig<int> MarkDelay { get; private set; }
        public LaserPropertyUIConfig<int> JumpDelay { get; private set; }
        public LaserPropertyUIConfig<int> PolyDelay { get; private set; }
        public LaserPropertyUIConfig<int> LaserOnDelay { get; private set; }
        public LaserPropertyUIConfig<int> LaserOffDelay { get; private set; }
        public LaserPropertyUIConfig<float> PipelineDelay { get; private set; }
        public LaserPropertyUIConfig<int> PulseWaveform { get; private set; }
        public LaserPropertyUIConfig<bool> CWMode { get; private set; }
        public LaserPropertyUIConfig<VelocityCompensationMode> VelocityCompensationMode { get; private set; }
        public LaserPropertyUIConfig<float> VelocityCompensationLimit { get; private set; }
        public LaserPropertyUIConfig<float> VelocityCompensationAggressiveness { get; private set; }
        public LaserPropertyUIConfig<float> MaxRadialError { get; private set; }
        public LaserPropertyUIConfig<float> BreakAngle { get; private set; }
        public LaserPropertyUIConfig<float> DpiHorizontal { get; private set; }
        public LaserPropertyUIConfig<float> DpiVertical { get; private set; }
        public LaserPropertyUIConfig<RasterScanningDirection> RasterScanningDirection { get; private set; }
        public LaserPropertyUIConfig<PixelScanningDirection> PixelScanningDirection { get; private set; }
        public LaserPropertyUIConfig<PixelModulation> PixelModulation { get; private set; }
        public LaserPropertyUIConfig<PowerPort> Port { get; private set; }
        public LaserPropertyUIConfig<float> PulsePeriodPixel { get; private set; }
        public LaserPropertyUIConfig<float> LeadIn { get; private set; }
        public LaserPropertyUIConfig<float> LeadOut { get; private set; }
        public LaserPropertyUIConfig<float> SettlingTime { get; private set; }
        public LaserPropertyUIConfig<float> LaserOnTime { get; private set; }
        public LaserPropertyUIConfig<float> LissajousWobbleXWidth { get; private set; }
        public LaserPropertyUIConfig<float> LissajousWobbleYWidth { get; private set; }
        public LaserPropertyUIConfig<float> LissajousWobbleXFrequency { get; private set; }
        public LaserPropertyUIConfig<float> LissajousWobbleYFrequency { get; private set; }
        public LaserPropertyUIConfig<float> LissajousWobbleXPhase { get; private set; }
        public LaserPropertyUIConfig<float> CircularThickness { get; private set; }
        public LaserPropertyUIConfig<float> CircularOverlap { get; private set; }
        public LaserPropertyUIConfig<WobblePatternType> WobblePatternType { get; private set; }
        public LaserPropertyUIConfig<float> TableWobbleXFrequency { get; private set; }
        public LaserPropertyUIConfig<float> TableWobbleYFrequency { get; private set; }
        public LaserPropertyUIConfig<CircularWobbleSubType> CircularWobbleSubType { get; private set; }
        public LaserPropertyUIConfig<bool> EnableWobble { get; private set; }

        /// <summary>
        /// Recomputes every range from scratch on each call, so it can be called again when the
        /// unit or laser settings change. Some wobble values are also reset to their defaults each
        /// time, which discards any edits made to them since the last call.
        /// </summary>
        public void Update( Unit unit, LaserSettings laserSettings )
        {
            // These locals are declared outside the try so the catch block can report them. Any
            // that have not been reached yet when a failure happens still hold their default of
            // zero.
            MinMaxInfo laserMinMaxConfig = default;
            float powerPulsePeriodMin = default;
            float powerPulsePeriodMax = default;
            float powerPulseWidthMin = default;
            float powerPulseWidthMax = default;
            float unitScalingFactor = default;
            float lissajousThicknessMin = default;
            float lissajousThicknessMax = default;
            float circularThicknessMax = default;
            float circularThicknessMin = default;
            float circularThicknessDefault = default;
            try
            {
                Unit = unit;
                // If laserSettings or its Config is null, the exception is raised here, before any
                // range has changed, and it is reported and rethrown by the catch block.
                laserMinMaxConfig = laserSettings.Config.MinMax;

                Power.Limits(
                    laserMinMaxConfig.PowerMin,
                    laserMinMaxConfig.PowerMax );

                Frequency.Limits(
                    laserMinMaxConfig.FrequencyMin,
                    laserMinMaxConfig.FrequencyMax );

                DutyCycle1.Limits(
                    laserMinMaxConfig.DutyCycleMin,
                    laserMinMaxConfig.DutyCycleMax );

                DutyCycle2.Limits(
                    laserMinMaxConfig.DutyCycleMin,
                    laserMinMaxConfig.DutyCycleMax );

                // The shortest period comes from the highest frequency, and the longest from the
                // lowest. A zero frequency gives a period of 0 instead of the infinity that float
                // division would produce. For example, FrequencyMax 100000 gives a minimum of
                // 0.00001, and FrequencyMin 20 gives a maximum of 0.05.
                powerPulsePeriodMin = laserMinMaxConfig.FrequencyMax == 0 ? 0 : 1 / laserMinMaxConfig.FrequencyMax;

                powerPulsePeriodMax = laserSettings.Config.MinMax.FrequencyMin == 0 ? 0 : ( 1 / laserSettings.Config.MinMax.FrequencyMin );

                PulsePeriod.Limits(
                    powerPulsePeriodMin,
                    powerPulsePeriodMax );

                // The width range pairs the shortest period with the smallest duty cycle, and the
                // longest period with the largest. This way it covers every period and duty
                // combination. For example, with periods 0.00001 to 0.05 and duty 10 to 90, the
                // width runs from 0.000001 to 0.045.
                powerPulseWidthMin = powerPulsePeriodMin * laserMinMaxConfig.DutyCycleMin / 100;

                powerPulseWidthMax = powerPulsePeriodMax * laserMinMaxConfig.DutyCycleMax / 100;

                PulseWidth1.Limits(
                    powerPulseWidthMin,
                    powerPulseWidthMax );

                PulseWidth2.Limits(
                    powerPulseWidthMin,
                    powerPulseWidthMax );

                // From here down to PipelineDelay the ranges are fixed numbers that do not depend
                // on the laser config or the unit.
                WobbleOverlap.Limits(
                    .2f,
                    .8f );

                RepeatCount.Limits(
                    2,
                    16 );

                JumpDelay.Limits(
                    0,
                    255 );

                MarkDelay.Limits(
                    0,
                    255 );

                PolyDelay.Limits(
                    0,
                    255 );

                LaserOnDelay.Limits(
                    0,
                    255 );

                LaserOffDelay.Limits(
                    0,
                    255 );

                PipelineDelay.Limits(
                    1.0f,
                    254.0f );

                // This scales the speed, thickness and error maxima below, and it divides the
                // millimetre wobble constants when the unit type is CustomUnits. For example,
                // CustomUnitsPerInch 1000 gives a factor of 1, and 25.4 gives 0.0254, which turns
                // the 100000 speed maximum into 2540.
                unitScalingFactor = Unit.CustomUnitsPerInch / 1000.0f;

                // Only the maximum is scaled, so the minimum stays at 100 in every unit.
                MarkSpeed.Limits(
                    100.0f,
                    100000.0f * unitScalingFactor );

                JumpSpeed.Limits(
                    100.0f,
                    100000.0f * unitScalingFactor );

                WobbleThickness.Limits(
                    0,
                    10 * unitScalingFactor );

                PulseWaveform.Limits(
                   0,
                   16 );

                // Boolean and enum properties, and several float ones further down, get Limits
                // with no arguments. Unlike the numeric calls around them, no range values are
                // passed from here.
                CWMode.Limits( );
                VelocityCompensationMode.Limits( );

                VelocityCompensationLimit.Limits(
                    0,
                    30 );

                VelocityCompensationAggressiveness.Limits(
                    0,
                    100 );

                MaxRadialError.Limits(
                    0,
                    1000 * unitScalingFactor );

                BreakAngle.Limits(
                    0,
                    180 );

                DpiHorizontal.Limits(
                    0,
                    1000 );

                DpiVertical.Limits(
                    0,
                    1000 );

                RasterScanningDirection.Limits( );
                PixelScanningDirection.Limits( );
                PixelModulation.Limits( );
                Port.Limits( );

                PulsePeriodPixel.Limits( );

                LeadIn.Limits( );
                LeadOut.Limits( );
                SettlingTime.Limits( );
                LaserOnTime.Limits( );

                WobblePatternType.Limits( );

                // The wobble constants are in millimetres. They stay that way unless the unit type
                // is CustomUnits, in which case they are divided by the scaling factor. For
                // example, with a factor of 2, a 4 mm bound becomes 2.
                lissajousThicknessMin = WobbleConstants.LissajousXWidthMinInMM;
                lissajousThicknessMax = WobbleConstants.LissajousXWidthMaxInMM;

                if ( Unit.UnitType == Unit.CustomUnits )
                {
                    lissajousThicknessMin /= unitScalingFactor;
                    lissajousThicknessMax /= unitScalingFactor;
                }

                LissajousWobbleXWidth.Limits(
                    lissajousThicknessMin,
                    lissajousThicknessMax );

                LissajousWobbleYWidth.Limits(
                    lissajousThicknessMin,
                    lissajousThicknessMax );

                // The Y frequency uses the same X-named constants as X, so both axes get one
                // shared range.
                LissajousWobbleXFrequency.Limits(
                   WobbleConstants.LissajousXFreqMin,
                   WobbleConstants.LissajousXFreqMax );

                LissajousWobbleYFrequency.Limits(
                   WobbleConstants.LissajousXFreqMin,
                   WobbleConstants.LissajousXFreqMax );

                LissajousWobbleXPhase.Limits(
                    -180,
                    180 );

                // The width defaults are assigned in millimetres first and then divided in place,
                // so for custom units they end up in the same units as the width limits set just
                // above.
                LissajousWobbleXWidth.Value = WobbleConstants.LissajousDefaultXWidthInMM;
                LissajousWobbleYWidth.Value = WobbleConstants.LissajousDefaultXWidthInMM;

                if ( Unit.UnitType == Unit.CustomUnits )
                {
                    LissajousWobbleXWidth.Value /= unitScalingFactor;
                    LissajousWobbleYWidth.Value /= unitScalingFactor;
                }

                LissajousWobbleXFrequency.Value = WobbleConstants.LissajousDefaultXFrequency;
                LissajousWobbleYFrequency.Value = WobbleConstants.LissajousDefaultXFrequency;

                // A phase of 0 sits in the middle of the -180 to 180 range set above.
                LissajousWobbleXPhase.Value = 0;

                CircularWobbleSubType.Limits( );

                // Both thickness bounds go through the same conversion, so the min and the max
                // always share one unit.
                circularThicknessMax = WobbleConstants.CircularThicknessMaxinMM;

                if ( Unit.UnitType == Unit.CustomUnits )
                {
                    circularThicknessMax /= unitScalingFactor;
                }
                circularThicknessMin = WobbleConstants.CircularThicknessMininMM;

                if ( Unit.UnitType == Unit.CustomUnits )
                {
                    circularThicknessMin /= unitScalingFactor;
                }

                CircularThickness.Limits( circularThicknessMin, circularThicknessMax );

                // This 0 to 1 range is the one UpdateCircularWobbleSecondParamLimits can replace
                // later. The default of 0.2 set below falls inside it.
                CircularOverlap.Limits( 0, 1 );
                circularThicknessDefault = WobbleConstants.CircularDefaultThicknessInMM;
                if ( Unit.UnitType == Unit.CustomUnits )
                {
                    circularThicknessDefault /= unitScalingFactor;
                }
                CircularThickness.Value = circularThicknessDefault;
                CircularOverlap.Value = 0.2f;

                // Table wobble frequencies reuse the Lissajous X frequency range, but their
                // defaults come from their own table wobble constants.
                TableWobbleXFrequency.Limits(
                   WobbleConstants.LissajousXFreqMin,
                   WobbleConstants.LissajousXFreqMax );

                TableWobbleYFrequency.Limits(
                   WobbleConstants.LissajousXFreqMin,
                   WobbleConstants.LissajousXFreqMax );

                TableWobbleXFrequency.Value = WobbleConstants.TableWobbleXDefaultFreqInHz;
                TableWobbleYFrequency.Value = WobbleConstants.TableWobbleYDefaultFreqInHz;

                EnableWobble.Limits( );

            }
            catch ( System.Exception ex )
            {
                // The instance, the inputs and every local are passed along, so whatever was
                // computed before the failure can be reported with the exception.
                ex.Data2( this, unit, laserSettings, laserMinMaxConfig, powerPulsePeriodMin, powerPulsePeriodMax, powerPulseWidthMin, powerPulseWidthMax
                    , unitScalingFactor, lissajousThicknessMin, lissajousThicknessMax, circularThicknessMax, circularThicknessMin, circularThicknessDefault );
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers still see the failure after it has been reported.
                throw;
            }
        }

        /// <summary>
        /// Only the CircularOverlap range changes here, and its value is not touched. Because
        /// Update resets this range to 0 to 1, this method has to be called again after every
        /// Update for the narrower range to hold.
        /// </summary>
        public void UpdateCircularWobbleSecondParamLimits( float min, float max )
        {
            try
            {
                CircularOverlap.Limits( min, max );
            }
            catch ( System.Exception ex )
            {
                // On failure this reports the instance and the requested bounds, the same way
                // Update does, and then rethrows.
                ex.Data2( this, min, max );
                throw;
            }
        }
    }
}
