using System;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Servo Tuning Parameters. These parameters shouldn't be changed without model and testing.
    /// This behavior could affect the safety of the system/patient
    /// </summary>
    public class ServoParameters
    {      

        /// <summary>
        /// Initializes a new instance of the <see cref="ServoParameters"/> class.
        /// </summary>
        public ServoParameters()
        {
            // The command filter must exist before lines 47 to 49 set it, and the legacy reader
            // later writes its Frequency without checking it.
            CommandFilter = new DeviceConfigClasses.CommandFilter();
            // The sign is negative by default. The property summary describes when it may be made
            // positive.
            this.ServoRadiansPerVolt = -0.174f; // in Radians/Volt;
            this.BandwidthHZ = 4500;         // in Hz;
            this.Damping = 0.8f;             //  Dimensionless;
            // A value of 0 means the math derives the integrator pole from the main bandwidth.
            this.IntegratorBandwidthHZ = 0.0f; // in Hz;
            this.PositionFF = 1; // Dimensionless;
            this.VelocityFF = 0.4f;
            this.AccelerationFF = 0; // Dimensionless;
            this.FilterTimeSec = 85.34e-6f;  // in seconds;
            this.MaxVelocity = 220;          // no idea why the scanners would want to specify 1/2 of their axis max vel.?;
            // This is in rad/s² and is paired with LimiterType.Acceleration, which is set below.
            this.MaxAcceleration = 147465;  // in rad / s ^ 2 - this is PS0 AccelProfile; 

            this.DACFullScaleVolts = 1.0f;

            this.CurrentLoopPole1 = 0;    // supposedly the current-loop pole, but changing goldenrod
            this.CurrentLoopPole2 = 0;
            // ResPole is the reciprocal of the filter time: 1 / 85.34e-6 gives about 11718. Set it
            // after FilterTimeSec so the two stay consistent.
            this.ResPole = 1f / this.FilterTimeSec;
            // Table parameters (AUTOMATICALLY CALCULATED based on the experimental transfer function model values of R L K and J)
            this.PidDelay = 0;
            // Placeholder model values of 1. The table values are calculated from these, so they
            // should be replaced by measured R, L, K and J.
            this.Resistance = 1f;
            this.Inductance = 1f;
            this.TorqueConnst = 1f;
            this.Inertia = 1f;

            this.CommandFilter.Type = 1;
            // The command filter frequency starts equal to ResPole. The legacy reader restores
            // this same link whenever it reads FilterTimeSec.
            this.CommandFilter.Frequency = 1 / this.FilterTimeSec;
            this.CommandFilter.Decay = 1;

            this.LimiterType = LimiterType.Acceleration;
            // Rev is not set here and stays 0 until FromString reads it.
            this.ModelDelay = 0;            
        }

        #region Public Members

        /// <summary>
        /// This parameter should strictly follow the Naming convention for AxisIDs
        /// It should be XZ pair (generic name)
        /// e.g. AX-Z
        /// </summary>
        public string AxisId { get; set; }

        /// <summary>
        /// Servo Volt per Radians, if this should be needed to be adjusted at any time for any given reason like for example:the scan mirror
        /// is mechanically set-up to be impacted by the gravity then it should be corrected to be positive instead.
        /// USE AT YOUR OWN RISK!!!!
        /// </summary>
        public float ServoRadiansPerVolt { get; set; }

        /// <summary>
        /// Servo bandwidth in Hz.
        /// </summary>
        public float BandwidthHZ { get; set; }

        /// <summary>
        /// Servo damping, dimensionless.
        /// </summary>
        public float Damping { get; set; }


        /// <summary>
        /// Integrator low pole in Hz. If zero, the math will assign some proportion of the main Bandwidth
        /// </summary>
        public float IntegratorBandwidthHZ { get; set; }

        /// <summary>
        /// Position feed-forward, dimensionless.
        /// </summary>
        public float PositionFF { get; set; }

        /// <summary>
        /// Initial value: 0.4
        /// Nominal value: 0.4
        /// </summary>
        public float VelocityFF { get; set; }

        /// <summary>
        /// Initial value: 0.0
        /// Nominal value: 0.0
        /// </summary>
        public float AccelerationFF { get; set; }

        /// <summary>
        /// Filter time in seconds.
        /// </summary>
        public float FilterTimeSec { get; set; }

        /// <summary>
        /// Maximum Velocity used by the command-filter
        /// </summary>
        public float MaxVelocity { get; set; }

        /// <summary>
        /// Maximum Acceleration 
        /// </summary>
        public float MaxAcceleration { get; set; }

        /// <summary>
        /// Model Revision
        /// </summary>
        public double Rev { get; set; }

        /// <summary>
        /// This parameter sets that value of the digital-analog converter (DAC) full scale value in volts. 
        /// This parameter strictly depends on the circuitry stepper
        /// </summary>
        /// <remarks>
        /// Note: the full-scale value gets factored into the ConvFactor so maybe we should leave it at 10.
        /// However, the DACFullScaleValue approach is being changed to bipolar compatibility currently.
        /// </remarks>
        public float DACFullScaleVolts { get; set; }

        /// <summary>
        /// Current loop first pole.
        /// </summary>
        /// <remarks>
        /// Supposedly the current-loop pole, but this table appears to be for the scan model only
        /// </remarks>
        public double CurrentLoopPole1 { get; set; }   // supposedly the current-loop pole, but changing goldenrod

        /// <summary>
        /// Current loop second pole.
        /// </summary>
        public double CurrentLoopPole2 { get; set; }

        /// <summary>
        /// Resonant Pole. Filter Pole that can be adjusted at the moment to affect the low bandwidth system sharpening behavior.
        /// </summary>
        public float ResPole { get; set; }


        /// <summary>
        /// Table parameters (AUTOMATICALLY CALCULATED) based on the experimental transfer function model values of R L K and J
        /// </summary>
        public double PidDelay { get; set; }

        /// <summary>
        /// Model Resistance
        /// </summary>
        public double Resistance { get; set; }

        /// <summary>
        /// Model Inductance
        /// </summary>
        public double Inductance { get; set; }

        /// <summary>
        /// Model Toque Constant. Important for Torque and current correlation.
        /// </summary>
        public double TorqueConnst { get; set; }

        /// <summary>
        /// Model Inertia, including galbanometer itself and its automatic positioning drive system
        /// </summary>
        public double Inertia { get; set; }

        /// <summary>
        /// Command Filter class that is currently used internally to do Scanner OCT specific profiles
        /// </summary>
        public DeviceConfigClasses.CommandFilter CommandFilter { get; set; }

        /// <summary>
        /// 0: Velocity
        /// 1: Cumulative Velocity
        /// 2: Cumulative Acceleration
        /// 3: Cumulative Jerk
        /// 128: Acceleration
        /// 129: Acceleration and Jerk
        /// </summary>
        public LimiterType LimiterType { get; set; }

        /// <summary>
        /// This parameter sets the model delay in seconds. 
        /// </summary>
        public double ModelDelay { get; set; }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialize to inner XML 
        /// </summary>
        /// <returns></returns>
        internal string ToString()
        {
            // Only the core tuning values are written, and no Rev element. Model values, poles,
            // DAC scale, limiter, model delay and the command filter are left out, so on reload
            // they keep whatever the object already held.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = doc.CreateElement("types");
            System.Xml.XmlElement axisId = doc.CreateElement("AxisId");
            // A null AxisId yields an empty element, which reads back as an empty string rather
            // than null.
            System.Xml.XmlText axisIdText = doc.CreateTextNode(AxisId);
            System.Xml.XmlNode node = root.AppendChild(axisId);
            System.Xml.XmlNode node2 = axisId.AppendChild(axisIdText);
            
            System.Xml.XmlElement servoRadiansPerVolt = doc.CreateElement("ServoRadiansPerVolt");
            // Every number is written with the invariant culture so that it reads back the same on
            // machines whose culture uses a decimal comma. FromString parses with the same
            // culture.
            System.Xml.XmlText servoRadiansPerVoltText = doc.CreateTextNode(ServoRadiansPerVolt.ToString(System.Globalization.CultureInfo.InvariantCulture));
            System.Xml.XmlNode node3 = root.AppendChild(servoRadiansPerVolt);
            System.Xml.XmlNode node4 = servoRadiansPerVolt.AppendChild(servoRadiansPerVoltText);
            
            System.Xml.XmlElement bandwithHz = doc.CreateElement("BandwidthHZ");
            System.Xml.XmlText bandwithHzText = doc.CreateTextNode(BandwidthHZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
            System.Xml.XmlNode node5 = root.AppendChild(bandwithHz);
            System.Xml.XmlNode node6 = bandwithHz.AppendChild(bandwithHzText);
            
            System.Xml.XmlElement damping = doc.CreateElement("Damping");
            System.Xml.XmlText dampingText = doc.CreateTextNode(Damping.ToString(CultureInfo.InvariantCulture));
            XmlNode node7 = root.AppendChild(damping);
            XmlNode node8 = damping.AppendChild(dampingText);
            
            System.Xml.XmlElement integratorBandWidthHZ = doc.CreateElement("IntegratorBandWidthHZ");
            System.Xml.XmlText integratorBandWidthHZText = doc.CreateTextNode(IntegratorBandwidthHZ.ToString(CultureInfo.InvariantCulture));
            XmlNode node9 = root.AppendChild(integratorBandWidthHZ);
            integratorBandWidthHZ.AppendChild(integratorBandWidthHZText);
            
            System.Xml.XmlElement positionFF = doc.CreateElement("PositionFF");
            System.Xml.XmlText positionFFText = doc.CreateTextNode(PositionFF.ToString(CultureInfo.InvariantCulture));
            root.AppendChild(positionFF);
            XmlNode node12 = positionFF.AppendChild(positionFFText);
            
            System.Xml.XmlElement velocityFF = doc.CreateElement("VelocityFF");
            System.Xml.XmlText velocityFFText = doc.CreateTextNode(VelocityFF.ToString(CultureInfo.InvariantCulture));
            XmlNode node13 = root.AppendChild(velocityFF);
            XmlNode node14 = velocityFF.AppendChild(velocityFFText);
            
            System.Xml.XmlElement accelerationFF = doc.CreateElement("AccelerationFF");
            System.Xml.XmlText accelerationFFText = doc.CreateTextNode(AccelerationFF.ToString(CultureInfo.InvariantCulture));
            XmlNode node15 = root.AppendChild(accelerationFF);
            XmlNode node16 = accelerationFF.AppendChild(accelerationFFText);
            
            System.Xml.XmlElement filterTimeSec = doc.CreateElement("FilterTimeSec");
            System.Xml.XmlText filterTimeSecText = doc.CreateTextNode(FilterTimeSec.ToString(CultureInfo.InvariantCulture));
            XmlNode node17 = root.AppendChild(filterTimeSec);
            filterTimeSec.AppendChild(filterTimeSecText);
            
            System.Xml.XmlElement maxVelocity = doc.CreateElement("MaxVelocity");
            System.Xml.XmlText maxVelocityText = doc.CreateTextNode(MaxVelocity.ToString(CultureInfo.InvariantCulture));
            XmlNode node19 = root.AppendChild(maxVelocity);
            maxVelocity.AppendChild(maxVelocityText);
            
            System.Xml.XmlElement maxAcceleration = doc.CreateElement("MaxAcceleration");
            System.Xml.XmlText maxAccelerationText = doc.CreateTextNode(MaxAcceleration.ToString(CultureInfo.InvariantCulture));
            XmlNode node21 = root.AppendChild(maxAcceleration);
            maxAcceleration.AppendChild(maxAccelerationText);

            // The result is the children of the root without the types wrapper. FromString expects
            // exactly this fragment and adds the wrapper again.
            return root.InnerXml;
        }

        internal void FromString(string innerxml)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = doc.CreateElement("types");
            // Assigning InnerXml parses the fragment and throws XmlException on malformed text. An
            // empty string leaves no children, so every property keeps its current value.
            root.InnerXml = innerxml;

            // The element was just created with the name types, so this check cannot fail here.
            if(root.Name != "types" )
                return;

            Rev = GetRevNumber(root);

            // Only a document carrying a Rev element equal to exactly 5 takes the full reader; a
            // missing Rev reads as 0 and, like any other value, falls to the short legacy reader
            // below. ToString never writes Rev, so its own output is always read back through the
            // legacy branch.
            if (Rev == 5)
            {
                // Only known element names are handled; unknown elements are ignored. When a name
                // repeats, the last value read wins.
                foreach (XmlNode node in root)
                {
                    switch (node.Name)
                    {
                        case "AxisId":
                            // Any numeric element whose text cannot be parsed throws
                            // FormatException. Properties read before that point stay changed, so
                            // the object can end up partly updated.
                            AxisId = System.Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "ServoRadiansPerVolt":
                            ServoRadiansPerVolt = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "BandwidthHZ":
                            BandwidthHZ = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "Damping":
                            Damping = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        // The element is spelled IntegratorBandWidthHZ with a capital W, matching
                        // what ToString writes but not the property name; both sides must change
                        // together.
                        case "IntegratorBandWidthHZ":
                            IntegratorBandwidthHZ = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "PositionFF":
                            PositionFF = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "VelocityFF":
                            VelocityFF = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "AccelerationFF":
                            AccelerationFF = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "FilterTimeSec":
                            FilterTimeSec = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "MaxVelocity":
                            MaxVelocity = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "MaxAcceleration":
                            MaxAcceleration = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "DACFullScaleVolts":
                            DACFullScaleVolts = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "Inductance":
                            Inductance = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        // The element name is TorqueConst while the property is TorqueConnst;
                        // files must keep the element spelling for the value to be read.
                        case "TorqueConst":
                            TorqueConnst = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "Inertia":
                            Inertia = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "CurrentLoopPole1":
                            CurrentLoopPole1 = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "CurrentLoopPole2":
                            CurrentLoopPole2 = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "ResPole":
                            ResPole = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "PidDelay":
                            PidDelay = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "Resistance":
                            Resistance = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        // An unrecognised limiter name falls back to Acceleration instead of
                        // throwing. Parsing ignores case and also accepts numeric text.
                        case "LimiterType":
                            var type = LimiterType.Acceleration;
                            if (Enum.TryParse(node.InnerText, true, out type))
                                LimiterType = type;
                            else
                                LimiterType = LimiterType.Acceleration;
                            break;
                        case "ModelDelay":
                            ModelDelay = System.Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        // The current layout replaces the whole CommandFilter from its own XML, so
                        // the frequency, type and decay set in the constructor are not kept.
                        case "CommandFilter":
                            CommandFilter = new DeviceConfigClasses.CommandFilter(node.InnerXml);
                            break;
                    }
                }
            }
            else
            {
                foreach (XmlNode node in root)
                {
                    // Only AxisId uses this cached text; the other cases read node.InnerText
                    // directly, which gives the same value.
                    var value = node.InnerText;
                    switch (node.Name)
                    {
                        case "AxisId":
                            AxisId = System.Convert.ToString(value, CultureInfo.InvariantCulture);
                            break;
                        case "ServoRadiansPerVolt":
                            ServoRadiansPerVolt = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "BandwidthHZ":
                            BandwidthHZ = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "Damping":
                            Damping = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "IntegratorBandWidthHZ":
                            IntegratorBandwidthHZ = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "PositionFF":
                            PositionFF = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "VelocityFF":
                            VelocityFF = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "AccelerationFF":
                            AccelerationFF = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        // In the older layout ResPole and the command-filter frequency are not
                        // stored, so both are rebuilt from the filter time. With the default
                        // 85.34e-6 s this gives about 11718 for each. A FilterTimeSec of 0 yields
                        // float infinity rather than an exception.
                        case "FilterTimeSec":
                            FilterTimeSec = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);

                            //Set defaults to parameters
                            ResPole = (float)(1.0 / FilterTimeSec);
                            // This writes into the CommandFilter created by the constructor, so
                            // FromString relies on that object being non-null. If the property was
                            // set to null beforehand, this line throws.
                            CommandFilter.Frequency = ResPole;
                            break;
                        case "MaxVelocity":
                            MaxVelocity = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "MaxAcceleration":
                            MaxAcceleration = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }

        internal string Serialize() => ToString();

        internal void Deserialize(string innerxml) => FromString(innerxml);

        /// <summary>
        /// Returns the Rev Version number of the ServoParameters Class
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        private static double GetRevNumber(XmlElement root)
        {
            // Rev stays 0 when no Rev element exists, which sends the caller to the legacy reader.
            double rev = 0;
            foreach (XmlNode node in root)
            {
                switch (node.Name)
                {
                    case "Rev":
                        // The value is parsed as a single and then widened to double. Integer
                        // revisions such as 5 compare exactly, but fractional ones may not.
                        rev = System.Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                        break;
                }
            }
            return rev;
        }

        #endregion

    }
}
