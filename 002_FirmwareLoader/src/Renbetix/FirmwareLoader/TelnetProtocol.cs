/*
 * Runs shell commands on a Linux target over Telnet and judges each one by waiting for expected
 * text in the output it sends back. The main tasks are logging in, rebooting, stopping server
 * processes, remounting partitions, copying or removing files, managing symbolic links, syncing
 * and erasing flash. The shared buffer strTelRcv ties them together: OnDataAvailable appends
 * incoming text, each command clears the buffer before sending, and WaitforEcho or IsStringPresent
 * poll it. Every Telnet* operation first drops the wrapper if the connection flag is false and
 * builds a new one. It then calls ConnectToTelNet, which either logs in or reuses the open
 * session. Failures come back in different forms depending on the method: an exception, a numeric
 * code, or false with a warning through OnDisplayMsg.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using De.Mud.Telnet;
using Net.Graphite.Telnet;
using LorneLor.ECUtilsMain;

namespace Renbetix.FirmwareLoader
{
    /// <summary>
    /// One instance keeps one Telnet session and one receive buffer, and later calls reuse them for
    /// as long as the connection flag stays set.
    /// </summary>
    public class RenbetixTelnet
    {
        /// <summary>
        /// Raised with a warning text when TelnetRestartServer or the bool-returning operations
        /// catch an exception; those methods then report failure instead of throwing.
        /// </summary>
        public event DisplayMsgHandler OnDisplayMsg;
        public event WaitRestartHandler OnWaitRestart;
        /// <summary>
        /// Raised with no arguments at the end of every WaitforEcho call, whether or not the
        /// expected text arrived, so a caller can advance a display once per wait.
        /// </summary>
        public event ProgressBarHandler OnProgressBar;


        /// <summary>
        /// Optional logger; when it is null, the null-checked log lines are skipped and
        /// OnDataAvailable writes received text to the console instead.
        /// </summary>
        private ECUtils oECUtils;
        /// <summary>
        /// The current session wrapper; the public operations set it to null and recreate it
        /// whenever bConnectedState is false.
        /// </summary>
        private TelnetWrapper t;
        /// <summary>
        /// Credentials sent during login; both start as the same literal until Authenticate or the
        /// properties change them.
        /// </summary>
        private string strUsername = "anonymous";
        private string strPassword = "anonymous";

        /// <summary>
        /// Chooses what WaitforEcho logs: the matched text when true, a fixed authenticated line
        /// when false; ConnectToTelNet sets it to true before each exchange.
        /// </summary>
        private bool bTelnetEcho = true;
        /// <summary>
        /// Shared receive buffer: OnDataAvailable appends every incoming chunk, commands clear it
        /// before sending, and WaitforEcho searches it and clears it again before returning.
        /// </summary>
        private string strTelRcv = "";
        /// <summary>
        /// Set from the wrapper after Connect; OnDisconnect and the exception path in
        /// GetLinuxPlatformType refresh it.
        /// </summary>
        private bool bConnectedState;
        /// <summary>
        /// Set only when login recognizes one of the two known shell prompts; cleared by a new
        /// wrapper, by a disconnect and after a reboot is acknowledged.
        /// </summary>
        private bool bLoggedIn;

        public string strBootFlag = "0x0E"; // S0193 

        // Constructor
        public RenbetixTelnet(ECUtils poECUtils)
        {
            // The logger may be null; see oECUtils.
            oECUtils = poECUtils;
        }

        public string Username
        {
            get
            {
                return strUsername;
            }
            set
            {
                strUsername = value;
            }
        }

        /// <summary>
        /// SendCommand masks any command containing this value in the log.
        /// </summary>
        public string Password
        {
            get
            {
                return strPassword;
            }
            set
            {
                strPassword = value;
            }
        }

        /****************************************************************************
         * Status & Event Handlers
         ****************************************************************************/

        public void Authenticate(string pstrUsername, string pstrPassword)
        {
            // Only stores the credentials; they take effect at the next login, which happens after
            // a new wrapper is created or after bLoggedIn is cleared.
            Username = pstrUsername;
            Password = pstrPassword;
        }

        /// <summary>
        /// Builds a fresh, unconnected wrapper for the given host and port and hooks its disconnect
        /// and data events to this class; the connection itself is opened later by ConnectToTelNet,
        /// login or GetLinuxPlatformType.
        /// </summary>
        private void CreateTelNetWrapper(string strTargetIPAddress, int iPort)
        {
            t = new TelnetWrapper();

            // These handlers fill strTelRcv and keep bConnectedState current; without them every
            // wait in this class would run to its timeout.
            t.Disconnected += new DisconnectedEventHandler(OnDisconnect);
            t.DataAvailable += new DataAvailableEventHandler(OnDataAvailable);

            t.TerminalType = "NETWORK-VIRTUAL-TERMINAL";
            t.Hostname = strTargetIPAddress;
            t.Port = iPort;
            // A new wrapper always starts logged out, so the next ConnectToTelNet performs a full
            // login.
            bLoggedIn = false;
            if (oECUtils != null)
            {
                oECUtils.LogWrite(0, "Telnet Connecting ...");
            }
        }

        /// <summary>
        /// Opens the connection if needed and returns, through prompt, the text later waits use to
        /// recognize the shell. Returns false when login fails, or when an existing session does
        /// not answer with text containing ":~" within five seconds.
        /// </summary>
        private bool ConnectToTelNet(ref string prompt)
        {
            bool result = true;
            if (!bConnectedState)
            {
                // Clearing the buffer before Connect keeps text from an earlier session out of the
                // login checks.
                bTelnetEcho = true;
                strTelRcv = "";
                t.Connect();
                bConnectedState = t.Connected;
                t.Receive();
                // The half-second pause gives the server time to send its banner and login request
                // before login starts looking for them.
                Thread.Sleep(500);
            }

            bTelnetEcho = true;
            if (!bLoggedIn)
            {
                // For a new session the prompt comes from login: one of the two fixed prompt
                // strings, or the raw received text when neither was recognized.
                result = login(t, out prompt);
            }
            else    // We are already logged in so get prompt  
            {
                // On a reused session, a bare line ending makes the shell print its prompt again.
                strTelRcv = "";
                SendCommand(t, t.CR);
                string response;
                // Both known shell prompts contain ":~", so either one is accepted here.
                result = WaitforEcho(":~", out response, 5);
                if (result)
                {
                    Thread.Sleep(100);
                    t.Receive();    //Flush tel buffer
                    // Here prompt becomes the whole text received during the wait, which contains
                    // the shell prompt rather than being exactly it.
                    prompt = response;
                }
                else
                {
                    return false;       // problem: command no acked
                }
            }
            return result;
        }

        /// <summary>
        /// Polls bConnectedState every 10 ms for up to the given seconds and returns the flag, so
        /// false means the disconnect was seen. Example: 3 seconds gives 300 polls, about 3 s.
        /// </summary>
        private bool WaitForDisconnect(int waitTimeInSeconds)
        {
            int timeout = 0;
            waitTimeInSeconds *= 100;
            while (bConnectedState && timeout++ < waitTimeInSeconds)
            {
                Thread.Sleep(10);
            }
            return bConnectedState;
        }

        /// <summary>
        /// Sends the text unchanged; callers append the line ending themselves. In the log, a bare
        /// line ending is shown as CRLF and any command containing the password is replaced by
        /// asterisks.
        /// </summary>
        private void SendCommand(TelnetWrapper t, string cmd)
        {
            t.Send(cmd);
            string msg = cmd;
            if (oECUtils != null)
            {
                if (cmd == t.CR)
                {
                    msg = "CRLF";
                }
                else if (cmd.Contains(Password))
                {
                    msg = "********";
                }
                oECUtils.LogWrite(0, "Telnet Command Sent: " + msg);
            }
        }

        /// <summary>
        /// Drives the login dialog: waits for the login request, sends the user name, waits up to
        /// five seconds for the password request, sends the password, then looks for one of two
        /// prompt markers. Makes up to three attempts, sending a bare line ending between them so
        /// the server repeats its login request.
        /// </summary>
        private bool login(TelnetWrapper t, out string prompt)
        {
            bool bSuccess = false;
            string response = "";
            prompt = "";
            // Reconnects if the wrapper is not connected when login starts.
            if (!t.Connected)
            {
                t.Connect();
                bConnectedState = t.Connected;
                t.Receive();
                Thread.Sleep(200);
            }

            int retries = 0;
            for (; retries < 3; retries++)
            {
                // IsStringPresent waits about one second for the login request before this attempt
                // is given up.
                if (IsStringPresent("login:"))
                {
                    strTelRcv = "";
                    SendCommand(t, Username + t.CR);
                    bLoggedIn = false;
                    // bSuccess records only whether the password request arrived; whether a prompt
                    // was recognized is tracked separately by bLoggedIn.
                    if (bSuccess = WaitforEcho("Password:", out response, 5))
                    {
                        strTelRcv = "";
                        SendCommand(t, Password + t.CR);
                        // After this 200 ms pause, IsStringPresent waits up to about a second more
                        // for each marker, checked one after the other.
                        Thread.Sleep(200);
                        if (IsStringPresent("etalinux"))
                        {
                            prompt = "etalinux:~#";
                            bLoggedIn = true;
                        }
                        else if (IsStringPresent("SMC"))
                        {
                            prompt = "SMC:~#";
                            bLoggedIn = true;
                        }
                        else if (strTelRcv!= "")
                        {
                            // Unrecognized output is kept as the prompt, but the session is not
                            // marked logged in, so the attempt still counts as failed and the loop
                            // goes on.
                            prompt = strTelRcv;     // S0142
                        }
                        oECUtils.LogWrite(0, prompt);
                        if (bLoggedIn)
                        {
                            break;
                        }
                    }
                }
                // Reached only after an attempt without a recognized prompt: the buffer is cleared
                // and a bare line ending sent so the next attempt works on fresh output.
                strTelRcv = "";
                SendCommand(t, t.CR);
            }
            // Succeeds only when the loop broke early. Example: a prompt recognized on the second
            // attempt leaves retries at 1 and bSuccess true, so true is returned; three attempts
            // without a prompt leave retries at 3.
            if (!bSuccess || retries == 3)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs in and sends reboot, making up to three attempts that each wait ten seconds for the
        /// prompt text after the command. Returns 0 when acknowledged, 51 when all attempts failed,
        /// 52 when login failed, or the exception's HResult after reporting the exception through
        /// OnDisplayMsg.
        /// </summary>
        public int TelnetRestartServer(string strTargetIPAddress, int iPort)
        {
            bool bSuccess = true;
            string response;
            string prompt = "/ #";
            int iResult = 0;
            int iExtResult = 0;
            try
            {
                // A dropped connection is not reused: the wrapper is discarded here and rebuilt
                // below, the same two steps that open every Telnet operation in this class.
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection   // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                // Login must succeed and yield a non-empty prompt, since that prompt is the text
                // the reboot wait looks for.
                if (ConnectToTelNet(ref prompt) && bLoggedIn && prompt != string.Empty)
                {
                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, "reboot" + t.CR);                        
                        string rsp = prompt;
                        if (!bSuccess)
                        {
                            rsp = "NOW!";
                        }
                        if (WaitforEcho(rsp, out response, 10))
                        {
                            // The reboot ends the shell session, so the next operation has to log
                            // in again.
                            bLoggedIn = false;
                            break;
                        }
                    }
                    if (iResult == 3)
                    {
                        t.Disconnect();
                        iExtResult = 51;
                    }
                }
                else
                {
                    t.Disconnect();
                    iExtResult = 52;
                }
            }
            catch (System.Exception e)
            {
                OnDisplayMsg?.Invoke("WARNING: TelnetRestartServer() exception:  " + e.Message); //S0196
                // The exception's HResult replaces any code set earlier in the method.
                iExtResult = e.HResult;
                t.Disconnect();
            }
            return iExtResult;
        }

        /*****************************************************************
        * S0142: added code to make sure the correct server is terminated
        ****************************************************************/
        public int TelnetStopOldServer(string strTargetIPAddress, int iPort, bool m_bPointToPointNet)
        {
            // Logs in, checks that the prompt is one of the two known ones, force-kills the two
            // server processes, then lists processes to confirm they are gone. Any failure
            // disconnects and throws; the catch below wraps the message with this method's name
            // and throws again, so a normal return always gives 0.
            bool bSuccess = true;
            int iExtResult = 0;
            string response;
            string prompt = "/ #";
            // Default kill command; it is replaced for both accepted prompts, and any other prompt
            // throws before the kill steps.
            string killString = "pkill";
            int iResult = 0;

            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection   // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    oECUtils.LogWrite(0, "Prompt: " + prompt);
                    // prompt may be the whole text received while connecting, so Contains is used
                    // rather than equality.
                    if (prompt.Contains("etalinux:~#") || prompt.Contains("SMC:~#"))        //S0151
                    {
                        killString = "killall";
                    }
                    else
                    {
                        t.Disconnect();
                        iExtResult = 53;
                        throw new Exception("Incorrect Prompt gotten from server. Please restart SMC and try again.");//S0196
                    }

                    // Stop SMCServer

                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, killString + " -9 SMCServer.elf" + t.CR);
                        // An attempt counts only if the prompt came back and the output has no
                        // "not found"; three attempts with such output end in an exception.
                        if ((bSuccess = WaitforEcho(prompt, out response, 5)) &&
                            !response.Contains("not found"))
                        {
                            break;
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        t.Disconnect();
                        iExtResult = 53;
                        throw new Exception("Failed to kill SMC Server");//S0196
                    }

                    // Stop LxServer

                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, killString + " -9 LxServer.elf" + t.CR);
                        if ((bSuccess = WaitforEcho(prompt, out response, 5)) &&
                            !response.Contains("not found"))
                        {
                            break;
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        t.Disconnect();
                        iExtResult = 53;
                        throw new Exception("Failed to kill LX Server. Please restart SMC and try again.");//S0196
                    }
                    // Waits a second before the process list is taken.
                    Thread.Sleep(1000);

                    strTelRcv = "";
                    SendCommand(t, "ps" + t.CR);
                    if (bSuccess = WaitforEcho(prompt, out response, 5))
                    {
                        // A name inside square brackets is accepted, while the bare name anywhere
                        // else in the listing counts as a surviving process.
                        if (!response.Contains("[SMCServer.elf]") && response.Contains("SMCServer"))    //Eliminate kill command ECHO // S0148
                        {
                            t.Disconnect();
                            throw new Exception("TelnetStopOldServer(): Could not kill SMCServer.elf"); //S0196
                        }
                        if (!response.Contains("[LxServer.elf]") && response.Contains("LxServer"))      //S0170
                        {
                            t.Disconnect();
                            throw new Exception("Could not kill LxServer.elf. Please restart SMC and try again."); //S0196
                        }
                    }
                    else
                    {
                        t.Disconnect();
                        throw new Exception("TelnetStopOldServer(): Could not get a prompt from the server");
                    }
                    // A final bare line ending and wait leave the shell at a fresh prompt, and the
                    // buffer empty, for the next operation.
                    strTelRcv = "";
                    SendCommand(t, t.CR);
                    WaitforEcho(prompt, out response, 5);
                    Thread.Sleep(1000);

                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetStopOldServer(): Could not login to the SMC to stop SMCServer."); //S0196
                }
            }
            catch (System.Exception e)
            {
                t.Disconnect();
                throw new Exception("TelnetStopOldServer() exception:  " + e.Message); //S0196
            }
            return iExtResult;
        }
            /*****************************************************************
        * S0177: Added because we no logner restart the SMC on MC2
        ****************************************************************/

        public int TelnetStopOldServerAndRemountMedia(string strTargetIPAddress, int iPort,
            bool m_bPointToPointNet, ref bool remountMediaFileExists)
        {
            // Runs the target's remount script when it exists; otherwise falls back to
            // TelnetStopOldServer. remountMediaFileExists reports which of the two paths ran.
            // Failures throw, wrapped once more with this method's name.
            bool bSuccess = true;
            int iExtResult = 0;
            string response;
            string prompt = "/ #";
            int iResult = 0;
            string cdMedia = "cd /mnt/SMC";
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection   // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    // Check to see if the remount script exsists before continuing

                    remountMediaFileExists = true;
                    // On success the output holds the echoed text on its own line, so the wait
                    // below looks for it followed by a line break.
                    SendCommand(t, "test -e /mnt/SMC/remountMediaRW.sh && echo 'File found' || 'File not found'" + t.CR);
                    // Any failed five-second wait, including a lost reply, is treated as the
                    // script being absent.
                    bSuccess = WaitforEcho("File found" + t.CRLF, out response, 5);
                    if(!bSuccess)
                    {
                        // The fallback reuses the open session, since bConnectedState is still
                        // set; its exceptions reach the catch below and are wrapped again.
                        iExtResult = TelnetStopOldServer(strTargetIPAddress, iPort,m_bPointToPointNet);
                        remountMediaFileExists = false;
                        return iExtResult;
                    }

                    oECUtils.LogWrite(0, "Prompt: " + prompt);

                    // Remount media

                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, cdMedia + " && chmod 777 ./remountMediaRW.sh && ./remountMediaRW.sh" + t.CR);
                        // Each attempt waits up to 30 s for the script's first message, then up to
                        // 10 s for a read-write mount line. WaitforEcho clears the buffer when the
                        // first wait returns, so the second wait sees only text received after
                        // that.
                        if ((bSuccess = WaitforEcho("Re-mounting firmware partition to RW...", out response, 30)))
                        {
                            if ((bSuccess = WaitforEcho("/dev/mmcblk0p1 on /media type vfat (rw", out response, 10)))
                            {
                                break;
                            }
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        t.Disconnect();
                        iExtResult = 53;
                        // The last response is searched for the busy message to choose the more
                        // specific error text.
                        if(response.Contains("umount: can't unmount /media: Device or resource busy"))
                        {
                            throw new Exception("Failed to unmount media: Device or resource busy. Please restart SMC and try again"); //S0196
                        }
                        else
                        {
                            throw new Exception("Failed to kill SMC Server");//S0196
                        }
                    }

                    // Change back to previous directory
                    SendCommand(t, "cd ~" + t.CR);
                    WaitforEcho(prompt, out response, 5);
                    Thread.Sleep(1000);

                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetStopOldServerAndRemountMedia(): Could not login to the SMC to stop SMCServer."); //S0196
                }
            }
            catch (System.Exception e)
            {
                t.Disconnect();
                throw new Exception("TelnetStopOldServerAndRemountMedia() exception:  " + e.Message); //S0196
            }
            return iExtResult;
        }

        /*********************************************************/

        private bool WaitforEcho(string strExpected, out string response, int timeoutInSeconds)//S0148
        {
            // Polls the shared buffer every 100 ms for up to timeoutInSeconds × 10 polls; for
            // example, 5 seconds gives 50 polls, about five seconds. On a match it waits one more
            // second so trailing output can arrive, logs the text from the match onward, returns
            // the whole buffer through response, clears it and raises OnProgressBar.
            response = "";
            string telResponse ="";

            int timeout = timeoutInSeconds * 10;
 
            while ((!strTelRcv.Contains(strExpected)) && timeout-- > 0)
            {
                Thread.Sleep(100);
            }
            
            if(strTelRcv.Contains(strExpected))
            {
                // This extra second is spent on every successful wait, so a method with many
                // commands takes at least a second per command.
                Thread.Sleep(1000);
                int index = strTelRcv.IndexOf(strExpected);
            
                telResponse = strTelRcv.Substring(index);
            }     
            
            if (oECUtils != null)
            {
                if(bTelnetEcho)
                   oECUtils.LogWrite(0, "\r\nTelnet Response: " + telResponse );//S0196
                else
                   oECUtils.LogWrite(0, "Telnet Authenticated." ); //S0196
            }            
            // response is the full buffer, including the echoed command and any earlier uncleared
            // output; this is why callers can search it for words such as "not found".
            response = strTelRcv;

            // Clearing here lets a caller send its next command without clearing first, as
            // TelnetCreateSymbolicLink does for several commands in a row.
            strTelRcv = "";       // ready to receive next response            
            if (OnProgressBar != null)
            {
                OnProgressBar();
            }

            // The result comes from the whole buffer captured above, not from the polling loop.
            return response.Contains(strExpected);
        }

        /// <summary>
        /// Waits up to about one second, ten 100 ms sleeps and eleven checks, for the text to
        /// appear. Unlike WaitforEcho it neither clears the buffer nor logs, so several markers can
        /// be tested against the same output one after another.
        /// </summary>
        private bool IsStringPresent(string testString)
        {
            bool bFound = false;
            int timeout = 10;
            while (!(bFound = strTelRcv.Contains(testString)) && timeout-- > 0)
            {
                Thread.Sleep(100);
            }
            return bFound;
        }
 
        /// <summary>
        /// Appends each incoming chunk, so a marker split across two chunks is still found by
        /// Contains.
        /// </summary>
        private void OnDataAvailable(Object sender, DataAvailableEventArgs e)
        {
            strTelRcv += e.Data;

            if (oECUtils == null)
            {
                Console.Write(e.Data);
            }
        }

        /// <summary>
        /// Refreshes the connected flag from the wrapper and marks the session logged out, so the
        /// next public operation rebuilds the wrapper and logs in again.
        /// </summary>
        private void OnDisconnect(Object sender, EventArgs e)
        {
            bConnectedState = t.Connected;
            bLoggedIn = false;
            if (oECUtils != null)
            {
                oECUtils.LogWrite(0, "\nTelnet Disconnected.\n\n");//S0196
            }
        }

        /*****************************************************************
         * S0197:
         *******************************************************************/
        public bool TelnetRemountPartionRW(string strTargetIPAddress, int iPort)
        {
            // Force-unmounts the media partition, mounts it again read-write, then checks the
            // mount list for a read-write entry; each step gets up to three attempts of five
            // seconds. Returns true on success; every failure disconnects and throws, wrapped with
            // this method's name.
            bool bSuccess = true;
            string response = "";
            string prompt = "/ #";
            string unmountPartion = "umount -f /media"; // remount as 'w'
            string remountPartition = "mount -v -o rw /dev/mmcblk0p1 /media"    ;
            string checkPartitions = "mount";
            int iResult = 0;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection   
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, unmountPartion + t.CR);
                        // As in the kill steps, output containing "not found" makes an attempt
                        // fail.
                        if ((bSuccess = WaitforEcho(prompt, out response, 5)) &&
                            !response.Contains("not found"))
                        {
                            break;
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        t.Disconnect();
                        throw new Exception("TelnetRemountPartionRW(): Could not unmount the RO file system");
                    }

                    
                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, remountPartition + t.CR);
                        if ((bSuccess = WaitforEcho(prompt, out response, 5)) &&
                            !response.Contains("not found"))
                        {
                            break;
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        t.Disconnect();
                        throw new Exception("TelnetRemountPartionRW(): Could not remount the file system as RW");
                    }
                   
                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, checkPartitions + t.CR);
                        // Success requires the mount listing to show the partition with read-write
                        // options.
                        if ((bSuccess = WaitforEcho(prompt, out response, 5)) &&
                            response.Contains("/dev/mmcblk0p1 on /media type vfat (rw")) // P1 is now writeable
                        {
                            break;
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        t.Disconnect();
                        // The last listing is searched for the busy message to choose the more
                        // specific error text.
                        if (response.Contains("umount: can't unmount /media: Device or resource busy"))
                        {
                            throw new Exception("TelnetRemountPartionRW(): Could not remount the file system as RW: Device or resource busy. Please restart SMC and try again"); //S0196
                        }
                        else
                        {
                            throw new Exception("TelnetRemountPartionRW(): Could not remount the file system as RW");
                        }
                    }
               }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetRemountPartionRW(): Could not login to the SMC to remount file system RW."); 
                }
            }
            catch (System.Exception e)
            {
                t.Disconnect();
                throw new Exception("TelnetRemountPartionRW() exception:  " + e.Message);
            }
            return bSuccess;
        }
        /// <summary>
        /// Connects without logging in and classifies the target by marker text in the server's
        /// first output. The markers are tried in a fixed order and the first match wins, so the
        /// order decides the answer when several are present. After three rounds without a match it
        /// disconnects, sets error to 50 and returns the default set at the start; exceptions are
        /// rethrown wrapped.
        /// </summary>
        public LinuxPlatformType GetLinuxPlatformType
            (string strTargetIPAddress, int iPort, ref uint error)
        {
            LinuxPlatformType platformType = LinuxPlatformType.XilinxOriginal;
            error = 0;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                if (!bConnectedState)
                {
                    t.Connect();
                    bConnectedState = t.Connected;
                }
                // Receive is called even on a reused connection, followed by a short pause before
                // the markers are checked.
                t.Receive();
                Thread.Sleep(100);
                if(bConnectedState)
                {
                    int retries = 0;
                    for (; retries < 3; retries++)
                    {
                        // The checks are case-sensitive, which is what separates the two similar
                        // spellings tested below. Each missed check costs about a second, so a
                        // round with no match takes about four seconds and three rounds about
                        // twelve.
                        if (IsStringPresent("SMC"))
                        {
                            platformType = LinuxPlatformType.PetaLinux2018;
                            break;
                        }
                        else if (IsStringPresent("Petalinux"))
                        {
                            platformType = LinuxPlatformType.PetaLinux2015;
                            break;
                        }
                        else if (IsStringPresent("petalinux"))
                        {
                            platformType = LinuxPlatformType.PetaLinux2014;
                            break;
                        }
                        else if (IsStringPresent("/ #"))
                        {
                            platformType = LinuxPlatformType.XilinxOriginal;
                            break;
                        }
                        // Between rounds the buffer is cleared and a bare line ending sent so the
                        // server prints something new to test.
                        strTelRcv = "";
                        SendCommand(t, t.CR);
                    }
                    if (retries >= 3)
                    {
                        t.Disconnect();
                        error = 50;
                    }
                }
            }
            catch (System.Exception e)
            {
                t.Disconnect();
                // Updating the flag here makes the next call rebuild the wrapper instead of
                // reusing it.
                bConnectedState = t.Connected; //S0180
                throw new Exception("GetLinuxPlatformType() exception:  " + e.Message); //S0196
            }
            return platformType;
        }
         /// <summary>
         /// Logs in, deletes sourceDir/fileSpec with rm, then runs sync; each gets up to three
         /// ten-second attempts. fileSpec is passed to the shell unchanged, so any wildcards in it
         /// are expanded there. Failures are reported through OnDisplayMsg, the session is
         /// disconnected and false is returned.
         /// </summary>
         public bool TelnetRemoveFiles(string strTargetIPAddress, int iPort, string sourceDir, string fileSpec)
        {
            bool bSuccess = true;
            string response;
            string prompt = "/ #";
            int iResult = 0;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    string response_prompt = prompt;
                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, "rm " + sourceDir + "/" + fileSpec + t.CR);
                        if ((bSuccess = WaitforEcho(response_prompt, out response, 10)))
                        {
                            break;
                        }
                    }
                    // sync runs only when rm got its prompt back; otherwise iResult is 3 and the
                    // check below throws.
                    if (bSuccess && iResult != 3)
                    {

                        iResult = 0;
                        for (; iResult < 3; iResult++)
                        {
                            strTelRcv = "";
                            SendCommand(t, "sync" + t.CR);
                            if ((bSuccess = WaitforEcho(response_prompt, out response, 10)))
                            {
                                break;
                            }
                        }

                    }
                    if (!bSuccess || iResult == 3)
                    {
                        // This throw is caught by the handler below, which turns it into a
                        // warning, a disconnect and a false result.
                        throw new Exception("Could not remove files on the target");//S0196
                    }

                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetRemoveFiles(): Could not login to the SMC to remove old config files."); //S0196
                }

            }
            catch (System.Exception e)
            {
                if (OnDisplayMsg != null)
                {
                    OnDisplayMsg("WARNING: TelnetRemoveFiles() exception:  " + e.Message);//S0196
                }
                t.Disconnect();
                bSuccess = false;
            }
            return bSuccess;
        }
        //copy to target
        public bool TelnetCopyFiles(string strTargetIPAddress, int iPort, string sourceDir, string destDir)
        {
            // Logs in, copies every entry in sourceDir to destDir with cp -f, then syncs. The copy
            // gets a single 20-second wait; the sync gets up to three ten-second attempts. Any
            // failure is reported through OnDisplayMsg, disconnects and returns false.
            bool bSuccess = true;
            string response;
            string prompt = "/ #";
            int iResult = 0;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    strTelRcv = "";
                    SendCommand(t, "cp -f " + sourceDir + "/* " + destDir +  t.CR);
                    string response_prompt = prompt;
 
                    if ((bSuccess = WaitforEcho(response_prompt, out response, 20)))
                    {

                        iResult = 0;
                        for (; iResult < 3; iResult++)
                        {
                            strTelRcv = "";
                            SendCommand(t, "sync" + t.CR);
                            if ((bSuccess = WaitforEcho(response_prompt, out response, 10)))
                            {
                                break;
                            }
                        }

                    }
                    // If the copy wait failed, iResult is still 0 but bSuccess is false, so this
                    // check still throws.
                    if (!bSuccess || iResult == 3)
                    {
                        throw new Exception("Could not copy files on the target");
                    }

                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetRemountPartionRW(): Could not login to the SMC to remount file system RW."); 
                }

            }
            catch (System.Exception e)
            {
              if (OnDisplayMsg != null)
              {
                  OnDisplayMsg("WARNING: TelnetCopyFiles() exception:  " + e.Message);//S0196
              }
              t.Disconnect();
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Asks find for symbolic links at sourceDir and waits one second for a line that starts
        /// with sourceDir. The leading line break keeps the echoed command, where the path follows
        /// "find ", from counting. Example: for /a/b the echo holds "find /a/b -type l", and only a
        /// printed result line after a line break makes the result true. Exceptions give false.
        /// </summary>
        public bool TelnetCheckSymbolicLink(string strTargetIPAddress, int iPort, string sourceDir)
        {
            bool bIsSymbolicLink = false;
            string response;
            string prompt = "/ #";
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                if (ConnectToTelNet(ref prompt) && bLoggedIn && prompt != string.Empty)
                {
                    strTelRcv = "";
                    SendCommand(t, "find " + sourceDir + " -type l" + t.CR);
                    bIsSymbolicLink = WaitforEcho("\r\n" + sourceDir, out response, 1);
                    
                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetRemountPartionRW(): Could not login to the SMC to remount file system RW."); 
                }
            }
            catch (System.Exception e)
            {
                if (OnDisplayMsg != null)
                {
                    OnDisplayMsg("WARNING: TelnetCreateSymbolicLink() exception:  " + e.Message);//S0196
                }
                t.Disconnect();
            }
            return bIsSymbolicLink;
        }
        /// <summary>
        /// Logs in and runs unlink on sourceDir; success means only that the prompt came back
        /// within one second. Exceptions give false after a warning and a disconnect.
        /// </summary>
        public bool TelnetRemoveSymbolicLink(string strTargetIPAddress, int iPort, string sourceDir)
        {
            bool bSuccess = true;
            string response;
            string prompt = "/ #";
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    string response_prompt = prompt;
                    strTelRcv = "";
                    SendCommand(t, "unlink " + sourceDir + t.CR);
                    bSuccess = WaitforEcho(response_prompt, out response, 1);

                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetRemountPartionRW(): Could not login to the SMC to remount file system RW."); 
                }

            }
            catch (System.Exception e)
            {
                if (OnDisplayMsg != null)
                {
                    OnDisplayMsg("WARNING: TelnetCreateSymbolicLink() exception:  " + e.Message);//S0196
                }
                t.Disconnect();
                bSuccess = false;
            }
            return bSuccess;
        }
   
        /// <summary>
        /// Makes sourcePath a symbolic link to destPath unless it already is one. Before linking,
        /// it checks the /QSPIflash directory through the shell's exit status and checks that
        /// destPath is a regular file; it then runs ln -s -f and sync.
        /// </summary>
        public bool TelnetCreateSymbolicLink(string strTargetIPAddress, int iPort, string sourcePath, string destPath)
        {
            bool bSuccess = true;
            string prompt = "/ #";
            int iResult = 0;
            bool bFileExist = true;
            bool bQSPIExist = true;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    string response_prompt = prompt;
                    string response;
                    strTelRcv = "";
                    SendCommand(t, "test -L " + sourcePath + " && echo yes" + t.CR);
                    // Waiting for a line break before "yes" keeps the echoed command, where "yes"
                    // follows "echo ", from matching.
                    bool bSymblcLink = WaitforEcho(t.CRLF + "yes", out response, 1);
                    oECUtils.LogWrite(0, "SymLink Status: " + (bSymblcLink ? "True" : "False"));

                    // When sourcePath is already a link nothing else runs: bFileExist and
                    // bQSPIExist keep their initial true, bSuccess stays true from login, and the
                    // method returns true.
                    if (!bSymblcLink)
                    {
                        // The buffer is not cleared before these commands; WaitforEcho already
                        // cleared it after the previous wait.
                        SendCommand(t, "test -d /QSPIflash" + t.CR);
                        WaitforEcho(prompt, out response, 3);
                        // Prints the exit status of the directory test; the wait then looks for 0
                        // in the output.
                        SendCommand(t, "echo $?" + t.CR);
                        bQSPIExist = WaitforEcho("0", out response, 3);
                    
                        if (bQSPIExist)
                        {
                            SendCommand(t, "test -f " + destPath + " && echo yes" + t.CR);
                            bFileExist = WaitforEcho(t.CRLF + "yes", out response, 3);
                            oECUtils.LogWrite(0, "File Exist: " + (bFileExist ? "True" : "False"));

                            if (bFileExist)
                            {
                                // Creates the link at sourcePath pointing to destPath; -f replaces
                                // an existing entry there.
                                SendCommand(t, "ln -s -f " + destPath + " " + sourcePath + t.CR);
                                // This result is overwritten by the sync loop below, so the sync
                                // decides success.
                                bSuccess = WaitforEcho(response_prompt, out response, 10);

                                iResult = 0;
                                for (; iResult < 3; iResult++)
                                {
                                    strTelRcv = "";
                                    SendCommand(t, "sync" + t.CR);
                                    if ((bSuccess = WaitforEcho(response_prompt, out response, 10)))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // A missing file sets false and, because the directory check passed, also
                    // reaches the throw below, so the caller gets an OnDisplayMsg warning and a
                    // disconnect. A missing directory only logs and returns false, with the
                    // session left open.
                    if(!bFileExist)
                    {
                        bSuccess = false;
                        if (oECUtils != null)
                        {
                            oECUtils.LogWrite(0, "Source file was not found.");
                        }
                    }
                    
                    if(!bQSPIExist)
                    {
                        bSuccess = false;
                        if (oECUtils != null)
                        {
                            oECUtils.LogWrite(0, "QSPI was not found.");
                        }   
                    }
                    else if (!bSuccess || iResult == 3)
                    {
                        throw new Exception("Could not move a license file on the target");
                    }

                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetCreateSymbolicLink(): Could not login to the SMC to remount file system RW.");
                }

            }
            catch (System.Exception e)
            {
                if (OnDisplayMsg != null)
                {
                    OnDisplayMsg("WARNING: TelnetCreateSymbolicLink() exception:  " + e.Message); //S0196
                }
                 t.Disconnect();
                bSuccess = false;
            }
            return bSuccess;
        }
        public bool TelnetSyncFileSystem(string strTargetIPAddress, int iPort)
        {
            // Logs in and runs sync up to three times with 20-second waits. Unlike the other
            // operations it does not require a non-empty prompt at login; with an empty prompt no
            // command is sent and true is returned.
            bool bSuccess = true;
            string response;
            string prompt = "/ #";
            int iResult = 0;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn)
                {
                    strTelRcv = "";
                    if (prompt != string.Empty)
                    {
                        string response_prompt = prompt;
                        iResult = 0;
                        for (; iResult < 3; iResult++)
                        {
                            strTelRcv = "";
                            SendCommand(t, "sync" + t.CR);
                            if ((bSuccess = WaitforEcho(response_prompt, out response, 20)))
                            {
                                break;
                            }
                        }
                        if (!bSuccess || iResult == 3)
                        {
                            throw new Exception("TelnetSyncFileSystem(): Could not sync the file system on the target"); 
                        }
                    }
                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetSyncFileSystem(): Could not login to the SMC to sync the file system."); 
                }

            }
            catch (System.Exception e)
            {
              if (OnDisplayMsg != null)
              {
                  OnDisplayMsg("WARNING: TelnetSyncFileSystem() exception:  " + e.Message);//S0196
              }
              t.Disconnect();
                bSuccess = false;
            }
            return bSuccess;
        }
   
        public bool TelnetIsQSPIMounted(string strTargetIPAddress, int iPort)
        {
            // Lists mounts, up to three 20-second attempts, and returns true only when the listing
            // contains the exact jffs2 read-write entry for /QSPIflash, options included; a
            // different option string gives false. Failing to get a listing is reported through
            // OnDisplayMsg and gives false.
            bool bSuccess = true;
            string response = "";
            string prompt = "/ #";
            int iResult = 0;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    strTelRcv = "";
                    string response_prompt = prompt;
                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, "mount" + t.CR);
                        if ((bSuccess = WaitforEcho(response_prompt, out response, 20)))
                        {
                            break;
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        throw new Exception("TelnetIsQSPIMounted(): Could not get mount information from the target");
                    }

                    // Only the listing from the last, successful attempt is searched.
                    bSuccess = response.Contains("/dev/mtdblock1 on /QSPIflash type jffs2 (rw,relatime)");
                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetIsQSPIMounted(): Could not login to the SMC to check the QSPI."); 
                }

            }
            catch (System.Exception e)
            {
              if (OnDisplayMsg != null)
              {
                  OnDisplayMsg("WARNING: TelnetIsQSPIMounted() exception:  " + e.Message);//S0196
              }
              t.Disconnect();
                bSuccess = false;
            }
            return bSuccess;
        }


        public bool TelnetEraseQSPI(string strTargetIPAddress, int iPort)
        {
            // Erases the flash device with flash_erase, allowing up to 200 seconds per attempt for
            // the prompt to return, over three attempts. A target that never answers can therefore
            // hold the caller for about ten minutes. Any failure is reported through OnDisplayMsg,
            // disconnects and returns false.
            bool bSuccess = true;
            string response;
            string prompt = "/ #";
            int iResult = 0;
            try
            {
                if (!bConnectedState)
                {
                    t = null;   //Force reallocation of connection // S0177
                }
                if (t == null)
                {
                    CreateTelNetWrapper(strTargetIPAddress, iPort);
                }
                bSuccess = ConnectToTelNet(ref prompt);
                if (bSuccess && bLoggedIn && prompt != string.Empty)
                {
                    strTelRcv = "";
                    string response_prompt = prompt;
                    iResult = 0;
                    for (; iResult < 3; iResult++)
                    {
                        strTelRcv = "";
                        SendCommand(t, "flash_erase /dev/mtd1 0 0" + t.CR);
                        if ((bSuccess = WaitforEcho(response_prompt, out response, 200)))
                        {
                            break;
                        }
                    }
                    if (!bSuccess || iResult == 3)
                    {
                        throw new Exception("TelnetEraseQSPI(): Could not erase the QSPI on the target");
                    }

                }
                else
                {
                    t.Disconnect();
                    throw new Exception("TelnetIsQSPIMounted(): Could not login to the SMC to erase the QSPI."); 
                }
                  
            }
            catch (System.Exception e)
            {
                if (OnDisplayMsg != null)
                {
                    OnDisplayMsg("WARNING: TelnetIsQSPIMounted() exception:  " + e.Message);//S0196
                }
                t.Disconnect();
                bSuccess = false;
            }
            return bSuccess;
        }
    }

    // Log Delegate
    public delegate void DisplayMsgHandler(string msg);
}
