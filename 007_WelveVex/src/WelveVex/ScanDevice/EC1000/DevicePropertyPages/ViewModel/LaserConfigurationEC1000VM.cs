/*
 * Lets a property page edit an EC1000 laser configuration object through flat, bindable
 * properties. InitializeVM copies values out of the held configuration, unpacking the packed
 * LaserModeConfig integer into enum and polarity properties and turning lists into comma-separated
 * strings. UpdateData does the reverse: it packs the bits again and splits the strings back into
 * lists. XmlData and SaveToDisk serialize the held object as it stands, so edits reach them only
 * after UpdateData, while SaveCopyToDisk writes the edits to a fresh object instead.
 * GetLaserSyncMode and SetLaserSyncMode translate between a single sync mode and the pair of
 * modulation type and sync source.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    class LaserConfigurationEC1000VM : DeviceConfigurationVM
    {
        #region Private Data

        /// <summary>
        /// Held configuration object that InitializeVM reads from and UpdateData writes back to.
        /// Clone passes this same reference to the new instance, so UpdateData on a clone changes
        /// this object too.
        /// </summary>
        private EC1000LaserConfiguration laserConfigurationData;

        #endregion

        #region Public Properties

        public string LaserName { get; set; }

        public int LaserType { get; set; }

        public bool FixedFrequency { get; set; }

        public bool FixedPulseWidth { get; set; }

        public bool FixedWatts { get; set; }

        public bool WattsUnits { get; set; }

        public float PulseWidthRangeMin { get; set; }

        public float PulseWidthRangeMax { get; set; }

        public float BitValueMin { get; set; }

        public float BitValueMax { get; set; }

        public bool ExternalPowerControl { get; set; }

        public bool ExternalPowerControlConfigurable { get; set; }

        public bool HasVisiblePointer { get; set; }

        public float DutyCycleMin { get; set; }

        public float DutyCycleMax { get; set; }

        public float PulseFreqMin { get; set; }

        public float PulseFreqMax { get; set; }

        public float WattageRangeMin { get; set; }

        public float WattageRangeMax { get; set; }

        public float AnalogPowerVoltageMin { get; set; }

        public float AnalogPowerVoltageMax { get; set; }

        public string ActiveInterlockFile { get; set; }

        public int LaserTiming { get; set; }

        public int LaserEnableDelay { get; set; }

        public int LaserEnableTimeout { get; set; }

        public int LaserModDelay { get; set; }

        public int LaserFPKPos { get; set; }

        public int LaserFPKWidth { get; set; }

        public int LaserOneStandbyPeriod { get; set; }

        public int LaserOneStandbyWidth { get; set; }

        public int LaserTwoStandbyPeriod { get; set; }

        public int LaserTwoStandbyWidth { get; set; }

        public int LaserPowerDelay { get; set; }

        public int AnalogPortOneVal { get; set; }

        public int AnalogPortTwoVal { get; set; }

        public int DigitalPortVal { get; set; }

        /// <summary>
        /// Correction table as invariant-culture integers, each followed by a comma, e.g. "10,20,".
        /// UpdateData parses it back and silently drops any entry that is not an integer.
        /// </summary>
        public string CorrectionTableVal { get; set; }

        /// <summary>
        /// The string properties below start out null until InitializeVM or an object initializer
        /// sets them. UpdateData calls Split on CorrectionTableVal, InitString and DeInitString, so
        /// it throws if it runs before they are set.
        /// </summary>
        public bool InitLaser { get; set; }

        public InitType InitType { get; set; }

        /// <summary>
        /// Set by FillLaserModeConfig from bit 15, then possibly replaced in InitializeVM by the
        /// stored modulation type. UpdateData writes it both into bit 15 and into the separate
        /// LaserModulatingType field.
        /// </summary>
        public LaserModType LaserModulatingType { get; set; }

        /// <summary>
        /// One-character string, or empty when the stored delimiter is the default char. Only the
        /// first character survives UpdateData.
        /// </summary>
        public string InitStrDelim { get; set; }

        public string InitStrEol { get; set; }

        /// <summary>
        /// Init strings joined with a trailing comma after each one. An init string that itself
        /// contains a comma splits into two entries on UpdateData.
        /// </summary>
        public string InitString { get; set; }

        public string DeInitString { get; set; }

        /// <summary>
        /// This enum and the ones below, together with the *High flags, are decoded from and
        /// encoded back into LaserModeConfig. Their numeric values become the bit digits, so the
        /// two methods must stay in step.
        /// </summary>
        public Laser1Config Laser1ConfigType { get; set; }

        public LaserPowerPort LaserPowerPortType { get; set; }

        public Laser2Config Laser2ConfigType { get; set; }

        public LaserPowerPortMode LaserPowerPortModeType { get; set; }

        /// <summary>
        /// Each *High flag is true when its bit is 0. A stored LaserModeConfig of 0 therefore gives
        /// every flag true and every enum its zero value.
        /// </summary>
        public bool LaserActiveActiveHigh { get; set; }

        public bool LaserPowerOutHigh { get; set; }

        public bool LaserEnableHigh { get; set; }

        public bool LaserFPKHigh { get; set; }

        public bool LaserMod2High { get; set; }

        public bool LaserMod1High { get; set; }

        public SyncSource SyncSourceType { get; set; }

        public bool LaserOn2High { get; set; }

        public bool LaserOn1High { get; set; }

        #endregion

        #region Constructors

        public LaserConfigurationEC1000VM(EC1000LaserConfiguration laserConfiguration)
        {
            laserConfigurationData = laserConfiguration;
        }

        #endregion

        #region Public Methods

        public override ConfigurationCategory ConfigurationCategory
        {
            get { return ConfigurationCategory.LaserConfiguration; }
        }

        /// <summary>
        /// Serializes the held object, not the current property values. The XML shows edits only
        /// after UpdateData has copied them across.
        /// </summary>
        public override string XmlData
        {
            get { return laserConfigurationData.Serialize(); }
        }

        /// <summary>
        /// Must run before UpdateData, because it gives every string property a non-null value. The
        /// two list helpers return string.Empty for empty lists, and GetStringValue returns
        /// string.Empty for the default char.
        /// </summary>
        public override void InitializeVM()
        {
            LaserName = laserConfigurationData.LaserName;
            LaserType = laserConfigurationData.LaserType;
            FixedFrequency = laserConfigurationData.FixedFrequency;
            FixedPulseWidth = laserConfigurationData.FixedPulseWidth;
            FixedWatts = laserConfigurationData.FixedWatts;
            WattsUnits = laserConfigurationData.WattsUnits;
            PulseWidthRangeMin = laserConfigurationData.Pulse.Min;
            PulseWidthRangeMax = laserConfigurationData.Pulse.Max;
            BitValueMin = laserConfigurationData.Bits.Min;
            BitValueMax = laserConfigurationData.Bits.Max;
            ExternalPowerControl = laserConfigurationData.ExtPowerCtrl;
            ExternalPowerControlConfigurable = laserConfigurationData.UseExtPowerCtrl;
            HasVisiblePointer = laserConfigurationData.VisiblePointer;
            DutyCycleMin = laserConfigurationData.DutyCycle.Min;
            DutyCycleMax = laserConfigurationData.DutyCycle.Max;
            PulseFreqMin = laserConfigurationData.Frequency.Min;
            PulseFreqMax = laserConfigurationData.Frequency.Max;
            WattageRangeMin = laserConfigurationData.Watts.Min;
            WattageRangeMax = laserConfigurationData.Watts.Max;
            AnalogPowerVoltageMin = laserConfigurationData.Volts.Min;
            AnalogPowerVoltageMax = laserConfigurationData.Volts.Max;
            ActiveInterlockFile = laserConfigurationData.Interlock;
            // Decodes the sixteen low bits of the packed mode word into LaserModulatingType, the
            // port and config enums, the sync source and the polarity flags.
            FillLaserModeConfig(laserConfigurationData.LaserModeConfig);
            // FillLaserModeConfig has already set LaserModulatingType from bit 15, so this branch
            // replaces it with the stored modulation type.
            if (!laserConfigurationData.UseConfigDataToGenerateLaserModType)
            {
                LaserModulatingType = laserConfigurationData.LaserModulatingType;
            }
            LaserTiming = laserConfigurationData.LaserTiming;
            LaserEnableDelay = laserConfigurationData.LaserEnableDelay;
            LaserEnableTimeout = laserConfigurationData.LaserEnableTimeout;
            LaserModDelay = laserConfigurationData.LaserModDelay;
            LaserFPKPos = laserConfigurationData.LaserFPK.Position;
            LaserFPKWidth = laserConfigurationData.LaserFPK.Width;
            LaserOneStandbyPeriod = laserConfigurationData.LaserOneStandby.Period;
            LaserOneStandbyWidth = laserConfigurationData.LaserOneStandby.Width;
            LaserTwoStandbyPeriod = laserConfigurationData.LaserTwoStandby.Period;
            LaserTwoStandbyWidth = laserConfigurationData.LaserTwoStandby.Width;
            LaserPowerDelay = laserConfigurationData.LaserPowerDelay;
            AnalogPortOneVal = laserConfigurationData.AnalogPort1Value;
            AnalogPortTwoVal = laserConfigurationData.AnalogPort2Value;
            DigitalPortVal = laserConfigurationData.DigitalPortValue;
            // Example: linearization values 10 and 20 become "10,20,".
            CorrectionTableVal = IntListToCommaSeperatedString(laserConfigurationData.CorrectionTable.LinearizationValues);
            InitLaser = laserConfigurationData.InitLaser;
            InitType = laserConfigurationData.InitType;
            // A stored delimiter of '\0' is shown as an empty string rather than as a control
            // character.
            InitStrDelim = GetStringValue(laserConfigurationData.InitStringDelimiter);
            InitStrEol = GetStringValue(laserConfigurationData.InitStringEol);
            InitString = StringListToCommaSeperatedString(laserConfigurationData.InitStrings.InitStrings);
            DeInitString = StringListToCommaSeperatedString(laserConfigurationData.DeinitStrings.DeinitString);
        }

        /// <summary>
        /// Pushes the current property values into the held configuration. XmlData and
        /// SaveToDisk(string) reflect the edits only after this call.
        /// </summary>
        public override void UpdateData()
        {
            UpdateData(laserConfigurationData);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Writes the edited values to a file without touching the held configuration. UpdateData
        /// fills a newly constructed object, so any field that UpdateData does not set keeps that
        /// object's defaults.
        /// </summary>
        internal override void SaveCopyToDisk(string fileName)
        {
            EC1000LaserConfiguration savingLaserConfigData = new EC1000LaserConfiguration();
            UpdateData(savingLaserConfigData);
            SaveToDisk(fileName, savingLaserConfigData);
        }

        /// <summary>
        /// Writes the held object as it is. Edits not yet pushed by UpdateData are left out of the
        /// file.
        /// </summary>
        internal override void SaveToDisk(string fileName)
        {
            SaveToDisk(fileName, laserConfigurationData);
        }

        /// <summary>
        /// Copies every bindable property, so the clone needs no InitializeVM call. It shares
        /// laserConfigurationData with this instance, and calling UpdateData on either one writes
        /// into the same object.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            return new LaserConfigurationEC1000VM(laserConfigurationData)
            {
                LaserName = LaserName,
                LaserType = LaserType,
                FixedFrequency = FixedFrequency,
                FixedPulseWidth = FixedPulseWidth,
                FixedWatts = FixedWatts,
                WattsUnits = WattsUnits,
                PulseWidthRangeMin = PulseWidthRangeMin,
                PulseWidthRangeMax = PulseWidthRangeMax,
                BitValueMin = BitValueMin,
                BitValueMax = BitValueMax,
                ExternalPowerControl = ExternalPowerControl,
                ExternalPowerControlConfigurable = ExternalPowerControlConfigurable,
                HasVisiblePointer = HasVisiblePointer,
                DutyCycleMin = DutyCycleMin,
                DutyCycleMax = DutyCycleMax,
                PulseFreqMin = PulseFreqMin,
                PulseFreqMax = PulseFreqMax,
                WattageRangeMin = WattageRangeMin,
                WattageRangeMax = WattageRangeMax,
                AnalogPowerVoltageMin = AnalogPowerVoltageMin,
                AnalogPowerVoltageMax = AnalogPowerVoltageMax,
                ActiveInterlockFile = ActiveInterlockFile,
                Laser1ConfigType = Laser1ConfigType,
                LaserPowerPortType = LaserPowerPortType,
                Laser2ConfigType = Laser2ConfigType,
                LaserPowerPortModeType = LaserPowerPortModeType,
                LaserActiveActiveHigh = LaserActiveActiveHigh,
                LaserPowerOutHigh = LaserPowerOutHigh,
                LaserEnableHigh = LaserEnableHigh,
                LaserFPKHigh = LaserFPKHigh,
                LaserMod2High = LaserMod2High,
                LaserMod1High = LaserMod1High,
                SyncSourceType = SyncSourceType,
                LaserOn2High = LaserOn2High,
                LaserOn1High = LaserOn1High,
                LaserTiming = LaserTiming,
                LaserEnableDelay = LaserEnableDelay,
                LaserEnableTimeout = LaserEnableTimeout,
                LaserModDelay = LaserModDelay,
                LaserFPKPos = LaserFPKPos,
                LaserFPKWidth = LaserFPKWidth,
                LaserOneStandbyPeriod = LaserOneStandbyPeriod,
                LaserOneStandbyWidth = LaserOneStandbyWidth,
                LaserTwoStandbyPeriod = LaserTwoStandbyPeriod,
                LaserTwoStandbyWidth = LaserTwoStandbyWidth,
                LaserPowerDelay = LaserPowerDelay,
                AnalogPortOneVal = AnalogPortOneVal,
                AnalogPortTwoVal = AnalogPortTwoVal,
                DigitalPortVal = DigitalPortVal,
                CorrectionTableVal = CorrectionTableVal,
                InitLaser = InitLaser,
                InitType = InitType,
                LaserModulatingType = LaserModulatingType,
                InitStrDelim = InitStrDelim,
                InitStrEol = InitStrEol,
                InitString = InitString,
                DeInitString = DeInitString,
            };
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared by UpdateData and SaveCopyToDisk, so the target can be the held object or a fresh
        /// one. Each list-valued field is replaced with a new collection rather than edited in
        /// place.
        /// </summary>
        private void UpdateData(EC1000LaserConfiguration laserConfigData)
        {
            laserConfigData.LaserName = LaserName;
            laserConfigData.LaserType = LaserType;
            laserConfigData.FixedFrequency = FixedFrequency;
            laserConfigData.FixedPulseWidth = FixedPulseWidth;
            laserConfigData.FixedWatts = FixedWatts;
            laserConfigData.WattsUnits = WattsUnits;
            laserConfigData.Pulse.Min = PulseWidthRangeMin;
            laserConfigData.Pulse.Max = PulseWidthRangeMax;
            laserConfigData.Bits.Min = BitValueMin;
            laserConfigData.Bits.Max = BitValueMax;
            laserConfigData.ExtPowerCtrl = ExternalPowerControl;
            laserConfigData.UseExtPowerCtrl = ExternalPowerControlConfigurable;
            laserConfigData.VisiblePointer = HasVisiblePointer;
            laserConfigData.DutyCycle.Min = DutyCycleMin;
            laserConfigData.DutyCycle.Max = DutyCycleMax;
            laserConfigData.Frequency.Min = PulseFreqMin;
            laserConfigData.Frequency.Max = PulseFreqMax;
            laserConfigData.Watts.Min = WattageRangeMin;
            laserConfigData.Watts.Max = WattageRangeMax;
            laserConfigData.Volts.Min = AnalogPowerVoltageMin;
            laserConfigData.Volts.Max = AnalogPowerVoltageMax;
            laserConfigData.Interlock = ActiveInterlockFile;
            // Rebuilds the packed mode word from the enum and flag properties. Bit 14 is always
            // written as 0, so a 1 in bit 14 of the loaded value is lost on the way back.
            laserConfigData.LaserModeConfig = GetLaserModeConfigValue();
            laserConfigData.LaserTiming = LaserTiming;
            laserConfigData.LaserEnableDelay = LaserEnableDelay;
            laserConfigData.LaserEnableTimeout = LaserEnableTimeout;
            laserConfigData.LaserModDelay = LaserModDelay;
            laserConfigData.LaserFPK.Position = LaserFPKPos;
            laserConfigData.LaserFPK.Width = LaserFPKWidth;
            laserConfigData.LaserOneStandby.Period = LaserOneStandbyPeriod;
            laserConfigData.LaserOneStandby.Width = LaserOneStandbyWidth;
            laserConfigData.LaserTwoStandby.Period = LaserTwoStandbyPeriod;
            laserConfigData.LaserTwoStandby.Width = LaserTwoStandbyWidth;
            laserConfigData.LaserPowerDelay = LaserPowerDelay;
            laserConfigData.AnalogPort1Value = AnalogPortOneVal;
            laserConfigData.AnalogPort2Value = AnalogPortTwoVal;
            laserConfigData.DigitalPortValue = DigitalPortVal;
            // "10,20," splits into "10", "20" and "". The empty last entry fails TryParse and is
            // skipped, so the trailing comma from IntListToCommaSeperatedString does not add a
            // zero.
            string[] correctionTableValStr = CorrectionTableVal.Split(',');
            System.Collections.Generic.List<int> correctionTableValIntList = new System.Collections.Generic.List<int>();
            foreach (string entry in correctionTableValStr)
            {
                int correctionVal = 0;
                if(int.TryParse(entry, out correctionVal))
                {
                    correctionTableValIntList.Add(correctionVal);
                }
            }
            laserConfigData.CorrectionTable = new CorrectionTableEntries(correctionTableValIntList.ToArray());
            laserConfigData.InitLaser = InitLaser;
            laserConfigData.InitType = InitType;
            laserConfigData.LaserModulatingType = LaserModulatingType;
            // Keeps only the first character of the text box value. An empty or null string stores
            // '\0', which GetStringValue turns back into an empty string.
            laserConfigData.InitStringDelimiter = GetCharValue(InitStrDelim);
            laserConfigData.InitStringEol = GetCharValue(InitStrEol);
            // As with the correction table, empty entries are dropped here. "a,b," splits into "a"
            // and "b", so the trailing comma from StringListToCommaSeperatedString adds nothing on
            // a round trip.
            laserConfigData.InitStrings = new InitializeStrings(InitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            laserConfigData.DeinitStrings = new DeinitializeStrings(DeInitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Assigning InnerXml parses the serialized text, so malformed output raises an
        /// XmlException before anything is written to the file.
        /// </summary>
        private static void SaveToDisk(string fileName, EC1000LaserConfiguration savingLaserConfigData)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = savingLaserConfigData.Serialize();
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlDoc);
        }

        /// <summary>
        /// String concatenation in a loop builds the result. The invariant culture keeps the output
        /// free of culture-specific formatting, and an empty collection gives string.Empty.
        /// </summary>
        static string IntListToCommaSeperatedString(ReadOnlyCollection<int> intTableEntries)
        {
            string intListStr = string.Empty;
            foreach (int val in intTableEntries)
            {
                intListStr += val.ToString(CultureInfo.InvariantCulture) + ",";
            }
            return intListStr;
        }

        /// <summary>
        /// Inverse of GetCharValue: '\0' maps to an empty string and any other character maps to a
        /// one-character string.
        /// </summary>
        static string GetStringValue(char charactor)
        {
            if (charactor == default(char))
            {
                return string.Empty;
            }
            return charactor.ToString();
        }

        /// <summary>
        /// Each entry gets a trailing comma, e.g. ["A", "B"] gives "A,B,". An empty collection
        /// gives string.Empty.
        /// </summary>
        static string StringListToCommaSeperatedString(ReadOnlyCollection<string> stringTableEntries)
        {
            string stringListStr = string.Empty;
            foreach (string val in stringTableEntries)
            {
                stringListStr += val + ",";
            }
            return stringListStr;
        }

        /// <summary>
        /// Reads single bits with GetValueAtBinaryPos, most significant first. For every polarity
        /// flag the bit value 0 means High.
        /// </summary>
        private void FillLaserModeConfig(int binaryVal)
        {
            LaserModulatingType = (LaserModType)GetValueAtBinaryPos(binaryVal, 15);
            Laser1ConfigType = (Laser1Config)GetValueAtBinaryPos(binaryVal, 13);
            LaserPowerPortType = (LaserPowerPort)GetValueAtBinaryPos(binaryVal, 12);
            // Bits 11 and 10 form a two-bit field. They are concatenated into a binary string, so
            // bit 11 = 1 and bit 10 = 0 gives "10", which is 2.
            int val = Convert.ToInt32(GetValueAtBinaryPos(binaryVal, 11).ToString(CultureInfo.CurrentCulture) + GetValueAtBinaryPos(binaryVal, 10).ToString(CultureInfo.CurrentCulture), 2);
            Laser2ConfigType = (Laser2Config)val;
            LaserPowerPortModeType = (LaserPowerPortMode)GetValueAtBinaryPos(binaryVal, 9);
            LaserActiveActiveHigh = (GetValueAtBinaryPos(binaryVal, 8) == 0);
            LaserPowerOutHigh = (GetValueAtBinaryPos(binaryVal, 7) == 0);
            LaserEnableHigh = (GetValueAtBinaryPos(binaryVal, 6) == 0);
            LaserFPKHigh = (GetValueAtBinaryPos(binaryVal, 5) == 0);
            LaserMod2High = (GetValueAtBinaryPos(binaryVal, 4) == 0);
            LaserMod1High = (GetValueAtBinaryPos(binaryVal, 3) == 0);
            SyncSourceType = (SyncSource)GetValueAtBinaryPos(binaryVal, 2);
            LaserOn2High = (GetValueAtBinaryPos(binaryVal, 1) == 0);
            LaserOn1High = (GetValueAtBinaryPos(binaryVal, 0) == 0);
        }

        /// <summary>
        /// Tests one bit with a mask. For example, val = 32773 and pos = 15: 1 &lt;&lt; 15 = 32768,
        /// 32768 &amp; 32773 = 32768 &gt; 0, so the result is 1. The callers here only use
        /// positions 0 to 15.
        /// </summary>
        private static int GetValueAtBinaryPos(int val, int pos)
        {
            if (((1 << pos) & val) > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds a sixteen-character binary string from bit 15 down to bit 0, then parses it as
        /// base 2. Every enum must therefore print as a single digit, except Laser2ConfigType,
        /// which takes two.
        /// </summary>
        private int GetLaserModeConfigValue()
        {
            string laserConfigBitString = string.Empty + ((int)LaserModulatingType).ToString(CultureInfo.CurrentCulture)      // Bit position 15
               //Reserved bit position 14
               + 0.ToString()
               + ((int)Laser1ConfigType).ToString(CultureInfo.CurrentCulture)                                           // Bit position 13
               + ((int)LaserPowerPortType).ToString(CultureInfo.CurrentCulture);                                        // Bit position 12  
            // A Laser2ConfigType of 1 formats as "1" and is padded below to "01", so it keeps both
            // bit positions 11 and 10. A value of 2 or 3 already has two digits.
            string laser2ConfigType = Convert.ToString((int)Laser2ConfigType, 2);
            if (laser2ConfigType.Length < 2)
            {
                laser2ConfigType = laser2ConfigType.PadLeft(2, '0');
            }
            // Polarity flags are inverted before being written, which matches the == 0 test in
            // FillLaserModeConfig. Example: LaserModulatingType = 1, SyncSourceType = 1, every
            // other enum 0 and every flag true gives "1000000000000100".
            string laserConfigValStr = laserConfigBitString                                                             // Bit position 15, 14, 13, 12
                 + laser2ConfigType                                                                                     // Bit position 11, 10
                 + ((int)LaserPowerPortModeType).ToString(CultureInfo.CurrentCulture)                                         // Bit position 9
                 + (BoolToInt(!LaserActiveActiveHigh)).ToString(CultureInfo.CurrentCulture)                                   // Bit position 8
                 + (BoolToInt(!LaserPowerOutHigh)).ToString(CultureInfo.CurrentCulture)                                       // Bit position 7
                 + (BoolToInt(!LaserEnableHigh)).ToString(CultureInfo.CurrentCulture)                                         // Bit position 6
                 + (BoolToInt(!LaserFPKHigh)).ToString(CultureInfo.CurrentCulture)                                            // Bit position 5
                 + (BoolToInt(!LaserMod2High)).ToString(CultureInfo.CurrentCulture)                                           // Bit position 4
                 + (BoolToInt(!LaserMod1High)).ToString(CultureInfo.CurrentCulture)                                           // Bit position 3
                 + ((int)SyncSourceType).ToString(CultureInfo.CurrentCulture)                                                 // Bit position 2
                 + (BoolToInt(!LaserOn2High)).ToString(CultureInfo.CurrentCulture)                                            // Bit position 1
                 + (BoolToInt(!LaserOn1High)).ToString(CultureInfo.CurrentCulture);                                           // Bit position 0

            // Continuing the example, "1000000000000100" parses to 32768 + 4 = 32772.
            // FillLaserModeConfig on 32772 gives back the same property values.
            return Convert.ToInt32(laserConfigValStr, 2);
        }

        private static int BoolToInt(bool val)
        {
            if (val)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the first character of code, or '\0' when code is null or empty.
        /// </summary>
        private static char GetCharValue(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                char[] charList = code.ToCharArray();
                if (charList.Length > 0)
                {
                    return charList[0];
                }
            }
            return default(char);
        }

        /// <summary>
        /// Derives one of four modes from two properties. Any modulation type other than Async
        /// takes the sync branch.
        /// </summary>
        internal LaserSyncMode GetLaserSyncMode()
        {
            LaserSyncMode laserSyncMode = LaserSyncMode.Asynchronous;
            if (LaserModulatingType == LaserModType.Async)
            {
                if (SyncSourceType == SyncSource.InternalSync)
                {
                    // 1.	Async mode	with internal sync	“Asynchronous” mode
                    laserSyncMode = LaserSyncMode.Asynchronous;
                }
                else
                {
                    // 2.	Async mode	with external sync	“InternalLaserFPK” mode
                    laserSyncMode = LaserSyncMode.InternalLaserFpk;
                }
            }
            else
            {
                if (SyncSourceType == SyncSource.InternalSync)
                {
                    // 3.	Sync mode	with internal sync	“InternalLaserMod1” mode
                    laserSyncMode = LaserSyncMode.InternalLaserMod1;
                }
                else
                {
                    // 4.	Sync mode	with external sync	“External” mode
                    laserSyncMode = LaserSyncMode.External;
                }
            }
            return laserSyncMode;
        }

        /// <summary>
        /// Inverse of GetLaserSyncMode for its four named modes: setting a mode and reading it back
        /// returns that mode. Any other value leaves both properties unchanged.
        /// </summary>
        internal void SetLaserSyncMode(LaserSyncMode syncMod)
        {
            switch (syncMod)
            {
                case LaserSyncMode.Asynchronous:
                    LaserModulatingType = LaserModType.Async;
                    SyncSourceType = SyncSource.InternalSync;
                    break;
                case LaserSyncMode.InternalLaserFpk:
                    LaserModulatingType = LaserModType.Async;
                    SyncSourceType = SyncSource.ExternalSync;
                    break;
                case LaserSyncMode.InternalLaserMod1:
                    LaserModulatingType = LaserModType.Sync;
                    SyncSourceType = SyncSource.InternalSync;
                    break;
                case LaserSyncMode.External:
                    LaserModulatingType = LaserModType.Sync;
                    SyncSourceType = SyncSource.ExternalSync;
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
