using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    /// Represents the View Model of the AdminConfiguration.
    /// </summary>
    class AdminConfigurationVM : DeviceConfigurationVM
    {
        #region Private Data Members

        // The AdminConfiguration filled with data defined by the user and used by the control.
        private AdminConfiguration adminConfigData;
        /// <summary>
        /// Supplies the DeviceType passed to Serialize, so the XML produced depends on the device
        /// type reported by these services.
        /// </summary>
        private IDevicePropertyPageEditorServices devicePropertyPageEditorServices;

        #endregion Private Data Members

        #region Public Properties

        /// <summary>
        /// Configuration data channel port.
        /// </summary>
        public int DataChannelPort { get; set; }
        /// <summary>
        /// Active control configuration file name.
        /// </summary>
        public string ActiveControlConfigFileName { get; set; }
        /// <summary>
        /// Configuration data channel log file name.
        /// </summary>
        public string DataChannelLogFile { get; set; }
        /// <summary>
        /// Configuration data channel stream file name.
        /// </summary>
        public string DataChannelStreamFile { get; set; }
        /// <summary>
        /// Indicates if the stream must be saved.
        /// </summary>
        public bool DataChannelEnableStreamToFile { get; set; }
        /// <summary>
        /// Priority communication channel log file name.
        /// </summary>
        public string PriorityChannelLogFile { get; set; }
        /// <summary>
        /// Priority communication channel port.
        /// </summary>
        public int PriorityChannelPort { get; set; }
        /// <summary>
        /// Event communication channel log file name.
        /// </summary>
        public string EventChannelLogFile { get; set; }
        /// <summary>
        /// Event communication channel port.
        /// </summary>
        public int EventChannelPort { get; set; }
        /// <summary>
        /// Alive communication channel port.
        /// </summary>
        public int AliveChannelPort { get; set; }
        /// <summary>
        /// OPTIONAL -- Specifies an alternate destination port for
        /// broadcast messages.
        /// </summary>
        public int OptionalChannelPort { get; set; }
        /// <summary>
        /// Holds a value that is copied to and from OptionalChannelInUse. Nothing here ties it to
        /// OptionalChannelPort: the port is read, copied and saved whether this flag is true or
        /// false.
        /// </summary>
        public bool OptionalChannelInUse { get; set; }
        /// <summary>
        /// Alive communication channel log file name.
        /// </summary>
        public string AliveChannelLogFile { get; set; }
        /// <summary>
        /// Broadcast communication channel address (IP or alias).
        /// </summary>
        public string BroadcastChannelAddress { get; set; }
        /// <summary>
        /// Broadcast communication channel port.
        /// </summary>
        public int BroadcastChannelPort { get; set; }
        /// <summary>
        /// Holds the value copied to and from BCChannel.SystemInfoBroadcastPeriod. It is the
        /// system-info counterpart of BroadcastChannelStatinfo below.
        /// </summary>
        public uint BroadcastChannelSysinfo { get; set; }
        /// <summary>
        /// Specifies the status info broadcast period.
        /// </summary>
        public uint BroadcastChannelStatinfo { get; set; }
        /// <summary>
        /// Controller friendly name.
        /// </summary>
        public string ControllerSettingsFriendlyName { get; set; }
        /// <summary>
        /// Head serial number of the controller.
        /// </summary>
        public string ControllerSettingsHeadSerialNumber { get; set; }
        /// <summary>
        /// This allows special implementations for local mode operation like operator code or certain breaks.
        /// </summary>
        public bool ControllerSettingsLocalMode { get; set; }
        /// <summary>
        /// This allows SYS_BREAK_OK to be interpreted as BREAK_OK at the device.
        /// </summary>
        public bool ControllerSettingsBreakOk { get; set; }
        /// <summary>
        /// This configuration item specifies the type of XYZ Client being used. It is used to adjust the drive communications accordingly.
        /// </summary>
        public EC1000ClientType ControllerSettingsClient { get; set; }
        /// <summary>
        /// Type of pendant being used. The Pro Plus pendant is required for software features E7 and greater.
        /// </summary>
        public EC1000PendantType ControllerSettingsPendant { get; set; }
        /// <summary>
        /// Comport to which the pendant is connected.
        /// </summary>
        public Comport ControllerSettingsPendantPort { get; set; }
        /// <summary>
        /// Speed of the serial port. Must be set for the specific pendant type and the serial port speed. The COM port in use must also be set in addition to this parameter. If the device is set to/from new pendant type 38400 baud must be used.
        /// </summary>
        public uint ControllerSettingsPendantPortSpeed { get; set; }
        /// <summary>
        /// This port also called scanner API or ECo Port is used to communicate with a PC running ECo. The port must be set along with the baud rate according to the serial port settings present on the PC.
        /// </summary>
        public Comport ControllerSettingsApiPort { get; set; }
        /// <summary>
        /// Speed of the serial port.
        /// </summary>
        public uint ControllerSettingsApiPortSpeed { get; set; }
        /// <summary>
        /// Comport to which the XY Motion is connected.
        /// </summary>
        public Comport ControllerSettingsMotionPort { get; set; }
        /// <summary>
        /// Speed of the serial port.
        /// </summary>
        public uint ControllerSettingsMotionPortSpeed { get; set; }
        /// <summary>
        /// Comport to which the laser is connected.
        /// </summary>
        public Comport ControllerSettingsLaserPort { get; set; }
        /// <summary>
        /// Speed of the serial port.
        /// </summary>
        public uint ControllerSettingsLaserPortSpeed { get; set; }
        /// <summary>
        /// Comport to which a terminal or PC is connected for debugging information.
        /// </summary>
        public Comport ControllerSettingsDebugPort { get; set; }
        /// <summary>
        /// Speed of the serial port.
        /// </summary>
        public uint ControllerSettingsDebugPortSpeed { get; set; }
        /// <summary>
        /// Comport to which the Zaber for dynamic focus with Z axis is connected.
        /// </summary>
        public Comport ControllerSettingsDfmPort { get; set; }
        /// <summary>
        /// Speed of the serial port.
        /// </summary>
        public uint ControllerSettingsDfmPortSpeed { get; set; }
        /// <summary>
        /// User password used to access functionality associated with production use of the controller.
        /// </summary>
        public string ControllerSettingsUserPassword { get; set; }
        /// <summary>
        /// Administrator password. Used by alignment and special software features.
        /// </summary>
        public string ControllerSettingsAdmin { get; set; }
        /// <summary>
        /// Controller logging level. Available options are : 0-none, 1-system only, 2-verbose level 1, 3-verbose level 2, 4-verbose level 3.
        /// </summary>
        public int ControllerSettingsLoggingLevel { get; set; }
        /// <summary>
        /// IP addressing mode for the head. This determines how the head obtains its IP address. The default configuration is STATIC.
        /// </summary>
        public IPMode NetworkSettingsIpMode { get; set; }
        /// <summary>
        /// IP address of the head required for ethernet communication. This setting is only used if IPMode is set to STATIC.
        /// </summary>
        public string NetworkSettingsIpAddress { get; set; }
        /// <summary>
        /// Subnet of the head required for ethernet communication. This setting is only used if IPMode is set to STATIC.
        /// </summary>
        public string NetworkSettingsIpSubnet { get; set; }
        /// <summary>
        /// Gateway address of the head required for ethernet communication. This setting is only used if IPMode is set to STATIC.
        /// </summary>
        public string NetworkSettingsIpGateway { get; set; }
        /// <summary>
        /// IP connection timeout in milliseconds for the head. The default value depends on the VECTOR software installed.
        /// </summary>
        public int NetworkSettingsIpTimeout { get; set; }
        /// <summary>
        /// Number of times to increment the retry count. The default value is 16.
        /// </summary>
        public int NetworkSettingsIpRetries { get; set; }
        /// <summary>
        /// Holds the value copied to and from ControllerSettings.IPTryAgain. It is read, copied and
        /// saved independently of NetworkSettingsIpRetries.
        /// </summary>
        public int NetworkSettingsIpTryAgain { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Keeps a reference to the given configuration rather than a copy, so UpdateData changes
        /// the caller's object. Every property keeps its default value (0, false, null) until
        /// InitializeVM is called.
        /// </summary>
        public AdminConfigurationVM(AdminConfiguration adminConfiguration,
            IDevicePropertyPageEditorServices devicePropertyPageEditorServices)
        {
            // This shared object is the target of UpdateData, XmlData and SaveToDisk(string).
            this.adminConfigData = adminConfiguration;
            this.devicePropertyPageEditorServices = devicePropertyPageEditorServices;
        }
        #endregion Constructors

        #region Public functions

        /// <summary>
        /// Gets the admin configuration as an XML string.
        /// </summary>
        public override string XmlData
        {
            // Serializes the stored configuration, not the properties of this view model. Edits
            // made through the properties only appear here after UpdateData has run.
            get { return adminConfigData.Serialize(this.devicePropertyPageEditorServices.DeviceType); }
        }

        /// <summary>
        /// Identifies which configuration category this view model edits.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            get { return ConfigurationCategory.AdminConfiguration; }
        }

        /// <summary>
        /// Copies every field of the stored configuration into the properties. Call this before
        /// editing. If UpdateData or a save runs first, the defaults (0, false, null) overwrite the
        /// stored values. Any property added to this class must also be added here, in Clone and in
        /// the private UpdateData, or it will be lost on one of those paths.
        /// </summary>
        public override void InitializeVM()
        {
            // initialize properties with values read from the file
            DataChannelPort = adminConfigData.DataChannel.Port;
            // The control file belongs to DataChannel even though the property name does not say
            // so.
            ActiveControlConfigFileName = adminConfigData.DataChannel.ControlFile;
            DataChannelLogFile=adminConfigData.DataChannel.LogFile;
            DataChannelStreamFile=adminConfigData.DataChannel.StreamFile;
            DataChannelEnableStreamToFile = adminConfigData.DataChannel.EnableStreamToFile;
            PriorityChannelPort = adminConfigData.PriorityChannel.Port;
            PriorityChannelLogFile=adminConfigData.PriorityChannel.LogFile;
            EventChannelPort = adminConfigData.EventChannel.Port;
            EventChannelLogFile=adminConfigData.EventChannel.LogFile;
            AliveChannelPort = adminConfigData.AliveChannel.Port;
            AliveChannelLogFile=adminConfigData.AliveChannel.LogFile;
            OptionalChannelPort = adminConfigData.OptionalChannelPort;
            OptionalChannelInUse= adminConfigData.OptionalChannelInUse;
            BroadcastChannelAddress = adminConfigData.BCChannel.IP;
            BroadcastChannelPort = adminConfigData.BCChannel.Port;
            BroadcastChannelSysinfo = adminConfigData.BCChannel.SystemInfoBroadcastPeriod;
            BroadcastChannelStatinfo = adminConfigData.BCChannel.StatusInfoBroadcastPeriod;
            ControllerSettingsFriendlyName = adminConfigData.ControllerSettings.FriendlyName;
            ControllerSettingsHeadSerialNumber = adminConfigData.ControllerSettings.HeadSerialNumber;
            ControllerSettingsLocalMode = adminConfigData.ControllerSettings.LocalMode;
            ControllerSettingsBreakOk = adminConfigData.ControllerSettings.BreakOk;
            ControllerSettingsClient = adminConfigData.ControllerSettings.Client;
            ControllerSettingsPendant = adminConfigData.ControllerSettings.Pendant;
            ControllerSettingsPendantPort = adminConfigData.ControllerSettings.PendantPort;
            ControllerSettingsPendantPortSpeed = adminConfigData.ControllerSettings.PendantPortSpeed;
            ControllerSettingsApiPort = adminConfigData.ControllerSettings.ApiPort;
            ControllerSettingsApiPortSpeed = adminConfigData.ControllerSettings.ApiPortSpeed;
            ControllerSettingsMotionPort = adminConfigData.ControllerSettings.MotionPort;
            ControllerSettingsMotionPortSpeed = adminConfigData.ControllerSettings.MotionPortSpeed;
            ControllerSettingsLaserPort = adminConfigData.ControllerSettings.LaserPort;
            ControllerSettingsLaserPortSpeed = adminConfigData.ControllerSettings.LaserPortSpeed;
            ControllerSettingsDebugPort = adminConfigData.ControllerSettings.DebugPort;
            ControllerSettingsDebugPortSpeed = adminConfigData.ControllerSettings.DebugPortSpeed;
            ControllerSettingsDfmPort = adminConfigData.ControllerSettings.DfmPort;
            ControllerSettingsDfmPortSpeed = adminConfigData.ControllerSettings.DfmPortSpeed;
            // The user password lives in ControllerSettings.User.
            ControllerSettingsUserPassword = adminConfigData.ControllerSettings.User;
            ControllerSettingsAdmin = adminConfigData.ControllerSettings.Admin;
            ControllerSettingsLoggingLevel = adminConfigData.ControllerSettings.LoggingLevel;
            // The network properties are read from ControllerSettings; there is no separate
            // network section.
            NetworkSettingsIpMode = adminConfigData.ControllerSettings.IPMode;
            NetworkSettingsIpAddress = adminConfigData.ControllerSettings.IPAddress;
            NetworkSettingsIpSubnet = adminConfigData.ControllerSettings.IPSubnet;
            NetworkSettingsIpGateway = adminConfigData.ControllerSettings.IPGateway;
            NetworkSettingsIpTimeout = adminConfigData.ControllerSettings.IPTimeout;
            NetworkSettingsIpRetries = adminConfigData.ControllerSettings.IPRetries;
            NetworkSettingsIpTryAgain = adminConfigData.ControllerSettings.IPTryAgain;
        }

        /// <summary>
        /// Updates the data according to the values (actual VM) found in the properties.
        /// </summary>
        public override void UpdateData()
        {
            // Writes the properties into the shared configuration object passed to the
            // constructor. This is the step that makes edits visible to XmlData and
            // SaveToDisk(string).
            UpdateData(adminConfigData);
        }

        /// <summary>
        /// Writes the current property values to a file without changing the stored configuration.
        /// This is the opposite of SaveToDisk(string), which saves the stored object and ignores
        /// any edits not yet applied with UpdateData.
        /// </summary>
        internal override void SaveCopyToDisk(string fileName)
        {
            // A fresh object receives the values. The private UpdateData sets members of
            // DataChannel, ControllerSettings and the other channel objects, so these must be
            // non-null on a new AdminConfiguration or the call throws.
            AdminConfiguration toSave = new AdminConfiguration();
            UpdateData(toSave);
            SaveToDisk(fileName, toSave);
        }

        /// <summary>
        /// Saves the data association with the configuration category to a file
        /// </summary>
        internal override void SaveToDisk(string fileName)
        {
            // Saves the stored object as it was last updated. Property edits made since the last
            // UpdateData are not written.
            SaveToDisk(fileName, this.adminConfigData);
        }

        /// <summary>
        /// Makes a copy of the current class.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            // The clone shares the same AdminConfiguration and services instances; only the
            // property values are copied. Calling UpdateData on either instance therefore
            // overwrites the one shared configuration.
            return new AdminConfigurationVM(adminConfigData, devicePropertyPageEditorServices)
            {
                DataChannelPort = DataChannelPort,
                ActiveControlConfigFileName = ActiveControlConfigFileName,
                DataChannelLogFile = DataChannelLogFile,
                DataChannelStreamFile = DataChannelStreamFile,
                DataChannelEnableStreamToFile = DataChannelEnableStreamToFile,
                PriorityChannelPort = PriorityChannelPort,
                PriorityChannelLogFile = PriorityChannelLogFile,
                EventChannelPort = EventChannelPort,
                EventChannelLogFile = EventChannelLogFile,
                AliveChannelPort = AliveChannelPort,
                AliveChannelLogFile = AliveChannelLogFile,
                OptionalChannelPort = OptionalChannelPort,
                OptionalChannelInUse = OptionalChannelInUse,
                BroadcastChannelAddress = BroadcastChannelAddress,
                BroadcastChannelPort = BroadcastChannelPort,
                BroadcastChannelSysinfo = BroadcastChannelSysinfo,
                BroadcastChannelStatinfo = BroadcastChannelStatinfo,
                ControllerSettingsFriendlyName = ControllerSettingsFriendlyName,
                ControllerSettingsHeadSerialNumber = ControllerSettingsHeadSerialNumber,
                ControllerSettingsLocalMode = ControllerSettingsLocalMode,
                ControllerSettingsBreakOk = ControllerSettingsBreakOk,
                ControllerSettingsClient = ControllerSettingsClient,
                ControllerSettingsPendant = ControllerSettingsPendant,
                ControllerSettingsPendantPort = ControllerSettingsPendantPort,
                ControllerSettingsPendantPortSpeed = ControllerSettingsPendantPortSpeed,
                ControllerSettingsApiPort = ControllerSettingsApiPort,
                ControllerSettingsApiPortSpeed = ControllerSettingsApiPortSpeed,
                ControllerSettingsMotionPort = ControllerSettingsMotionPort,
                ControllerSettingsMotionPortSpeed = ControllerSettingsMotionPortSpeed,
                ControllerSettingsLaserPort = ControllerSettingsLaserPort,
                ControllerSettingsLaserPortSpeed = ControllerSettingsLaserPortSpeed,
                ControllerSettingsDebugPort = ControllerSettingsDebugPort,
                ControllerSettingsDebugPortSpeed = ControllerSettingsDebugPortSpeed,
                ControllerSettingsDfmPort = ControllerSettingsDfmPort,
                ControllerSettingsDfmPortSpeed = ControllerSettingsDfmPortSpeed,
                ControllerSettingsUserPassword = ControllerSettingsUserPassword,
                ControllerSettingsAdmin = ControllerSettingsAdmin,
                ControllerSettingsLoggingLevel = ControllerSettingsLoggingLevel,
                NetworkSettingsIpMode = NetworkSettingsIpMode,
                NetworkSettingsIpAddress = NetworkSettingsIpAddress,
                NetworkSettingsIpSubnet = NetworkSettingsIpSubnet,
                NetworkSettingsIpGateway = NetworkSettingsIpGateway,
                NetworkSettingsIpTimeout = NetworkSettingsIpTimeout,
                NetworkSettingsIpRetries = NetworkSettingsIpRetries,
                NetworkSettingsIpTryAgain = NetworkSettingsIpTryAgain
            };
        }

        #endregion Public functions

        #region Private functions

        /// <summary>
        /// The parameter hides the field of the same name, so every assignment below targets the
        /// object passed in. That object is either the shared configuration or the new copy built
        /// by SaveCopyToDisk. This field list must match InitializeVM exactly, or a value will not
        /// round-trip.
        /// </summary>
        private void UpdateData(AdminConfiguration adminConfigData)
        {
            // These are plain assignments, with no range or format checks on ports, speeds,
            // addresses or logging level. Whatever the properties hold is what gets serialized.
            adminConfigData.DataChannel.Port =DataChannelPort;
            adminConfigData.DataChannel.ControlFile = ActiveControlConfigFileName;
            adminConfigData.DataChannel.LogFile = DataChannelLogFile;
            adminConfigData.DataChannel.StreamFile = DataChannelStreamFile;
            adminConfigData.DataChannel.EnableStreamToFile = DataChannelEnableStreamToFile;
            adminConfigData.PriorityChannel.Port =PriorityChannelPort;
            adminConfigData.PriorityChannel.LogFile = PriorityChannelLogFile;
            adminConfigData.EventChannel.Port =EventChannelPort;
            adminConfigData.EventChannel.LogFile = EventChannelLogFile;
            adminConfigData.AliveChannel.Port =AliveChannelPort;
            adminConfigData.AliveChannel.LogFile = AliveChannelLogFile;
            // The optional port and its flag sit directly on AdminConfiguration, not inside a
            // channel object.
            adminConfigData.OptionalChannelPort = OptionalChannelPort;
            adminConfigData.OptionalChannelInUse = OptionalChannelInUse;
            adminConfigData.BCChannel.IP = BroadcastChannelAddress;
            adminConfigData.BCChannel.Port = BroadcastChannelPort;
            adminConfigData.BCChannel.SystemInfoBroadcastPeriod = BroadcastChannelSysinfo;
            adminConfigData.BCChannel.StatusInfoBroadcastPeriod = BroadcastChannelStatinfo;
            adminConfigData.ControllerSettings.FriendlyName = ControllerSettingsFriendlyName;
            adminConfigData.ControllerSettings.HeadSerialNumber = ControllerSettingsHeadSerialNumber;
            adminConfigData.ControllerSettings.LocalMode = ControllerSettingsLocalMode;
            adminConfigData.ControllerSettings.BreakOk = ControllerSettingsBreakOk;
            adminConfigData.ControllerSettings.Client = ControllerSettingsClient;
            adminConfigData.ControllerSettings.Pendant = ControllerSettingsPendant;
            adminConfigData.ControllerSettings.PendantPort = ControllerSettingsPendantPort;
            adminConfigData.ControllerSettings.PendantPortSpeed = ControllerSettingsPendantPortSpeed;
            adminConfigData.ControllerSettings.ApiPort = ControllerSettingsApiPort;
            adminConfigData.ControllerSettings.ApiPortSpeed = ControllerSettingsApiPortSpeed;
            adminConfigData.ControllerSettings.MotionPort = ControllerSettingsMotionPort;
            adminConfigData.ControllerSettings.MotionPortSpeed = ControllerSettingsMotionPortSpeed;
            adminConfigData.ControllerSettings.LaserPort = ControllerSettingsLaserPort;
            adminConfigData.ControllerSettings.LaserPortSpeed = ControllerSettingsLaserPortSpeed;
            adminConfigData.ControllerSettings.DebugPort = ControllerSettingsDebugPort;
            adminConfigData.ControllerSettings.DebugPortSpeed = ControllerSettingsDebugPortSpeed;
            adminConfigData.ControllerSettings.DfmPort = ControllerSettingsDfmPort;
            adminConfigData.ControllerSettings.DfmPortSpeed = ControllerSettingsDfmPortSpeed;
            adminConfigData.ControllerSettings.User = ControllerSettingsUserPassword;
            adminConfigData.ControllerSettings.Admin = ControllerSettingsAdmin;
            adminConfigData.ControllerSettings.LoggingLevel = ControllerSettingsLoggingLevel;
            adminConfigData.ControllerSettings.IPMode = NetworkSettingsIpMode;
            adminConfigData.ControllerSettings.IPAddress = NetworkSettingsIpAddress;
            adminConfigData.ControllerSettings.IPSubnet = NetworkSettingsIpSubnet;
            adminConfigData.ControllerSettings.IPGateway = NetworkSettingsIpGateway;
            adminConfigData.ControllerSettings.IPTimeout = NetworkSettingsIpTimeout;
            adminConfigData.ControllerSettings.IPRetries = NetworkSettingsIpRetries;
            adminConfigData.ControllerSettings.IPTryAgain = NetworkSettingsIpTryAgain;
        }

        /// <summary>
        /// Saves the data association with this configuration to disk.
        /// </summary>
        /// <param name="fileName">Full path used to save the file.</param>
        private void SaveToDisk(string fileName, AdminConfiguration savingAdminConfigData)
        {
            // Routing the serialized text through an XmlDocument parses it before anything reaches
            // the file. If Serialize returns malformed XML, setting InnerXml throws XmlException
            // and the file is not written.
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.InnerXml = savingAdminConfigData.Serialize(this.devicePropertyPageEditorServices.DeviceType);

            // The file path and the writing are left to WriteXmlDocToFile. This method does not
            // create directories or check the name itself.
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlDoc);
        }
        #endregion
    }
}
