using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using LorneLor.BroadcastMain;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Singleton owner of the broadcast clients and the polling thread; ConnectedNetDeviceList is
    /// replaced each round by the polling thread under the list's SyncRoot, so readers on other
    /// threads should take that same lock.
    /// </summary>
    internal class NetDeviceMgr
    {
        // The controllers' advert group and port; the settings RENBETIX_BROADCAST_ADDRESS and
        // RENBETIX_BROADCAST_PORT name others, as for the firmware loader.
        readonly string BroadcastIP = Environment.GetEnvironmentVariable("RENBETIX_BROADCAST_ADDRESS") ?? "224.168.100.2";
        const string ZeroesIP = "0.0.0.0";

        readonly int BroadcastPort = Convert.ToInt32(Environment.GetEnvironmentVariable("RENBETIX_BROADCAST_PORT") ?? "11000");
        const int BroadcastSystemInfoId = 1;
        const int BroadcastStatusInfoId = 7;
        const int ApplicationID = 1;
        const int ClassID =2;

        private Broadcast broadcastReceiver = null;
        private List<int> clientIDs = null; 
        private List<string> lstLocalIPAddresses = null;
        private Thread broadcastThread = null; // Use for Broadcast receive
        private bool stopBroadcastThread = false;
        private bool isInitialized = false;
        public List<NetDevice> ConnectedNetDeviceList { get; set; }
        
        internal event EventHandler BroadcastInfoUpdate;
        internal event EventHandler DeviceListChanged;

        private static NetDeviceMgr instance;
        public static NetDeviceMgr Instance
        {
            get
            {
                if (instance == null)
                    Interlocked.CompareExchange(ref instance, new NetDeviceMgr(), null);
                return instance;
            }
        }

        internal NetDeviceMgr()
        {
            ConnectedNetDeviceList = new List<NetDevice>();
        }

        internal uint Init()
        {
            // Never called unless app runs several threads, use as safety measure
            lock (this)
            {
                // Avoid duplicated initializations
                if (!isInitialized)
                {
                    // Set before attaching, so a failed attach is not retried by a later Init
                    // call; RescanDevices is the way to attach again.
                    isInitialized = true;
                    uint rc = AttachBroadcast();
                    if (rc == 0)
                        StartReadingNetworkInfo();
                    else
                        return rc;
                }
            }
            return 0;
        }

        internal void StopReadingNetworkInfo()
        {
            stopBroadcastThread = true;
            // Gives the polling loop time to see the flag and leave its one-second sleep before
            // falling back to Abort.
            Thread.Sleep(1500);

            // thread safety measure
            if (broadcastThread != null &&
                broadcastThread.ThreadState != System.Threading.ThreadState.Aborted)
            {
                broadcastThread.Abort();
                broadcastThread.Join();
            }
            DetachBroadcast();
        }

        internal List<NetDevice> GetNetDeviceList()
        {
            List<NetDevice> devices = new List<NetDevice>();
            LEC[] devs = GetLECDeviceList();

            // clientIDs stays null until the first AttachBroadcast, so this needs Init to have
            // run; GetLECDeviceList above has already attached.
            if (clientIDs.Count > 0)
            {
                // Broadcast on only the first clientId
                int clientId = clientIDs[0];

                // Scan units, over the network, printers and cradles
                string sBroadcastSystemInfo = null;
                string sBroadcastStatusInfo = null;
                uint rc_bc, rc_bs, i;

                // devs is null when no client is attached, so Length throws
                // if clientIDs could be empty here.
                for (i = 0; i < devs.Length; ++i)
                {
                    // Get System info
                    rc_bs = broadcastReceiver.getBroadcastData(clientId, devs[i].Name, BroadcastSystemInfoId, out sBroadcastSystemInfo);

                    // Get Status Info (always last)
                    rc_bc = broadcastReceiver.getBroadcastData(clientId, devs[i].Name, BroadcastStatusInfoId, out sBroadcastStatusInfo);

                    // Make sure we got the two pieces of info, else we'll ignore this device. This is done 
                    // because some old Printer firmware tended to lose Status info. We don't what
                    // else is lost
                    if (rc_bs == 0 && rc_bc == 0)
                    {
                        NetDevice device = new NetDevice();
                        device.LecDevice = devs[i];
                        device.BroadcastSystemInfo = BroadcastSystemInfo.Deserialize(sBroadcastSystemInfo);
                        device.BroadcastStatusInfo = BroadcastStatusInfo.Deserialize(sBroadcastStatusInfo);
                        devices.Add(device);
                    }
                }
            }
            return devices;
        }

        internal void RescanDevices()
        {
            // Clears every client's list before re-attaching; addresses that are already attached
            // are skipped by AttachBroadcast, so only new local addresses gain clients.
            ClearBroadcastData();
            AttachBroadcast();
        }

        private void StartReadingNetworkInfo()
        {
            ThreadStart ts = new ThreadStart(ReadBroadcastAndUpdateDeviceList);
            broadcastThread = new Thread(ts);
            broadcastThread.Name = NonLocalizingResources.THreadName_NetDeviceMgr_BroadcastThread;
            broadcastThread.Start();
        }

        private static List<string> GetLocalIpAddresses()
        {
            List<string> ipAddresses = new List<string>();
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
                foreach (ManagementObject obj in searcher.Get())
                {
                    string[] currentIPAddresses = obj["IPAddress"] as string[];
                    if (currentIPAddresses != null)
                        ipAddresses.AddRange(currentIPAddresses);
                }
            }
            catch (System.Exception ex)
            {
                // A WMI failure yields an empty list, so no new client is attached and the
                // previous clients stay in use.
                MessageBox.Show("An error occurred while querying for WMI data: " + ex.Message);
            }
            return ipAddresses;
        }

        private void ClearBroadcastData()
        {
            if (broadcastReceiver != null)
            {
                for (int k = 0; k < clientIDs.Count; ++k)
                {
                    // Get rid of devices if last time we attached not properly cleaned
                    broadcastReceiver.ClearBroadcastList(clientIDs[k]);
                }
            }
        }

        private uint AttachBroadcast()
        {
            if (broadcastReceiver == null)
            {
                broadcastReceiver = Broadcast.Instance;
                lstLocalIPAddresses = new List<string>();
                clientIDs = new List<int>();
            }

            // Get local IP; adverts sent straight to an address of this machine (not a multicast
            // group) need no adapter to join a group: one client on that address hears them.
            byte firstByte = IPAddress.Parse(BroadcastIP).GetAddressBytes()[0];
            List<string> lstIp = firstByte >= 224 && firstByte <= 239 ? GetLocalIpAddresses() : new List<string> { BroadcastIP };

            uint returnStatus = 0;
            foreach (string s in lstIp)
            {
                if (!lstLocalIPAddresses.Contains(s) && s.Length < 16)
                {
                    if (string.Compare(s, ZeroesIP, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        int clientId = 0;
                        returnStatus = broadcastReceiver.clientAttachBroadcast(BroadcastIP, s, BroadcastPort, ref clientId);

                        // A client counts only when the call succeeds and returns an id other than
                        // -1; otherwise the address is retried on the next attach.
                        if (returnStatus == 0 && clientId != -1)
                        {
                            lstLocalIPAddresses.Add(s);
                            clientIDs.Add(clientId);
                        }
                    }
                }
            }

            // Success if any client exists, even one from an earlier call; otherwise the status of
            // the last attempt is returned, which is 0 when no address was tried.
            if (clientIDs.Count != 0)
                return 0;
            return returnStatus;
        }


        private void DetachBroadcast()
        {
            if (broadcastReceiver != null)
            {
                foreach (int clientId in clientIDs)
                {
                    broadcastReceiver.clientDetachBroadcast(clientId);
                }
            }
        }

        #region - Non - EC100 Device Connections
        /// <summary>
        /// Gets the LEC device list.
        /// </summary>
        /// <returns></returns>
        private LEC[] GetLECDeviceList()
        {
            LEC[] lecs = null;
            // Runs on every poll, so adapters that appear later are attached without a restart.
            AttachBroadcast();

            if (clientIDs.Count > 0)
            {
                // Broadcast on only the first clientId
                int clientId = clientIDs[0];

                string buffer = null;
                int returnedSize = 0;
                broadcastReceiver.getSMCServerList(clientId, out returnedSize, out buffer);
                // Parser returns null for an empty buffer, which yields an empty device list.
                LECList lecList = (LECList)Parser.GetObject(buffer, typeof(LECList));
                lecs = (lecList != null) ? lecList.Devices : new LEC[0];
            }
            return lecs;
        }
        #endregion


        #region - Polling for response packets - Thread -
        /// <summary>
        /// The thread that looks for Broadcast Packets sent from EC100 units.
        /// Parses broadcast data, updates the list of connected devices and
        /// refreshes the screen with info.
        /// </summary>
        private void ReadBroadcastAndUpdateDeviceList()
        {
            // Reset here so a thread started after StopReadingNetworkInfo runs again.
            stopBroadcastThread = false;

            try
            {
                while (!stopBroadcastThread)
                {
                    List<NetDevice> readDevices = GetNetDeviceList();

                    // Working copy; matched devices are removed, so anything left over has
                    // vanished from the network.
                    List<NetDevice> connectedDevices = new List<NetDevice>(ConnectedNetDeviceList);
                    bool bSignalDeviceListChanged = false; // New scope

                    for (int i = 0; i < readDevices.Count(); ++i)
                    {
                        NetDevice readDevice = readDevices[i];
                        bool found = false;

                        // find the device in connectedDevices list
                        for (int j = 0; j < connectedDevices.Count; ++j)
                        {
                            NetDevice connectedDevice = connectedDevices[j];
                            // Devices are matched by MAC, so a device stays the same entry when
                            // its IP or name changes.
                            if (String.Compare(readDevice.LecDevice.MAC, connectedDevice.LecDevice.MAC, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (String.Compare(connectedDevice.LecDevice.IP, readDevice.LecDevice.IP, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    connectedDevice.LecDevice.IP = readDevice.LecDevice.IP;
                                    bSignalDeviceListChanged = true;
                                }

                                if (String.Compare(connectedDevice.LecDevice.Name, readDevice.LecDevice.Name, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    connectedDevice.LecDevice.Name = readDevice.LecDevice.Name;
                                    bSignalDeviceListChanged = true;
                                }

                                // Update new device status
                                readDevices[i].LecDevice = connectedDevice.LecDevice;

                                connectedDevices.RemoveAt(j);
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                            // new Device will signal new device list (all changes other info later added)
                            bSignalDeviceListChanged = true;
                    }

                    if (!bSignalDeviceListChanged)
                        bSignalDeviceListChanged = connectedDevices.Count() > 0;

                    // update connected device list under lock
                    lock (((ICollection)ConnectedNetDeviceList).SyncRoot)
                    {
                        // The new list holds only devices that returned both info blocks this
                        // round.
                        ConnectedNetDeviceList.Clear();
                        foreach (NetDevice nd in readDevices)
                            ConnectedNetDeviceList.Add(nd);
                    }

                    if (bSignalDeviceListChanged && DeviceListChanged != null)
                        DeviceListChanged(this, new EventArgs());

                    // Monitor Broadcast even when there are not devices?
                    if (BroadcastInfoUpdate != null)
                        BroadcastInfoUpdate(this, EventArgs.Empty);

                    // Polls once a second; StopReadingNetworkInfo waits 1.5 seconds to cover one
                    // sleep.
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException taee)
            {
                // Abort from StopReadingNetworkInfo ends the loop here; other exceptions end the
                // thread unhandled.
                Debug.WriteLine("ReadBroadcastAndUpdateDeviceList " + taee.Message);
            }
        }
        #endregion
    }
}
