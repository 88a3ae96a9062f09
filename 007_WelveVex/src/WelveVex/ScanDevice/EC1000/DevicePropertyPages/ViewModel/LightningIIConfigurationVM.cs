/*
 * Holds the Lightning II hardware configuration as an editable view model, converting values
 * between the stored model's scale and the scale the property page works in. InitializeVM reads
 * the held LightningIIHardwareConfiguration into flat properties and freshly built nested
 * parameter view models. Length, velocity and error values are multiplied by 1000, timing values
 * by 1,000,000 and ratios by 100. UpdateData reverses those factors and writes back into a model,
 * either the held one or a fresh one for SaveCopyToDisk. InitializeVM must run before Clone or
 * UpdateData, because the nested view models stay null until it does.
 */
using System;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.Models;
using System.Xml;
using WelveVex.ScanDevice.LightningII.HardwareConfiguration;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    /// Every conversion factor applied in InitializeVM has a matching divisor in the private
    /// UpdateData. Adding or rescaling a field therefore means touching InitializeVM, Clone and
    /// UpdateData together.
    /// </summary>
    internal class LightningIIConfigurationVM : DeviceConfigurationVM
    {
        /// <summary>
        /// The model this view model was built from: InitializeVM reads it, UpdateData writes it,
        /// and XmlData and SaveToDisk serialize it. Clones receive the same reference, so
        /// UpdateData on a clone writes into this same object.
        /// </summary>
        private LightningIIHardwareConfiguration lightnignIIConfiguration;
        /// <summary>
        /// Held at 1000 times the model value and rounded to three decimals when loaded, e.g. 0.25
        /// in the model shows as 250.
        /// </summary>
        public double FocalLength
        {
            get; set;
        }

        public double FullFieldAngle
        {
            get; set;
        }

        /// <summary>
        /// An int copied to and from the model without any conversion.
        /// </summary>
        public int ReadLicenseFromCard
        {
            get; set;
        }

        /// <summary>
        /// Null until InitializeVM assigns it. The same holds for the other nested parameter view
        /// models below.
        /// </summary>
        public PointParametersVM PointParams
        {
            get; set;
        }

        public VectorParametersVM VectorParams
        {
            get; set;
        }

        public CircleParametersVM CircleParams
        {
            get; set;
        }

        public SpiralParametersVM SpiralParams
        {
            get; set;
        }

        public LightningIILaserParametersVM LaserParameters
        {
            get; set;
        }

        /// <summary>
        /// The path strings are copied to and from the model unchanged, and this class does not
        /// check or open them.
        /// </summary>
        public string CorrectionFilePath
        {
            get; set;
        }

        public string IoConfigurationFile
        {
            get; set;
        }
        /// <summary>
        /// Only stores the reference and leaves every property at its default. A caller must invoke
        /// InitializeVM before the values mean anything.
        /// </summary>
        public LightningIIConfigurationVM(LightningIIHardwareConfiguration lightnignIIConfiguration)
        {
            this.lightnignIIConfiguration = lightnignIIConfiguration;
        }

        public override ConfigurationCategory ConfigurationCategory
        {
            get { return ConfigurationCategory.LightningIIHardwareConfiguration; }
        }

        /// <summary>
        /// Serializes the held model rather than these properties, so edits show up here only after
        /// UpdateData has pushed them into the model.
        /// </summary>
        public override string XmlData
        {
            get { return lightnignIIConfiguration.Serialize(); }
        }

        /// <summary>
        /// Overwrites every property from the held model and replaces each nested view model with a
        /// new instance, so any unsaved edits in the view are discarded. Values are scaled into the
        /// view's range: lengths, velocities and errors times 1000, timing adjustments times
        /// 1,000,000, and ratios times 100. Enum, rate, settle and angle values pass through
        /// unchanged.
        /// </summary>
        public override void InitializeVM()
        {
            // Worked example: a stored 0.1234567 becomes 123.4567, which rounds to 123.457.
            // Because UpdateData divides without rounding, saving this value back gives 0.123457.
            FocalLength = Math.Round((lightnignIIConfiguration.FocalLength * 1000), 3);
            FullFieldAngle = lightnignIIConfiguration.FullFieldAngle;
            ReadLicenseFromCard = lightnignIIConfiguration.ReadLicenseFromCard;
            CorrectionFilePath = lightnignIIConfiguration.CorrectionFilePath;
            IoConfigurationFile = lightnignIIConfiguration.IoConfigurationFile;
            
            // Each call builds a fresh PointParametersVM, so references to an earlier instance
            // stop reflecting this view model.
            PointParams = new PointParametersVM();

            PointParams.Acknowledge = lightnignIIConfiguration.PointParams.Acknowledge;
            PointParams.AckEvent = lightnignIIConfiguration.PointParams.AckEvent;
            // A stored 2.5 shows as 2500, and UpdateData divides it back by 1000.
            PointParams.Velocity = lightnignIIConfiguration.PointParams.Velocity * 1000;
            PointParams.LinkRate = lightnignIIConfiguration.PointParams.LinkRate;
            PointParams.LinkSettleTC = lightnignIIConfiguration.PointParams.LinkSettleTC;
            PointParams.LinkError = lightnignIIConfiguration.PointParams.LinkError * 1000;
            PointParams.Mode = lightnignIIConfiguration.PointParams.Mode;
            // A stored 0.000015 shows as 15. The vector laser on/off adjustments use the same
            // factor of 1,000,000.
            PointParams.LaserOnAdjust = lightnignIIConfiguration.PointParams.LaserOnAdjust * 1000000;
            VectorParams = new VectorParametersVM();

            VectorParams.Mode = lightnignIIConfiguration.VectorParams.Mode;
            // Ratios are shown scaled by 100, e.g. 0.8 becomes 80. MaxAccelerationRatio here, and
            // the circle and spiral ratios, use the same factor.
            VectorParams.EndVelocityRatio = lightnignIIConfiguration.VectorParams.EndVelocityRatio * 100;
            VectorParams.MidVelocity = lightnignIIConfiguration.VectorParams.MidVelocity * 1000;
            VectorParams.BreakAngle = lightnignIIConfiguration.VectorParams.BreakAngle;
            VectorParams.Acceleration = lightnignIIConfiguration.VectorParams.Acceleration;
            VectorParams.MaxRadialError = lightnignIIConfiguration.VectorParams.MaxRadialError * 1000;
            VectorParams.LinkRate = lightnignIIConfiguration.VectorParams.LinkRate;
            VectorParams.VertexSettleTC = lightnignIIConfiguration.VectorParams.VertexSettleTC;
            VectorParams.LinkSettleTC = lightnignIIConfiguration.VectorParams.LinkSettleTC;
            VectorParams.MaxAccelerationRatio = lightnignIIConfiguration.VectorParams.MaxAccelerationRatio*100;
            VectorParams.Acknowledge = lightnignIIConfiguration.VectorParams.Acknowledge;
            VectorParams.AckEvent = lightnignIIConfiguration.VectorParams.AckEvent;
            VectorParams.LaserOnAdjust = lightnignIIConfiguration.VectorParams.LaserOnAdjust * 1000000;
            VectorParams.LaserOffAdjust = lightnignIIConfiguration.VectorParams.LaserOffAdjust * 1000000; 

            CircleParams = new CircleParametersVM();

            // Several model members differ in spelling from the view model, such as CircleSettleTc
            // versus CircleSettleTC and MaxAccelRatio versus MaxAccelerationRatio. Each pair is
            // mapped by hand both here and in UpdateData.
            CircleParams.CircleLinkRate = lightnignIIConfiguration.CircleParams.CircleLinkRate;
            CircleParams.CircleSettleTC = lightnignIIConfiguration.CircleParams.CircleSettleTc;
            CircleParams.LinkRate = lightnignIIConfiguration.CircleParams.LinkRate;
            CircleParams.MaxRadius = lightnignIIConfiguration.CircleParams.MaxRadius * 1000;
            CircleParams.MinRadius = lightnignIIConfiguration.CircleParams.MinRadius * 1000;
            CircleParams.DeltaRadius = lightnignIIConfiguration.CircleParams.DeltaRadius * 1000;
            CircleParams.MaxVelocity = lightnignIIConfiguration.CircleParams.MaxVelocity * 1000;
            CircleParams.Mode = lightnignIIConfiguration.CircleParams.Mode;
            CircleParams.MaxAccelerationRatio = lightnignIIConfiguration.CircleParams.MaxAccelRatio*100;
            CircleParams.MaxFreqRatio = lightnignIIConfiguration.CircleParams.MaxFreqRatio*100;
            CircleParams.RevsPerCircle = lightnignIIConfiguration.CircleParams.RevsPerCircle;
            CircleParams.LinkError = lightnignIIConfiguration.CircleParams.LinkError * 1000;
            CircleParams.LinkSettleTC = lightnignIIConfiguration.CircleParams.LinkSettleTc;
            CircleParams.Acknowledge = lightnignIIConfiguration.CircleParams.Acknowledge;
            CircleParams.AckEvent = lightnignIIConfiguration.CircleParams.AckEvent;
            // DeltaZ is scaled by 1000 like the radii, while StartAngle and FRevPerCircle pass
            // through unscaled.
            CircleParams.DeltaZ = lightnignIIConfiguration.CircleParams.DeltaZ * 1000;
            CircleParams.StartAngle = lightnignIIConfiguration.CircleParams.StartAngle;
            CircleParams.FRevPerCircle = lightnignIIConfiguration.CircleParams.FRevPerCircle;

            SpiralParams = new SpiralParametersVM();

            SpiralParams.MaxRadius = lightnignIIConfiguration.SpiralParams.MaxRadius * 1000;
            SpiralParams.MinRadius = lightnignIIConfiguration.SpiralParams.MinRadius * 1000;
            SpiralParams.DeltaRadius = lightnignIIConfiguration.SpiralParams.DeltaRadius * 1000;
            SpiralParams.MaxVelocity = lightnignIIConfiguration.SpiralParams.MaxVelocity * 1000;
            SpiralParams.MaxAccelerationRatio = lightnignIIConfiguration.SpiralParams.MaxAccelerationRatio*100;
            SpiralParams.LinkRate = lightnignIIConfiguration.SpiralParams.LinkRate;
            SpiralParams.LinkSettleTC = lightnignIIConfiguration.SpiralParams.LinkSettleTC;
            // NumStarts, Mode, StartAngle and Direction are copied without scaling. Only the
            // radius, velocity and error fields and the two ratios are converted.
            SpiralParams.NumStarts = lightnignIIConfiguration.SpiralParams.NumStarts;
            SpiralParams.Mode = lightnignIIConfiguration.SpiralParams.Mode;
            SpiralParams.StartAngle = lightnignIIConfiguration.SpiralParams.StartAngle;
            SpiralParams.Direction = lightnignIIConfiguration.SpiralParams.Direction;
            SpiralParams.MaxFreqRatio = lightnignIIConfiguration.SpiralParams.MaxFreqRatio*100;
            SpiralParams.LinkError = lightnignIIConfiguration.SpiralParams.LinkError * 1000;
            SpiralParams.Acknowledge = lightnignIIConfiguration.SpiralParams.Acknowledge;
            SpiralParams.AckEvent = lightnignIIConfiguration.SpiralParams.AckEvent;

            // In the laser parameters, the times and widths are multiplied by 1,000,000 and
            // VectorVelocity by 1000. The powers, PWM frequencies and Count pass through
            // unchanged.
            LaserParameters = new LightningIILaserParametersVM();

            LaserParameters.OutFallTime = lightnignIIConfiguration.LaserParameters.OutfallTime * 1000000;
            LaserParameters.OutRiseTime = lightnignIIConfiguration.LaserParameters.OutRiseTime * 1000000;
            LaserParameters.Count = lightnignIIConfiguration.LaserParameters.Count;
            LaserParameters.PulseDwell = lightnignIIConfiguration.LaserParameters.PulseDwell * 1000000;
            LaserParameters.PulsePower = lightnignIIConfiguration.LaserParameters.PulsePower;
            // The 1000000.0 literal gives the same result as the integer 1000000 used on the
            // neighbouring lines, since the operand is a double either way.
            LaserParameters.PulseWidth = lightnignIIConfiguration.LaserParameters.PulseWidth * 1000000.0;
            LaserParameters.VectorPower = lightnignIIConfiguration.LaserParameters.VectorPower;
            LaserParameters.VectorPWMFrequency = lightnignIIConfiguration.LaserParameters.VectorPwmFrequency;
            LaserParameters.VectorPWMWidth = lightnignIIConfiguration.LaserParameters.VectorPwmWidth * 1000000;
            LaserParameters.VectorVelocity = lightnignIIConfiguration.LaserParameters.VectorVelocity * 1000;
            LaserParameters.OffPower = lightnignIIConfiguration.LaserParameters.OffPower;
            LaserParameters.OffPWMFrequency = lightnignIIConfiguration.LaserParameters.OffPwmFrequency;
            LaserParameters.OffPWMWidth = lightnignIIConfiguration.LaserParameters.OffPwmWidth * 1000000;
        }

        /// <summary>
        /// Pushes the current view values into the held model. This must run before SaveToDisk or
        /// XmlData if those are to include the edits.
        /// </summary>
        public override void UpdateData()
        {
            UpdateData(lightnignIIConfiguration);
        }

        /// <summary>
        /// Writes the view values into a brand-new configuration and saves that. The held model is
        /// left untouched, so the file can differ from what XmlData returns.
        /// </summary>
        internal override void SaveCopyToDisk(string fileName)
        {
            var savingLightnignIIConfiguration = new LightningIIHardwareConfiguration();
            UpdateData(savingLightnignIIConfiguration);
            SaveToDisk(fileName, savingLightnignIIConfiguration);
        }

        /// <summary>
        /// Saves the held model exactly as it stands, without calling UpdateData first, so view
        /// edits not yet pushed are not written.
        /// </summary>
        internal override void SaveToDisk(string fileName)
        {
            SaveToDisk(fileName, lightnignIIConfiguration);
        }


        /// <summary>
        /// Copies values that are already in view scale, so no conversion factors apply here. New
        /// nested view models are created, which means editing the clone's parameters does not
        /// change this instance. The underlying model reference is shared, though. This throws
        /// NullReferenceException if InitializeVM has not run, because the nested view models are
        /// read without a null check.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            var cloned = new LightningIIConfigurationVM(lightnignIIConfiguration);

            cloned.FocalLength = this.FocalLength;
            cloned.FullFieldAngle = this.FullFieldAngle;
            cloned.ReadLicenseFromCard = this.ReadLicenseFromCard;
            cloned.CorrectionFilePath = this.CorrectionFilePath;
            cloned.IoConfigurationFile = this.IoConfigurationFile;

            cloned.PointParams = new PointParametersVM();

            cloned.PointParams.Acknowledge = this.PointParams.Acknowledge;
            cloned.PointParams.AckEvent = this.PointParams.AckEvent;
            cloned.PointParams.Velocity = this.PointParams.Velocity;
            cloned.PointParams.LinkRate = this.PointParams.LinkRate;
            cloned.PointParams.LinkSettleTC = this.PointParams.LinkSettleTC;
            cloned.PointParams.LinkError = PointParams.LinkError;
            cloned.PointParams.Mode = this.PointParams.Mode;
            cloned.PointParams.LaserOnAdjust = this.PointParams.LaserOnAdjust;

            cloned.VectorParams = new VectorParametersVM();

            cloned.VectorParams.Mode = this.VectorParams.Mode;
            cloned.VectorParams.EndVelocityRatio = this.VectorParams.EndVelocityRatio;
            cloned.VectorParams.MidVelocity = this.VectorParams.MidVelocity;
            cloned.VectorParams.BreakAngle = this.VectorParams.BreakAngle;
            cloned.VectorParams.Acceleration = this.VectorParams.Acceleration;
            cloned.VectorParams.MaxRadialError = this.VectorParams.MaxRadialError;
            cloned.VectorParams.LinkRate = this.VectorParams.LinkRate;
            cloned.VectorParams.VertexSettleTC = this.VectorParams.VertexSettleTC;
            cloned.VectorParams.LinkSettleTC = this.VectorParams.LinkSettleTC;
            cloned.VectorParams.MaxAccelerationRatio = this.VectorParams.MaxAccelerationRatio;
            cloned.VectorParams.Acknowledge = this.VectorParams.Acknowledge;
            cloned.VectorParams.AckEvent = this.VectorParams.AckEvent;
            cloned.VectorParams.LaserOnAdjust = this.VectorParams.LaserOnAdjust;
            cloned.VectorParams.LaserOffAdjust = this.VectorParams.LaserOffAdjust;

            cloned.CircleParams = new CircleParametersVM();

            cloned.CircleParams.CircleLinkRate = this.CircleParams.CircleLinkRate;
            cloned.CircleParams.CircleSettleTC = this.CircleParams.CircleSettleTC;
            cloned.CircleParams.LinkRate = this.CircleParams.LinkRate;
            cloned.CircleParams.MaxRadius = this.CircleParams.MaxRadius;
            cloned.CircleParams.MinRadius = this.CircleParams.MinRadius;
            cloned.CircleParams.DeltaRadius = this.CircleParams.DeltaRadius;
            cloned.CircleParams.MaxVelocity = this.CircleParams.MaxVelocity;
            cloned.CircleParams.Mode = this.CircleParams.Mode;
            cloned.CircleParams.MaxAccelerationRatio = this.CircleParams.MaxAccelerationRatio;
            cloned.CircleParams.MaxFreqRatio = this.CircleParams.MaxFreqRatio;
            cloned.CircleParams.RevsPerCircle = this.CircleParams.RevsPerCircle;
            cloned.CircleParams.LinkError = this.CircleParams.LinkError;
            cloned.CircleParams.LinkSettleTC = this.CircleParams.LinkSettleTC;
            cloned.CircleParams.Acknowledge = this.CircleParams.Acknowledge;
            cloned.CircleParams.AckEvent = this.CircleParams.AckEvent;
            cloned.CircleParams.DeltaZ = this.CircleParams.DeltaZ;
            cloned.CircleParams.StartAngle = this.CircleParams.StartAngle;
            cloned.CircleParams.FRevPerCircle = this.CircleParams.FRevPerCircle;

            cloned.SpiralParams = new SpiralParametersVM();

            cloned.SpiralParams.MaxRadius = this.SpiralParams.MaxRadius;
            cloned.SpiralParams.MinRadius = this.SpiralParams.MinRadius;
            cloned.SpiralParams.DeltaRadius = this.SpiralParams.DeltaRadius;
            cloned.SpiralParams.MaxVelocity = this.SpiralParams.MaxVelocity;
            cloned.SpiralParams.MaxAccelerationRatio = this.SpiralParams.MaxAccelerationRatio;
            cloned.SpiralParams.LinkRate = this.SpiralParams.LinkRate;
            cloned.SpiralParams.LinkSettleTC = this.SpiralParams.LinkSettleTC;
            cloned.SpiralParams.NumStarts = this.SpiralParams.NumStarts;
            cloned.SpiralParams.Mode = this.SpiralParams.Mode;
            cloned.SpiralParams.StartAngle = this.SpiralParams.StartAngle;
            cloned.SpiralParams.Direction = this.SpiralParams.Direction;
            cloned.SpiralParams.MaxFreqRatio = this.SpiralParams.MaxFreqRatio;
            cloned.SpiralParams.LinkError = this.SpiralParams.LinkError;
            cloned.SpiralParams.Acknowledge = this.SpiralParams.Acknowledge;
            cloned.SpiralParams.AckEvent = this.SpiralParams.AckEvent;

            cloned.LaserParameters = new LightningIILaserParametersVM();

            cloned.LaserParameters.OutFallTime = this.LaserParameters.OutFallTime;
            cloned.LaserParameters.OutRiseTime = this.LaserParameters.OutRiseTime;
            cloned.LaserParameters.Count = this.LaserParameters.Count;
            cloned.LaserParameters.PulseDwell = this.LaserParameters.PulseDwell;
            cloned.LaserParameters.PulsePower = this.LaserParameters.PulsePower;
            cloned.LaserParameters.PulseWidth = this.LaserParameters.PulseWidth;
            cloned.LaserParameters.VectorPower = this.LaserParameters.VectorPower;
            cloned.LaserParameters.VectorPWMFrequency = this.LaserParameters.VectorPWMFrequency;
            cloned.LaserParameters.VectorPWMWidth = this.LaserParameters.VectorPWMWidth;
            cloned.LaserParameters.VectorVelocity = this.LaserParameters.VectorVelocity;
            cloned.LaserParameters.OffPower = this.LaserParameters.OffPower;
            cloned.LaserParameters.OffPWMFrequency = this.LaserParameters.OffPWMFrequency;
            cloned.LaserParameters.OffPWMWidth = this.LaserParameters.OffPWMWidth;


            return cloned;
        }


        /// <summary>
        /// Inverse of InitializeVM: each scaled value is divided by the same factor, e.g. a
        /// velocity of 2500 becomes 2.5 and a ratio of 80 becomes 0.8. The target's nested
        /// parameter objects are replaced, not updated in place, so only the members assigned below
        /// carry values. Anything else in a new nested object keeps the value it was constructed
        /// with.
        /// </summary>
        private void UpdateData(LightningIIHardwareConfiguration lightningIIHardwareConfiguration)
        {
            // Integer literals are fine here because FocalLength is a double, so the division is
            // floating-point. The same holds for every divisor below.
            lightningIIHardwareConfiguration.FocalLength = FocalLength/1000;
            lightningIIHardwareConfiguration.FullFieldAngle = FullFieldAngle;
            lightningIIHardwareConfiguration.ReadLicenseFromCard = ReadLicenseFromCard;
            lightningIIHardwareConfiguration.CorrectionFilePath = CorrectionFilePath;
            lightningIIHardwareConfiguration.IoConfigurationFile = IoConfigurationFile;

            // Assigning a new PointParameters detaches any reference someone held to the previous
            // nested object. The vector, circle, spiral and laser objects are replaced the same
            // way.
            lightningIIHardwareConfiguration.PointParams = new PointParameters();

            lightningIIHardwareConfiguration.PointParams.Acknowledge = PointParams.Acknowledge;
            lightningIIHardwareConfiguration.PointParams.AckEvent = PointParams.AckEvent;
            lightningIIHardwareConfiguration.PointParams.Velocity = PointParams.Velocity/1000;
            lightningIIHardwareConfiguration.PointParams.LinkRate = PointParams.LinkRate;
            lightningIIHardwareConfiguration.PointParams.LinkSettleTC = PointParams.LinkSettleTC;
            lightningIIHardwareConfiguration.PointParams.LinkError = PointParams.LinkError/1000;
            lightningIIHardwareConfiguration.PointParams.Mode = PointParams.Mode;
            lightningIIHardwareConfiguration.PointParams.LaserOnAdjust = PointParams.LaserOnAdjust / 1000000;
            lightningIIHardwareConfiguration.VectorParams = new VectorParameters();

            lightningIIHardwareConfiguration.VectorParams.Mode = VectorParams.Mode;
            lightningIIHardwareConfiguration.VectorParams.EndVelocityRatio = VectorParams.EndVelocityRatio/100;
            lightningIIHardwareConfiguration.VectorParams.MidVelocity = VectorParams.MidVelocity/1000;
            lightningIIHardwareConfiguration.VectorParams.BreakAngle = VectorParams.BreakAngle;
            lightningIIHardwareConfiguration.VectorParams.Acceleration = VectorParams.Acceleration;
            lightningIIHardwareConfiguration.VectorParams.MaxRadialError = VectorParams.MaxRadialError/1000;
            lightningIIHardwareConfiguration.VectorParams.LinkRate = VectorParams.LinkRate;
            lightningIIHardwareConfiguration.VectorParams.VertexSettleTC = VectorParams.VertexSettleTC;
            lightningIIHardwareConfiguration.VectorParams.LinkSettleTC = VectorParams.LinkSettleTC;
            lightningIIHardwareConfiguration.VectorParams.MaxAccelerationRatio = VectorParams.MaxAccelerationRatio/100;
            lightningIIHardwareConfiguration.VectorParams.Acknowledge= VectorParams.Acknowledge;
            lightningIIHardwareConfiguration.VectorParams.AckEvent = VectorParams.AckEvent;
            lightningIIHardwareConfiguration.VectorParams.LaserOnAdjust = VectorParams.LaserOnAdjust / 1000000;
            lightningIIHardwareConfiguration.VectorParams.LaserOffAdjust = VectorParams.LaserOffAdjust / 1000000;

            lightningIIHardwareConfiguration.CircleParams = new CircleParameters();

            lightningIIHardwareConfiguration.CircleParams.CircleLinkRate = CircleParams.CircleLinkRate;
            // Reverses the name mapping from InitializeVM: CircleSettleTC goes to CircleSettleTc
            // and MaxAccelerationRatio to MaxAccelRatio.
            lightningIIHardwareConfiguration.CircleParams.CircleSettleTc = CircleParams.CircleSettleTC;
            lightningIIHardwareConfiguration.CircleParams.LinkRate = CircleParams.LinkRate;
            lightningIIHardwareConfiguration.CircleParams.MaxRadius = CircleParams.MaxRadius/1000;
            lightningIIHardwareConfiguration.CircleParams.MinRadius = CircleParams.MinRadius/1000;
            lightningIIHardwareConfiguration.CircleParams.DeltaRadius = CircleParams.DeltaRadius/1000;
            lightningIIHardwareConfiguration.CircleParams.MaxVelocity = CircleParams.MaxVelocity/1000;
            lightningIIHardwareConfiguration.CircleParams.Mode = CircleParams.Mode;
            lightningIIHardwareConfiguration.CircleParams.MaxAccelRatio = CircleParams.MaxAccelerationRatio/100;
            lightningIIHardwareConfiguration.CircleParams.MaxFreqRatio = CircleParams.MaxFreqRatio/100;
            lightningIIHardwareConfiguration.CircleParams.RevsPerCircle = CircleParams.RevsPerCircle;
            lightningIIHardwareConfiguration.CircleParams.LinkError = CircleParams.LinkError/1000;
            lightningIIHardwareConfiguration.CircleParams.LinkSettleTc = CircleParams.LinkSettleTC;            
            lightningIIHardwareConfiguration.CircleParams.Acknowledge = CircleParams.Acknowledge;
            lightningIIHardwareConfiguration.CircleParams.AckEvent = CircleParams.AckEvent;
            // DeltaZ is divided by 1000, matching its scaling on load.
            lightningIIHardwareConfiguration.CircleParams.DeltaZ = CircleParams.DeltaZ/1000;
            lightningIIHardwareConfiguration.CircleParams.StartAngle = CircleParams.StartAngle;
            lightningIIHardwareConfiguration.CircleParams.FRevPerCircle = CircleParams.FRevPerCircle;

            lightningIIHardwareConfiguration.SpiralParams = new SpiralParameters();

            lightningIIHardwareConfiguration.SpiralParams.MaxRadius = SpiralParams.MaxRadius/1000;
            lightningIIHardwareConfiguration.SpiralParams.MinRadius = SpiralParams.MinRadius/1000;
            lightningIIHardwareConfiguration.SpiralParams.DeltaRadius = SpiralParams.DeltaRadius/1000;
            lightningIIHardwareConfiguration.SpiralParams.MaxVelocity = SpiralParams.MaxVelocity/1000;
            lightningIIHardwareConfiguration.SpiralParams.MaxAccelerationRatio = SpiralParams.MaxAccelerationRatio/100;
            lightningIIHardwareConfiguration.SpiralParams.LinkRate = SpiralParams.LinkRate;
            lightningIIHardwareConfiguration.SpiralParams.LinkSettleTC = SpiralParams.LinkSettleTC;
            lightningIIHardwareConfiguration.SpiralParams.NumStarts = SpiralParams.NumStarts;
            lightningIIHardwareConfiguration.SpiralParams.Mode = SpiralParams.Mode;
            lightningIIHardwareConfiguration.SpiralParams.StartAngle = SpiralParams.StartAngle;
            lightningIIHardwareConfiguration.SpiralParams.Direction = SpiralParams.Direction;
            lightningIIHardwareConfiguration.SpiralParams.MaxFreqRatio = SpiralParams.MaxFreqRatio/100;
            lightningIIHardwareConfiguration.SpiralParams.LinkError = SpiralParams.LinkError/1000;
            lightningIIHardwareConfiguration.SpiralParams.Acknowledge = SpiralParams.Acknowledge;
            lightningIIHardwareConfiguration.SpiralParams.AckEvent = SpiralParams.AckEvent;

            lightningIIHardwareConfiguration.LaserParameters = new LightningIILaserParameters();

            // A view value of 15 becomes 0.000015 in the model. PulseDwell, PulseWidth and both
            // PWM widths use the same divisor.
            lightningIIHardwareConfiguration.LaserParameters.OutfallTime = LaserParameters.OutFallTime / 1000000;
            lightningIIHardwareConfiguration.LaserParameters.OutRiseTime = LaserParameters.OutRiseTime / 1000000;
            lightningIIHardwareConfiguration.LaserParameters.Count = LaserParameters.Count;
            lightningIIHardwareConfiguration.LaserParameters.PulseDwell = LaserParameters.PulseDwell / 1000000;
            lightningIIHardwareConfiguration.LaserParameters.PulsePower = LaserParameters.PulsePower;
            lightningIIHardwareConfiguration.LaserParameters.PulseWidth = LaserParameters.PulseWidth / 1000000;
            lightningIIHardwareConfiguration.LaserParameters.VectorPower = LaserParameters.VectorPower;
            lightningIIHardwareConfiguration.LaserParameters.VectorPwmFrequency = LaserParameters.VectorPWMFrequency;
            lightningIIHardwareConfiguration.LaserParameters.VectorPwmWidth = LaserParameters.VectorPWMWidth / 1000000;
            // VectorVelocity uses the factor 1000, unlike the surrounding laser timing values,
            // which use 1,000,000.
            lightningIIHardwareConfiguration.LaserParameters.VectorVelocity = LaserParameters.VectorVelocity/1000;
            lightningIIHardwareConfiguration.LaserParameters.OffPower = LaserParameters.OffPower;
            lightningIIHardwareConfiguration.LaserParameters.OffPwmFrequency = LaserParameters.OffPWMFrequency;
            lightningIIHardwareConfiguration.LaserParameters.OffPwmWidth = LaserParameters.OffPWMWidth / 1000000;
        }

        /// <summary>
        /// Serializes the given configuration into an XmlDocument before handing it to the file
        /// writer. If the serialized string is not well-formed XML, setting InnerXml throws
        /// XmlException and nothing is written.
        /// </summary>
        private static void SaveToDisk(string fileName, LightningIIHardwareConfiguration savingLightningIIHardwareConfiguration)
        {
            XmlDocument outputDoc = new XmlDocument();
            outputDoc.InnerXml = savingLightningIIHardwareConfiguration.Serialize();
            TextFieldValidator.WriteXmlDocToFile(fileName, outputDoc);
        }
    }

    /// <summary>
    /// Plain holder for laser settings in view scale, filled by InitializeVM and read back by Clone
    /// and UpdateData. It does no validation or conversion of its own.
    /// </summary>
    internal class LightningIILaserParametersVM
    {
        /// <summary>
        /// Every double field holds the already-scaled view value, not the model value.
        /// </summary>
        private double outFallTime;
        private double outRiseTime;
        /// <summary>
        /// The only integer field. It is copied to and from the model unscaled.
        /// </summary>
        private int count;
        private double pulseDwell;
        private double pulsePower;
        private double pulseWidth;
        private double vectorPower;
        private double vectorPwmFrequency;
        private double vectorPwmWidth;
        private double vectorVelocity;
        private double offPower;
        private double offPwmFrequency;
        private double offPwmWidth;

        public double OutFallTime
        {
            get
            {
                return outFallTime;
            }
            set
            {
                outFallTime = value;
            }
        }

        public double OutRiseTime
        {
            get
            {
                return outRiseTime;
            }
            set
            {
                outRiseTime = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        public double PulseDwell
        {
            get
            {
                return pulseDwell;
            }
            set
            {
                pulseDwell = value;
            }
        }

        public double PulsePower
        {
            get
            {
                return pulsePower;
            }
            set
            {
                pulsePower = value;
            }
        }

        public double PulseWidth
        {
            get
            {
                return pulseWidth;
            }
            set
            {
                pulseWidth = value;
            }
        }

        public double VectorPower
        {
            get
            {
                return vectorPower;
            }
            set
            {
                vectorPower = value;
            }
        }

        public double VectorPWMFrequency
        {
            get
            {
                return vectorPwmFrequency;
            }
            set
            {
                vectorPwmFrequency = value;
            }
        }

        /// <summary>
        /// Holds 1,000,000 times the model's VectorPwmWidth.
        /// </summary>
        public double VectorPWMWidth
        {
            get
            {
                return vectorPwmWidth;
            }
            set
            {
                vectorPwmWidth = value;
            }
        }

        /// <summary>
        /// Holds 1000 times the model's VectorVelocity.
        /// </summary>
        public double VectorVelocity
        {
            get
            {
                return vectorVelocity;
            }
            set
            {
                vectorVelocity = value;
            }
        }

        public double OffPower
        {
            get
            {
                return offPower;
            }
            set
            {
                offPower = value;
            }
        }

        /// <summary>
        /// Copied unscaled, unlike OffPWMWidth below, which is held at 1,000,000 times the model
        /// value.
        /// </summary>
        public double OffPWMFrequency
        {
            get
            {
                return offPwmFrequency;
            }
            set
            {
                offPwmFrequency = value;
            }
        }

        public double OffPWMWidth
        {
            get
            {
                return offPwmWidth;
            }
            set
            {
                offPwmWidth = value;
            }
        }
    }   

}
