using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LorneLor.FTP
{
    /// <summary>
    /// FTP client of the controller's file system: one logged-in control connection, passive-mode
    /// data connections, binary transfers. The server port is 21 unless the environment variable
    /// RENBETIX_FTP_PORT names another. A failed connect or login throws from the constructor;
    /// a failed transfer, delete, rename or mkdir throws from its method.
    /// </summary>
    public class FtpConnection
    {
        private TcpClient m_oControl;
        private StreamReader m_oReader;
        private NetworkStream m_oStream;
        private string m_strHost;
        private string m_strHomeDir = "/";
        private string m_strListDir = "";
        private List<string> m_lstListing = new List<string>();

        public FtpConnection(string strHost, string strUser, string strPassword)
        {
            m_strHost = strHost;
            int iPort = 21;
            string strPort = Environment.GetEnvironmentVariable("RENBETIX_FTP_PORT");
            if (!string.IsNullOrEmpty(strPort))
                iPort = Convert.ToInt32(strPort);

            m_oControl = new TcpClient(strHost, iPort);
            m_oStream = m_oControl.GetStream();
            m_oReader = new StreamReader(m_oStream, Encoding.ASCII);

            Expect(ReadReply(), 220);
            int iCode = Command("USER " + strUser);
            if (iCode == 331)
                iCode = Command("PASS " + strPassword);
            Expect(iCode, 230);

            string strPwd;
            if (Command("PWD", out strPwd) == 257)
            {
                int iStart = strPwd.IndexOf('"');
                int iEnd = strPwd.IndexOf('"', iStart + 1);
                if (iStart >= 0 && iEnd > iStart)
                    m_strHomeDir = strPwd.Substring(iStart + 1, iEnd - iStart - 1);
            }
        }

        /// <summary>
        /// Lists the folder (the current one for an empty path) and keeps the listing for
        /// GetDirectoryListing. Returns false when the server refuses the listing.
        /// </summary>
        public bool GetList(string strPath)
        {
            m_lstListing.Clear();
            m_strListDir = strPath;
            byte[] arData;
            if (!Transfer(strPath.Length == 0 ? "LIST" : "LIST " + strPath, null, out arData))
                return false;

            StringReader oLines = new StringReader(Encoding.UTF8.GetString(arData));
            string strLine;
            while ((strLine = oLines.ReadLine()) != null)
            {
                if (strLine.Trim().Length > 0)
                    m_lstListing.Add(strLine);
            }
            return true;
        }

        /// <summary>
        /// Entries of the last GetList, parsed from "ls -l" lines; "." and ".." are left out.
        /// </summary>
        public FileItem[] GetDirectoryListing()
        {
            List<FileItem> lstItems = new List<FileItem>();
            foreach (string strLine in m_lstListing)
            {
                // permissions links owner group size month day time-or-year name
                string[] arFields = strLine.Split(new char[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
                if (arFields.Length < 9)
                    continue;
                string strName = arFields[8];
                if (strName == "." || strName == "..")
                    continue;
                string strFolder = m_strListDir.Length == 0 ? m_strHomeDir : m_strListDir;
                lstItems.Add(new FileItem(strName, strFolder.TrimEnd('/') + "/" + strName, arFields[0].StartsWith("d")));
            }
            return lstItems.ToArray();
        }

        public bool directoryExists(string strPath)
        {
            if (Command("CWD " + strPath) != 250)
                return false;
            Command("CWD " + m_strHomeDir);
            return true;
        }

        public void createDirectory(string strPath)
        {
            Expect(Command("MKD " + strPath), 257);
        }

        public void getFromDevice(string strRemote, string strLocal)
        {
            byte[] arData;
            if (!Transfer("RETR " + strRemote, null, out arData))
                throw new IOException("FTP: cannot retrieve " + strRemote);
            File.WriteAllBytes(strLocal, arData);
        }

        public void sendToDevice(string strRemote, string strLocal)
        {
            byte[] arData;
            if (!Transfer("STOR " + strRemote, File.ReadAllBytes(strLocal), out arData))
                throw new IOException("FTP: cannot store " + strRemote);
        }

        public void delete(string strPath)
        {
            Expect(Command("DELE " + strPath), 250);
        }

        public void rename(string strFrom, string strTo)
        {
            Expect(Command("RNFR " + strFrom), 350);
            Expect(Command("RNTO " + strTo), 250);
        }

        /// <summary>
        /// Runs one passive-mode transfer: sends arSend when given (upload), else reads the data
        /// connection to its end into arReceived. False when the server refuses the command or
        /// does not confirm the transfer.
        /// </summary>
        private bool Transfer(string strCommand, byte[] arSend, out byte[] arReceived)
        {
            arReceived = new byte[0];
            Expect(Command("TYPE I"), 200);

            string strReply;
            Expect(Command("PASV", out strReply), 227);
            // 227 Entering Passive Mode (h1,h2,h3,h4,p1,p2)
            int iOpen = strReply.IndexOf('(');
            string[] arParts = strReply.Substring(iOpen + 1, strReply.IndexOf(')') - iOpen - 1).Split(',');
            int iDataPort = Convert.ToInt32(arParts[4]) * 256 + Convert.ToInt32(arParts[5]);

            using (TcpClient oData = new TcpClient(m_strHost, iDataPort))
            {
                int iCode = Command(strCommand);
                if (iCode != 125 && iCode != 150)
                    return false;

                NetworkStream oDataStream = oData.GetStream();
                if (arSend != null)
                {
                    oDataStream.Write(arSend, 0, arSend.Length);
                    oData.Client.Shutdown(SocketShutdown.Send);
                }
                else
                {
                    MemoryStream oBuffer = new MemoryStream();
                    oDataStream.CopyTo(oBuffer);
                    arReceived = oBuffer.ToArray();
                }
            }
            return ReadReply() == 226;
        }

        private int Command(string strCommand)
        {
            string strReply;
            return Command(strCommand, out strReply);
        }

        private int Command(string strCommand, out string strReply)
        {
            byte[] arLine = Encoding.UTF8.GetBytes(strCommand + "\r\n");
            m_oStream.Write(arLine, 0, arLine.Length);
            return ReadReply(out strReply);
        }

        private int ReadReply()
        {
            string strReply;
            return ReadReply(out strReply);
        }

        /// <summary>
        /// Reads one reply, skipping the lines of a multi-line one ("123-...") up to its
        /// "123 ..." end line, and returns its code.
        /// </summary>
        private int ReadReply(out string strReply)
        {
            strReply = m_oReader.ReadLine();
            if (strReply == null || strReply.Length < 3)
                throw new IOException("FTP: connection closed by " + m_strHost);
            if (strReply.Length > 3 && strReply[3] == '-')
            {
                string strEnd = strReply.Substring(0, 3) + " ";
                while (!strReply.StartsWith(strEnd))
                {
                    strReply = m_oReader.ReadLine();
                    if (strReply == null)
                        throw new IOException("FTP: connection closed by " + m_strHost);
                }
            }
            return Convert.ToInt32(strReply.Substring(0, 3));
        }

        private static void Expect(int iCode, int iExpected)
        {
            if (iCode != iExpected)
                throw new IOException("FTP: server replied " + iCode + ", expected " + iExpected);
        }
    }
}
