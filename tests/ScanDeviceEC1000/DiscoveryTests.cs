using System.Linq;
using System.Threading;
using LorneLor.BroadcastMain;
using Tests.LorneLorSession;
using WelveVex.ScanDevice.EC1000;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    /// <summary>
    /// The steps of the EC1000 device manager's discovery (NetDeviceMgr) after it has attached to
    /// the broadcast: the server list and the SystemInfo advert of the controller stand-in. (Its
    /// attach enumerates the local adapters through WMI, which Mono does not implement.)
    /// </summary>
    [Collection("Controller")]
    public class DiscoveryTests
    {
        private readonly ControllerFixture m_oFixture;

        public DiscoveryTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        [Fact]
        public void TheControllerIsListedByItsMacAndDescribedByItsAdvert()
        {
            Broadcast broadcast = Broadcast.Instance;
            int client = -1;
            Assert.Equal(0u, broadcast.clientAttachBroadcast("127.0.0.1", "127.0.0.1", m_oFixture.Controller.AdvertTarget.Port, ref client));
            try
            {
                LEC[] devices = null;
                for (int i = 0; i < 50 && (devices == null || devices.Length == 0 || devices[0].MAC == ""); i++)
                {
                    Thread.Sleep(100);
                    int count;
                    string list;
                    broadcast.getSMCServerList(client, out count, out list);
                    devices = ((LECList)Parser.GetObject(list, typeof(LECList))).Devices;
                }
                LEC device = devices.Single();
                Assert.Equal("SMC-StandIn", device.Name);
                Assert.Equal("00-1B-2C-3D-4E-5F", device.MAC);
                Assert.Equal("127.0.0.1", device.IP);

                string info;
                Assert.Equal(0u, broadcast.getBroadcastData(client, device.Name, 1, out info));
                BroadcastSystemInfo systemInfo = BroadcastSystemInfo.Deserialize(info);
                Assert.Equal(device.MAC, systemInfo.MAC);
                Assert.Equal("SMC-StandIn", systemInfo.FriendlyName);
            }
            finally
            {
                broadcast.clientDetachBroadcast(client);
            }
        }
    }
}
