using System;
using System.Globalization;
using System.Xml;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.Models;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.Models
{
    /// <summary>
    /// The sections of a LightningII hardware configuration (&lt;Data type="L2HardwareConfig"&gt;),
    /// laid out as the LightningII driver's ConfigurationLoader writes and reads them: one element
    /// per value, numbers in invariant form, enumerations as their numbers. Each Deserialize reads
    /// the children of its section element; a value that does not parse throws, and the
    /// configuration reports it through its state.
    /// </summary>
    internal static class SectionXml
    {
        internal static void Add(XmlDocument doc, XmlElement parent, string name, object value)
        {
            parent.AppendChild(doc.CreateElement(name)).InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static double Double(XmlNode node)
        {
            return Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
        }

        internal static int Int(XmlNode node)
        {
            return Convert.ToInt32(node.InnerText, CultureInfo.InvariantCulture);
        }
    }

    internal class PointParameters
    {
        public AcknowledgeType Acknowledge { get; set; }
        public AcknowledgeEvent AckEvent { get; set; }
        public double Velocity { get; set; }
        public double LinkRate { get; set; }
        public double LinkSettleTC { get; set; }
        public double LinkError { get; set; }
        public PointMode Mode { get; set; }
        public double LaserOnAdjust { get; set; }

        internal static PointParameters Deserialize(XmlNode node, out DeserializationState state)
        {
            state = new DeserializationState();
            var parameters = new PointParameters();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Acknowledge": parameters.Acknowledge = (AcknowledgeType)SectionXml.Int(child); break;
                    case "AckEvent": parameters.AckEvent = (AcknowledgeEvent)SectionXml.Int(child); break;
                    case "Velocity": parameters.Velocity = SectionXml.Double(child); break;
                    case "LinkRate": parameters.LinkRate = SectionXml.Double(child); break;
                    case "LinkSettleTc": parameters.LinkSettleTC = SectionXml.Double(child); break;
                    case "LinkError": parameters.LinkError = SectionXml.Double(child); break;
                    case "Mode": parameters.Mode = (PointMode)SectionXml.Int(child); break;
                    case "LaserOnAdj": parameters.LaserOnAdjust = SectionXml.Double(child); break;
                }
            }
            return parameters;
        }

        internal void Serialize(XmlDocument doc, XmlElement root)
        {
            XmlElement section = (XmlElement)root.AppendChild(doc.CreateElement("PointParameters"));
            SectionXml.Add(doc, section, "Acknowledge", (int)Acknowledge);
            SectionXml.Add(doc, section, "AckEvent", (int)AckEvent);
            SectionXml.Add(doc, section, "Velocity", Velocity);
            SectionXml.Add(doc, section, "LinkRate", LinkRate);
            SectionXml.Add(doc, section, "LinkSettleTc", LinkSettleTC);
            SectionXml.Add(doc, section, "LinkError", LinkError);
            SectionXml.Add(doc, section, "Mode", (int)Mode);
            SectionXml.Add(doc, section, "LaserOnAdj", LaserOnAdjust);
        }
    }

    internal class VectorParameters
    {
        public VectorMode Mode { get; set; }
        public double EndVelocityRatio { get; set; }
        public double MidVelocity { get; set; }
        public double BreakAngle { get; set; }
        public double Acceleration { get; set; }
        public double MaxRadialError { get; set; }
        public double LinkRate { get; set; }
        public double VertexSettleTC { get; set; }
        public double LinkSettleTC { get; set; }
        public double MaxAccelerationRatio { get; set; }
        public AcknowledgeType Acknowledge { get; set; }
        public AcknowledgeEvent AckEvent { get; set; }
        public double LaserOnAdjust { get; set; }
        public double LaserOffAdjust { get; set; }

        internal static VectorParameters Deserialize(XmlNode node, out DeserializationState state)
        {
            state = new DeserializationState();
            var parameters = new VectorParameters();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Mode": parameters.Mode = (VectorMode)SectionXml.Int(child); break;
                    case "EndVelocityFactor": parameters.EndVelocityRatio = SectionXml.Double(child); break;
                    case "MidVelocity": parameters.MidVelocity = SectionXml.Double(child); break;
                    case "BreakAngle": parameters.BreakAngle = SectionXml.Double(child); break;
                    case "Accel": parameters.Acceleration = SectionXml.Double(child); break;
                    case "MaxRadialError": parameters.MaxRadialError = SectionXml.Double(child); break;
                    case "LinkRate": parameters.LinkRate = SectionXml.Double(child); break;
                    case "VertexSettleTc": parameters.VertexSettleTC = SectionXml.Double(child); break;
                    case "LinkSettleTc": parameters.LinkSettleTC = SectionXml.Double(child); break;
                    case "MaxAccelRatio": parameters.MaxAccelerationRatio = SectionXml.Double(child); break;
                    case "Acknowledge": parameters.Acknowledge = (AcknowledgeType)SectionXml.Int(child); break;
                    case "AckEvent": parameters.AckEvent = (AcknowledgeEvent)SectionXml.Int(child); break;
                    case "LaserOnAdjust": parameters.LaserOnAdjust = SectionXml.Double(child); break;
                    case "LaserOffAdjust": parameters.LaserOffAdjust = SectionXml.Double(child); break;
                }
            }
            return parameters;
        }

        internal void Serialize(XmlDocument doc, XmlElement root)
        {
            XmlElement section = (XmlElement)root.AppendChild(doc.CreateElement("VectorParameters"));
            SectionXml.Add(doc, section, "Mode", (int)Mode);
            SectionXml.Add(doc, section, "EndVelocityFactor", EndVelocityRatio);
            SectionXml.Add(doc, section, "MidVelocity", MidVelocity);
            SectionXml.Add(doc, section, "BreakAngle", BreakAngle);
            SectionXml.Add(doc, section, "Accel", Acceleration);
            SectionXml.Add(doc, section, "MaxRadialError", MaxRadialError);
            SectionXml.Add(doc, section, "LinkRate", LinkRate);
            SectionXml.Add(doc, section, "VertexSettleTc", VertexSettleTC);
            SectionXml.Add(doc, section, "LinkSettleTc", LinkSettleTC);
            SectionXml.Add(doc, section, "MaxAccelRatio", MaxAccelerationRatio);
            SectionXml.Add(doc, section, "Acknowledge", (int)Acknowledge);
            SectionXml.Add(doc, section, "AckEvent", (int)AckEvent);
            SectionXml.Add(doc, section, "LaserOnAdjust", LaserOnAdjust);
            SectionXml.Add(doc, section, "LaserOffAdjust", LaserOffAdjust);
        }
    }

    internal class SpiralParameters
    {
        public double MaxRadius { get; set; }
        public double MinRadius { get; set; }
        public double DeltaRadius { get; set; }
        public double MaxVelocity { get; set; }
        public double MaxAccelerationRatio { get; set; }
        public double LinkRate { get; set; }
        public double LinkSettleTC { get; set; }
        public int NumStarts { get; set; }
        public SpiralMode Mode { get; set; }
        public double StartAngle { get; set; }
        public SpiralDirection Direction { get; set; }
        public double MaxFreqRatio { get; set; }
        public double LinkError { get; set; }
        public AcknowledgeType Acknowledge { get; set; }
        public AcknowledgeEvent AckEvent { get; set; }

        internal static SpiralParameters Deserialize(XmlNode node, out DeserializationState state)
        {
            state = new DeserializationState();
            var parameters = new SpiralParameters();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "MaxRadius": parameters.MaxRadius = SectionXml.Double(child); break;
                    case "MinRadius": parameters.MinRadius = SectionXml.Double(child); break;
                    case "DeltaRadius": parameters.DeltaRadius = SectionXml.Double(child); break;
                    case "MaxVelocity": parameters.MaxVelocity = SectionXml.Double(child); break;
                    case "MaxAccelRatio": parameters.MaxAccelerationRatio = SectionXml.Double(child); break;
                    case "LinkRate": parameters.LinkRate = SectionXml.Double(child); break;
                    case "LinkSettleTc": parameters.LinkSettleTC = SectionXml.Double(child); break;
                    case "NumStarts": parameters.NumStarts = SectionXml.Int(child); break;
                    case "Mode": parameters.Mode = (SpiralMode)SectionXml.Int(child); break;
                    case "StartAngle": parameters.StartAngle = SectionXml.Double(child); break;
                    case "Direction": parameters.Direction = (SpiralDirection)SectionXml.Int(child); break;
                    case "MaxFreqRatio": parameters.MaxFreqRatio = SectionXml.Double(child); break;
                    case "LinkError": parameters.LinkError = SectionXml.Double(child); break;
                    case "Acknowledge": parameters.Acknowledge = (AcknowledgeType)SectionXml.Int(child); break;
                    case "AckEvent": parameters.AckEvent = (AcknowledgeEvent)SectionXml.Int(child); break;
                }
            }
            return parameters;
        }

        internal void Serialize(XmlDocument doc, XmlElement root)
        {
            XmlElement section = (XmlElement)root.AppendChild(doc.CreateElement("SpiralParameters"));
            SectionXml.Add(doc, section, "MaxRadius", MaxRadius);
            SectionXml.Add(doc, section, "MinRadius", MinRadius);
            SectionXml.Add(doc, section, "DeltaRadius", DeltaRadius);
            SectionXml.Add(doc, section, "MaxVelocity", MaxVelocity);
            SectionXml.Add(doc, section, "MaxAccelRatio", MaxAccelerationRatio);
            SectionXml.Add(doc, section, "LinkRate", LinkRate);
            SectionXml.Add(doc, section, "LinkSettleTc", LinkSettleTC);
            SectionXml.Add(doc, section, "NumStarts", NumStarts);
            SectionXml.Add(doc, section, "Mode", (int)Mode);
            SectionXml.Add(doc, section, "StartAngle", StartAngle);
            SectionXml.Add(doc, section, "Direction", (int)Direction);
            SectionXml.Add(doc, section, "MaxFreqRatio", MaxFreqRatio);
            SectionXml.Add(doc, section, "LinkError", LinkError);
            SectionXml.Add(doc, section, "Acknowledge", (int)Acknowledge);
            SectionXml.Add(doc, section, "AckEvent", (int)AckEvent);
        }
    }

    /// <summary>
    /// Laser timing, then the pulse (PulseLaser), vector (LaserVector) and laser-off
    /// (LaserOffParameters) settings, each in its own element.
    /// </summary>
    internal class LightningIILaserParameters
    {
        public double OutfallTime { get; set; }
        public double OutRiseTime { get; set; }
        public int Count { get; set; }
        public double PulseDwell { get; set; }
        public double PulsePower { get; set; }
        public double PulseWidth { get; set; }
        public double VectorPower { get; set; }
        public double VectorPwmFrequency { get; set; }
        public double VectorPwmWidth { get; set; }
        public double VectorVelocity { get; set; }
        public double OffPwmFrequency { get; set; }
        public double OffPwmWidth { get; set; }
        public double OffPower { get; set; }

        internal static LightningIILaserParameters Deserialize(XmlNode node, out DeserializationState state)
        {
            state = new DeserializationState();
            var parameters = new LightningIILaserParameters();
            foreach (XmlNode child in node.ChildNodes)
            {
                foreach (XmlNode entry in child.ChildNodes)
                {
                    switch (child.Name + "/" + entry.Name)
                    {
                        case "PulseLaser/Count": parameters.Count = SectionXml.Int(entry); break;
                        case "PulseLaser/Dwell": parameters.PulseDwell = SectionXml.Double(entry); break;
                        case "PulseLaser/Power": parameters.PulsePower = SectionXml.Double(entry); break;
                        case "PulseLaser/Width": parameters.PulseWidth = SectionXml.Double(entry); break;
                        case "LaserVector/Power": parameters.VectorPower = SectionXml.Double(entry); break;
                        case "LaserVector/PWMFrequency": parameters.VectorPwmFrequency = SectionXml.Double(entry); break;
                        case "LaserVector/PWMWidth": parameters.VectorPwmWidth = SectionXml.Double(entry); break;
                        case "LaserVector/Velocity": parameters.VectorVelocity = SectionXml.Double(entry); break;
                        case "LaserOffParameters/PWMFrequency": parameters.OffPwmFrequency = SectionXml.Double(entry); break;
                        case "LaserOffParameters/PWMWidth": parameters.OffPwmWidth = SectionXml.Double(entry); break;
                        case "LaserOffParameters/Power": parameters.OffPower = SectionXml.Double(entry); break;
                    }
                }
                switch (child.Name)
                {
                    case "OutFallTime": parameters.OutfallTime = SectionXml.Double(child); break;
                    case "OutRiseTime": parameters.OutRiseTime = SectionXml.Double(child); break;
                }
            }
            return parameters;
        }

        internal void Serialize(XmlDocument doc, XmlElement root)
        {
            XmlElement section = (XmlElement)root.AppendChild(doc.CreateElement("LaserParameters"));
            SectionXml.Add(doc, section, "OutFallTime", OutfallTime);
            SectionXml.Add(doc, section, "OutRiseTime", OutRiseTime);
            XmlElement pulse = (XmlElement)section.AppendChild(doc.CreateElement("PulseLaser"));
            SectionXml.Add(doc, pulse, "Count", Count);
            SectionXml.Add(doc, pulse, "Dwell", PulseDwell);
            SectionXml.Add(doc, pulse, "Power", PulsePower);
            SectionXml.Add(doc, pulse, "Width", PulseWidth);
            XmlElement vector = (XmlElement)section.AppendChild(doc.CreateElement("LaserVector"));
            SectionXml.Add(doc, vector, "Power", VectorPower);
            SectionXml.Add(doc, vector, "PWMFrequency", VectorPwmFrequency);
            SectionXml.Add(doc, vector, "PWMWidth", VectorPwmWidth);
            SectionXml.Add(doc, vector, "Velocity", VectorVelocity);
            XmlElement off = (XmlElement)section.AppendChild(doc.CreateElement("LaserOffParameters"));
            SectionXml.Add(doc, off, "PWMFrequency", OffPwmFrequency);
            SectionXml.Add(doc, off, "PWMWidth", OffPwmWidth);
            SectionXml.Add(doc, off, "Power", OffPower);
        }
    }
}

namespace WelveVex.ScanDevice.LightningII.HardwareConfiguration
{
    /// <summary>
    /// The circle section's reading and writing for the EC1000 configuration pages, in the layout
    /// of the other sections above.
    /// </summary>
    internal partial class CircleParameters
    {
        internal static CircleParameters Deserialize(XmlNode node, out DeserializationState state)
        {
            state = new DeserializationState();
            var parameters = new CircleParameters();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "CircleLinkRate": parameters.CircleLinkRate = SectionXml.Double(child); break;
                    case "CircleSettleTc": parameters.CircleSettleTc = SectionXml.Double(child); break;
                    case "LinkRate": parameters.LinkRate = SectionXml.Double(child); break;
                    case "MaxRadius": parameters.MaxRadius = SectionXml.Double(child); break;
                    case "MinRadius": parameters.MinRadius = SectionXml.Double(child); break;
                    case "DeltaRadius": parameters.DeltaRadius = SectionXml.Double(child); break;
                    case "MaxVelocity": parameters.MaxVelocity = SectionXml.Double(child); break;
                    case "Mode": parameters.Mode = (CircleMode)SectionXml.Int(child); break;
                    case "MaxAccelRatio": parameters.MaxAccelRatio = SectionXml.Double(child); break;
                    case "MaxFreqRatio": parameters.MaxFreqRatio = SectionXml.Double(child); break;
                    case "RevsPerCircle": parameters.RevsPerCircle = SectionXml.Int(child); break;
                    case "LinkError": parameters.LinkError = SectionXml.Double(child); break;
                    case "LinkSettleTc": parameters.LinkSettleTc = SectionXml.Double(child); break;
                    case "Acknowledge": parameters.Acknowledge = (AcknowledgeType)SectionXml.Int(child); break;
                    case "AckEvent": parameters.AckEvent = (AcknowledgeEvent)SectionXml.Int(child); break;
                    case "DeltaZ": parameters.DeltaZ = SectionXml.Double(child); break;
                    case "StartAngle": parameters.StartAngle = SectionXml.Double(child); break;
                    case "FRevPerCircle": parameters.FRevPerCircle = SectionXml.Double(child); break;
                }
            }
            return parameters;
        }

        internal void Serialize(XmlDocument doc, XmlElement root)
        {
            XmlElement section = (XmlElement)root.AppendChild(doc.CreateElement("CircleParameters"));
            SectionXml.Add(doc, section, "CircleLinkRate", CircleLinkRate);
            SectionXml.Add(doc, section, "CircleSettleTc", CircleSettleTc);
            SectionXml.Add(doc, section, "LinkRate", LinkRate);
            SectionXml.Add(doc, section, "MaxRadius", MaxRadius);
            SectionXml.Add(doc, section, "MinRadius", MinRadius);
            SectionXml.Add(doc, section, "DeltaRadius", DeltaRadius);
            SectionXml.Add(doc, section, "MaxVelocity", MaxVelocity);
            SectionXml.Add(doc, section, "Mode", (int)Mode);
            SectionXml.Add(doc, section, "MaxAccelRatio", MaxAccelRatio);
            SectionXml.Add(doc, section, "MaxFreqRatio", MaxFreqRatio);
            SectionXml.Add(doc, section, "RevsPerCircle", RevsPerCircle);
            SectionXml.Add(doc, section, "LinkError", LinkError);
            SectionXml.Add(doc, section, "LinkSettleTc", LinkSettleTc);
            SectionXml.Add(doc, section, "Acknowledge", (int)Acknowledge);
            SectionXml.Add(doc, section, "AckEvent", (int)AckEvent);
            SectionXml.Add(doc, section, "DeltaZ", DeltaZ);
            SectionXml.Add(doc, section, "StartAngle", StartAngle);
            SectionXml.Add(doc, section, "FRevPerCircle", FRevPerCircle);
        }
    }
}
