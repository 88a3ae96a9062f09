/*
 * Holds an editable, flattened copy of an SMCLaserConfiguration and converts between the two
 * shapes. InitializeVM copies values out of the wrapped configuration. It splits the packed laser
 * mode word into separate enum and polarity properties, and turns the correction table, delimiters
 * and init strings into editable text. UpdateLaserData runs the reverse, packing the bits again
 * and parsing the text; UpdateData aims it at the wrapped object, while ExportData aims it at a
 * fresh object and saves that as XML. InitializeVM has to run before any write-back unless the
 * text properties are set some other way, because they start out null and are split there.
 * GetLaserSyncMode and SetLaserSyncMode map between one four-way sync mode and the pair of
 * modulating type and sync source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

namespace WelveVex.ScanDevice.EC1000
{
    internal class LaserConfiguration_VM : DeviceConfigurationVM
    {
        #region Private members

        /// <summary>
        /// The configuration this view model reads in InitializeVM and writes in UpdateData. Copies
        /// made by GetCopyConfiguration receive this same instance, so writing from a copy changes
        /// it too.
        /// </summary>
        private SMCLaserConfiguration _data;
        private string _laserName;
        private Int32 _laserType;
        private bool _fixedFrequency;
        private bool _fixedPulseWidth;
        private bool _fixedWatts;
        private bool _wattsUnits;
        private float _pulseWidthRangeMin;
        private float _pulseWidthRangeMax;
        private float _bitValueMin;
        private float _bitValueMax;
        private bool _externalPowerControl;
        private bool _ExternalPowerControlConfigurable;
        private bool _hasVisiblePointer;
        private float _dutyCycleMin;
        private float _dutyCycleMax;
        private float _pulseFreqMin;
        private float _pulseFreqMax;
        private float _wattageRangeMin;
        private float _wattageRangeMax;
        private float _analogPowerVoltageMin;
        private float _analogPowerVoltageMax;
        private string _activInterlockFile;
        private Int32 _laserTiming;
        private Int32 _laserEnableDelay;
        private Int32 _laserEnableTimeout;
        private Int32 _laserModDelay;
        private float _laserFpkPos;
        private float _laserFpkWidth;
        private Int32 _laserOneStandbyPeriod;
        private Int32 _laserOneStandbyWidth;
        private Int32 _laserTwoStandbyPeriod;
        private Int32 _laserTwoStandbyWidth;
        private Int32 _laserPowerDelay;
        private Int32 _analogPortOneVal;
        private Int32 _analogPortTwoVal;
        private Int32 _digitalPortVal;
        /// <summary>
        /// Correction table as text, each value followed by a comma, e.g. "0,5,12,".
        /// UpdateLaserData splits it on commas and keeps only the pieces that parse as integers.
        /// </summary>
        private string _correctionTableVal;
        /// <summary>
        /// Filled with a new dictionary in InitializeVM, so edits here do not reach the
        /// configuration's own entries until write-back. GetCopyConfiguration hands the same
        /// dictionary to the copy.
        /// </summary>
        private Dictionary<int, int> _correctionTable2;
        private bool _initLaser;
        private InitType _initType;
        /// <summary>
        /// Set twice in InitializeVM: first from bit 15 of the packed mode word, then possibly
        /// replaced by the configuration's own LaserModulatingType value.
        /// </summary>
        private LaserModType _laserModulatingType;
        /// <summary>
        /// Either empty or one character. The configuration holds a single char in which '\0' means
        /// none; on write-back only the first character of this text is kept.
        /// </summary>
        private string _initStrDelim;
        private string _initStrEol;
        /// <summary>
        /// Init strings joined with a trailing comma after each entry. An entry that itself
        /// contains a comma comes back as two entries, because write-back splits on every comma.
        /// </summary>
        private string _initString;
        private string _deInitString;

        // New, from xml
        private Laser1Config _laser1ConfigType;
        private LaserPowerPort _laserPowerPortType;
        private Laser2Config _laser2ConfigType;
        private LaserPowerPortMode _laserPowerPortModeType;
        /// <summary>
        /// Every *High flag in this group is stored inverted in the packed mode word: true means
        /// its bit is 0 and false means its bit is 1.
        /// </summary>
        private bool _laserActiveActiveHigh;
        private bool _laserPowerOutHigh;
        private bool _laserEnableHigh;
        private bool _laserFpkHigh;
        private bool _laserMod2High;
        private bool _laserMod1High;
        private SyncSource _syncSourceType;
        private bool _laserOn2High;
        private bool _laserOn1High;
        private ResetLaserEnableMode _resetLaserEnableModeType;
        private LaserSyncEnable _laserSyncEnable;
        private float _laserSyncFreqInMhz;
        private int _laserModulationMode;
        private float _pixelGate1;
        private float _pixelPulseWidth1;
        private float _pixelPulseWidthDelay1;
        private float _pixelGate2;
        private float _pixelPulseWidth2;
        private float _pixelPulseWidthDelay2;


        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the configuration. Every property keeps its default value until InitializeVM
        /// copies values in.
        /// </summary>
        public LaserConfiguration_VM(SMCLaserConfiguration cfg)
        {
            _data = cfg;
        }

        #endregion

        #region Public properties - data accessing.

        public String LaserName
        {
            get { return _laserName; }
            set { _laserName = value; }
        }

        public Int32 LaserType
        {
            get { return _laserType; }
            set { _laserType = value; }
        }

        public Boolean FixedFrequency
        {
            get { return _fixedFrequency; }
            set { _fixedFrequency = value; }
        }

        public Boolean FixedPulseWidth
        {
            get { return _fixedPulseWidth; }
            set { _fixedPulseWidth = value; }
        }

        public Boolean FixedWatts
        {
            get { return _fixedWatts; }
            set { _fixedWatts = value; }
        }

        public Boolean WattsUnits
        {
            get { return _wattsUnits; }
            set { _wattsUnits = value; }
        }

        public Single PulseWidthRangeMin
        {
            get { return _pulseWidthRangeMin; }
            set { _pulseWidthRangeMin = value; }
        }

        public Single PulseWidthRangeMax
        {
            get { return _pulseWidthRangeMax; }
            set { _pulseWidthRangeMax = value; }
        }

        public Single BitValueMin
        {
            get { return _bitValueMin; }
            set { _bitValueMin = value; }
        }

        public Single BitValueMax
        {
            get { return _bitValueMax; }
            set { _bitValueMax = value; }
        }

        public Boolean ExternalPowerControl
        {
            get { return _externalPowerControl; }
            set { _externalPowerControl = value; }
        }

        public Boolean ExternalPowerControlConfigurable
        {
            get { return _ExternalPowerControlConfigurable; }
            set { _ExternalPowerControlConfigurable = value; }
        }

        public Boolean HasVisiblePointer
        {
            get { return _hasVisiblePointer; }
            set { _hasVisiblePointer = value; }
        }

        public Single DutyCycleMin
        {
            get { return _dutyCycleMin; }
            set { _dutyCycleMin = value; }
        }

        public Single DutyCycleMax
        {
            get { return _dutyCycleMax; }
            set { _dutyCycleMax = value; }
        }

        public Single PulseFreqMin
        {
            get { return _pulseFreqMin; }
            set { _pulseFreqMin = value; }
        }

        public Single PulseFreqMax
        {
            get { return _pulseFreqMax; }
            set { _pulseFreqMax = value; }
        }

        public Single WattageRangeMin
        {
            get { return _wattageRangeMin; }
            set { _wattageRangeMin = value; }
        }

        public Single WattageRangeMax
        {
            get { return _wattageRangeMax; }
            set { _wattageRangeMax = value; }
        }

        public Single AnalogPowerVoltageMin
        {
            get { return _analogPowerVoltageMin; }
            set { _analogPowerVoltageMin = value; }
        }

        public Single AnalogPowerVoltageMax
        {
            get { return _analogPowerVoltageMax; }
            set { _analogPowerVoltageMax = value; }
        }

        public String ActiveInterlockFile
        {
            get { return _activInterlockFile; }
            set { _activInterlockFile = value; }
        }

        //Modulation Configuration
        public Int32 LaserTiming
        {
            get { return _laserTiming; }
            set { _laserTiming = value; }
        }

        public Int32 LaserEnableDelay
        {
            get { return _laserEnableDelay; }
            set { _laserEnableDelay = value; }
        }

        public Int32 LaserEnableTimeout
        {
            get { return _laserEnableTimeout; }
            set { _laserEnableTimeout = value; }
        }

        public Int32 LaserModDelay
        {
            get { return _laserModDelay; }
            set { _laserModDelay = value; }
        }

        public Single LaserFPKPos
        {
            get { return _laserFpkPos; }
            set { _laserFpkPos = value; }
        }

        public Single LaserFPKWidth
        {
            get { return _laserFpkWidth; }
            set { _laserFpkWidth = value; }
        }

        public Int32 LaserOneStandbyPeriod
        {
            get { return _laserOneStandbyPeriod; }
            set { _laserOneStandbyPeriod = value; }
        }

        public Int32 LaserOneStandbyWidth
        {
            get { return _laserOneStandbyWidth; }
            set { _laserOneStandbyWidth = value; }
        }

        public Int32 LaserTwoStandbyPeriod
        {
            get { return _laserTwoStandbyPeriod; }
            set { _laserTwoStandbyPeriod = value; }
        }

        public Int32 LaserTwoStandbyWidth
        {
            get { return _laserTwoStandbyWidth; }
            set { _laserTwoStandbyWidth = value; }
        }

        public Int32 LaserPowerDelay
        {
            get { return _laserPowerDelay; }
            set { _laserPowerDelay = value; }
        }

        public Int32 AnalogPortOneVal
        {
            get { return _analogPortOneVal; }
            set { _analogPortOneVal = value; }
        }

        public Int32 AnalogPortTwoVal
        {
            get { return _analogPortTwoVal; }
            set { _analogPortTwoVal = value; }
        }

        public Int32 DigitalPortVal
        {
            get { return _digitalPortVal; }
            set { _digitalPortVal = value; }
        }

        //Laser Correction Tables
        public String CorrectionTableVal
        {
            get { return _correctionTableVal; }
            set { _correctionTableVal = value; }
        }

        public Dictionary<int, int> CorrectionTable2
        {
            get { return _correctionTable2; }
            set { _correctionTable2 = value; }
        }

        //Laser ID and init configuration
        public bool InitLaser
        {
            get { return _initLaser; }
            set { _initLaser = value; }
        }

        public InitType InitType
        {
            get { return _initType; }
            set { _initType = value; }
        }

        /// <summary>
        /// Carried in bit 15 of the packed mode word and also stored as a separate value in the
        /// configuration; SetLaserSyncMode changes it together with SyncSourceType.
        /// </summary>
        public LaserModType LaserModulatingType
        {
            get { return _laserModulatingType; }
            set { _laserModulatingType = value; }
        }

        public String InitStrDelim
        {
            get { return _initStrDelim; }
            set { _initStrDelim = value; }
        }

        public String InitStrEol
        {
            get { return _initStrEol; }
            set { _initStrEol = value; }
        }

        public String InitString
        {
            get { return _initString; }
            set { _initString = value; }
        }

        public String DeInitString
        {
            get { return _deInitString; }
            set { _deInitString = value; }
        }

		//New
        public Laser1Config Laser1ConfigType
        {
            get { return _laser1ConfigType; }
            set { _laser1ConfigType = value; }
        }

        public LaserPowerPort LaserPowerPortType
        {
            get { return _laserPowerPortType; }
            set { _laserPowerPortType = value; }
        }

        /// <summary>
        /// The one two-bit field of the packed mode word, held in bits 11 and 10, so values from 0
        /// to 3 fit.
        /// </summary>
        public Laser2Config Laser2ConfigType
        {
            get { return _laser2ConfigType; }
            set { _laser2ConfigType = value; }
        }

        public LaserPowerPortMode LaserPowerPortModeType
        {
            get { return _laserPowerPortModeType; }
            set { _laserPowerPortModeType = value; }
        }

        //New
        public bool LaserActiveActiveHigh
        {
            get { return _laserActiveActiveHigh; }
            set { _laserActiveActiveHigh = value; }
        }

        public bool LaserPowerOutHigh
        {
            get { return _laserPowerOutHigh; }
            set { _laserPowerOutHigh = value; }
        }

        public bool LaserEnableHigh
        {
            get { return _laserEnableHigh; }
            set { _laserEnableHigh = value; }
        }

        public bool LaserFPKHigh
        {
            get { return _laserFpkHigh; }
            set { _laserFpkHigh = value; }
        }

        public bool LaserMod2High
        {
            get { return _laserMod2High; }
            set { _laserMod2High = value; }
        }

        public bool LaserMod1High
        {
            get { return _laserMod1High; }
            set { _laserMod1High = value; }
        }

        /// <summary>
        /// Bit 2 of the packed mode word. GetLaserSyncMode treats any value other than InternalSync
        /// as external.
        /// </summary>
        public SyncSource SyncSourceType
        {
            get { return _syncSourceType; }
            set { _syncSourceType = value; }
        }

        public bool LaserOn2High
        {
            get { return _laserOn2High; }
            set { _laserOn2High = value; }
        }

        public bool LaserOn1High
        {
            get { return _laserOn1High; }
            set { _laserOn1High = value; }
        }

        public ResetLaserEnableMode ResetLaserEnableModeType
        {
            get { return _resetLaserEnableModeType; }
            set { _resetLaserEnableModeType = value; }
        }

        public LaserSyncEnable LaserSyncEnabled
        {
            get { return _laserSyncEnable; }
            set { _laserSyncEnable = value; }
        }

        public float LaserSyncFreqInMHz
        {
            get { return _laserSyncFreqInMhz; }
            set { _laserSyncFreqInMhz = value; }
        }

        public int LaserModulationMode
        {
            get { return _laserModulationMode; }
            set { _laserModulationMode = value; }
        }

        public Single PixelGate1
        {
            get { return _pixelGate1; }
            set { _pixelGate1 = value; }
        }

        public Single PixelPulseWidth1
        {
            get { return _pixelPulseWidth1; }
            set { _pixelPulseWidth1 = value; }
        }

        public Single PixelPulseDelay1
        {
            get { return _pixelPulseWidthDelay1; }
            set { _pixelPulseWidthDelay1 = value; }
        }

        public Single PixelGate2
        {
            get { return _pixelGate2; }
            set { _pixelGate2 = value; }
        }

        public Single PixelPulseWidth2
        {
            get { return _pixelPulseWidth2; }
            set { _pixelPulseWidth2 = value; }
        }

        public Single PixelPulseDelay2
        {
            get { return _pixelPulseWidthDelay2; }
            set { _pixelPulseWidthDelay2 = value; }
        }

        #endregion

        #region Public methods

        public override ConfigurationCategory ConfigurationCategory => ConfigurationCategory.LaserConfiguration;

        /// <summary>
        /// Serialized from the wrapped configuration on every read. It reflects that object, so
        /// edits on this view model show up only after UpdateData.
        /// </summary>
        public override string XmlData => _data.Serialize();

        /// <summary>
        /// Copies each value from the wrapped configuration into its property. Packed, list and
        /// char values are converted into the editable forms the view model exposes.
        /// </summary>
        public override void InitializeVM()
		{
			LaserName = _data.LaserName;
			LaserType = _data.LaserType;
			FixedFrequency = _data.FixedFrequency;
			FixedPulseWidth = _data.FixedPulseWidth;
			FixedWatts = _data.FixedWatts;
			WattsUnits = _data.WattsUnits;
			PulseWidthRangeMin = _data.Pulse.Min;
			PulseWidthRangeMax = _data.Pulse.Max;
			BitValueMin = _data.Bits.Min;
			BitValueMax = _data.Bits.Max;
			ExternalPowerControl = _data.ExtPowerCtrl;
			ExternalPowerControlConfigurable = _data.UseExtPowerCtrl;
			HasVisiblePointer = _data.VisiblePointer;
			DutyCycleMin = _data.DutyCycle.Min;
			DutyCycleMax = _data.DutyCycle.Max;
			PulseFreqMin = _data.Frequency.Min;
			PulseFreqMax = _data.Frequency.Max;
			WattageRangeMin = _data.Watts.Min;
			WattageRangeMax = _data.Watts.Max;
			AnalogPowerVoltageMin = _data.Volts.Min;
			AnalogPowerVoltageMax = _data.Volts.Max;
			ActiveInterlockFile = _data.Interlock;
			//Split out hex laser mode configuration for ease to the user
			PopulateLaserModeConfigurationControls(_data.LaserModeConfig);
            // This has to follow the bit split above. That call already set LaserModulatingType
            // from bit 15, and this line overrides it with the stored value unless the
            // configuration says to derive it from the mode word.
            if (!_data.UseConfigDataToGenerateLaserModType)
            {
                LaserModulatingType = _data.LaserModulatingType;
            }

			// Serial out Laser Laser Modulating Configuration
			LaserTiming = _data.LaserTiming;
			LaserEnableDelay = _data.LaserEnableDelay;
			LaserEnableTimeout = _data.LaserEnableTimeout;
			LaserModDelay = _data.LaserModDelay;
			LaserFPKPos = _data.LaserFPK.Position;
			LaserFPKWidth = _data.LaserFPK.Width;
			LaserOneStandbyPeriod = _data.LaserOneStandby.Period;
			LaserOneStandbyWidth = _data.LaserOneStandby.Width;
			LaserTwoStandbyPeriod = _data.LaserTwoStandby.Period;
			LaserTwoStandbyWidth = _data.LaserTwoStandby.Width;
			LaserPowerDelay = _data.LaserPowerDelay;
			AnalogPortOneVal = _data.AnalogPort1Value;
			AnalogPortTwoVal = _data.AnalogPort2Value;
			DigitalPortVal = _data.DigitalPortValue;
			// Convert the tables from Dictionaries to strings for 'graphical' representation to user.
			CorrectionTableVal = PopulateLaserCorrectionTable(_data.CorrectionTable.LinearizationValues);
			//Populate additional data elements from xml
			CorrectionTable2 = new Dictionary<int, int>(_data.CorrectionTable2.InterestValues);
			InitLaser = _data.InitLaser;
			InitType = _data.InitType;
			// Serial out Laser Sync Configuration
			LaserSyncEnabled = _data.LaserSyncEnabled;
			LaserSyncFreqInMHz = _data.LaserSyncFreqInMHz;
			LaserModulationMode = _data.LaserModulationMode;
			PixelGate1 = _data.PixelGate1;
			PixelPulseWidth1 = _data.PixelPulseWidth1;
			PixelPulseDelay1 = _data.PixelPulseWidthDelay1;
			PixelGate2 = _data.PixelGate2;
			PixelPulseWidth2 = _data.PixelPulseWidth2;
			PixelPulseDelay2 = _data.PixelPulseWidthDelay2;
			// Serial out Laser Init configuration
			InitStrDelim = PopulateDelimeter(_data.InitStringDelimiter);
			InitStrEol = PopulateDelimeter(_data.InitStringEol);
			// Joins each entry with a trailing comma, e.g. ["A","B"] becomes "A,B,". The empty
			// piece after the last comma is dropped again on write-back.
			InitString = PopulateInitStrings(_data.InitStrings.InitStrings);
			DeInitString = PopulateInitStrings(_data.DeinitStrings.DeinitString);

        }

        /// <summary>
        /// Writes the current property values into the wrapped configuration, which repacks the
        /// mode word and reparses the text fields. Call this before UpdateTable or before reading
        /// XmlData so that those include the edits.
        /// </summary>
        public override void UpdateData()
        {
            UpdateLaserData(_data);
        }

        /// <summary>
        /// Builds a fresh configuration from the current properties and saves it to the given file.
        /// The wrapped configuration is left as it was.
        /// </summary>
        internal override void ExportData(string fileName)
        {
            SMCLaserConfiguration laserCfg = new SMCLaserConfiguration();
            UpdateLaserData(laserCfg);
            UpdateLaserConfigTable(fileName, laserCfg);
        }

        /// <summary>
        /// Saves the wrapped configuration as it stands now. Edits not yet pushed through
        /// UpdateData are not included.
        /// </summary>
        internal override void UpdateTable(string xmlPath)
        {
            UpdateLaserConfigTable(xmlPath, _data);
        }

        /// <summary>
        /// Returns a new view model over the same wrapped configuration, with every property copied
        /// from this one, so unsaved edits carry over. InitializeVM is not called on the copy.
        /// CorrectionTable2 is passed by reference, so both view models share one dictionary.
        /// </summary>
        internal override DeviceConfigurationVM GetCopyConfiguration()
        {
            return new LaserConfiguration_VM(_data)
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
                ResetLaserEnableModeType = ResetLaserEnableModeType,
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
                CorrectionTable2 = CorrectionTable2,
                InitLaser = InitLaser,
                InitType = InitType,
                LaserModulatingType = LaserModulatingType,
                InitStrDelim = InitStrDelim,
                InitStrEol = InitStrEol,
                InitString = InitString,
                DeInitString = DeInitString,
                LaserSyncEnabled = LaserSyncEnabled,
                LaserSyncFreqInMHz = LaserSyncFreqInMHz,
                LaserModulationMode = LaserModulationMode,
                PixelGate1 = PixelGate1,
                PixelPulseWidth1 = PixelPulseWidth1,
                PixelPulseDelay1 = PixelPulseDelay1,
                PixelGate2 = PixelGate2,
                PixelPulseWidth2 = PixelPulseWidth2,
                PixelPulseDelay2 = PixelPulseDelay2
            };
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fills the given configuration from the properties, in the reverse of InitializeVM. It
        /// throws if CorrectionTableVal, InitString or DeInitString is null, so those must have
        /// been populated first.
        /// </summary>
        private void UpdateLaserData(SMCLaserConfiguration cfg)
        {
            cfg.LaserName = LaserName;
			cfg.LaserType = LaserType;
			cfg.FixedFrequency = FixedFrequency;
			cfg.FixedPulseWidth = FixedPulseWidth;
			cfg.FixedWatts = FixedWatts;
			cfg.WattsUnits = WattsUnits;
			cfg.Pulse.Min = PulseWidthRangeMin;
			cfg.Pulse.Max = PulseWidthRangeMax;
			cfg.Bits.Min = BitValueMin;
			cfg.Bits.Max = BitValueMax;
			cfg.ExtPowerCtrl = ExternalPowerControl;
			cfg.UseExtPowerCtrl = ExternalPowerControlConfigurable;
			cfg.VisiblePointer = HasVisiblePointer;
			cfg.DutyCycle.Min = DutyCycleMin;
			cfg.DutyCycle.Max = DutyCycleMax;
			cfg.Frequency.Min = PulseFreqMin;
			cfg.Frequency.Max = PulseFreqMax;
			cfg.Watts.Min = WattageRangeMin;
			cfg.Watts.Max = WattageRangeMax;
			cfg.Volts.Min = AnalogPowerVoltageMin;
			cfg.Volts.Max = AnalogPowerVoltageMax;
			cfg.Interlock = ActiveInterlockFile;

			// Repacks the polarity, enum and mode fields into the 16-bit word that
			// PopulateLaserModeConfigurationControls split apart.
			cfg.LaserModeConfig = CalculateLaserModeConfigurationHexValue();

			// Serial out Laser Laser Modulating Configuration
			cfg.LaserTiming = LaserTiming;
			cfg.LaserEnableDelay = LaserEnableDelay;
			cfg.LaserEnableTimeout = LaserEnableTimeout;
			cfg.LaserModDelay = LaserModDelay;
			cfg.LaserFPK.Position = LaserFPKPos;
			cfg.LaserFPK.Width = LaserFPKWidth;
			cfg.LaserOneStandby.Period = LaserOneStandbyPeriod;
			cfg.LaserOneStandby.Width = LaserOneStandbyWidth;
			cfg.LaserTwoStandby.Period = LaserTwoStandbyPeriod;
			cfg.LaserTwoStandby.Width = LaserTwoStandbyWidth;
			cfg.LaserPowerDelay = LaserPowerDelay;
			cfg.AnalogPort1Value = AnalogPortOneVal;
			cfg.AnalogPort2Value = AnalogPortTwoVal;
			cfg.DigitalPortValue = DigitalPortVal;
			// Convert the Laser Correction Tables
			string[] tempLaserCorrectionTable = CorrectionTableVal.Split(',');
			// Pieces that do not parse as integers are skipped rather than reported. For example,
			// "10,20,x,30," yields [10,20,30], and the trailing comma adds nothing.
			List<int> list = new List<int>();
			foreach (var item in tempLaserCorrectionTable)
			{
				Int32 testInt = 0;
				if (Int32.TryParse(item, out testInt))
				{
					list.Add(testInt);
				}
			}

			// The table is replaced with a new entries object rather than edited in place, so
			// entries removed from the text also disappear from the configuration.
			cfg.CorrectionTable = new CorrectionTableEntries(list.ToArray());
			cfg.CorrectionTable2 = new CorrectionTable2Entries(CorrectionTable2);

			//Serial out Init configuration
			cfg.InitLaser = InitLaser;
			cfg.InitType = InitType;
			// LaserModulatingType is written here as its own value and also, inside
			// CalculateLaserModeConfigurationHexValue, as bit 15 of LaserModeConfig.
			cfg.LaserModulatingType = LaserModulatingType;
			// Text such as ";;" keeps only ';'. Empty or null text becomes '\0', which
			// PopulateDelimeter shows again as empty.
			cfg.InitStringDelimiter = ConvertToDelimeter(InitStrDelim);
			cfg.InitStringEol = ConvertToDelimeter(InitStrEol);
			// Empty pieces are dropped, so text ending in a comma, as PopulateInitStrings
			// produces, passes no empty last entry to the list.
			cfg.InitStrings = new InitializeStrings(InitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			cfg.DeinitStrings = new DeinitializeStrings(DeInitString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

			// Serial out Laser Sync Configuration
			cfg.LaserSyncEnabled = LaserSyncEnabled;
			cfg.LaserSyncFreqInMHz = LaserSyncFreqInMHz;
			cfg.LaserModulationMode = LaserModulationMode;
			cfg.PixelGate1 = PixelGate1;
			cfg.PixelPulseWidth1 = PixelPulseWidth1;
			cfg.PixelPulseWidthDelay1 = PixelPulseDelay1;
			cfg.PixelGate2 = PixelGate2;
			cfg.PixelPulseWidth2 = PixelPulseWidth2;
			cfg.PixelPulseWidthDelay2 = PixelPulseDelay2;
		}

        /// <summary>
        /// Serializes the configuration and loads it into an XmlDocument, which parses the text and
        /// so throws on malformed XML. The document and path then go to
        /// ScanDeviceUtility.CreateXmlFile.
        /// </summary>
        private static void UpdateLaserConfigTable(string xmlTablePath, SMCLaserConfiguration laserCfg)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = laserCfg.Serialize();
            ScanDeviceUtility.CreateXmlFile(xmlTablePath, xmlDoc);
        }

        private static string PopulateLaserCorrectionTable(ReadOnlyCollection<int> dataSet)
        {
            string publicTable = string.Empty;
            foreach (var item in dataSet)
            {
                // Formats with the invariant culture and puts a comma after every value, including
                // the last one, e.g. [0,5,12] becomes "0,5,12,". An empty table gives an empty
                // string.
                publicTable = publicTable + item.ToString(CultureInfo.InvariantCulture) + ",";
            }
            return publicTable;
        }

        /// <summary>
        /// Maps the '\0' char to empty text and any other char to a one-character string, so it
        /// inverts ConvertToDelimeter.
        /// </summary>
        private static string PopulateDelimeter(char delimeter)
        {
            if (delimeter == '\x0000')
            {
                return string.Empty;
            }
            return delimeter.ToString();
        }

        /// <summary>
        /// Same join as the correction table but for strings: each entry is followed by a comma,
        /// and an empty list gives an empty string.
        /// </summary>
        private static string PopulateInitStrings(ReadOnlyCollection<string> dataSet)
        {
            string publicTable = string.Empty;
            foreach (var item in dataSet)
            {
                publicTable = publicTable + item + ",";
            }
            return publicTable;
        }

        /// <summary>
        /// Unpacks the 16-bit mode word one bit at a time. Bit 15 is the modulating type, 13 is
        /// Laser1Config, 12 is the power port, 11 and 10 together are Laser2Config, and 9 is the
        /// reset mode. Bits 8 through 3 and bits 1 and 0 are inverted polarity flags, and bit 2 is
        /// the sync source. Bit 14 is not read.
        /// </summary>
        private void PopulateLaserModeConfigurationControls(Int32 laserModeConfig)
        {
            LaserModulatingType = (LaserModType)GetLaserCfgBit(laserModeConfig, 15);
            Laser1ConfigType = (Laser1Config)GetLaserCfgBit(laserModeConfig, 13);
            LaserPowerPortType = (LaserPowerPort)GetLaserCfgBit(laserModeConfig, 12);
            //Need to account for N/A bit set... this is alone in its own split out from other bits...
            var bit11 = GetLaserCfgBit(laserModeConfig, 11);
            string bit1110 = bit11.ToString(CultureInfo.CurrentCulture);
            var bit10 = GetLaserCfgBit(laserModeConfig, 10);
            string bit1110concat = bit1110 + bit10.ToString(CultureInfo.CurrentCulture);
            // Bits 11 and 10 are read as a two-digit binary number. For example, bit11=1 and
            // bit10=0 give "10", which is 2.
            Int32 bit1110asInt = Convert.ToInt32(bit1110concat, 2);
            Laser2ConfigType = (Laser2Config)bit1110asInt;
            ResetLaserEnableModeType = (ResetLaserEnableMode)GetLaserCfgBit(laserModeConfig, 9);
            // An inverted flag: a clear bit means active high. For example, a mode word of 0 sets
            // every *High property to true.
            LaserActiveActiveHigh = (GetLaserCfgBit(laserModeConfig, 8) == 0);
            LaserPowerOutHigh = (GetLaserCfgBit(laserModeConfig, 7) == 0);
            LaserEnableHigh = (GetLaserCfgBit(laserModeConfig, 6) == 0);
            LaserFPKHigh = (GetLaserCfgBit(laserModeConfig, 5) == 0);
            LaserMod2High = (GetLaserCfgBit(laserModeConfig, 4) == 0);
            LaserMod1High = (GetLaserCfgBit(laserModeConfig, 3) == 0);
            SyncSourceType = (SyncSource)GetLaserCfgBit(laserModeConfig, 2);
            LaserOn2High = (GetLaserCfgBit(laserModeConfig, 1) == 0);
            LaserOn1High = (GetLaserCfgBit(laserModeConfig, 0) == 0);
        }

        /// <summary>
        /// Returns 0 or 1 for the requested bit. The positions used here stay at or below 15, so
        /// the masked value is never negative.
        /// </summary>
        private static Int32 GetLaserCfgBit(Int32 sourceLaserCfg, Int32 bitPosition)
        {
            if ((((1 << bitPosition) & sourceLaserCfg) > 0))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds the mode word as a binary string, most significant bit first, with one character
        /// per bit from 15 down to 0, then parses it in base 2. Each single-bit enum must cast to 0
        /// or 1. Any other digit makes the base-2 parse throw a FormatException, and a Laser2Config
        /// above 3 adds extra digits that shift every lower field.
        /// </summary>
        private Int32 CalculateLaserModeConfigurationHexValue()
        {
            //Bit 14 is N/A, and no given setting to work with....

            string bit0 = string.Empty;
			var asString = ((int)LaserModulatingType).ToString(CultureInfo.CurrentCulture);
            bit0 = bit0 + asString;
			// Bit 14 is always written as 0. A stored word that had bit 14 set loses it after a
			// round trip through this view model.
			asString = 0.ToString();
            string bit01 = bit0 + asString;
			asString = ((int)Laser1ConfigType).ToString(CultureInfo.CurrentCulture);
            string bit012 = bit01 + asString;
			asString = ((int)LaserPowerPortType).ToString(CultureInfo.CurrentCulture);
            string bit0123 = bit012 + asString;
            // Pads Laser2Config to exactly two binary digits, so 1 becomes "01" and 0 becomes
            // "00", which keeps the fields below at their positions.
            var tempBinaryStringForLaser2Config = Convert.ToString((int)Laser2ConfigType, 2);
            if (tempBinaryStringForLaser2Config.Length < 2)
            {
                tempBinaryStringForLaser2Config = tempBinaryStringForLaser2Config.PadLeft(2, '0');
            }
            string bit012345 = bit0123 + tempBinaryStringForLaser2Config;
			asString = ((int)ResetLaserEnableModeType).ToString(CultureInfo.CurrentCulture);
            string bit01234567 = bit012345 + asString;
			// The polarity flags are inverted here, matching the read side: true writes 0 and
			// false writes 1.
			asString = (ConvertToBit(!LaserActiveActiveHigh)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789ab = bit01234567 + asString;
			asString= (ConvertToBit(!LaserPowerOutHigh)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcd = bit0123456789ab + asString;
			asString = (ConvertToBit(!LaserEnableHigh)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcde = bit0123456789abcd + asString;
			asString = (ConvertToBit(!LaserFPKHigh)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcdef = bit0123456789abcde + asString;
			asString = (ConvertToBit(!LaserMod2High)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcdef1 = bit0123456789abcdef + asString;
			asString = (ConvertToBit(!LaserMod1High)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcdef12 = bit0123456789abcdef1 + asString;
			asString = ((int)SyncSourceType).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcdef123 = bit0123456789abcdef12 + asString;
			asString = (ConvertToBit(!LaserOn2High)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcdef1234 = bit0123456789abcdef123 + asString;
			asString = (ConvertToBit(!LaserOn1High)).ToString(CultureInfo.CurrentCulture);
            string bit0123456789abcdef12345 = bit0123456789abcdef1234 + asString;
            // The string is 16 characters, so the result fits in 0 to 65535. For example,
            // modulating type 1 with all other fields 0 and every *High flag true gives
            // "1000000000000000", which is 32768. All *High flags false with every enum at 0 gives
            // 507, because bits 8 to 3 and bits 1 and 0 are set.
            return Convert.ToInt32(bit0123456789abcdef12345, 2);
        }

        private static Int32 ConvertToBit(bool value)
        {
            if (value)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the first character of the text, or '\0' for null or empty text. Any further
        /// characters are dropped.
        /// </summary>
        private static Char ConvertToDelimeter(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var temp = value.ToCharArray();
                if (temp.Length > 0)
                {
                    return temp[0];
                }
            }
            return '\x0000';
        }

        /// <summary>
        /// Combines two settings into one of four modes: Async with InternalSync gives
        /// Asynchronous, and Async with any other source gives InternalLaserFpk. Any non-Async type
        /// with InternalSync gives InternalLaserMod1, and otherwise the result is External.
        /// </summary>
        internal LaserSyncMode GetLaserSyncMode()
        {
            //Up to the user to have the correct SyncSource and LaserModulatingType for this combination
            if (LaserModulatingType == LaserModType.Async)
            {
                if (SyncSourceType == SyncSource.InternalSync)
                {
                    return LaserSyncMode.Asynchronous;
                }
                else
                {
                    return LaserSyncMode.InternalLaserFpk;
                }
            }
            else
            {
                if (SyncSourceType == SyncSource.InternalSync)
                {
                    return LaserSyncMode.InternalLaserMod1;
                }
                else
                {
                    return LaserSyncMode.External;
                }
            }
        }

        /// <summary>
        /// The inverse of GetLaserSyncMode. For each of the four modes it sets both
        /// LaserModulatingType and SyncSourceType, so setting a mode and reading it back returns
        /// the same mode.
        /// </summary>
        internal void SetLaserSyncMode(LaserSyncMode laserSyncMode)
        {
            switch (laserSyncMode)
            {
                case LaserSyncMode.Asynchronous:
                    //Async, LaserModType.Async, SyncSourceType.InternalSync
                    LaserModulatingType = LaserModType.Async;
                    SyncSourceType = SyncSource.InternalSync;
                    break;
                case LaserSyncMode.InternalLaserFpk:
                    //IntLaserFp, LaserModType.Async, SyncSourceType.ExternalSync
                    LaserModulatingType = LaserModType.Async;
                    SyncSourceType = SyncSource.ExternalSync;
                    break;
                case LaserSyncMode.InternalLaserMod1:
                    //IntLaserMod1, LaserModType.Sync, SyncSourceType.InternalSync
                    LaserModulatingType = LaserModType.Sync;
                    SyncSourceType = SyncSource.InternalSync;
                    break;
                case LaserSyncMode.External:
                    //External, LaserModType.Sync, SyncSourceType.ExternalSync
                    LaserModulatingType = LaserModType.Sync;
                    SyncSourceType = SyncSource.ExternalSync;
                    break;
                // Any other value leaves both settings as they were.
                default:
                    break;
            }
        }

        #endregion
    }
}
