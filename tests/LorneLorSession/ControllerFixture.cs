using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests.LorneLorSession
{
    /// <summary>
    /// Starts the controller stand-in (stubs/ControllerStandIn) on 127.0.0.1 with free ports and
    /// an empty file system, and points the FTP client at it (RENBETIX_FTP_PORT). A session's four
    /// channel ports lie in a row.
    /// </summary>
    public class ControllerFixture : IDisposable
    {
        public ControllerStandIn.Controller Controller = new ControllerStandIn.Controller();

        public ControllerFixture()
        {
            Controller.Root = Path.Combine(Path.GetTempPath(), "controller-" + Guid.NewGuid().ToString("N"));
            Controller.FtpPort = FreeTcpPort();
            Controller.TelnetPort = FreeTcpPort();
            Controller.SessionPort = FreeTcpPorts(4);
            using (UdpClient oUdp = new UdpClient(0))
                Controller.AdvertTarget = new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)oUdp.Client.LocalEndPoint).Port);
            Controller.Start();
            Environment.SetEnvironmentVariable("RENBETIX_FTP_PORT", Controller.FtpPort.ToString());
        }

        /// <summary>The stand-in's local file for a controller path such as /mnt/SMC/x.</summary>
        public string DeviceFile(string strDevicePath)
        {
            return Path.Combine(Controller.Root, strDevicePath.TrimStart('/'));
        }

        public void Dispose()
        {
            Controller.Stop();
            Directory.Delete(Controller.Root, true);
        }

        private static int FreeTcpPort()
        {
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
            oListener.Stop();
            return iPort;
        }

        /// <summary>The first of iCount free ports in a row (a session's four channels).</summary>
        private static int FreeTcpPorts(int iCount)
        {
            while (true)
            {
                int iPort = FreeTcpPort();
                try
                {
                    for (int i = 1; i < iCount; i++)
                    {
                        TcpListener oListener = new TcpListener(IPAddress.Loopback, iPort + i);
                        oListener.Start();
                        oListener.Stop();
                    }
                    return iPort;
                }
                catch (SocketException)
                {
                }
            }
        }
    }

    [CollectionDefinition("Controller")]
    public class ControllerCollection : ICollectionFixture<ControllerFixture>
    {
    }
}
