/*
 * Presents an EC1000 laser configuration as a flat set of editable properties and converts between
 * the two forms. InitializeVM copies values out of the wrapped configuration, unpacking its 16-bit
 * LaserModeConfig word into enum and polarity properties and turning arrays and characters into
 * editable strings. ConvertToEC1000LaserConfiguration does the reverse, repacking the word and
 * parsing the strings back. UpdateData writes edits into the wrapped object and SaveAs writes them
 * into a fresh one, while Save and XmlData serialize the wrapped object as it stands, so edits
 * reach them only after UpdateData has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

namespace A
{
    /// <summary>
    /// Every editable property is a plain field-backed value that raises no change notification;
    /// the only links between properties are made in the mode-word and sync-mode helpers further
    /// down.
    /// </summary>
    internal class LaserConfigurationVM : DeviceConfigurationVM
    {
        /// <summary>
        /// The configuration being edited. InitializeVM reads from it, UpdateData writes into it,
        /// and Save and XmlData serialize it. Clones share this same object rather than a copy.
        /// </summary>
        WelveVex.ScanDevice.EC1000.EC1000LaserConfiguration configuration;
        public LaserConfigurationVM(
            WelveVex.ScanDevice.EC1000.EC1000LaserConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// Properties from here on start at their type defaults until InitializeVM runs; the
        /// constructor does not fill them.
        /// </summary>
        public string LaserName { get { return this.laserName; } set { this.laserName = value; } }
        string laserName;

        public int LaserType { get { return this.laserType; } set { this.laserType = value; } }
        int laserType;

        public bool FixedFrequency { get { return this.fixedFrequency; } set { this.fixedFrequency = value; } }
        bool fixedFrequency;

        public bool FixedPulseWidth { get { return this.fixedPulseWidth; } set { this.fixedPulseWidth = value; } }
        bool fixedPulseWidth;

        public bool FixedWatts { get { return this.fixedWatts; } set { this.fixedWatts = value; } }
        bool fixedWatts;

        public bool WattsUnits { get { return this.wattsUnits; } set { this.wattsUnits = value; } }
        bool wattsUnits;

        public float PulseWidthRangeMin { get { return this.pulseWidthRangeMin; } set { this.pulseWidthRangeMin = value; } }
        float pulseWidthRangeMin;

        public float PulseWidthRangeMax { get { return this.pulseWidthRangeMax; } set { this.pulseWidthRangeMax = value; } }
        float pulseWidthRangeMax;

        public float BitValueMin { get { return this.bitValueMin; } set { this.bitValueMin = value; } }
        float bitValueMin;

        public float BitValueMax { get { return this.bitValueMax; } set { this.bitValueMax = value; } }
        float bitValueMax;

        public bool ExternalPowerControl { get { return this.externalPowerControl; } set { this.externalPowerControl = value; } }
        bool externalPowerControl;

        public bool ExternalPowerControlConfigurable { get { return this.externalPowerControlConfigurable; } set { this.externalPowerControlConfigurable = value; } }
        bool externalPowerControlConfigurable;

        public bool HasVisiblePointer { get { return this.hasVisiblePointer; } set { this.hasVisiblePointer = value; } }
        bool hasVisiblePointer;

        public float DutyCycleMin { get { return this.dutyCycleMin; } set { this.dutyCycleMin = value; } }
        float dutyCycleMin;

        public float DutyCycleMax { get { return this.dutyCycleMax; } set { this.dutyCycleMax = value; } }
        float dutyCycleMax;

        public float PulseFreqMin { get { return this.pulseFreqMin; } set { this.pulseFreqMin = value; } }
        float pulseFreqMin;

        public float PulseFreqMax { get { return this.pulseFreqMax; } set { this.pulseFreqMax = value; } }
        float pulseFreqMax;

        public float WattageRangeMin { get { return this.wattageRangeMin; } set { this.wattageRangeMin = value; } }
        float wattageRangeMin;

        public float WattageRangeMax { get { return this.wattageRangeMax; } set { this.wattageRangeMax = value; } }
        float wattageRangeMax;

        public float AnalogPowerVoltageMin { get { return this.analogPowerVoltageMin; } set { this.analogPowerVoltageMin = value; } }
        float analogPowerVoltageMin;

        public float AnalogPowerVoltageMax { get { return this.analogPowerVoltageMax; } set { this.analogPowerVoltageMax = value; } }
        float analogPowerVoltageMax;

        public string ActiveInterlockFile { get { return this.activeInterlockFile; } set { this.activeInterlockFile = value; } }
        string activeInterlockFile;

        public int LaserTiming { get { return this.laserTiming; } set { this.laserTiming = value; } }
        int laserTiming;

        public int LaserEnableDelay { get { return this.laserEnableDelay; } set { this.laserEnableDelay = value; } }
        int laserEnableDelay;

        public int LaserEnableTimeout { get { return this.laserEnableTimeout; } set { this.laserEnableTimeout = value; } }
        int laserEnableTimeout;

        public int LaserModDelay { get { return this.laserModDelay; } set { this.laserModDelay = value; } }
        int laserModDelay;

        public float LaserFPKPos { get { return this.laserFPKPos; } set { this.laserFPKPos = value; } }
        float laserFPKPos;

        public float LaserFPKWidth { get { return this.laserFPKWidth; } set { this.laserFPKWidth = value; } }
        float laserFPKWidth;

        public int LaserOneStandbyPeriod { get { return this.laserOneStandbyPeriod; } set { this.laserOneStandbyPeriod = value; } }
        int laserOneStandbyPeriod;

        public int LaserOneStandbyWidth { get { return this.laserOneStandbyWidth; } set { this.laserOneStandbyWidth = value; } }
        int laserOneStandbyWidth;

        public int LaserTwoStandbyPeriod { get { return this.laserTwoStandbyPeriod; } set { this.laserTwoStandbyPeriod = value; } }
        int laserTwoStandbyPeriod;

        public int LaserTwoStandbyWidth { get { return this.laserTwoStandbyWidth; } set { this.laserTwoStandbyWidth = value; } }
        int laserTwoStandbyWidth;

        public int LaserPowerDelay { get { return this.laserPowerDelay; } set { this.laserPowerDelay = value; } }
        int laserPowerDelay;

        public int AnalogPortOneVal { get { return this.analogPortOneVal; } set { this.analogPortOneVal = value; } }
        int analogPortOneVal;

        public int AnalogPortTwoVal { get { return this.analogPortTwoVal; } set { this.analogPortTwoVal = value; } }
        int analogPortTwoVal;

        public int DigitalPortVal { get { return this.digitalPortVal; } set { this.digitalPortVal = value; } }
        int digitalPortVal;

        public string CorrectionTableVal { get { return this.correctionTableVal; } set { this.correctionTableVal = value; } }
        string correctionTableVal;

        public bool InitLaser { get { return this.initLaser; } set { this.initLaser = value; } }
        bool initLaser;

        /// <summary>
        /// Set in InitializeVM and written back separately from the mode word, unlike the flags
        /// unpacked by SetLaserModeConfig.
        /// </summary>
        public WelveVex.ScanDevice.EC1000.InitType InitType { get { return this.initType; } set { this.initType = value; } }
        WelveVex.ScanDevice.EC1000.InitType initType;

        /// <summary>
        /// Also stored as bit 15 of the packed mode word, so GetLaserModeConfig and
        /// ConvertToEC1000LaserConfiguration both read this one property.
        /// </summary>
        public WelveVex.ScanDevice.EC1000.LaserModType LaserModulatingType { get { return this.laserModulatingType; } set { this.laserModulatingType = value; } }
        WelveVex.ScanDevice.EC1000.LaserModType laserModulatingType;

        public string InitStrDelim { get { return this.initStrDelim; } set { this.initStrDelim = value; } }
        string initStrDelim;

        public string InitStrEol { get { return this.initStrEol; } set { this.initStrEol = value; } }
        string initStrEol;

        public string InitString { get { return this.initString; } set { this.initString = value; } }
        string initString;

        public string DeInitString { get { return this.deInitString; } set { this.deInitString = value; } }
        string deInitString;

        /// <summary>
        /// This and the fields that follow, down to LaserOn1High, are filled only by
        /// SetLaserModeConfig and packed again only by GetLaserModeConfig.
        /// </summary>
        public WelveVex.ScanDevice.EC1000.Laser1Config Laser1ConfigType { get { return this.laser1ConfigType; } set { this.laser1ConfigType = value; } }
        WelveVex.ScanDevice.EC1000.Laser1Config laser1ConfigType;

        public WelveVex.ScanDevice.EC1000.LaserPowerPort LaserPowerPortType { get { return this.laserPowerPortType; } set { this.laserPowerPortType = value; } }
        WelveVex.ScanDevice.EC1000.LaserPowerPort laserPowerPortType;

        public WelveVex.ScanDevice.EC1000.Laser2Config Laser2ConfigType { get { return this.laser2ConfigType; } set { this.laser2ConfigType = value; } }
        WelveVex.ScanDevice.EC1000.Laser2Config laser2ConfigType;

        public WelveVex.ScanDevice.EC1000.LaserPowerPortMode LaserPowerPortModeType { get { return this.laserPowerPortModeType; } set { this.laserPowerPortModeType = value; } }
        WelveVex.ScanDevice.EC1000.LaserPowerPortMode laserPowerPortModeType;

        /// <summary>
        /// Each "High" flag is true when its bit in the mode word is clear. GetLaserModeConfig
        /// writes the negation for this reason.
        /// </summary>
        public bool LaserActiveActiveHigh { get { return this.laserActiveActiveHigh; } set { this.laserActiveActiveHigh = value; } }
        bool laserActiveActiveHigh;

        public bool LaserPowerOutHigh { get { return this.laserPowerOutHigh; } set { this.laserPowerOutHigh = value; } }
        bool laserPowerOutHigh;

        public bool LaserEnableHigh { get { return this.laserEnableHigh; } set { this.laserEnableHigh = value; } }
        bool laserEnableHigh;

        public bool LaserFPKHigh { get { return this.laserFPKHigh; } set { this.laserFPKHigh = value; } }
        bool laserFPKHigh;

        public bool LaserMod2High { get { return this.laserMod2High; } set { this.laserMod2High = value; } }
        bool laserMod2High;

        public bool LaserMod1High { get { return this.laserMod1High; } set { this.laserMod1High = value; } }
        bool laserMod1High;

        public WelveVex.ScanDevice.EC1000.SyncSource SyncSourceType { get { return this.syncSourceType; } set { this.syncSourceType = value; } }
        WelveVex.ScanDevice.EC1000.SyncSource syncSourceType;

        public bool LaserOn2High { get { return this.laserOn2High; } set { this.laserOn2High = value; } }
        bool laserOn2High;

        public bool LaserOn1High { get { return this.laserOn1High; } set { this.laserOn1High = value; } }
        bool laserOn1High;

        /// <summary>
        /// Fixed per class, so every instance reports the laser category whatever its contents.
        /// </summary>
        public override
        WelveVex.ScanDevice.EC1000.ConfigurationCategory ConfigurationCategory { get { return WelveVex.ScanDevice.EC1000.ConfigurationCategory.LaserConfiguration; } }

        /// <summary>
        /// Serializes the wrapped configuration directly, so values edited in the view model appear
        /// here only after UpdateData.
        /// </summary>
        public override
            string XmlData { get { return this.configuration.Serialize(); } }

        /// <summary>
        /// Copies every field of the wrapped configuration into the view model. Range objects such
        /// as Pulse, Bits and Watts are split into Min/Max properties. The correction table and the
        /// init and deinit strings are flattened into single strings, and the delimiter characters
        /// become one-character or empty strings.
        /// </summary>
        public override void InitializeVM()
        {
            this.LaserName = this.configuration.LaserName;
            this.LaserType = this.configuration.LaserType;
            this.FixedFrequency = this.configuration.FixedFrequency;
            this.FixedPulseWidth = this.configuration.FixedPulseWidth;
            this.FixedWatts = this.configuration.FixedWatts;
            this.WattsUnits = this.configuration.WattsUnits;
            this.PulseWidthRangeMin = this.configuration.Pulse.Min;
            this.PulseWidthRangeMax = this.configuration.Pulse.Max;
            this.BitValueMin = this.configuration.Bits.Min;
            this.BitValueMax = this.configuration.Bits.Max;
            this.ExternalPowerControl = this.configuration.ExtPowerCtrl;
            this.ExternalPowerControlConfigurable = this.configuration.UseExtPowerCtrl;
            this.HasVisiblePointer = this.configuration.VisiblePointer;
            this.DutyCycleMin = this.configuration.DutyCycle.Min;
            this.DutyCycleMax = this.configuration.DutyCycle.Max;
            this.PulseFreqMin = this.configuration.Frequency.Min;
            this.PulseFreqMax = this.configuration.Frequency.Max;
            this.WattageRangeMin = this.configuration.Watts.Min;
            this.WattageRangeMax = this.configuration.Watts.Max;
            this.AnalogPowerVoltageMin = this.configuration.Volts.Min;
            this.AnalogPowerVoltageMax = this.configuration.Volts.Max;
            this.ActiveInterlockFile = this.configuration.Interlock;
            // Unpacks the mode word before the next line so that the override below wins. When
            // UseConfigDataToGenerateLaserModType is false, the modulating type from bit 15 is
            // replaced by the configuration's own LaserModulatingType. Swapping these two steps
            // would always leave the bit-15 value.
            SetLaserModeConfig(this.configuration.LaserModeConfig);
            if (!this.configuration.UseConfigDataToGenerateLaserModType)
                LaserModulatingType = this.configuration.LaserModulatingType;
            this.LaserTiming = this.configuration.LaserTiming;
            this.LaserEnableDelay = this.configuration.LaserEnableDelay;
            this.LaserEnableTimeout = this.configuration.LaserEnableTimeout;
            this.LaserModDelay = this.configuration.LaserModDelay;
            this.LaserFPKPos = this.configuration.LaserFPK.Position;
            this.LaserFPKWidth = this.configuration.LaserFPK.Width;
            this.LaserOneStandbyPeriod = this.configuration.LaserOneStandby.Period;
            this.LaserOneStandbyWidth = this.configuration.LaserOneStandby.Width;
            this.LaserTwoStandbyPeriod = this.configuration.LaserTwoStandby.Period;
            this.LaserTwoStandbyWidth = this.configuration.LaserTwoStandby.Width;
            this.LaserPowerDelay = this.configuration.LaserPowerDelay;
            this.AnalogPortOneVal = this.configuration.AnalogPort1Value;
            this.AnalogPortTwoVal = this.configuration.AnalogPort2Value;
            this.DigitalPortVal = this.configuration.DigitalPortValue;
            // FromArray puts the BJJ.A(37538) string after every entry, including the last one. An
            // empty table gives an empty string.
            this.CorrectionTableVal = FromArray(this.configuration.CorrectionTable.LinearizationValues);
            this.InitLaser = this.configuration.InitLaser;
            this.InitType = this.configuration.InitType;
            // A '\0' character comes back as an empty string, which CharFromStr later turns back
            // into '\0'.
            this.InitStrDelim = StrFromChar(this.configuration.InitStringDelimiter);
            this.InitStrEol = StrFromChar(this.configuration.InitStringEol);
            this.InitString = FromArray(this.configuration.InitStrings.InitStrings);
            this.DeInitString = FromArray(this.configuration.DeinitStrings.DeinitString);
        }

        /// <summary>
        /// Pushes all edited values back into the wrapped configuration, overwriting its fields in
        /// place.
        /// </summary>
        public override void UpdateData()
        {
            ConvertToEC1000LaserConfiguration(this.configuration);
        }

        /// <summary>
        /// Builds a separate configuration from the current edits, so the wrapped configuration and
        /// anything holding it stay unchanged.
        /// </summary>
        internal override void SaveAs(string fileName)
        {
            WelveVex.ScanDevice.EC1000.EC1000LaserConfiguration newConfiguration = new WelveVex.ScanDevice.EC1000.EC1000LaserConfiguration();
            this.ConvertToEC1000LaserConfiguration(newConfiguration);
            SaveConfiguration(fileName, newConfiguration);
        }

        /// <summary>
        /// Writes the wrapped configuration without copying edits into it first. Unsaved view-model
        /// changes are lost unless UpdateData ran before this call.
        /// </summary>
        internal override void Save(string fileName)
        {
            SaveConfiguration(fileName, this.configuration);
        }

        /// <summary>
        /// Copies every property into a new view model but passes the same configuration reference.
        /// UpdateData on the clone therefore writes into the object the original also wraps. The
        /// clone needs no InitializeVM call, because the initializer sets its values.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            return new LaserConfigurationVM(this.configuration)
            {
                LaserName = this.LaserName,
                LaserType = this.LaserType,
                FixedFrequency = this.FixedFrequency,
                FixedPulseWidth = this.FixedPulseWidth,
                FixedWatts = this.FixedWatts,
                WattsUnits = this.WattsUnits,
                PulseWidthRangeMin = this.PulseWidthRangeMin,
                PulseWidthRangeMax = this.PulseWidthRangeMax,
                BitValueMin = this.BitValueMin,
                BitValueMax = this.BitValueMax,
                ExternalPowerControl = this.ExternalPowerControl,
                ExternalPowerControlConfigurable = this.ExternalPowerControlConfigurable,
                HasVisiblePointer = this.HasVisiblePointer,
                DutyCycleMin = this.DutyCycleMin,
                DutyCycleMax = this.DutyCycleMax,
                PulseFreqMin = this.PulseFreqMin,
                PulseFreqMax = this.PulseFreqMax,
                WattageRangeMin = this.WattageRangeMin,
                WattageRangeMax = this.WattageRangeMax,
                AnalogPowerVoltageMin = this.AnalogPowerVoltageMin,
                AnalogPowerVoltageMax = this.AnalogPowerVoltageMax,
                ActiveInterlockFile = this.ActiveInterlockFile,
                Laser1ConfigType = this.Laser1ConfigType,
                LaserPowerPortType = this.LaserPowerPortType,
                Laser2ConfigType = this.Laser2ConfigType,
                LaserPowerPortModeType = this.LaserPowerPortModeType,
                LaserActiveActiveHigh = this.LaserActiveActiveHigh,
                LaserPowerOutHigh = this.LaserPowerOutHigh,
                LaserEnableHigh = this.LaserEnableHigh,
                LaserFPKHigh = this.LaserFPKHigh,
                LaserMod2High = this.LaserMod2High,
                LaserMod1High = this.LaserMod1High,
                SyncSourceType = this.SyncSourceType,
                LaserOn2High = this.LaserOn2High,
                LaserOn1High = this.LaserOn1High,
                LaserTiming = this.LaserTiming,
                LaserEnableDelay = this.LaserEnableDelay,
                LaserEnableTimeout = this.LaserEnableTimeout,
                LaserModDelay = this.LaserModDelay,
                LaserFPKPos = this.LaserFPKPos,
                LaserFPKWidth = this.LaserFPKWidth,
                LaserOneStandbyPeriod = this.LaserOneStandbyPeriod,
                LaserOneStandbyWidth = this.LaserOneStandbyWidth,
                LaserTwoStandbyPeriod = this.LaserTwoStandbyPeriod,
                LaserTwoStandbyWidth = this.LaserTwoStandbyWidth,
                LaserPowerDelay = this.LaserPowerDelay,
                AnalogPortOneVal = this.AnalogPortOneVal,
                AnalogPortTwoVal = this.AnalogPortTwoVal,
                DigitalPortVal = this.DigitalPortVal,
                CorrectionTableVal = this.CorrectionTableVal,
                InitLaser = this.InitLaser,
                InitType = this.InitType,
                LaserModulatingType = this.LaserModulatingType,
                InitStrDelim = this.InitStrDelim,
                InitStrEol = this.InitStrEol,
                InitString = this.InitString,
                DeInitString = this.DeInitString,
            };
        }

        /// <summary>
        /// Writes every view-model value into the given configuration. It also replaces the
        /// CorrectionTable, InitStrings and DeinitStrings objects with new ones rather than editing
        /// them.
        /// </summary>
        void ConvertToEC1000LaserConfiguration(
            WelveVex.ScanDevice.EC1000.EC1000LaserConfiguration target)
        {
            target.LaserName = this.LaserName;
            target.LaserType = this.LaserType;
            target.FixedFrequency = this.FixedFrequency;
            target.FixedPulseWidth = this.FixedPulseWidth;
            target.FixedWatts = this.FixedWatts;
            target.WattsUnits = this.WattsUnits;
            target.Pulse.Min = this.PulseWidthRangeMin;
            target.Pulse.Max = this.PulseWidthRangeMax;
            target.Bits.Min = this.BitValueMin;
            target.Bits.Max = this.BitValueMax;
            target.ExtPowerCtrl = this.ExternalPowerControl;
            target.UseExtPowerCtrl = this.ExternalPowerControlConfigurable;
            target.VisiblePointer = this.HasVisiblePointer;
            target.DutyCycle.Min = this.DutyCycleMin;
            target.DutyCycle.Max = this.DutyCycleMax;
            target.Frequency.Min = this.PulseFreqMin;
            target.Frequency.Max = this.PulseFreqMax;
            target.Watts.Min = this.WattageRangeMin;
            target.Watts.Max = this.WattageRangeMax;
            target.Volts.Min = this.AnalogPowerVoltageMin;
            target.Volts.Max = this.AnalogPowerVoltageMax;
            target.Interlock = this.ActiveInterlockFile;
            // Repacks the enum and polarity properties into one 16-bit word. Bit 14 is always
            // written as 0.
            target.LaserModeConfig = GetLaserModeConfig();
            target.LaserTiming = this.LaserTiming;
            target.LaserEnableDelay = this.LaserEnableDelay;
            target.LaserEnableTimeout = this.LaserEnableTimeout;
            target.LaserModDelay = this.LaserModDelay;
            target.LaserFPK.Position = this.LaserFPKPos;
            target.LaserFPK.Width = this.LaserFPKWidth;
            target.LaserOneStandby.Period = this.LaserOneStandbyPeriod;
            target.LaserOneStandby.Width = this.LaserOneStandbyWidth;
            target.LaserTwoStandby.Period = this.LaserTwoStandbyPeriod;
            target.LaserTwoStandby.Width = this.LaserTwoStandbyWidth;
            target.LaserPowerDelay = this.LaserPowerDelay;
            target.AnalogPort1Value = this.AnalogPortOneVal;
            target.AnalogPort2Value = this.AnalogPortTwoVal;
            target.DigitalPortValue = this.DigitalPortVal;
            // Split on ',' keeps empty pieces, but they fail TryParse and are dropped along with
            // any non-numeric piece. For example, "1,x,3," yields the table {1, 3}.
            // CorrectionTableVal must not be null here, and InitializeVM never leaves it null.
            var correctionValuePart = this.CorrectionTableVal.Split(',');
            var correctionValue = new List<int>();
            foreach (var item in correctionValuePart)
            {
                int correctionEntry = 0;
                if (int.TryParse(item, out correctionEntry))
                {
                    correctionValue.Add(correctionEntry);
                }
            }
            target.CorrectionTable = new WelveVex.ScanDevice.EC1000.CorrectionTableEntries(
                correctionValue.ToArray());
            target.InitLaser = this.InitLaser;
            target.InitType = this.InitType;
            target.LaserModulatingType = this.LaserModulatingType;
            // Only the first character of each string is kept, so "ab" gives 'a'. An empty or null
            // string gives '\0'.
            target.InitStringDelimiter = CharFromStr(this.InitStrDelim);
            target.InitStringEol = CharFromStr(this.InitStrEol);
            // Empty entries are dropped here, so "a,b," gives two strings and an empty field gives
            // none.
            target.InitStrings = new WelveVex.ScanDevice.EC1000.InitializeStrings(
                this.InitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            target.DeinitStrings = new WelveVex.ScanDevice.EC1000.DeinitializeStrings(
                this.DeInitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Parses the serialized XML into an XmlDocument, which throws if the text is not
        /// well-formed XML. It then hands the file name and the document to KEJ.A.
        /// </summary>
        static void SaveConfiguration(
            string FileName,
            WelveVex.ScanDevice.EC1000.EC1000LaserConfiguration Content)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = Content.Serialize();
            KEJ.A(FileName, xmlDoc);
        }

        /// <summary>
        /// Builds the string by repeated concatenation, putting the BJJ.A(37538) string after each
        /// value. Integers are formatted with the invariant culture, so the text does not depend on
        /// the user's locale.
        /// </summary>
        static string FromArray(
            ReadOnlyCollection<int> values)
        {
            string retVal = string.Empty;

            foreach (int value in values)
            {
                retVal = retVal +
                    value.ToString(CultureInfo.InvariantCulture) + BJJ.A(37538);
            }

            return retVal;
        }

        /// <summary>
        /// Treats '\0' as "no character", the same value CharFromStr returns for empty input, so
        /// the pair round-trips.
        /// </summary>
        static string StrFromChar(char value)
        { return (value == default(char)) ? string.Empty : value.ToString(); }

        /// <summary>
        /// Same layout as the integer overload: each string is followed by the BJJ.A(37538) string,
        /// including the last one.
        /// </summary>
        static string FromArray(
            ReadOnlyCollection<string> values)
        {
            string retVal = string.Empty;

            foreach (string value in values)
            {
                retVal = retVal + value + BJJ.A(37538);
            }

            return retVal;
        }

        /// <summary>
        /// Unpacks bits 15 to 0 of the mode word and ignores bit 14 and anything above bit 15. For
        /// example, 0x8C00 sets bit 15 and bits 11 and 10. Every polarity flag then reads true,
        /// because its bit is clear.
        /// </summary>
        void SetLaserModeConfig(int laserModeConfig)
        {
            LaserModulatingType = (WelveVex.ScanDevice.EC1000.LaserModType)GetBit(laserModeConfig, 15);
            Laser1ConfigType = (WelveVex.ScanDevice.EC1000.Laser1Config)GetBit(laserModeConfig, 13);
            LaserPowerPortType = (WelveVex.ScanDevice.EC1000.LaserPowerPort)GetBit(laserModeConfig, 12);
            // Bits 11 and 10 form a two-bit value. The string of bit 11 then bit 10 is parsed as
            // binary, so bits 1 and 0 give "10", which is 2.
            var laser2typebit1 = GetBit(laserModeConfig, 11);
            var laser2TypeStr = laser2typebit1.ToString(CultureInfo.CurrentCulture);
            var laser2typebit0 = GetBit(laserModeConfig, 10);
            var decValue = Convert.ToInt32(laser2TypeStr + laser2typebit0.ToString(CultureInfo.CurrentCulture), 2);
            Laser2ConfigType = (WelveVex.ScanDevice.EC1000.Laser2Config)decValue;
            LaserPowerPortModeType = (WelveVex.ScanDevice.EC1000.LaserPowerPortMode)GetBit(laserModeConfig, 9);
            // The polarity flags invert the bit: a clear bit means true.
            LaserActiveActiveHigh = GetBit(laserModeConfig, 8) == 0;
            LaserPowerOutHigh = GetBit(laserModeConfig, 7) == 0;
            LaserEnableHigh = GetBit(laserModeConfig, 6) == 0;
            LaserFPKHigh = GetBit(laserModeConfig, 5) == 0;
            LaserMod2High = GetBit(laserModeConfig, 4) == 0;
            LaserMod1High = GetBit(laserModeConfig, 3) == 0;
            SyncSourceType = (WelveVex.ScanDevice.EC1000.SyncSource)GetBit(laserModeConfig, 2);
            LaserOn2High = GetBit(laserModeConfig, 1) == 0;
            LaserOn1High = GetBit(laserModeConfig, 0) == 0;
        }

        /// <summary>
        /// Tests one bit by masking. Callers pass positions 0 to 15 only, so a set bit always gives
        /// a positive value and the &gt; 0 test is enough.
        /// </summary>
        static int GetBit(int LaserModeCfg, int flag)
        { return ((1 << flag) & (LaserModeCfg)) > 0 ? 1 : 0; }

        /// <summary>
        /// Builds a 16-character binary string from most to least significant bit and parses it as
        /// base 2. With LaserModulatingType 1, Laser2ConfigType 3, the other enums 0 and every High
        /// flag true, the string is "1000110000000000", which is 35840. For enum values of 0 or 1,
        /// this reverses SetLaserModeConfig except that bit 14 comes back as 0.
        /// </summary>
        int GetLaserModeConfig()
        {
            var binary4 = string.Empty;
            var temp = (int)LaserModulatingType;
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            // Bit 14 is always emitted as 0, matching SetLaserModeConfig, which never reads it.
            temp = 0;

            binary4 += temp.ToString();
            temp = (int)Laser1ConfigType;
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = (int)LaserPowerPortType;
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            // Convert.ToString in base 2 drops leading zeros, so a value of 1 gives "1". Padding
            // it to "01" keeps the later bits in their positions.
            var laser2TypeBinary = Convert.ToString((int)Laser2ConfigType, 2);
            if (laser2TypeBinary.Length < 2)
            {
                laser2TypeBinary = laser2TypeBinary.PadLeft(2, '0');
            }
            binary4 += laser2TypeBinary;
            temp = (int)LaserPowerPortModeType;
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            // The negation stores a true High flag as a 0 bit, mirroring the == 0 tests in
            // SetLaserModeConfig.
            temp = ToBit(!LaserActiveActiveHigh);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = ToBit(!LaserPowerOutHigh);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = ToBit(!LaserEnableHigh);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = ToBit(!LaserFPKHigh);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = ToBit(!LaserMod2High);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = ToBit(!LaserMod1High);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = (int)SyncSourceType;
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = ToBit(!LaserOn2High);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);
            temp = ToBit(!LaserOn1High);
            binary4 += temp.ToString(CultureInfo.CurrentCulture);

            return Convert.ToInt32(binary4, 2);
        }

        /// <summary>
        /// Maps true to 1 and false to 0 for the binary string in GetLaserModeConfig.
        /// </summary>
        static int ToBit(bool value)
        { return value == true ? 1 : 0; }

        /// <summary>
        /// Returns the first character of the string, or char.MinValue ('\0') for null or empty
        /// input, which StrFromChar reads as no character.
        /// </summary>
        static char CharFromStr(string val)
        {
            if (!string.IsNullOrEmpty(val))
            {
                var retVal = val.ToCharArray();
                if (retVal.Length > 0)
                {
                    return retVal[0];
                }
            }

            return char.MinValue;
        }

        /// <summary>
        /// Derives one of four sync modes from the pair of modulating type and sync source. Async
        /// with InternalSync gives Asynchronous, Async with any other source gives
        /// InternalLaserFpk, a non-Async type with InternalSync gives InternalLaserMod1, and
        /// everything else gives External. Every branch overwrites the initial value.
        /// </summary>
        internal WelveVex.ScanDevice.EC1000.LaserSyncMode GetLaserSyncMode()
        {
            var retVal = WelveVex.ScanDevice.EC1000.LaserSyncMode.Asynchronous;

            if (this.LaserModulatingType == WelveVex.ScanDevice.EC1000.LaserModType.Async)
            {
                if (this.SyncSourceType == WelveVex.ScanDevice.EC1000.SyncSource.InternalSync)
                {
                    retVal = WelveVex.ScanDevice.EC1000.LaserSyncMode.Asynchronous;
                }
                else
                {
                    retVal = WelveVex.ScanDevice.EC1000.LaserSyncMode.InternalLaserFpk;
                }
            }
            else
            {
                if (this.SyncSourceType == WelveVex.ScanDevice.EC1000.SyncSource.InternalSync)
                {
                    retVal = WelveVex.ScanDevice.EC1000.LaserSyncMode.InternalLaserMod1;
                }
                else
                {
                    retVal = WelveVex.ScanDevice.EC1000.LaserSyncMode.External;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sets the same two properties that GetLaserSyncMode reads, so each handled mode
        /// round-trips. A value outside the four cases leaves both properties unchanged.
        /// </summary>
        internal void SetLaserSyncMode(WelveVex.ScanDevice.EC1000.LaserSyncMode value)
        {
            switch(value)
            {
                case WelveVex.ScanDevice.EC1000.LaserSyncMode.Asynchronous:
                    this.LaserModulatingType = WelveVex.ScanDevice.EC1000.LaserModType.Async;
                    this.SyncSourceType = WelveVex.ScanDevice.EC1000.SyncSource.InternalSync;
                    break;
                case WelveVex.ScanDevice.EC1000.LaserSyncMode.InternalLaserFpk:
                    this.LaserModulatingType = WelveVex.ScanDevice.EC1000.LaserModType.Async;
                    this.SyncSourceType = WelveVex.ScanDevice.EC1000.SyncSource.ExternalSync;
                    break;
                case WelveVex.ScanDevice.EC1000.LaserSyncMode.InternalLaserMod1:
                    this.LaserModulatingType = WelveVex.ScanDevice.EC1000.LaserModType.Sync;
                    this.SyncSourceType = WelveVex.ScanDevice.EC1000.SyncSource.InternalSync;
                    break;
                case WelveVex.ScanDevice.EC1000.LaserSyncMode.External:
                    this.LaserModulatingType = WelveVex.ScanDevice.EC1000.LaserModType.Sync;
                    this.SyncSourceType = WelveVex.ScanDevice.EC1000.SyncSource.ExternalSync;
                    break;
                default:
                    break;
            }
        }
    }
}
