// Stand-in for the controller's FTP server (part of the controller device stand-in).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ControllerStandIn
{
    /// <summary>
    /// One FTP control connection (RFC 959, passive mode only) on the controller's file system.
    /// Any user name and password log in.
    /// </summary>
    internal class FtpSession
    {
        private readonly Controller m_oController;
        private readonly TcpClient m_oClient;
        private StreamWriter m_oWriter;
        private string m_strCwd = "/";
        private string m_strRenameFrom;
        private TcpListener m_oPassive;

        public FtpSession(Controller oController, TcpClient oClient)
        {
            m_oController = oController;
            m_oClient = oClient;
        }

        public void Run()
        {
            NetworkStream oStream = m_oClient.GetStream();
            StreamReader oReader = new StreamReader(oStream, Encoding.UTF8);
            m_oWriter = new StreamWriter(oStream, new UTF8Encoding(false));
            m_oWriter.NewLine = "\r\n";
            m_oWriter.AutoFlush = true;
            Reply(220, "SMC FTP server ready.");

            string strLine;
            while ((strLine = oReader.ReadLine()) != null)
            {
                int iSpace = strLine.IndexOf(' ');
                string strVerb = (iSpace < 0 ? strLine : strLine.Substring(0, iSpace)).ToUpperInvariant();
                string strArg = iSpace < 0 ? "" : strLine.Substring(iSpace + 1);
                m_oController.Log("FTP " + (strVerb == "PASS" ? "PASS ****" : strLine));
                if (!Command(strVerb, strArg))
                    return;
            }
        }

        private bool Command(string strVerb, string strArg)
        {
            string strPath = strArg.Length == 0 ? m_strCwd : DevicePath(strArg);
            string strLocal = m_oController.LocalPath(strPath);
            switch (strVerb)
            {
                case "USER": Reply(331, "Password required."); break;
                case "PASS": Reply(230, "Logged in."); break;
                case "SYST": Reply(215, "UNIX Type: L8"); break;
                case "NOOP": Reply(200, "OK."); break;
                case "TYPE": Reply(200, "Type set to " + strArg + "."); break;
                case "PWD": Reply(257, "\"" + m_strCwd + "\" is the current directory."); break;
                case "QUIT": Reply(221, "Goodbye."); return false;
                case "CWD":
                    if (strLocal != null && Directory.Exists(strLocal))
                    {
                        m_strCwd = strPath;
                        Reply(250, "Directory changed.");
                    }
                    else
                        Reply(550, strArg + ": No such directory.");
                    break;
                case "MKD":
                    if (strLocal != null && !File.Exists(strLocal) && !Directory.Exists(strLocal) && Directory.Exists(Path.GetDirectoryName(strLocal)))
                    {
                        Directory.CreateDirectory(strLocal);
                        Reply(257, "\"" + strPath + "\" created.");
                    }
                    else
                        Reply(550, strArg + ": Cannot create.");
                    break;
                case "DELE":
                    if (strLocal != null && File.Exists(strLocal))
                    {
                        File.Delete(strLocal);
                        Reply(250, "Deleted.");
                    }
                    else
                        Reply(550, strArg + ": No such file.");
                    break;
                case "RNFR":
                    m_strRenameFrom = strLocal != null && (File.Exists(strLocal) || Directory.Exists(strLocal)) ? strLocal : null;
                    if (m_strRenameFrom != null)
                        Reply(350, "Ready for RNTO.");
                    else
                        Reply(550, strArg + ": No such file.");
                    break;
                case "RNTO":
                    if (m_strRenameFrom != null && strLocal != null && !File.Exists(strLocal) && !Directory.Exists(strLocal))
                    {
                        if (File.Exists(m_strRenameFrom))
                            File.Move(m_strRenameFrom, strLocal);
                        else
                            Directory.Move(m_strRenameFrom, strLocal);
                        Reply(250, "Renamed.");
                    }
                    else
                        Reply(550, "Cannot rename.");
                    m_strRenameFrom = null;
                    break;
                case "PASV":
                    if (m_oPassive != null)
                        m_oPassive.Stop();
                    m_oPassive = new TcpListener(IPAddress.Loopback, 0);
                    m_oPassive.Start();
                    int iPort = ((IPEndPoint)m_oPassive.LocalEndpoint).Port;
                    Reply(227, string.Format(CultureInfo.InvariantCulture, "Entering Passive Mode (127,0,0,1,{0},{1}).", iPort / 256, iPort % 256));
                    break;
                case "LIST":
                    if (strLocal != null && Directory.Exists(strLocal))
                        Send(Encoding.UTF8.GetBytes(Listing(strLocal)));
                    else if (strLocal != null && File.Exists(strLocal))
                        Send(Encoding.UTF8.GetBytes(Line(new FileInfo(strLocal))));
                    else
                        Reply(550, strArg + ": No such file or directory.");
                    break;
                case "RETR":
                    if (strLocal != null && File.Exists(strLocal))
                        Send(File.ReadAllBytes(strLocal));
                    else
                        Reply(550, strArg + ": No such file.");
                    break;
                case "STOR":
                    if (strLocal != null && Directory.Exists(Path.GetDirectoryName(strLocal)) && !Directory.Exists(strLocal))
                        Store(strLocal);
                    else
                        Reply(550, strArg + ": Cannot store.");
                    break;
                default:
                    Reply(502, strVerb + " not implemented.");
                    break;
            }
            return true;
        }

        private string DevicePath(string strArg)
        {
            string strPath = strArg.StartsWith("/") ? strArg : m_strCwd.TrimEnd('/') + "/" + strArg;
            return strPath.Length > 1 ? strPath.TrimEnd('/') : strPath;
        }

        private static string Listing(string strFolder)
        {
            StringBuilder oText = new StringBuilder();
            DirectoryInfo oFolder = new DirectoryInfo(strFolder);
            foreach (DirectoryInfo oSub in oFolder.GetDirectories())
                oText.Append(Line(oSub));
            foreach (FileInfo oFile in oFolder.GetFiles())
                oText.Append(Line(oFile));
            return oText.ToString();
        }

        private static string Line(FileSystemInfo oEntry)
        {
            bool bFolder = oEntry is DirectoryInfo;
            long lSize = bFolder ? 0 : ((FileInfo)oEntry).Length;
            return string.Format(CultureInfo.InvariantCulture, "{0} 1 root root {1,8} {2} {3}\r\n",
                bFolder ? "drwxr-xr-x" : "-rw-r--r--", lSize,
                oEntry.LastWriteTime.ToString("MMM dd HH:mm", CultureInfo.InvariantCulture), oEntry.Name);
        }

        private void Send(byte[] arData)
        {
            using (TcpClient oData = AcceptData())
            {
                if (oData == null)
                    return;
                Reply(150, "Opening data connection.");
                oData.GetStream().Write(arData, 0, arData.Length);
            }
            Reply(226, "Transfer complete.");
        }

        private void Store(string strLocal)
        {
            using (TcpClient oData = AcceptData())
            {
                if (oData == null)
                    return;
                Reply(150, "Opening data connection.");
                using (FileStream oFile = File.Create(strLocal))
                    oData.GetStream().CopyTo(oFile);
            }
            Reply(226, "Transfer complete.");
        }

        private TcpClient AcceptData()
        {
            if (m_oPassive == null)
            {
                Reply(425, "Use PASV first.");
                return null;
            }
            TcpClient oData = m_oPassive.AcceptTcpClient();
            m_oPassive.Stop();
            m_oPassive = null;
            return oData;
        }

        private void Reply(int iCode, string strText)
        {
            m_oWriter.WriteLine(iCode.ToString(CultureInfo.InvariantCulture) + " " + strText);
        }
    }
}
