namespace WelveVex.ScanDevice.EC1000
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using LorneLor.SessionMain;
    using WelveVex.ScanDevice.Base;
    using WelveVex.ScanDevice.ScanInterface;

    /// <summary>
    /// An SMC controller found by the broadcast, as the gateway lists it: named by its MAC, reached
    /// through a session on its IP. The session's data channel is at SessionPort (the setting
    /// RENBETIX_SESSION_PORT, else 5000, the controller stand-in's default). A scan document is
    /// encoded by the offline device and sent as one job packet; stored documents are job files
    /// (.job) in the controller's flash, USB or temp folder, moved by FTP.
    /// </summary>
    internal class SMCDevice : IScanDevice
    {
        private const uint _sessionTimeout = 10;

        private const uint _applicationEvent = 0x5040;

        private const uint _processAbort = 9001;

        private const string _abortJobMessage = "<Data type=\"ServiceData\"><Msg id=\"Abort\" reason=\"Job\"/></Data>";

        private const string _priorityMessage = "<Data type=\"ServiceData\"><Msg id=\"{0}\"{1}/></Data>";

        /// <summary>The session's data type of a job file (saved with the .job extension).</summary>
        private const int _jobDataType = 17;

        private static readonly StorageLocation[] _jobLocations = { StorageLocation.Flash, StorageLocation.Usb, StorageLocation.TempOnDevice };

        private readonly Session session = new Session();

        private BroadcastSystemInfo systemInfo;

        private DeviceConnectionStatus connectionStatus = DeviceConnectionStatus.NotConnected;

        private DeviceScanningStatus scanningStatus = DeviceScanningStatus.NotScanning;

        /// <summary>The controller's configuration files, once read (LoadConfigFiles).</summary>
        private SMCConfigurationEditor configuration;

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
        }

        public event EventHandler<ScanningStatusEventArgs> ScanningStatusChanged;

        public event EventHandler<ScriptMessageEventArgs> ScriptMessageReceived;

        public event EventHandler<ScriptCommandEventArgs> ScriptCommandReceived;

        public event EventHandler<CycleTimeEstimationDataEventArgs> CycleTimeEstimationDataReceived;

        /// <summary>Raised when the controller's advertised state changes.</summary>
        internal event EventHandler<StatusChangedEventArgs> StatusChanged;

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

        public bool CanLoadConfigurationDataFromScanDevice
        {
            get { return false; }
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
        /// job it aborted ends the scanning.
        /// </summary>
        private void OnSessionMessage(uint payloadHigh, uint payloadLow)
        {
            if ((payloadHigh & 0xFFFF) == _applicationEvent && (payloadHigh >> 16) == _processAbort)
            {
                this.SetScanningStatus(DeviceScanningStatus.NotScanning, DeviceScanningStatusChangeReason.Aborted);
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
            this.session.logoutSession(_sessionTimeout);
            this.connectionStatus = DeviceConnectionStatus.NotConnected;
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

        // The members below need the device's IO, galvo and reset commands, which this part's
        // built files do not hold.

        public CommandGenerationMode MarkingMode() { throw NotBuilt(); }

        public uint SendCommand(string command, string[] args) { throw NotBuilt(); }

        public uint SendDataCommand(float[] commandBytes) { throw NotBuilt(); }

        public DigitalIOPinsCollection DigitalInputStatus { get { throw NotBuilt(); } }

        public DigitalIOPinsCollection DigitalOutputStatus { get { throw NotBuilt(); } }

        public Point3D LaserPositionStatus { get { throw NotBuilt(); } }

        public uint XY2GalvoStatus { get { throw NotBuilt(); } }

        public uint GSBGalvoStatus { get { throw NotBuilt(); } }

        public int MOTF0Position { get { throw NotBuilt(); } }

        public int MOTF1Position { get { throw NotBuilt(); } }

        public void OnDeviceStatusUpdating(DeviceStatusCategories categoriesToUpdate) { throw NotBuilt(); }

        public DeviceConfigurationData GetDeviceConfigurationData() { throw NotBuilt(); }

        public void ShowDeviceInformation() { throw NotBuilt(); }

        public uint ClearInterlock(string interlockName) { throw NotBuilt(); }

        public object GetDeviceInternalInformation(string key) { throw NotBuilt(); }

        public void SetDeviceInternalInformation(string key, object info) { throw NotBuilt(); }

        public uint EnableFastIOMonitoring(string pinName, bool raiseOnHigh, bool raiseOnLow) { throw NotBuilt(); }

        public CorrectionFileUploadStatus UploadCorrectionFile(string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber) { throw NotBuilt(); }

        public uint ResetController() { throw NotBuilt(); }

        public uint ResetScanners() { throw NotBuilt(); }

        public uint RestartController() { throw NotBuilt(); }

        public uint SetControllerTime() { throw NotBuilt(); }

        public string GetScannerInfo(uint gsbLoc) { throw NotBuilt(); }

        public bool GetMarkingMode(out CommandGenerationMode markingMode) { throw NotBuilt(); }

        public bool SetMarkingMode(CommandGenerationMode markingMode) { throw NotBuilt(); }

        private static NotSupportedException NotBuilt()
        {
            return new NotSupportedException("SMC device: this operation's driver files are not built yet.");
        }
    }
}
