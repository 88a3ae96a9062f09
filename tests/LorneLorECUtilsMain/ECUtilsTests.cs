using System.Net;
using System.Net.Sockets;
using System.Text;
using LorneLor.ECUtilsMain;
using Xunit;

namespace Tests.LorneLorECUtilsMain
{
    public class ECUtilsTests
    {
        [Fact]
        public void ReadsAndWritesControllerXmlValues()
        {
            var utils = new ECUtils();
            string sysInfo = "<Data type=\"SysInfoData\"><AVer>1.2</AVer><Net><IP mode=\"dhcp\">10.0.0.5</IP><IP>10.0.0.6</IP></Net></Data>";

            string value;
            Assert.True(utils.ReadFromXML(sysInfo, 1, "IP", null, out value));
            Assert.Equal("10.0.0.6", value);
            Assert.True(utils.ReadFromXML(sysInfo, 0, "IP", "mode", out value));
            Assert.Equal("dhcp", value);
            Assert.False(utils.ReadFromXML(sysInfo, 0, "FPGAFirmVer", null, out value));

            utils.WriteToXML(ref sysInfo, 0, "", "AVer", null, "2.0");
            utils.WriteToXML(ref sysInfo, 0, "Net", "Mask", null, "255.0.0.0");
            Assert.True(utils.ReadFromXML(sysInfo, 0, "AVer", null, out value));
            Assert.Equal("2.0", value);
            Assert.True(utils.ReadFromXML(sysInfo, 0, "Mask", null, out value));
            Assert.Equal("255.0.0.0", value);
        }

        [Fact]
        public void WritesAnAttributeAtASkipIndexPastTheLastElement()
        {
            var utils = new ECUtils();
            string sysInfo = "<Data type=\"SysInfoData\"><AVer>1.2</AVer></Data>";

            string value;
            utils.WriteToXML(ref sysInfo, 1, "", "Gain", "db", "3");
            Assert.True(utils.ReadFromXML(sysInfo, 1, "Gain", "db", out value));
            Assert.Equal("3", value);
        }

        [Fact]
        public void RemoteControlSendsCommandsAndReadsAcks()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var utils = new ECUtils();
            try
            {
                Assert.Equal(0u, utils.RemoteControlStart("", "127.0.0.1", port));
                using (TcpClient controller = listener.AcceptTcpClient())
                {
                    NetworkStream stream = controller.GetStream();
                    Assert.Equal(0u, utils.RemoteControlSendCommand("dbg ", "MARK\n"));
                    var buffer = new byte[5];
                    stream.Read(buffer, 0, 5);
                    Assert.Equal("MARK\n", Encoding.ASCII.GetString(buffer));

                    string ack;
                    stream.Write(Encoding.ASCII.GetBytes("busy\nOK\r"), 0, 8);
                    Assert.Equal(0u, utils.RemoteControlCommandAck(2, out ack));
                    Assert.Equal("OK", ack);

                    stream.Write(Encoding.ASCII.GetBytes("!!208\r"), 0, 6);
                    Assert.Equal(1u, utils.RemoteControlCommandAck(2, out ack));
                }
            }
            finally
            {
                utils.RemoteControlEnd();
                listener.Stop();
            }
            Assert.Equal(3u, utils.RemoteControlSendCommand("", "MARK\n"));
        }
    }
}
