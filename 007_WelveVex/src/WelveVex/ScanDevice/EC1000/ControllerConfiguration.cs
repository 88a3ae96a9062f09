using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LorneLor.CommonLib.Protocol;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The controller's control configuration file (ControlConfigData, ControlConfig.xml) as the
    /// control configuration page edits it. It is LorneLor's ControlConfigData: the elements that
    /// class reads and writes go through it (the page's names of them forward to its members);
    /// the file's other elements, and those it reads but does not write, are read and written
    /// here, beside its own, under their members' names.
    /// </summary>
    internal class ControllerConfiguration : ControlConfigData, IBaseXmlWriter
    {
        private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

        public ControllerConfiguration()
        {
            ExternalPauseControlledPins = new List<ExternalPauseControlPinData>();
        }

        public string CorrectionFile1 { get { return CorrFile1; } set { CorrFile1 = value; } }

        public string CorrectionFile2 { get { return CorrFile2; } set { CorrFile2 = value; } }

        public string CorrectionFile3 { get { return CorrFile3; } set { CorrFile3 = value; } }

        public string CorrectionFile4 { get { return CorrFile4; } set { CorrFile4 = value; } }

        public int LaserPipelineDelay { get { return (int)PipelineDelay; } set { PipelineDelay = (uint)value; } }

        public bool RtcCompatible { get { return RTCCompatibility; } set { RTCCompatibility = value; } }

        public int InterlockConfiguration { get { return InterlockConfig; } set { InterlockConfig = (ushort)value; } }

        public float MotfEncoderCalibration { get { return MotfEncoderCal; } set { MotfEncoderCal = value; } }

        public float MotfCalibrationGain { get { return MotfCalGain; } set { MotfCalGain = value; } }

        public MotfMode MotfModeType { get { return (MotfMode)MotfMode; } set { MotfMode = (ushort)value; } }

        public MotfDirection MotfDirectionType { get { return (MotfDirection)MotfDirection; } set { MotfDirection = (short)value; } }

        /// <summary>The range check as "mode,port,state", the element's three values.</summary>
        public new string CmdRangeCheckMode
        {
            get
            {
                return string.Join(",", base.CmdRangeCheckMode, CmdRangeCheckPort, CmdRangeCheckState);
            }
            set
            {
                string[] values = value.Split(',');
                base.CmdRangeCheckMode = Convert.ToUInt16(values[0], invariant);
                CmdRangeCheckPort = Convert.ToUInt16(values[1], invariant);
                CmdRangeCheckState = Convert.ToUInt16(values[2], invariant);
            }
        }

        /// <summary>Late or Early; another text leaves the timing.</summary>
        public string StatusTimingXY2
        {
            get
            {
                return XY2StatusTiming.ToString();
            }
            set
            {
                XY2StatusTimingType timing;
                if (Enum.TryParse(value, true, out timing))
                {
                    XY2StatusTiming = timing;
                }
            }
        }

        /// <summary>Normal or Enhanced; another text leaves the mode.</summary>
        public string Xy2AddressingMode
        {
            get
            {
                return XY2Addressing.ToString();
            }
            set
            {
                XY2AddressingMode mode;
                if (Enum.TryParse(value, true, out mode))
                {
                    XY2Addressing = mode;
                }
            }
        }

        public new int ServoConfig { get { return (int)base.ServoConfig; } set { base.ServoConfig = (uint)value; } }

        public new int InitPositionX { get { return base.InitPositionX; } set { base.InitPositionX = (short)value; } }

        public new int InitPositionY { get { return base.InitPositionY; } set { base.InitPositionY = (short)value; } }

        public new int InitPositionZ { get { return base.InitPositionZ; } set { base.InitPositionZ = (short)value; } }

        public CommandGenerationMode CommandGenerationModeType { get; set; }

        public string ServoFile { get; set; }

        public string VectorFile { get; set; }

        public string SyncMasterFile { get; set; }

        public string PolygonFile { get; set; }

        public MicroStepMode MicroStepMode { get; set; }

        public ISRGenMode IsrGenMode { get; set; }

        public IList<ExternalPauseControlPinData> ExternalPauseControlledPins { get; set; }

        public uint DigitalIOPolarity { get; set; }

        public bool SyncMasterEnabled { get; set; }

        public bool EnableZCompensation { get; set; }

        public bool PolygonScanningEnabled { get; set; }

        public bool MotionEnabled { get; set; }

        public float CameraXOffset { get; set; }

        public float CameraYOffset { get; set; }

        public float CameraZOffset { get; set; }

        public int GalvoTrackingDelayX { get; set; }

        public int GalvoTrackingDelayY { get; set; }

        /// <summary>The file's XML (the same for both device types).</summary>
        public string Serialize(DeviceType deviceType)
        {
            return ToXML();
        }

        /// <summary>
        /// Reads the file's XML; a file that is no control configuration, or holds a value that is
        /// not one, is reported in the state (the configuration keeps what was read before).
        /// </summary>
        internal static ControllerConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            state = new DeserializationState();
            ControllerConfiguration configuration = new ControllerConfiguration();
            try
            {
                configuration.FromXML(xmlCode);
                XmlDocument document = new XmlDocument();
                document.LoadXml(xmlCode);
                foreach (XmlNode node in document.DocumentElement.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        configuration.ReadElement((XmlElement)node);
                    }
                }
            }
            catch (Exception exception)
            {
                state.Success = false;
                state.ErrorMessage = exception.Message;
            }

            return configuration;
        }

        private void ReadElement(XmlElement element)
        {
            string text = element.InnerText;
            switch (element.Name)
            {
                case "CommandGenerationMode": CommandGenerationModeType = (CommandGenerationMode)Enum.Parse(typeof(CommandGenerationMode), text); break;
                case "ServoFile": ServoFile = text; break;
                case "VectorFile": VectorFile = text; break;
                case "SyncMasterFile": SyncMasterFile = text; break;
                case "PolygonFile": PolygonFile = text; break;
                case "MicroStepMode": MicroStepMode = (MicroStepMode)Enum.Parse(typeof(MicroStepMode), text); break;
                case "ISRGenMode": IsrGenMode = (ISRGenMode)Enum.Parse(typeof(ISRGenMode), text); break;
                case "DigitalIOPolarity": DigitalIOPolarity = Convert.ToUInt32(text, 16); break;
                case "SyncMasterEnabled": SyncMasterEnabled = Convert.ToBoolean(text, invariant); break;
                case "EnableZCompensation": EnableZCompensation = Convert.ToBoolean(text, invariant); break;
                case "PolygonScanningEnabled": PolygonScanningEnabled = Convert.ToBoolean(text, invariant); break;
                case "MotionEnabled": MotionEnabled = Convert.ToBoolean(text, invariant); break;
                case "CameraXOffset": CameraXOffset = Convert.ToSingle(text, invariant); break;
                case "CameraYOffset": CameraYOffset = Convert.ToSingle(text, invariant); break;
                case "CameraZOffset": CameraZOffset = Convert.ToSingle(text, invariant); break;
                case "GalvoTrackingDelayX": GalvoTrackingDelayX = Convert.ToInt32(text, invariant); break;
                case "GalvoTrackingDelayY": GalvoTrackingDelayY = Convert.ToInt32(text, invariant); break;
                case "ExternalPauseControlPin":
                    ExternalPauseControlledPins.Add(new ExternalPauseControlPinData(
                        (ExternalPauseControlPinType)Enum.Parse(typeof(ExternalPauseControlPinType), element.GetAttribute("type")),
                        Convert.ToInt32(element.GetAttribute("status"), invariant)));
                    break;
            }
        }

        /// <summary>ControlConfigData's elements, then the others of the file.</summary>
        public new void ToXML(XmlTextWriter writer, uint tabIndent)
        {
            base.ToXML(writer, tabIndent);
            string indent = "\r\n" + XmlHelper.Indent(tabIndent) + "\t";
            Action<string, string> write = (name, value) =>
            {
                writer.WriteWhitespace(indent);
                writer.WriteElementString(name, value ?? string.Empty);
            };
            write("StartupJob", StartupJob);
            write("InitPosition", string.Join(",", InitPositionX, InitPositionY, InitPositionZ));
            write("XY2StatusTiming", StatusTimingXY2);
            write("XY2AddressingMode", Xy2AddressingMode);
            write("CmdRangeCheckMode", CmdRangeCheckMode);
            write("RTCCompatibility", RtcCompatible.ToString());
            write("GalvoAxisConfig", GalvoAxisConfig.ToString("X", invariant));
            write("CommandGenerationMode", CommandGenerationModeType.ToString());
            write("ServoFile", ServoFile);
            write("VectorFile", VectorFile);
            write("SyncMasterFile", SyncMasterFile);
            write("PolygonFile", PolygonFile);
            write("MicroStepMode", MicroStepMode.ToString());
            write("ISRGenMode", IsrGenMode.ToString());
            write("DigitalIOPolarity", DigitalIOPolarity.ToString("X", invariant));
            write("SyncMasterEnabled", SyncMasterEnabled.ToString());
            write("EnableZCompensation", EnableZCompensation.ToString());
            write("PolygonScanningEnabled", PolygonScanningEnabled.ToString());
            write("MotionEnabled", MotionEnabled.ToString());
            write("CameraXOffset", CameraXOffset.ToString(invariant));
            write("CameraYOffset", CameraYOffset.ToString(invariant));
            write("CameraZOffset", CameraZOffset.ToString(invariant));
            write("GalvoTrackingDelayX", GalvoTrackingDelayX.ToString(invariant));
            write("GalvoTrackingDelayY", GalvoTrackingDelayY.ToString(invariant));
            foreach (ExternalPauseControlPinData pin in ExternalPauseControlledPins)
            {
                writer.WriteWhitespace(indent);
                writer.WriteStartElement("ExternalPauseControlPin");
                writer.WriteAttributeString("type", pin.PinType.ToString());
                writer.WriteAttributeString("status", pin.PinStatus.ToString(invariant));
                writer.WriteEndElement();
            }

            writer.WriteWhitespace("\r\n" + XmlHelper.Indent(tabIndent));
        }
    }
}
