using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    /// Laser configuration application view model
    /// </summary>
    internal class LaserConfigurationSMCVM : DeviceConfigurationVM
    {
        /// <summary>
        /// Configured laser data.
        /// </summary>
        private SMCLaserConfiguration laserConfigurationData;

        #region Properties of the view.
        /// <summary>
        /// Gets or sets laser name.
        /// </summary>
        public string LaserName { get; set; }

        /// <summary>
        /// Gets or sets laser type.
        /// </summary>
        public int LaserType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether fixed frequency.
        /// </summary>
        public bool FixedFrequency { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether fixed pulse width.
        /// </summary>
        public bool FixedPulseWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether fixed watts.
        /// </summary>
        public bool FixedWatts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether watts units.
        /// </summary>
        public bool WattsUnits { get; set; }

        /// <summary>
        /// Gets or sets Pulse width min range.
        /// </summary>
        public float PulseWidthRangeMin { get; set; }

        /// <summary>
        /// Gets or sets Pulse width max range.
        /// </summary>
        public float PulseWidthRangeMax { get; set; }

        /// <summary>
        /// Gets or sets Bit value min range.
        /// </summary>
        public float BitValueMin { get; set; }

        /// <summary>
        /// Gets or sets Bit value max range.
        /// </summary>
        public float BitValueMax { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether external power control configurable and on or off.
        /// </summary>
        public bool ExternalPowerControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether external power control is configurable.
        /// </summary>
        public bool ExternalPowerControlConfigurable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether has visible pointer.
        /// </summary>
        public bool HasVisiblePointer { get; set; }

        /// <summary>
        /// Gets or sets Duty cycle min value.
        /// </summary>
        public float DutyCycleMin { get; set; }

        /// <summary>
        /// Gets or sets Duty cycle max value.
        /// </summary>
        public float DutyCycleMax { get; set; }

        /// <summary>
        /// Gets or sets Pulse frequency min Hz value.
        /// </summary>
        public float PulseFreqMin { get; set; }

        /// <summary>
        /// Gets or sets Pulse frequency max Hz value.
        /// </summary>
        public float PulseFreqMax { get; set; }

        /// <summary>
        /// Gets or sets Wattage range min value.
        /// </summary>
        public float WattageRangeMin { get; set; }

        /// <summary>
        /// Gets or sets Wattage range max value.
        /// </summary>
        public float WattageRangeMax { get; set; }

        /// <summary>
        /// Gets or sets Analog power voltage min instead of setting Watts.
        /// </summary>
        public float AnalogPowerVoltageMin { get; set; }

        /// <summary>
        /// Gets or sets Analog power voltage instead of setting Watts.
        /// </summary>
        public float AnalogPowerVoltageMax { get; set; }

        /// <summary>
        /// Gets or sets the active interlock file.
        /// </summary>
        public string ActiveInterlockFile { get; set; }

        /// <summary>
        /// Gets or sets Laser timing.
        /// </summary>
        public int LaserTiming { get; set; }

        /// <summary>
        /// Gets or sets Laser enable delay.
        /// </summary>
        public int LaserEnableDelay { get; set; }

        /// <summary>
        /// Gets or sets Laser enable timeout.
        /// </summary>
        public int LaserEnableTimeout { get; set; }

        /// <summary>
        /// Gets or sets Laser modification delay time.
        /// </summary>
        public int LaserModDelay { get; set; }

        /// <summary>
        /// Gets or sets Laser FPK position.
        /// </summary>
        public int LaserFPKPos { get; set; }

        /// <summary>
        /// Gets or sets Laser FPK width.
        /// </summary>
        public int LaserFPKWidth { get; set; }

        /// <summary>
        /// Gets or sets Laser one standby period.
        /// </summary>
        public int LaserOneStandbyPeriod { get; set; }

        /// <summary>
        /// Gets or sets Laser one standby width.
        /// </summary>
        public int LaserOneStandbyWidth { get; set; }

        /// <summary>
        /// Gets or sets Laser two standby period.
        /// </summary>
        public int LaserTwoStandbyPeriod { get; set; }

        /// <summary>
        /// Gets or sets Laser two standby width.
        /// </summary>
        public int LaserTwoStandbyWidth { get; set; }

        /// <summary>
        /// Gets or sets Laser power control monitoring delay.
        /// </summary>
        public int LaserPowerDelay { get; set; }

        /// <summary>
        /// Gets or sets Laser analog port one value.
        /// </summary>
        public int AnalogPortOneVal { get; set; }

        /// <summary>
        /// Gets or sets Laser analog port two value.
        /// </summary>
        public int AnalogPortTwoVal { get; set; }

        /// <summary>
        /// Gets or sets Laser digital port value.
        /// </summary>
        public int DigitalPortVal { get; set; }

        /// <summary>
        /// Gets or sets Laser correction table value.
        /// </summary>
        public string CorrectionTableVal { get; set; }

        /// <summary>
        /// Gets or sets Laser correction table2 value.
        /// </summary>
        public Dictionary<int, int> CorrectionTable2 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets Laser init.
        /// </summary>
        public bool InitLaser { get; set; }

        /// <summary>
        /// Gets or sets the type of the init.
        /// </summary>
        /// <value>The type of the init.</value>
        public InitType InitType { get; set; }

        /// <summary>
        /// Gets or sets the type of the laser mod.
        /// </summary>
        /// <value>The type of the laser mod.</value>
        public LaserModType LaserModulatingType { get; set; }

        /// <summary>
        /// Gets or sets the init string delimiter.
        /// </summary>
        /// <value>The init string delim.</value>
        public string InitStrDelim { get; set; }

        /// <summary>
        /// Gets or sets the init string EOL.
        /// </summary>
        /// <value>The init string EOL.</value>
        public string InitStrEol { get; set; }

        /// <summary>
        /// Gets or sets the init string.
        /// </summary>
        /// <value>The init string.</value>
        public string InitString { get; set; }

        /// <summary>
        /// Gets or sets the de init string.
        /// </summary>
        /// <value>The de init string.</value>
        public string DeInitString { get; set; }

        /// <summary>
        /// Gets or sets the laser1 config type.
        /// </summary>
        /// <value>The type of the laser1 config.</value>
        public Laser1Config Laser1ConfigType { get; set; }

        /// <summary>
        /// Gets or sets the type of the laser power port.
        /// </summary>
        /// <value>The type of the laser power port.</value>
        public LaserPowerPort LaserPowerPortType { get; set; }

        /// <summary>
        /// Gets or sets the laser2 config type.
        /// </summary>
        /// <value>The type of the laser2 config.</value>
        public Laser2Config Laser2ConfigType { get; set; }

        /// <summary>
        /// Gets or sets the type of the laser power port mode.
        /// </summary>
        /// <value>The type of the laser power port mode.</value>
        public LaserPowerPortMode LaserPowerPortModeType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser active active high].
        /// </summary>
        /// <value><c>true</c> if [laser active active high]; otherwise, <c>false</c>.</value>
        public bool LaserActiveActiveHigh { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser power out high].
        /// </summary>
        /// <value><c>true</c> if [laser power out high]; otherwise, <c>false</c>.</value>
        public bool LaserPowerOutHigh { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser enable high].
        /// </summary>
        /// <value><c>true</c> if [laser enable high]; otherwise, <c>false</c>.</value>
        public bool LaserEnableHigh { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser FPK high].
        /// </summary>
        /// <value><c>true</c> if [laser FPK high]; otherwise, <c>false</c>.</value>
        public bool LaserFPKHigh { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser mod2 high].
        /// </summary>
        /// <value><c>true</c> if [laser mod2 high]; otherwise, <c>false</c>.</value>
        public bool LaserMod2High { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser mod1 high].
        /// </summary>
        /// <value><c>true</c> if [laser mod1 high]; otherwise, <c>false</c>.</value>
        public bool LaserMod1High { get; set; }

        /// <summary>
        /// Gets or sets the type of the sync source.
        /// </summary>
        /// <value>The type of the sync source.</value>
        public SyncSource SyncSourceType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser on2 high].
        /// </summary>
        /// <value><c>true</c> if [laser on2 high]; otherwise, <c>false</c>.</value>
        public bool LaserOn2High { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [laser on1 high].
        /// </summary>
        /// <value><c>true</c> if [laser on1 high]; otherwise, <c>false</c>.</value>
        public bool LaserOn1High { get; set; }

        /// <summary>
        /// Gets or sets the type of the reset laser enable mode.
        /// </summary>
        /// <value>The type of the reset laser enable mode.</value>
        public ResetLaserEnableMode ResetLaserEnableModeType { get; set; }

        /// <summary>
        /// Gets or sets the laser sync enable.
        /// </summary>
        /// <value>The laser sync enable.</value>
        public LaserSyncEnable LaserSyncEnabled { get; set; }

        /// <summary>
        /// Gets or sets the laser sync frequency in MHZ.
        /// </summary>
        /// <value>The laser sync frequency in MHZ.</value>
        public float LaserSyncFreqInMHz { get; set; }

        /// <summary>
        /// Gets or sets the laser modulation mode.
        /// </summary>
        /// <value>The laser modulation mode.</value>
        public int LaserModulationMode { get; set; }

        /// <summary>
        /// Gets or sets the pixel gate1.
        /// </summary>
        /// <value>The pixel gate1.</value>
        public float PixelGate1 { get; set; }

        /// <summary>
        /// Gets or sets the pixel pulse width1.
        /// </summary>
        /// <value>The pixel pulse width1.</value>
        public float PixelPulseWidth1 { get; set; }

        /// <summary>
        /// Gets or sets the pixel pulse delay1.
        /// </summary>
        /// <value>The pixel pulse delay1.</value>
        public float PixelPulseDelay1 { get; set; }

        /// <summary>
        /// Gets or sets the pixel gate2.
        /// </summary>
        /// <value>The pixel gate2.</value>
        public float PixelGate2 { get; set; }

        /// <summary>
        /// Gets or sets the pixel pulse width2.
        /// </summary>
        /// <value>The pixel pulse width2.</value>
        public float PixelPulseWidth2 { get; set; }

        /// <summary>
        /// Gets or sets the pixel pulse delay2.
        /// </summary>
        /// <value>The pixel pulse delay2.</value>
        public float PixelPulseDelay2 { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LaserConfigurationSMCVM"/> class.
        /// </summary>
        /// <param name="laserConfiguration">The laser configuration.</param>
        public LaserConfigurationSMCVM(SMCLaserConfiguration laserConfiguration)
        {
            // The view model keeps this instance rather than a copy, so UpdateData() writes the
            // edited values straight back into it.
            this.laserConfigurationData = laserConfiguration;
        }

        /// <summary>
        /// Gets the ConfigurationCategory value.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            get { return ConfigurationCategory.LaserConfiguration; }
        }

        /// <summary>
        /// Gets the XML data for the Config view model
        /// </summary>
        public override string XmlData
        {
            get
            {
                // Serializes the stored configuration object, not the view properties, so edits
                // appear here only after UpdateData() has copied them back.
                return this.laserConfigurationData.Serialize();
            }
        }

        /// <summary>
        /// Gets called when the corresponding configuration data is initialized.
        /// </summary>
        public override void InitializeVM()
        {
            // Copies every stored value into a view property. UpdateData(SMCLaserConfiguration)
            // reverses the same mapping, so a field added here must also be written back there.
            this.LaserName = this.laserConfigurationData.LaserName;
            this.LaserType = this.laserConfigurationData.LaserType;
            this.FixedFrequency = this.laserConfigurationData.FixedFrequency;
            this.FixedPulseWidth = this.laserConfigurationData.FixedPulseWidth;
            this.FixedWatts = this.laserConfigurationData.FixedWatts;
            this.WattsUnits = this.laserConfigurationData.WattsUnits;
            this.PulseWidthRangeMin = this.laserConfigurationData.Pulse.Min;
            this.PulseWidthRangeMax = this.laserConfigurationData.Pulse.Max;
            this.BitValueMin = this.laserConfigurationData.Bits.Min;
            this.BitValueMax = this.laserConfigurationData.Bits.Max;
            this.ExternalPowerControl = this.laserConfigurationData.ExtPowerCtrl;
            this.ExternalPowerControlConfigurable = this.laserConfigurationData.UseExtPowerCtrl;
            this.HasVisiblePointer = this.laserConfigurationData.VisiblePointer;
            this.DutyCycleMin = this.laserConfigurationData.DutyCycle.Min;
            this.DutyCycleMax = this.laserConfigurationData.DutyCycle.Max;
            this.PulseFreqMin = this.laserConfigurationData.Frequency.Min;
            this.PulseFreqMax = this.laserConfigurationData.Frequency.Max;
            this.WattageRangeMin = this.laserConfigurationData.Watts.Min;
            this.WattageRangeMax = this.laserConfigurationData.Watts.Max;
            this.AnalogPowerVoltageMin = this.laserConfigurationData.Volts.Min;
            this.AnalogPowerVoltageMax = this.laserConfigurationData.Volts.Max;
            this.ActiveInterlockFile = this.laserConfigurationData.Interlock;
            // Unpacks the packed mode word into LaserModulatingType, the three port types, the
            // sync source and the eight polarity flags. Those properties are therefore not
            // assigned one by one in this method.
            this.FillLaserModeConfig(this.laserConfigurationData.LaserModeConfig);
            if (!this.laserConfigurationData.UseConfigDataToGenerateLaserModType)
            {
                this.LaserModulatingType = this.laserConfigurationData.LaserModulatingType;
            }

            this.LaserTiming = this.laserConfigurationData.LaserTiming;
            this.LaserEnableDelay = this.laserConfigurationData.LaserEnableDelay;
            this.LaserEnableTimeout = this.laserConfigurationData.LaserEnableTimeout;
            this.LaserModDelay = this.laserConfigurationData.LaserModDelay;
            this.LaserFPKPos = this.laserConfigurationData.LaserFPK.Position;
            this.LaserFPKWidth = this.laserConfigurationData.LaserFPK.Width;
            this.LaserOneStandbyPeriod = this.laserConfigurationData.LaserOneStandby.Period;
            this.LaserOneStandbyWidth = this.laserConfigurationData.LaserOneStandby.Width;
            this.LaserTwoStandbyPeriod = this.laserConfigurationData.LaserTwoStandby.Period;
            this.LaserTwoStandbyWidth = this.laserConfigurationData.LaserTwoStandby.Width;
            this.LaserPowerDelay = this.laserConfigurationData.LaserPowerDelay;
            this.AnalogPortOneVal = this.laserConfigurationData.AnalogPort1Value;
            this.AnalogPortTwoVal = this.laserConfigurationData.AnalogPort2Value;
            this.DigitalPortVal = this.laserConfigurationData.DigitalPortValue;
            // The joined text ends with a trailing comma, for example "1,2,3,". On save the empty
            // last piece fails int.TryParse and is dropped, so the list survives a load and save
            // unchanged.
            this.CorrectionTableVal = IntListToCommaSeperatedString(this.laserConfigurationData.CorrectionTable.LinearizationValues);
            // Copies the dictionary, so edits made in the view do not reach the stored table until
            // UpdateData() builds a new entries object from it.
            this.CorrectionTable2 = new Dictionary<int, int>(this.laserConfigurationData.CorrectionTable2.InterestValues);
            this.InitLaser = this.laserConfigurationData.InitLaser;
            this.InitType = this.laserConfigurationData.InitType;
            this.LaserSyncEnabled = this.laserConfigurationData.LaserSyncEnabled;
            this.LaserSyncFreqInMHz = this.laserConfigurationData.LaserSyncFreqInMHz;
            this.LaserModulationMode = this.laserConfigurationData.LaserModulationMode;
            this.PixelGate1 = this.laserConfigurationData.PixelGate1;
            this.PixelPulseWidth1 = this.laserConfigurationData.PixelPulseWidth1;
            this.PixelPulseDelay1 = this.laserConfigurationData.PixelPulseWidthDelay1;
            this.PixelGate2 = this.laserConfigurationData.PixelGate2;
            this.PixelPulseWidth2 = this.laserConfigurationData.PixelPulseWidth2;
            this.PixelPulseDelay2 = this.laserConfigurationData.PixelPulseWidthDelay2;
            // A '\0' delimiter or EOL becomes an empty text box. GetCharValue turns empty text
            // back into '\0' when saving.
            this.InitStrDelim = GetStringValue(this.laserConfigurationData.InitStringDelimiter);
            this.InitStrEol = GetStringValue(this.laserConfigurationData.InitStringEol);
            // Each stored string is followed by a comma, so two entries "A" and "B" give "A,B,".
            this.InitString = StringListToCommaSeperatedString(this.laserConfigurationData.InitStrings.InitStrings);
            this.DeInitString = StringListToCommaSeperatedString(this.laserConfigurationData.DeinitStrings.DeinitString);
        }

        /// <summary>
        /// Gets called before the corresponding configuration data is to be saved.
        /// </summary>
        public override void UpdateData()
        {
            // Writes the view back into the instance passed to the constructor. XmlData and
            // SaveToDisk(string) read that same instance.
            this.UpdateData(this.laserConfigurationData);
        }

        /// <summary>
        /// To save a copy of the current configured data.
        /// This is being used when we save a copy as another configuration.
        /// </summary>
        /// <param name="fileName">Target configuration file name.</param>
        internal override void SaveCopyToDisk(string fileName)
        {
            // A fresh configuration receives the view values, so saving a copy never changes the
            // stored instance.
            SMCLaserConfiguration newLaserConfigData = new SMCLaserConfiguration();
            this.UpdateData(newLaserConfigData);
            // Calls the static overload that takes the data object. The one-argument instance
            // override saves the stored instance instead.
            SaveToDisk(fileName, newLaserConfigData);
        }

        /// <summary>
        /// To save current configured data
        /// </summary>
        /// <param name="fileName">Target configuration file name.</param>
        internal override void SaveToDisk(string fileName)
        {
            SaveToDisk(fileName, this.laserConfigurationData);
        }

        /// <summary>
        /// clones the view model into a new view model.
        /// This is needed when you create a new Device.
        /// </summary>
        /// <returns> A new view model.</returns>
        internal override DeviceConfigurationVM Clone()
        {
            // The new view model wraps its own configuration object and its own copy of the
            // CorrectionTable2 dictionary, so edits to it do not reach this one.
            return new LaserConfigurationSMCVM(new SMCLaserConfiguration())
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
                ResetLaserEnableModeType = this.ResetLaserEnableModeType,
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
                CorrectionTable2 = this.CorrectionTable2 == null ? null : new Dictionary<int, int>(this.CorrectionTable2),
                InitLaser = this.InitLaser,
                InitType = this.InitType,
                LaserModulatingType = this.LaserModulatingType,
                InitStrDelim = this.InitStrDelim,
                InitStrEol = this.InitStrEol,
                InitString = this.InitString,
                DeInitString = this.DeInitString,
                LaserSyncEnabled = this.LaserSyncEnabled,
                LaserSyncFreqInMHz = this.LaserSyncFreqInMHz,
                LaserModulationMode = this.LaserModulationMode,
                PixelGate1 = this.PixelGate1,
                PixelPulseWidth1 = this.PixelPulseWidth1,
                PixelPulseDelay1 = this.PixelPulseDelay1,
                PixelGate2 = this.PixelGate2,
                PixelPulseWidth2 = this.PixelPulseWidth2,
                PixelPulseDelay2 = this.PixelPulseDelay2
            };
        }

        /// <summary>
        /// Updating laser configuration data from the view.
        /// </summary>
        /// <param name="laserConfigData">laser configuration data instance.</param>
        private void UpdateData(SMCLaserConfiguration laserConfigData)
        {
            laserConfigData.LaserName = this.LaserName;
            laserConfigData.LaserType = this.LaserType;
            laserConfigData.FixedFrequency = this.FixedFrequency;
            laserConfigData.FixedPulseWidth = this.FixedPulseWidth;
            laserConfigData.FixedWatts = this.FixedWatts;
            laserConfigData.WattsUnits = this.WattsUnits;
            laserConfigData.Pulse.Min = this.PulseWidthRangeMin;
            laserConfigData.Pulse.Max = this.PulseWidthRangeMax;
            laserConfigData.Bits.Min = this.BitValueMin;
            laserConfigData.Bits.Max = this.BitValueMax;
            laserConfigData.ExtPowerCtrl = this.ExternalPowerControl;
            laserConfigData.UseExtPowerCtrl = this.ExternalPowerControlConfigurable;
            laserConfigData.VisiblePointer = this.HasVisiblePointer;
            laserConfigData.DutyCycle.Min = this.DutyCycleMin;
            laserConfigData.DutyCycle.Max = this.DutyCycleMax;
            laserConfigData.Frequency.Min = this.PulseFreqMin;
            laserConfigData.Frequency.Max = this.PulseFreqMax;
            laserConfigData.Watts.Min = this.WattageRangeMin;
            laserConfigData.Watts.Max = this.WattageRangeMax;
            laserConfigData.Volts.Min = this.AnalogPowerVoltageMin;
            laserConfigData.Volts.Max = this.AnalogPowerVoltageMax;
            laserConfigData.Interlock = this.ActiveInterlockFile;
            // All fifteen mode properties are packed back into one integer here. They have no
            // separate fields in the data object.
            laserConfigData.LaserModeConfig = this.GetLaserModeConfigValue();
            laserConfigData.LaserTiming = this.LaserTiming;
            laserConfigData.LaserEnableDelay = this.LaserEnableDelay;
            laserConfigData.LaserEnableTimeout = this.LaserEnableTimeout;
            laserConfigData.LaserModDelay = this.LaserModDelay;
            laserConfigData.LaserFPK.Position = this.LaserFPKPos;
            laserConfigData.LaserFPK.Width = this.LaserFPKWidth;
            laserConfigData.LaserOneStandby.Period = this.LaserOneStandbyPeriod;
            laserConfigData.LaserOneStandby.Width = this.LaserOneStandbyWidth;
            laserConfigData.LaserTwoStandby.Period = this.LaserTwoStandbyPeriod;
            laserConfigData.LaserTwoStandby.Width = this.LaserTwoStandbyWidth;
            laserConfigData.LaserPowerDelay = this.LaserPowerDelay;
            laserConfigData.AnalogPort1Value = this.AnalogPortOneVal;
            laserConfigData.AnalogPort2Value = this.AnalogPortTwoVal;
            laserConfigData.DigitalPortValue = this.DigitalPortVal;
            // CorrectionTableVal must not be null at this point, or Split throws. Pieces that are
            // empty or not integers, such as the trailing one after the last comma, are silently
            // skipped. For example, "5,x,7," stores {5, 7}.
            var allValuesString = this.CorrectionTableVal.Split(',');
            List<int> correctionTableVal = new List<int>();
            foreach (string value in allValuesString)
            {
                int item = 0;
                if (int.TryParse(value, out item))
                {
                    correctionTableVal.Add(item);
                }
            }

            // A new entries object replaces the old one instead of being updated in place.
            laserConfigData.CorrectionTable = new CorrectionTableEntries(correctionTableVal.ToArray());
            laserConfigData.CorrectionTable2 = new CorrectionTable2Entries(this.CorrectionTable2);
            laserConfigData.InitLaser = this.InitLaser;
            laserConfigData.InitType = this.InitType;
            laserConfigData.LaserModulatingType = this.LaserModulatingType;
            // Only the first character of the text is stored. Empty or null text becomes '\0'.
            laserConfigData.InitStringDelimiter = GetCharValue(this.InitStrDelim);
            laserConfigData.InitStringEol = GetCharValue(this.InitStrEol);
            // InitString and DeInitString must not be null here. Empty pieces, such as the one
            // after the trailing comma from StringListToCommaSeperatedString, are dropped.
            laserConfigData.InitStrings = new InitializeStrings(this.InitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            laserConfigData.DeinitStrings = new DeinitializeStrings(this.DeInitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            laserConfigData.LaserSyncEnabled = this.LaserSyncEnabled;
            laserConfigData.LaserSyncFreqInMHz = this.LaserSyncFreqInMHz;
            laserConfigData.LaserModulationMode = this.LaserModulationMode;
            laserConfigData.PixelGate1 = this.PixelGate1;
            laserConfigData.PixelPulseWidth1 = this.PixelPulseWidth1;
            laserConfigData.PixelPulseWidthDelay1 = this.PixelPulseDelay1;
            laserConfigData.PixelGate2 = this.PixelGate2;
            laserConfigData.PixelPulseWidth2 = this.PixelPulseWidth2;
            laserConfigData.PixelPulseWidthDelay2 = this.PixelPulseDelay2;
        }

        /// <summary>
        /// Saves the laser configuration in the speciifed file.
        /// </summary>
        /// <param name="fileName">File name for saving laser configuration xml.</param>
        /// <param name="savingLaserConfigData">Specifies what laser configuration data to persist.</param>
        private static void SaveToDisk(string fileName, SMCLaserConfiguration savingLaserConfigData)
        {
            // Parsing the serialized text through an XmlDocument means malformed output throws
            // XmlException here, before anything is written to the file.
            XmlDocument laserConfigData = new XmlDocument();
            laserConfigData.InnerXml = savingLaserConfigData.Serialize();
            TextFieldValidator.WriteXmlDocToFile(fileName, laserConfigData);
        }

        /// <summary>
        /// Writes each value in the invariant culture and appends a comma after each one, including
        /// the last. An empty collection gives an empty string.
        /// </summary>
        private static string IntListToCommaSeperatedString(ReadOnlyCollection<int> intTableEntries)
        {
            string intTableVal = string.Empty;
            foreach (int value in intTableEntries)
            {
                intTableVal += value.ToString(CultureInfo.InvariantCulture) + ",";
            }

            return intTableVal;
        }

        /// <summary>
        /// Maps the '\0' "no character" marker to an empty string, so the view never shows a NUL
        /// character.
        /// </summary>
        private static string GetStringValue(char charactor)
        {
            if (charactor == '\0')
            {
                return string.Empty;
            }

            return charactor.ToString();
        }

        /// <summary>
        /// String list to comma seperated string.
        /// </summary>
        /// <param name="stringTableEntries">The string table entries.</param>
        /// <returns>String of values seperated by comma.</returns>
        private static string StringListToCommaSeperatedString(ReadOnlyCollection<string> stringTableEntries)
        {
            string stringTableVal = string.Empty;
            foreach (string value in stringTableEntries)
            {
                stringTableVal += value + ",";
            }

            return stringTableVal;
        }

        /// <summary>
        /// Fills the laser mode config.
        /// </summary>
        /// <param name="binaryVal">The binary val.</param>
        private void FillLaserModeConfig(int binaryVal)
        {
            // Layout of the 16-bit mode word, from high bit to low: 15 modulation type, 14 unused
            // (written as 0), 13 laser 1 config, 12 power port, 11-10 laser 2 config, 9 reset
            // enable mode, 8-3 polarity flags, 2 sync source, 1-0 laser on polarity. Bits above 15
            // are ignored.
            this.LaserModulatingType = (LaserModType)GetValueAtBinaryPos(binaryVal, 15);
            this.Laser1ConfigType = (Laser1Config)GetValueAtBinaryPos(binaryVal, 13);
            this.LaserPowerPortType = (LaserPowerPort)GetValueAtBinaryPos(binaryVal, 12);
            // Joins bit 11 and bit 10 as two binary digits, with bit 11 as the high digit. For
            // example, bit 11 = 1 and bit 10 = 0 give "10", which is 2.
            int tempVal = Convert.ToInt32(GetValueAtBinaryPos(binaryVal, 11).ToString(CultureInfo.CurrentCulture) + GetValueAtBinaryPos(binaryVal, 10).ToString(CultureInfo.CurrentCulture), 2);
            this.Laser2ConfigType = (Laser2Config)tempVal;
            this.ResetLaserEnableModeType = (ResetLaserEnableMode)GetValueAtBinaryPos(binaryVal, 9);
            // The polarity flags are inverted. A cleared bit means active high, so 0 gives true
            // and 1 gives false.
            this.LaserActiveActiveHigh = GetValueAtBinaryPos(binaryVal, 8) == 0;
            this.LaserPowerOutHigh = GetValueAtBinaryPos(binaryVal, 7) == 0;
            this.LaserEnableHigh = GetValueAtBinaryPos(binaryVal, 6) == 0;
            this.LaserFPKHigh = GetValueAtBinaryPos(binaryVal, 5) == 0;
            this.LaserMod2High = GetValueAtBinaryPos(binaryVal, 4) == 0;
            this.LaserMod1High = GetValueAtBinaryPos(binaryVal, 3) == 0;
            this.SyncSourceType = (SyncSource)GetValueAtBinaryPos(binaryVal, 2);
            this.LaserOn2High = GetValueAtBinaryPos(binaryVal, 1) == 0;
            this.LaserOn1High = GetValueAtBinaryPos(binaryVal, 0) == 0;
        }

        /// <summary>
        /// The shift is evaluated before the AND. A test against &gt; 0 gives the correct answer
        /// for positions 0 to 30, and this class only asks for positions up to 15.
        /// </summary>
        private static int GetValueAtBinaryPos(int val, int pos)
        {
            if ((1 << pos & val) > 0)
            {
                return 1;
            }

            return 0;
        }

        private int GetLaserModeConfigValue()
        {
            // Builds the word as a string of binary digits, high bit first. Each enum here must be
            // 0 or 1. Any other value adds extra or non-binary digits, which either shifts every
            // lower bit or makes Convert.ToInt32 throw FormatException.
            string laserConfigStringValue = string.Empty + ((int)this.LaserModulatingType).ToString(CultureInfo.CurrentCulture) + 0.ToString(CultureInfo.CurrentCulture) + ((int)this.Laser1ConfigType).ToString(CultureInfo.CurrentCulture) + ((int)this.LaserPowerPortType).ToString(CultureInfo.CurrentCulture);
            // Laser2ConfigType fills two bits, so it must lie in 0..3. A value of 1 gives "1",
            // which is padded to "01". A value of 4 or more gives three digits and shifts all
            // lower bits.
            string laser2ConfigType = Convert.ToString((int)this.Laser2ConfigType, 2);
            if (laser2ConfigType.Length < 2)
            {
                laser2ConfigType = laser2ConfigType.PadLeft(2, '0');
            }

            laserConfigStringValue += laser2ConfigType;
            // The result is sixteen digits, which is always positive in an int. For example, Sync
            // with every other enum 0 and every High flag true gives "1000000000000000", which is
            // 32768. With every High flag false instead, it gives 33275.
            return Convert.ToInt32(laserConfigStringValue + ((int)this.ResetLaserEnableModeType).ToString(CultureInfo.CurrentCulture)
            + BoolToInt(!this.LaserActiveActiveHigh).ToString(CultureInfo.CurrentCulture) + BoolToInt(!this.LaserPowerOutHigh).ToString(CultureInfo.CurrentCulture)
            + BoolToInt(!this.LaserEnableHigh).ToString(CultureInfo.CurrentCulture) + BoolToInt(!this.LaserFPKHigh).ToString(CultureInfo.CurrentCulture) + BoolToInt(!this.LaserMod2High).ToString(CultureInfo.CurrentCulture) + BoolToInt(!this.LaserMod1High).ToString(CultureInfo.CurrentCulture) + ((int)this.SyncSourceType).ToString(CultureInfo.CurrentCulture) + BoolToInt(!this.LaserOn2High).ToString(CultureInfo.CurrentCulture) + BoolToInt(!this.LaserOn1High).ToString(CultureInfo.CurrentCulture), 2);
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
        /// Returns '\0' for null or empty text, which is the marker that GetStringValue shows as
        /// empty.
        /// </summary>
        private static char GetCharValue(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var value = code.ToCharArray();
                if (value.Length != 0)
                {
                    return value[0];
                }
            }

            return '\0';
        }

        /// <summary>
        /// Gets the type of the laser sync.
        /// </summary>
        /// <returns>LaserSyncType.</returns>
        internal LaserSyncMode GetLaserSyncMode()
        {
            // Two bits determine the sync mode: modulation type Async or not, and sync source
            // internal or not. SetLaserSyncMode uses the opposite mapping, so the two methods must
            // be changed together.
            var syncType = LaserSyncMode.Asynchronous;
            if (this.LaserModulatingType == LaserModType.Async)
            {
                if (this.SyncSourceType == SyncSource.InternalSync)
                {
                    syncType = LaserSyncMode.Asynchronous;
                }
                else
                {
                    syncType = LaserSyncMode.InternalLaserFpk;
                }
            }
            else
            {
                if (this.SyncSourceType == SyncSource.InternalSync)
                {
                    syncType = LaserSyncMode.InternalLaserMod1;
                }
                else
                {
                    syncType = LaserSyncMode.External;
                }
            }

            return syncType;
        }

        /// <summary>
        /// Sets the type of the laser sync.
        /// </summary>
        /// <param name="syncMod">The sync mod.</param>
        internal void SetLaserSyncMode(LaserSyncMode syncMod)
        {
            // A mode not listed below leaves both properties unchanged.
            switch (syncMod)
            {
                case LaserSyncMode.Asynchronous:
                    this.LaserModulatingType = LaserModType.Async;
                    this.SyncSourceType = SyncSource.InternalSync;
                    break;
                case LaserSyncMode.InternalLaserFpk:
                    this.LaserModulatingType = LaserModType.Async;
                    this.SyncSourceType = SyncSource.ExternalSync;
                    break;
                case LaserSyncMode.InternalLaserMod1:
                    this.LaserModulatingType = LaserModType.Sync;
                    this.SyncSourceType = SyncSource.InternalSync;
                    break;
                case LaserSyncMode.External:
                    this.LaserModulatingType = LaserModType.Sync;
                    this.SyncSourceType = SyncSource.ExternalSync;
                    break;
            }
        }
    }
}
