// Stand-in for the controller's telnet login shell (part of the controller device stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ControllerStandIn
{
    /// <summary>
    /// One telnet connection: the server echoes, asks for the terminal type, then runs a login and
    /// a small shell on the controller's file system: killall/pkill, ps, reboot, sync, rm, cp and
    /// exit; other commands are "not found".
    /// </summary>
    internal class TelnetSession
    {
        private const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;
        private const byte ECHO = 1, SGA = 3, TTYPE = 24;
        private const string Prompt = "root@SMC:~# ";

        private enum Mode { User, Password, Shell }

        private readonly Controller m_oController;
        private readonly TcpClient m_oClient;
        private NetworkStream m_oStream;
        private Mode m_eMode = Mode.User;
        private StringBuilder m_oLine = new StringBuilder();
        private bool m_bLastWasCR;

        public TelnetSession(Controller oController, TcpClient oClient)
        {
            m_oController = oController;
            m_oClient = oClient;
        }

        public void Run()
        {
            m_oStream = m_oClient.GetStream();
            Write(new byte[] { IAC, DO, TTYPE, IAC, WILL, ECHO, IAC, WILL, SGA });
            Write("SMC login: ");

            byte[] arBuffer = new byte[1024];
            List<byte> lstSub = null;
            int iCount;
            while ((iCount = m_oStream.Read(arBuffer, 0, arBuffer.Length)) > 0)
            {
                for (int i = 0; i < iCount; i++)
                {
                    byte b = arBuffer[i];
                    if (lstSub != null)
                    {
                        // subnegotiation: IAC SB TTYPE IS <name> IAC SE
                        if (b == SE && lstSub.Count > 0 && lstSub[lstSub.Count - 1] == IAC)
                        {
                            if (lstSub.Count > 2 && lstSub[0] == TTYPE)
                                m_oController.Log("telnet terminal type " + Encoding.ASCII.GetString(lstSub.ToArray(), 2, lstSub.Count - 3));
                            lstSub = null;
                        }
                        else
                            lstSub.Add(b);
                    }
                    else if (b == IAC && i + 1 < iCount)
                    {
                        byte bVerb = arBuffer[++i];
                        if (bVerb == SB)
                            lstSub = new List<byte>();
                        else if ((bVerb == WILL || bVerb == WONT || bVerb == DO || bVerb == DONT) && i + 1 < iCount)
                        {
                            byte bOption = arBuffer[++i];
                            if (bVerb == WILL && bOption == TTYPE)
                                Write(new byte[] { IAC, SB, TTYPE, 1, IAC, SE });   // SEND
                        }
                    }
                    else if (!Typed((char)b))
                        return;
                }
            }
        }

        /// <summary>One typed character; false ends the connection.</summary>
        private bool Typed(char c)
        {
            bool bAfterCR = m_bLastWasCR;
            m_bLastWasCR = c == '\r';
            if ((c == '\n' || c == '\0') && bAfterCR)
                return true;
            if (c != '\r' && c != '\n')
            {
                m_oLine.Append(c);
                if (m_eMode != Mode.Password)
                    Write(c.ToString());
                return true;
            }

            Write("\r\n");
            string strLine = m_oLine.ToString().Trim();
            m_oLine.Clear();
            switch (m_eMode)
            {
                case Mode.User:
                    m_eMode = Mode.Password;
                    Write("Password: ");
                    return true;
                case Mode.Password:
                    m_eMode = Mode.Shell;
                    Write(Prompt);
                    return true;
                default:
                    m_oController.Log("telnet $ " + strLine);
                    bool bGoOn = Shell(strLine);
                    if (bGoOn)
                        Write(Prompt);
                    return bGoOn;
            }
        }

        private bool Shell(string strLine)
        {
            string[] arWords = strLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (arWords.Length == 0)
                return true;
            List<string> lstProcesses = m_oController.Processes;
            switch (arWords[0])
            {
                case "killall":
                case "pkill":
                    string strName = arWords[arWords.Length - 1];
                    lock (lstProcesses)
                    {
                        if (!lstProcesses.Remove(strName))
                            Write(arWords[0] + ": " + strName + ": no process killed\r\n");
                    }
                    return true;
                case "ps":
                    Write("  PID USER       VSZ STAT COMMAND\r\n");
                    lock (lstProcesses)
                    {
                        for (int i = 0; i < lstProcesses.Count; i++)
                            Write(string.Format("  {0,3} root      4096 S    /mnt/SMC/{1}\r\n", 101 + i, lstProcesses[i]));
                    }
                    return true;
                case "sync":
                    return true;
                case "reboot":
                    // The shell answers, then the controller goes down and comes back with its
                    // firmware processes running.
                    Controller.StartThread(() =>
                    {
                        Thread.Sleep(500);
                        lock (lstProcesses)
                        {
                            lstProcesses.Clear();
                            lstProcesses.Add("SMCServer.elf");
                            lstProcesses.Add("LxServer.elf");
                        }
                        m_oClient.Close();
                    });
                    return true;
                case "rm":
                    foreach (string strArg in arWords)
                    {
                        if (strArg == "rm" || strArg.StartsWith("-"))
                            continue;
                        string[] arFiles = Matches(strArg);
                        if (arFiles.Length == 0)
                            Write("rm: can't remove '" + strArg + "': No such file or directory\r\n");
                        foreach (string strFile in arFiles)
                            File.Delete(strFile);
                    }
                    return true;
                case "cp":
                    string strTarget = m_oController.LocalPath(arWords[arWords.Length - 1]);
                    for (int i = 1; i < arWords.Length - 1; i++)
                    {
                        if (arWords[i].StartsWith("-"))
                            continue;
                        string[] arFiles = Matches(arWords[i]);
                        if (arFiles.Length == 0 || strTarget == null)
                            Write("cp: can't stat '" + arWords[i] + "': No such file or directory\r\n");
                        foreach (string strFile in arFiles)
                            File.Copy(strFile, Directory.Exists(strTarget) ? Path.Combine(strTarget, Path.GetFileName(strFile)) : strTarget, true);
                    }
                    return true;
                case "exit":
                case "logout":
                    return false;
                default:
                    Write("-sh: " + arWords[0] + ": not found\r\n");
                    return true;
            }
        }

        /// <summary>Files of a device path whose last part may hold * and ? wildcards.</summary>
        private string[] Matches(string strDevicePath)
        {
            string strLocal = m_oController.LocalPath(strDevicePath);
            if (strLocal == null)
                return new string[0];
            string strFolder = Path.GetDirectoryName(strLocal);
            if (!Directory.Exists(strFolder))
                return new string[0];
            return Directory.GetFiles(strFolder, Path.GetFileName(strLocal));
        }

        private void Write(string strText)
        {
            Write(Encoding.ASCII.GetBytes(strText));
        }

        private void Write(byte[] arBytes)
        {
            lock (m_oStream)
                m_oStream.Write(arBytes, 0, arBytes.Length);
        }
    }
}
