/*
 * Presents one AdminConfiguration as a flat set of editable properties for a device configuration
 * page, and copies values between the two. InitializeVM reads each channel, broadcast, controller
 * and network value from the model given to the constructor into backing fields. The properties
 * change only those fields, and UpdateData writes them back into the model through SetData.
 * ExportConfig instead writes the current edits into a fresh AdminConfiguration and saves that to
 * a file, so the held model is left unchanged. Until InitializeVM runs, every property holds its
 * type default.
 */
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using System;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// View model for the admin configuration. All three copying routines (InitializeVM, SetData
    /// and Clone) list the same members by hand, so a new setting has to be added to each of them.
    /// </summary>
    internal class DeviceConfigurationVM3_3 : DeviceConfigurationVM
    {
        /// <summary>
        /// The model passed in at construction, held by reference and not copied. InitializeVM
        /// reads from it, UpdateData writes into it, XmlData serializes it, and every clone shares
        /// this same instance.
        /// </summary>
        private AdminConfiguration m_AdminConfiguration;
        /// <summary>
        /// Used only for its DeviceType, which is passed to every Serialize call in this class.
        /// </summary>
        private IDevicePropertyPageEditorServices m_AdminEditorServices;

        #region Data Chl
        private int m_DataChannelPort;
        /// <summary>
        /// Backs ActiveControlConfigFileName, which maps to DataChannel.ControlFile and not to a
        /// field with a matching name.
        /// </summary>
        private string m_ActiveControlConfigFileName;
        private string m_DataChannelLogFile_string;
        private string m_DataChannelStreamFile_string;
        /// <summary>
        /// Maps to DataChannel.EnableStreamToFile. DataChannelStreamFile is stored regardless of
        /// this flag.
        /// </summary>
        private bool m_DataChannelEnableStreamToFile_bool;
        #endregion

        #region Prio Chl
        private string m_PriorityChannelLogFile_string;
        private int    m_PriorityChannelPort;
        #endregion

        #region Event Chl
        private string m_EventChannelLogFile_string;
        private int m_EventChannelPort;
        #endregion

        #region Alive Chl
        private int m_AliveChannelPort;
        /// <summary>
        /// These two optional-channel fields sit in the alive region, but they map to top-level
        /// members of AdminConfiguration and not to AliveChannel.
        /// </summary>
        private int m_OptionalChannelPort;
        private bool m_OptionalChannelInUse;
        private string m_AliveChannelLogFile_string;
        #endregion

        #region Broadcast chl
        /// <summary>
        /// Maps to BCChannel.IP. It is kept as a plain string, and nothing here parses it as an
        /// address.
        /// </summary>
        private string m_BroadcastChannelAddress;
        private int m_BroadcastChannelPort;
        /// <summary>
        /// Maps to BCChannel.SystemInfoBroadcastPeriod, and the next field maps to
        /// StatusInfoBroadcastPeriod. Both are unsigned, so a negative period cannot be held.
        /// </summary>
        private uint m_BroadcastChannelSysinfo;
        private uint m_BroadcastChannelStatinfo;
        #endregion

        #region Controller Settings
        private string m_ControllerSettingsFriendlyName;
        private string m_ControllerSettingsHeadSerialNumber;
        private bool m_ControllerSettingsLocalMode;
        private bool m_ControllerSettingsBreakOk;
        private EC1000ClientType m_ControllerSettingsClient;
        private EC1000PendantType m_ControllerSettingsPendant;
        /// <summary>
        /// Each Comport below is paired with a uint speed. The two are stored and copied
        /// independently, and nothing here checks one against the other.
        /// </summary>
        private Comport m_ControllerSettingsPendantPort;
        private uint m_ControllerSettingsPendantPortSpeed;
        private Comport m_ControllerSettingsApiPort;
        private uint m_ControllerSettingsApiPortSpeed;
        private Comport m_ControllerSettingsMotionPort;
        private uint m_ControllerSettingsMotionPortSpeed;
        private Comport m_ControllerSettingsLaserPort;
        private uint m_ControllerSettingsLaserPortSpeed;
        private Comport m_ControllerSettingsDebugPort;
        private uint m_ControllerSettingsDebugPortSpeed;
        private Comport m_ControllerSettingsDfmPort;
        private uint m_ControllerSettingsDfmPortSpeed;
        /// <summary>
        /// Maps to ControllerSettings.User, not to a member named after the password.
        /// </summary>
        private string m_ControllerSettingsUserPassword;
        private string m_ControllerSettingsAdmin;
        private int m_ControllerSettingsLoggingLevel;
        #endregion

        #region IP Settings
        /// <summary>
        /// The network fields are read from and written to ControllerSettings, the same object as
        /// the controller fields above.
        /// </summary>
        private IPMode m_NetworkSettingsIpMode;
        private string m_NetworkSettingsIpAddress;
        private string m_NetworkSettingsIpSubnet;
        private string m_NetworkSettingsIpGateway;
        private int m_NetworkSettingsIpTimeout;
        private int m_NetworkSettingsIpRetries;
        private int m_NetworkSettingsIpTryAgain;
        #endregion


        /// <summary>
        /// Only stores the two references. No values are copied until InitializeVM runs.
        /// </summary>
        public DeviceConfigurationVM3_3(AdminConfiguration admin, IDevicePropertyPageEditorServices editorServices)
        {
            m_AdminConfiguration = admin;
            m_AdminEditorServices = editorServices;
        }

        #region Public Properties
        //------Datachannel---------------
        public int DataChannelPort
        {
            // This and every other property below is a plain pass-through to its field, with no
            // validation and no change notification. Any range check on ports, speeds or addresses
            // has to happen outside this class.
            get => m_DataChannelPort;
            set => m_DataChannelPort = value;
        }

        public string ActiveControlConfigFileName
        {
            // Holds the value of DataChannel.ControlFile once InitializeVM has run.
            get => m_ActiveControlConfigFileName;
            set => m_ActiveControlConfigFileName = value;
        }

        public string DataChannelLogFile
        {
            get => m_DataChannelLogFile_string;
            set => m_DataChannelLogFile_string = value;
        }

        public string DataChannelStreamFile
        {
            get => m_DataChannelStreamFile_string;
            set => m_DataChannelStreamFile_string = value;
        }

        public bool DataChannelEnableStreamToFile
        {
            get => m_DataChannelEnableStreamToFile_bool;
            set => m_DataChannelEnableStreamToFile_bool = value;
        }

        //------Priochannel---------------
        public string PriorityChannelLogFile
        {
            get => m_PriorityChannelLogFile_string;
            set => m_PriorityChannelLogFile_string = value;
        }

        public int PriorityChannelPort
        {
            get => m_PriorityChannelPort;
            set => m_PriorityChannelPort = value;
        }
        //------EventChannel---------------
        public string EventChannelLogFile
        {
            get => m_EventChannelLogFile_string;
            set => m_EventChannelLogFile_string = value;
        }
        public int EventChannelPort
        {
            get => m_EventChannelPort;
            set => m_EventChannelPort = value;
        }

        //------AliveChannel---------------
        public int AliveChannelPort
        {
            get => m_AliveChannelPort;
            set => m_AliveChannelPort = value;
        }
        public int OptionalChannelPort
        {
            get => m_OptionalChannelPort;
            set => m_OptionalChannelPort = value;
        }
        public bool OptionalChannelInUse
        {
            get => m_OptionalChannelInUse;
            // Mirrors the top-level AdminConfiguration.OptionalChannelInUse, not a member of
            // AliveChannel.
            set => m_OptionalChannelInUse = value;
        }

        public string AliveChannelLogFile
        {
            get => m_AliveChannelLogFile_string;
            set => m_AliveChannelLogFile_string = value;
        }

        //------Broadcast Chl---------------
        public string BroadcastChannelAddress
        {
            get => m_BroadcastChannelAddress;
            set => m_BroadcastChannelAddress = value;
        }
        public int BroadcastChannelPort
        {
            get => m_BroadcastChannelPort;
            set => m_BroadcastChannelPort = value;
        }
        /// <summary>
        /// UInt32 here is the same type as the uint backing field.
        /// </summary>
        public UInt32 BroadcastChannelSysinfo
        {
            get => m_BroadcastChannelSysinfo;
            set => m_BroadcastChannelSysinfo = value;
        }
        public UInt32 BroadcastChannelStatinfo
        {
            get => m_BroadcastChannelStatinfo;
            set => m_BroadcastChannelStatinfo = value;
        }

        //------Controller Settings---------------
        public string ControllerSettingsFriendlyName
        {
            get => m_ControllerSettingsFriendlyName;
            set => m_ControllerSettingsFriendlyName = value;
        }
        public string ControllerSettingsHeadSerialNumber
        {
            get => m_ControllerSettingsHeadSerialNumber;
            set => m_ControllerSettingsHeadSerialNumber = value;
        }
        public bool ControllerSettingsLocalMode
        {
            get => m_ControllerSettingsLocalMode;
            set => m_ControllerSettingsLocalMode = value;
        }
        public bool ControllerSettingsBreakOk
        {
            get => m_ControllerSettingsBreakOk;
            set => m_ControllerSettingsBreakOk = value;
        }
        public EC1000ClientType ControllerSettingsClient
        {
            get => m_ControllerSettingsClient;
            set => m_ControllerSettingsClient = value;
        }
        public EC1000PendantType ControllerSettingsPendant
        {
            get => m_ControllerSettingsPendant;
            set => m_ControllerSettingsPendant = value;
        }
        public Comport ControllerSettingsPendantPort
        {
            get => m_ControllerSettingsPendantPort;
            set => m_ControllerSettingsPendantPort = value;
        }
        public uint ControllerSettingsPendantPortSpeed
        {
            get => m_ControllerSettingsPendantPortSpeed;
            set => m_ControllerSettingsPendantPortSpeed = value;
        }
        public Comport ControllerSettingsApiPort
        {
            get => m_ControllerSettingsApiPort;
            set => m_ControllerSettingsApiPort = value;
        }
        public uint ControllerSettingsApiPortSpeed
        {
            get => m_ControllerSettingsApiPortSpeed;
            set => m_ControllerSettingsApiPortSpeed = value;
        }
        public Comport ControllerSettingsMotionPort
        {
            get => m_ControllerSettingsMotionPort;
            set => m_ControllerSettingsMotionPort = value;
        }
        public uint ControllerSettingsMotionPortSpeed
        {
            get => m_ControllerSettingsMotionPortSpeed;
            set => m_ControllerSettingsMotionPortSpeed = value;
        }
        public Comport ControllerSettingsLaserPort
        {
            get => m_ControllerSettingsLaserPort;
            set => m_ControllerSettingsLaserPort = value;
        }
        public uint ControllerSettingsLaserPortSpeed
        {
            get => m_ControllerSettingsLaserPortSpeed;
            set => m_ControllerSettingsLaserPortSpeed = value;
        }
        public Comport ControllerSettingsDebugPort
        {
            get => m_ControllerSettingsDebugPort;
            set => m_ControllerSettingsDebugPort = value;
        }
        public uint ControllerSettingsDebugPortSpeed
        {
            get => m_ControllerSettingsDebugPortSpeed;
            set => m_ControllerSettingsDebugPortSpeed = value;
        }
        public Comport ControllerSettingsDfmPort
        {
            get => m_ControllerSettingsDfmPort;
            set => m_ControllerSettingsDfmPort = value;
        }
        public uint ControllerSettingsDfmPortSpeed
        {
            get => m_ControllerSettingsDfmPortSpeed;
            set => m_ControllerSettingsDfmPortSpeed = value;
        }
        public string ControllerSettingsUserPassword
        {
            // Exposes the value that SetData writes to ControllerSettings.User.
            get => m_ControllerSettingsUserPassword;
            set => m_ControllerSettingsUserPassword = value;
        }
        public string ControllerSettingsAdmin
        {
            get => m_ControllerSettingsAdmin;
            set => m_ControllerSettingsAdmin = value;
        }
        public int ControllerSettingsLoggingLevel
        {
            get => m_ControllerSettingsLoggingLevel;
            set => m_ControllerSettingsLoggingLevel = value;
        }

        //--------IP Settings---------------
        public IPMode NetworkSettingsIpMode
        {
            // Reads and writes the IPMode value held in ControllerSettings.
            get => m_NetworkSettingsIpMode;
            set => m_NetworkSettingsIpMode = value;
        }
        public string NetworkSettingsIpAddress
        {
            get => m_NetworkSettingsIpAddress;
            set => m_NetworkSettingsIpAddress = value;
        }
        public string NetworkSettingsIpSubnet
        {
            get => m_NetworkSettingsIpSubnet;
            set => m_NetworkSettingsIpSubnet = value;
        }
        public string NetworkSettingsIpGateway
        {
            get => m_NetworkSettingsIpGateway;
            set => m_NetworkSettingsIpGateway = value;
        }
        public int NetworkSettingsIpTimeout
        {
            get => m_NetworkSettingsIpTimeout;
            set => m_NetworkSettingsIpTimeout = value;
        }
        public int NetworkSettingsIpRetries
        {
            get => m_NetworkSettingsIpRetries;
            set => m_NetworkSettingsIpRetries = value;
        }
        public int NetworkSettingsIpTryAgain
        {
            get => m_NetworkSettingsIpTryAgain;
            set => m_NetworkSettingsIpTryAgain = value;
        }

        /// <summary>
        /// Serializes the held model, not the edited fields. Edits appear in this string only after
        /// UpdateData has copied them into m_AdminConfiguration.
        /// </summary>
        public override string XmlData => m_AdminConfiguration.Serialize(m_AdminEditorServices.DeviceType);


        /// <summary>
        /// Always reports the admin category for this view model.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory => ConfigurationCategory.AdminConfiguration;
        #endregion

        #region Public Methods
        /// <summary>
        /// Copies every mapped value from the held model into the fields. It assumes DataChannel,
        /// PriorityChannel, EventChannel, AliveChannel, BCChannel and ControllerSettings are
        /// non-null, because each one is dereferenced. Calling it again throws away any unsaved
        /// edits.
        /// </summary>
        public override void InitializeVM()
        {

            // DataChannel supplies five values, including the control file name and the
            // stream-to-file flag.
            DataChannelPort = m_AdminConfiguration.DataChannel.Port;
            ActiveControlConfigFileName = m_AdminConfiguration.DataChannel.ControlFile;
            DataChannelLogFile = m_AdminConfiguration.DataChannel.LogFile;
            DataChannelStreamFile = m_AdminConfiguration.DataChannel.StreamFile;
            DataChannelEnableStreamToFile = m_AdminConfiguration.DataChannel.EnableStreamToFile;

            PriorityChannelPort = m_AdminConfiguration.PriorityChannel.Port;
            PriorityChannelLogFile = m_AdminConfiguration.PriorityChannel.LogFile;

            EventChannelPort = m_AdminConfiguration.EventChannel.Port;
            EventChannelLogFile = m_AdminConfiguration.EventChannel.LogFile;

            AliveChannelPort = m_AdminConfiguration.AliveChannel.Port;
            AliveChannelLogFile = m_AdminConfiguration.AliveChannel.LogFile;
            // The optional channel values come from the top level of the model, not from
            // AliveChannel.
            OptionalChannelPort = m_AdminConfiguration.OptionalChannelPort;
            OptionalChannelInUse = m_AdminConfiguration.OptionalChannelInUse;

            // BCChannel.IP becomes the broadcast address.
            BroadcastChannelAddress = m_AdminConfiguration.BCChannel.IP;
            BroadcastChannelPort = m_AdminConfiguration.BCChannel.Port;
            BroadcastChannelSysinfo = m_AdminConfiguration.BCChannel.SystemInfoBroadcastPeriod;
            BroadcastChannelStatinfo = m_AdminConfiguration.BCChannel.StatusInfoBroadcastPeriod;

            ControllerSettingsFriendlyName = m_AdminConfiguration.ControllerSettings.FriendlyName;
            ControllerSettingsHeadSerialNumber = m_AdminConfiguration.ControllerSettings.HeadSerialNumber;
            ControllerSettingsLocalMode = m_AdminConfiguration.ControllerSettings.LocalMode;
            ControllerSettingsBreakOk = m_AdminConfiguration.ControllerSettings.BreakOk;
            ControllerSettingsClient = m_AdminConfiguration.ControllerSettings.Client;
            ControllerSettingsPendant = m_AdminConfiguration.ControllerSettings.Pendant;
            ControllerSettingsPendantPort = m_AdminConfiguration.ControllerSettings.PendantPort;
            ControllerSettingsPendantPortSpeed = m_AdminConfiguration.ControllerSettings.PendantPortSpeed;
            ControllerSettingsApiPort = m_AdminConfiguration.ControllerSettings.ApiPort;
            ControllerSettingsApiPortSpeed = m_AdminConfiguration.ControllerSettings.ApiPortSpeed;
            ControllerSettingsMotionPort = m_AdminConfiguration.ControllerSettings.MotionPort;
            ControllerSettingsMotionPortSpeed = m_AdminConfiguration.ControllerSettings.MotionPortSpeed;
            ControllerSettingsLaserPort = m_AdminConfiguration.ControllerSettings.LaserPort;
            ControllerSettingsLaserPortSpeed = m_AdminConfiguration.ControllerSettings.LaserPortSpeed;
            ControllerSettingsDebugPort = m_AdminConfiguration.ControllerSettings.DebugPort;
            ControllerSettingsDebugPortSpeed = m_AdminConfiguration.ControllerSettings.DebugPortSpeed;
            ControllerSettingsDfmPort = m_AdminConfiguration.ControllerSettings.DfmPort;
            ControllerSettingsDfmPortSpeed = m_AdminConfiguration.ControllerSettings.DfmPortSpeed;
            // ControllerSettings.User feeds the password property.
            ControllerSettingsUserPassword = m_AdminConfiguration.ControllerSettings.User;
            ControllerSettingsAdmin = m_AdminConfiguration.ControllerSettings.Admin;
            ControllerSettingsLoggingLevel = m_AdminConfiguration.ControllerSettings.LoggingLevel;

            // The network values are also read from ControllerSettings.
            NetworkSettingsIpMode = m_AdminConfiguration.ControllerSettings.IPMode;
            NetworkSettingsIpAddress = m_AdminConfiguration.ControllerSettings.IPAddress;
            NetworkSettingsIpSubnet = m_AdminConfiguration.ControllerSettings.IPSubnet;
            NetworkSettingsIpGateway = m_AdminConfiguration.ControllerSettings.IPGateway;
            NetworkSettingsIpTimeout = m_AdminConfiguration.ControllerSettings.IPTimeout;
            NetworkSettingsIpRetries = m_AdminConfiguration.ControllerSettings.IPRetries;
            NetworkSettingsIpTryAgain = m_AdminConfiguration.ControllerSettings.IPTryAgain;

        }

        /// <summary>
        /// Commits the edits by writing every field back into the shared model. A clone that calls
        /// this also writes into that same instance.
        /// </summary>
        public override void UpdateData() { SetData(m_AdminConfiguration); }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Saves the current edits without touching the held model. The values are written into a
        /// new AdminConfiguration, which is then serialized to filePath.
        /// </summary>
        internal override void ExportConfig(string filePath)
        {
            // Members that SetData does not assign keep whatever the AdminConfiguration
            // constructor gives them. SetData also needs that constructor to create the
            // sub-objects it dereferences.
            AdminConfiguration adminConfiguration = new AdminConfiguration();
            SetData(adminConfiguration);

            // Uses the same DeviceType-based serialization as XmlData, so the exported file
            // matches XmlData whenever the edits have already been committed.
            SaveXML(filePath, adminConfiguration);
        }

        internal override void ImportConfig(string filePath)
        {
            SaveXML(filePath, m_AdminConfiguration);
        }

        /// <summary>
        /// Copies only the edited fields. The clone shares the original's model and editor
        /// services, so an UpdateData call on either one changes the same AdminConfiguration.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            // The optional channel port and in-use flag are copied along with the other values.
            var clone = new DeviceConfigurationVM3_3(m_AdminConfiguration, m_AdminEditorServices)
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

            // The clone does not need InitializeVM. Calling it would replace the copied edits with
            // the values from the model.
            return clone;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The reverse of InitializeVM. Each property is written onto the config passed in, and the
        /// same non-null sub-objects are assumed.
        /// </summary>
        private void SetData(AdminConfiguration config)
        {
            // The data channel values go back to the same five members that InitializeVM read them
            // from.
            config.DataChannel.Port = DataChannelPort;
            config.DataChannel.ControlFile = ActiveControlConfigFileName;
            config.DataChannel.LogFile = DataChannelLogFile;
            config.DataChannel.StreamFile = DataChannelStreamFile;
            config.DataChannel.EnableStreamToFile = DataChannelEnableStreamToFile;

            config.PriorityChannel.Port = PriorityChannelPort;
            config.PriorityChannel.LogFile = PriorityChannelLogFile;

            config.EventChannel.Port = EventChannelPort;
            config.EventChannel.LogFile = EventChannelLogFile;

            config.AliveChannel.Port = AliveChannelPort;
            config.AliveChannel.LogFile = AliveChannelLogFile;
            // The optional channel values are written to the top level of config, as they were
            // read.
            config.OptionalChannelPort = OptionalChannelPort;
            config.OptionalChannelInUse = OptionalChannelInUse;

            config.BCChannel.IP = BroadcastChannelAddress;
            config.BCChannel.Port = BroadcastChannelPort;
            config.BCChannel.SystemInfoBroadcastPeriod = BroadcastChannelSysinfo;
            config.BCChannel.StatusInfoBroadcastPeriod = BroadcastChannelStatinfo;

            config.ControllerSettings.FriendlyName = ControllerSettingsFriendlyName;
            config.ControllerSettings.HeadSerialNumber = ControllerSettingsHeadSerialNumber;
            config.ControllerSettings.LocalMode = ControllerSettingsLocalMode;
            config.ControllerSettings.BreakOk = ControllerSettingsBreakOk;
            config.ControllerSettings.Client = ControllerSettingsClient;
            config.ControllerSettings.Pendant = ControllerSettingsPendant;
            config.ControllerSettings.PendantPort = ControllerSettingsPendantPort;
            config.ControllerSettings.PendantPortSpeed = ControllerSettingsPendantPortSpeed;
            config.ControllerSettings.ApiPort = ControllerSettingsApiPort;
            config.ControllerSettings.ApiPortSpeed = ControllerSettingsApiPortSpeed;
            config.ControllerSettings.MotionPort = ControllerSettingsMotionPort;
            config.ControllerSettings.MotionPortSpeed = ControllerSettingsMotionPortSpeed;
            config.ControllerSettings.LaserPort = ControllerSettingsLaserPort;
            config.ControllerSettings.LaserPortSpeed = ControllerSettingsLaserPortSpeed;
            config.ControllerSettings.DebugPort = ControllerSettingsDebugPort;
            config.ControllerSettings.DebugPortSpeed = ControllerSettingsDebugPortSpeed;
            config.ControllerSettings.DfmPort = ControllerSettingsDfmPort;
            config.ControllerSettings.DfmPortSpeed = ControllerSettingsDfmPortSpeed;
            // The password property is written back to User.
            config.ControllerSettings.User = ControllerSettingsUserPassword;
            config.ControllerSettings.Admin = ControllerSettingsAdmin;
            config.ControllerSettings.LoggingLevel = ControllerSettingsLoggingLevel;

            // The network values are written into ControllerSettings alongside the controller
            // values.
            config.ControllerSettings.IPMode = NetworkSettingsIpMode;
            config.ControllerSettings.IPAddress = NetworkSettingsIpAddress;
            config.ControllerSettings.IPSubnet = NetworkSettingsIpSubnet;
            config.ControllerSettings.IPGateway = NetworkSettingsIpGateway;
            config.ControllerSettings.IPTimeout = NetworkSettingsIpTimeout;
            config.ControllerSettings.IPRetries = NetworkSettingsIpRetries;
            config.ControllerSettings.IPTryAgain = NetworkSettingsIpTryAgain;
        }

        /// <summary>
        /// Serializes admin with the device type from the editor services, and hands the resulting
        /// document to TextFieldValidator for writing.
        /// </summary>
        private void SaveXML(string filePath, AdminConfiguration admin)
        {
            XmlDocument xDoc = new XmlDocument();
            // Setting InnerXml parses the string, so XmlDocument throws an XmlException if
            // Serialize returns text that is not well-formed XML.
            xDoc.InnerXml = admin.Serialize(m_AdminEditorServices.DeviceType);

            // Writing and any file errors are left to WriteXmlDocToFile. No exception is caught
            // here.
            TextFieldValidator.WriteXmlDocToFile(filePath, xDoc);
        }
        #endregion
    }
}
