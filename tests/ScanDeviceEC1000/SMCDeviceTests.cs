using System.Reflection;
using System.Threading;
using LorneLor.BroadcastMain;
using Tests.LorneLorSession;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.ScanInterface;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    /// <summary>
    /// The SMC device made from the controller stand-in's adverts (as the device manager's
    /// discovery records it) opens a session on it, aborts its job and logs out.
    /// </summary>
    [Collection("Controller")]
    public class SMCDeviceTests
    {
        private readonly ControllerFixture m_oFixture;

        public SMCDeviceTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        [Fact]
        public void ConnectsToTheAdvertisedControllerAndAbortsItsJob()
        {
            Broadcast broadcast = Broadcast.Instance;
            int client = -1;
            Assert.Equal(0u, broadcast.clientAttachBroadcast("127.0.0.1", "127.0.0.1", m_oFixture.Controller.AdvertTarget.Port, ref client));
            try
            {
                string info = null;
                for (int i = 0; i < 50 && broadcast.getBroadcastData(client, "SMC-StandIn", 1, out info) != 0; i++)
                    Thread.Sleep(100);
                NetDevice netDevice = new NetDevice { LecDevice = new LEC { MAC = "00-1B-2C-3D-4E-5F" }, BroadcastSystemInfo = BroadcastSystemInfo.Deserialize(info) };

                SMCDevice device = new SMCDevice(netDevice) { SessionPort = m_oFixture.Controller.SessionPort };
                Assert.Equal("00-1B-2C-3D-4E-5F", device.UniqueName);
                Assert.Equal("SMC-StandIn (127.0.0.1)", device.FriendlyName);
                DeviceScanningStatusChangeReason reason = DeviceScanningStatusChangeReason.None;
                device.ScanningStatusChanged += (sender, e) => reason = e.ScanningStatusChangeReason;
                Assert.Equal(0u, device.StopScanning());

                Assert.Equal(ConnectCallStatus.Success, device.Connect().ConnectionStatus);
                Assert.Equal(DeviceConnectionStatus.Connected, device.ConnectionStatus);
                Assert.Equal(ConnectCallStatus.DeviceAlreadyInUse, device.Connect().ConnectionStatus);
                Assert.Equal(0u, device.StopScanning());
                for (int i = 0; i < 50 && reason == DeviceScanningStatusChangeReason.None; i++)
                    Thread.Sleep(100);
                Assert.Equal(DeviceScanningStatusChangeReason.Aborted, reason);
                device.Disconnect();
                Assert.Equal(DeviceConnectionStatus.NotConnected, device.ConnectionStatus);
            }
            finally
            {
                broadcast.clientDetachBroadcast(client);
            }
        }

        // A controller whose firmware is updated to a version other than its application's
        // shows the new firmware version at the gateway's next advert refresh.
        [Fact]
        public void TheAdvertRefreshTakesTheControllersNewFirmwareVersion()
        {
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            string mac = "00-1B-2C-3D-4E-5F";
            NetDevice netDevice = new NetDevice
            {
                LecDevice = new LEC { MAC = mac },
                BroadcastSystemInfo = new BroadcastSystemInfo { MAC = mac, Aver = "2.1", FpgaFirmwareVersion = "2.1" },
                BroadcastStatusInfo = new BroadcastStatusInfo()
            };
            NetDeviceMgr manager = new NetDeviceMgr();
            manager.ConnectedNetDeviceList.Add(netDevice);
            SMCDeviceGateway gateway = new SMCDeviceGateway();
            typeof(SMCDeviceGateway).GetField("mDeviceManager", Private).SetValue(gateway, manager);
            SMCDevice device = (SMCDevice)gateway.GetDevice(mac);
            Assert.Equal("2.1", device.Ver);

            netDevice.BroadcastSystemInfo = new BroadcastSystemInfo { MAC = mac, Aver = "2.1", FpgaFirmwareVersion = "2.2" };
            typeof(SMCDeviceGateway).GetMethod("OnNetDeviceBroadcastPingRefreshed", Private).Invoke(gateway, new object[] { manager, System.EventArgs.Empty });
            Assert.Equal("2.2", device.Ver);
        }

        // A restart from another session ends this one: the device reports the lost connection
        // through its status change and connects again.
        [Fact]
        public void ASessionTheControllerDropsLeavesTheDeviceNotConnected()
        {
            SMCJobTests sessions = new SMCJobTests(m_oFixture);
            SMCDevice device = sessions.ConnectedDevice();
            SMCDevice other = sessions.ConnectedDevice();
            try
            {
                int changes = 0;
                device.StatusChanged += (sender, e) => Interlocked.Increment(ref changes);

                Assert.Equal(0u, other.RestartController());

                // The session finds the drop at its next heartbeats, some seconds on.
                for (int i = 0; i < 300 && changes == 0; i++)
                    Thread.Sleep(100);
                Assert.Equal(1, changes);
                Assert.Equal(DeviceConnectionStatus.NotConnected, device.ConnectionStatus);
                Assert.Equal(ConnectCallStatus.Success, device.Connect().ConnectionStatus);
            }
            finally
            {
                device.Disconnect();
                other.Disconnect();
            }
        }
    }
}
