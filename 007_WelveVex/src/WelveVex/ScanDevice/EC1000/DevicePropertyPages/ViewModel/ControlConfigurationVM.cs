using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000.Properties;


namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
     /// <summary>
    ///  View Model for the control configuration page.
    /// </summary>
    internal class ControlConfigurationVM : DeviceConfigurationVM
    {
        /// <summary> 
        /// Controller Configuration File object Usually coming from deserializing a XML File.   
        /// </summary>
        ControllerConfiguration controlConfigurationData = null;

        /// <summary> 
        /// Associated device component Page Editor Services.  
        /// </summary>
        IDevicePropertyPageEditorServices devicePropertyPageServices = null;

        #region Control Configuration Form Properties

        /// <summary>
        /// Gets or sets the active attenuator correction file name 1.
        /// </summary>
        public string ActiveCorrectionFile1 { get; set; }
        /// <summary>
        /// Gets or sets the active attenuator correction file name 2.
        /// </summary>
        public string ActiveCorrectionFile2 { get; set; }
        /// <summary>
        /// Gets or sets the active attenuator correction file name 3.
        /// </summary>
        public string ActiveCorrectionFile3 { get; set; }
        /// <summary>
        /// Gets or sets the active attenuator correction file name 4.
        /// </summary>
        public string ActiveCorrectionFile4 { get; set; }
        /// <summary>
        /// Gets or sets the active laser file name.
        /// </summary>
        public string ActiveLaserFile { get; set; }
        /// <summary>
        /// Gets or sets the active lens file name.
        /// </summary>
        public string ActiveLensFile { get; set; }
        /// <summary>
        /// Gets or sets the active performance file name.
        /// </summary>
        public string ActivePerformanceFile { get; set; }
        /// <summary>
        /// Gets or sets the active user files directory.
        /// </summary>
        public string ActiveUserFile { get; set; }

        /// <summary>
        /// Gets or sets the active interlock file name.
        /// </summary>
        public string ActiveInterlockFile { get; set; }
        /// <summary>
        /// Gets or sets the start up job.
        /// </summary>
        public string StartUpJob { get; set; }
        /// <summary>
        /// Gets or sets the command generation mode type.
        /// </summary>
        public CommandGenerationMode CommandGenerationModeType { get; set; }


        /// <summary>
        /// Gets or sets the laser pipeline delay.
        /// </summary>
        public int LaserPipelineDelay { get; set; }
        /// <summary>
        /// Gets or sets the galvo axis configuration.
        /// </summary>
        public int GalvoAxisConfig { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is compatible with the original RTC family of controllers.
        /// </summary>
        public bool RtcCompatible { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is MOTF capable.
        /// </summary>
        public bool MotfCapable { get; set; }
        /// <summary>
        /// Gets or sets the MOTF encoder calibration.
        /// </summary>
        public float MotfEncoderCalibration { get; set; }
        /// <summary>
        /// Gets or sets the MOTF calibration gain.
        /// </summary>
        public float MotfCalibrationGain { get; set; }
        /// <summary>
        /// Gets or sets the MOTF mode of operation.
        /// </summary>
        public MotfMode MotfModeType { get; set; }
        /// <summary>
        /// Gets or sets the MOTF direction.
        /// </summary>
        public MotfDirection MotfDirectionType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [range check mode enabled].
        /// </summary>
        public bool RangeCheckModeEnabled { get; set; }
        /// <summary>
        /// Gets or sets the range check mode port type.
        /// </summary>
        public GalvoCommandRangePortType RangeCheckModePort { get; set; }
        /// <summary>
        /// Gets or sets the check mode value.
        /// </summary>
        public int RangeCheckModeValue { get; set; }
        /// <summary>
        /// Gets or sets the xy2 status timing.
        /// </summary>
        public string Xy2StatusTiming { get; set; }
        /// <summary>
        /// Gets or sets the xy2 addressing mode.
        /// </summary>
        public string Xy2AddressingMode { get; set; }


        /// <summary>
        /// Gets or sets the type of the servo interface.
        /// </summary>
        public int ServoInterfaceType { get; set; }
        /// <summary>
        /// Gets or sets the axis dac range xy.
        /// </summary>
        public int AxisDacRangeXY { get; set; }
        /// <summary>
        /// Gets or sets the axis dac range z.
        /// </summary>
        public int AxisDacRangeZ { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [servo enable polarity xy active high].
        /// </summary>
        public bool ServoEnablePolarityXYActiveHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [servo enable polarity z active high].
        /// </summary>
        public bool ServoEnablePolarityZActiveHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [enable xy servos].
        /// </summary>
        public bool EnableXYServos { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [enable direct jumps].
        /// </summary>
        public bool EnableDirectJumps { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [enable z servos].
        /// </summary>
        public bool EnableZServos { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [servo ready polarity xy active high].
        /// </summary>
        public bool ServoReadyPolarityXYActiveHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [servo ready polarity z active high].
        /// </summary>
        public bool ServoReadyPolarityZActiveHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [not ready exception enable xy servos].
        /// </summary>
        public bool NotReadyExceptionEnableXYServos { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [not ready exception enable z servos].
        /// </summary>
        public bool NotReadyExceptionEnableZServos { get; set; }

       
        /// <summary>
        /// Gets or sets a value indicating whether [int1 current flow].
        /// </summary>
        public bool Int1CurrentFlow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [int2 current flow].
        /// </summary>
        public bool Int2CurrentFlow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [int3 current flow].
        /// </summary>
        public bool Int3CurrentFlow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [int4 current flow].
        /// </summary>
        public bool Int4CurrentFlow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [int1 generate exception].
        /// </summary>
        public bool Int1GenerateException { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [int2 generate exception].
        /// </summary>
        public bool Int2GenerateException { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [int3 generate exception].
        /// </summary>
        public bool Int3GenerateException { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [int4 generate exception].
        /// </summary>
        public bool Int4GenerateException { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [deassert all].
        /// </summary>
        public bool DeassertAll { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether [aux abort iso high].
        /// </summary>
        public bool AuxAbortIsoHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [start iso high].
        /// </summary>
        public bool StartIsoHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [aux start iso high].
        /// </summary>
        public bool AuxStartIsoHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [aux gpi iso high].
        /// </summary>
        public bool AuxGpiIsoHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [extauxin high].
        /// </summary>
        public bool ExtauxinHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [aux busy high].
        /// </summary>
        public bool AuxBusyHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [aux ready high].
        /// </summary>
        public bool AuxReadyHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [aux lasing high].
        /// </summary>
        public bool AuxLasingHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [aux job active high].
        /// </summary>
        public bool AuxJobActiveHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [laser stat high].
        /// </summary>
        public bool LaserStatHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [aux gpo high].
        /// </summary>
        public bool AuxGpoHigh { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [extauxout high].
        /// </summary>
        public bool ExtauxoutHigh { get; set; }

        /// <summary>
        /// Gets or sets the active servo configuration file.
        /// </summary>
        public string ActiveServoConfigurationFile { get; set; }
        /// <summary>
        /// Gets or sets the active vector file.
        /// </summary>
        public string ActiveVectorFile { get; set; }
        /// <summary>
        /// Gets or sets the active sync master file.
        /// </summary>
        public string ActiveSyncMasterFile { get; set; }
        /// <summary>
        /// Gets or sets the init position X.
        /// </summary>
        public int InitPositionX { get; set; }
        /// <summary>
        /// Gets or sets the init position Y.
        /// </summary>
        public int InitPositionY { get; set; }
        /// <summary>
        /// Gets or sets the init position Z.
        /// </summary>
        public int InitPositionZ { get; set; }
        /// <summary>
        /// Gets or sets the micro step mode.
        /// </summary>
        public MicroStepMode MicroStepMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [sync master enabled].
        /// </summary>
        public bool SyncMasterEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [Enable Z Compensation].
        /// </summary>
        public bool EnableZCompensation { get; set; }

        /// <summary>
        /// Gets or sets the ISR generation mode.
        /// </summary>
        public ISRGenMode IsrGenMode { get; set; }
        /// <summary>
        /// Gets or sets the camera X calibration offset in mm.
        /// </summary>
        public float CameraXOffset { get; set; }
        /// <summary>
        /// Gets or sets the camera Y calibration offset in mm.
        /// </summary>
        public float CameraYOffset { get; set; }
        /// <summary>
        /// Gets or sets the camera Z calibration offset in mm.
        /// </summary>
        public float CameraZOffset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [polygon scanning enabled].
        /// </summary>
        public bool PolygonScanningEnabled { get; set; }
        /// <summary>
        /// Gets or sets the active polygon configuration file.
        /// </summary>
        public string ActivePolygonConfigurationFile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [motion enabled].
        /// </summary>
        public bool MotionEnabled { get; set; }
        /// <summary>
        /// Gets or sets the active motion configuration file.
        /// </summary>
        public string ActiveMotionConfigurationFile { get; set; }

        /// <summary>
        /// Gets or sets the galvo tracking delay x.
        /// </summary>
        public int GalvoTrackingDelayX { get; set; }
        /// <summary>
        /// Gets or sets the galvo tracking delay y.
        /// </summary>
        public int GalvoTrackingDelayY { get; set; }

        public IList<ExternalPauseControlPinData> ExternalPauseControlledPins { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlConfigurationVM"/> class.
        /// </summary>
        /// <param name="controlConfiguration">The control configuration.</param>
        /// <param name="devicePropertyPageServices">The device property page services.</param>   
        public ControlConfigurationVM(ControllerConfiguration controlConfiguration,
            IDevicePropertyPageEditorServices devicePropertyPageServices)
        {
            // The configuration object is held by reference. UpdateData and SaveToDisk act on the
            // caller's instance, not a copy.
            controlConfigurationData = controlConfiguration;
            this.devicePropertyPageServices = devicePropertyPageServices;
            // The list is created so that ExternalPauseControlledPins is never null before
            // InitializeVM runs.
            ExternalPauseControlledPins = new List<ExternalPauseControlPinData>();
        }

        #region DeviceConfigurationVM Overrides

        /// <summary>
        /// Gets the XML Data Text representing the Control Configuration XMLl.
        /// </summary>
        /// <value>
        /// The XML data.
        /// </value>
        public override string XmlData
        {
            // The model is serialized, not the view-model properties. Edits on the page appear
            // here only after UpdateData has copied them back.
            get{return controlConfigurationData.Serialize(devicePropertyPageServices.DeviceType);}
        }

        /// <summary>
        /// Gets the Device Configuration Category.
        /// </summary>
        /// <value>
        /// The configuration category.
        /// </value>
        public override ConfigurationCategory ConfigurationCategory
        {
            get { return ConfigurationCategory.ControllerConfiguration; }
        }

        /// <summary>
        /// Initializes the properties of the View Model that will be bound to the view UI controls.
        /// </summary>
        public override void InitializeVM()
        {
            // The model stores bare file names, and the view shows them with ".xml".
            // Path.ChangeExtension appends or replaces the extension, so "Lens01" becomes
            // "Lens01.xml". A null name stays null, and an empty name stays empty.
            ActiveCorrectionFile1 = Path.ChangeExtension(
                controlConfigurationData.CorrectionFile1, ".xml");
            ActiveCorrectionFile2 = Path.ChangeExtension(
                controlConfigurationData.CorrectionFile2, ".xml");
            ActiveCorrectionFile3 = Path.ChangeExtension(
                controlConfigurationData.CorrectionFile3, ".xml");
            ActiveCorrectionFile4 = Path.ChangeExtension(
                controlConfigurationData.CorrectionFile4, ".xml");
            ActiveLaserFile = Path.ChangeExtension(
                controlConfigurationData.LaserFile, ".xml");
            ActiveLensFile = Path.ChangeExtension(
                controlConfigurationData.LensFile, ".xml");
            ActiveUserFile = Path.ChangeExtension(
                controlConfigurationData.UserFile, ".xml");
            ActivePerformanceFile = Path.ChangeExtension(
                controlConfigurationData.PerformanceFile, ".xml");

            // Scalar settings are copied one-to-one from the model with no conversion or
            // validation.
            StartUpJob = controlConfigurationData.StartupJob;
            LaserPipelineDelay = controlConfigurationData.LaserPipelineDelay;
            GalvoAxisConfig = controlConfigurationData.GalvoAxisConfig;
            RtcCompatible = controlConfigurationData.RtcCompatible;

            // Interlock Configuration Data

            bool int1CurrentFlow; 
            bool int2CurrentFlow;
            bool int3CurrentFlow; 
            bool int4CurrentFlow; 
            bool int1GenerateException; 
            bool int2GenerateException; 
            bool int3GenerateException; 
            bool int4GenerateException; 
            bool deassertAll;

            // The packed interlock word is split into nine flags through out parameters, because
            // properties cannot be passed as out arguments.
            UpdateInterlockConfigControl(controlConfigurationData.InterlockConfiguration,
                out int1CurrentFlow, 
                out int2CurrentFlow,
                out int3CurrentFlow,
                out int4CurrentFlow,
                out int1GenerateException,
                out int2GenerateException,
                out int3GenerateException,
                out int4GenerateException,
                out deassertAll);

            // The unpacked interlock flags are copied to the bound properties in the same order
            // they were produced.
            Int1CurrentFlow = int1CurrentFlow;
            Int2CurrentFlow = int2CurrentFlow;
            Int3CurrentFlow = int3CurrentFlow;
            Int4CurrentFlow = int4CurrentFlow;
            Int1GenerateException = int1GenerateException;
            Int2GenerateException = int2GenerateException;
            Int3GenerateException = int3GenerateException;
            Int4GenerateException = int4GenerateException;
            DeassertAll = deassertAll;

            // GalvoCommandRange attributes

            MotfCapable = controlConfigurationData.MotfCapable;
            MotfEncoderCalibration = controlConfigurationData.MotfEncoderCalibration;
            MotfCalibrationGain = controlConfigurationData.MotfCalibrationGain;
            MotfModeType = controlConfigurationData.MotfModeType;
            MotfDirectionType = controlConfigurationData.MotfDirectionType;

            // GalvoCommandRangeCheckMode 

           

            bool rangeCheckModeEnabled = false;
            int rangeCheckModePort = 0;
            int rangeCheckModeValue = 0;


            // CmdRangeCheckMode is read as "enabled,port,value". A null or empty string leaves the
            // defaults: disabled, port 0, value 0.
            if (!string.IsNullOrEmpty(controlConfigurationData.CmdRangeCheckMode))
            {
                // Splitting on both comma and space keeps empty entries. So "1, 2, 500" yields
                // five tokens rather than three, and the parser then leaves the defaults in place.
                ControlConfigurationVM.ReadERangeCheckModeValues(
                    controlConfigurationData.CmdRangeCheckMode.Split( new Char[] {',', ' '}),
                    ref rangeCheckModeEnabled,
                    ref rangeCheckModePort,
                    ref rangeCheckModeValue);
            }
            
            RangeCheckModeEnabled = rangeCheckModeEnabled;
            // The integer is cast to the enum without checking that it names a defined member, so
            // any parsed port number is kept as is.
            RangeCheckModePort = (GalvoCommandRangePortType)rangeCheckModePort;
            RangeCheckModeValue = rangeCheckModeValue;

            Xy2StatusTiming = controlConfigurationData.StatusTimingXY2;

            Xy2AddressingMode = controlConfigurationData.Xy2AddressingMode;

            // Servo Interface Type
            ServoInterfaceType = controlConfigurationData.ServoConfig & 0x07; 
            EnableDirectJumps = ((controlConfigurationData.ServoConfig & 0x08) != 0);
            CommandGenerationModeType = controlConfigurationData.CommandGenerationModeType;

            ActiveServoConfigurationFile = Path.ChangeExtension(
                controlConfigurationData.ServoFile, "xml");
            ActiveVectorFile = Path.ChangeExtension(
                controlConfigurationData.VectorFile,".xml");
            ActiveSyncMasterFile = Path.ChangeExtension(
                controlConfigurationData.SyncMasterFile,".xml");
            ActivePolygonConfigurationFile = Path.ChangeExtension(
                controlConfigurationData.PolygonFile, ".xml");
            ActiveMotionConfigurationFile = Path.ChangeExtension(
                controlConfigurationData.MotionFile, ".xml");

            InitPositionX = controlConfigurationData.InitPositionX;
            InitPositionY = controlConfigurationData.InitPositionY;
            InitPositionZ = controlConfigurationData.InitPositionZ;
            MicroStepMode = controlConfigurationData.MicroStepMode;
            IsrGenMode = controlConfigurationData.IsrGenMode;

            // The model's list instance is taken directly, so changes to its entries act on the
            // model at once, before UpdateData runs.
            ExternalPauseControlledPins = controlConfigurationData.ExternalPauseControlledPins;

            // Digital I/O Polarity

            bool auxAbortIsoHigh; 
            bool startIsoHigh;
            bool auxStartIsoHigh;
            bool auxGpiIsoHigh;
            bool extauxinHigh;
            bool auxBusyHigh;
            bool auxReadyHigh;
            bool auxLasingHigh;
            bool auxJobActiveHigh;
            bool laserStatHigh;
            bool auxGpoHigh; 
            bool extauxoutHigh;

            // The packed polarity word is split into twelve flags through out parameters, because
            // properties cannot be passed as out arguments.
            UpdateDigitalIOPolarity(controlConfigurationData.DigitalIOPolarity,
                out auxAbortIsoHigh,
                out startIsoHigh,
                out auxStartIsoHigh,
                out auxGpiIsoHigh,
                out extauxinHigh,
                out auxBusyHigh,
                out auxReadyHigh,
                out auxLasingHigh,
                out auxJobActiveHigh,
                out laserStatHigh,
                out auxGpoHigh,
                out extauxoutHigh);

            // The unpacked polarity flags are copied to the bound properties in the same order
            // they were produced.
            AuxAbortIsoHigh = auxAbortIsoHigh;
            StartIsoHigh = startIsoHigh;
            AuxStartIsoHigh = auxStartIsoHigh;
            AuxGpiIsoHigh = auxGpiIsoHigh;
            ExtauxinHigh = extauxinHigh;
            AuxBusyHigh = auxBusyHigh;
            AuxReadyHigh = auxReadyHigh;
            AuxLasingHigh = auxLasingHigh;
            AuxJobActiveHigh = auxJobActiveHigh;
            LaserStatHigh = laserStatHigh;
            AuxGpoHigh = auxGpoHigh;
            ExtauxoutHigh = extauxoutHigh;
            
            // These enable flags, camera offsets and tracking delays are copied straight from the
            // model.
            SyncMasterEnabled = controlConfigurationData.SyncMasterEnabled;
            EnableZCompensation = controlConfigurationData.EnableZCompensation;
            PolygonScanningEnabled = controlConfigurationData.PolygonScanningEnabled;
            MotionEnabled = controlConfigurationData.MotionEnabled;
            CameraXOffset = controlConfigurationData.CameraXOffset;
            CameraYOffset = controlConfigurationData.CameraYOffset;
            CameraZOffset = controlConfigurationData.CameraZOffset;
            GalvoTrackingDelayX = controlConfigurationData.GalvoTrackingDelayX;
            GalvoTrackingDelayY = controlConfigurationData.GalvoTrackingDelayY;

        }

        /// <summary>
        /// Updates any data in the current data model from the edited view UI controls values.
        /// </summary>
        public override void UpdateData()
        {
            // This writes every edited property into the configuration object held by this page,
            // replacing its previous values.
            UpdateData(controlConfigurationData);
        }

        /// <summary>
        /// Serializes and saves the Controller Configuration Data to disk file copy
        /// specified by the path in the fileName parameter.
        /// </summary>
        /// <param name="fileName">The path and file name of the copy component.</param>
        internal override void SaveCopyToDisk(string fileName)
        {
            // The copy starts from a freshly constructed ControllerConfiguration. Any member that
            // UpdateData does not assign keeps that type's default rather than the loaded value.
            // The edited model is left untouched.
            var cnfigCopy = new ControllerConfiguration();
            UpdateData(cnfigCopy);
            // This calls the private two-argument overload, so the copy is serialized without
            // replacing controlConfigurationData.
            this.SaveToDisk(fileName, cnfigCopy);
        }

        /// <summary>
        /// Serializes and saves the Controller Configuration Data to the disk file
        /// specified by the path in the fileName parameter.
        /// </summary>
        /// <param name="fileName">The path and file name of the data component.</param>
        internal override void SaveToDisk(string fileName)
        {
            // This writes the model as it currently stands. View edits are included only if
            // UpdateData ran before this call.
            SaveToDisk(fileName, controlConfigurationData);
        }

        /// <summary>
        /// Gets a clone of this VM.
        /// </summary>
        /// <returns>A deep clone.</returns>
        internal override DeviceConfigurationVM Clone()
        {
            // The clone shares the same configuration object and page services as this instance.
            // Saving or updating through either one changes the same data.
            var retConfigVM = new ControlConfigurationVM(
                controlConfigurationData, devicePropertyPageServices);

            retConfigVM.ActiveCorrectionFile1 = ActiveCorrectionFile1;
            retConfigVM.ActiveCorrectionFile2 = ActiveCorrectionFile2;
            retConfigVM.ActiveCorrectionFile3 = ActiveCorrectionFile3;
            retConfigVM.ActiveCorrectionFile4 = ActiveCorrectionFile4;
            retConfigVM.ActiveLaserFile = ActiveLaserFile;
            retConfigVM.ActiveLensFile = ActiveLensFile;
            retConfigVM.ActiveUserFile = ActiveUserFile;
            retConfigVM.ActivePerformanceFile = ActivePerformanceFile;

            retConfigVM.StartUpJob = StartUpJob;
            retConfigVM.LaserPipelineDelay = LaserPipelineDelay;
            retConfigVM.GalvoAxisConfig = GalvoAxisConfig;
            retConfigVM.RtcCompatible = RtcCompatible;

            retConfigVM.CameraXOffset = CameraXOffset;
            retConfigVM.CameraYOffset = CameraYOffset;
            retConfigVM.CameraZOffset = CameraZOffset;
            retConfigVM.GalvoTrackingDelayX = GalvoTrackingDelayX;
            retConfigVM.GalvoTrackingDelayY = GalvoTrackingDelayY;

            retConfigVM.Int1CurrentFlow = Int1CurrentFlow;
            retConfigVM.Int2CurrentFlow = Int2CurrentFlow;
            retConfigVM.Int3CurrentFlow = Int3CurrentFlow;
            retConfigVM.Int4CurrentFlow = Int4CurrentFlow;
            retConfigVM.Int1GenerateException = Int1GenerateException;
            retConfigVM.Int2GenerateException = Int2GenerateException;
            retConfigVM.Int3GenerateException = Int3GenerateException;
            retConfigVM.Int4GenerateException = Int4GenerateException;
            retConfigVM.DeassertAll = DeassertAll;

            retConfigVM.MotfCapable = MotfCapable;
            retConfigVM.MotfEncoderCalibration = MotfEncoderCalibration;
            retConfigVM.MotfCalibrationGain = MotfCalibrationGain;
            retConfigVM.MotfModeType = MotfModeType;
            retConfigVM.MotfDirectionType = MotfDirectionType;

            bool rangeCheckModeEnabled = false;
            int rangeCheckModePort = 0;
            int rangeCheckModeValue = 0;
            if (!string.IsNullOrEmpty(controlConfigurationData.CmdRangeCheckMode))
            {
                ControlConfigurationVM.ReadERangeCheckModeValues(
                    controlConfigurationData.CmdRangeCheckMode.Split(new Char[] { ',', ' ' }),
                    ref rangeCheckModeEnabled,
                    ref rangeCheckModePort,
                    ref rangeCheckModeValue);
            }

            // The clone takes the current view-model range-check values. The locals parsed just
            // above are not used for these assignments.
            retConfigVM.RangeCheckModeEnabled = RangeCheckModeEnabled;
            retConfigVM.RangeCheckModePort = RangeCheckModePort;
            retConfigVM.RangeCheckModeValue = RangeCheckModeValue;

            retConfigVM.Xy2StatusTiming = Xy2StatusTiming;

            retConfigVM.Xy2AddressingMode = Xy2AddressingMode;
            retConfigVM.ServoInterfaceType = ServoInterfaceType;

            retConfigVM.EnableDirectJumps = EnableDirectJumps;
            retConfigVM.CommandGenerationModeType = CommandGenerationModeType;

            retConfigVM.ActiveServoConfigurationFile = ActiveServoConfigurationFile;
            retConfigVM.ActiveVectorFile = ActiveVectorFile;
            retConfigVM.ActiveSyncMasterFile = ActiveSyncMasterFile;
            retConfigVM.ActivePolygonConfigurationFile = ActivePolygonConfigurationFile;
            retConfigVM.ActiveMotionConfigurationFile = ActiveMotionConfigurationFile;
            retConfigVM.InitPositionX = InitPositionX;
           retConfigVM.InitPositionY = InitPositionY;
            retConfigVM.InitPositionZ = InitPositionZ;
            retConfigVM.MicroStepMode = MicroStepMode;
            retConfigVM.IsrGenMode = IsrGenMode;

            retConfigVM.SyncMasterEnabled = SyncMasterEnabled;
            retConfigVM.EnableZCompensation = EnableZCompensation;
            retConfigVM.PolygonScanningEnabled = PolygonScanningEnabled;
            retConfigVM.MotionEnabled = MotionEnabled;

            retConfigVM.AuxAbortIsoHigh = AuxAbortIsoHigh;
            retConfigVM.StartIsoHigh = StartIsoHigh;
            retConfigVM.AuxStartIsoHigh = AuxStartIsoHigh;
            retConfigVM.AuxGpiIsoHigh = AuxGpiIsoHigh;
            retConfigVM.ExtauxinHigh = ExtauxinHigh;
            retConfigVM.AuxBusyHigh = AuxBusyHigh;
            retConfigVM.AuxReadyHigh = AuxReadyHigh;
            retConfigVM.AuxLasingHigh = AuxLasingHigh;
            retConfigVM.AuxJobActiveHigh = AuxJobActiveHigh;
            retConfigVM.LaserStatHigh = LaserStatHigh;
            retConfigVM.AuxGpoHigh = AuxGpoHigh;
            retConfigVM.ExtauxoutHigh = ExtauxoutHigh;

            // This assigns the list reference, so the clone and this instance share one list of
            // pause pins.
            retConfigVM.ExternalPauseControlledPins = ExternalPauseControlledPins;

            return retConfigVM;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Updates the specified Controller Configuration object from the data members.
        /// </summary>
        /// <param name="controlConfigData">The control configuration data.</param>
        void UpdateData(ControllerConfiguration controlConfigData)
        {
            // GetFileNameWithoutExtension strips both the directory and the extension, so only the
            // bare name reaches the model. For example, "C:\\cfg\\Lens01.xml" becomes "Lens01".
            // Null stays null.
            controlConfigData.CorrectionFile1 = Path.GetFileNameWithoutExtension(
                ActiveCorrectionFile1);
            controlConfigData.CorrectionFile2 = Path.GetFileNameWithoutExtension(
                ActiveCorrectionFile2);
            controlConfigData.CorrectionFile3 = Path.GetFileNameWithoutExtension(
                ActiveCorrectionFile3);
            controlConfigData.CorrectionFile4 = Path.GetFileNameWithoutExtension(
                ActiveCorrectionFile4);
            controlConfigData.LaserFile = Path.GetFileNameWithoutExtension(
                ActiveLaserFile);
            controlConfigData.LensFile = Path.GetFileNameWithoutExtension(
                ActiveLensFile);
            controlConfigData.UserFile = Path.GetFileNameWithoutExtension(
                ActiveUserFile);
            controlConfigData.PerformanceFile = Path.GetFileNameWithoutExtension(
                ActivePerformanceFile);

            controlConfigData.StartupJob = StartUpJob;
            controlConfigData.LaserPipelineDelay = LaserPipelineDelay;
            // This is the inverse of the unpacking in InitializeVM. ServoInterfaceType is ORed in
            // unmasked, so it must stay within 0-7; a larger value would set bit 3 or higher and
            // alter the direct-jumps flag.
            controlConfigData.ServoConfig = ServoInterfaceType |
                (EnableDirectJumps ? 0x08 : 0x0);
            controlConfigData.GalvoAxisConfig = GalvoAxisConfig;
            controlConfigData.RtcCompatible = RtcCompatible;
            controlConfigData.SyncMasterEnabled = SyncMasterEnabled;
            controlConfigData.EnableZCompensation = EnableZCompensation;
            controlConfigData.PolygonScanningEnabled = PolygonScanningEnabled;
            controlConfigData.MotionEnabled = MotionEnabled;
            controlConfigData.CameraXOffset = CameraXOffset;
            controlConfigData.CameraYOffset = CameraYOffset;
            controlConfigData.CameraZOffset = CameraZOffset;
            controlConfigData.GalvoTrackingDelayX = GalvoTrackingDelayX;
            controlConfigData.GalvoTrackingDelayY = GalvoTrackingDelayY;

            // The nine interlock flags are packed back into the 13-bit layout read by
            // UpdateInterlockConfigControl.
            controlConfigData.InterlockConfiguration = GetInterLockConfigValue();

            controlConfigData.MotfCapable = MotfCapable;
            controlConfigData.MotfEncoderCalibration = MotfEncoderCalibration;
            controlConfigData.MotfCalibrationGain = MotfCalibrationGain; 
            controlConfigData.MotfModeType = MotfModeType;
            controlConfigData.MotfDirectionType = MotfDirectionType;

            // The range-check fields are written back in the same comma-separated form that
            // InitializeVM parses.
            controlConfigData.CmdRangeCheckMode = GetRangeCheckModeValueString();
            controlConfigData.StatusTimingXY2 = Xy2StatusTiming;
            controlConfigData.Xy2AddressingMode = Xy2AddressingMode;
            controlConfigData.CommandGenerationModeType = CommandGenerationModeType;

            // The same stripping applies here: a full path chosen in the view is stored as its
            // bare name only.
            controlConfigData.ServoFile = Path.GetFileNameWithoutExtension(ActiveServoConfigurationFile);
            controlConfigData.VectorFile = Path.GetFileNameWithoutExtension(ActiveVectorFile);
            controlConfigData.SyncMasterFile = Path.GetFileNameWithoutExtension(ActiveSyncMasterFile);
            controlConfigData.PolygonFile = Path.GetFileNameWithoutExtension(ActivePolygonConfigurationFile);
            controlConfigData.MotionFile = Path.GetFileNameWithoutExtension(ActiveMotionConfigurationFile);
            
            controlConfigData.InitPositionX = InitPositionX;
            controlConfigData.InitPositionY = InitPositionY;
            controlConfigData.InitPositionZ = InitPositionZ;
            controlConfigData.MicroStepMode = MicroStepMode;
            controlConfigData.IsrGenMode = IsrGenMode;
            controlConfigData.ExternalPauseControlledPins = ExternalPauseControlledPins;

            // The twelve polarity flags are packed back into the 16-bit layout read by
            // UpdateDigitalIOPolarity.
            controlConfigData.DigitalIOPolarity = GetDigitalOIPolarityValue();
        }

        /// <summary>
        /// Saves to disk.
        /// </summary>
        /// <param name="fileName">The path and file name of the save component.</param>
        /// <param name="savingControlConfigData">The control configuration data to serialize and save.</param>
        void SaveToDisk(string fileName, ControllerConfiguration savingControlConfigData)
        {
            var xmlConfigDoc = new XmlDocument();
            // Assigning InnerXml parses the serialized text first. Malformed output throws an
            // XmlException before anything is written to disk.
            xmlConfigDoc.InnerXml = savingControlConfigData.Serialize(devicePropertyPageServices.DeviceType);
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlConfigDoc);

        }

        /// <summary>
        /// Reads the e range check mode values.
        /// </summary>
        /// <param name="rangeCheckModeValues">The range check mode values.</param>
        /// <param name="rangeCheckModeEnabled">if set to <c>true</c> [range check mode enabled].</param>
        /// <param name="rangeCheckModePort">The range check mode port.</param>
        /// <param name="rangeCheckModeValue">The range check mode value.</param>
        static void ReadERangeCheckModeValues(string[] rangeCheckModeValues,
            ref bool rangeCheckModeEnabled, ref int rangeCheckModePort, ref int rangeCheckModeValue)
        {
            // Only exactly three tokens are accepted. Any other count leaves all three ref
            // arguments at whatever the caller passed in.
            if (rangeCheckModeValues.Length == 3)
            {
                var modeEnabledStr =  rangeCheckModeValues[0];
                // Any non-empty token other than "0" enables range checking, so "1", "true" or "2"
                // all count as enabled.
                if (!string.IsNullOrEmpty(modeEnabledStr) && modeEnabledStr != "0")
                {
                    // Enabled is only ever set to true here, never reset. The caller's initial
                    // false is what stands for disabled.
                    rangeCheckModeEnabled = true;
                }

                // TryParse already yields 0 on failure; the explicit reset makes the fallback
                // visible. Surrounding whitespace and a leading sign are accepted by the default
                // number style.
                if (!Int32.TryParse(rangeCheckModeValues[1], out rangeCheckModePort))
                {
                    rangeCheckModePort = 0;
                }

                if (!Int32.TryParse(rangeCheckModeValues[2], out rangeCheckModeValue))
                {
                    rangeCheckModeValue = 0;
                }
            }
        }

        /// <summary>
        /// Bools of char.
        /// </summary>
        /// <param name="charVal">The character value.</param>
        /// <returns></returns>
        static bool BoolOfChar(char charVal)
        {
            // Only the character '0' maps to false; every other character maps to true.
            if (charVal == '0')
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Updates the interlock configuration control.
        /// </summary>
        /// <param name="interlockConfigValue">The interlock configuration value.</param>
        /// <param name="int1CurrentFlow">if set to <c>true</c> [int1 current flow].</param>
        /// <param name="int2CurrentFlow">if set to <c>true</c> [int2 current flow].</param>
        /// <param name="int3CurrentFlow">if set to <c>true</c> [int3 current flow].</param>
        /// <param name="int4CurrentFlow">if set to <c>true</c> [int4 current flow].</param>
        /// <param name="int1GenerateException">if set to <c>true</c> [int1 generate exception].</param>
        /// <param name="int2GenerateException">if set to <c>true</c> [int2 generate exception].</param>
        /// <param name="int3GenerateException">if set to <c>true</c> [int3 generate exception].</param>
        /// <param name="int4GenerateException">if set to <c>true</c> [int4 generate exception].</param>
        /// <param name="deassertAll">if set to <c>true</c> [deassert all].</param>
        static void UpdateInterlockConfigControl(int interlockConfigValue, out bool int1CurrentFlow,
            out bool int2CurrentFlow, out bool int3CurrentFlow, out bool int4CurrentFlow,
            out bool int1GenerateException, out bool int2GenerateException, out bool int3GenerateException,
            out bool int4GenerateException, out bool deassertAll)
        {
            // Convert.ToString with base 2 drops leading zeros, so the string is left-padded to 13
            // characters. After padding, character index i holds bit (12 - i). For example, 4097
            // (0x1001) becomes "1000000000001", which sets int1CurrentFlow (bit 0) and deassertAll
            // (bit 12).
            var interlockConfigValueBinaryStr = Convert.ToString(interlockConfigValue, 2);
            if (interlockConfigValueBinaryStr.Length != 13)
            {
                interlockConfigValueBinaryStr = interlockConfigValueBinaryStr.PadLeft(13, '0');
            }
            Char[] interlockConfigCharArr = interlockConfigValueBinaryStr.ToCharArray();
            // Bits 0-3 hold current flow for interlocks 1-4, and bits 8-11 hold generate-exception
            // for interlocks 1-4. Bit 12 is deassert-all. Bits 4-7 are never read here.
            int1CurrentFlow = BoolOfChar(interlockConfigCharArr[12]);
            int2CurrentFlow = BoolOfChar(interlockConfigCharArr[11]);
            int3CurrentFlow = BoolOfChar(interlockConfigCharArr[10]);
            int4CurrentFlow = BoolOfChar(interlockConfigCharArr[9]);
            int1GenerateException = BoolOfChar(interlockConfigCharArr[4]);
            int2GenerateException = BoolOfChar(interlockConfigCharArr[3]);
            int3GenerateException = BoolOfChar(interlockConfigCharArr[2]);
            int4GenerateException = BoolOfChar(interlockConfigCharArr[1]);
            deassertAll = BoolOfChar(interlockConfigCharArr[0]);

        }

        /// <summary>
        /// Gets the inter lock configuration value.
        /// </summary>
        /// <returns></returns>
        int GetInterLockConfigValue()
        {
            // The properties are copied into locals so the bit-string expression below reads in
            // the same order as the bits, most significant first.
            var int1CurrentFlow = this.Int1CurrentFlow;
            var int2CurrentFlow = this.Int2CurrentFlow;
            var int3CurrentFlow = this.Int3CurrentFlow;
            var int4CurrentFlow = this.Int4CurrentFlow;
            var int1GenerateException = this.Int1GenerateException;
            var int2GenerateException = this.Int2GenerateException;
            var int3GenerateException = this.Int3GenerateException;
            var int4GenerateException = this.Int4GenerateException;
            var deassertAll = this.DeassertAll;
            // This builds a 13-character binary string, most significant bit first, mirroring the
            // layout read by UpdateInterlockConfigControl. Bits 4-7 are always written as zero, so
            // any value they held in the loaded configuration is cleared on save. For example,
            // only Int1CurrentFlow and DeassertAll set gives "1000000000001" = 4097.
            return (Convert.ToInt32(
                CharOfBool(deassertAll) +
                CharOfBool(int4GenerateException) +
                CharOfBool(int3GenerateException) +
                CharOfBool(int2GenerateException) +
                CharOfBool(int1GenerateException) +
                CharOfBool(false) +
                CharOfBool(false) +
                CharOfBool(false) +
                CharOfBool(false) +
                CharOfBool(int4CurrentFlow) +
                CharOfBool(int3CurrentFlow) +
                CharOfBool(int2CurrentFlow) +
                CharOfBool(int1CurrentFlow), 2));
        }

        /// <summary>
        /// Char of bool.
        /// </summary>
        /// <param name="boolVal">if set to <c>true</c> [bool val].</param>
        /// <returns></returns>
        static string CharOfBool(bool boolVal)
        {
            // This returns the single-character string "1" or "0", so concatenated results form a
            // binary literal for Convert.ToInt32 or Convert.ToUInt32 with base 2.
            if(boolVal)
            {
                return '1'.ToString();
            }
            else
            {
                return '0'.ToString();
            }
        }

        /// <summary>
        /// Gets the range check mode value string.
        /// </summary>
        /// <returns></returns>
        string GetRangeCheckModeValueString()
        {
            // The output is "enabled,port,value" with no spaces, so ReadERangeCheckModeValues can
            // parse it back. For example, enabled on port 2 with value 500 gives "1,2,500".
            string rangeCheckModeEnabled = "0";
            if (RangeCheckModeEnabled)
            {
                rangeCheckModeEnabled = "1";
            }
            else
            {
                rangeCheckModeEnabled = "0";
            }
            string rangeCheckModePort = "0";
            // The port is written as 0 whenever range checking is disabled, whatever port was
            // selected. The value is always written. For example, disabled with value 500 gives
            // "0,0,500".
            if (RangeCheckModeEnabled)
            {
                rangeCheckModePort = ((int)RangeCheckModePort).ToString(CultureInfo.InvariantCulture);
            }
            return rangeCheckModeEnabled  + "," + rangeCheckModePort + "," + RangeCheckModeValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Updates the digital I/O polarity.
        /// </summary>
        /// <param name="digitalOIPolarity">The digital o polarity.</param>
        /// <param name="auxAbortIsoHigh">if set to <c>true</c> [aux abort iso high].</param>
        /// <param name="startIsoHigh">if set to <c>true</c> [start iso high].</param>
        /// <param name="auxStartIsoHigh">if set to <c>true</c> [aux start iso high].</param>
        /// <param name="auxGpiIsoHigh">if set to <c>true</c> [aux gpi iso high].</param>
        /// <param name="extauxinHigh">if set to <c>true</c> [extauxin high].</param>
        /// <param name="auxBusyHigh">if set to <c>true</c> [aux busy high].</param>
        /// <param name="auxReadyHigh">if set to <c>true</c> [aux ready high].</param>
        /// <param name="auxLasingHigh">if set to <c>true</c> [aux lasing high].</param>
        /// <param name="auxJobActiveHigh">if set to <c>true</c> [aux job active high].</param>
        /// <param name="laserStatHigh">if set to <c>true</c> [laser stat high].</param>
        /// <param name="auxGpoHigh">if set to <c>true</c> [aux gpo high].</param>
        /// <param name="extauxoutHigh">if set to <c>true</c> [extauxout high].</param>
        static void UpdateDigitalIOPolarity(uint digitalOIPolarity, out bool auxAbortIsoHigh, out bool startIsoHigh,
            out bool auxStartIsoHigh, out bool auxGpiIsoHigh, out bool extauxinHigh, out bool auxBusyHigh,
            out bool auxReadyHigh, out bool auxLasingHigh, out bool auxJobActiveHigh, out bool laserStatHigh,
            out bool auxGpoHigh, out bool extauxoutHigh)
        {
            // The uint is widened to long before formatting. This keeps values with bit 31 set
            // positive, so no two's-complement sign string is produced. The result is left-padded
            // to 16 characters, so index i holds bit (15 - i).
            var digitalOIPolarityBinaryStr = Convert.ToString(digitalOIPolarity, 2);
            if (digitalOIPolarityBinaryStr.Length != 16)
            {
                digitalOIPolarityBinaryStr = digitalOIPolarityBinaryStr.PadLeft(16, '0');
            }
            Char[] digitalOIPolaritCharArr = digitalOIPolarityBinaryStr.ToCharArray();
            // Bits 0-5 are the input polarities, in order: aux abort, start, aux start, aux GPI,
            // ext aux in, then laser status. Bits 8-11 are aux busy, ready, lasing and job active.
            // Bits 13 and 14 are aux GPO and ext aux out. Bits 6, 7, 12 and 15 are never read.
            auxAbortIsoHigh = BoolOfChar(digitalOIPolaritCharArr[15]);
            startIsoHigh = BoolOfChar(digitalOIPolaritCharArr[14]);
            auxStartIsoHigh = BoolOfChar(digitalOIPolaritCharArr[13]);
            auxGpiIsoHigh = BoolOfChar(digitalOIPolaritCharArr[12]);
            extauxinHigh = BoolOfChar(digitalOIPolaritCharArr[11]);
            laserStatHigh = BoolOfChar(digitalOIPolaritCharArr[10]);
            auxBusyHigh = BoolOfChar(digitalOIPolaritCharArr[7]);
            auxReadyHigh = BoolOfChar(digitalOIPolaritCharArr[6]);
            auxLasingHigh = BoolOfChar(digitalOIPolaritCharArr[5]);
            auxJobActiveHigh = BoolOfChar(digitalOIPolaritCharArr[4]);
            auxGpoHigh = BoolOfChar(digitalOIPolaritCharArr[2]);
            extauxoutHigh = BoolOfChar(digitalOIPolaritCharArr[1]);

        }

        /// <summary>
        /// Gets the digital O polarity value.
        /// </summary>
        /// <returns></returns>
        uint GetDigitalOIPolarityValue()
        {
            // The properties are copied into locals so the bit-string expression below lists them
            // in bit order, most significant first.
            var auxAbortIsoHigh = this.AuxAbortIsoHigh;
            var startIsoHigh = this.StartIsoHigh;
            var auxStartIsoHigh = this.AuxStartIsoHigh;
            var auxGpiIsoHigh = this.AuxGpiIsoHigh;
            var extauxinHigh = this.ExtauxinHigh;
            var auxBusyHigh = this.AuxBusyHigh;
            var auxReadyHigh = this.AuxReadyHigh;
            var auxLasingHigh = this.AuxLasingHigh;
            var auxJobActiveHigh = this.AuxJobActiveHigh;
            var laserStatHigh = this.LaserStatHigh;
            var auxGpoHigh = this.AuxGpoHigh;
            var extauxoutHigh = this.ExtauxoutHigh;
            // This builds a 16-character string, most significant bit first, matching the
            // positions read in UpdateDigitalIOPolarity. Unread bits 6, 7, 12 and 15 are written
            // as zero. For example, only AuxAbortIsoHigh and ExtauxoutHigh set gives
            // "0100000000000001" = 0x4001 = 16385.
            return (Convert.ToUInt32(
                CharOfBool(false) +
                CharOfBool(extauxoutHigh) +
                CharOfBool(auxGpoHigh) +
                CharOfBool(false) +
                CharOfBool(auxJobActiveHigh) +
                CharOfBool(auxLasingHigh) +
                CharOfBool(auxReadyHigh) +
                CharOfBool(auxBusyHigh) +
                CharOfBool(false) +
                CharOfBool(false) +
                CharOfBool(laserStatHigh) +
                CharOfBool(extauxinHigh) +
                CharOfBool(auxGpiIsoHigh) +
                CharOfBool(auxStartIsoHigh) +
                CharOfBool(startIsoHigh) +
                CharOfBool(auxAbortIsoHigh), 2));
        }
        #endregion
    }
}
