namespace WelveVex.ScanDevice.EC1000
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using LorneLor.CommonLib.Protocol;
    using LorneLor.SessionMain;
    using WelveVex.ScanDevice.Base;
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
    using WelveVex.ScanDevice.ScanInterface;

    /// <summary>
    /// An SMC controller found by the broadcast, as the gateway lists it: named by its MAC, reached
    /// through a session on its IP. The session's data channel is at SessionPort (the setting
    /// RENBETIX_SESSION_PORT, else 5000). A scan document is
    /// encoded by the offline device and sent as one job packet; stored documents are job files
    /// (.job) in the controller's flash, USB or temp folder, moved by FTP.
    /// </summary>
    internal class SMCDevice : IScanDevice
    {
        private const uint _sessionTimeout = 10;

        private const uint _applicationEvent = 0x5040;

        private const uint _processAbort = 9001;

        /// <summary>The controller's event of tripped interlocks: bits 0 to 3 of its low payload for Interlock1 to Interlock4.</summary>
        private const uint _interlock = 9021;

        /// <summary>The session's data event of a script's message: its argument the message's ScriptMessageType, its data the message's XML.</summary>
        private const uint _scriptMessageData = 4;

        private const string _abortJobMessage = "<Data type=\"ServiceData\"><Msg id=\"Abort\" reason=\"Job\"/></Data>";

        private const string _priorityMessage = "<Data type=\"ServiceData\"><Msg id=\"{0}\"{1}/></Data>";

        /// <summary>The session's data type of a job file (saved with the .job extension).</summary>
        private const int _jobDataType = 17;

        private static readonly StorageLocation[] _jobLocations = { StorageLocation.Flash, StorageLocation.Usb, StorageLocation.TempOnDevice };

        /// <summary>The session's errors "bad parameter" and "requested data not found".</summary>
        private const uint _badParameter = 9;

        private const uint _dataNotFound = 11;

        /// <summary>The form of the time SetSMCTime sets.</summary>
        private const string _timeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>The controller's user inputs and outputs, bits 0 to 3 of its DIO register.</summary>
        private const string _pinCategory = "DIO";

        private static readonly string[] _inputPins = { "UserIn1", "UserIn2", "UserIn3", "UserIn4" };

        private static readonly string[] _outputPins = { "UserOut1", "UserOut2", "UserOut3", "UserOut4" };

        /// <summary>The status categories the controller's registers answer.</summary>
        private const DeviceStatusCategories _registerCategories = DeviceStatusCategories.DigitalInputStatus | DeviceStatusCategories.DigitalOutputStatus | DeviceStatusCategories.LaserPositionStatus
            | DeviceStatusCategories.XY2GalvoStatus | DeviceStatusCategories.GSBGalvoStatus | DeviceStatusCategories.MOTF0Position | DeviceStatusCategories.MOTF1Position;

        private readonly Session session = new Session();

        private BroadcastSystemInfo systemInfo;

        private DeviceConnectionStatus connectionStatus = DeviceConnectionStatus.NotConnected;

        private DeviceScanningStatus scanningStatus = DeviceScanningStatus.NotScanning;

        /// <summary>The controller's configuration files, once read (LoadConfigFiles).</summary>
        private SMCConfigurationEditor configuration;

        /// <summary>The registers of the last read (OnDeviceStatusUpdating).</summary>
        private int inputs;

        private int outputs;

        private uint xy2GalvoStatus;

        private uint gsbGalvoStatus;

        private int motf0Position;

        private int motf1Position;

        private Point3D laserPosition = new Point3D();

        /// <summary>The calibration factors of the session, once read.</summary>
        private DeviceConfigurationData calibration;

        /// <summary>The inputs watched (EnableFastIOMonitoring): whether a rise, a fall raises the status change.</summary>
        private readonly Dictionary<string, bool[]> watchedInputs = new Dictionary<string, bool[]>();

        private readonly Dictionary<string, object> internalInformation = new Dictionary<string, object>();

        internal SMCDevice(NetDevice netDevice)
        {
            this.MAC = netDevice.LecDevice.MAC;
            this.IP = netDevice.BroadcastSystemInfo.IP;
            this.FriendlyName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", netDevice.BroadcastSystemInfo.FriendlyName, netDevice.BroadcastSystemInfo.IP);
            this.Ver = netDevice.BroadcastSystemInfo.FpgaFirmwareVersion;
            this.systemInfo = netDevice.BroadcastSystemInfo;
            string port = Environment.GetEnvironmentVariable("RENBETIX_SESSION_PORT");
            this.SessionPort = string.IsNullOrEmpty(port) ? 5000 : int.Parse(port, CultureInfo.InvariantCulture);
            this.session.OnMessageEvent += this.OnSessionMessage;
            this.session.OnConnectionEvent += this.OnSessionConnection;
            this.session.OnDataEvent += this.OnSessionData;
        }

        public event EventHandler<ScanningStatusEventArgs> ScanningStatusChanged;

        public event EventHandler<ScriptMessageEventArgs> ScriptMessageReceived;

        public event EventHandler<ScriptCommandEventArgs> ScriptCommandReceived;

        public event EventHandler<CycleTimeEstimationDataEventArgs> CycleTimeEstimationDataReceived;

        /// <summary>Raised when the controller's advertised state changes.</summary>
        internal event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>Raised for each interlock the controller reports tripped.</summary>
        internal event EventHandler<InterlockEventArgs> EmergeStoped;

        public string MAC { get; private set; }

        public string IP { get; set; }

        public string Ver { get; set; }

        public int SessionPort { get; set; }

        public EC1000.Architectures.NetDevice.PortType PortType { get; set; }

        public string UniqueName
        {
            get { return this.MAC; }
        }

        public string FriendlyName { get; set; }

        /// <summary>A controller advertising Server_NotAvailable can't take a session.</summary>
        public bool IsReachable
        {
            get { return (this.systemInfo.StateCode & (int)ServerState.Server_NotAvailable) == 0; }
        }

        public DeviceConnectionStatus ConnectionStatus
        {
            get { return this.connectionStatus; }
        }

        public DeviceScanningStatus ScanningStatus
        {
            get { return this.scanningStatus; }
        }

        /// <summary>
        /// The configuration files are read through the session, so they can be loaded while one
        /// is open (connected or attached).
        /// </summary>
        public bool CanLoadConfigurationDataFromScanDevice
        {
            get { return this.connectionStatus != DeviceConnectionStatus.NotConnected; }
        }

        internal void UpdateBroadcastSystemInfo(BroadcastSystemInfo info)
        {
            bool changed = info.StateCode != this.systemInfo.StateCode;
            this.systemInfo = info;
            if (changed && this.StatusChanged != null)
            {
                this.StatusChanged(this, new StatusChangedEventArgs(this.UniqueName));
            }
        }

        /// <summary>
        /// The controller's events (the session passes them on only while it has a listener): a
        /// job it aborted ends the scanning; each interlock it reports tripped is raised by name
        /// (Interlock1 to Interlock4, as ClearInterlock takes them).
        /// </summary>
        private void OnSessionMessage(uint payloadHigh, uint payloadLow)
        {
            if ((payloadHigh & 0xFFFF) == _applicationEvent && (payloadHigh >> 16) == _processAbort)
            {
                this.SetScanningStatus(DeviceScanningStatus.NotScanning, DeviceScanningStatusChangeReason.Aborted);
            }
            else if ((payloadHigh & 0xFFFF) == _applicationEvent && (payloadHigh >> 16) == _interlock && this.EmergeStoped != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    if ((payloadLow & (1u << i)) != 0)
                    {
                        this.EmergeStoped(this, new InterlockEventArgs(this.UniqueName, (ExternalPauseControlPinType.Interlock1 + i).ToString(), null));
                    }
                }
            }
        }

        /// <summary>
        /// The controller's data events: a script's report or error message is raised as
        /// ScriptMessageReceived.
        /// </summary>
        private void OnSessionData(uint payloadHigh, uint payloadLow, string data)
        {
            if ((payloadHigh & 0xFFFF) == _scriptMessageData && this.ScriptMessageReceived != null)
            {
                ScriptMessage message = LightningII.ScriptMessageFactory.CreateScriptMessage((ScriptMessageType)(payloadHigh >> 16), data);
                this.ScriptMessageReceived(this, new ScriptMessageEventArgs(message));
            }
        }

        /// <summary>
        /// The session's connection events: a session that ended (the controller dropped it, its
        /// heartbeat was lost, a restart) leaves the device not connected, and the device raises
        /// its status change.
        /// </summary>
        private void OnSessionConnection(string name, bool connected)
        {
            if (!connected && this.connectionStatus != DeviceConnectionStatus.NotConnected)
            {
                this.connectionStatus = DeviceConnectionStatus.NotConnected;
                if (this.StatusChanged != null)
                {
                    this.StatusChanged(this, new StatusChangedEventArgs(this.UniqueName));
                }
            }
        }

        private void SetScanningStatus(DeviceScanningStatus status, DeviceScanningStatusChangeReason reason)
        {
            this.scanningStatus = status;
            if (this.ScanningStatusChanged != null)
            {
                this.ScanningStatusChanged(this, new ScanningStatusEventArgs(status, reason));
            }
        }

        public DeviceConnectStatus Connect()
        {
            if (this.connectionStatus == DeviceConnectionStatus.Connected)
            {
                return DeviceConnectStatus.DeviceAlreadyInUse;
            }

            uint result = this.session.loginSession(string.Empty, this.IP, this.SessionPort, _sessionTimeout);
            if (result != 0)
            {
                return DeviceConnectStatus.DeviceConnectionFailed(this.session.GetErrorCodeDescription(result));
            }

            this.connectionStatus = DeviceConnectionStatus.Connected;
            this.calibration = null;
            return DeviceConnectStatus.Success;
        }

        public DeviceConnectStatus Attach()
        {
            uint result = this.session.attachSession(string.Empty, this.IP, this.SessionPort, string.Empty, string.Empty, _sessionTimeout);
            if (result != 0)
            {
                return DeviceConnectStatus.DeviceConnectionFailed(this.session.GetErrorCodeDescription(result));
            }

            this.connectionStatus = DeviceConnectionStatus.Attached;
            return DeviceConnectStatus.Success;
        }

        public void Disconnect()
        {
            lock (this.session)
            {
                this.session.logoutSession(_sessionTimeout);
                this.connectionStatus = DeviceConnectionStatus.NotConnected;
            }
        }

        public void Detach()
        {
            this.Disconnect();
        }

        /// <summary>Aborts the running job; 0 when the controller took the abort.</summary>
        internal uint StopExecute()
        {
            if (this.connectionStatus == DeviceConnectionStatus.NotConnected)
            {
                return 0;
            }

            return this.session.sendPriorityData(_abortJobMessage, _sessionTimeout);
        }

        public uint StopScanning()
        {
            return this.StopExecute();
        }

        public uint SendPriorityData(string strPriorityMessage, uint uiTimeout)
        {
            return this.session.sendPriorityData(strPriorityMessage, uiTimeout);
        }

        public uint GetPriorityData(string strPriorityMessage, out string pstrRequestedData, uint uiTimeout)
        {
            return this.session.getPriorityData(strPriorityMessage, out pstrRequestedData, uiTimeout);
        }

        public uint SendStreamData(string strData, uint uiTimeout)
        {
            return this.session.sendStreamData(strData, uiTimeout);
        }

        public uint SendDataCommand(byte[] commandBytes)
        {
            return this.session.sendStreamData(commandBytes);
        }

        public uint SendFixedData(string strData, string strStorageName, uint uiTimeout)
        {
            return this.session.sendFixedData(strData, strStorageName, uiTimeout);
        }

        public uint RequestFixedData(int iDataType, out string pstrData, uint uiTimeout)
        {
            return this.session.requestFixedData(iDataType, out pstrData, uiTimeout);
        }

        public uint RequestFixedData(string strStorageName, int iDataType, out string pstrData, uint uiTimeout)
        {
            return this.session.requestFixedData(iDataType, strStorageName, out pstrData, uiTimeout);
        }

        public uint SendCorrectionData(uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForAck)
        {
            return this.session.sendCorrectionData(uiTableId, strCorrTableFileName, dScaleX, dScaleY, dRotation, dDx, dDy, uiTimeout, bWaitForAck);
        }

        public uint SendCorrectionData(uint uiTableId, string pstrCorrTableFileName, double dM00, double dM01, double dM10, double dM11, double dDx, double dDy, uint uiTimeout, bool bWait)
        {
            return this.session.sendCorrectionData(uiTableId, pstrCorrTableFileName, dM00, dM01, dM10, dM11, dDx, dDy, uiTimeout, bWait);
        }

        public uint SendCorrectionData(uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotationX, double dRotationY, double dRotationZ, double dDx, double dDy, double dDz, uint uiTimeout, bool bWaitForAck)
        {
            return this.session.sendCorrectionData(uiTableId, strCorrTableFileName, dScaleX, dScaleY, dRotationX, dRotationY, dRotationZ, dDx, dDy, dDz, uiTimeout, bWaitForAck);
        }

        /// <summary>The controller's advert, by its field names.</summary>
        public Dictionary<string, string> GetDeviceInformation()
        {
            return new Dictionary<string, string>
            {
                { "FriendlyName", this.systemInfo.FriendlyName },
                { "MAC", this.systemInfo.MAC },
                { "IP", this.systemInfo.IP },
                { "MSN", this.systemInfo.Msn },
                { "HSN", this.systemInfo.HSN },
                { "AVer", this.systemInfo.Aver },
                { "PVer", this.systemInfo.Pver },
                { "FpgaFirmwareVersion", this.systemInfo.FpgaFirmwareVersion },
                { "ScriptEngineVersion", this.systemInfo.ScriptEngineVersion },
            };
        }

        /// <summary>Runs a job stored on the controller (the controller finds it by name).</summary>
        public StartScanningStatus StartScanning(StorageLocation storageLocation, string jobName, JobExecutionStyle mode = JobExecutionStyle.ExecuteOnce)
        {
            string message = string.Format(CultureInfo.InvariantCulture, _priorityMessage, "ExecuteJob", " name=\"" + System.Security.SecurityElement.Escape(jobName) + "\"");
            return this.Started(this.session.sendPriorityData(message, _sessionTimeout));
        }

        /// <summary>Encodes the document as a job and sends it as one job packet.</summary>
        public StartScanningStatus StartScanning(ScanningInformation scanningInformation)
        {
            return this.StartScanning(new SMCOfflineDevice().StoreScanDocument(scanningInformation, null));
        }

        /// <summary>Sends a job encoded before (a stored document's data) as it is.</summary>
        public StartScanningStatus StartScanning(byte[] storedDocumentData)
        {
            return this.Started(this.session.sendStreamData(storedDocumentData));
        }

        private StartScanningStatus Started(uint result)
        {
            if (result != 0)
            {
                return StartScanningStatus.DeviceCommunicationFailure(this.session.GetErrorCodeDescription(result));
            }

            this.SetScanningStatus(DeviceScanningStatus.Scanning, DeviceScanningStatusChangeReason.None);
            return StartScanningStatus.Success;
        }

        /// <summary>Suspends the running job.</summary>
        public uint PauseScanning()
        {
            uint result = this.session.sendPriorityData(string.Format(CultureInfo.InvariantCulture, _priorityMessage, "Suspend", string.Empty), _sessionTimeout);
            if (result == 0)
            {
                this.SetScanningStatus(DeviceScanningStatus.Paused, DeviceScanningStatusChangeReason.None);
            }

            return result;
        }

        /// <summary>Resumes the suspended job.</summary>
        public uint ResumeScanning()
        {
            uint result = this.session.sendPriorityData(string.Format(CultureInfo.InvariantCulture, _priorityMessage, "Resume", string.Empty), _sessionTimeout);
            if (result == 0)
            {
                this.SetScanningStatus(DeviceScanningStatus.Scanning, DeviceScanningStatusChangeReason.None);
            }

            return result;
        }

        /// <summary>Stores the document's job as a job file in the entry's location.</summary>
        public StoredScanDocumentOperationStatus StoreScanDocument(ScanningInformation scanningInfo, byte[] scanDocumentData, StoredScanDocumentEntry scanDocumentEntry)
        {
            return this.StoreScanDocument(new SMCOfflineDevice().StoreScanDocument(scanningInfo, scanDocumentEntry), scanDocumentEntry);
        }

        public StoredScanDocumentOperationStatus StoreScanDocument(byte[] storedDocumentData, StoredScanDocumentEntry scanDocumentEntry)
        {
            return this.Stored(this.session.sendBinaryData(_jobDataType, (int)scanDocumentEntry.StorageLocation, storedDocumentData, scanDocumentEntry.FileName, true, _sessionTimeout, true));
        }

        public StoredScanDocumentOperationStatus DeleteStoredScanDocument(StoredScanDocumentEntry scanDocumentEntry)
        {
            return this.Stored(this.session.manageJobData((int)scanDocumentEntry.StorageLocation, scanDocumentEntry.FileName, null, 0, _sessionTimeout));
        }

        public StoredScanDocumentOperationStatus RenameStoredScanDocument(StoredScanDocumentEntry scanDocumentEntry, string newFileName)
        {
            return this.Stored(this.session.manageJobData((int)scanDocumentEntry.StorageLocation, scanDocumentEntry.FileName, newFileName, 1, _sessionTimeout));
        }

        /// <summary>The job files of the flash, USB and temp folders.</summary>
        public StoredScanDocumentEntry[] GetStoredScanDocumentList()
        {
            List<StoredScanDocumentEntry> entries = new List<StoredScanDocumentEntry>();
            foreach (StorageLocation location in _jobLocations)
            {
                int count;
                string jobList;
                if (this.session.requestJobNameList((int)location, out count, out jobList, _sessionTimeout) == 0 && count > 0)
                {
                    entries.AddRange(XElement.Parse(jobList).Elements("Job").Select(job => new StoredScanDocumentEntry((string)job.Attribute("name"), location)));
                }
            }

            return entries.ToArray();
        }

        private StoredScanDocumentOperationStatus Stored(uint result)
        {
            return new StoredScanDocumentOperationStatus(result == 0, result == 0 ? string.Empty : this.session.GetErrorCodeDescription(result));
        }

        public float GetEstimatedCycleTime(ScanningInformation scanningInformation)
        {
            return new SMCOfflineDevice().GetEstimatedCycleTime(scanningInformation);
        }

        internal string GetErrorCodeDescription(uint result)
        {
            return this.session.GetErrorCodeDescription(result);
        }

        /// <summary>
        /// Reads the controller's configuration: its control configuration file and the laser, lens
        /// and user files it names.
        /// </summary>
        public DeviceConnectStatus LoadConfigFiles()
        {
            SMCConfigurationEditor editor = new SMCConfigurationEditor(this);
            uint result = editor.Load();
            if (result != 0)
            {
                return DeviceConnectStatus.DeviceConnectionFailed(this.session.GetErrorCodeDescription(result));
            }

            this.configuration = editor;
            return DeviceConnectStatus.Success;
        }

        /// <summary>The configuration read by LoadConfigFiles (null before).</summary>
        internal SMCConfigurationEditor Configuration
        {
            get { return this.configuration; }
        }

        /// <summary>
        /// The controller's property pages over its configuration files (read first if they were
        /// not); OK writes the edited files back to the controller.
        /// </summary>
        public void ShowDevicePropertyPages(bool OkEnabled)
        {
            if (this.configuration == null && this.LoadConfigFiles().ConnectionStatus != ConnectCallStatus.Success)
            {
                return;
            }

            this.configuration.ShowDialog(OkEnabled);
        }

        /// <summary>
        /// The control configuration's command generation mode (the controller's configuration is
        /// read first if it was not); ScanPack, the configuration's default, when it can't be read.
        /// </summary>
        public CommandGenerationMode MarkingMode()
        {
            CommandGenerationMode markingMode;
            this.GetMarkingMode(out markingMode);
            return markingMode;
        }

        public bool GetMarkingMode(out CommandGenerationMode markingMode)
        {
            ControlConfigurationVM control;
            bool read = this.ReadControlConfiguration(out control) == 0;
            markingMode = read ? control.CommandGenerationModeType : CommandGenerationMode.ScanPack;
            return read;
        }

        /// <summary>Writes the mode into the controller's control configuration file.</summary>
        public bool SetMarkingMode(CommandGenerationMode markingMode)
        {
            ControlConfigurationVM control;
            if (this.ReadControlConfiguration(out control) != 0)
            {
                return false;
            }

            control.CommandGenerationModeType = markingMode;
            control.IsDirty = true;
            return this.configuration.Save() == 0;
        }

        /// <summary>The active control configuration's view model; the session's error when it can't be read.</summary>
        private uint ReadControlConfiguration(out ControlConfigurationVM control)
        {
            control = null;
            if (this.configuration == null)
            {
                SMCConfigurationEditor editor = new SMCConfigurationEditor(this);
                uint result = editor.Load();
                if (result != 0)
                {
                    return result;
                }

                this.configuration = editor;
            }

            control = this.configuration.GetDevicePropertyPageVM(ActiveFileType.ActiveControlConfigFile) as ControlConfigurationVM;
            return control == null ? _dataNotFound : 0;
        }

        /// <summary>Passes a command and its arguments to the script the controller runs.</summary>
        public uint SendCommand(string command, string[] args)
        {
            XElement message = new XElement("Msg", new XAttribute("id", "SendCommand"), new XElement("Command", command));
            foreach (string arg in args)
            {
                message.Add(new XElement("Arg", arg));
            }

            return this.session.sendPriorityData(new XElement("Data", new XAttribute("type", "ServiceData"), message).ToString(), _sessionTimeout);
        }

        /// <summary>Sends the floats as a command stream, as SendDataCommand sends bytes.</summary>
        public uint SendDataCommand(float[] commandBytes)
        {
            byte[] bytes = new byte[commandBytes.Length * sizeof(float)];
            Buffer.BlockCopy(commandBytes, 0, bytes, 0, bytes.Length);
            return this.SendDataCommand(bytes);
        }

        /// <summary>The controller's user inputs at the last register read (OnDeviceStatusUpdating).</summary>
        public DigitalIOPinsCollection DigitalInputStatus
        {
            get { return Pins(_inputPins, this.inputs); }
        }

        /// <summary>The controller's user outputs at the last register read.</summary>
        public DigitalIOPinsCollection DigitalOutputStatus
        {
            get { return Pins(_outputPins, this.outputs); }
        }

        /// <summary>Where the galvos pointed at the last register read, in mm (their bits over the first head's calibration factors).</summary>
        public Point3D LaserPositionStatus
        {
            get { return this.laserPosition; }
        }

        public uint XY2GalvoStatus
        {
            get { return this.xy2GalvoStatus; }
        }

        public uint GSBGalvoStatus
        {
            get { return this.gsbGalvoStatus; }
        }

        public int MOTF0Position
        {
            get { return this.motf0Position; }
        }

        public int MOTF1Position
        {
            get { return this.motf1Position; }
        }

        private static DigitalIOPinsCollection Pins(string[] names, int levels)
        {
            string[] categories = new string[names.Length];
            int[] numbers = new int[names.Length];
            bool[] values = new bool[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                categories[i] = _pinCategory;
                numbers[i] = i + 1;
                values[i] = (levels & (1 << i)) != 0;
            }

            return new DigitalIOPinsCollection(categories, names, numbers, values);
        }

        /// <summary>
        /// Reads the controller's registers (GetRegisters) when the manager asks for the IO,
        /// position, galvo or encoder categories, or an input is watched; the status members
        /// answer from that read. A watched input that rose or fell as asked raises the device's
        /// status change.
        /// </summary>
        public void OnDeviceStatusUpdating(DeviceStatusCategories categoriesToUpdate)
        {
            string registers;
            DeviceConfigurationData factors = this.calibration;
            bool position = (categoriesToUpdate & DeviceStatusCategories.LaserPositionStatus) != DeviceStatusCategories.None;

            // The requests and the session's logout (Disconnect) take turns.
            lock (this.session)
            {
                if (this.connectionStatus != DeviceConnectionStatus.Connected || ((categoriesToUpdate & _registerCategories) == DeviceStatusCategories.None && this.watchedInputs.Count == 0))
                {
                    return;
                }

                if (this.session.getPriorityData(string.Format(CultureInfo.InvariantCulture, _priorityMessage, "GetRegisters", string.Empty), out registers, _sessionTimeout) != 0 || string.IsNullOrEmpty(registers))
                {
                    return;
                }

                if (position && factors == null && this.ReadCalibration(out factors) == 0)
                {
                    this.calibration = factors;
                }
            }

            XElement data = XElement.Parse(registers);
            int previousInputs = this.inputs;
            this.inputs = (int)Register(data, "DIO.IN");
            this.outputs = (int)Register(data, "DIO.OUT");
            this.xy2GalvoStatus = Register(data, "XY2Status");
            this.gsbGalvoStatus = Register(data, "GSBStatus");
            this.motf0Position = (int)Register(data, "MOTF0Position");
            this.motf1Position = (int)Register(data, "MOTF1Position");
            if (position && factors != null)
            {
                this.laserPosition = new Point3D((int)Register(data, "XVectCmd") / factors.XFactor, (int)Register(data, "YVectCmd") / factors.YFactor, (int)Register(data, "ZVectCmd") / factors.ZFactor);
            }

            bool changed = false;
            lock (this.watchedInputs)
            {
                foreach (KeyValuePair<string, bool[]> input in this.watchedInputs)
                {
                    int bit = 1 << Array.IndexOf(_inputPins, input.Key);
                    changed |= (input.Value[0] && (previousInputs & bit) == 0 && (this.inputs & bit) != 0) || (input.Value[1] && (previousInputs & bit) != 0 && (this.inputs & bit) == 0);
                }
            }

            if (changed && this.StatusChanged != null)
            {
                this.StatusChanged(this, new StatusChangedEventArgs(this.UniqueName));
            }
        }

        /// <summary>A register of the session's register list: hexadecimal (0x...) or decimal.</summary>
        private static uint Register(XElement registers, string name)
        {
            string value = (string)registers.Element(name);
            return value.StartsWith("0x", StringComparison.Ordinal) ? uint.Parse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) : (uint)int.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The controller's calibration factors (GetCalFactors), the first head's bits per mm on X,
        /// Y and Z, read as the device manager's GetCalfactor reads them.
        /// </summary>
        public DeviceConfigurationData GetDeviceConfigurationData()
        {
            DeviceConfigurationData configurationData;
            uint result = this.ReadCalibration(out configurationData);
            if (result != 0)
            {
                throw new PriorityMessageFailedException("Error code: " + result.ToString(CultureInfo.InvariantCulture));
            }

            this.calibration = configurationData;
            return configurationData;
        }

        private uint ReadCalibration(out DeviceConfigurationData configurationData)
        {
            configurationData = null;
            string factors;
            uint result = this.session.getPriorityData(string.Format(CultureInfo.InvariantCulture, _priorityMessage, "GetCalFactors", string.Empty), out factors, _sessionTimeout);
            if (result != 0 || string.IsNullOrEmpty(factors))
            {
                return result != 0 ? result : _dataNotFound;
            }

            Data data;
            using (TextReader reader = new StringReader(factors))
            {
                data = (Data)new XmlSerializer(typeof(Data)).Deserialize(reader);
            }

            configurationData = new DeviceConfigurationData { XFactor = Convert.ToSingle(data.XKFactor1), YFactor = Convert.ToSingle(data.YKFactor1), ZFactor = Convert.ToSingle(data.ZKFactor1) };
            return 0;
        }

        /// <summary>Shows the controller's advert (GetDeviceInformation).</summary>
        public void ShowDeviceInformation()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> field in this.GetDeviceInformation())
            {
                text.AppendLine(field.Key + ": " + field.Value);
            }

            MessageBox.Show(text.ToString(), this.FriendlyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Clears a tripped interlock (Interlock1 to Interlock4; any other name clears all four):
        /// SetInterlockEnable names the interlocks the controller re-arms.
        /// </summary>
        public uint ClearInterlock(string interlockName)
        {
            ExternalPauseControlPinType pin;
            int interlocks = Enum.TryParse(interlockName, out pin) && pin >= ExternalPauseControlPinType.Interlock1 && pin <= ExternalPauseControlPinType.Interlock4 ? 1 << (pin - ExternalPauseControlPinType.Interlock1) : 0xF;
            return this.SendPriority("SetInterlockEnable", " config=\"" + interlocks.ToString("X", CultureInfo.InvariantCulture) + "\"");
        }

        /// <summary>The value set here for the key, else the controller's (DataRequest); null when it has none.</summary>
        public object GetDeviceInternalInformation(string key)
        {
            object info;
            if (this.internalInformation.TryGetValue(key, out info))
            {
                return info;
            }

            string values;
            if (this.session.getPriorityData(string.Format(CultureInfo.InvariantCulture, _priorityMessage, "DataRequest", " keys=\"" + SecurityElement.Escape(key) + "\""), out values, _sessionTimeout) != 0 || string.IsNullOrEmpty(values))
            {
                return null;
            }

            XElement value = XElement.Parse(values).Elements("DataValue").FirstOrDefault(element => (string)element.Attribute("key") == key);
            return value == null ? null : value.Value;
        }

        public void SetDeviceInternalInformation(string key, object info)
        {
            this.internalInformation[key] = info;
        }

        /// <summary>
        /// Watches a user input (UserIn1 to UserIn4; 9, a bad parameter, for another pin) in the
        /// register reads: one that finds it risen (raiseOnHigh) or fallen (raiseOnLow) raises the
        /// device's status change.
        /// </summary>
        public uint EnableFastIOMonitoring(string pinName, bool raiseOnHigh, bool raiseOnLow)
        {
            if (Array.IndexOf(_inputPins, pinName) < 0)
            {
                return _badParameter;
            }

            lock (this.watchedInputs)
            {
                this.watchedInputs[pinName] = new[] { raiseOnHigh, raiseOnLow };
            }

            return 0;
        }

        /// <summary>
        /// Writes the correction table into the controller's config folder as the name's .xml file;
        /// makeActive makes it the control configuration's table of that number (1 to 4, 0 the
        /// first) and writes the configuration back.
        /// </summary>
        public CorrectionFileUploadStatus UploadCorrectionFile(string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber)
        {
            uint result = this.session.sendFixedData(correctionTableFileData, correctionTableFileName, _sessionTimeout);
            ControlConfigurationVM control;
            if (result == 0 && makeActive && (result = this.ReadControlConfiguration(out control)) == 0)
            {
                string fileName = Path.GetFileNameWithoutExtension(correctionTableFileName) + ".xml";
                switch (correctionTableNumber)
                {
                    case 0:
                    case 1:
                        control.ActiveCorrectionFile1 = fileName;
                        break;
                    case 2:
                        control.ActiveCorrectionFile2 = fileName;
                        break;
                    case 3:
                        control.ActiveCorrectionFile3 = fileName;
                        break;
                    case 4:
                        control.ActiveCorrectionFile4 = fileName;
                        break;
                    default:
                        result = _badParameter;
                        break;
                }

                if (result == 0)
                {
                    control.IsDirty = true;
                    result = this.configuration.Save();
                }
            }

            return result == 0 ? CorrectionFileUploadStatus.Success : CorrectionFileUploadStatus.Failure(this.session.GetErrorCodeDescription(result));
        }

        /// <summary>Stops every sequence the controller runs or holds (StopAllSequences): its job ends.</summary>
        public uint ResetController()
        {
            uint result = this.SendPriority("StopAllSequences", string.Empty);
            if (result == 0)
            {
                this.SetScanningStatus(DeviceScanningStatus.NotScanning, DeviceScanningStatusChangeReason.Aborted);
            }

            return result;
        }

        /// <summary>Restarts the DSP of the scan head at the first location of the galvo serial bus (an L-II message).</summary>
        public uint ResetScanners()
        {
            LIIMessageReader reply;
            return new LIIMessage(this.session).sendAndGetL2Priority(out reply, 0, LIIMessageType.L2MSG_RESTART_DSP, LIIMessageFunctionId.L2MSG_NULL);
        }

        /// <summary>
        /// Restarts the controller's server (Restart), which ends the session: the device is
        /// disconnected and raises its status change.
        /// </summary>
        public uint RestartController()
        {
            uint result = this.SendPriority("Restart", string.Empty);
            if (result == 0)
            {
                this.Disconnect();
                if (this.StatusChanged != null)
                {
                    this.StatusChanged(this, new StatusChangedEventArgs(this.UniqueName));
                }
            }

            return result;
        }

        /// <summary>Sets the controller's clock to this computer's (SetSMCTime).</summary>
        public uint SetControllerTime()
        {
            return this.SendPriority("SetSMCTime", " time=\"" + DateTime.Now.ToString(_timeFormat, CultureInfo.InvariantCulture) + "\"");
        }

        /// <summary>
        /// The firmware version of the scan head at that location of the galvo serial bus (an L-II
        /// version read), its words joined by dots; empty when no head answers there.
        /// </summary>
        public string GetScannerInfo(uint gsbLoc)
        {
            LIIMessageReader reply;
            if (new LIIMessage(this.session).sendAndGetL2Priority(out reply, (int)gsbLoc, LIIMessageType.L2MSG_READ_FUNCTION, LIIMessageFunctionId.L2MSG_VERSION) != 0 || reply.Data == null)
            {
                return string.Empty;
            }

            return string.Join(".", reply.Data);
        }

        private uint SendPriority(string id, string attributes)
        {
            return this.session.sendPriorityData(string.Format(CultureInfo.InvariantCulture, _priorityMessage, id, attributes), _sessionTimeout);
        }
    }
}
