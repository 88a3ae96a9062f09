/*
 * Edits a sync master configuration through flat properties that mirror the nested sections of a
 * SyncMasterConfiguration: stage controller, stage parameters, encoder, synchronization and
 * logging. The constructor keeps the model and editor services. InitializeVM copies model values
 * into the properties, and the private UpdateData copies them back into a given configuration
 * object. XmlData and SaveToDisk serialize the wrapped model, so edits appear there only after
 * UpdateData. SaveCopyToDisk instead saves current values through a fresh object, leaving the
 * model untouched.
 */
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;
using System;
using System.Text;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    /// Overrides the DeviceConfigurationVM members for category, XML, initialize, update, save and
    /// clone, so callers can handle it through that base type.
    /// </summary>
    class SyncMasterConfigurationVM : DeviceConfigurationVM
    {
        #region VMProperties
        /// <summary>
        /// Each property only wraps its field; setting one changes this view model alone, not the
        /// wrapped SyncMasterConfiguration, until UpdateData copies it across.
        /// </summary>
        public Vendor VendorName
        {
            get { return vendorName; }
            set { vendorName = value; }
        }

        public string ModelName
        {
            get { return modelName; }
            set { modelName = value; }
        }

        public string VersionNumber
        {
            get { return versionNumber; }
            set { versionNumber = value; }
        }

        public Protocol ProtocolName
        {
            get { return protocolName; }
            set { protocolName = value; }
        }

        /// <summary>
        /// Kept as free text; nothing in this class checks its format, and UpdateData passes it to
        /// StageControllerConfig.IPAddress unchanged.
        /// </summary>
        public string IPAddress
        {
            get { return iPAddress; }
            set { iPAddress = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Declared as int and loaded from StagePara.OrientationRelativeToSystemInDeg, so it holds
        /// whole numbers only.
        /// </summary>
        public int OrientationRelativeToSystem
        {
            get { return orientationRelativeToSystem; }
            set { orientationRelativeToSystem = value; }
        }

        public float Orthogonality
        {
            get { return orthogonality; }
            set { orthogonality = value; }
        }

        /// <summary>
        /// Named without units but filled from StagePara.XTravelRangeInMm, so it holds millimetres;
        /// the Y range and both home offsets pair with InMm fields the same way.
        /// </summary>
        public float XTravelRange
        {
            get { return xTravelRange; }
            set { xTravelRange = value; }
        }

        public float YTravelRange
        {
            get { return yTravelRange; }
            set { yTravelRange = value; }
        }

        public float XHomeOffFromEndOfTravel
        {
            get { return xHomeOffFromEndOfTravel; }
            set { xHomeOffFromEndOfTravel = value; }
        }

        public float YHomeOffFromEndOfTravel
        {
            get { return yHomeOffFromEndOfTravel; }
            set { yHomeOffFromEndOfTravel = value; }
        }

        public int XAxisID
        {
            get { return xAxisID; }
            set { xAxisID = value; }
        }

        public string XAxisHomeCommand
        {
            get { return xAxisHomeCommand; }
            set { xAxisHomeCommand = value; }
        }

        public string XAxisHomeStatus
        {
            get { return xAxisHomeStatus; }
            set { xAxisHomeStatus = value; }
        }

        public int YAxisID
        {
            get { return yAxisID; }
            set { yAxisID = value; }
        }

        public string YAxisHomeCommand
        {
            get { return yAxisHomeCommand; }
            set { yAxisHomeCommand = value; }
        }

        public string YAxisHomeStatus
        {
            get { return yAxisHomeStatus; }
            set { yAxisHomeStatus = value; }
        }

        public ONOFF XAxisDirSameAsCartesian
        {
            get { return xAxisDirSameAsCartesian; }
            set { xAxisDirSameAsCartesian = value; }
        }

        public ONOFF YAxisDirSameAsCartesian
        {
            get { return yAxisDirSameAsCartesian; }
            set { yAxisDirSameAsCartesian = value; }
        }

        /// <summary>
        /// Loaded from and written to StagePara.TrackingDelayInMs, so the value is in milliseconds.
        /// </summary>
        public float TrackingDelay
        {
            get { return trackingDelay; }
            set { trackingDelay = value; }
        }

        public float XGalvoOriginOffset
        {
            get { return xGalvoOriginOffset; }
            set { xGalvoOriginOffset = value; }
        }

        public float YGalvoOriginOffset
        {
            get { return yGalvoOriginOffset; }
            set { yGalvoOriginOffset = value; }
        }

        public TypeOfEncoder EncoderType
        {
            get { return encoderType; }
            set { encoderType = value; }
        }

        public Interface EncoderInterface
        {
            get { return encoderInterface; }
            set { encoderInterface = value; }
        }

        public float XResolutionInMmPerCount
        {
            get { return xResolutionInMmPerCount; }
            set { xResolutionInMmPerCount = value; }
        }

        public float YResolutionInMmPerCount
        {
            get { return yResolutionInMmPerCount; }
            set { yResolutionInMmPerCount = value; }
        }

        public ONOFF XCountDirectionSameAsMotion
        {
            get { return xCountDirectionSameAsMotion; }
            set { xCountDirectionSameAsMotion = value; }
        }

        public ONOFF YCountDirectionSameAsMotion
        {
            get { return yCountDirectionSameAsMotion; }
            set { yCountDirectionSameAsMotion = value; }
        }

        /// <summary>
        /// Calibration values stay strings both here and in the model fields they map to; no
        /// parsing happens in this class.
        /// </summary>
        public string XCalibrationInMicrons
        {
            get { return xCalibrationInMicrons; }
            set { xCalibrationInMicrons = value; }
        }

        public string YCalibrationInMicrons
        {
            get { return yCalibrationInMicrons; }
            set { yCalibrationInMicrons = value; }
        }

        public float StagePosUpdateIntervalInMs
        {
            get { return stagePosUpdateIntervalInMs; }
            set { stagePosUpdateIntervalInMs = value; }
        }

        public ONOFF WaitForStage
        {
            get { return waitForStage; }
            set { waitForStage = value; }
        }

        public float LPFCoeff
        {
            get { return lPFCoeff; }
            set { lPFCoeff = value; }
        }

        public ONOFF LimitVectorSize
        {
            get { return limitVectorSize; }
            set { limitVectorSize = value; }
        }

        /// <summary>
        /// Unsigned, so a negative percentage cannot be stored; nothing here rejects values above
        /// 100.
        /// </summary>
        public uint VectorSizeInPercentageOfFOV
        {
            get { return vectorSizeInPercentageOfFOV; }
            set { vectorSizeInPercentageOfFOV = value; }
        }

        public ONOFF LoggingEnabled
        {
            get { return loggingEnabled; }
            set { loggingEnabled = value; }
        }

        public string LogFileName
        {
            get { return logFileName; }
            set { logFileName = value; }
        }

        public float RollOverSizeInMB
        {
            get { return rollOverSizeInMB; }
            set { rollOverSizeInMB = value; }
        }

        #endregion

        #region PrivateFields

        /// <summary>
        /// The configuration this view model edits; the caller's reference is kept, so UpdateData
        /// and SaveToDisk change and write that same object.
        /// </summary>
        private WelveVex.ScanDevice.EC1000.DeviceConfigClasses.
                    SyncMasterConfiguration syncMasterConfig;

        /// <summary>
        /// Supplies DeviceType to Serialize, for both XmlData and the files written by SaveToDisk.
        /// </summary>
        private IDevicePropertyPageEditorServices devicePropertyPageEditorServices;

        private Vendor vendorName;
        /// <summary>
        /// Starts as ETHERCAT until InitializeVM replaces it with the model's protocol.
        /// </summary>
        public Protocol protocolName = Protocol.ETHERCAT;
        /// <summary>
        /// These defaults only matter before InitializeVM, which overwrites every field from the
        /// model.
        /// </summary>
        private string modelName = "";
        private string versionNumber = "";
        private int port;
        private string xAxisHomeCommand = "";
        private string xAxisHomeStatus = "";
        private string iPAddress = "";
        private string yAxisHomeCommand = "";
        private string yAxisHomeStatus = "";

        private int orientationRelativeToSystem;
        private float orthogonality;
        private float xTravelRange;
        private float yTravelRange;
        private float xHomeOffFromEndOfTravel;
        private float yHomeOffFromEndOfTravel;
        private int xAxisID;
        private int yAxisID;

        /// <summary>
        /// ONOFF flags start as ONOFF.False until InitializeVM loads the model's values.
        /// </summary>
        private ONOFF xAxisDirSameAsCartesian = ONOFF.False;
        private ONOFF yAxisDirSameAsCartesian = ONOFF.False;
        private float trackingDelay;
        private float xGalvoOriginOffset;
        private float yGalvoOriginOffset;

        /// <summary>
        /// Encoder type starts as ABSOLUTE; encoderInterface and the numeric encoder fields start
        /// at their zero values.
        /// </summary>
        private TypeOfEncoder encoderType = TypeOfEncoder.ABSOLUTE;
        private Interface encoderInterface;
        private float xResolutionInMmPerCount;
        private float yResolutionInMmPerCount;
        private ONOFF xCountDirectionSameAsMotion = ONOFF.False;
        private ONOFF yCountDirectionSameAsMotion = ONOFF.False;
        private string xCalibrationInMicrons = "";
        private string yCalibrationInMicrons = "";

        private float stagePosUpdateIntervalInMs;
        private ONOFF waitForStage = ONOFF.False;
        private float lPFCoeff;
        private ONOFF limitVectorSize = ONOFF.False;
        private uint vectorSizeInPercentageOfFOV;

        private ONOFF loggingEnabled = ONOFF.False;
        private string logFileName = "";
        private float rollOverSizeInMB;


        #endregion

        #region Constructors

        /// <summary>
        /// Stores both references without copying any values, so the properties keep their field
        /// defaults until InitializeVM is called. Neither argument is checked for null; a null
        /// surfaces later, when a member dereferences it.
        /// </summary>
        public SyncMasterConfigurationVM(SyncMasterConfiguration syncMasterConfiguration,
                                        IDevicePropertyPageEditorServices devicePropertyPageEditorServices)
        {
            syncMasterConfig = syncMasterConfiguration;
            this.devicePropertyPageEditorServices = devicePropertyPageEditorServices;
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Serializes the wrapped model, not the properties, so uncommitted edits appear only after
        /// UpdateData. The output also depends on the editor services' DeviceType at the time of
        /// reading.
        /// </summary>
        public override string XmlData => syncMasterConfig.Serialize(devicePropertyPageEditorServices.DeviceType);

        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                // Fixed tag that lets code holding a DeviceConfigurationVM tell which kind of
                // configuration this is.
                return ConfigurationCategory.SyncMasterConfiguration;
            }
        }

        /// <summary>
        /// Copies every setting from the model's five sections into the properties, and each
        /// section must be non-null or the read throws. Calling it again discards any edits made
        /// since the last UpdateData.
        /// </summary>
        public override void InitializeVM()
        {
            VendorName = syncMasterConfig.StageControllerConfig.Vendor;

            ModelName = syncMasterConfig.StageControllerConfig.Model;

            VersionNumber = syncMasterConfig.StageControllerConfig.Version;

            ProtocolName = syncMasterConfig.StageControllerConfig.Protocol;

            IPAddress = syncMasterConfig.StageControllerConfig.IPAddress;

            Port = syncMasterConfig.StageControllerConfig.Port;

            // Names differ between the layers: XTravelRange reads XTravelRangeInMm and
            // XHomeOffFromEndOfTravel reads XHomeOffSetInMm. A new setting must be mapped here, in
            // UpdateData and in Clone.
            XTravelRange = syncMasterConfig.StagePara.XTravelRangeInMm;

            YTravelRange = syncMasterConfig.StagePara.YTravelRangeInMm;

            XHomeOffFromEndOfTravel = syncMasterConfig.StagePara.XHomeOffSetInMm;

            YHomeOffFromEndOfTravel = syncMasterConfig.StagePara.YHomeOffSetInMm;

            XAxisID = syncMasterConfig.StagePara.XAxisID;

            XAxisHomeCommand = syncMasterConfig.StagePara.XAxisHomeCommand;

            XAxisHomeStatus = syncMasterConfig.StagePara.XAxisHomeStatus;

            YAxisID = syncMasterConfig.StagePara.YAxisID;

            YAxisHomeCommand = syncMasterConfig.StagePara.YAxisHomeCommand;

            YAxisHomeStatus = syncMasterConfig.StagePara.YAxisHomeStatus;

            TrackingDelay = syncMasterConfig.StagePara.TrackingDelayInMs;

            XGalvoOriginOffset = syncMasterConfig.StagePara.XGalvoOriginOffsetInMm;

            YGalvoOriginOffset = syncMasterConfig.StagePara.YGalvoOriginOffsetInMm;

            OrientationRelativeToSystem = syncMasterConfig.StagePara.OrientationRelativeToSystemInDeg;

            Orthogonality = syncMasterConfig.StagePara.Orthogonality;

            XAxisDirSameAsCartesian = syncMasterConfig.StagePara.XAxisDirSameAsCartesian;

            YAxisDirSameAsCartesian = syncMasterConfig.StagePara.YAxisDirSameAsCartesian;

            // Encoder, synchronization and logging values use the same names on both sides, except
            // LoggingEnabled, which maps to Logging.Enabled.
            EncoderType = syncMasterConfig.Encoder.EncoderType;

            EncoderInterface = syncMasterConfig.Encoder.EncoderInterface;

            XResolutionInMmPerCount = syncMasterConfig.Encoder.XResolutionInMmPerCount;

            YResolutionInMmPerCount = syncMasterConfig.Encoder.YResolutionInMmPerCount;

            XCountDirectionSameAsMotion = syncMasterConfig.Encoder.XCountDirectionSameAsMotion;

            YCountDirectionSameAsMotion = syncMasterConfig.Encoder.YCountDirectionSameAsMotion;

            XCalibrationInMicrons = syncMasterConfig.Encoder.XCalibrationInMicrons;

            YCalibrationInMicrons = syncMasterConfig.Encoder.YCalibrationInMicrons;

            StagePosUpdateIntervalInMs = syncMasterConfig.Synchronization.StagePosUpdateIntervalInMs;

            WaitForStage = syncMasterConfig.Synchronization.WaitForStage;

            LPFCoeff = syncMasterConfig.Synchronization.LPFCoeff;

            LimitVectorSize = syncMasterConfig.Synchronization.LimitVectorSize;

            VectorSizeInPercentageOfFOV = syncMasterConfig.Synchronization.VectorSizeInPercentageOfFOV;

            LoggingEnabled = syncMasterConfig.Logging.Enabled;

            LogFileName = syncMasterConfig.Logging.LogFileName;

            RollOverSizeInMB = syncMasterConfig.Logging.RollOverSizeInMB;

        }

        /// <summary>
        /// Commits the edited properties into the wrapped model, which is the object that XmlData
        /// and SaveToDisk read.
        /// </summary>
        public override void UpdateData()
        {
            UpdateData(syncMasterConfig);
        }

        /// <summary>
        /// Writes the current property values into a new SyncMasterConfiguration and saves that, so
        /// the file holds uncommitted edits while the wrapped model keeps its old values.
        /// UpdateData dereferences the five sections of the new object, so its constructor has to
        /// create them.
        /// </summary>
        internal override void SaveCopyToDisk(string fileName)
        {
            WelveVex.ScanDevice.EC1000.DeviceConfigClasses.SyncMasterConfiguration savingSMConfigData = new SyncMasterConfiguration();
            UpdateData(savingSMConfigData);
            SaveToDisk(fileName, savingSMConfigData);
        }

        /// <summary>
        /// Saves the wrapped model as it stands; edits made since the last UpdateData do not reach
        /// the file.
        /// </summary>
        internal override void SaveToDisk(string fileName)
        {
            SaveToDisk(fileName, syncMasterConfig);
        }

        /// <summary>
        /// Builds a new view model around the same model and services references, then copies each
        /// property through the initializer. Both instances share one SyncMasterConfiguration, so
        /// UpdateData on either writes into the same object.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            return new SyncMasterConfigurationVM(this.syncMasterConfig,
                                   this.devicePropertyPageEditorServices)
            {
                VendorName = this.VendorName,
                ModelName = this.ModelName,
                VersionNumber = this.VersionNumber,
                ProtocolName = this.ProtocolName,
                IPAddress = this.IPAddress,
                Port = this.Port,
                XTravelRange = this.XTravelRange,
                YTravelRange = this.YTravelRange,
                XHomeOffFromEndOfTravel = this.XHomeOffFromEndOfTravel,
                YHomeOffFromEndOfTravel = this.YHomeOffFromEndOfTravel,
                TrackingDelay = this.TrackingDelay,
                XGalvoOriginOffset = this.XGalvoOriginOffset,
                YGalvoOriginOffset = this.YGalvoOriginOffset,
                OrientationRelativeToSystem = this.OrientationRelativeToSystem,
                Orthogonality = this.Orthogonality,
                XAxisID = this.XAxisID,
                XAxisHomeCommand = this.XAxisHomeCommand,
                XAxisHomeStatus = this.XAxisHomeStatus,
                XAxisDirSameAsCartesian = this.XAxisDirSameAsCartesian,
                YAxisID = this.YAxisID,
                YAxisHomeCommand = this.YAxisHomeCommand,
                YAxisHomeStatus = this.YAxisHomeStatus,
                YAxisDirSameAsCartesian = this.YAxisDirSameAsCartesian,
                EncoderType = this.EncoderType,
                EncoderInterface = this.EncoderInterface,
                XResolutionInMmPerCount = this.XResolutionInMmPerCount,
                YResolutionInMmPerCount = this.YResolutionInMmPerCount,
                XCountDirectionSameAsMotion = this.XCountDirectionSameAsMotion,
                YCountDirectionSameAsMotion = this.YCountDirectionSameAsMotion,
                XCalibrationInMicrons = this.XCalibrationInMicrons,
                YCalibrationInMicrons = this.YCalibrationInMicrons,
                StagePosUpdateIntervalInMs = this.StagePosUpdateIntervalInMs,
                WaitForStage = this.WaitForStage,
                LPFCoeff = this.LPFCoeff,
                LimitVectorSize = this.LimitVectorSize,
                VectorSizeInPercentageOfFOV = this.VectorSizeInPercentageOfFOV,
                LoggingEnabled = this.LoggingEnabled,
                LogFileName = this.LogFileName,
                RollOverSizeInMB = this.RollOverSizeInMB
            };
        }
        #endregion

        #region PrivateMethods

        /// <summary>
        /// Inverse of InitializeVM: pushes each property into the matching field of the given
        /// object's sections. The target may be the wrapped model or a fresh copy made by
        /// SaveCopyToDisk.
        /// </summary>
        private void UpdateData(SyncMasterConfiguration sMConfig)
        {
            sMConfig.StageControllerConfig.Vendor = this.VendorName;
            sMConfig.StageControllerConfig.Model = this.ModelName;
            sMConfig.StageControllerConfig.Version = this.VersionNumber;
            sMConfig.StageControllerConfig.Protocol = this.ProtocolName;
            sMConfig.StageControllerConfig.IPAddress = this.IPAddress;
            sMConfig.StageControllerConfig.Port = this.Port;
            sMConfig.StagePara.XTravelRangeInMm = this.XTravelRange;
            sMConfig.StagePara.YTravelRangeInMm = this.YTravelRange;
            sMConfig.StagePara.XHomeOffSetInMm = this.XHomeOffFromEndOfTravel;
            sMConfig.StagePara.YHomeOffSetInMm = this.YHomeOffFromEndOfTravel;
            sMConfig.StagePara.XAxisID = this.XAxisID;
            sMConfig.StagePara.XAxisHomeCommand = this.XAxisHomeCommand;
            sMConfig.StagePara.XAxisHomeStatus = this.XAxisHomeStatus;
            sMConfig.StagePara.YAxisID = this.YAxisID;
            sMConfig.StagePara.YAxisHomeCommand = this.YAxisHomeCommand;
            sMConfig.StagePara.YAxisHomeStatus = this.YAxisHomeStatus;
            sMConfig.StagePara.TrackingDelayInMs = this.TrackingDelay;
            sMConfig.StagePara.XGalvoOriginOffsetInMm = this.XGalvoOriginOffset;
            sMConfig.StagePara.YGalvoOriginOffsetInMm = this.YGalvoOriginOffset;
            sMConfig.StagePara.OrientationRelativeToSystemInDeg = this.OrientationRelativeToSystem;
            sMConfig.StagePara.Orthogonality = this.Orthogonality;
            sMConfig.StagePara.XAxisDirSameAsCartesian = this.XAxisDirSameAsCartesian;
            sMConfig.StagePara.YAxisDirSameAsCartesian = this.YAxisDirSameAsCartesian;

            sMConfig.Encoder.EncoderType = this.EncoderType;
            sMConfig.Encoder.EncoderInterface = this.EncoderInterface;
            sMConfig.Encoder.XResolutionInMmPerCount = this.XResolutionInMmPerCount;
            sMConfig.Encoder.YResolutionInMmPerCount = this.YResolutionInMmPerCount;
            sMConfig.Encoder.XCountDirectionSameAsMotion = this.XCountDirectionSameAsMotion;
            sMConfig.Encoder.YCountDirectionSameAsMotion = this.YCountDirectionSameAsMotion;
            sMConfig.Encoder.XCalibrationInMicrons = this.XCalibrationInMicrons;
            sMConfig.Encoder.YCalibrationInMicrons = this.YCalibrationInMicrons;

            sMConfig.Synchronization.StagePosUpdateIntervalInMs = this.StagePosUpdateIntervalInMs;
            sMConfig.Synchronization.WaitForStage = this.WaitForStage;
            sMConfig.Synchronization.LPFCoeff = this.LPFCoeff;
            sMConfig.Synchronization.LimitVectorSize = this.LimitVectorSize;
            sMConfig.Synchronization.VectorSizeInPercentageOfFOV = this.VectorSizeInPercentageOfFOV;

            sMConfig.Logging.Enabled = this.LoggingEnabled;
            sMConfig.Logging.LogFileName = this.LogFileName;
            sMConfig.Logging.RollOverSizeInMB = this.RollOverSizeInMB;
        }

        /// <summary>
        /// Serializes the given object for the current DeviceType, parses the result into an
        /// XmlDocument and hands that to TextFieldValidator.WriteXmlDocToFile. Setting InnerXml
        /// parses the string, so malformed output throws XmlException before the write is
        /// attempted.
        /// </summary>
        private void SaveToDisk(string fileName,
                                SyncMasterConfiguration savingSMConfigData)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = savingSMConfigData.Serialize(devicePropertyPageEditorServices.DeviceType);
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlDoc);
        }

        #endregion
    }
}
