using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Result of a connect attempt; Success is the first member and so the default value.
    /// </summary>
    public enum ConnectCallStatus
    {
        Success,
        DeviceAlreadyInUse,
        DeviceCommunicationFailure,
        DeviceConnectionFailure,
    }

    /// <summary>
    /// Only two outcomes are defined, so a caller learns nothing about why an upload failed.
    /// </summary>
    public enum CorrectionFileUploadCallStatus
    {
        Success,
        Failure,
    }

    /// <summary>
    /// Defines a set of constants that represent the scanner connection status
    /// </summary>
    public enum DeviceConnectionStatus
    {
        /// <summary>
        /// Connected is member zero, so an uninitialised status field reads as Connected.
        /// </summary>
        Connected,
        NotConnected,
        NotAvailableForConnection,
        ConnectedWithError,
        NotConnectedInError,
        /// <summary>
        /// The device is attached to (watched, not controlled by) this application.
        /// </summary>
        Attached,
    }

    /// <summary>
    /// Defines a set of constants that represent the scanning status for a device
    /// </summary>
    public enum DeviceScanningStatus
    {
        /// <summary>
        /// Scanning is member zero, so a default value of this enum reads as Scanning rather than
        /// NotScanning.
        /// </summary>
        Scanning,
        NotScanning,
        Paused,
    }

    /// <summary>
    /// Defines a set of constants that represent the reason for the scanning status change
    /// </summary>
    public enum DeviceScanningStatusChangeReason
    {
        /// <summary>
        /// None is the default and fits status changes that have no specific cause.
        /// </summary>
        None,
        Completed,
        Aborted,
        Disconnected,
        DeviceException,
    }

    /// <summary>
    /// Defines a common interface that needs to be implemented by all scanheads
    /// </summary>
    public interface IScanDevice
    {
        /// <summary>
        /// Start scanning on the scanner based on the style jobExecutionStyle and the storageLocation given.
        /// If the scanning is already in progress i.e. not ScanningStatus.NotScanning, this call will silently fail).
        /// Record this call for History of action if scanning started successfully.
        /// </summary>
        /// <param name="storageLocation">Storage Location for the generated scan commands. The generated
        /// commands will be stored if the StorageLocation mode is Flash.
        /// If mode is StorageLocation mode is RAM, the the commands will be directly writtent to the scanner.
        /// </param>
        /// <param name="jobName">The job name for Flash storage location mode</param>
        /// <param name="mode">Specifies execution style - single instance or repeating until stopped
        /// </param>
        /// <returns>StartScanningStatus</returns>
        StartScanningStatus StartScanning(StorageLocation storageLocation, string jobName, JobExecutionStyle mode = JobExecutionStyle.ExecuteOnce);

        /// <summary>
        /// Start scanning on the scanner based on the ScanningInformation object. This ScanningInformation
        /// object contains the ScanDocument, PrintingOrigin, ScanningParameter Dictionary, JobName, JobStyle etc.
        /// The Hardware Configuration object is also in this ScanningInformation, to be used for configuring
        /// the HW devices if specified by so.
        /// If the scanning is already in progress i.e. not ScanningStatus.NotScanning, this call will silently fail).
        /// Record this call for History of action if scanning started successfully.
        /// </summary>
        /// <param name="scanningInformation">Scanning Information for startscanning
        /// </param>
        /// <returns>StartScanningStatus</returns>
        StartScanningStatus StartScanning(ScanningInformation scanningInformation);

        /// <summary>
        /// Start scanning using the raw scanning commands of the given stored document data.
        /// The ScanningInformation is stored as the first entry of the data.
        /// </summary>
        /// <param name="storedDocumentData">Scanning Information for startscanning
        /// --> Precondition: First entry of the data should be serialized ScanningInformation type
        /// </param>
        /// <returns>StartScanningStatus</returns>
        StartScanningStatus StartScanning(byte[] storedDocumentData);

        /// <summary>
        /// Event to indicate scanning status changed
        /// </summary>
        event EventHandler<ScanningStatusEventArgs> ScanningStatusChanged;

        /// <summary>
        /// Event to indicate data is received from the ISM's script
        /// </summary>
        event EventHandler<ScriptMessageEventArgs> ScriptMessageReceived;

        /// <summary>
        /// Event to indicate that a command is received from the ISM
        /// </summary>
        event EventHandler<ScriptCommandEventArgs> ScriptCommandReceived;

        /// <summary>
        /// Event to indicate that we have received CycleTime Estimation Data
        /// </summary>
        event EventHandler<CycleTimeEstimationDataEventArgs> CycleTimeEstimationDataReceived;

        /// <summary>
        /// Connect the instance of the scanning device to the scanner
        /// This call is normally to be called after Attach to the device. 
        /// The device should already be Attach()
        /// This will cause initialization and configuration data to be retrieved.
        /// After this call, the scanner is ready to accept new commands.
        /// </summary>
        /// <returns>Returns connection status</returns>
        DeviceConnectStatus Connect();

        /// <summary>
        /// Attach the instance of the scanning device to the scanner, but does not load 
        /// configuration data yet. Use Connect() or LoadConfigFiles for that purpose.
        /// If Attach() is successfull (DeviceConnectStatus.Connected), the scanner can start
        /// scanning.
        /// </summary>
        DeviceConnectStatus Attach();

        /// <summary>
        /// The device is attached
        /// This call will retrieve configuration parameters from the scanner into the device instance.
        /// This enables the user interface on the client machine to open without actually connecting
        /// the scanner. If you call Connect() or Attach(), it is not necessary to call this method.
        /// </summary>
        DeviceConnectStatus LoadConfigFiles();

        /// <summary>
        /// This method will return True if this Device Gateway implementation has received
        /// Configuration Data as part of the Connect call; this can avoid the need explicitly retrieve configuration
        /// data via a call to LoadConfigFiles.
        /// </summary>
        bool CanLoadConfigurationDataFromScanDevice { get; }

        /// <summary>
        /// Get the current operational mode of the scan device
        /// </summary>
        /// <returns>Current CommandGenerationMode</returns>
        CommandGenerationMode MarkingMode();

        /// <summary>
        /// Disconnect the device and allow another client to connect
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Detach the device; free it for other clients.
        /// </summary>
        void Detach();

        /// <summary>
        /// Stop Scanning on the scan device. 
        /// After reporting success, the service would also stop the Event monitoring of scanning status
        /// of the device.
        /// Record the TaskPack image before the scanning job is completely aborted.
        /// </summary>
        /// <returns>returns 0=if successful. Nonzero error code otherwise</returns>
        uint StopScanning();

        /// <summary>
        /// Pause Scanning on the scan device. 
        /// Record the TaskPack image before the scanning job is paused.
        /// </summary>
        /// <returns>returns 0=if successful. Nonzero error code otherwise</returns>
        uint PauseScanning();

        /// <summary>
        /// Resume Scanning on the scan device. 
        /// </summary>
        /// <returns>returns 0=if successful. Nonzero error code otherwise</returns>
        uint ResumeScanning();

        /// <summary>
        /// Send Command on the scan device with Command defined and  arguments  
        /// </summary>
        /// <param name="command">Command Name. When Command = GPIO, the syntax should be:
        /// "Type Data Mask DataFmt", where Type = type of port (DIO or FIO; Data = number or HI/LO; Mask = number or HI/LO; DataFmt = binary or hex.  e.g. 'DIO B10000000000000000000000 HI binary'</param>
        /// <param name="args">arguements</param>
        /// <returns>returns 0=if successful. Nonzero error code otherwise</returns>
        /// 
        uint SendCommand(string command, string[] args);

        /// <summary>
        /// Send Command on the scan device with Command as Binary Array input  
        /// </summary>
        /// <param name="commandBytes">Command String in Binary Array format </param>
        /// <returns>returns 0=if successful. Nonzero error code otherwise</returns>
        /// 
        uint SendDataCommand(byte[] commandBytes);

        /// <summary>
        /// Send Command on the scan device with Command as Float Array Input  
        /// </summary>
        /// <param name="commandBytes">Command String in Float Array format </param>
        /// <returns>returns 0=if successful. Nonzero error code otherwise</returns>
        /// 
        uint SendDataCommand(float[] commandBytes);

        /// <summary>
        /// Stores the scan document of a scan job on the device. Scanned images which are still in scanning progress
        /// are not saved.
        /// </summary>
        /// <remarks>
        /// When the device is in the middle scanning the scan document for the given scanningInfo, this call
        /// will fail with error code DEVICE_IS_SCANNING.
        /// When the process for recording the TaskPack image fails, this call will abort and
        /// return TASKPACK_PROCESS_FAILURE error code.
        /// When the TaskPack image data fails the CRC check, this call should abort and return
        /// the TASKPACK_CHECKSUM_ERROR error code.
        /// </remarks>
        /// <param name="scanningInfo">The scanning information of the document to be stored.</param>
        /// <param name="scanDocumentData">The scan document data of the scanning job </param>
        /// <param name="scanDocumentEntry">The scan document entry which identifies the scan document in the storage device.</param>
        /// <returns>StoredScanDocumentOperationStatus</returns>
        StoredScanDocumentOperationStatus StoreScanDocument(ScanningInformation scanningInfo, byte[] scanDocumentData, StoredScanDocumentEntry scanDocumentEntry);

        /// <summary>
        /// Stores the scan document of a scan job on the device. Scanned images which are still in scanning progress
        /// are not saved.
        /// </summary>
        /// <remarks>
        /// When the device is in the middle scanning the scan document for the given scanningInfo, this call
        /// will fail with error code DEVICE_IS_SCANNING.
        /// When the process for recording the TaskPack image fails, this call will abort and
        /// return TASKPACK_PROCESS_FAILURE error code.
        /// When the TaskPack image data fails the CRC check, this call should abort and return
        /// the TASKPACK_CHECKSUM_ERROR error code.
        /// </remarks>
        /// <param name="storedDocumentData">The scanning information of the document to be stored.</param>
        /// <param name="scanDocumentEntry">The scan document entry which identifies the scan document in the storage device.</param>
        /// <returns>StoredScanDocumentOperationStatus</returns>
        StoredScanDocumentOperationStatus StoreScanDocument(byte[] storedDocumentData, StoredScanDocumentEntry scanDocumentEntry);

        /// <summary>
        /// Deletes a stored (cached) scan document on the device.
        /// </summary>
        /// <param name="scanDocumentEntry">The scan document entry which identifies the scan document in the storage device.</param>
        /// <returns>StoredScanDocumentOperationStatus</returns>
        StoredScanDocumentOperationStatus DeleteStoredScanDocument(StoredScanDocumentEntry scanDocumentEntry);

        /// <summary>
        /// Renames a stored (cached) scan document on the device.
        /// </summary>
        /// <param name="newFileName">The scan document entry which identifies the scan document in the storage device.</param>
        /// <param name="scanDocumentEntry">The scan document entry which identifies the scan document in the storage device.</param>
        /// <returns>StoredScanDocumentOperationStatus</returns>
        StoredScanDocumentOperationStatus RenameStoredScanDocument(StoredScanDocumentEntry scanDocumentEntry, string newFileName);

        /// <summary>
        /// Gets a list of the stored scan documents on the device.
        /// </summary>
        StoredScanDocumentEntry[] GetStoredScanDocumentList();

        /// <summary>
        /// Get the connection status of the Scan Device
        /// </summary>
        DeviceConnectionStatus ConnectionStatus { get; }

        /// <summary>
        /// Get the scanning status of the Scan Device
        /// </summary>
        DeviceScanningStatus ScanningStatus { get; }

        /// <summary>
        /// Gets the status of the digital input
        /// </summary>
        DigitalIOPinsCollection DigitalInputStatus { get; }

        /// <summary>
        /// Gets the status of the digital output
        /// </summary>
        DigitalIOPinsCollection DigitalOutputStatus { get; }

        /// <summary>
        /// Get the X, Y, Z position of the laser relative to the crosshair
        /// </summary>
        Point3D LaserPositionStatus { get; }

        /// <summary>
        /// Get the Scanner Type of the default scanner for the device
        /// 1 = GVS012, 2 = GVS210/220
        /// </summary>
        uint XY2GalvoStatus { get; }

        /// <summary>
        /// Get the Scanner Type of the GSB scanner for the device
        /// 1 = GVS012, 2 = GVS210/220
        /// </summary>
        uint GSBGalvoStatus { get; }

        /// <summary>
        /// Get U-axis current position
        /// </summary>
        int MOTF0Position { get; }

        /// <summary>
        /// Get V-axis current position
        /// </summary>
        int MOTF1Position { get; }

        /// <summary>
        /// Get the unique name of the device
        /// </summary>
        string UniqueName { get; }

        /// <summary>
        /// Get the friendly name as displayable to the user
        /// </summary>
        string FriendlyName { get; }

        /// <summary>
        /// Get whether this device is Reachable regardless of whether this device is connected or not
        /// </summary>
        bool IsReachable { get; }

        /// <summary>
        /// This method is called to notify the device gateway that it would be updating the status
        /// events; this method provides necessary hint to the device gateway to conserve network
        /// traffic and not send any device status (scanning or connection) events until the updating
        /// is complete, which is when the scanning or connection event occurs. This method is
        /// typically invoked by the Software Interface Component (SIC) to notify the automation
        /// objects when the data changes.
        /// </summary>
        void OnDeviceStatusUpdating(DeviceStatusCategories categoriesToUpdate);

        /// <summary>
        /// Retrieves a data structure that encapsulates the device controller configuration data
        /// </summary>
        /// <returns>DeviceConfigData</returns>
        DeviceConfigurationData GetDeviceConfigurationData();

        /// <summary>
        /// Show the scan device's property pages 
        /// </summary>
        /// <param name="OkEnabled">Okenabled is to determine whether to show or hide ok button on the property page</param>
        void ShowDevicePropertyPages(bool OkEnabled);

        /// <summary>
        /// Show the scan device's information 
        /// </summary>
        void ShowDeviceInformation();

        /// <summary>
        /// Used to clear out interlock state and errors from the device controller. See ScanDeviceInterlockNames 
        /// class for possible interlock names
        /// </summary>
        /// <param name="interlockName">Name of interlock</param>
        /// <returns>Returns 0=if successful. Nonzero error code otherwise</returns>
        uint ClearInterlock(string interlockName);

        /// <summary>
        /// Is used internally by the application when host application requests private device internal
        /// information to help host applications debugging; the usage is device gateway specific
        /// </summary>
        /// <note>
        /// This method may return private internal OLE objects thus should not be called from
        /// any of the automation objects in V5 Framework assembly
        /// </note>
        object GetDeviceInternalInformation(string key);

        /// <summary>
        /// Is used internally by the application when host application requests private device internal
        /// information to help host applications debugging; the usage is device gateway specific
        /// </summary>
        void SetDeviceInternalInformation(string key, object info);

        /// <summary>
        /// Enable the monitoring of the rising or falling edge of the digital input pin
        /// </summary>
        uint EnableFastIOMonitoring(string pinName, bool raiseOnHigh, bool raiseOnLow);

        /// <summary>
        /// Asynchronously upload the corrections table file to the device.
        /// <br/>Use GetInstantPropertyValue and SetInstantPropertyValue to retrieve and set the upload progress percentage.
        /// </summary>
        /// <param name="correctionTableFileData">The contents of the correction table file.</param>
        /// <param name="correctionTableFileName">The name of the correction table file.</param>
        /// <param name="makeActive">If true, makes the correction table the active in the scan head.</param>
        /// <param name="correctionTableNumber">The correction table number. Valid range is between 0 and 7. Set to 0 for default.</param>
        CorrectionFileUploadStatus UploadCorrectionFile(string correctionTableFileData, string correctionTableFileName, Boolean makeActive, int correctionTableNumber);

        /// <summary>
        /// Sends a correction table with scale, rotation and X/Y offset; uiTimeout and bWaitForAck
        /// decide whether and how long the call waits for the device.
        /// </summary>
        uint SendCorrectionData(uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForAck);

        /// <summary>
        /// Overload taking a full 2x2 matrix (dM00..dM11) in place of separate scale and rotation,
        /// plus the same X/Y offset.
        /// </summary>
        uint SendCorrectionData(uint uiTableId, string pstrCorrTableFileName, double dM00, double dM01, double dM10, double dM11, double dDx, double dDy, uint uiTimeout, bool bWait);

        /// <summary>
        /// Three-axis overload with rotation about X, Y and Z and an added Z offset.
        /// </summary>
        uint SendCorrectionData(uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotationX, double dRotationY, double dRotationZ, double dDx, double dDy, double dDz, uint uiTimeout, bool bWaitForAck);

        /// <summary>
        /// Like most members here, these return 0 on success and a nonzero error code otherwise, by
        /// the convention of the documented uint members.
        /// </summary>
        uint SendPriorityData(string strPriorityMessage, uint uiTimeout);

        /// <summary>
        /// The requested data comes back through the out string; read it only when the call returns
        /// 0.
        /// </summary>
        uint GetPriorityData(string strPriorityMessage, out string pstrRequestedData, uint uiTimeout);

        uint SendStreamData(string strData, uint uiTimeout);

        uint SendFixedData(string strData, string strStorageName, uint uiTimeout);

        /// <summary>
        /// One overload picks the storage by name, the other does not; iDataType selects the kind
        /// of data in both.
        /// </summary>
        uint RequestFixedData(int iDataType, out string pstrData, uint uiTimeout);

        uint RequestFixedData(string strStorageName, int iDataType, out string pstrData, uint uiTimeout);

        uint ResetController();

        uint ResetScanners();

        uint RestartController();

        uint SetControllerTime();

        /// <summary>
        /// gsbLoc selects which scanner to report on.
        /// </summary>
        string GetScannerInfo(uint gsbLoc);

        /// <summary>
        /// Get estimated cycle time of the scanning information
        /// </summary>
        /// <returns>Float estimated cycle time, no unit specify. -1 is returned if there is any error on estimated cycle time</returns>
        float GetEstimatedCycleTime(ScanningInformation scanningInformation);

        /// <summary>
        /// Get the Marking Mode (CommandGenerationMode) of the scan device
        /// </summary>
        /// <param name="markingMode">The current Marking Mode of the scan device</param>
        /// <returns>True = Successful, False = Not successful</returns>
        bool GetMarkingMode(out CommandGenerationMode markingMode);

        /// <summary>
        /// Send Command on the scan device to set the Marking Mode
        /// </summary>
        /// <param name="markingMode">The new marking mode for the scan device</param>
        /// <returns>True = Successful, False = Not successful</returns>
        bool SetMarkingMode(CommandGenerationMode markingMode);

        /// <summary>
        /// Get the Scan Device information 
        /// </summary>
        /// <returns>Dictionary of Key, Scan Device Information</returns>
        Dictionary<string, string> GetDeviceInformation();
    }

    /// <summary>
    /// Defines a set of constants that represent the job execution style for a device
    /// </summary>
    public enum JobExecutionStyle
    {
        /// <summary>
        /// ExecuteOnce is member zero and also the default mode of StartScanning, so both defaults
        /// agree.
        /// </summary>
        ExecuteOnce,
        ExecuteContinuous
    }

    /// <summary>
    /// Defines a set of constants that represent laser/clock synchronization delay calibration
    /// status
    /// </summary>
    public enum LaserInitializeStatus
    {
        /// <summary>
        /// Success is member zero, so a default value of this enum reads as success.
        /// </summary>
        Success,
        HardwareNotReady,
        Failed,
    }

    /// <summary>
    /// NewerVersion means the data was written in a later format than this reader knows.
    /// </summary>
    public enum ScanningInformationDeserializingStatus
    {
        Success,
        NewerVersion,
        FileTypeMismatch,
    }

    /// <summary>
    /// Defines a set of constants that represent the status when calling start scanning
    /// </summary>
    public enum StartScanningCallStatus
    {
        /// <summary>
        /// Success is member zero; callers should test for it explicitly rather than trust a
        /// default.
        /// </summary>
        Success,
        ErrorInData,
        Failed,
        Aborted,
        Suspended,
        DeviceCommunicationFailure,
        DeviceFailure,
    }

    /// <summary>
    /// Values are distinct powers of two so several states can be combined and tested as bits,
    /// while Available is 0 and means no bit set; a new member needs the next unused power of two,
    /// here 2048.
    /// </summary>
    public enum ServerState
    {
        /// <summary>
        /// Server is ready to accept TCP clients
        /// API clients;Local/TCP/RemoteAPI etc will take precedence
        /// if there are more than one clients connected
        /// SR Service / Script Editor falls into the catagory of local client 
        /// </summary>
        Available = 0,

        /// <summary>
        /// Server is serving an TCP Client
        /// </summary>
        TCPClient_Connected = 1,

        /// <summary>
        /// Server is serving an Automation (Default) Client
        /// </summary>
        RemoteAPI_Connected = 2,

        /// <summary>
        /// Server is serving a local API Client(SR Service, Script editor)
        /// </summary>
        LocalClient_Connected = 4,

        /// <summary>
        /// Server is about to restart itself due to configruation setting change
        /// </summary>
        Server_Restarting = 8,

        /// <summary>
        /// Server/device waiting for laser to be enabled
        /// </summary>
        Server_Waiting = 16,

        /// <summary>
        /// Server/device is pausing; may indicate smartillumination 
        /// inprocess event is not responding within timeout
        /// </summary>
        Server_Pausing = 32,

        /// <summary>
        /// TCP client(from different machine) is not allowed to connect when this bit is on
        /// </summary>
        Server_WaitingTCP = 64,

        /// <summary>
        /// There is no scanning head available, initialization failed or some other errors occured
        /// </summary>
        Server_NotAvailable = 128,


        /// <summary>
        /// Keep the bit values as they are, since stored or transmitted states depend on them.
        /// </summary>
        Server_Error = 256,

        Server_NotFound = 512,

        FPGA_FirmwareError = 1024
    }

    public enum SInfTextHorizontalAlign
    {
        /// <summary>
        /// The ScriptField text names each alignment for scripts, so renaming a member must not
        /// change these strings.
        /// </summary>
        [ScriptField("HorizontalAlign.Left")]
        Left,
        [ScriptField("HorizontalAlign.Center")]
        Center,
        [ScriptField("HorizontalAlign.Right")]
        Right
    }

    public enum SInfTextVerticalAlign
    {
        /// <summary>
        /// Scripts refer to these values by the ScriptField strings, so the strings must stay
        /// stable.
        /// </summary>
        [ScriptField("VerticalAlign.Top")]
        Top,
        [ScriptField("VerticalAlign.Center")]
        Center,
        [ScriptField("VerticalAlign.Bottom")]
        Bottom
    }

    /// <summary>
    /// Exposed to COM, where members are seen by their numeric values, so keep their order and
    /// append new ones at the end.
    /// </summary>
    [SmapiCppIgnored]
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum SciBarcodeHatchPatternType
    {
        Line,
        Helix,
        Dot,
        Circle,
        DotCircle
    }
}
