/*
 * Keeps an editable copy of a controller configuration as flat properties and converts it to and
 * from the ControllerConfiguration model. InitializeVM reads the model into the properties. It
 * adds an extension to each stored file name, splits the packed interlock, digital I/O polarity
 * and servo integers into separate flags, and parses the range-check string into a flag, a port
 * and a value. ApplyTo reverses each of those steps. UpdateData runs ApplyTo against the wrapped
 * model, and SaveCopyToDisk runs it against a new model. XmlData and SaveToDisk serialize the
 * wrapped model itself, so edits made through the properties reach them only after UpdateData has
 * run.
 */
#pragma warning disable 1591

namespace A
{
using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Xml;

using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

    /// <summary>
    /// Each public property is a bare field with no change notification and no validation. All
    /// conversion between the model's packed forms and the flat properties happens in InitializeVM
    /// and in ApplyTo with its Build helpers.
    /// </summary>
    internal class ControllerConfigurationVM : DeviceConfigurationVM
    {
        /// <summary>
        /// InitializeVM reads this model and UpdateData writes back into it. Clone hands the same
        /// instance to the copy, so UpdateData on either view model writes into one shared object.
        /// </summary>
        private ControllerConfiguration configuration;
        /// <summary>
        /// Supplies the DeviceType that XmlData and SaveConfiguration pass to
        /// ControllerConfiguration.Serialize.
        /// </summary>
        private IDevicePropertyPageEditorServices editorServices;
        /// <summary>
        /// The correction-file fields and the other Active*File fields hold names with an extension
        /// attached by InitializeVM. ApplyTo removes the directory and extension again before
        /// storing them in the model.
        /// </summary>
        private string activeCorrectionFile1;
        private string activeCorrectionFile2;
        private string activeCorrectionFile3;
        private string activeCorrectionFile4;
        private string activeLaserFile;
        private string activeLensFile;
        private string activePerformanceFile;
        private string activeUserFile;
        private string activeInterlockFile;
        private string startUpJob;
        /// <summary>
        /// Copied between the model and the view model unchanged, in both directions.
        /// </summary>
        private CommandGenerationMode commandGenerationModeType;
        private int laserPipelineDelay;
        private int galvoAxisConfig;
        private bool rtcCompatible;
        private bool motfCapable;
        private Single motfEncoderCalibration;
        private Single motfCalibrationGain;
        /// <summary>
        /// Like the other MOTF settings, this is copied straight across, with no check against
        /// MotfCapable.
        /// </summary>
        private MotfMode motfModeType;
        private MotfDirection motfDirectionType;
        /// <summary>
        /// Filled from the first of the three range-check tokens. It is true only when that token
        /// is non-empty and differs from BJJ.A(4688).
        /// </summary>
        private bool rangeCheckModeEnabled;
        /// <summary>
        /// Filled by casting the parsed integer, so any number becomes an enum value whether or not
        /// a named member has it.
        /// </summary>
        private GalvoCommandRangePortType rangeCheckModePort;
        /// <summary>
        /// Second numeric field of the range-check string. It is written back whether or not range
        /// checking is enabled.
        /// </summary>
        private int rangeCheckModeValue;
        private string xy2StatusTiming;
        private string xy2AddressingMode;
        /// <summary>
        /// Holds the low three bits of the model's ServoConfig, so InitializeVM puts 0 to 7 here.
        /// Bit 3 of the same integer is kept separately in enableDirectJumps.
        /// </summary>
        private int servoInterfaceType;
        private int axisDacRangeXY;
        private int axisDacRangeZ;
        private bool servoEnablePolarityXYActiveHigh;
        private bool servoEnablePolarityZActiveHigh;
        private bool enableXYServos;
        private bool enableDirectJumps;
        private bool enableZServos;
        private bool servoReadyPolarityXYActiveHigh;
        private bool servoReadyPolarityZActiveHigh;
        private bool notReadyExceptionEnableXYServos;
        private bool notReadyExceptionEnableZServos;
        /// <summary>
        /// The four CurrentFlow fields come from bits 0 to 3 of InterlockConfiguration. The
        /// GenerateException fields come from bits 8 to 11, and deassertAll comes from bit 12.
        /// </summary>
        private bool int1CurrentFlow;
        private bool int2CurrentFlow;
        private bool int3CurrentFlow;
        private bool int4CurrentFlow;
        private bool int1GenerateException;
        private bool int2GenerateException;
        private bool int3GenerateException;
        private bool int4GenerateException;
        private bool deassertAll;
        /// <summary>
        /// Each polarity flag down to extauxoutHigh is one bit of the model's DigitalIOPolarity
        /// word. ParseDigitalIOPolarity fixes which bit belongs to which flag.
        /// </summary>
        private bool auxAbortIsoHigh;
        private bool startIsoHigh;
        private bool auxStartIsoHigh;
        private bool auxGpiIsoHigh;
        private bool extauxinHigh;
        private bool auxBusyHigh;
        private bool auxReadyHigh;
        private bool auxLasingHigh;
        private bool auxJobActiveHigh;
        private bool laserStatHigh;
        private bool auxGpoHigh;
        private bool extauxoutHigh;
        /// <summary>
        /// The constructor starts this as an empty list and InitializeVM replaces it with the
        /// model's own list. Clone and ApplyTo pass the reference on, so a change to the list's
        /// items is seen by every holder.
        /// </summary>
        private IList<ExternalPauseControlPinData> externalPauseControlledPins;
        /// <summary>
        /// Gets its extension from BJJ.A(172888) instead of the BJJ.A(9074) used for the other file
        /// names.
        /// </summary>
        private string activeServoConfigurationFile;
        private string activeVectorFile;
        private string activeSyncMasterFile;
        /// <summary>
        /// The initial positions are whole numbers copied to and from the model with no scaling.
        /// </summary>
        private int initPositionX;
        private int initPositionY;
        private int initPositionZ;
        private MicroStepMode microStepMode;
        private ISRGenMode isrGenMode;
        private bool syncMasterEnabled;
        private bool enableZCompensation;
        private Single cameraXOffset;
        private Single cameraYOffset;
        private Single cameraZOffset;
        private int galvoTrackingDelayX;
        private int galvoTrackingDelayY;
        private bool polygonScanningEnabled;
        private string activePolygonConfigurationFile;
        private bool motionEnabled;
        private string activeMotionConfigurationFile;

        /// <summary>
        /// Only stores the model and the services, without reading either. Until InitializeVM runs,
        /// every string is null, every number is zero, every flag is false and every enum is its
        /// zero value. The one exception is the pin list.
        /// </summary>
        public ControllerConfigurationVM(ControllerConfiguration configuration, IDevicePropertyPageEditorServices editorServices)
        {
            this.configuration = configuration;
            this.editorServices = editorServices;
            // Gives the pin list a non-null starting value, so code that reads it before
            // InitializeVM sees an empty list instead of null.
            this.ExternalPauseControlledPins = new List<ExternalPauseControlPinData>();
        }

        /// <summary>
        /// Holds the name as InitializeVM produced it or as the editor set it, extension included.
        /// Only the bare file name survives ApplyTo.
        /// </summary>
        public String ActiveCorrectionFile1
        {
            get { return this.activeCorrectionFile1; }
            set { this.activeCorrectionFile1 = value; }
        }

        public String ActiveCorrectionFile2
        {
            get { return this.activeCorrectionFile2; }
            set { this.activeCorrectionFile2 = value; }
        }

        public String ActiveCorrectionFile3
        {
            get { return this.activeCorrectionFile3; }
            set { this.activeCorrectionFile3 = value; }
        }

        public String ActiveCorrectionFile4
        {
            get { return this.activeCorrectionFile4; }
            set { this.activeCorrectionFile4 = value; }
        }

        public String ActiveLaserFile
        {
            get { return this.activeLaserFile; }
            set { this.activeLaserFile = value; }
        }

        public String ActiveLensFile
        {
            get { return this.activeLensFile; }
            set { this.activeLensFile = value; }
        }

        public String ActivePerformanceFile
        {
            get { return this.activePerformanceFile; }
            set { this.activePerformanceFile = value; }
        }

        public String ActiveUserFile
        {
            get { return this.activeUserFile; }
            set { this.activeUserFile = value; }
        }

        public String ActiveInterlockFile
        {
            get { return this.activeInterlockFile; }
            set { this.activeInterlockFile = value; }
        }

        /// <summary>
        /// Unlike the file-name properties, the startup job is copied with no extension handling.
        /// </summary>
        public String StartUpJob
        {
            get { return this.startUpJob; }
            set { this.startUpJob = value; }
        }

        public CommandGenerationMode CommandGenerationModeType
        {
            get { return this.commandGenerationModeType; }
            set { this.commandGenerationModeType = value; }
        }

        /// <summary>
        /// Copied as a plain integer both ways; no range is enforced here.
        /// </summary>
        public Int32 LaserPipelineDelay
        {
            get { return this.laserPipelineDelay; }
            set { this.laserPipelineDelay = value; }
        }

        public Int32 GalvoAxisConfig
        {
            get { return this.galvoAxisConfig; }
            set { this.galvoAxisConfig = value; }
        }

        public Boolean RtcCompatible
        {
            get { return this.rtcCompatible; }
            set { this.rtcCompatible = value; }
        }

        public Boolean MotfCapable
        {
            get { return this.motfCapable; }
            set { this.motfCapable = value; }
        }

        /// <summary>
        /// The MOTF calibration values are single-precision floats that pass through without
        /// rounding or conversion.
        /// </summary>
        public Single MotfEncoderCalibration
        {
            get { return this.motfEncoderCalibration; }
            set { this.motfEncoderCalibration = value; }
        }

        public Single MotfCalibrationGain
        {
            get { return this.motfCalibrationGain; }
            set { this.motfCalibrationGain = value; }
        }

        public MotfMode MotfModeType
        {
            get { return this.motfModeType; }
            set { this.motfModeType = value; }
        }

        public MotfDirection MotfDirectionType
        {
            get { return this.motfDirectionType; }
            set { this.motfDirectionType = value; }
        }

        public Boolean RangeCheckModeEnabled
        {
            get { return this.rangeCheckModeEnabled; }
            set { this.rangeCheckModeEnabled = value; }
        }

        /// <summary>
        /// Meaningful to the saved string only while RangeCheckModeEnabled is true. Otherwise
        /// BuildRangeCheckMode writes BJJ.A(4688) in its place.
        /// </summary>
        public GalvoCommandRangePortType RangeCheckModePort
        {
            get { return this.rangeCheckModePort; }
            set { this.rangeCheckModePort = value; }
        }

        public Int32 RangeCheckModeValue
        {
            get { return this.rangeCheckModeValue; }
            set { this.rangeCheckModeValue = value; }
        }

        /// <summary>
        /// The two XY2 settings stay as strings and are copied unchanged both ways.
        /// </summary>
        public String Xy2StatusTiming
        {
            get { return this.xy2StatusTiming; }
            set { this.xy2StatusTiming = value; }
        }

        public String Xy2AddressingMode
        {
            get { return this.xy2AddressingMode; }
            set { this.xy2AddressingMode = value; }
        }

        /// <summary>
        /// Write only 0 to 7 here. ApplyTo ORs this value with 8, so any larger value would change
        /// bit 3 and higher bits of ServoConfig.
        /// </summary>
        public Int32 ServoInterfaceType
        {
            get { return this.servoInterfaceType; }
            set { this.servoInterfaceType = value; }
        }

        public Int32 AxisDacRangeXY
        {
            get { return this.axisDacRangeXY; }
            set { this.axisDacRangeXY = value; }
        }

        public Int32 AxisDacRangeZ
        {
            get { return this.axisDacRangeZ; }
            set { this.axisDacRangeZ = value; }
        }

        public Boolean ServoEnablePolarityXYActiveHigh
        {
            get { return this.servoEnablePolarityXYActiveHigh; }
            set { this.servoEnablePolarityXYActiveHigh = value; }
        }

        public Boolean ServoEnablePolarityZActiveHigh
        {
            get { return this.servoEnablePolarityZActiveHigh; }
            set { this.servoEnablePolarityZActiveHigh = value; }
        }

        public Boolean EnableXYServos
        {
            get { return this.enableXYServos; }
            set { this.enableXYServos = value; }
        }

        /// <summary>
        /// Stored in the model as bit 3 (value 8) of ServoConfig, sharing that integer with
        /// ServoInterfaceType.
        /// </summary>
        public Boolean EnableDirectJumps
        {
            get { return this.enableDirectJumps; }
            set { this.enableDirectJumps = value; }
        }

        public Boolean EnableZServos
        {
            get { return this.enableZServos; }
            set { this.enableZServos = value; }
        }

        public Boolean ServoReadyPolarityXYActiveHigh
        {
            get { return this.servoReadyPolarityXYActiveHigh; }
            set { this.servoReadyPolarityXYActiveHigh = value; }
        }

        public Boolean ServoReadyPolarityZActiveHigh
        {
            get { return this.servoReadyPolarityZActiveHigh; }
            set { this.servoReadyPolarityZActiveHigh = value; }
        }

        public Boolean NotReadyExceptionEnableXYServos
        {
            get { return this.notReadyExceptionEnableXYServos; }
            set { this.notReadyExceptionEnableXYServos = value; }
        }

        public Boolean NotReadyExceptionEnableZServos
        {
            get { return this.notReadyExceptionEnableZServos; }
            set { this.notReadyExceptionEnableZServos = value; }
        }

        public Boolean Int1CurrentFlow
        {
            get { return this.int1CurrentFlow; }
            set { this.int1CurrentFlow = value; }
        }

        public Boolean Int2CurrentFlow
        {
            get { return this.int2CurrentFlow; }
            set { this.int2CurrentFlow = value; }
        }

        public Boolean Int3CurrentFlow
        {
            get { return this.int3CurrentFlow; }
            set { this.int3CurrentFlow = value; }
        }

        public Boolean Int4CurrentFlow
        {
            get { return this.int4CurrentFlow; }
            set { this.int4CurrentFlow = value; }
        }

        public Boolean Int1GenerateException
        {
            get { return this.int1GenerateException; }
            set { this.int1GenerateException = value; }
        }

        public Boolean Int2GenerateException
        {
            get { return this.int2GenerateException; }
            set { this.int2GenerateException = value; }
        }

        public Boolean Int3GenerateException
        {
            get { return this.int3GenerateException; }
            set { this.int3GenerateException = value; }
        }

        public Boolean Int4GenerateException
        {
            get { return this.int4GenerateException; }
            set { this.int4GenerateException = value; }
        }

        /// <summary>
        /// Maps to bit 12 of the interlock word, the most significant bit
        /// BuildInterlockConfiguration writes.
        /// </summary>
        public Boolean DeassertAll
        {
            get { return this.deassertAll; }
            set { this.deassertAll = value; }
        }

        public Boolean AuxAbortIsoHigh
        {
            get { return this.auxAbortIsoHigh; }
            set { this.auxAbortIsoHigh = value; }
        }

        public Boolean StartIsoHigh
        {
            get { return this.startIsoHigh; }
            set { this.startIsoHigh = value; }
        }

        public Boolean AuxStartIsoHigh
        {
            get { return this.auxStartIsoHigh; }
            set { this.auxStartIsoHigh = value; }
        }

        public Boolean AuxGpiIsoHigh
        {
            get { return this.auxGpiIsoHigh; }
            set { this.auxGpiIsoHigh = value; }
        }

        public Boolean ExtauxinHigh
        {
            get { return this.extauxinHigh; }
            set { this.extauxinHigh = value; }
        }

        public Boolean AuxBusyHigh
        {
            get { return this.auxBusyHigh; }
            set { this.auxBusyHigh = value; }
        }

        public Boolean AuxReadyHigh
        {
            get { return this.auxReadyHigh; }
            set { this.auxReadyHigh = value; }
        }

        public Boolean AuxLasingHigh
        {
            get { return this.auxLasingHigh; }
            set { this.auxLasingHigh = value; }
        }

        public Boolean AuxJobActiveHigh
        {
            get { return this.auxJobActiveHigh; }
            set { this.auxJobActiveHigh = value; }
        }

        public Boolean LaserStatHigh
        {
            get { return this.laserStatHigh; }
            set { this.laserStatHigh = value; }
        }

        public Boolean AuxGpoHigh
        {
            get { return this.auxGpoHigh; }
            set { this.auxGpoHigh = value; }
        }

        public Boolean ExtauxoutHigh
        {
            get { return this.extauxoutHigh; }
            set { this.extauxoutHigh = value; }
        }

        /// <summary>
        /// The setter stores the reference it is given without copying it and accepts any value,
        /// including null.
        /// </summary>
        public IList<ExternalPauseControlPinData> ExternalPauseControlledPins
        {
            get { return this.externalPauseControlledPins; }
            set { this.externalPauseControlledPins = value; }
        }

        // Other properties
        public override String XmlData
        {
            // Serializes the wrapped model, not these properties, so edits show up here only after
            // UpdateData has run ApplyTo.
            get { return this.configuration.Serialize(this.editorServices.DeviceType); }
        }

        public override ConfigurationCategory ConfigurationCategory
        {
            // Always reports the controller category, whatever the data holds.
            get { return ConfigurationCategory.ControllerConfiguration; }
        }

        // Methods
        public override void InitializeVM()
        {
            // Initial all properties from ControllerConfiguration
            this.ActiveCorrectionFile1 = Path.ChangeExtension(this.configuration.CorrectionFile1, BJJ.A(9074));
            // Path.ChangeExtension appends the extension to a bare name, replaces an existing
            // extension, returns null for a null name and leaves an empty name empty. For example,
            // a stored name grid becomes grid with the BJJ.A(9074) extension.
            this.ActiveCorrectionFile2 = Path.ChangeExtension(this.configuration.CorrectionFile2, BJJ.A(9074));
            this.ActiveCorrectionFile3 = Path.ChangeExtension(this.configuration.CorrectionFile3, BJJ.A(9074));
            this.ActiveCorrectionFile4 = Path.ChangeExtension(this.configuration.CorrectionFile4, BJJ.A(9074));
            this.ActiveLaserFile = Path.ChangeExtension(this.configuration.LaserFile, BJJ.A(9074));
            this.ActiveLensFile = Path.ChangeExtension(this.configuration.LensFile, BJJ.A(9074));
            this.ActiveUserFile = Path.ChangeExtension(this.configuration.UserFile, BJJ.A(9074));
            this.ActivePerformanceFile = Path.ChangeExtension(this.configuration.PerformanceFile, BJJ.A(9074));
            // The scalar settings from here on are copied one to one. ApplyTo writes each one back
            // unchanged.
            this.StartUpJob = this.configuration.StartupJob;
            this.LaserPipelineDelay = this.configuration.LaserPipelineDelay;
            this.GalvoAxisConfig = this.configuration.GalvoAxisConfig;
            this.RtcCompatible = this.configuration.RtcCompatible;

            Boolean currentFlow1, currentFlow2, currentFlow3, currentFlow4, generateException1, generateException2, generateException3, generateException4, deassert;
            // Unpacks the single interlock integer into nine flags. ParseInterlockConfiguration
            // documents the bit positions with a worked value.
            ParseInterlockConfiguration(this.configuration.InterlockConfiguration, out currentFlow1, out currentFlow2, out currentFlow3, out currentFlow4, out generateException1, out generateException2, out generateException3, out generateException4, out deassert);
            this.Int1CurrentFlow = currentFlow1;
            this.Int2CurrentFlow = currentFlow2;
            this.Int3CurrentFlow = currentFlow3;
            this.Int4CurrentFlow = currentFlow4;
            this.Int1GenerateException = generateException1;
            this.Int2GenerateException = generateException2;
            this.Int3GenerateException = generateException3;
            this.Int4GenerateException = generateException4;
            this.DeassertAll = deassert;
            this.MotfCapable = this.configuration.MotfCapable;
            this.MotfEncoderCalibration = this.configuration.MotfEncoderCalibration;
            this.MotfCalibrationGain = this.configuration.MotfCalibrationGain;
            this.MotfModeType = this.configuration.MotfModeType;
            this.MotfDirectionType = this.configuration.MotfDirectionType;
            // These defaults apply when the range-check string is null, empty or does not split
            // into exactly three tokens: disabled, port 0, value 0.
            Boolean hasRangeMode = false;
            Int32 port = 0;
            Int32 value = 0;
            if(!String.IsNullOrEmpty(this.configuration.CmdRangeCheckMode))
            {
                // Both comma and space are separators. A string that puts a comma and a space
                // between fields therefore yields empty tokens and more than three parts, and the
                // defaults above stay.
                ParseRangeCheckMode(this.configuration.CmdRangeCheckMode.Split(new Char[] { ',', ' ' }), ref hasRangeMode, ref port, ref value);
            }
            this.RangeCheckModeEnabled = hasRangeMode;
            // A plain cast with no range check, so port 0 maps to whatever enum member has the
            // value 0.
            this.RangeCheckModePort = (GalvoCommandRangePortType)port;
            this.RangeCheckModeValue = value;
            this.Xy2StatusTiming = this.configuration.StatusTimingXY2;
            this.Xy2AddressingMode = this.configuration.Xy2AddressingMode;
            // ServoConfig packs two settings: bits 0 to 2 hold the interface type and bit 3 holds
            // direct jumps. For example, 13 (binary 1101) gives type 5 with direct jumps on. Bits
            // above 3 are held in no property, so they are gone once ApplyTo rewrites the value.
            this.ServoInterfaceType = (this.configuration.ServoConfig & 7);
            this.EnableDirectJumps = ((this.configuration.ServoConfig & 8) != 0);
            this.CommandGenerationModeType = this.configuration.CommandGenerationModeType;
            // The servo file takes its own extension, BJJ.A(172888). GetFileNameWithoutExtension
            // in ApplyTo removes it again whatever it is.
            this.ActiveServoConfigurationFile = Path.ChangeExtension(this.configuration.ServoFile, BJJ.A(172888));
            // The remaining file names get the same BJJ.A(9074) extension as the correction,
            // laser, lens, user and performance files.
            this.ActiveVectorFile = Path.ChangeExtension(this.configuration.VectorFile, BJJ.A(9074));
            this.ActiveSyncMasterFile = Path.ChangeExtension(this.configuration.SyncMasterFile, BJJ.A(9074));
            this.ActivePolygonConfigurationFile = Path.ChangeExtension(this.configuration.PolygonFile, BJJ.A(9074));
            this.ActiveMotionConfigurationFile = Path.ChangeExtension(this.configuration.MotionFile, BJJ.A(9074));
            this.InitPositionX = this.configuration.InitPositionX;
            this.InitPositionY = this.configuration.InitPositionY;
            this.InitPositionZ = this.configuration.InitPositionZ;
            this.MicroStepMode = this.configuration.MicroStepMode;
            this.IsrGenMode = this.configuration.IsrGenMode;
            // Takes the model's list by reference and replaces the empty list created in the
            // constructor.
            this.ExternalPauseControlledPins = this.configuration.ExternalPauseControlledPins;

            Boolean auxAbortIso, startIso, auxStartIso, auxGpiIso, extauxin, auxBusy, auxReady, auxLasing, auxJobActive, laserStat, auxGpo, extauxout;
            // Unpacks the 16-bit polarity word into twelve flags. Four of the bit positions are
            // not read.
            ParseDigitalIOPolarity(this.configuration.DigitalIOPolarity, out auxAbortIso, out startIso, out auxStartIso, out auxGpiIso, out extauxin, out auxBusy, out auxReady, out auxLasing, out auxJobActive, out laserStat, out auxGpo, out extauxout);
            this.AuxAbortIsoHigh = auxAbortIso;
            this.StartIsoHigh = startIso;
            this.AuxStartIsoHigh = auxStartIso;
            this.AuxGpiIsoHigh = auxGpiIso;
            this.ExtauxinHigh = extauxin;
            this.AuxBusyHigh = auxBusy;
            this.AuxReadyHigh = auxReady;
            this.AuxLasingHigh = auxLasing;
            this.AuxJobActiveHigh = auxJobActive;
            this.LaserStatHigh = laserStat;
            this.AuxGpoHigh = auxGpo;
            this.ExtauxoutHigh = extauxout;
            // From here on the flags, camera offsets and galvo tracking delays are copied
            // unchanged. ApplyTo and Clone carry each of them as well.
            this.SyncMasterEnabled = this.configuration.SyncMasterEnabled; 
            this.EnableZCompensation = this.configuration.EnableZCompensation;
            this.PolygonScanningEnabled = this.configuration.PolygonScanningEnabled;
            this.MotionEnabled = this.configuration.MotionEnabled;
            this.CameraXOffset = this.configuration.CameraXOffset;        
            this.CameraYOffset = this.configuration.CameraYOffset;        
            this.CameraZOffset = this.configuration.CameraZOffset;        
            this.GalvoTrackingDelayX = this.configuration.GalvoTrackingDelayX; 
            this.GalvoTrackingDelayY = this.configuration.GalvoTrackingDelayY;
        }

        public override void UpdateData()
        {
            // Pushes every converted property into the wrapped model. Model members that ApplyTo
            // does not assign keep their current values.
            this.ApplyTo(this.configuration);
        }

        internal override void SaveCopyToDisk(String fileName)
        {
            // Builds a new model so the saved file reflects the current edits while the wrapped
            // model stays untouched. Model members that ApplyTo does not assign keep whatever a
            // new ControllerConfiguration starts with.
            ControllerConfiguration regeneratedConfiguration = new ControllerConfiguration();
            this.ApplyTo(regeneratedConfiguration);
            // The same serialization path as SaveToDisk, but with the regenerated model instead of
            // the wrapped one.
            this.SaveConfiguration(fileName, regeneratedConfiguration);
        }

        internal override void SaveToDisk(String fileName)
        {
            // Saves the wrapped model as it stands. Edits made through these properties are
            // included only if UpdateData ran first.
            this.SaveConfiguration(fileName, this.configuration);
        }

        internal override DeviceConfigurationVM Clone()
        {
            // The copy wraps the same model and services, so UpdateData on the copy writes into
            // the same object as UpdateData on this instance.
            ControllerConfigurationVM copy = new ControllerConfigurationVM(this.configuration, this.editorServices);
            // Copies property values, not model values, so unsaved edits carry over. Calling
            // InitializeVM on the copy would reload from the model and discard them.
            copy.ActiveCorrectionFile1 = this.ActiveCorrectionFile1;
            copy.ActiveCorrectionFile2 = this.ActiveCorrectionFile2;
            copy.ActiveCorrectionFile3 = this.ActiveCorrectionFile3;
            copy.ActiveCorrectionFile4 = this.ActiveCorrectionFile4;
            copy.ActiveLaserFile = this.ActiveLaserFile;
            copy.ActiveLensFile = this.ActiveLensFile;
            copy.ActiveUserFile = this.ActiveUserFile;
            copy.ActivePerformanceFile = this.ActivePerformanceFile;
            copy.StartUpJob = this.StartUpJob;
            copy.LaserPipelineDelay = this.LaserPipelineDelay;
            copy.GalvoAxisConfig = this.GalvoAxisConfig;
            copy.RtcCompatible = this.RtcCompatible;
            copy.CameraXOffset = this.CameraXOffset;        
            copy.CameraYOffset = this.CameraYOffset;        
            copy.CameraZOffset = this.CameraZOffset;        
            copy.GalvoTrackingDelayX = this.GalvoTrackingDelayX; 
            copy.GalvoTrackingDelayY = this.GalvoTrackingDelayY; 
            copy.Int1CurrentFlow = this.Int1CurrentFlow;
            copy.Int2CurrentFlow = this.Int2CurrentFlow;
            copy.Int3CurrentFlow = this.Int3CurrentFlow;
            copy.Int4CurrentFlow = this.Int4CurrentFlow;
            copy.Int1GenerateException = this.Int1GenerateException;
            copy.Int2GenerateException = this.Int2GenerateException;
            copy.Int3GenerateException = this.Int3GenerateException;
            copy.Int4GenerateException = this.Int4GenerateException;
            copy.DeassertAll = this.DeassertAll;
            copy.MotfCapable = this.MotfCapable;
            copy.MotfEncoderCalibration = this.MotfEncoderCalibration;
            copy.MotfCalibrationGain = this.MotfCalibrationGain;
            copy.MotfModeType = this.MotfModeType;
            copy.MotfDirectionType = this.MotfDirectionType;
            Boolean hasRangeMode = false;
            Int32 port = 0;
            Int32 value = 0;
            if(!String.IsNullOrEmpty(this.configuration.CmdRangeCheckMode))
            {
                ParseRangeCheckMode(this.configuration.CmdRangeCheckMode.Split(new Char[] { ',', ' ' }), ref hasRangeMode, ref port, ref value);
            }
            // The copy's range-check settings are taken from this view model's current properties.
            copy.RangeCheckModeEnabled = this.RangeCheckModeEnabled;
            copy.RangeCheckModePort = this.RangeCheckModePort;
            copy.RangeCheckModeValue = this.RangeCheckModeValue;
            copy.Xy2StatusTiming = this.Xy2StatusTiming;
            copy.Xy2AddressingMode = this.Xy2AddressingMode;
            copy.ServoInterfaceType = this.ServoInterfaceType;
            copy.EnableDirectJumps = this.EnableDirectJumps;
            copy.CommandGenerationModeType = this.CommandGenerationModeType;
            copy.ActiveServoConfigurationFile = this.ActiveServoConfigurationFile;
            copy.ActiveVectorFile = this.ActiveVectorFile;
            copy.ActiveSyncMasterFile = this.ActiveSyncMasterFile;
            copy.ActivePolygonConfigurationFile = this.ActivePolygonConfigurationFile;
            copy.ActiveMotionConfigurationFile = this.ActiveMotionConfigurationFile;
            copy.SyncMasterEnabled = this.SyncMasterEnabled;
            copy.EnableZCompensation = this.EnableZCompensation;
            copy.PolygonScanningEnabled = this.PolygonScanningEnabled;
            copy.MotionEnabled = this.MotionEnabled;
            copy.AuxAbortIsoHigh = this.AuxAbortIsoHigh;
            copy.StartIsoHigh = this.StartIsoHigh;
            copy.AuxStartIsoHigh = this.AuxStartIsoHigh;
            copy.AuxGpiIsoHigh = this.AuxGpiIsoHigh;
            copy.ExtauxinHigh = this.ExtauxinHigh;
            copy.AuxBusyHigh = this.AuxBusyHigh;
            copy.AuxReadyHigh = this.AuxReadyHigh;
            copy.AuxLasingHigh = this.AuxLasingHigh;
            copy.AuxJobActiveHigh = this.AuxJobActiveHigh;
            copy.LaserStatHigh = this.LaserStatHigh;
            copy.AuxGpoHigh = this.AuxGpoHigh;
            copy.ExtauxoutHigh = this.ExtauxoutHigh;
            copy.InitPositionX = this.InitPositionX;
            copy.InitPositionY = this.InitPositionY;
            copy.InitPositionZ = this.InitPositionZ;
            copy.MicroStepMode = this.MicroStepMode;
            copy.IsrGenMode = this.IsrGenMode;
            // Shares the same list instance with the source instead of copying its items.
            copy.ExternalPauseControlledPins = this.ExternalPauseControlledPins;
            return copy;
        }

        // Private methods
        private void ApplyTo(ControllerConfiguration target)
        {
            // GetFileNameWithoutExtension removes both the directory and the extension, so
            // dir/grid.ext is stored as grid. A null name stays null and an empty name stays
            // empty.
            target.CorrectionFile1 = Path.GetFileNameWithoutExtension(this.ActiveCorrectionFile1);
            target.CorrectionFile2 = Path.GetFileNameWithoutExtension(this.ActiveCorrectionFile2);
            target.CorrectionFile3 = Path.GetFileNameWithoutExtension(this.ActiveCorrectionFile3);
            target.CorrectionFile4 = Path.GetFileNameWithoutExtension(this.ActiveCorrectionFile4);
            target.LaserFile = Path.GetFileNameWithoutExtension(this.ActiveLaserFile);
            target.LensFile = Path.GetFileNameWithoutExtension(this.ActiveLensFile);
            target.UserFile = Path.GetFileNameWithoutExtension(this.ActiveUserFile);
            target.PerformanceFile = Path.GetFileNameWithoutExtension(this.ActivePerformanceFile);
            // Written back unchanged, matching how InitializeVM read it.
            target.StartupJob = this.StartUpJob;
            target.LaserPipelineDelay = this.LaserPipelineDelay;
            // Repacks ServoConfig as the interface type in bits 0 to 2 plus 8 when direct jumps
            // are on. For example, type 5 with jumps on gives 5 | 8 = 13, which InitializeVM reads
            // back as 5 and true.
            target.ServoConfig = this.ServoInterfaceType | (this.EnableDirectJumps ? 8 : 0);
            target.GalvoAxisConfig = this.GalvoAxisConfig;
            target.RtcCompatible = this.RtcCompatible;
            target.SyncMasterEnabled = this.SyncMasterEnabled;
            target.EnableZCompensation = this.EnableZCompensation;
            target.PolygonScanningEnabled = this.PolygonScanningEnabled;
            target.MotionEnabled = this.MotionEnabled;
            // The float offsets and integer delays go back exactly as held, with no unit
            // conversion.
            target.CameraXOffset = this.CameraXOffset;        
            target.CameraYOffset = this.CameraYOffset;        
            target.CameraZOffset = this.CameraZOffset;        
            target.GalvoTrackingDelayX = this.GalvoTrackingDelayX; 
            target.GalvoTrackingDelayY = this.GalvoTrackingDelayY;
            // Rebuilds the 13-bit interlock word from the nine flags. Bits 4 to 7 are always
            // written as zero, whatever the model held there before.
            target.InterlockConfiguration = this.BuildInterlockConfiguration();
            target.MotfCapable = this.MotfCapable;
            target.MotfEncoderCalibration = this.MotfEncoderCalibration;
            target.MotfCalibrationGain = this.MotfCalibrationGain;
            target.MotfModeType = this.MotfModeType;
            target.MotfDirectionType = this.MotfDirectionType;
            // Produces the three-field range-check string that InitializeVM parses again on the
            // next load.
            target.CmdRangeCheckMode = this.BuildRangeCheckMode();
            target.StatusTimingXY2 = this.Xy2StatusTiming;
            target.Xy2AddressingMode = this.Xy2AddressingMode;
            target.CommandGenerationModeType = this.CommandGenerationModeType;
            // The servo file loses its extension here just like the others, whichever extension
            // InitializeVM gave it.
            target.ServoFile = Path.GetFileNameWithoutExtension(this.ActiveServoConfigurationFile);
            target.VectorFile = Path.GetFileNameWithoutExtension(this.ActiveVectorFile);
            target.SyncMasterFile = Path.GetFileNameWithoutExtension(this.ActiveSyncMasterFile);
            target.PolygonFile = Path.GetFileNameWithoutExtension(this.ActivePolygonConfigurationFile);
            target.MotionFile = Path.GetFileNameWithoutExtension(this.ActiveMotionConfigurationFile);
            // Positions and modes go back as read. The pin list goes back by reference, so a model
            // regenerated in SaveCopyToDisk shares the live list.
            target.InitPositionX = this.InitPositionX;
            target.InitPositionY = this.InitPositionY;
            target.InitPositionZ = this.InitPositionZ;
            target.MicroStepMode = this.MicroStepMode;
            target.IsrGenMode = this.IsrGenMode;
            target.ExternalPauseControlledPins = this.ExternalPauseControlledPins;
            // Rebuilds the polarity word. Bit positions the parser does not read are written as
            // zero.
            target.DigitalIOPolarity = this.BuildDigitalIOPolarity();
        }

        private void SaveConfiguration(String fileName, ControllerConfiguration controllerConfiguration)
        {
            XmlDocument document = new XmlDocument();
            // Setting InnerXml parses the serialized text, and it throws XmlException if that text
            // is not well-formed. In that case nothing reaches KEJ.A.
            document.InnerXml = controllerConfiguration.Serialize(this.editorServices.DeviceType);
            // The file name is passed on exactly as the caller gave it.
            KEJ.A(fileName, document);
        }

        /// <summary>
        /// Reads a model, a port and a value only when there are exactly three tokens. With any
        /// other count, all three ref values keep what the caller passed. This method can only set
        /// enabled to true, never clear it, so callers must start it at false.
        /// </summary>
        private static void ParseRangeCheckMode(String[] parts, ref Boolean enabled, ref Int32 port, ref Int32 value)
        {
            if(parts.Length == 3)
            {
                // If the model is blank, there is no range check mode
                String model = parts[0];
                // An empty model, or one equal to BJJ.A(4688), leaves enabled unchanged. Any other
                // text turns range checking on.
                if(!String.IsNullOrEmpty(model))
                {
                    if(model != BJJ.A(4688))
                    {
                        enabled = true;
                    }
                }
                // A port token that is not an integer in the current culture gives port 0.
                if(!Int32.TryParse(parts[1], out port))
                {
                    port = 0;
                }
                // The value token follows the same rule: text that is not an integer gives 0.
                if(!Int32.TryParse(parts[2], out value))
                {
                    value = 0;
                }
            }
        }

        /// <summary>
        /// Only the character '0' reads as false. '1' and any other character read as true.
        /// </summary>
        private static Boolean BitToBool(Char bit)
        {
            if(bit == '0')
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads flags from the binary digits of interlock, padded to 13 characters, so index 12 is
        /// bit 0 and index 0 is bit 12. For example, 4353 is 1000100000001, which sets currentFlow1
        /// (bit 0), generateException1 (bit 8) and deassert (bit 12), and all other flags are
        /// false. Bits 4 to 7 are not read. The value must lie in 0 to 8191 for padding to give
        /// exactly 13 digits.
        /// </summary>
        private static void ParseInterlockConfiguration(Int32 interlock, out Boolean currentFlow1, out Boolean currentFlow2, out Boolean currentFlow3, out Boolean currentFlow4, out Boolean generateException1, out Boolean generateException2, out Boolean generateException3, out Boolean generateException4, out Boolean deassert)
        {
            String binary = Convert.ToString(interlock, 2);
            // Pads shorter strings with leading zeros. For example, 5 becomes 0000000000101, which
            // sets currentFlow1 and currentFlow3.
            if (binary.Length != 13)
            {
               binary = binary.PadLeft(13, '0');
            }
            // Index 0 of the character array is the most significant digit, so indexes run
            // opposite to bit numbers.
            Char[] chars = binary.ToCharArray();

            // Digital Input Pin Enable
            currentFlow1 = BitToBool(chars[12]);
            // currentFlow2 to currentFlow4 come from bits 1 to 3, i.e. indexes 11 down to 9.
            currentFlow2 = BitToBool(chars[11]);
            currentFlow3 = BitToBool(chars[10]);
            currentFlow4 = BitToBool(chars[9]);

            // Interlock Level Triggered Enabling
            generateException1 = BitToBool(chars[4]);
            // generateException2 to generateException4 come from bits 9 to 11, i.e. indexes 3 down
            // to 1.
            generateException2 = BitToBool(chars[3]);
            generateException3 = BitToBool(chars[2]);
            generateException4 = BitToBool(chars[1]);

            // Exception Interlock Enabling
            deassert = BitToBool(chars[0]);
        }

        /// <summary>
        /// Writes the flags most significant first as a 13-character binary string: deassert,
        /// exception flags 4 to 1, four zeros, then current-flow flags 4 to 1. It then parses that
        /// string in base 2. For example, deassert, generateException1 and currentFlow1 give
        /// 1000100000001, which is 4353 and matches the parser's example. The result is at most
        /// 8191.
        /// </summary>
        private int BuildInterlockConfiguration()
        {
            bool currentFlow1 = this.Int1CurrentFlow;
            bool currentFlow2 = this.Int2CurrentFlow;
            bool currentFlow3 = this.Int3CurrentFlow;
            bool currentFlow4 = this.Int4CurrentFlow;
            bool generateException1 = this.Int1GenerateException;
            bool generateException2 = this.Int2GenerateException;
            bool generateException3 = this.Int3GenerateException;
            bool generateException4 = this.Int4GenerateException;
            bool deassert = this.DeassertAll;
            return (Convert.ToInt32(BoolToBit(deassert) + BoolToBit(generateException4) + BoolToBit(generateException3) + BoolToBit(generateException2) + BoolToBit(generateException1) + BoolToBit(false) + BoolToBit(false) + BoolToBit(false) + BoolToBit(false) + BoolToBit(currentFlow4) + BoolToBit(currentFlow3) + BoolToBit(currentFlow2) + BoolToBit(currentFlow1), 2));
        }

        /// <summary>
        /// Returns "1" or "0" as a one-character string, so the Build methods can build a binary
        /// number by concatenation.
        /// </summary>
        private static String BoolToBit(Boolean value)
        {
            if(value)
            {
                return '1'.ToString();
            }
            return '0'.ToString();
        }

        /// <summary>
        /// Joins model, port and value with BJJ.A(37538). When disabled, the model is BJJ.A(4688),
        /// the text ParseRangeCheckMode treats as disabled, and the port field is BJJ.A(4688)
        /// instead of the number. The value is written in both cases. InitializeVM reads the result
        /// back only if it splits into exactly three tokens on comma or space.
        /// </summary>
        private String BuildRangeCheckMode()
        {
            // Calculate range check model
            String model;  
            if(this.RangeCheckModeEnabled)
            {
                model = BJJ.A(4673);
            }
            else
            {
                model = BJJ.A(4688);
            }
            String port = BJJ.A(4688);
            if(this.RangeCheckModeEnabled)
            {                
                // Invariant culture formats the enum's integer value without culture-specific
                // characters.
                port = ((Int32)this.RangeCheckModePort).ToString(CultureInfo.InvariantCulture);
            }
             
            return model + BJJ.A(37538) + port + BJJ.A(37538) + this.RangeCheckModeValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uses the interlock parser's technique with 16 digits, so index 15 is bit 0. Bits 0 to 5
        /// give auxAbortIso, startIso, auxStartIso, auxGpiIso, extauxin and laserStat. Bits 8 to 11
        /// give auxBusy, auxReady, auxLasing and auxJobActive, and bits 13 and 14 give auxGpo and
        /// extauxout. Bits 6, 7, 12 and 15 are not read. For example, 8449 (0010000100000001) sets
        /// auxAbortIso, auxBusy and auxGpo.
        /// </summary>
        private static void ParseDigitalIOPolarity(UInt32 polarity, out Boolean auxAbortIso, out Boolean startIso, out Boolean auxStartIso, out Boolean auxGpiIso, out Boolean extauxin, out Boolean auxBusy, out Boolean auxReady, out Boolean auxLasing, out Boolean auxJobActive, out Boolean laserStat, out Boolean auxGpo, out Boolean extauxout)
        {
            String binary = Convert.ToString(polarity, 2);
            // Pads shorter strings to 16 digits. Only values up to 65535 come out at exactly 16
            // digits, and the indexes below assume that length.
            if (binary.Length != 16)
            {
               binary = binary.PadLeft(16, '0');
            }
            Char[] chars = binary.ToCharArray();

            auxAbortIso = BitToBool(chars[15]);
            startIso = BitToBool(chars[14]);
            auxStartIso = BitToBool(chars[13]);
            auxGpiIso = BitToBool(chars[12]);
            extauxin = BitToBool(chars[11]);
            // laserStat comes from bit 5, placed after the input-side flags. Indexes 9 and 8 (bits
            // 6 and 7) are skipped.
            laserStat = BitToBool(chars[10]);

            auxBusy = BitToBool(chars[7]);
            auxReady = BitToBool(chars[6]);
            auxLasing = BitToBool(chars[5]);
            auxJobActive = BitToBool(chars[4]);

            // Index 3 (bit 12) is skipped, so auxGpo is bit 13 and extauxout is bit 14.
            auxGpo = BitToBool(chars[2]);
            extauxout = BitToBool(chars[1]);
        }

        /// <summary>
        /// Concatenates 16 digits from bit 15 down to bit 0, with zeros at bits 15, 12, 7 and 6.
        /// These match the parser's positions, so 8449 round-trips to auxAbortIso, auxBusy and
        /// auxGpo. The result is at most 65535.
        /// </summary>
        private UInt32 BuildDigitalIOPolarity()
        {
            bool auxAbortIso = this.AuxAbortIsoHigh;
            bool startIso = this.StartIsoHigh;
            bool auxStartIso = this.AuxStartIsoHigh;
            bool auxGpiIso = this.AuxGpiIsoHigh;
            bool extauxin = this.ExtauxinHigh;
            bool auxBusy = this.AuxBusyHigh;
            bool auxReady = this.AuxReadyHigh;
            bool auxLasing = this.AuxLasingHigh;
            bool auxJobActive = this.AuxJobActiveHigh;
            bool laserStat = this.LaserStatHigh;
            bool auxGpo = this.AuxGpoHigh;
            bool extauxout = this.ExtauxoutHigh;
            return (Convert.ToUInt32(BoolToBit(false) + BoolToBit(extauxout) + BoolToBit(auxGpo) + BoolToBit(false) + BoolToBit(auxJobActive) + BoolToBit(auxLasing) + BoolToBit(auxReady) + BoolToBit(auxBusy) + BoolToBit(false) + BoolToBit(false) + BoolToBit(laserStat) + BoolToBit(extauxin) + BoolToBit(auxGpiIso) + BoolToBit(auxStartIso) + BoolToBit(startIso) + BoolToBit(auxAbortIso), 2));
        }

        /// <summary>
        /// Holds the servo file name with the BJJ.A(172888) extension added by InitializeVM.
        /// ApplyTo keeps only the bare name.
        /// </summary>
        public String ActiveServoConfigurationFile
        {
            get { return this.activeServoConfigurationFile; }
            set { this.activeServoConfigurationFile = value; }
        }

        /// <summary>
        /// The vector, sync master, polygon and motion file names follow the same pattern with the
        /// BJJ.A(9074) extension.
        /// </summary>
        public String ActiveVectorFile
        {
            get { return this.activeVectorFile; }
            set { this.activeVectorFile = value; }
        }

        public String ActiveSyncMasterFile
        {
            get { return this.activeSyncMasterFile; }
            set { this.activeSyncMasterFile = value; }
        }

        /// <summary>
        /// Copied straight to and from the model's InitPositionX with no scaling. Clone copies it
        /// as well.
        /// </summary>
        public Int32 InitPositionX
        {
            get { return this.initPositionX; }
            set { this.initPositionX = value; }
        }

        public Int32 InitPositionY
        {
            get { return this.initPositionY; }
            set { this.initPositionY = value; }
        }

        public Int32 InitPositionZ
        {
            get { return this.initPositionZ; }
            set { this.initPositionZ = value; }
        }

        /// <summary>
        /// The enum is carried across unchanged. No check ties it to the servo or motion settings.
        /// </summary>
        public MicroStepMode MicroStepMode
        {
            get { return this.microStepMode; }
            set { this.microStepMode = value; }
        }

        public ISRGenMode IsrGenMode
        {
            get { return this.isrGenMode; }
            set { this.isrGenMode = value; }
        }

        /// <summary>
        /// Independent of ActiveSyncMasterFile in this class. Each is read and written on its own.
        /// </summary>
        public Boolean SyncMasterEnabled
        {
            get { return this.syncMasterEnabled; }
            set { this.syncMasterEnabled = value; }
        }

        public Boolean EnableZCompensation
        {
            get { return this.enableZCompensation; }
            set { this.enableZCompensation = value; }
        }

        /// <summary>
        /// Single-precision offset copied unchanged by InitializeVM, Clone and ApplyTo. The Y and Z
        /// offsets behave the same way.
        /// </summary>
        public Single CameraXOffset
        {
            get { return this.cameraXOffset; }
            set { this.cameraXOffset = value; }
        }

        public Single CameraYOffset
        {
            get { return this.cameraYOffset; }
            set { this.cameraYOffset = value; }
        }

        public Single CameraZOffset
        {
            get { return this.cameraZOffset; }
            set { this.cameraZOffset = value; }
        }

        public Int32 GalvoTrackingDelayX
        {
            get { return this.galvoTrackingDelayX; }
            set { this.galvoTrackingDelayX = value; }
        }

        public Int32 GalvoTrackingDelayY
        {
            get { return this.galvoTrackingDelayY; }
            set { this.galvoTrackingDelayY = value; }
        }

        /// <summary>
        /// A flag stored apart from ActivePolygonConfigurationFile; neither value changes the other
        /// here.
        /// </summary>
        public Boolean PolygonScanningEnabled
        {
            get { return this.polygonScanningEnabled; }
            set { this.polygonScanningEnabled = value; }
        }

        public String ActivePolygonConfigurationFile
        {
            get { return this.activePolygonConfigurationFile; }
            set { this.activePolygonConfigurationFile = value; }
        }

        /// <summary>
        /// Copied unchanged, like the other enable flags. ActiveMotionConfigurationFile is handled
        /// separately as a file name.
        /// </summary>
        public Boolean MotionEnabled
        {
            get { return this.motionEnabled; }
            set { this.motionEnabled = value; }
        }

        public String ActiveMotionConfigurationFile
        {
            get { return this.activeMotionConfigurationFile; }
            set { this.activeMotionConfigurationFile = value; }
        }
    }
}
