/*
 * Manages a set of scan device gateways and exposes their devices through one facade keyed by
 * device name, including to COM clients. LoadConfiguration reads an XML configuration and creates
 * one gateway object per configured entry by reflection. InitializeHardware must come after it: it
 * starts one thread that initializes those gateways and publishes the ones that succeed, and a
 * second thread that polls devices and caches a status snapshot per device. Most public operations
 * resolve a device by unique name across the initialized gateways, call it, and turn failure
 * statuses or nonzero error codes into typed exceptions. Gateway events and status changes reach
 * subscribers on newly created threads, and the status cache is shared under the dictionary's
 * SyncRoot lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Scan Device Manager Main Class.
    /// </summary>
    [ComSourceInterfaces(typeof(IScanDeviceManagerEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("EA5A5035-BDC6-470D-B90D-6413513D6920")]
    [ComVisible(true)]
    public class ScanDeviceManager : _ScanDeviceManager
    {
        /// <summary>
        /// Stores the initialized device gateways.
        /// </summary>
        private List<IScanDeviceGateway> initializedDeviceGateways;

        /// <summary>
        /// Stores the loaded devices gateways.
        /// </summary>
        private List<IScanDeviceGateway> loadedDeviceGateways;

        /// <summary>
        /// Stores the initializing thread.
        /// </summary>
        private Thread initThread;

        /// <summary>
        /// Stores the update thread.
        /// </summary>
        private Thread statusUpdateThread;

        /// <summary>
        /// Stores the refresh period in milliseconds.
        /// </summary>
        private int statusRefreshInterval;

        /// <summary>
        /// Holds latest statuses for the devices.
        /// </summary>
        private Dictionary<string, DeviceStatusSnapshot> deviceStatusDictionary;

        /// <summary>
        /// Holds status categories enabled for status monitoring.
        /// </summary>
        private DeviceStatusCategories enabledStatusCategories;

        /// <summary>
        /// Holds the created scan document for each device.
        /// </summary>
        private Hashtable scanDocumentMap;

        /// <summary>
        /// Is true when closing is called.
        /// </summary>
        private bool closing;

        /// <summary>
        /// Stores the hardware configuration path (Configuration directory).
        /// </summary>
        private string hardwareConfigurationPath;

        #region Public Variables

        /// <summary>
        /// Command generation mode.
        /// </summary>
        public CommandGenerationMode markingMode;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanDeviceManager"/> class.
        /// </summary>
        public ScanDeviceManager()
        {
            // Starts empty rather than null, so device lookups, device lists and the status thread
            // see no devices until Initialize replaces this list with the gateways that
            // initialized. loadedDeviceGateways stays null until LoadConfiguration runs, and
            // InitializeHardware checks for that.
            this.initializedDeviceGateways = new List<IScanDeviceGateway>();
            this.deviceStatusDictionary = new Dictionary<string, DeviceStatusSnapshot>();
            this.scanDocumentMap = new Hashtable();
            // Default polling period for StatusMonitorThread. With 500 the thread waits in 40 ms
            // slices; it takes 13 of them, so about 520 ms pass between polling passes.
            this.statusRefreshInterval = 500;
        }

        #endregion Construction

        /// <summary>
        /// Device list changed event.
        /// </summary>
        public event EventHandler DeviceListChanged;

        /// <summary>
        /// Device status changed event.
        /// </summary>
        public event EventHandler<DeviceStatusChangedEventArgs> DeviceStatusChanged;

        /// <summary>
        /// Device status changed event which can be used from COM instances.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event DeviceStatusChangedEventHandler DeviceStatusChangedCom
        {
            // Subscribers added here go into the same invocation list as DeviceStatusChanged, so
            // when Close clears DeviceStatusChanged the COM subscribers are dropped as well.
            add
            {
                // Each add and remove wraps the COM handler in a delegate bound to that handler, so
                // the wrappers compare equal and the remove accessor unsubscribes the added one.
                this.DeviceStatusChanged += new EventHandler<DeviceStatusChangedEventArgs>(value);
            }

            remove
            {
                this.DeviceStatusChanged -= new EventHandler<DeviceStatusChangedEventArgs>(value);
            }
        }

        /// <summary>
        /// Device interlock triggered event.
        /// </summary>
        public event EventHandler<DeviceInterlockEventArgs> DeviceInterlockTriggered;

        /// <summary>
        /// Device interlock triggered event which can be used from COM instances.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event DeviceInterlockTriggeredEventHandler DeviceInterlockTriggeredCom
        {
            // Uses the same wrapping as the status event, over DeviceInterlockTriggered.
            // deviceGateway_DeviceInterlockTriggered raises that event on a separate thread for
            // each interlock report.
            add
            {
                this.DeviceInterlockTriggered += new EventHandler<DeviceInterlockEventArgs>(value);
            }

            remove
            {
                this.DeviceInterlockTriggered -= new EventHandler<DeviceInterlockEventArgs>(value);
            }
        }

        /// <summary>
        /// Device gateway failed event.
        /// </summary>
        public event EventHandler<ScanDeviceGatewayFailedEventArgs> ScanDeviceGatewayFailed;

        /// <summary>
        /// Device gateway failed event which can be used from COM instances.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event ScanDeviceGatewayFailedEventHandler ScanDeviceGatewayFailedCom
        {
            // Wraps ScanDeviceGatewayFailed, which OnDeviceGatewayFailed raises when a gateway's
            // Initialize reports failure or throws. The initialization thread can raise it as soon
            // as InitializeHardware returns, so handlers added later miss failures that were
            // already reported.
            add
            {
                this.ScanDeviceGatewayFailed += new EventHandler<ScanDeviceGatewayFailedEventArgs>(value);
            }

            remove
            {
                this.ScanDeviceGatewayFailed -= new EventHandler<ScanDeviceGatewayFailedEventArgs>(value);
            }
        }

        /// <inheritdoc/>
        public String[] DeviceClasses
        {
            get
            {
                if (this.initializedDeviceGateways != null)
                {
                    // Holds one entry per initialized gateway, in the same order GetDeviceList
                    // walks them. Until the initialization thread finishes, the list is the empty
                    // one from the constructor and the result is an empty array.
                    string[] deviceClasses = new string[this.initializedDeviceGateways.Count];
                    for (int i = 0; i < this.initializedDeviceGateways.Count; i++)
                    {
                        IScanDeviceGateway item = this.initializedDeviceGateways[i];
                        deviceClasses[i] = item.DeviceClass;
                    }

                    return deviceClasses;
                }

                return new string[0];
            }
        }

        /// <summary>
        /// StatusMonitorThread reads this at the start of each wait, so a change applies from the
        /// next wait on. No range check is done; zero or a negative value makes the thread start
        /// the next polling pass without sleeping.
        /// </summary>
        public int StatusRefreshInterval
        {
            get { return this.statusRefreshInterval; }
            set { this.statusRefreshInterval = value; }
        }

        #region Public Methods

        /// <summary>
        /// Gets or sets device status categories enabled for status monitoring.
        /// </summary>
        [SmapiCppIncluded]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "FxCop issues")]
        public DeviceStatusCategories EnabledStatusCategories
        {
            get
            {
                return this.enabledStatusCategories;
            }

            set
            {
                // The field is written before the lock is taken, so snapshots that UpdateStatus
                // creates later pick up the new value. The loop then pushes it into every snapshot
                // already cached, under the same SyncRoot lock that UpdateStatus,
                // GetDeviceStatusSnapshot and the list-change handler use.
                this.enabledStatusCategories = value;
                lock (((ICollection)this.deviceStatusDictionary).SyncRoot)
                {
                    foreach (var pair in this.deviceStatusDictionary)
                    {
                        pair.Value.StatusCategory = this.enabledStatusCategories;
                    }
                }
            }
        }



        /// <summary>
        /// Scans the SMM presence.
        /// </summary>
        private static void ScanMasterDesignerPresence()
        {
            // Finds a non-public static method of ScanningInformation by name through reflection
            // and invokes it with no arguments. Because the binding happens at run time, renaming
            // that method fails only when this line runs, not at build time.
            typeof(ScanningInformation).GetMethod("ScanMasterDesignerPresence", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { });
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Is supported")]
        public void LoadConfiguration(TextReader configurationXmlStream)
        {
            // ReadConfiguration does the parsing and turns malformed XML into
            // ConfigurationLoadingException before any check below runs.
            ScanDeviceConfiguration configuration = ReadConfiguration(configurationXmlStream);
            // The configuration must enable at least one of the four built-in gateway flags or
            // list at least one custom gateway entry. With neither there is nothing to load, so
            // loading stops here before the path or the gateway list is touched.
            if (!configuration.EnableEC1000 && !configuration.EnableSC500 && !configuration.EnableLightningII && !configuration.EnableSMC && (configuration.ScanDeviceManagerConfigurations == null || configuration.ScanDeviceManagerConfigurations.Length == 0))
            {
                throw new ConfigurationLoadingException(LocalizingResources.ErrorMsg_ScanDeviceManager_NoHardwareManagersFound);
            }

            // A rooted path is used as given; a relative or missing path is resolved against this
            // assembly's folder. For example, folder C:\App with path Config gives C:\App\Config,
            // and a null path gives C:\App itself, because Path.Combine with an empty second part
            // returns the first.
            if (Path.IsPathRooted(configuration.HardwareConfigurationPath))
            {
                this.hardwareConfigurationPath = configuration.HardwareConfigurationPath;
            }
            else
            {
                // The null-coalescing covers GetDirectoryName returning null for a root path, so
                // Path.Combine never receives null.
                string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
                var hardwareConfigurationPathInConfigFile = string.Empty;
                if (configuration.HardwareConfigurationPath != null)
                {
                    hardwareConfigurationPathInConfigFile = configuration.HardwareConfigurationPath;
                }

                this.hardwareConfigurationPath = Path.Combine(directoryName, hardwareConfigurationPathInConfigFile);
            }

            // The out argument is the field itself, so LoadDeviceGateways writes its new list
            // straight into loadedDeviceGateways. If creating a later gateway throws, the field
            // keeps the gateways created before it. Gateways are only constructed here; their
            // Initialize runs later on the initialization thread.
            LoadDeviceGateways(configuration, out this.loadedDeviceGateways);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Is supported")]
        [SmapiCppIncluded]
        [SuppressMessage("Microsoft.Usage", "CA2000:Dispose objects before losing scope", Justification = "Is supported")]
        public void LoadConfiguration(string configurationFileName)
        {
            StreamReader streamReader = null;
            try
            {
                // Only FileNotFoundException is turned into ConfigurationLoadingException naming
                // the file. Other I/O errors, and the exceptions raised by the reader overload,
                // pass through unchanged. The finally block closes the reader whenever it was
                // opened.
                streamReader = new StreamReader(configurationFileName);
                this.LoadConfiguration(streamReader);
            }
            catch (FileNotFoundException fnf)
            {
                throw new ConfigurationLoadingException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_ConfigurationFileNotFound, configurationFileName), fnf);
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void LoadConfiguration()
        {
            // CodeBase is a URI, so it is parsed and its LocalPath is used to get a file-system
            // folder. The configuration file, with its fixed resource name, is expected beside
            // this assembly.
            Uri location = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string executingFolder = Path.GetDirectoryName(location.LocalPath);
            this.LoadConfiguration(Path.Combine(executingFolder, NonLocalizingResources.FileName_ScanDeviceManager_ConfigurationFile));
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void InitializeHardware()
        {
            // LoadConfiguration must have produced at least one gateway first; otherwise this
            // throws InvalidOperationException and starts no threads.
            if (this.loadedDeviceGateways == null || this.loadedDeviceGateways.Count == 0)
            {
                throw new InvalidOperationException(LocalizingResources.ErrorMsg_ScanDeviceManager_HwManagersLoadingFailed);
            }

            // Initialization runs on its own thread, so this method returns before any gateway is
            // ready. Device operations called in the meantime find no devices.
            ThreadStart ts = new ThreadStart(this.Initialize);
            this.initThread = new Thread(ts) { Name = NonLocalizingResources.ThreadName_ScanDeviceManager_InitializeHardwareThread };
            this.initThread.Start();
            
            // The status thread starts at once, concurrently with initialization. It rereads the
            // gateway list on every pass, so it begins polling devices on the first pass after
            // Initialize swaps in the initialized gateways.
            ts = new ThreadStart(this.StatusMonitorThread);
            this.statusUpdateThread = new Thread(ts) { Name = NonLocalizingResources.ThreadName_ScanDeviceManager_StatusUpdateThread };
            this.statusUpdateThread.Start();
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void Connect(string deviceUniqueName)
        {
            // GetDevice asks the initialized gateways in order and returns the first device found,
            // or null when no gateway knows the name.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            DeviceConnectStatus status = null;
            try
            {
                // Any exception from the device is wrapped in DeviceFailureException, with the
                // original kept as the inner exception. A returned status is then mapped below.
                status = device.Connect();
            }
            catch (Exception ex)
            {
                throw new DeviceFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnect, deviceUniqueName), ex);
            }

            // Three status codes each become their own exception type. A null status, or any other
            // code, counts as a successful connection.
            if (status != null)
            {
                if (status.ConnectionStatus == ConnectCallStatus.DeviceAlreadyInUse)
                {
                    throw new DeviceAlreadyInUseException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnect, deviceUniqueName), deviceUniqueName);
                }
                else if (status.ConnectionStatus == ConnectCallStatus.DeviceCommunicationFailure)
                {
                    throw new DeviceCommunicationFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnectDetailed, deviceUniqueName, status.Message), deviceUniqueName, status.Message);
                }
                else if (status.ConnectionStatus == ConnectCallStatus.DeviceConnectionFailure)
                {
                    throw new DeviceFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnectDetailed, deviceUniqueName, status.Message), deviceUniqueName, status.Message);
                }
            }

            // The marking mode is stored in the shared public field markingMode, so after several
            // Connect calls it holds the mode of the device connected last. Attach does not update
            // it.
            this.markingMode = device.MarkingMode();
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void Attach(string deviceUniqueName)
        {
            // Uses the same lookup and status-to-exception mapping as Connect, but calls Attach on
            // the device and leaves markingMode unchanged.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            DeviceConnectStatus status = null;
            try
            {
                status = device.Attach();
            }
            catch (Exception ex)
            {
                throw new DeviceFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnect, deviceUniqueName), ex);
            }

            if (status != null)
            {
                if (status.ConnectionStatus == ConnectCallStatus.DeviceAlreadyInUse)
                {
                    throw new DeviceAlreadyInUseException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnect, deviceUniqueName), deviceUniqueName);
                }
                else if (status.ConnectionStatus == ConnectCallStatus.DeviceCommunicationFailure)
                {
                    throw new DeviceCommunicationFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnectDetailed, deviceUniqueName, status.Message), deviceUniqueName, status.Message);
                }
                else if (status.ConnectionStatus == ConnectCallStatus.DeviceConnectionFailure)
                {
                    throw new DeviceFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_FailToConnectDetailed, deviceUniqueName, status.Message), deviceUniqueName, status.Message);
                }
            }            
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void Disconnect(string deviceUniqueName)
        {
            // An unknown name raises DeviceNotFoundException before any device is touched. Any
            // exception from Disconnect is wrapped in DeviceFailureException, with the original
            // kept as the inner exception.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            try
            {
                device.Disconnect();
            }
            catch (Exception ex)
            {
                throw new DeviceFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_ConnectToDeviceFailed, deviceUniqueName), ex);
            }            
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void Detach(string deviceUniqueName)
        {
            // Mirrors Disconnect but calls Detach; the wrapped failure uses the same message
            // resource.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            try
            {
                device.Detach();
            }
            catch (Exception ex)
            {
                throw new DeviceFailureException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_ConnectToDeviceFailed, deviceUniqueName), ex);
            }            
        }

        /// <inheritdoc/>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] GetDeviceList()
        {
            // Concatenates each initialized gateway's device names in gateway order. Names are not
            // de-duplicated, so if two gateways report the same name it appears twice, and
            // GetDevice resolves that name to the first gateway's device.
            List<string> deviceList = new List<string>();
            for (int i = 0; i < this.initializedDeviceGateways.Count; i++)
            {
                string[] deviceInformation = this.initializedDeviceGateways[i].DeviceList;
                for (int j = 0; j < deviceInformation.Length; j++)
                {
                    deviceList.Add(deviceInformation[j]);
                }
            }

            return deviceList.ToArray();
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetDeviceFriendlyName(string deviceUniqueName)
        {
            // Names are matched ordinally, so a name that differs only in case does not match. The
            // first gateway listing the name answers, and an unknown name yields an empty string
            // rather than an exception.
            foreach (IScanDeviceGateway scanDeviceGateway in this.initializedDeviceGateways)
            {
                foreach (string deviceName in scanDeviceGateway.DeviceList)
                {
                    if (String.Compare(deviceName, deviceUniqueName, StringComparison.Ordinal) == 0)
                    {
                        return scanDeviceGateway.GetDeviceFriendlyName(deviceUniqueName);
                    }
                }
            }

            return string.Empty;
        }

        /// <inheritdoc />
        [SmapiCppIncluded]
        public string GetDeviceClass(string deviceUniqueName)
        {
            // Uses the same ordinal search as GetDeviceFriendlyName, but an unknown name raises
            // DeviceNotFoundException instead of returning a default.
            foreach (IScanDeviceGateway scanDeviceGateway in this.initializedDeviceGateways)
            {
                foreach (string deviceName in scanDeviceGateway.DeviceList)
                {
                    if (String.Compare(deviceName, deviceUniqueName, StringComparison.Ordinal) == 0)
                    {
                        return scanDeviceGateway.DeviceClass;
                    }
                }
            }

            throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void Close()
        {
            // Setting the flag first lets StatusMonitorThread leave its loop at the next check,
            // and while it sleeps it checks at least every 40 ms.
            this.closing = true;

            // Stop forwarding events
            this.ScanDeviceGatewayFailed = null;
            this.DeviceStatusChanged = null;
            this.DeviceListChanged = null;

            try
            {
                // Gateways are closed before the status thread is joined; the join then waits for
                // any polling pass in progress to finish.
                if (this.loadedDeviceGateways != null)
                {
                    for (int i = 0; i < this.loadedDeviceGateways.Count; i++)
                    {
                        this.loadedDeviceGateways[i].Close();
                    }
                }

                // Join has no timeout, so Close blocks until the status thread sees the closing
                // flag and exits.
                if (this.statusUpdateThread != null && this.statusUpdateThread.IsAlive)
                {
                    this.statusUpdateThread.Join();
                }

                // Disposes each document that CreateScanDocument kept. Offline documents were
                // never put in the map, so they are not disposed here.
                foreach (var scanDocument in this.scanDocumentMap.Values)
                {
                    ((ScanDocument)scanDocument).Dispose();
                }
            }
            catch (Exception ex)
            {
                string error = ex.Message;
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [Obsolete("This method should no longer be used, please use CreateScanDocument(string deviceUniqueName, DistanceUnit distanceUnits, bool keepScanShapes) method instead")]
        public ScanDocument CreateScanDocument(string deviceUniqueName, DistanceUnit distanceUnits)
        {
            // Obsolete overload that forwards with keepScanShapes set to false; the stored-data
            // overload below does the same.
            return this.CreateScanDocument(deviceUniqueName, distanceUnits, false);
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [Obsolete("This method should no longer be used, please use CreateScanDocument(string deviceUniqueName, byte[] storedDocumentData, bool keepScanShapes) method instead")]
        public ScanDocument CreateScanDocument(string deviceUniqueName, byte[] storedDocumentData)
        {
            return this.CreateScanDocument(deviceUniqueName, storedDocumentData, false);
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [Obsolete("This method should no longer be used, please use CreateScanDocumentOffline(DistanceUnit distanceUnits, bool keepScanShapes) method instead")]
        public ScanDocument CreateScanDocumentOffline(DistanceUnit distanceUnits)
        {
            // Obsolete offline overloads that forward with keepScanShapes set to false.
            return this.CreateScanDocumentOffline(distanceUnits, false);
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [Obsolete("This method should no longer be used, please use CreateScanDocumentOffline(string deviceClassName, DistanceUnit distanceUnits, bool keepScanShapes) method instead")]
        public ScanDocument CreateScanDocumentOffline(string deviceClassName, DistanceUnit distanceUnits)
        {
            return this.CreateScanDocumentOffline(deviceClassName, distanceUnits, false);
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        public ScanDocument CreateScanDocument(string deviceUniqueName, DistanceUnit distanceUnits, bool keepScanShapes)
        {
            // A document can only be created for a device that is found and not scanning; a device
            // in any other scanning state raises DeviceAlreadyInUseException.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            if (device.ScanningStatus != DeviceScanningStatus.NotScanning)
            {
                throw new DeviceAlreadyInUseException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceAlreadyInUse, deviceUniqueName));
            }

            // Only one document is kept per device name. An existing one is disposed before the
            // new one replaces it in the map, so any reference a caller still holds to the old
            // document points to a disposed object.
            if (this.scanDocumentMap.ContainsKey(deviceUniqueName))
            {
                IDisposable oldScanDocument = this.scanDocumentMap[deviceUniqueName] as IDisposable;
                if (oldScanDocument != null)
                {
                    oldScanDocument.Dispose();
                }
            }

            ScanDocument document = new ScanDocument(device, distanceUnits);
            document.KeepScanShapes = keepScanShapes;
            // Keeping the document in the map lets the next create call for this name, or Close,
            // dispose it.
            this.scanDocumentMap[deviceUniqueName] = document;
            return document;
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore Exception")]
        public ScanDocument CreateScanDocument(string deviceUniqueName, byte[] storedDocumentData, bool keepScanShapes)
        {
            // Applies the same checks and replacement rule as the overload above, but rebuilds the
            // document from stored bytes through DeserializeScanDocument.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            if (device.ScanningStatus != DeviceScanningStatus.NotScanning)
            {
                throw new DeviceAlreadyInUseException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceAlreadyInUse, deviceUniqueName));
            }

            if (this.scanDocumentMap.ContainsKey(deviceUniqueName))
            {
                IDisposable oldScanDocument = this.scanDocumentMap[deviceUniqueName] as IDisposable;
                if (oldScanDocument != null)
                {
                    oldScanDocument.Dispose();
                }
            }

            ScanDocument document = this.DeserializeScanDocument(deviceUniqueName, device, storedDocumentData);
            document.KeepScanShapes = keepScanShapes;
            this.scanDocumentMap[deviceUniqueName] = document;
            return document;
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public ScanDocument CreateScanDocumentOffline(DistanceUnit distanceUnits, bool keepScanShapes)
        {
            // The null is cast to IScanOfflineDevice to pick that constructor overload. The
            // document has no device behind it and is not kept in scanDocumentMap.
            return new ScanDocument((IScanOfflineDevice)null, distanceUnits) { KeepScanShapes = keepScanShapes };
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Is supported")]
        [SuppressMessage("Microsoft.Design", "CA2200:RethrowToPreserveStackDetails", Justification = "Is supported")]
        public ScanDocument CreateScanDocumentOffline(string deviceClassName, DistanceUnit distanceUnits, bool keepScanShapes)
        {
            // Null and empty class names are both rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(deviceClassName))
            {
                throw new ArgumentNullException("deviceClassName", LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceClassNameEmpty);
            }

            IScanOfflineDevice offlineDevice = null;
            bool deviceClassFound = false;
            // The first gateway whose class matches ordinally supplies the offline device. The
            // flag separates a class that isn't loaded from a loaded class whose gateway returns
            // no offline device, and each case raises its own exception type.
            foreach (IScanDeviceGateway deviceGateway in this.initializedDeviceGateways)
            {
                if (String.Compare(deviceGateway.DeviceClass, deviceClassName, StringComparison.Ordinal) == 0)
                {
                    offlineDevice = deviceGateway.GetOfflineDevice();
                    deviceClassFound = true;
                    break;
                }
            }

            if (deviceClassFound == false)
            {
                throw new DeviceClassNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceClassNotLoaded, deviceClassName));
            }

            if (offlineDevice == null)
            {
                throw new OfflineServicesNotSupportedException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceClassDoesNotSupportOffline, deviceClassName));
            }

            // Like the other offline overload, this document is returned without being tracked in
            // scanDocumentMap, so Close does not dispose it.
            ScanDocument document = new ScanDocument(offlineDevice, distanceUnits);
            document.KeepScanShapes = keepScanShapes;
            return document;
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void ShowDevicePropertyPages(string deviceUniqueName, bool OkEnabled)
        {
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            // Property pages are shown only for a connected or attached device. For any other
            // state the user sees an information message box, and no exception is raised.
            if (device.ConnectionStatus == DeviceConnectionStatus.Connected || device.ConnectionStatus == DeviceConnectionStatus.Attached)
            {
                device.ShowDevicePropertyPages(OkEnabled);
            }
            else
            {
                // Right-to-left reading and alignment options are added only when the current UI
                // culture reads right to left; otherwise no options (0) are passed.
                MessageBoxOptions messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;

                MessageBox.Show(LocalizingResources.ErrorMsg_ScanDeviceManager_ConnectWithTheDevice, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, messageBoxOptions);
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void ShowDeviceInformation(string deviceUniqueName)
        {
            // This is a thin wrapper: an unknown name raises DeviceNotFoundException, and
            // otherwise the device shows its own information.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceUniqueName));
            }

            device.ShowDeviceInformation();
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SmapiCppIncluded]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ex", Justification = "FxCop issues")]
        public DeviceStatusSnapshot GetDeviceStatusSnapshot(string deviceUniqueName)
        {
            // The whole lookup runs under the dictionary lock. UpdateStatus takes the same lock
            // again, which works because a monitor can be re-entered by the thread that already
            // holds it.
            lock (((ICollection)this.deviceStatusDictionary).SyncRoot)
            {
                DeviceStatusSnapshot statusSnapshot;
                if (this.deviceStatusDictionary.TryGetValue(deviceUniqueName, out statusSnapshot))
                {
                    // Returns the cached snapshot object itself, which the status thread and
                    // gateway status events keep updating in place.
                    return statusSnapshot;
                }

                // new device discovered - try to read its status
                this.UpdateStatus(deviceUniqueName);

                // After UpdateStatus, the entry exists only if some gateway resolved the name. For
                // a name no gateway knows, UpdateStatus first adds a snapshot and then removes it,
                // so this second lookup fails and null is returned.
                if (this.deviceStatusDictionary.TryGetValue(deviceUniqueName, out statusSnapshot))
                {
                    return statusSnapshot;
                }
            }

            // device was disconnected while we were retrieving its status
            return null;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void ClearInterlock(string deviceUniqueName, string interlockName)
        {
            // An unknown device name is ignored here, whereas Connect and most other device
            // operations raise DeviceNotFoundException.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device != null)
            {
                device.ClearInterlock(interlockName);
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public DeviceConfigurationData GetDeviceConfigurationData(string deviceUniqueName)
        {
            return this.GetDevice(deviceUniqueName).GetDeviceConfigurationData();
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public StoredScanDocumentEntry[] GetStoredScanDocumentList(string deviceUniqueName)
        {
            return this.GetDevice(deviceUniqueName).GetStoredScanDocumentList();
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void DeleteStoredScanDocument(string deviceUniqueName, StoredScanDocumentEntry scanDocumentEntry)
        {
            // The device reports failure through a status object rather than an exception. Success
            // false becomes StoredScanDocumentOperationFailedException, carrying the device's
            // failure message.
            StoredScanDocumentOperationStatus status = this.GetDevice(deviceUniqueName).DeleteStoredScanDocument(scanDocumentEntry);

            if (status.Success == false)
            {
                throw new StoredScanDocumentOperationFailedException(status.FailMessage);
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void RenameStoredScanDocument(string deviceUniqueName, StoredScanDocumentEntry scanDocumentEntry, String newJobName)
        {
            // Applies the same status-to-exception rule as DeleteStoredScanDocument.
            StoredScanDocumentOperationStatus status = this.GetDevice(deviceUniqueName).RenameStoredScanDocument(scanDocumentEntry, newJobName);

            if (status.Success == false)
            {
                throw new StoredScanDocumentOperationFailedException(status.FailMessage);
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void EnableFastIOMonitoring(string deviceName, string pinName, bool raiseOnHigh, bool raiseOnLow)
        {
            // The pin name is checked before the device lookup, so an empty pin raises
            // ArgumentException even for an unknown device.
            if (string.IsNullOrEmpty(pinName))
            {
                throw new ArgumentException(LocalizingResources.ErrorMessage_ScanDeviceManager_PinNameEmpty, LocalizingResources.ErrorMessage_ScanDeviceManager_PinName);
            }

            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // A NotSupportedException from the device reaches the caller unchanged, and so do all
            // other exceptions.
            try
            {
                device.EnableFastIOMonitoring(pinName, raiseOnHigh, raiseOnLow);
            }
            catch (NotSupportedException)
            {
                throw;
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void UploadCorrectionFile(string deviceName, string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber)
        {
            // The name must be bare: it passes only if removing the extension leaves it unchanged.
            // For example, table passes, table.ctb becomes table and is rejected, and a name with
            // a folder part becomes just the file part and is rejected too. This check runs before
            // the device lookup.
            if (String.Compare(Path.GetFileNameWithoutExtension(correctionTableFileName), correctionTableFileName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                throw new ArgumentException(LocalizingResources.ErrorMsg_ScanDeviceManager_CorrectionTableFileNameShouldBeGivenWithoutAnyFolderPathsOrExtension);
            }

            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // Only the Failure status raises CorrectionFileUploadFailedException; any other status
            // value is treated as success.
            CorrectionFileUploadStatus status = device.UploadCorrectionFile(correctionTableFileData, correctionTableFileName, makeActive, correctionTableNumber);
            if (status.Status == CorrectionFileUploadCallStatus.Failure)
            {
                throw new CorrectionFileUploadFailedException(status.Message);
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void SendCorrectionData(string deviceName, uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForAck)
        {
            // All three SendCorrectionData overloads pass their parameter set straight to the
            // device. Each treats a device result of 0 as success and turns any other code into
            // CorrectionFileUploadFailedException, whose message carries the number.
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            uint errorCode = device.SendCorrectionData(uiTableId, strCorrTableFileName, dScaleX, dScaleY, dRotation, dDx, dDy, uiTimeout, bWaitForAck);
            if (errorCode != 0)
            {
                throw new CorrectionFileUploadFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void SendCorrectionData(string deviceName, uint uiTableId, string pstrCorrTableFileName, double dM00, double dM01, double dM10, double dM11, double dDx, double dDy, uint uiTimeout, bool bWait)
        {
            // This variant passes dM00 through dM11 and the two offsets in place of the scale and
            // rotation values.
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            uint errorCode = device.SendCorrectionData(uiTableId, pstrCorrTableFileName, dM00, dM01, dM10, dM11, dDx, dDy, uiTimeout, bWait);
            if (errorCode != 0)
            {
                throw new CorrectionFileUploadFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void SendCorrectionData(string deviceName, uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotationX, double dRotationY, double dRotationZ, double dDx, double dDy, double dDz, uint uiTimeout, bool bWaitForAck)
        {
            // This variant passes three rotation values and three offsets alongside the two scale
            // values.
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            uint errorCode = device.SendCorrectionData(uiTableId, strCorrTableFileName, dScaleX, dScaleY, dRotationX, dRotationY, dRotationZ, dDx, dDy, dDz, uiTimeout, bWaitForAck);
            if (errorCode != 0)
            {
                throw new CorrectionFileUploadFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void SendPriorityData(string deviceName, String strPriorityMessage, uint uiTimeout)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // A nonzero device code raises PriorityMessageFailedException with the code in its
            // message; for example, code 5 gives the message Error code: 5.
            uint errorCode = device.SendPriorityData(strPriorityMessage, uiTimeout);
            if (errorCode != 0)
            {
                throw new PriorityMessageFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Is supported by SM")]
        [SmapiCppIncluded]
        public void GetPriorityData(string deviceName, string strPriorityMessage, out string pstrRequestedData, uint uiTimeout)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // Applies the same error-code rule as SendPriorityData; the device's reply comes back
            // through the out parameter.
            uint errorCode = device.GetPriorityData(strPriorityMessage, out pstrRequestedData, uiTimeout);
            if (errorCode != 0)
            {
                throw new PriorityMessageFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void SendStreamData(string deviceName, String strData, uint uiTimeout)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // A nonzero device code raises SendStreamDataFailedException with the code in its
            // message.
            uint errorCode = device.SendStreamData(strData, uiTimeout);
            if (errorCode != 0)
            {
                throw new SendStreamDataFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void SendConfigData(string deviceName, String strData, string strStorageName, uint uiTimeout)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // SendConfigData forwards to the device's SendFixedData. A nonzero code raises
            // CorrectionFileUploadFailedException, the same type the correction methods use.
            uint errorCode = device.SendFixedData(strData, strStorageName, uiTimeout);
            if (errorCode != 0)
            {
                throw new CorrectionFileUploadFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Is supported by SM")]
        [SmapiCppIncluded]
        public void GetConfigData(string deviceName, int iDataType, out string pstrData, uint uiTimeout)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // Reads configuration data through the device's RequestFixedData; a nonzero code
            // raises CorrectionFileUploadFailedException.
            uint errorCode = device.RequestFixedData(iDataType, out pstrData, uiTimeout);
            if (errorCode != 0)
            {
                throw new CorrectionFileUploadFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Is supported by SM")]
        [SmapiCppIncluded]
        public void GetConfigData(string deviceName, string strStorageName, int iDataType, out string pstrData, uint uiTimeout)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // Same as the overload above, with a storage name passed to the device.
            uint errorCode = device.RequestFixedData(strStorageName, iDataType, out pstrData, uiTimeout);
            if (errorCode != 0)
            {
                throw new CorrectionFileUploadFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SmapiCppIncluded]
        public void LoadConfigurationDataFromScanDevice(string deviceName)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            DeviceConnectStatus status = null;
            try
            {
                // Only devices that report the capability are asked to load their configuration
                // files. For any other device, status stays null and the method returns without
                // doing anything.
                if (device.CanLoadConfigurationDataFromScanDevice)
                {
                    status = device.LoadConfigFiles();
                }
            }
            catch (Exception ex)
            {
                throw new ConfigurationLoadingException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_LoadConfigurationDataFail, ex.InnerException));
            }

            // A returned status other than Success raises ConfigurationLoadingException with the
            // device's message. A null status, from a device without the capability, is accepted.
            if (status != null && (status.ConnectionStatus != ConnectCallStatus.Success))
            {
                throw new ConfigurationLoadingException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_LoadConfigurationDataFail, status.Message));
            }
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public bool CanLoadConfigurationDataFromScanDevice(string deviceName)
        {
            // An unknown device reports false instead of raising an exception.
            bool canLoad = false;
            IScanDevice device = this.GetDevice(deviceName);

            if (device != null)
            {
                return device.CanLoadConfigurationDataFromScanDevice;
            }

            return canLoad;
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void RescanDevices()
        {
            // The first pass only decides whether to ask the user. Its break leaves the current
            // gateway's name list, and the outer loop still visits the remaining gateways.
            bool isConnected = false;

            // Check whether any device is connected
            foreach (IScanDeviceGateway scanDeviceGateway in this.initializedDeviceGateways)
            {
                foreach (string deviceName in scanDeviceGateway.DeviceList)
                {
                    // Only the Connected state counts: attached devices neither trigger the prompt
                    // nor get disconnected below.
                    if (scanDeviceGateway.GetDevice(deviceName).ConnectionStatus == DeviceConnectionStatus.Connected)
                    {
                        isConnected = true;
                        break;
                    }
                }
            }

            bool doRescan = true;
            if (isConnected)
            {
                // A modal Yes/No box is shown on the calling thread. Answering No leaves all
                // devices and gateways untouched.
                doRescan = (MessageBox.Show("All the connected devices will be disconnected. Do you want to proceed?", "Refresh Devices", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes);
            }

            // If no devices are connected OR user clicks "Yes" when there is a connected device.
            if (doRescan)
            {
                // Each gateway's connected devices are disconnected before that gateway rescans,
                // so a rescan never starts while one of its devices is still connected.
                foreach (IScanDeviceGateway scanDeviceGateway in this.initializedDeviceGateways)
                {
                    foreach (string deviceName in scanDeviceGateway.DeviceList)
                    {
                        IScanDevice device = scanDeviceGateway.GetDevice(deviceName);
                        if (device.ConnectionStatus == DeviceConnectionStatus.Connected)
                        {
                            device.Disconnect();
                        }
                    }
                    scanDeviceGateway.RescanDevices();
                }
            }
        }

        /// <inheritdoc/>
        public void RestartController(string deviceName)
        {
            // RestartController, ResetController, ResetScanners and SetControllerTime are plain
            // forwarders. An unknown name raises DeviceNotFoundException; otherwise the device
            // call's own result or exception passes through.
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            device.RestartController();
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void ResetController(string deviceName)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            device.ResetController();
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void ResetScanners(string deviceName)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            device.ResetScanners();
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void SetControllerTime(string deviceName)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            device.SetControllerTime();
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Usage", "CA2249:ConsiderUsingStringContainsWhenAppropriate", Justification = "Is supported.")]
        [SmapiCppIncluded]
        public string GetScannerInfo(string deviceName, uint gsbLoc)
        {
            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            // Returns the device's answer for the given location value unchanged.
            return device.GetScannerInfo(gsbLoc);
        }

        /// <inheritdoc/>
        [SmapiCppIncluded]
        public void GetCalfactor(string deviceName, int tableID, uint uiTimeout, out float xCalfactor, out float yCalfactor, out float zCalfactor)
        {
            string requestedData = "";
            // The calibration factors are fetched by sending this fixed request through the
            // priority-data channel and then parsing the XML reply into a Data object.
            string requestData = "<Data type='ServiceData'> <Msg id='GetCalFactors'/> </Data> ";

            IScanDevice device = this.GetDevice(deviceName);
            if (device == null)
            {
                throw new DeviceNotFoundException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_DeviceNotFound, deviceName));
            }

            uint errorCode = device.GetPriorityData(requestData, out requestedData, uiTimeout);
            try
            {
                Data data = null;
                using (TextReader reader = new StringReader(requestedData))
                {
                    // XmlSerializer maps the reply onto the Data type; a reply whose shape doesn't
                    // match raises InvalidOperationException.
                    XmlSerializer serializer = new XmlSerializer(typeof(Data));
                    data = (Data)serializer.Deserialize(reader);
                }

                // All three outputs default to -1, and the caller receives that for a null result
                // or a table number outside 1 to 4. For example, tableID 2 converts the three
                // factors whose names end in 2.
                xCalfactor = -1;
                yCalfactor = -1;
                zCalfactor = -1;
                if (data != null)
                {
                    switch (tableID)
                    {
                        case 1:
                            xCalfactor = Convert.ToSingle(data.XKFactor1);
                            yCalfactor = Convert.ToSingle(data.YKFactor1);
                            zCalfactor = Convert.ToSingle(data.ZKFactor1);
                            break;
                        case 2:
                            xCalfactor = Convert.ToSingle(data.XKFactor2);
                            yCalfactor = Convert.ToSingle(data.YKFactor2);
                            zCalfactor = Convert.ToSingle(data.ZKFactor2);
                            break;
                        case 3:
                            xCalfactor = Convert.ToSingle(data.XKFactor3);
                            yCalfactor = Convert.ToSingle(data.YKFactor3);
                            zCalfactor = Convert.ToSingle(data.ZKFactor3);
                            break;
                        case 4:
                            xCalfactor = Convert.ToSingle(data.XKFactor4);
                            yCalfactor = Convert.ToSingle(data.YKFactor4);
                            zCalfactor = Convert.ToSingle(data.ZKFactor4);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }

            // The device code is tested only after the factors have been assigned; a nonzero code
            // raises PriorityMessageFailedException.
            if (errorCode != 0)
            {
                throw new PriorityMessageFailedException("Error code: " + errorCode.ToString());
            }
        }

        /// <inheritdoc />
        [SmapiCppIncluded]
        public bool GetMarkingMode(string deviceUniqueName, out CommandGenerationMode markingMode)
        {
            // Both marking-mode calls forward straight to the resolved device and return its
            // success flag.
            return this.GetDevice(deviceUniqueName).GetMarkingMode(out markingMode);
        }

        /// <inheritdoc />
        [SmapiCppIncluded]
        public bool SetMarkingMode(string deviceUniqueName, CommandGenerationMode markingMode)
        {
            return this.GetDevice(deviceUniqueName).SetMarkingMode(markingMode);
        }

        /// <inheritdoc />
        public ScanDeviceInformation GetDeviceInformation(string deviceUniqueName)
        {
            // Copies the device's key/value information into a ScanDeviceInformation. Every listed
            // key is read with the indexer, so a dictionary that omits any of them throws
            // KeyNotFoundException, and the catch below turns that into a null result as well.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            ScanDeviceInformation info = null;
            try
            {
                if (device != null)
                {
                    Dictionary<string, string> deviceInfo = device.GetDeviceInformation();
                    // A null dictionary from the device also leaves the result null.
                    if (deviceInfo != null)
                    {
                        info = new ScanDeviceInformation();
                        info.DeviceIp = deviceInfo["DeviceIp"];
                        info.ConnectedIp = deviceInfo["ConnectedIp"];
                        info.ConnectJob = deviceInfo["ConnectJob"];
                        info.FpgaFirmwareVersion = deviceInfo["FpgaFirmwareVersion"];
                        info.FriendlyName = deviceInfo["FriendlyName"];
                        info.MAC = deviceInfo["MAC"];

                        // Numeric fields are parsed with TryParse and assigned only on success, so
                        // Port set to abc leaves Port at its default. The variable value is reused
                        // for every field; this is harmless because it is read only right after a
                        // successful parse.
                        int value = 0;
                        if (int.TryParse(deviceInfo["NetAssign"], out value))
                        {
                            info.NetAssign = value;
                        }

                        info.NetMask = deviceInfo["NetMask"];

                        if (int.TryParse(deviceInfo["Port"], out value))
                        {
                            info.Port = value;
                        }

                        info.ScriptEngineVersion = deviceInfo["ScriptEngineVersion"];
                        info.PetaLinuxVersion = deviceInfo["PetaLinuxVersion"];
                        info.PermStoragePath = deviceInfo["PermStoragePath"];

                        if (int.TryParse(deviceInfo["FreePermStorage"], out value))
                        {
                            info.FreePermStorage = value;
                        }

                        if (int.TryParse(deviceInfo["FreeTempStorage"], out value))
                        {
                            info.FreeTempStorage = value;
                        }

                        // The short keys Hsn and Msn fill HeadSN and ManufactureSN.
                        info.HeadSN = deviceInfo["Hsn"];

                        info.ManufactureSN = deviceInfo["Msn"];

                        if (int.TryParse(deviceInfo["StateCode"], out value))
                        {
                            info.StateCode = value;
                        }

                        if (int.TryParse(deviceInfo["LastError"], out value))
                        {
                            info.LastError = value;
                        }

                        info.ServerFirmwareVersion = deviceInfo["ServerFirmwareVersion"];
                        // The LocalIp key is stored as HostAdaptorIp.
                        info.HostAdaptorIp = deviceInfo["LocalIp"];
                    }
                }
            }
            catch (Exception)
            {
                info = null;//Return value is null for devices which do not support GetDeviceInformation method.
            }

            return info;
        }
        #endregion

        #region COM methods

        //// Methods with underscores are for COM only.

        /// <inheritdoc />
        public void put_EnabledStatusCategories(DeviceStatusCategories deviceStatusCategories)
        {
            // Assigns through the property rather than the field, so the setter also pushes the
            // categories into the cached snapshots.
            this.EnabledStatusCategories = deviceStatusCategories;
        }

        /// <inheritdoc />
        public void put_StatusRefreshInterval(int interval)
        {
            // The new value takes effect at the status thread's next wait.
            this.StatusRefreshInterval = interval;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Status monitor thread.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Is supported.")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Threading.Thread.Sleep", Justification = "Is supported.")]
        private void StatusMonitorThread()
        {
            // Runs until Close sets closing. Each pass walks the gateway list by index and rereads
            // the field, so a list swapped in by Initialize is picked up on the next pass.
            while (!this.closing)
            {
                for (int i = 0; i < this.initializedDeviceGateways.Count; i++)
                {
                    foreach (string deviceUniqueName in this.initializedDeviceGateways[i].DeviceList)
                    {
                        // The device is looked up by name across all gateways, so a name reported
                        // by two gateways always resolves to the first gateway's device.
                        IScanDevice device = this.GetDevice(deviceUniqueName);
                        if (device != null)
                        {
                            // Let device know which categories we are interested in
                            device.OnDeviceStatusUpdating(this.enabledStatusCategories);
                        }

                        // UpdateStatus runs even when the lookup above found nothing; in that case
                        // it drops the cached snapshot for that name.
                        this.UpdateStatus(deviceUniqueName);
                    }
                }

                // Sleeping in 40 ms slices lets Close stop the thread within about one slice
                // instead of waiting out the full interval. For example, with 100 ms the remaining
                // interval goes 100, 60, 20, then -20 stops the loop: 3 sleeps, 120 ms.
                int interval = this.statusRefreshInterval;
                while (interval > 0 && !this.closing)
                {
                    const int QueryIntervalMilliseconds = 40;
                    Thread.Sleep(QueryIntervalMilliseconds);
                    interval -= QueryIntervalMilliseconds;
                }
            }
        }

        /// <summary>
        /// Refreshes specified common status supplier and fires Status Changed event if status for at least one category has been changed.
        /// </summary>
        /// <param name="deviceUniqueName">Unique device name.</param>
        private void UpdateStatus(string deviceUniqueName)
        {
            // Create status supplier if it doesn't already exist
            DeviceStatusSnapshot statusSnapshot;
            // The snapshot is fetched or created under the lock, but the device read below runs
            // outside it, unless the caller already holds the lock, as GetDeviceStatusSnapshot
            // does.
            lock (((ICollection)this.deviceStatusDictionary).SyncRoot)
            {
                if (!this.deviceStatusDictionary.TryGetValue(deviceUniqueName, out statusSnapshot))
                {
                    // A new snapshot starts with the currently enabled categories, the same value
                    // the EnabledStatusCategories setter pushes into existing snapshots.
                    statusSnapshot = new DeviceStatusSnapshot(deviceUniqueName);
                    statusSnapshot.StatusCategory = this.enabledStatusCategories;
                    this.deviceStatusDictionary.Add(deviceUniqueName, statusSnapshot);
                }
            }

            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device != null)
            {
                // The returned flags name the categories that changed; only a result other than
                // None raises DeviceStatusChanged.
                DeviceStatusCategories changedCategories = statusSnapshot.UpdateStatus(device, this.enabledStatusCategories);

                if (changedCategories != DeviceStatusCategories.None)
                {
                    this.OnDeviceStatusChanged(deviceUniqueName, changedCategories);
                }
            }
            else
            {
                // remove device
                lock (((ICollection)this.deviceStatusDictionary).SyncRoot)
                {
                    // When no gateway resolves the name, its snapshot is dropped, and a later call
                    // for that name starts again with a fresh snapshot.
                    this.deviceStatusDictionary.Remove(deviceUniqueName);
                }
            }
        }

        /// <summary>
        /// Raise Device gateway failed event on a different thread.
        /// </summary>
        /// <param name="args">Event arguments to attach with a method.</param>
        private void OnDeviceGatewayFailed(ScanDeviceGatewayFailedEventArgs args)
        {
            // Each failure is raised on a new thread, so Initialize moves on to the next gateway
            // without waiting for handlers, and handlers may run concurrently with each other and
            // with initialization.
            Thread deviceGatewayFailedEvent = new Thread(() =>
            {
                // The handler field is read inside the new thread, so if Close clears the event
                // before that thread runs, nothing is raised.
                if (this.ScanDeviceGatewayFailed != null)
                {
                    this.ScanDeviceGatewayFailed(this, args);
                }
            })
            {
                Name = NonLocalizingResources.ThreadName_ScanDeviceManager_HwMgrFailedNotifyTHreadName
            };

            deviceGatewayFailedEvent.Start();
        }

        /// <summary>
        /// Raise Device Status Changed event on a different thread.
        /// </summary>
        /// <param name="deviceUniqueName">Unique device name.</param>
        /// <param name="changedCategories">DeviceStatusCategories values indicating which categories have been changed.</param>
        private void OnDeviceStatusChanged(string deviceUniqueName, DeviceStatusCategories changedCategories)
        {
            // device gateway thread may not be STA, so use another thread to invoke a STA event
            Thread statusChangedEvent = new Thread(() =>
            {
                // One thread is started per change, so two quick changes for the same device can
                // reach handlers in either order. The arguments carry only the name and the
                // changed flags; handlers must read the details back, for example through
                // GetDeviceStatusSnapshot.
                if (this.DeviceStatusChanged != null)
                {
                    this.DeviceStatusChanged(this, new DeviceStatusChangedEventArgs(deviceUniqueName, changedCategories));
                }
            })
            {
                Name = NonLocalizingResources.ThreadName_ScanDeviceManager_HWMgrStatusNotifyThread
            };

            statusChangedEvent.Start();
        }

        /// <summary>
        /// Initializes the hardware managers.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "FxCop issues")]
        private void Initialize()
        {
            ScanDeviceManagerInitializeStatus status;
            List<ScanDeviceManagerInitializeStatus> statusList = new List<ScanDeviceManagerInitializeStatus>();
            IScanDeviceGateway scanDeviceGateway;
            List<IScanDeviceGateway> notifyDeviceGateway = new List<IScanDeviceGateway>();
            // Gateways are processed one at a time in load order. The three gateway events are
            // subscribed before Initialize is called, so events raised during initialization
            // already reach this manager.
            for (int i = 0; i < this.loadedDeviceGateways.Count; i++)
            {
                scanDeviceGateway = this.loadedDeviceGateways[i];
                try
                {
                    scanDeviceGateway.DeviceListChanged += this.deviceGateway_DeviceListChanged;
                    scanDeviceGateway.DeviceStatusChanged += this.deviceGateway_DeviceStatusChanged;
                    scanDeviceGateway.DeviceInterlockTriggered += this.deviceGateway_DeviceInterlockTriggered;
                    // Initialize receives the hardware configuration path that LoadConfiguration
                    // resolved.
                    status = scanDeviceGateway.Initialize(this.hardwareConfigurationPath);

                    statusList.Add(status);
                    // Only gateways reporting success are kept. A failed status raises the
                    // gateway-failed event with the status message, the gateway's class and the
                    // status exception.
                    if (status.IsSuccess)
                    {
                        notifyDeviceGateway.Add(scanDeviceGateway);
                    }
                    else
                    {
                        var args = new ScanDeviceGatewayFailedEventArgs(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_HardwareManagerFailed, status.Message), scanDeviceGateway.DeviceClass, status.Exception);
                        this.OnDeviceGatewayFailed(args);
                    }
                }
                catch (Exception ex)
                {
                    // An exception thrown while subscribing or during Initialize is reported the
                    // same way with a generic message, and the loop continues with the next
                    // gateway.
                    this.OnDeviceGatewayFailed(new ScanDeviceGatewayFailedEventArgs(
                          LocalizingResources.ErrorMsg_ScanDeviceManager_HardwareManagerInitFailedBasic,
                          scanDeviceGateway.DeviceClass,
                          ex));
                }
            }

            // The successful gateways are published in one assignment after the loop, so readers
            // see either the empty initial list or the complete result, never a half-built one.
            this.initializedDeviceGateways = notifyDeviceGateway;
        }

        /// <summary>
        /// Device gateway device interlock has triggered.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event parameters.</param>
        private void deviceGateway_DeviceInterlockTriggered(object sender, InterlockEventArgs e)
        {
            // device gateway thread may not be STA, so use another thread to invoke a STA event
            Thread interlockTriggeredEvent = new Thread(() =>
            {
                if (this.DeviceInterlockTriggered != null)
                {
                    // The gateway's interlock arguments are copied into the manager's own event
                    // type, keeping the device name, interlock name and message.
                    this.DeviceInterlockTriggered(this, new DeviceInterlockEventArgs(e.DeviceUniqueName, e.InterlockName, e.Message));
                }
            })
            {
                Name = NonLocalizingResources.ThreadName_ScanDeviceManager_DeviceInterlockTriggeredEventThread
            };

            interlockTriggeredEvent.Start();
        }

        /// <summary>
        /// Device gateway device status has changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event parameters.</param>
        private void deviceGateway_DeviceStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Refreshes status supplier and fires Status Changed event if status for at least one category has been changed.
            this.UpdateStatus(e.DeviceUniqueName);
        }

        /// <summary>
        /// Device gateway device list changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event parameters.</param>
        private void deviceGateway_DeviceListChanged(object sender, EventArgs e)
        {
            // The new name list is built before the lock is taken. Any cached snapshot whose name
            // is missing from it is removed, so status for a removed device is no longer returned.
            string[] updatedDeviceList = this.GetDeviceList();
            lock (((ICollection)this.deviceStatusDictionary).SyncRoot)
            {
                // remove disposed supply
                List<string> devices = new List<string>(this.deviceStatusDictionary.Keys);
                // The keys are copied to a list first because a Dictionary can't be changed while
                // it is being enumerated. The loop runs from the end, and the removal order does
                // not affect the result.
                for (int i = devices.Count - 1; i >= 0; i--)
                {
                    if (Array.IndexOf(updatedDeviceList, devices[i]) < 0)
                    {
                        this.deviceStatusDictionary.Remove(devices[i]);
                    }
                }
            }

            Thread notifyEvent = new Thread(() =>
            {
                if (this.DeviceListChanged != null)
                {
                    this.DeviceListChanged(this, new EventArgs());
                }
            });
            // Unlike the other notification threads, this one is placed in the single-threaded
            // apartment, and the apartment state has to be set before Start.
            notifyEvent.SetApartmentState(ApartmentState.STA);
            notifyEvent.Name = NonLocalizingResources.ThreadName_ScanDeviceManager_HWMgrDeviceChangedNotifyThreadName;
            notifyEvent.Start();
        }
        #endregion

        /// <summary>
        /// Get the device by unique name.
        /// </summary>
        /// <param name="deviceUniqueName">Unique device name.</param>
        /// <returns>Scan device interface.</returns>
        private IScanDevice GetDevice(string deviceUniqueName)
        {
            // The loop does all its work in the iterator: each step asks gateway i for the name
            // and advances i, and the condition stops as soon as a device is found or the gateways
            // run out. For example, with gateways A and B where only B knows the name, A returns
            // null, B returns the device, and the loop ends with i equal to 2.
            IScanDevice device = null;
            for (int i = 0; i < this.initializedDeviceGateways.Count && device == null; device = this.initializedDeviceGateways[i].GetDevice(deviceUniqueName), i++)
            {
            }

            return device;
        }

        /// <summary>
        /// Gets all configurations.
        /// </summary>
        /// <param name="config">Scan device configurations.</param>
        /// <returns>List of scan device configurations.</returns>
        private static List<ScanDeviceManagerConfiguration> GetConfigurations(ScanDeviceConfiguration config)
        {
            // Built-in configurations come first, in fixed flag order, followed by the custom
            // entries from the file. A custom entry that AreEqual matches against one already in
            // the list, built-in or custom, is skipped, so the same gateway is not loaded twice
            // through both routes.
            var configurations = new List<ScanDeviceManagerConfiguration>();
            if (config.EnableEC1000)
            {
                configurations.Add(ScanDeviceManagerConfiguration.EC1000Configuration);
            }

            if (config.EnableSC500)
            {
                configurations.Add(ScanDeviceManagerConfiguration.SC500Configuration);
            }

            if (config.EnableLightningII)
            {
                configurations.Add(ScanDeviceManagerConfiguration.LightningIIConfiguration);
            }

            if (config.EnableSMC)
            {
                configurations.Add(ScanDeviceManagerConfiguration.SMCConfiguration);
            }

            if (config.ScanDeviceManagerConfigurations != null)
            {
                foreach (var configuration in config.ScanDeviceManagerConfigurations)
                {
                    if (!configurations.Any(e => e.AreEqual(configuration)))
                    {
                        configurations.Add(configuration);
                    }
                }
            }

            return configurations;
        }

        /// <summary>
        /// Loads device gateways.
        /// </summary>
        /// <param name="config">Scan device configurations.</param>
        /// <param name="scanDeviceGatewayList">Scan device Gateway object.</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Already checked.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Is supported")]
        private static void LoadDeviceGateways(ScanDeviceConfiguration config, out List<IScanDeviceGateway> scanDeviceGatewayList)
        {
            // Because the out parameter is the loadedDeviceGateways field, this assignment
            // replaces the field's list immediately, before any gateway is created.
            scanDeviceGatewayList = new List<IScanDeviceGateway>();
            IScanDeviceGateway deviceGateway;
            foreach (ScanDeviceManagerConfiguration configuration in GetConfigurations(config))
            {
                try
                {
                    // CreateInstance takes an assembly name and a namespace-qualified type name
                    // and returns a handle that Unwrap turns into the object. The cast raises
                    // InvalidCastException for a type that doesn't implement IScanDeviceGateway,
                    // and that exception is not translated.
                    deviceGateway = (IScanDeviceGateway)Activator.CreateInstance(configuration.DLLName, configuration.NamespaceName + "." + configuration.ClassName).Unwrap();
                    scanDeviceGatewayList.Add(deviceGateway);
                }
                catch (FileNotFoundException fileNotFoundException)
                {
                    // A missing assembly, a missing type and a throwing constructor each get their
                    // own ScanDeviceGatewayLoadingException message. The first failure stops the
                    // loading of the remaining entries.
                    throw new ScanDeviceGatewayLoadingException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_ScanDeviceManagerLoadingFailed_AssemblyNotFound, configuration.DLLName), fileNotFoundException);
                }
                catch (TypeLoadException typeLoadException)
                {
                    throw new ScanDeviceGatewayLoadingException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_ScanDeviceManagerLoadingFailed_Default, configuration.NamespaceName, configuration.ClassName), typeLoadException);
                }
                catch (TargetInvocationException targetInvocationException)
                {
                    throw new ScanDeviceGatewayLoadingException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_ScanDeviceManagerLoadingFailed_ConstructorFalied, configuration.NamespaceName, configuration.ClassName), targetInvocationException);
                }
            }
        }

        /// <summary>
        /// Reads the scan device configurations.
        /// </summary>
        /// <param name="configurationXmlStream">TextReader object.</param>
        /// <returns>Scan Device Configuration.</returns>
        [SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers", Justification = "Is supported")]
        private static ScanDeviceConfiguration ReadConfiguration(TextReader configurationXmlStream)
        {
            ScanDeviceConfiguration configuration;
            try
            {
                // Setting XmlResolver to null stops the reader from resolving external entities or
                // DTD references while it parses.
                XmlReader xmlReader = new XmlTextReader(configurationXmlStream) { XmlResolver = null };
                configuration = new FastXmlSerializer(typeof(ScanDeviceConfiguration))
                                               .Deserialize(xmlReader) as ScanDeviceConfiguration;
            }
            catch (InvalidOperationException ioe)
            {
                // Deserializer errors, value-format errors and XML syntax errors all become
                // ConfigurationLoadingException with the same incorrect-format message, keeping
                // the original as the inner exception.
                throw new ConfigurationLoadingException(LocalizingResources.ErrorMsg_ScanDeviceManager_IncorrectFormatXml, ioe);
            }
            catch (FormatException formatException)
            {
                throw new ConfigurationLoadingException(LocalizingResources.ErrorMsg_ScanDeviceManager_IncorrectFormatXml, formatException);
            }
            catch (XmlException xmlException)
            {
                throw new ConfigurationLoadingException(LocalizingResources.ErrorMsg_ScanDeviceManager_IncorrectFormatXml, xmlException);
            }

            return configuration;
        }

        private object GetDeviceInternalInformation(string deviceName, string key)
        {
            // Returns null for an unknown device; otherwise it returns whatever the device stores
            // under the key.
            IScanDevice device = this.GetDevice(deviceName);
            if (device != null)
            {
                return device.GetDeviceInternalInformation(key);
            }

            return null;
        }

        private void SetDeviceInternalInformation(string deviceName, string key, object info)
        {
            // Does nothing for an unknown device.
            IScanDevice device = this.GetDevice(deviceName);
            if (device != null)
            {
                device.SetDeviceInternalInformation(key, info);
            }
        }

        private static ScanDocumnetDeserializeDataHolder TryDeserializeAsScanMasterFile(byte[] data)
        {
            // The data starts with a float version followed by a uint signature. Data without the
            // expected signature is not this container format, so null is returned and the caller
            // can try the next format. Data shorter than those eight bytes makes BinaryReader
            // throw EndOfStreamException.
            const uint SMFSignature = 0xfc9a4b18;
            const int SMF_STREAMID_SCANINFORMATION = 2;
            using (MemoryStream ms = new MemoryStream(data))
            {
                using (BinaryReader binaryReader = new BinaryReader(ms))
                {
                    float version = Convert.ToSingle(binaryReader.ReadSingle());
                    uint signature = binaryReader.ReadUInt32();
                    if (signature == SMFSignature)
                    {
                        // From version 12 on, four header integers are skipped, then come a stream
                        // count and a table of (id, length) pairs. The stream bodies follow the
                        // table, in table order.
                        if (version >= 12)
                        {
                            binaryReader.ReadInt32(); //projectId
                            binaryReader.ReadInt32(); //designId
                            binaryReader.ReadInt32(); //layoutId
                            binaryReader.ReadInt32(); //viewId
                            int numOfStreams = binaryReader.ReadInt32();
                            int dataIndex = 0;
                            int dataLength = 0;
                            int relativeScanInformationDataStartIndex = 0;
                            bool isScanInformationStreamPresent = false;
                            // dataIndex sums the lengths of all streams before each entry, which
                            // gives the scan-information stream's offset from the end of the
                            // table. For example, entries (1, 100) and (2, 50) give a relative
                            // start of 100 and a length of 50; if id 2 appears twice, the last
                            // entry wins.
                            for (int i = 0; i < numOfStreams; i++)
                            {
                                int currentStreamId = binaryReader.ReadInt32();
                                int currentStreamDataLength = binaryReader.ReadInt32();
                                if (currentStreamId == SMF_STREAMID_SCANINFORMATION)
                                {
                                    dataLength = currentStreamDataLength;
                                    relativeScanInformationDataStartIndex = dataIndex;
                                    isScanInformationStreamPresent = true;
                                }
                             
                                dataIndex = dataIndex + currentStreamDataLength;
                            }

                            if (isScanInformationStreamPresent)
                            {
                                // After the loop the current position is the end of the table, so
                                // seeking from Current moves to the stream's start. That position
                                // is then kept as an absolute index into data.
                                binaryReader.BaseStream.Seek(relativeScanInformationDataStartIndex, SeekOrigin.Current);
                                int absoluteScanInformationDataStartIndex = (int)binaryReader.BaseStream.Position;
                                byte[] scanInformationData = binaryReader.ReadBytes(dataLength);
                                ScanningInformationDeserializingStatus status = ScanningInformationDeserializingStatus.FileTypeMismatch;
                                ScanDocumnetDeserializeDataHolder holder = ScanDocument.DeserializeScanShapesAndScanInformation(scanInformationData);
                                if (holder != null)
                                {
                                    // The nested parse returns a start index relative to the
                                    // extracted stream bytes. Adding the stream's absolute start
                                    // turns it into an index into the whole data array, which
                                    // DeserailizeScanDocument seeks to from the beginning. For
                                    // example, a stream at 60 with a nested index of 20 gives 80.
                                    holder.ScanDocumentDataStartIndex = absoluteScanInformationDataStartIndex + holder.ScanDocumentDataStartIndex;
                                    status = holder.Status;
                                }

                                // Success returns the holder, and a newer format raises
                                // StoredDocumentDataIncompatibleException. Any other status,
                                // including a null holder, falls through to the final return null.
                                if (status == ScanningInformationDeserializingStatus.Success)
                                {
                                    return holder;
                                }
                                else if (status == ScanningInformationDeserializingStatus.NewerVersion)
                                {
                                    throw new StoredDocumentDataIncompatibleException(LocalizingResources.ErrorMsg_ScanDeviceManager_FileSavedUsingNewerVersion);
                                }
                            }
                            else
                            {
                                // A container without the scan-information stream is rejected here
                                // rather than handed on to the next format.
                                throw new StoredDocumentDataIncompatibleException(LocalizingResources.ErrorMsg_ScanDeviceManager_SavedWithoutDeviceIndependentScaningData);
                            }
                        }
                        else
                        { // previously SMC saves the document as SMF file with old flow and there is no ScanInformation stream, so handle this case
                            throw new StoredDocumentDataIncompatibleException(LocalizingResources.ErrorMsg_ScanDeviceManager_SavedWithoutDeviceIndependentScaningData);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries three formats in order: the device-independent scan-information format, then the
        /// container read by TryDeserializeAsScanMasterFile, and last device-specific job data
        /// checked by the gateway that owns the device. A start index of -1 means there is no
        /// trailing document body to read.
        /// </summary>
        private ScanDocument DeserializeScanDocument(string deviceUniqueName, IScanDevice markingDevice, byte[] data)
        {
            ScanDocument scanDocument = null;
            ScanningInformation scanningInformation = new ScanningInformation();
            ScanningInformationDeserializingStatus status = ScanningInformationDeserializingStatus.FileTypeMismatch;
            int scanDocumentDataStartindex = -1;
            ScanDocumnetDeserializeDataHolder holder = ScanDocument.DeserializeScanShapesAndScanInformation(data);
            if (holder != null)
            {
                scanningInformation = holder.ScanInformationData;
                scanDocumentDataStartindex = holder.ScanDocumentDataStartIndex;
                status = holder.Status;
            }

            // Only a newer-version result stops at this stage; any other failure of the first
            // format moves on to the container format.
            if (status == ScanningInformationDeserializingStatus.Success)
            {
                scanDocument = new ScanDocument(markingDevice, scanningInformation);
            }
            else if (status == ScanningInformationDeserializingStatus.NewerVersion)
            {
                throw new StoredDocumentDataIncompatibleException(LocalizingResources.ErrorMsg_ScanDeviceManager_ScanningDataSavedUsingNewerVersion);
            }
            else
            {
                // check whether it is SMF file
                holder = TryDeserializeAsScanMasterFile(data);
                // The index is reset, so a container hit sets it from the holder and a miss leaves
                // it at -1 before the job-data attempt.
                scanDocumentDataStartindex = -1;
                if (holder != null && holder.Status == ScanningInformationDeserializingStatus.Success)
                {
                    scanningInformation = holder.ScanInformationData;
                    scanDocumentDataStartindex = holder.ScanDocumentDataStartIndex;
                    scanDocument = new ScanDocument(markingDevice, scanningInformation);
                }
                else
                {
                    // Read document
                    scanDocumentDataStartindex = -1;
                    // DeserializeScanShapesAndJobData returns the job data and sets the start
                    // index through ref, for the trailing document body read at the end.
                    byte[] storedScanDocumentData = ScanDocument.DeserializeScanShapesAndJobData(data, ref scanDocumentDataStartindex);

                    // The first gateway that knows the device decides. Compatible data builds the
                    // document from the job data; incompatible data throws, naming that gateway's
                    // class, and no other gateway is tried. If no gateway knows the name, the
                    // result stays null.
                    for (int i = 0; i < this.initializedDeviceGateways.Count; i++)
                    {
                        IScanDevice device = this.initializedDeviceGateways[i].GetDevice(deviceUniqueName);
                        if (device != null)
                        {
                            if (this.initializedDeviceGateways[i].IsStoredDocumentDataCompatible(storedScanDocumentData))
                            {
                                scanDocument = new ScanDocument(device, storedScanDocumentData);
                                break;
                            }

                            throw new StoredDocumentDataIncompatibleException(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanDeviceManager_StoredDataIncompatible, this.initializedDeviceGateways[i].DeviceClass));
                        }
                    }
                }
            }

            // Whichever format succeeded, the trailing document body is then read from the start
            // index that format reported.
            if (scanDocument != null)
            {
                this.DeserailizeScanDocument(data, scanDocument, scanDocumentDataStartindex);
            }

            return scanDocument;
        }

        private void DeserailizeScanDocument(byte[] data, ScanDocument scanDocument, int scanDocumentDataStartIndex)
        {
            // Nothing is read when there is no document or the index is negative. An index at or
            // past the end of the data is skipped as well, for example index 80 with 80 bytes of
            // data.
            if (scanDocument != null && scanDocumentDataStartIndex >= 0)
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    using (BinaryReader binaryReader = new BinaryReader(ms))
                    {
                        if (binaryReader.BaseStream.Length > scanDocumentDataStartIndex)
                        {
                            // The index is absolute, so the seek starts from the beginning of the
                            // data; ScanDocument.Deserialize then reads its own data from that
                            // position onward.
                            binaryReader.BaseStream.Seek(scanDocumentDataStartIndex, SeekOrigin.Begin);
                            scanDocument.Deserialize(binaryReader);
                        }
                    }
                }
            }
        }
    }
}
