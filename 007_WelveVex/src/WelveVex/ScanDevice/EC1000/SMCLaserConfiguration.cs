using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using LorneLor.CommonLib.Protocol;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The controller's laser configuration file (LaserConfigData) as the SMC laser page edits it.
    /// It is LorneLor's LaserConfigData: the page's values of the file's elements go through that
    /// class's members (the ranges, first pulse killer, standby pulses, correction table and init
    /// strings as the page's objects, copied to and from them when the file is read or written);
    /// the file's other elements are read and written here, beside its own.
    /// </summary>
    internal class SMCLaserConfiguration : LaserConfigData, IBaseXmlWriter
    {
        private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

        public SMCLaserConfiguration()
        {
            Pulse = new MinMax();
            Bits = new MinMax();
            DutyCycle = new MinMax();
            Frequency = new MinMax();
            Watts = new MinMax();
            Volts = new MinMax();
            LaserFPK = new LaserFirstPulseKiller();
            LaserOneStandby = new LaserStandbyPulse();
            LaserTwoStandby = new LaserStandbyPulse();
            CorrectionTable = new CorrectionTableEntries(new int[0]);
            CorrectionTable2 = new CorrectionTable2Entries(new Dictionary<int, int>());
            InitStrings = new InitializeStrings(new string[0]);
            DeinitStrings = new DeinitializeStrings(new string[0]);
            LaserSyncEnabled = LaserSyncEnable.False;
        }

        public bool FixedFrequency { get { return FixedFreq; } set { FixedFreq = value; } }

        public bool FixedPulseWidth { get { return FixedPW; } set { FixedPW = value; } }

        public bool WattsUnits { get { return WattsFlag; } set { WattsFlag = value; } }

        public bool ExtPowerCtrl { get { return ExtPwrCtrl; } set { ExtPwrCtrl = value; } }

        public bool UseExtPowerCtrl { get { return UseExtPwrCtrl; } set { UseExtPwrCtrl = value; } }

        public string Interlock { get { return InterlockTxtFile; } set { InterlockTxtFile = value ?? string.Empty; } }

        public int LaserEnableDelay { get { return (int)EnableDelay; } set { EnableDelay = (uint)value; } }

        public int LaserEnableTimeout { get { return (int)EnableTimeout; } set { EnableTimeout = (uint)value; } }

        public new int LaserTiming { get { return (int)base.LaserTiming; } set { base.LaserTiming = (uint)value; } }

        public new int LaserModDelay { get { return (int)base.LaserModDelay; } set { base.LaserModDelay = (uint)value; } }

        public int AnalogPort1Value { get { return InitAnalogPort1; } set { InitAnalogPort1 = value; } }

        public int AnalogPort2Value { get { return InitAnalogPort2; } set { InitAnalogPort2 = value; } }

        public int DigitalPortValue { get { return Init8BitPowerPort; } set { Init8BitPowerPort = value; } }

        public new InitType InitType { get { return (InitType)base.InitType; } set { base.InitType = (int)value; } }

        /// <summary>Async or Sync: LaserConfigData's modulation type (Sync 0, Async 1).</summary>
        public LaserModType LaserModulatingType
        {
            get { return LaserModType == LaserModulationType.Sync ? EC1000.LaserModType.Sync : EC1000.LaserModType.Async; }
            set { LaserModType = value == EC1000.LaserModType.Sync ? LaserModulationType.Sync : LaserModulationType.Async; }
        }

        public char InitStringDelimiter { get { return FirstChar(Delimiter); } set { Delimiter = value == '\0' ? string.Empty : value.ToString(); } }

        public char InitStringEol { get { return FirstChar(LineEnd); } set { LineEnd = value == '\0' ? string.Empty : value.ToString(); } }

        /// <summary>
        /// The laser's mode flags packed as the file's LaserModeConfig element holds them (the
        /// bits LaserConfigData reads it into, inverted flags inverted).
        /// </summary>
        public int LaserModeConfig
        {
            get
            {
                return (LaserOnHigh ? 0 : 1) | (LaserOn2High ? 0 : 2) | ((int)LaserModSyncSrc << 2) | (LaserMOD1High ? 0 : 8)
                    | (LaserMOD2High ? 0 : 16) | (LaserFPKHigh ? 0 : 32) | (LaserEnableHigh ? 0 : 64) | (LaserPowerDOut ? 0 : 128)
                    | (LaserActive ? 0 : 256) | ((LaserPowerMode & 1) << 9) | ((LaserOn2Cfg & 3) << 10) | ((LaserPowerPort & 1) << 12)
                    | (LaserOn1Cfg ? 8192 : 0) | (LaserModType == LaserModulationType.Sync ? 32768 : 0);
            }
            set
            {
                LaserOnHigh = (value & 1) == 0;
                LaserOn2High = (value & 2) == 0;
                LaserModSyncSrc = (value & 4) != 0 ? LaserModulationSyncSrc.Ext : LaserModulationSyncSrc.Int;
                LaserMOD1High = (value & 8) == 0;
                LaserMOD2High = (value & 16) == 0;
                LaserFPKHigh = (value & 32) == 0;
                LaserEnableHigh = (value & 64) == 0;
                LaserPowerDOut = (value & 128) == 0;
                LaserActive = (value & 256) == 0;
                LaserPowerMode = (ushort)((value & 512) >> 9);
                LaserOn2Cfg = (ushort)((value & 3072) >> 10);
                LaserPowerPort = (ushort)((value & 4096) >> 12);
                LaserOn1Cfg = (value & 8192) != 0;
                LaserModType = (value & 32768) != 0 ? LaserModulationType.Sync : LaserModulationType.Async;
            }
        }

        public MinMax Pulse { get; set; }

        public MinMax Bits { get; set; }

        public MinMax DutyCycle { get; set; }

        public MinMax Frequency { get; set; }

        public MinMax Watts { get; set; }

        public MinMax Volts { get; set; }

        public LaserFirstPulseKiller LaserFPK { get; set; }

        public LaserStandbyPulse LaserOneStandby { get; set; }

        public LaserStandbyPulse LaserTwoStandby { get; set; }

        public CorrectionTableEntries CorrectionTable { get; set; }

        public new InitializeStrings InitStrings { get; set; }

        public new DeinitializeStrings DeinitStrings { get; set; }

        public CorrectionTable2Entries CorrectionTable2 { get; set; }

        public bool UseConfigDataToGenerateLaserModType { get; set; }

        public LaserSyncEnable LaserSyncEnabled { get; set; }

        public float LaserSyncFreqInMHz { get; set; }

        public int LaserModulationMode { get; set; }

        public float PixelGate1 { get; set; }

        public float PixelPulseWidth1 { get; set; }

        public float PixelPulseWidthDelay1 { get; set; }

        public float PixelGate2 { get; set; }

        public float PixelPulseWidth2 { get; set; }

        public float PixelPulseWidthDelay2 { get; set; }

        public string Serialize()
        {
            return ToXML();
        }

        /// <summary>
        /// Reads the file's XML; a file that is no laser configuration, or holds a value that is
        /// not one, is reported in the state.
        /// </summary>
        internal static SMCLaserConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            state = new DeserializationState();
            SMCLaserConfiguration configuration = new SMCLaserConfiguration();
            try
            {
                configuration.FromXML(xmlCode);
                configuration.FromLaserConfigData();
                XmlDocument document = new XmlDocument();
                document.LoadXml(xmlCode);
                foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
                {
                    configuration.ReadElement(element);
                }
            }
            catch (Exception exception)
            {
                state.Success = false;
                state.ErrorMessage = exception.Message;
            }

            return configuration;
        }

        private void FromLaserConfigData()
        {
            Pulse = new MinMax(MinPulseWidth, MaxPulseWidth);
            Bits = new MinMax(MinBits, MaxBits);
            DutyCycle = new MinMax(MinDutyCycle, MaxDutyCycle);
            Frequency = new MinMax(MinFrequency, MaxFrequency);
            Watts = new MinMax(MinWatts, MaxWatts);
            Volts = new MinMax(MinVolts, MaxVolts);
            LaserFPK = new LaserFirstPulseKiller { Position = (int)FpsPosition, Width = (int)FpsWidth };
            LaserOneStandby = new LaserStandbyPulse { Period = (int)TickleFrequency, Width = TickleWidth };
            LaserTwoStandby = new LaserStandbyPulse { Period = (int)TickleFrequency2, Width = TickleWidth2 };
            CorrectionTable = new CorrectionTableEntries(base.CorrTable.Cast<int>().ToArray());
            InitStrings = new InitializeStrings(base.InitStrings.Cast<string>().ToArray());
            DeinitStrings = new DeinitializeStrings(base.DeinitStrings.Cast<string>().ToArray());
        }

        private void ToLaserConfigData()
        {
            MinPulseWidth = (int)Pulse.Min;
            MaxPulseWidth = (int)Pulse.Max;
            MinBits = (int)Bits.Min;
            MaxBits = (int)Bits.Max;
            MinDutyCycle = (int)DutyCycle.Min;
            MaxDutyCycle = (int)DutyCycle.Max;
            MinFrequency = Frequency.Min;
            MaxFrequency = Frequency.Max;
            MinWatts = Watts.Min;
            MaxWatts = Watts.Max;
            MinVolts = Volts.Min;
            MaxVolts = Volts.Max;
            FpsPosition = LaserFPK.Position;
            FpsWidth = LaserFPK.Width;
            TickleFrequency = LaserOneStandby.Period;
            TickleWidth = LaserOneStandby.Width;
            TickleFrequency2 = LaserTwoStandby.Period;
            TickleWidth2 = LaserTwoStandby.Width;
            CorrTable = new ArrayList(CorrectionTable.LinearizationValues.ToArray());
            base.InitStrings = new ArrayList(InitStrings.InitStrings.Where(text => text.Length > 0).ToArray());
            base.DeinitStrings = new ArrayList(DeinitStrings.DeinitString.Where(text => text.Length > 0).ToArray());
        }

        private void ReadElement(XmlElement element)
        {
            string text = element.InnerText;
            switch (element.Name)
            {
                case "UseConfigDataToGenerateLaserModType": UseConfigDataToGenerateLaserModType = Convert.ToBoolean(text, invariant); break;
                case "LaserSyncEnabled": LaserSyncEnabled = (LaserSyncEnable)Enum.Parse(typeof(LaserSyncEnable), text); break;
                case "LaserSyncFreqInMHz": LaserSyncFreqInMHz = Convert.ToSingle(text, invariant); break;
                case "LaserModulationMode": LaserModulationMode = Convert.ToInt32(text, invariant); break;
                case "PixelGate1": PixelGate1 = Convert.ToSingle(text, invariant); break;
                case "PixelPulseWidth1": PixelPulseWidth1 = Convert.ToSingle(text, invariant); break;
                case "PixelPulseWidthDelay1": PixelPulseWidthDelay1 = Convert.ToSingle(text, invariant); break;
                case "PixelGate2": PixelGate2 = Convert.ToSingle(text, invariant); break;
                case "PixelPulseWidth2": PixelPulseWidth2 = Convert.ToSingle(text, invariant); break;
                case "PixelPulseWidthDelay2": PixelPulseWidthDelay2 = Convert.ToSingle(text, invariant); break;
                case "CorrTable2":
                    CorrectionTable2 = new CorrectionTable2Entries(element.ChildNodes.OfType<XmlElement>().ToDictionary(
                        point => Convert.ToInt32(point.GetAttribute("position"), invariant), point => Convert.ToInt32(point.GetAttribute("value"), invariant)));
                    break;
            }
        }

        /// <summary>LaserConfigData's elements, then the others of the file.</summary>
        public new void ToXML(XmlTextWriter writer, uint tabIndent)
        {
            ToLaserConfigData();
            base.ToXML(writer, tabIndent);
            string indent = "\r\n" + XmlHelper.Indent(tabIndent) + "\t";
            Action<string, string> write = (name, value) =>
            {
                writer.WriteWhitespace(indent);
                writer.WriteElementString(name, value);
            };
            write("UseConfigDataToGenerateLaserModType", UseConfigDataToGenerateLaserModType.ToString());
            write("LaserSyncEnabled", LaserSyncEnabled.ToString());
            write("LaserSyncFreqInMHz", LaserSyncFreqInMHz.ToString(invariant));
            write("LaserModulationMode", LaserModulationMode.ToString(invariant));
            write("PixelGate1", PixelGate1.ToString(invariant));
            write("PixelPulseWidth1", PixelPulseWidth1.ToString(invariant));
            write("PixelPulseWidthDelay1", PixelPulseWidthDelay1.ToString(invariant));
            write("PixelGate2", PixelGate2.ToString(invariant));
            write("PixelPulseWidth2", PixelPulseWidth2.ToString(invariant));
            write("PixelPulseWidthDelay2", PixelPulseWidthDelay2.ToString(invariant));
            writer.WriteWhitespace(indent);
            writer.WriteStartElement("CorrTable2");
            foreach (KeyValuePair<int, int> point in CorrectionTable2.InterestValues)
            {
                writer.WriteStartElement("Point");
                writer.WriteAttributeString("position", point.Key.ToString(invariant));
                writer.WriteAttributeString("value", point.Value.ToString(invariant));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteWhitespace("\r\n" + XmlHelper.Indent(tabIndent));
        }

        private static char FirstChar(string text)
        {
            return string.IsNullOrEmpty(text) ? '\0' : text[0];
        }
    }

    /// <summary>The first pulse killer's position and width.</summary>
    internal class LaserFirstPulseKiller
    {
        public int Position { get; set; }

        public int Width { get; set; }
    }

    /// <summary>A laser's standby (tickle) pulse: its period and width.</summary>
    internal class LaserStandbyPulse
    {
        public int Period { get; set; }

        public int Width { get; set; }
    }

    /// <summary>The laser's power linearization table.</summary>
    internal class CorrectionTableEntries
    {
        public CorrectionTableEntries(int[] values)
        {
            LinearizationValues = new ReadOnlyCollection<int>(values);
        }

        public ReadOnlyCollection<int> LinearizationValues { get; private set; }
    }

    /// <summary>The second power table: values at chosen positions.</summary>
    internal class CorrectionTable2Entries
    {
        public CorrectionTable2Entries(IDictionary<int, int> values)
        {
            InterestValues = new Dictionary<int, int>(values);
        }

        public IDictionary<int, int> InterestValues { get; private set; }
    }

    /// <summary>The strings sent to initialize the laser.</summary>
    internal class InitializeStrings
    {
        public InitializeStrings(string[] strings)
        {
            InitStrings = new ReadOnlyCollection<string>(strings);
        }

        public ReadOnlyCollection<string> InitStrings { get; private set; }
    }

    /// <summary>The strings sent to shut the laser down.</summary>
    internal class DeinitializeStrings
    {
        public DeinitializeStrings(string[] strings)
        {
            DeinitString = new ReadOnlyCollection<string>(strings);
        }

        public ReadOnlyCollection<string> DeinitString { get; private set; }
    }
}
