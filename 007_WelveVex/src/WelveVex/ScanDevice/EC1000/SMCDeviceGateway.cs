namespace WelveVex.ScanDevice.EC1000
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using WelveVex.ScanDevice.ScanInterface;
    using ErrorMsg = A.LocalizingResources;

    /// <summary>
    /// Defines the <see cref="SMCDeviceGateway" />.
    /// </summary>
    public partial class SMCDeviceGateway : IScanDeviceGateway
    {
        /// <summary>
        /// Defines the _waitTimeInterCommand.
        /// </summary>
        private const int _waitTimeInterCommand = 10;

        /// <summary>
        /// Defines the _statusRefreshInterval.
        /// </summary>
        private const int _statusRefreshInterval = 1;

        /// <summary>
        /// Defines the _moveToReadySpeed.
        /// </summary>
        private const int _moveToReadySpeed = 91;

        private const int _readyToMarkSpeed = 93;

        /// <summary>
        /// Defines the _defaultShootSpeed.
        /// </summary>
        private const int _defaultShootSpeed = 94;

        /// <summary>
        /// Defines the vendorCode.
        /// </summary>
        private const string _vendorCode = "SMC";

        /// <summary>
        /// Defines the mDeviceManager.
        /// </summary>
        private NetDeviceMgr mDeviceManager;

        /// <summary>
        /// Defines the mDeviceList.
        /// </summary>
        private readonly List<IScanDevice> mDeviceList;

        /// <summary>
        /// Defines the mDeviceStatusChanged.
        /// </summary>
        private EventHandler<StatusChangedEventArgs> mDeviceStatusChanged;

        /// <summary>
        /// Defines the mDeviceListChanged.
        /// </summary>
        private EventHandler mDeviceListChanged;

        /// <summary>
        /// Defines the mDeviceInterlockTriggered.
        /// </summary>
        private EventHandler<InterlockEventArgs> mDeviceInterlockTriggered;

        /// <summary>
        /// Initializes a new instance of the <see cref="SMCDeviceGateway"/> class.
        /// </summary>
        public SMCDeviceGateway()
        {
            // Filled by GetDevice and by OnDeviceListChanged. GetDevice guards it with lock
            // (this), OnDeviceListChanged with the manager list's SyncRoot, and Close and the
            // broadcast refresh take no lock.
            this.mDeviceList = new List<IScanDevice>();
        }

        /// <summary>
        /// Defines the DeviceStatusChanged.
        /// </summary>
        public event EventHandler<StatusChangedEventArgs> DeviceStatusChanged
        {
            add
            {
                // Lock-free subscribe: retry until CompareExchange shows the field still held the
                // delegate the combine was based on, so concurrent add/remove calls cannot lose a
                // handler.
                EventHandler<StatusChangedEventArgs> handler = this.mDeviceStatusChanged;
                EventHandler<StatusChangedEventArgs> assumed;
                do
                {
                    assumed = handler;
                    EventHandler<StatusChangedEventArgs> combinedDelegate = (EventHandler<StatusChangedEventArgs>)System.Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mDeviceStatusChanged, combinedDelegate, assumed);
                } while (handler != assumed);
            }

            // Same compare-and-swap loop as add. Removing a handler that was never added leaves
            // the field unchanged and ends after one pass.
            remove
            {
                EventHandler<StatusChangedEventArgs> handler = this.mDeviceStatusChanged;
                EventHandler<StatusChangedEventArgs> assumed;
                do
                {
                    assumed = handler;
                    EventHandler<StatusChangedEventArgs> removedDelegate = (EventHandler<StatusChangedEventArgs>)System.Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mDeviceStatusChanged, removedDelegate, assumed);
                } while (handler != assumed);
            }
        }

        /// <summary>
        /// Defines the DeviceListChanged.
        /// </summary>
        public event EventHandler DeviceListChanged
        {
            // Same lock-free compare-and-swap pattern as DeviceStatusChanged.
            add
            {
                EventHandler handler = this.mDeviceListChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combinedDelegate = (EventHandler)System.Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mDeviceListChanged, combinedDelegate, assumed);
                } while (handler != assumed);
            }

            remove
            {
                EventHandler handler = this.mDeviceListChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler removedDelegate = (EventHandler)System.Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mDeviceListChanged, removedDelegate, assumed);
                } while (handler != assumed);
            }
        }

        /// <summary>
        /// Defines the DeviceInterlockTriggered.
        /// </summary>
        public event EventHandler<InterlockEventArgs> DeviceInterlockTriggered
        {
            // Same lock-free compare-and-swap pattern as DeviceStatusChanged.
            add
            {
                EventHandler<InterlockEventArgs> handler = this.mDeviceInterlockTriggered;
                EventHandler<InterlockEventArgs> assumed;
                do
                {
                    assumed = handler;
                    EventHandler<InterlockEventArgs> combinedDelegate = (EventHandler<InterlockEventArgs>)System.Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mDeviceInterlockTriggered, combinedDelegate, assumed);
                } while (handler != assumed);
            }

            remove
            {
                EventHandler<InterlockEventArgs> handler = this.mDeviceInterlockTriggered;
                EventHandler<InterlockEventArgs> assumed;
                do
                {
                    assumed = handler;
                    EventHandler<InterlockEventArgs> removedDelegate = (EventHandler<InterlockEventArgs>)System.Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.mDeviceInterlockTriggered, removedDelegate, assumed);
                } while (handler != assumed);
            }
        }

        /// <summary>
        /// Gets the DeviceList.
        /// </summary>
        public string[] DeviceList
        {
            get
            {
                // Throws if Initialize has not run, because mDeviceManager is only assigned there.
                lock (((ICollection)this.mDeviceManager.ConnectedNetDeviceList).SyncRoot)
                {
                    // Only entries whose broadcast info has arrived and whose Msn starts with the
                    // vendor code, case-insensitively, are listed, and each is listed by MAC.
                    // Entries with no broadcast info yet are skipped.
                    var ss = this.mDeviceManager.ConnectedNetDeviceList
                        .Where(n => n.BroadcastSystemInfo != null && n.BroadcastSystemInfo.Msn.StartsWith(_vendorCode, StringComparison.OrdinalIgnoreCase))
                        .Select(n => n.BroadcastSystemInfo.MAC).ToArray();
                    return ss;
                }
            }
        }

        /// <summary>
        /// Gets the DeviceClass.
        /// </summary>
        public string DeviceClass
        {
            get { return ErrorMsg.DeviceClass_EC1000DeviceGateway; }
        }

        /// <summary>
        /// The Initialize.
        /// </summary>
        /// <param name="hardwareConfigurationPath">The hardwareConfigurationPath<see cref="string"/>.</param>
        /// <returns>The <see cref="ScanDeviceManagerInitializeStatus"/>.</returns>
        public ScanDeviceManagerInitializeStatus Initialize(string hardwareConfigurationPath)
        {
            // Handlers are attached before Init() so that no list change or broadcast refresh
            // raised during start-up is missed. Calling Initialize twice subscribes the handlers
            // twice.
            this.mDeviceManager = NetDeviceMgr.Instance;

            this.mDeviceManager.DeviceListChanged += this.OnDeviceListChanged;
            this.mDeviceManager.BroadcastInfoUpdate += this.OnNetDeviceBroadcastPingRefreshed;

            uint result = this.mDeviceManager.Init();
            // Any nonzero code from Init() is a failure. GetErrorMessage maps only 3 and 21–23
            // to specific texts and reports everything else as unknown.
            if (result != 0)
            {
                return ScanDeviceManagerInitializeStatus.Failed(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        ErrorMsg.ErrorMsg_EC1000DeviceGateway_NetworkCommunicationInitFailed,
                        GetErrorMessage(result)),
                    new StackFrame(),
                    null);
            }

            // Builds the device list once from whatever is already connected, because the
            // manager's change callback may not fire for devices found during Init().
            this.OnDeviceListChanged();

            return ScanDeviceManagerInitializeStatus.Success;
        }
        
        /// <summary>
        /// The GetDevice.
        /// </summary>
        /// <param name="deviceUniqueName">The deviceUniqueName<see cref="string"/>.</param>
        /// <returns>The <see cref="IScanDevice"/>.</returns>
        public IScanDevice GetDevice(string deviceUniqueName)
        {
            SMCDevice ecDevice = null;
            // Only the first caller that misses on a name creates that device, so each unique name
            // gets at most one SMCDevice in the list.
            lock (this)
            {
                for (int i = 0; i < this.mDeviceList.Count; i++)
                {
                    // Names are compared ordinally and case-sensitively here, while HasNetDevice
                    // compares them ignoring case.
                    if (this.mDeviceList[i].UniqueName == deviceUniqueName)
                    {
                        ecDevice = (SMCDevice)this.mDeviceList[i];
                    }
                }

                if (ecDevice == null)
                {
                    // Returns null when no connected device has this MAC, and nothing is added to
                    // the list.
                    ecDevice = this.CreateDevice(deviceUniqueName);
                    if (ecDevice != null)
                    {
                        this.mDeviceList.Add(ecDevice);
                    }
                }
            }

            return ecDevice;
        }
        
        /// <summary>
        /// The GetDeviceFriendlyName.
        /// </summary>
        /// <param name="deviceUniqueName">The deviceUniqueName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetDeviceFriendlyName(string deviceUniqueName)
        {
            // May create and register the device as a side effect. An unknown name yields an empty
            // string, not null.
            IScanDevice device = this.GetDevice(deviceUniqueName);
            if (device != null)
            {
                return device.FriendlyName;
            }

            return string.Empty;
        }

        /// <summary>
        /// The GetOfflineDevice.
        /// </summary>
        /// <returns>The <see cref="IScanOfflineDevice"/>.</returns>
        public IScanOfflineDevice GetOfflineDevice()
        {
            // A new instance per call, so its lookup table is never shared between callers.
            return new SMCOfflineDevice();
        }

        /// <summary>
        /// The Close.
        /// </summary>
        public void Close()
        {
            if (this.mDeviceManager != null)
            {
                // StopReadingNetworkInfo runs before the marks are stopped. The devices in mDeviceList are
                // still asked to stop afterwards.
                this.mDeviceManager.StopReadingNetworkInfo();
            }

            this.ClearMarkStatus();
        }

        /// <summary>
        /// The RescanDevices.
        /// </summary>
        public void RescanDevices()
        {
            // Only requests new broadcast data. The device list is updated later through the
            // manager's callbacks.
            this.mDeviceManager.RescanDevices();
        }

        /// <summary>
        /// The OnDeviceStatusChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="StatusChangedEventArgs"/>.</param>
        private void OnDeviceStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // The delegate is read twice, so a concurrent unsubscribe between the null check and
            // the call could leave null.
            if (this.mDeviceStatusChanged != null)
            {
                this.mDeviceStatusChanged(this, e);
            }
        }

        /// <summary>
        /// The OnDeviceEmergeStoped.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="InterlockEventArgs"/>.</param>
        private void OnDeviceEmergeStoped(object sender, InterlockEventArgs e)
        {
            if (this.mDeviceInterlockTriggered != null)
            {
                this.mDeviceInterlockTriggered(this, e);
            }
        }

        /// <summary>
        /// The OnNetDeviceBroadcastPingRefreshed.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void OnNetDeviceBroadcastPingRefreshed(object sender, EventArgs e)
        {
            List<NetDevice> netDevCopy;
            lock (((ICollection)this.mDeviceManager.ConnectedNetDeviceList).SyncRoot)
            {
                // Snapshot under the lock, so the per-device updates below run without holding the
                // manager's list lock.
                netDevCopy = new List<NetDevice>(this.mDeviceManager.ConnectedNetDeviceList);
            }

            for (int i = 0; i < netDevCopy.Count; i++)
            {
                NetDevice curNetDevice = netDevCopy[i];
                // Only devices already in mDeviceList are refreshed. Newly broadcast devices get
                // added by OnDeviceListChanged, not here.
                SMCDevice ecDevice = this.FindDevice(curNetDevice.BroadcastSystemInfo.MAC);
                if (ecDevice != null)
                {
                    ecDevice.UpdateBroadcastSystemInfo(curNetDevice.BroadcastSystemInfo);

                    if (ecDevice.IP != curNetDevice.BroadcastSystemInfo.IP)
                    {
                        ecDevice.IP = curNetDevice.BroadcastSystemInfo.IP;
                    }

                    string friendlyName = string.Format(
                        CultureInfo.CurrentCulture,
                        "{0} ({1})",
                        curNetDevice.BroadcastSystemInfo.FriendlyName,
                        curNetDevice.BroadcastSystemInfo.IP);
                    if (ecDevice.FriendlyName != friendlyName)
                    {
                        ecDevice.FriendlyName = friendlyName;
                    }

                    // The head interface type is copied on every refresh, without a change check.
                    ecDevice.PortType = (EC1000.Architectures.NetDevice.PortType)curNetDevice.BroadcastStatusInfo.HeadInterfaceType;
                    if (ecDevice.Ver != curNetDevice.BroadcastSystemInfo.FpgaFirmwareVersion)
                    {
                        ecDevice.Ver = curNetDevice.BroadcastSystemInfo.FpgaFirmwareVersion;
                    }
                }
            }
        }

        /// <summary>
        /// The FindDevice.
        /// </summary>
        /// <param name="MAC">The MAC<see cref="string"/>.</param>
        /// <returns>The <see cref="SMCDevice"/>.</returns>
        private SMCDevice FindDevice(string MAC)
        {
            SMCDevice ecDevice = null;
            // Linear search by exact, case-sensitive match of UniqueName against the MAC.
            for (int i = 0; i < this.mDeviceList.Count; i++)
            {
                ecDevice = (SMCDevice)this.mDeviceList[i];
                if (ecDevice != null)
                {
                    if (ecDevice.UniqueName == MAC)
                    {
                        return ecDevice;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The CreateDevice.
        /// </summary>
        /// <param name="MAC">The MAC<see cref="string"/>.</param>
        /// <returns>The <see cref="SMCDevice"/>.</returns>
        private SMCDevice CreateDevice(string MAC)
        {
            NetDevice ecShared = this.FindRawDevice(MAC);
            // Passes the raw entry to the NetDevice overload of FindDevice. A null entry comes
            // from an unknown MAC.
            return this.FindDevice(ecShared);
        }

        /// <summary>
        /// The device for a connected entry, its status changes and tripped interlocks raised
        /// through the gateway's events; null for no entry, or one whose adverts have not arrived.
        /// </summary>
        /// <param name="netDevice">The netDevice<see cref="NetDevice"/>.</param>
        /// <returns>The <see cref="SMCDevice"/>.</returns>
        private SMCDevice FindDevice(NetDevice netDevice)
        {
            if (netDevice == null || netDevice.BroadcastSystemInfo == null)
            {
                return null;
            }

            SMCDevice ecDevice = new SMCDevice(netDevice);
            ecDevice.StatusChanged += this.OnDeviceStatusChanged;
            ecDevice.EmergeStoped += this.OnDeviceEmergeStoped;
            return ecDevice;
        }

        /// <summary>
        /// The FindRawDevice.
        /// </summary>
        /// <param name="MAC">The MAC<see cref="string"/>.</param>
        /// <returns>The <see cref="NetDevice"/>.</returns>
        private NetDevice FindRawDevice(string MAC)
        {
            lock (((ICollection)this.mDeviceManager.ConnectedNetDeviceList).SyncRoot)
            {
                for (int i = 0; i < this.mDeviceManager.ConnectedNetDeviceList.Count; i++)
                {
                    // Matches on LecDevice.MAC, ordinal and case-sensitive, while the other
                    // lookups use BroadcastSystemInfo.MAC or compare ignoring case.
                    if (string.Compare(this.mDeviceManager.ConnectedNetDeviceList[i].LecDevice.MAC, MAC, StringComparison.Ordinal) == 0)
                    {
                        return this.mDeviceManager.ConnectedNetDeviceList[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The ClearMarkStatus.
        /// </summary>
        private void ClearMarkStatus()
        {
            for (int i = 0; i < this.mDeviceList.Count; i++)
            {
                if ((SMCDevice)this.mDeviceList[i] != null)
                {
                    // The result code is ignored, so one device failing to stop does not prevent
                    // the rest from being stopped.
                    uint result = ((SMCDevice)this.mDeviceList[i]).StopExecute();
                }
            }
        }

        /// <summary>
        /// The GetErrorMessage.
        /// </summary>
        /// <param name="errorID">The errorID<see cref="uint"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private static string GetErrorMessage(uint errorID)
        {
            switch (errorID)
            {
                case 0:
                    // Success maps to an empty text, which leaves the format placeholder blank.
                    return string.Empty;

                case 3:
                    return ErrorMsg.ErrorMsg_EC1000DeviceGateway_NotConnected;

                case 21:
                    return ErrorMsg.ErrorMsg_EC1000DeviceGateway_LicenseUnavailable;

                case 22:
                    return ErrorMsg.ErrorMsg_EC1000DeviceGateway_LicenseAccessDenied;

                case 23:
                    return ErrorMsg.ErrorMsg_EC1000DeviceGateway_Exception;

                default:
                    return ErrorMsg.ErrorMsg_EC1000DeviceGateway_UnknownError;
            }
        }

        /// <summary>
        /// The OnDeviceListChanged.
        /// </summary>
        private void OnDeviceListChanged()
        {
            lock (((ICollection)this.mDeviceManager.ConnectedNetDeviceList).SyncRoot)
            {
                // Adds a device wrapper for every connected entry that is not yet tracked,
                // matching by MAC ignoring case.
                foreach (var netDevice in this.mDeviceManager.ConnectedNetDeviceList)
                {
                    if (netDevice != null)
                    {
                        if (!this.HasNetDevice(netDevice))
                        {
                            SMCDevice ecDevice = this.FindDevice(netDevice);
                            if (ecDevice != null)
                            {
                                this.mDeviceList.Add(ecDevice);
                            }
                        }
                    }
                }

                // Walks backwards so that removing an entry does not shift the items still to be
                // checked.
                for (int i = mDeviceList.Count - 1; i >= 0; i--)
                {
                    var device = this.mDeviceList[i];
                    // Drops tracked devices whose MAC no longer appears among the connected
                    // entries, and also drops null or non-SMCDevice items, because FindNetDevice
                    // returns null for them.
                    if (this.FindNetDevice(device as SMCDevice) == null)
                    {
                        this.mDeviceList.Remove(device);
                    }
                }
            }

            // Raised after the lock is released, so handlers may query DeviceList without blocking
            // on the same lock held by this thread.
            if (this.mDeviceListChanged != null)
            {
                this.mDeviceListChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The HasNetDevice.
        /// </summary>
        /// <param name="netDev">The netDev<see cref="NetDevice"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        private bool HasNetDevice(NetDevice netDev)
        {
            var dev = mDeviceList.Where(ii => ii != null && string.Compare(ii.UniqueName, netDev.LecDevice.MAC, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
            return dev != null;
        }

        /// <summary>
        /// The FindNetDevice.
        /// </summary>
        /// <param name="ecDev">The ecDev<see cref="SMCDevice"/>.</param>
        /// <returns>The <see cref="NetDevice"/>.</returns>
        private NetDevice FindNetDevice(SMCDevice ecDev)
        {
            if (ecDev != null)
            {
                // Called while the caller holds SyncRoot, so it enumerates the shared list without
                // taking the lock itself.
                return mDeviceManager.ConnectedNetDeviceList.Where(ii => string.Compare(ii.LecDevice.MAC, ecDev.MAC, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
            }

            return null;
        }
        /// <summary>
        /// The IsStoredDocumentDataCompatible.
        /// </summary>
        /// <param name="storedDocumentData">The storedDocumentData<see cref="byte[]"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool IsStoredDocumentDataCompatible(byte[] storedDocumentData)
        {
            // Reads the first 4 bytes as a little-endian uint on x86. Arrays shorter than 4 bytes
            // throw rather than returning false.
            var magicNumber = BitConverter.ToUInt32(storedDocumentData, 0);
            var compatible = magicNumber == 4229599410u;

            return compatible;
        }

        /// <summary>
        /// The OnDeviceListChanged.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        private void OnDeviceListChanged(object sender, EventArgs e)
        {
            // Adapter for the manager's CBDevListChanged callback. Both arguments are ignored.
            this.OnDeviceListChanged();
        }
    }
}
