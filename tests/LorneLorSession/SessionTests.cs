using System.IO;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;
using LorneLor.SessionMain;
using LorneLor.SessionUtils;
using Xunit;

namespace Tests.LorneLorSession
{
    [Collection("Controller")]
    public class SessionTests
    {
        private const int Data = (int)Session.FileDestination.Data;
        private readonly ControllerFixture m_oFixture;

        public SessionTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        [Fact]
        public void LogsInAbortsAJobMovesAFileAndLogsOut()
        {
            Session oSession = new Session();
            bool bAlive = false;
            uint uiEvent = 0;
            oSession.OnConnectionEvent += (strName, bConnected) => bAlive = bConnected;
            oSession.OnMessageEvent += (uiHigh, uiLow) => uiEvent = uiHigh;
            Assert.Equal(0u, oSession.loginSession("", "127.0.0.1", m_oFixture.Controller.SessionPort, "user", "secret", 10));
            Assert.True(oSession.SessionActive);
            Assert.True(bAlive);

            // Priority channel (acked), then the data channel; the wait ends with the controller's event.
            Assert.Equal(0u, oSession.sendPriorityData("<Data type=\"ServiceData\"><Msg id=\"Abort\" reason=\"Job\"/></Data>", 10));
            Assert.Equal(0x5040u | (9001u << 16), uiEvent);

            string strLocal = Path.GetTempFileName(), strBack = Path.GetTempFileName();
            File.WriteAllText(strLocal, "marking data");
            Assert.Equal(0u, oSession.copyUserDataFile(Data, strLocal, "data.txt", true, 10));
            Assert.Equal(0u, oSession.copyUserDataFile(Data, strBack, "data.txt", false, 10));
            Assert.Equal("marking data", File.ReadAllText(strBack));

            Assert.Equal(0u, oSession.logoutSession(10));
            Assert.False(oSession.SessionActive);
            Assert.False(bAlive);
        }

        // A data request waiting for its reply when the session logs out (the alive thread's
        // logout when the connection drops, the device's disconnect) gives what it has, and one
        // made after the logout sends nothing and times out.
        [Fact]
        public void ADataRequestOutlivesTheLogout()
        {
            Session oSession = new Session();
            Assert.Equal(0u, oSession.loginSession("", "127.0.0.1", m_oFixture.Controller.SessionPort, "", "", 10));
            Thread oLogout = new Thread(() => { Thread.Sleep(300); oSession.logoutSession(10); });
            oLogout.Start();
            string strData;
            oSession.getPriorityData("<Data type=\"ServiceData\"><Msg id=\"Resume\"/></Data>", out strData, 1);
            oLogout.Join();
            Assert.Equal("", strData);
            Assert.Equal((uint)cmdError.cmdTimedOut, oSession.getPriorityData("<Data type=\"ServiceData\"><Msg id=\"GetRegisters\"/></Data>", out strData, 1));
        }

        [Fact]
        public void RefusesACorrectionTableFileWithoutTableData()
        {
            Session oSession = new Session();
            Assert.Equal(0u, oSession.loginSession("", "127.0.0.1", m_oFixture.Controller.SessionPort, "", "", 10));
            string strFile = Path.ChangeExtension(Path.GetTempFileName(), ".xml");
            File.WriteAllText(strFile, "<Data type=\"LensConfigData\"/>");
            Assert.Equal((uint)ErrorMessage.ERR_XML_ERROR, oSession.sendCorrectionData(1, strFile, 1, 0, 0, 1, 0, 0, 1000, false));
            Assert.Equal(0u, oSession.logoutSession(10));
        }

        // A start position past the fraction of the end position, and a calculator that failed once.
        [Fact]
        public void ClearingMoveRunsFromItsStartAndRepeats()
        {
            float[] afMove = new ClearingMoveCalculator().CalcClearingMoveProfile(1000f, 2f, 90f, 100f);
            Assert.Equal(90f, afMove[0]);
            Assert.True(afMove.Max() >= 99f);

            ClearingMoveCalculator oCalc = new ClearingMoveCalculator { MaxIterations = 5 };
            for (int i = 0; i < 4; i++)
                Assert.Empty(oCalc.CalcClearingMoveProfile(1000f, 10f, 0f, 100f));
        }

        [Fact]
        public void RefusesWhatItCannotReach()
        {
            // Only the data channel listens: 2. Data and priority channels, no event channel: 16.
            TcpListener oData = new TcpListener(IPAddress.Loopback, 0);
            oData.Start();
            int iPort = ((IPEndPoint)oData.LocalEndpoint).Port;
            Session oSession = new Session();
            Assert.Equal(2u, oSession.loginSession("", "127.0.0.1", iPort, "", "", 10));
            TcpListener oPriority = new TcpListener(IPAddress.Loopback, iPort + 1);
            oPriority.Start();
            Assert.Equal(16u, oSession.loginSession("", "127.0.0.1", iPort, "", "", 10));
            oData.Stop();
            oPriority.Stop();
            Assert.False(oSession.SessionActive);
            Assert.Equal(0u, oSession.logoutSession(10));

            // A file the controller does not hold.
            Directory.CreateDirectory(m_oFixture.DeviceFile("/Disk/Temp"));
            oSession.RemoteIPAddress = "127.0.0.1";
            Assert.Equal((uint)RenbetixGeneralStatus.ERR_FileInvalidPath, oSession.copyUserDataFile(Data, Path.GetTempFileName(), "none.txt", false, 10));
        }
    }
}
