/*
 * Lets the sync-master settings of a QIJ configuration be edited through a view-model that keeps
 * its own copy of each value. InitializeVM pulls every value out of the shared configuration into
 * private fields, edits change only those fields, and UpdateData pushes them back through CopyTo.
 * XmlData and SaveToDisk serialise the shared configuration as last applied, while SaveCopyToDisk
 * fills a fresh QIJ from the current fields and serialises that instead. Clone copies the field
 * values but keeps the same configuration and editor-services references, so every copy applies
 * into one object. Call InitializeVM before reading the properties; until then they hold the
 * declared defaults.
 */
using System.Xml;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
namespace A
{
    /// <summary>
    /// Overrides DeviceConfigurationVM's XmlData, ConfigurationCategory, InitializeVM, UpdateData,
    /// SaveToDisk, SaveCopyToDisk and Clone. Its 39 settings properties are all plain field
    /// wrappers with no validation and no change notification.
    /// </summary>
    internal class SyncMasterSettingsVM : DeviceConfigurationVM
    {
        /// <summary>
        /// Shared configuration object that InitializeVM reads from and UpdateData writes to;
        /// copies made by Clone share this same instance.
        /// </summary>
        private QIJ _configuration;
        /// <summary>
        /// Read only for DeviceType, which both XmlData and Save pass to QIJ's A method to produce
        /// the XML text.
        /// </summary>
        private IDevicePropertyPageEditorServices _editorServices;
        private Vendor _vendorName;
        /// <summary>
        /// Public field behind ProtocolName, starting at ETHERCAT. Code can write it directly
        /// without the property, and CopyTo still copies whatever it holds because it reads through
        /// ProtocolName.
        /// </summary>
        public Protocol protocolName = Protocol.ETHERCAT;
        /// <summary>
        /// String fields start as empty strings, so before InitializeVM runs their properties
        /// return "" rather than null.
        /// </summary>
        private string _modelName = "";
        private string _versionNumber = "";
        private string _xAxisHomeCommand = "";
        private string _xAxisHomeStatus = "";
        /// <summary>
        /// Numeric fields start at 0 and stay there until InitializeVM copies the stored values in.
        /// </summary>
        private int _port;
        private int _orientationRelativeToSystem;
        private float _orthogonality;
        private float _xTravelRange;
        private float _yTravelRange;
        private float _xHomeOffFromEndOfTravel;
        private float _yHomeOffFromEndOfTravel;
        private int _xAxisId;
        private int _yAxisId;
        private string _ipAddress = "";
        private string _yAxisHomeCommand = "";
        private string _yAxisHomeStatus = "";
        private string _xCalibrationInMicrons = "";
        private string _yCalibrationInMicrons = "";
        private string _logFileName = "";
        private float _trackingDelay;
        private float _xGalvoOriginOffset;
        private float _yGalvoOriginOffset;
        /// <summary>
        /// ONOFF settings start at False and the encoder type at ABSOLUTE. InitializeVM replaces
        /// these, so they only show on a view-model that has not been initialised.
        /// </summary>
        private ONOFF _xAxisDirSameAsCartesian = ONOFF.False;
        private ONOFF _yAxisDirSameAsCartesian = ONOFF.False;
        private TypeOfEncoder _encoderType = TypeOfEncoder.ABSOLUTE;
        private Interface _encoderInterface;
        private float _xResolutionInMmPerCount;
        private float _yResolutionInMmPerCount;
        private ONOFF _xCountDirectionSameAsMotion = ONOFF.False;
        private ONOFF _yCountDirectionSameAsMotion = ONOFF.False;
        private ONOFF _waitForStage = ONOFF.False;
        private float _stagePosUpdateIntervalInMs;
        private float _lpfCoeff;
        private ONOFF _limitVectorSize = ONOFF.False;
        /// <summary>
        /// Unsigned, so a negative percentage cannot be held; no upper limit is enforced here.
        /// </summary>
        private uint _vectorSizeInPercentageOfFOV;
        private ONOFF _loggingEnabled = ONOFF.False;
        private float _rollOverSizeInMB;
        /// <summary>
        /// Stores both references without reading them and without null checks. A null
        /// configuration fails only once InitializeVM, UpdateData, XmlData or SaveToDisk use it;
        /// null editor services fail once XmlData or either save method does.
        /// </summary>
        public SyncMasterSettingsVM(QIJ configuration, IDevicePropertyPageEditorServices editorServices)
        {
            _configuration = configuration;
            _editorServices = editorServices;
        }
        public Vendor VendorName
        {
            get
            {
                return _vendorName;
            }
            set
            {
                _vendorName = value;
            }
        }
        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                _modelName = value;
            }
        }
        public string VersionNumber
        {
            get
            {
                return _versionNumber;
            }
            set
            {
                _versionNumber = value;
            }
        }
        /// <summary>
        /// Wraps the public protocolName field rather than a private one.
        /// </summary>
        public Protocol ProtocolName
        {
            get
            {
                return protocolName;
            }
            set
            {
                protocolName = value;
            }
        }
        /// <summary>
        /// Held as a plain string; no address format is checked before it is copied into the
        /// configuration.
        /// </summary>
        public string IPAddress
        {
            get
            {
                return _ipAddress;
            }
            set
            {
                _ipAddress = value;
            }
        }
        /// <summary>
        /// Any int is accepted, including values outside the 0 to 65535 port range.
        /// </summary>
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }
        public int OrientationRelativeToSystem
        {
            get
            {
                return _orientationRelativeToSystem;
            }
            set
            {
                _orientationRelativeToSystem = value;
            }
        }
        public float Orthogonality
        {
            get
            {
                return _orthogonality;
            }
            set
            {
                _orthogonality = value;
            }
        }
        public float XTravelRange
        {
            get
            {
                return _xTravelRange;
            }
            set
            {
                _xTravelRange = value;
            }
        }
        public float YTravelRange
        {
            get
            {
                return _yTravelRange;
            }
            set
            {
                _yTravelRange = value;
            }
        }
        public float XHomeOffFromEndOfTravel
        {
            get
            {
                return _xHomeOffFromEndOfTravel;
            }
            set
            {
                _xHomeOffFromEndOfTravel = value;
            }
        }
        public float YHomeOffFromEndOfTravel
        {
            get
            {
                return _yHomeOffFromEndOfTravel;
            }
            set
            {
                _yHomeOffFromEndOfTravel = value;
            }
        }
        public int XAxisID
        {
            get
            {
                return _xAxisId;
            }
            set
            {
                _xAxisId = value;
            }
        }
        public string XAxisHomeCommand
        {
            get
            {
                return _xAxisHomeCommand;
            }
            set
            {
                _xAxisHomeCommand = value;
            }
        }
        public string XAxisHomeStatus
        {
            get
            {
                return _xAxisHomeStatus;
            }
            set
            {
                _xAxisHomeStatus = value;
            }
        }
        public int YAxisID
        {
            get
            {
                return _yAxisId;
            }
            set
            {
                _yAxisId = value;
            }
        }
        public string YAxisHomeCommand
        {
            get
            {
                return _yAxisHomeCommand;
            }
            set
            {
                _yAxisHomeCommand = value;
            }
        }
        public string YAxisHomeStatus
        {
            get
            {
                return _yAxisHomeStatus;
            }
            set
            {
                _yAxisHomeStatus = value;
            }
        }
        public ONOFF XAxisDirSameAsCartesian
        {
            get
            {
                return _xAxisDirSameAsCartesian;
            }
            set
            {
                _xAxisDirSameAsCartesian = value;
            }
        }
        public ONOFF YAxisDirSameAsCartesian
        {
            get
            {
                return _yAxisDirSameAsCartesian;
            }
            set
            {
                _yAxisDirSameAsCartesian = value;
            }
        }
        public float TrackingDelay
        {
            get
            {
                return _trackingDelay;
            }
            set
            {
                _trackingDelay = value;
            }
        }
        public float XGalvoOriginOffset
        {
            get
            {
                return _xGalvoOriginOffset;
            }
            set
            {
                _xGalvoOriginOffset = value;
            }
        }
        public float YGalvoOriginOffset
        {
            get
            {
                return _yGalvoOriginOffset;
            }
            set
            {
                _yGalvoOriginOffset = value;
            }
        }
        public TypeOfEncoder EncoderType
        {
            get
            {
                return _encoderType;
            }
            set
            {
                _encoderType = value;
            }
        }
        public Interface EncoderInterface
        {
            get
            {
                return _encoderInterface;
            }
            set
            {
                _encoderInterface = value;
            }
        }
        public float XResolutionInMmPerCount
        {
            get
            {
                return _xResolutionInMmPerCount;
            }
            set
            {
                _xResolutionInMmPerCount = value;
            }
        }
        public float YResolutionInMmPerCount
        {
            get
            {
                return _yResolutionInMmPerCount;
            }
            set
            {
                _yResolutionInMmPerCount = value;
            }
        }
        public ONOFF XCountDirectionSameAsMotion
        {
            get
            {
                return _xCountDirectionSameAsMotion;
            }
            set
            {
                _xCountDirectionSameAsMotion = value;
            }
        }
        public ONOFF YCountDirectionSameAsMotion
        {
            get
            {
                return _yCountDirectionSameAsMotion;
            }
            set
            {
                _yCountDirectionSameAsMotion = value;
            }
        }
        /// <summary>
        /// Calibration values for both axes are held as text and passed to the configuration
        /// unparsed, so no numeric check happens here.
        /// </summary>
        public string XCalibrationInMicrons
        {
            get
            {
                return _xCalibrationInMicrons;
            }
            set
            {
                _xCalibrationInMicrons = value;
            }
        }
        public string YCalibrationInMicrons
        {
            get
            {
                return _yCalibrationInMicrons;
            }
            set
            {
                _yCalibrationInMicrons = value;
            }
        }
        public float StagePosUpdateIntervalInMs
        {
            get
            {
                return _stagePosUpdateIntervalInMs;
            }
            set
            {
                _stagePosUpdateIntervalInMs = value;
            }
        }
        public ONOFF WaitForStage
        {
            get
            {
                return _waitForStage;
            }
            set
            {
                _waitForStage = value;
            }
        }
        /// <summary>
        /// Any float is accepted; no range check is made on the coefficient.
        /// </summary>
        public float LPFCoeff
        {
            get
            {
                return _lpfCoeff;
            }
            set
            {
                _lpfCoeff = value;
            }
        }
        public ONOFF LimitVectorSize
        {
            get
            {
                return _limitVectorSize;
            }
            set
            {
                _limitVectorSize = value;
            }
        }
        public uint VectorSizeInPercentageOfFOV
        {
            get
            {
                return _vectorSizeInPercentageOfFOV;
            }
            set
            {
                _vectorSizeInPercentageOfFOV = value;
            }
        }
        public ONOFF LoggingEnabled
        {
            get
            {
                return _loggingEnabled;
            }
            set
            {
                _loggingEnabled = value;
            }
        }
        /// <summary>
        /// Kept and written back whether or not LoggingEnabled is True; the two settings are not
        /// tied together here.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return _logFileName;
            }
            set
            {
                _logFileName = value;
            }
        }
        public float RollOverSizeInMB
        {
            get
            {
                return _rollOverSizeInMB;
            }
            set
            {
                _rollOverSizeInMB = value;
            }
        }
        /// <summary>
        /// Rebuilt on each read from the shared configuration, so edits held only in this
        /// view-model appear only after UpdateData has copied them in.
        /// </summary>
        public override string XmlData
        {
            get
            {
                return _configuration.A(_editorServices.DeviceType);
            }
        }
        /// <summary>
        /// Always SyncMasterConfiguration, whatever the held configuration contains.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                return ConfigurationCategory.SyncMasterConfiguration;
            }
        }
        /// <summary>
        /// Overwrites all 39 fields with the configuration's current values, discarding unapplied
        /// edits. Each read here pairs with a write to the same member in CopyTo, so a field added
        /// here must also be added there and to Clone.
        /// </summary>
        public override void InitializeVM()
        {
            VendorName = _configuration.A.A;
            ModelName = _configuration.A.A;
            VersionNumber = _configuration.A.B;
            ProtocolName = _configuration.A.A;
            IPAddress = _configuration.A.C;
            Port = _configuration.A.A;
            XTravelRange = _configuration.A.B;
            YTravelRange = _configuration.A.C;
            XHomeOffFromEndOfTravel = _configuration.A.D;
            YHomeOffFromEndOfTravel = _configuration.A.E;
            XAxisID = _configuration.A.B;
            XAxisHomeCommand = _configuration.A.A;
            XAxisHomeStatus = _configuration.A.B;
            YAxisID = _configuration.A.C;
            YAxisHomeCommand = _configuration.A.C;
            YAxisHomeStatus = _configuration.A.D;
            TrackingDelay = _configuration.A.F;
            XGalvoOriginOffset = _configuration.A.G;
            YGalvoOriginOffset = _configuration.A.H;
            OrientationRelativeToSystem = _configuration.A.A;
            Orthogonality = _configuration.A.A;
            XAxisDirSameAsCartesian = _configuration.A.A;
            YAxisDirSameAsCartesian = _configuration.A.B;
            EncoderType = _configuration.A.A;
            EncoderInterface = _configuration.A.A;
            XResolutionInMmPerCount = _configuration.A.A;
            YResolutionInMmPerCount = _configuration.A.B;
            XCountDirectionSameAsMotion = _configuration.A.A;
            YCountDirectionSameAsMotion = _configuration.A.B;
            XCalibrationInMicrons = _configuration.A.A;
            YCalibrationInMicrons = _configuration.A.B;
            StagePosUpdateIntervalInMs = _configuration.A.A;
            WaitForStage = _configuration.A.A;
            LPFCoeff = _configuration.A.B;
            LimitVectorSize = _configuration.A.B;
            VectorSizeInPercentageOfFOV = _configuration.A.A;
            LoggingEnabled = _configuration.A.A;
            LogFileName = _configuration.A.A;
            RollOverSizeInMB = _configuration.A.A;
        }
        /// <summary>
        /// Writes the edited fields back into the shared configuration, which XmlData and SaveToDisk then
        /// reflect.
        /// </summary>
        public override void UpdateData()
        {
            // Since Clone shares _configuration, this also changes what every clone's XmlData and
            // SaveToDisk produce.
            CopyTo(_configuration);
        }
        /// <summary>
        /// Saves the current field values, applied or not, without touching the shared
        /// configuration. A fresh QIJ receives them through CopyTo and only that object is
        /// serialised, so any QIJ member that CopyTo does not set keeps whatever a new QIJ starts
        /// with.
        /// </summary>
        internal override void SaveCopyToDisk(string path)
        {
            QIJ configuration = new QIJ();
            CopyTo(configuration);
            Save(path, configuration);
        }
        /// <summary>
        /// Serialises the shared configuration as it stands, so pending edits are left out unless
        /// UpdateData ran first.
        /// </summary>
        internal override void SaveToDisk(string path)
        {
            Save(path, _configuration);
        }
        /// <summary>
        /// The copy has its own field values but the same _configuration and _editorServices
        /// references, so UpdateData on either the original or the copy overwrites what the other
        /// last applied.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            // Every editable field, including both home offsets, is copied by this initialiser.
            return new SyncMasterSettingsVM(_configuration, _editorServices)
            {
                VendorName = VendorName,
                ModelName = ModelName,
                VersionNumber = VersionNumber,
                ProtocolName = ProtocolName,
                IPAddress = IPAddress,
                Port = Port,
                XTravelRange = XTravelRange,
                YTravelRange = YTravelRange,
                XHomeOffFromEndOfTravel = XHomeOffFromEndOfTravel,
                YHomeOffFromEndOfTravel = YHomeOffFromEndOfTravel,
                TrackingDelay = TrackingDelay,
                XGalvoOriginOffset = XGalvoOriginOffset,
                YGalvoOriginOffset = YGalvoOriginOffset,
                OrientationRelativeToSystem = OrientationRelativeToSystem,
                Orthogonality = Orthogonality,
                XAxisID = XAxisID,
                XAxisHomeCommand = XAxisHomeCommand,
                XAxisHomeStatus = XAxisHomeStatus,
                XAxisDirSameAsCartesian = XAxisDirSameAsCartesian,
                YAxisID = YAxisID,
                YAxisHomeCommand = YAxisHomeCommand,
                YAxisHomeStatus = YAxisHomeStatus,
                YAxisDirSameAsCartesian = YAxisDirSameAsCartesian,
                EncoderType = EncoderType,
                EncoderInterface = EncoderInterface,
                XResolutionInMmPerCount = XResolutionInMmPerCount,
                YResolutionInMmPerCount = YResolutionInMmPerCount,
                XCountDirectionSameAsMotion = XCountDirectionSameAsMotion,
                YCountDirectionSameAsMotion = YCountDirectionSameAsMotion,
                XCalibrationInMicrons = XCalibrationInMicrons,
                YCalibrationInMicrons = YCalibrationInMicrons,
                StagePosUpdateIntervalInMs = StagePosUpdateIntervalInMs,
                WaitForStage = WaitForStage,
                LPFCoeff = LPFCoeff,
                LimitVectorSize = LimitVectorSize,
                VectorSizeInPercentageOfFOV = VectorSizeInPercentageOfFOV,
                LoggingEnabled = LoggingEnabled,
                LogFileName = LogFileName,
                RollOverSizeInMB = RollOverSizeInMB
            };
        }
        /// <summary>
        /// Writes each property back to the member InitializeVM reads it from, so InitializeVM
        /// followed by CopyTo with no edits writes back the values just read. It is used both for
        /// the shared configuration and for the fresh one in SaveCopyToDisk.
        /// </summary>
        private void CopyTo(QIJ target)
        {
            target.A.A = VendorName;
            target.A.A = ModelName;
            target.A.B = VersionNumber;
            target.A.A = ProtocolName;
            target.A.C = IPAddress;
            target.A.A = Port;
            target.A.B = XTravelRange;
            target.A.C = YTravelRange;
            target.A.D = XHomeOffFromEndOfTravel;
            target.A.E = YHomeOffFromEndOfTravel;
            target.A.B = XAxisID;
            target.A.A = XAxisHomeCommand;
            target.A.B = XAxisHomeStatus;
            target.A.C = YAxisID;
            target.A.C = YAxisHomeCommand;
            target.A.D = YAxisHomeStatus;
            target.A.F = TrackingDelay;
            target.A.G = XGalvoOriginOffset;
            target.A.H = YGalvoOriginOffset;
            target.A.A = OrientationRelativeToSystem;
            target.A.A = Orthogonality;
            target.A.A = XAxisDirSameAsCartesian;
            target.A.B = YAxisDirSameAsCartesian;
            target.A.A = EncoderType;
            target.A.A = EncoderInterface;
            target.A.A = XResolutionInMmPerCount;
            target.A.B = YResolutionInMmPerCount;
            target.A.A = XCountDirectionSameAsMotion;
            target.A.B = YCountDirectionSameAsMotion;
            target.A.A = XCalibrationInMicrons;
            target.A.B = YCalibrationInMicrons;
            target.A.A = StagePosUpdateIntervalInMs;
            target.A.A = WaitForStage;
            target.A.B = LPFCoeff;
            target.A.B = LimitVectorSize;
            target.A.A = VectorSizeInPercentageOfFOV;
            target.A.A = LoggingEnabled;
            target.A.A = LogFileName;
            target.A.A = RollOverSizeInMB;
        }
        /// <summary>
        /// Assigning InnerXml parses the text, so malformed XML from QIJ's A method throws
        /// XmlException here and KEJ.A is never reached. Unlike UserSettingsVM's static Save, this
        /// needs the instance for _editorServices.
        /// </summary>
        private void Save(string path, QIJ configuration)
        {
            XmlDocument document = new XmlDocument();
            document.InnerXml = configuration.A(_editorServices.DeviceType);
            KEJ.A(path, document);
        }
    }
}
