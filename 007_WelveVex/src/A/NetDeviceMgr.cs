/*
 * Polls the local network for scanner devices through a multicast broadcast service and keeps a
 * list of the devices currently seen, raising events after each refresh. Start attaches a socket
 * to the multicast group on each eligible local adapter and then runs a background loop. Once a
 * second the loop asks the first attached handle for the server list, queries each listed device,
 * and compares the result with the previous list by MAC address. The handle and IP lists are
 * shared between the caller and the loop, and every poll re-runs attachment, so adapters that
 * appear later are joined too. Stop ends the loop and detaches all handles so Start can run again,
 * and a single shared object is reached through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Linq;
using System.Management;
using LorneLor.BroadcastMain;
using WelveVex.ScanDevice.EC1000;
using Ixtador.Framework.Serialize;

namespace A
{
    /// <summary>
    /// 扫描枪设备广播
    /// </summary>
    class NetDeviceMgr
    {
        /// <summary>
        /// 组播ip
        /// </summary>
        const string MulticastIp = "224.168.100.2";

        /// <summary>
        /// 监听的ip，0.0.0.0表示监听所有地址
        /// </summary>
        const string ListenIp = "0.0.0.0";

        /// <summary>
        /// 监听的端口
        /// </summary>
        const int ListenPort = 11000;

        /// <summary>
        /// BroadcastSystemInfo
        /// </summary>
        const int BroadcastSystemInfoType = 1;

        /// <summary>
        /// DeviceInfo
        /// </summary>
        const int DeviceInfoType = 7;

        /// <summary>
        /// 下载参数
        /// </summary>
        const int DownloadParam = 1;

        /// <summary>
        /// 上传参数
        /// </summary>
        const int UploadParam = 2;

        /// <summary>
        /// 广播对象
        /// </summary>
        private Broadcast broadcast;

        /// <summary>
        /// 打开的网络接口句柄列表
        /// </summary>
        private List<int> broadcastHandles;

        /// <summary>
        /// 监听的网卡IP
        /// </summary>
        private List<string> listenIps;

        /// <summary>
        /// 接收广播线程
        /// </summary>
        private Thread broadcastThread;

        /// <summary>
        /// 广播是否需要停止
        /// </summary>
        private bool stopRequested;

        /// <summary>
        /// 定义单件类的单件
        /// </summary>
        private static NetDeviceMgr instance;

        /// <summary>
        /// 广播是否开始
        /// </summary>
        private bool started;

        /// <summary>
        /// 添加点
        /// </summary>
        internal event EventHandler onDeviceAdd;

        /// <summary>
        /// 删除点
        /// </summary>
        internal event EventHandler onDeviceRemove;

        /// <summary>
        /// 已连接的网络设备的列表
        /// </summary>
        private List<ZCJ> connectedNetDeviceList;
        /// <summary>
        /// 已连接的网络设备
        /// </summary>
        public List<ZCJ> ConnectedNetDeviceList
        {
            // The setter swaps the whole list object; ListenProc locks the SyncRoot of whatever
            // list is current when it refreshes.
            get { return connectedNetDeviceList; }
            set { connectedNetDeviceList = value; }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        internal NetDeviceMgr()
        {
            // The list is created here so it is empty, not null, before the first poll finishes.
            ConnectedNetDeviceList = new List<ZCJ>();
        }
        
        /// <summary>
        /// 获取类实例
        /// </summary>
        public static NetDeviceMgr Instance
        {
            get
            {
                if (instance == null)
                {
                    // If two threads race here, each may build an object, but CompareExchange
                    // stores only the first one and the other is discarded, so every caller
                    // returns the same instance.
                    Interlocked.CompareExchange(ref instance, new NetDeviceMgr(), null);
                }
                return instance;
            }
        }

        /// <summary>
        /// 开始广播
        /// </summary>
        /// <returns>成功返回0</returns>
        internal uint Start()
        {
            // Start and the final reset in Stop take the same lock on the instance, so the started
            // flag and socket setup are not interleaved.
            lock (this)
            {
                // A second Start while running is a no-op that returns 0. started is reset when
                // socket creation fails, so a retry attaches again.
                if (!started)
                {
                    started = true;

                    uint connectResult = CreateBroadcastSockets();
                    if (connectResult == 0)
                    {
                        // The loop runs only after at least one handle is attached, because
                        // SearchDevices and GetLecDevices read broadcastHandles[0].
                        StartListen();
                    }
                    else
                    {
                        started = false;
                        return connectResult;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 停止广播
        /// </summary>
        internal void Stop()
        {
            stopRequested = true;
            // The pause is longer than the loop's one-second sleep, so the loop can see
            // stopRequested and leave on its own before the abort below.
            Thread.Sleep(1500); // 等一周期，确保线程退出

            if (broadcastThread != null)
            {
                // Abort and Join run only when the thread is not already aborted; Join waits until
                // ListenProc has really exited before the sockets are detached.
                if (broadcastThread.ThreadState != ThreadState.Aborted)
                {
                    broadcastThread.Abort();
                    broadcastThread.Join();
                }
            }

            // Detaching clears both handle and IP lists, so the next Start attaches every adapter
            // again from scratch.
            DestroyBroadcastSockets();

            lock (this)
            {
                started = false;
            }
        }

        /// <summary>
        /// 查找网络中的扫描枪
        /// </summary>
        /// <returns></returns>
        internal List<ZCJ> SearchDevices()
        {
            List<ZCJ> dcList = new List<ZCJ>();
            // GetLecDevices returns null only when no handle exists, and the count check below
            // skips the loop in that case, so devices is never dereferenced as null.
            LEC[] devices = GetLecDevices();
            if (broadcastHandles.Count > 0)
            {
                // Only the first attached handle is queried, even when several adapters are
                // attached.
                int iBroadcast = broadcastHandles[0];
                for (int i = 0; i < devices.Length; i++)
                {
                    uint infoResult, deviceResult;
                    string broadcastDataGet; //采集盒和PC广播接收时使用此参数
                    // Each device is queried twice by name; the first answer is kept as its system
                    // info, while the second only decides whether the device is included.
                    infoResult = broadcast.getBroadcastData(iBroadcast, devices[i].Name, DownloadParam, out broadcastDataGet);

                    string deviceInfo; //采集盒下发设置，第二次接收时使用此参数
                    deviceResult = broadcast.getBroadcastData(iBroadcast, devices[i].Name, DeviceInfoType, out deviceInfo);

                    // A device that fails either query is left out of this poll, so ListenProc
                    // will treat it as gone.
                    if (infoResult == 0 && deviceResult == 0)
                    {
                        ZCJ dev = new ZCJ();
                        dev.LecDevice = devices[i];
                        dev.BroadcastSystemInfo = BroadcastSystemInfo.Deserialize(broadcastDataGet);
                        dcList.Add(dev);
                    }
                }
            }
            return dcList;
        }

        /// <summary>
        /// 清空接收广播
        /// </summary>
        internal void ClearBroadcast()
        {
            // Received broadcasts are cleared on every handle first, then any adapters not yet
            // attached are attached.
            ClearBroadcastLists();
            uint hr = CreateBroadcastSockets();
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        private void StartListen()
        {
            ThreadStart listenThreadStart = new ThreadStart(ListenProc);
            broadcastThread = new Thread(listenThreadStart);
            broadcastThread.Name = ADJ.THreadName_NetDeviceMgr_BroadcastThread;
            // The listener runs on its own thread so the one-second polling never blocks the
            // caller of Start.
            broadcastThread.Start();
        }

        /// <summary>
        /// 获取系统中所有网卡的IP地址
        /// </summary>
        /// <returns></returns>
        private static List<string> GetNetworkAdapterIps()
        {
            List<string> ipList = new List<string>();
            try
            {
                // WMI returns only adapters that have a MAC address and IP enabled; each one's
                // IPAddress holds all of its addresses, IPv4 and IPv6 together.
                ManagementObjectSearcher nicSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE (MACAddress Is Not NULL) AND (IPEnabled = True)");
                ManagementObjectCollection nics = nicSearcher.Get();
                foreach (ManagementObject mo in nics)
                {
                    // An adapter with no addresses gives null here and adds nothing.
                    string[] ips = mo["IPAddress"] as string[];
                    if (ips != null)
                        ipList.AddRange(ips);
                }
            }
            catch (Exception emp)
            {
                // On a WMI error, a message box blocks the calling thread until it is closed, and
                // whatever IPs were gathered before the error are still returned.
                DialogResult result = MessageBox.Show("获取网卡列表失败：" + emp.Message);
            }
            return ipList;
        }

        /// <summary>
        /// 清空
        /// </summary>
        private void ClearBroadcastLists()
        {
            // 清空各网络接口上已接收的广播
            if (broadcast != null)
            {
                int index = 0;
                // Only the received data is cleared; the handles stay attached.
                while (index < broadcastHandles.Count)
                {
                    broadcast.ClearBroadcastList(broadcastHandles[index]);
                    index++;
                }
            }
        }

        /// <summary>
        /// 创建广播套接字
        /// </summary>
        /// <returns></returns>
        private uint CreateBroadcastSockets()
        {
            // The service and both lists are set up on the first call only; later calls keep them,
            // so attachments build up across calls.
            if (broadcast == null)
            {
                broadcast = Broadcast.Instance;
                listenIps = new List<string>();
                broadcastHandles = new List<int>();
            }
            //枚举所有网卡上的监听地址
            List<string> ipInfo = GetNetworkAdapterIps();

            uint uRet = 0;
            foreach (string ipAddr in ipInfo)
            {
                // An IP that is already attached is skipped, so repeated calls from the poll loop
                // do not attach the same adapter twice.
                if (listenIps.Contains(ipAddr))
                    continue;

                if (ipAddr.Length >= 16)
                    continue;

                if (string.Compare(ipAddr, "127.0.0.1", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    continue;
                }
                int broadcastIdx = 0;
                // broadcastIdx receives the handle for this adapter; a handle of -1 counts as a
                // failure even when the result code is 0.
                uRet = broadcast.clientAttachBroadcast(MulticastIp, ipAddr, ListenPort, ref broadcastIdx);

                //套接字绑定成功
                if (uRet == 0 && broadcastIdx != -1)
                {
                    // The IP and its handle are added together, so the two lists stay in step.
                    listenIps.Add(ipAddr);
                    broadcastHandles.Add(broadcastIdx);
                }
            }

            // The count includes handles from earlier calls. With no adapters at all, uRet stays 0
            // and 0 is returned even though nothing is attached; if the last of several adapters
            // fails, its code is returned only when none is attached.
            if (broadcastHandles.Count == 0)
            {
                //没有绑定成功的套接字，返回最后一次的错误码
                return uRet;
            }
            return 0;
        }

        /// <summary>
        /// 销毁广播套接字
        /// </summary>
        private void DestroyBroadcastSockets()
        {
            if (broadcast != null)
            {
                foreach (int handle in broadcastHandles)
                {
                    uint iRet = broadcast.clientDetachBroadcast(handle);
                }
                broadcastHandles.Clear();
                listenIps.Clear();
            }
        }

        /// <summary>
        /// 获取扫描枪列表
        /// </summary>
        /// <returns></returns>
        private LEC[] GetLecDevices()
        {
            string sJsonList;
            int iCount;
            LEC[] lecDevices = null;

            // Calling this on every poll lets adapters that came up since the last poll join the
            // multicast group.
            CreateBroadcastSockets();
            if (broadcastHandles.Count > 0)
            {
                int iHandle = broadcastHandles[0];
                uint uiRet = broadcast.getSMCServerList(iHandle, out iCount, out sJsonList);
                // Once a handle exists, the result is at least an empty array: a failed query or
                // an unreadable reply gives no devices rather than null.
                lecDevices = new LEC[0];
                if (uiRet == 0 && sJsonList != null)
                {
                    // The reply is parsed as XML into LECList, despite the variable's name.
                    LECList devCollection = (LECList)XmlEntityConverter.ToObject(sJsonList, typeof(LECList));
                    if (devCollection != null && devCollection.Devices != null)
                    {
                        lecDevices = devCollection.Devices;
                    }
                }
            }
            return lecDevices;
        }

        /// <summary>
        /// 监听
        /// </summary>
        private void ListenProc()
        {
            // The flag is reset when the thread starts, so a Stop that came before this Start does
            // not end the new loop at once.
            stopRequested = false;  // initialize the status

            try
            {
                while (!stopRequested)
                {
                    List<ZCJ> curDevice = SearchDevices();
                    // The copy is consumed as matches are found; what is left afterwards is the
                    // devices that have disappeared.
                    List<ZCJ> latestDevice = new List<ZCJ>(ConnectedNetDeviceList);

                    bool deviceChanged = false;

                    for (int i = 0; i < curDevice.Count(); i++)
                    {
                        ZCJ cur = curDevice[i];
                        bool bFound = false;

                        for (int j = 0; j < latestDevice.Count; j++)
                        {
                            ZCJ last = latestDevice[j];
                            // Devices are matched by MAC only, ignoring case, so a device that
                            // changes IP or name is still the same device.
                            if (string.Compare(cur.LecDevice.MAC, last.LecDevice.MAC, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                //update the IP and computeer name even the device is connected
                                if (string.Compare(last.LecDevice.IP, cur.LecDevice.IP, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    last.LecDevice.IP = cur.LecDevice.IP;
                                    deviceChanged = true;
                                }

                                if (string.Compare(last.LecDevice.Name, cur.LecDevice.Name, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    last.LecDevice.Name = cur.LecDevice.Name;
                                    deviceChanged = true;
                                }

                                // The existing LEC object is kept and updated in place, so
                                // references taken from the earlier list see the new IP and name.
                                curDevice[i].LecDevice = last.LecDevice;

                                // Removing the match both shortens later searches and marks the
                                // device as still present. Example: previous {A,B}, current {A,C}:
                                // C is new and B is left over, so either one sets deviceChanged.
                                latestDevice.RemoveAt(j);
                                bFound = true;
                                break;
                            }
                        }

                        if (bFound == false)
                        {
                            deviceChanged = true;
                        }
                    }

                    if (deviceChanged == false)
                    {
                        // With no new or altered device, a leftover entry still counts as a
                        // change. Example: previous {A,B}, current {A}: B remains, so this is
                        // true.
                        deviceChanged = latestDevice.Count() > 0 ? true : false;
                    }

                    // The contents are replaced under the list's SyncRoot rather than by swapping
                    // the list object, so the object that callers hold stays the same.
                    lock (((ICollection)ConnectedNetDeviceList).SyncRoot)
                    {
                        ConnectedNetDeviceList.Clear();
                        foreach (ZCJ dev in curDevice)
                        {
                            ConnectedNetDeviceList.Add(dev);
                        }
                    }

                    //fire the event when the device list has changed
                    if (deviceChanged == true && onDeviceRemove != null)
                    {
                        // Despite its name, this event is raised for any change: a new device, a
                        // lost device, or a changed IP or name.
                        onDeviceRemove(this, new EventArgs());
                    }

                    //fire the event after every refresh of the device list
                    if (onDeviceAdd != null)
                    {
                        // This event is raised after every poll, whether or not anything changed.
                        onDeviceAdd(this, EventArgs.Empty);
                    }

                    // This one-second interval is what the pause in Stop is sized against.
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException threadex)
            {
                // The abort issued by Stop arrives here and ends the loop.
                string message = threadex.Message;
            }
        }
    }
}
