using System;
using System.IO;
using System.Linq;
using System.Threading;
using LorneLor.BroadcastMain;
using LorneLor.CommonLib.General;
using LorneLor.FTP;
using Xunit;

namespace Tests.LorneLorSession
{
    [Collection("Controller")]
    public class ControllerLinkTests
    {
        private readonly ControllerFixture m_oFixture;

        public ControllerLinkTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        [Fact]
        public void DiscoversTheControllerFromItsAdverts()
        {
            Broadcast oBroadcast = Broadcast.Instance;
            int iClient = -1;
            Assert.Equal(0u, oBroadcast.clientAttachBroadcast("127.0.0.1", "127.0.0.1", m_oFixture.Controller.AdvertTarget.Port, ref iClient));
            try
            {
                int iCount = 0;
                string strNames = "";
                for (int i = 0; i < 50 && !strNames.Contains("SMC-StandIn"); i++)
                {
                    Thread.Sleep(100);
                    oBroadcast.getServerList(iClient, out iCount, out strNames);
                }
                Assert.Equal("SMC-StandIn", strNames);
                Assert.Equal(1, iCount);

                // SystemInfo (1) is kept under the controller's name; an unheard name or type is refused.
                string strInfo;
                Assert.Equal(0u, oBroadcast.getBroadcastData(iClient, "smc-standin", 1, out strInfo));
                Assert.Contains("<Port>" + m_oFixture.Controller.FtpPort + "</Port>", strInfo);
                Assert.Equal(ErrorCodes.Error_DataNotFound, oBroadcast.getBroadcastData(iClient, "SMC-StandIn", 3, out strInfo));
                Assert.Equal(ErrorCodes.Error_ServerNameNotFound, oBroadcast.getBroadcastData(iClient, "other", 1, out strInfo));

            }
            finally
            {
                Assert.Equal(0u, oBroadcast.clientDetachBroadcast(iClient));
            }
            string strGone;
            Assert.Equal(ErrorCodes.Error_IllegalClientId, oBroadcast.getBroadcastData(iClient, "SMC-StandIn", 1, out strGone));
        }

        [Fact]
        public void MovesFilesToAndFromTheController()
        {
            string strLocal = Path.GetTempFileName();
            File.WriteAllText(strLocal, "<Data type=\"LensConfigData\"/>");
            FtpConnection oFtp = new FtpConnection("127.0.0.1", "user", "secret");

            Assert.False(oFtp.directoryExists("/mnt/SMC/Lens"));
            oFtp.createDirectory("/mnt/SMC/Lens");
            Assert.True(oFtp.directoryExists("/mnt/SMC/Lens"));
            oFtp.sendToDevice("/mnt/SMC/Lens/lens.xml", strLocal);
            oFtp.rename("/mnt/SMC/Lens/lens.xml", "/mnt/SMC/Lens/Lens 1.xml");

            Assert.True(oFtp.GetList("/mnt/SMC"));
            FileItem oLens = oFtp.GetDirectoryListing().Single(o => o.FileTitle == "Lens");
            Assert.True(oLens.IsDirectory);
            Assert.True(oFtp.GetList("/mnt/SMC/Lens"));
            FileItem oFile = oFtp.GetDirectoryListing().Single();
            Assert.Equal("Lens 1.xml", oFile.FileTitle);
            Assert.Equal("/mnt/SMC/Lens/Lens 1.xml", oFile.FilePath);
            Assert.False(oFile.IsDirectory);

            string strBack = Path.GetTempFileName();
            oFtp.getFromDevice(oFile.FilePath, strBack);
            Assert.Equal(File.ReadAllText(strLocal), File.ReadAllText(strBack));

            oFtp.delete(oFile.FilePath);
            Assert.False(File.Exists(m_oFixture.DeviceFile(oFile.FilePath)));
            // Refusals: a listing is false, a transfer or delete throws.
            Assert.False(oFtp.GetList("/mnt/SMC/None"));
            Assert.Throws<IOException>(() => oFtp.getFromDevice(oFile.FilePath, strBack));
            Assert.Throws<IOException>(() => oFtp.delete(oFile.FilePath));
        }
    }
}
