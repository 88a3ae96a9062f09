namespace WelveVex.ScanDevice.EC1000
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using LorneLor.SessionMain;
    using WelveVex.ScanDevice.Base;
    using WelveVex.ScanDevice.ScanInterface;

    /// <summary>
    /// An SMC controller found by the broadcast, as the gateway lists it: named by its MAC, reached
    /// through a session on its IP. The session's data channel is at SessionPort (the setting
    /// RENBETIX_SESSION_PORT, else 5000, the controller stand-in's default).
    /// </summary>
    internal class SMCDevice : IScanDevice
    {
        private const uint _sessionTimeout = 10;

        private const uint _applicationEvent = 0x5040;

        private const uint _processAbort = 9001;

        private const string _abortJobMessage = "<Data type=\"ServiceData\"><Msg id=\"Abort\" reason=\"Job\"/></Data>";

        private readonly Session session = new Session();

        private BroadcastSystemInfo systemInfo;

        private DeviceConnectionStatus connectionStatus = DeviceConnectionStatus.NotConnected;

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
            get { return DeviceScanningStatus.NotScanning; }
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
            if ((payloadHigh & 0xFFFF) == _applicationEvent && (payloadHigh >> 16) == _processAbort && this.ScanningStatusChanged != null)
            {
                this.ScanningStatusChanged(this, new ScanningStatusEventArgs(DeviceScanningStatus.NotScanning, DeviceScanningStatusChangeReason.Aborted));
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

        // The members below need the job encoder, the configuration files and the property pages
        // of this part, which are not built yet (see the project's list of removed files).
        public StartScanningStatus StartScanning(StorageLocation storageLocation, string jobName, JobExecutionStyle mode = JobExecutionStyle.ExecuteOnce) { throw NotBuilt(); }

        public StartScanningStatus StartScanning(ScanningInformation scanningInformation) { throw NotBuilt(); }

        public StartScanningStatus StartScanning(byte[] storedDocumentData) { throw NotBuilt(); }

        public DeviceConnectStatus LoadConfigFiles() { throw NotBuilt(); }

        public CommandGenerationMode MarkingMode() { throw NotBuilt(); }

        public uint PauseScanning() { throw NotBuilt(); }

        public uint ResumeScanning() { throw NotBuilt(); }

        public uint SendCommand(string command, string[] args) { throw NotBuilt(); }

        public uint SendDataCommand(float[] commandBytes) { throw NotBuilt(); }

        public StoredScanDocumentOperationStatus StoreScanDocument(ScanningInformation scanningInfo, byte[] scanDocumentData, StoredScanDocumentEntry scanDocumentEntry) { throw NotBuilt(); }

        public StoredScanDocumentOperationStatus StoreScanDocument(byte[] storedDocumentData, StoredScanDocumentEntry scanDocumentEntry) { throw NotBuilt(); }

        public StoredScanDocumentOperationStatus DeleteStoredScanDocument(StoredScanDocumentEntry scanDocumentEntry) { throw NotBuilt(); }

        public StoredScanDocumentOperationStatus RenameStoredScanDocument(StoredScanDocumentEntry scanDocumentEntry, string newFileName) { throw NotBuilt(); }

        public StoredScanDocumentEntry[] GetStoredScanDocumentList() { throw NotBuilt(); }

        public DigitalIOPinsCollection DigitalInputStatus { get { throw NotBuilt(); } }

        public DigitalIOPinsCollection DigitalOutputStatus { get { throw NotBuilt(); } }

        public Point3D LaserPositionStatus { get { throw NotBuilt(); } }

        public uint XY2GalvoStatus { get { throw NotBuilt(); } }

        public uint GSBGalvoStatus { get { throw NotBuilt(); } }

        public int MOTF0Position { get { throw NotBuilt(); } }

        public int MOTF1Position { get { throw NotBuilt(); } }

        public void OnDeviceStatusUpdating(DeviceStatusCategories categoriesToUpdate) { throw NotBuilt(); }

        public DeviceConfigurationData GetDeviceConfigurationData() { throw NotBuilt(); }

        public void ShowDevicePropertyPages(bool OkEnabled) { throw NotBuilt(); }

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

        public float GetEstimatedCycleTime(ScanningInformation scanningInformation) { throw NotBuilt(); }

        public bool GetMarkingMode(out CommandGenerationMode markingMode) { throw NotBuilt(); }

        public bool SetMarkingMode(CommandGenerationMode markingMode) { throw NotBuilt(); }

        private static NotSupportedException NotBuilt()
        {
            return new NotSupportedException("SMC device: this operation's driver files are not built yet.");
        }
    }
}
