using System.Collections.Generic;
using System.IO;
using LorneLor.ECUtilsMain;
using Renbetix.FirmwareLoader;
using Tests.LorneLorSession;
using Xunit;

namespace Tests.FirmwareLoader
{
    [Collection("Controller")]
    public class FirmwareUploadTests
    {
        private readonly ControllerFixture m_oFixture;
        private readonly FWLoaderInterface m_oLoader = new FWLoaderInterface { targetIPAddress = "127.0.0.1" };
        private readonly List<string> m_lstErrors = new List<string>();

        public FirmwareUploadTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
            m_oLoader.OnReturnMsg += (type, msg) => m_lstErrors.Add(msg);
        }

        [Fact]
        public void UploadsFirmwareAndConfigWithTheServersStopped()
        {
            ECUtils oUtils = new ECUtils();
            RenbetixTelnet oTelnet = new RenbetixTelnet(oUtils);
            int iTelnetPort = m_oFixture.Controller.TelnetPort;
            Assert.Equal(0, oTelnet.TelnetStopOldServer("127.0.0.1", iTelnetPort, false));
            Assert.Empty(m_oFixture.Controller.Processes);

            string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strFolder);
            File.WriteAllBytes(Path.Combine(strFolder, "SMCServer.elf"), new byte[] { 0x7F, (byte)'E', (byte)'L', (byte)'F', 1, 2 });
            File.WriteAllText(Path.Combine(strFolder, "ControlConfig.xml"), "<Data type=\"ControlConfigData\" rev=\"1.0\"/>");

            LoaderFTP oFtp = new LoaderFTP(m_oLoader, oUtils);
            Assert.Equal(0u, oFtp.MoveFile(Path.Combine(strFolder, "SMCServer.elf"), "SMCServer.elf",
                (int)FWLoader.RemoteFileLocations.Firmware, LoaderFTP.FileTransferDirection.ToDevice, true));
            Assert.Equal(0u, oFtp.MoveFile(Path.Combine(strFolder, "ControlConfig.xml"), "ControlConfig.xml",
                (int)FWLoader.RemoteFileLocations.ConfigFiles, LoaderFTP.FileTransferDirection.ToDevice, true));
            Assert.Equal(6, new FileInfo(m_oFixture.DeviceFile("/mnt/SMCServer.elf")).Length);
            Assert.True(File.Exists(m_oFixture.DeviceFile("/mnt/SMC/Config/ControlConfig.xml")));

            // The config comes back through the folder download.
            string strBackup = Path.Combine(strFolder, "backup");
            Directory.CreateDirectory(strBackup);
            Assert.Equal(0u, oFtp.MoveDir(strBackup, (int)FWLoader.RemoteFileLocations.ConfigFiles, LoaderFTP.FileTransferDirection.FromDevice, true));
            Assert.True(File.Exists(Path.Combine(strBackup, "ControlConfig.xml")));

            Assert.Equal(0, oTelnet.TelnetRestartServer("127.0.0.1", iTelnetPort));
            for (int i = 0; i < 20 && m_oFixture.Controller.Processes.Count < 2; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(2, m_oFixture.Controller.Processes.Count);
            Assert.Empty(m_lstErrors);
        }

        [Fact]
        public void RefusesAnUnknownLocationAndAMissingFile()
        {
            LoaderFTP oFtp = new LoaderFTP(m_oLoader, new ECUtils());
            string strLocal = Path.GetTempFileName();
            Assert.Equal(12u, oFtp.MoveFile(strLocal, "x.bin", 99, LoaderFTP.FileTransferDirection.ToDevice, true));
            Assert.Single(m_lstErrors);
            Assert.Equal(12u, oFtp.MoveFile(strLocal, "none.xml", (int)FWLoader.RemoteFileLocations.ConfigFiles, LoaderFTP.FileTransferDirection.FromDevice, true));
            // A folder upload without overwrite stops at the first file already on the controller.
            File.WriteAllText(m_oFixture.DeviceFile("/mnt/SMC/Jobs/a.job"), "job");
            Assert.Equal(26u, oFtp.MoveDir(Path.GetTempPath(), (int)FWLoader.RemoteFileLocations.JobInternal, LoaderFTP.FileTransferDirection.ToDevice, false));
        }
    }
}
