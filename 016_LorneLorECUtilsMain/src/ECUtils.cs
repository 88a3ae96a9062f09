/*
 * Exposes a dual COM interface whose implementation, ECUtils, combines several helpers: console
 * text coloring, log-file and debug output, a background Yes/No message box, discovery of local IP
 * addresses, XML read and write helpers that work on strings, and a remote-control link. ECUtils
 * holds the shared state: a console handle, a log writer, message-box fields that a worker thread
 * writes and the caller polls, and one RemoteControl instance created in the constructor.
 * RemoteControl opens a serial port when the remote address contains "COM" and a TCP connection
 * otherwise. It then sends text commands and polls for replies, returning numeric codes where 0
 * means success and 24 means timeout. Callers start a session, may read the connect
 * acknowledgement, then alternate send and acknowledge calls, and end the session to release the
 * port or socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using LorneLor.CommonLib.General;
using System.IO;
using System.Runtime.InteropServices;
using System.Management;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using System.Text;

namespace LorneLor.ECUtilsMain
{
    /// <summary>
    /// The fixed GUID, dual interface type and DispIds define the slots that COM clients bind to,
    /// whether by dispatch or vtable. Renumbering or reordering the entries changes which method an
    /// existing client reaches.
    /// </summary>
    [Guid("50CC6140-2BEC-4b15-9DC0-BE973BBDB850")]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRenbetixECUtils
    {
        /// <summary>
        /// Resets the console color and drops the handle. It always returns 0.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        int ConsoleEnd();

        [System.Runtime.InteropServices.DispId(2)]
        bool ConsoleChangeColor();

        [System.Runtime.InteropServices.DispId(3)]
        bool ConsoleRestoreColor();

        /// <summary>
        /// Opens the log file only if none is open yet, then writes a header line.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        void LogOpen(String strName);

        [System.Runtime.InteropServices.DispId(5)]
        void LogClose();

        /// <summary>
        /// Writes to debug output at every level. Writes to the file only when a log is open and
        /// the level does not exceed the logging level.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        void LogWrite(int level, String str);

        /// <summary>
        /// An err of 0 logs a success line. Any other value logs a failure line followed by strErr.
        /// The raw data is logged at level 3 in both cases.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        void DisplayErr(uint err, String strErr, String strFnctionName, String strParam1 , String strParam2 , String strRawData);

        [System.Runtime.InteropServices.DispId(8)]
        void GetLocalIPAddresses(out String strLocalIPAddresses);

        /// <summary>
        /// Returns true only when an element text or attribute value was found; strOutString holds
        /// that value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        bool ReadFromXML(String pstrData, int iElementSkipCount, String strSearchElement, String strSearchAttribute, out String strOutString);

        /// <summary>
        /// pstrData is replaced by the reserialized document after the element or attribute is set
        /// or added.
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        void WriteToXML(ref String pstrData, int iElementSkipCount, String strSearchParent, String strSearchElement, String strSearchAttribute, String strInString);

        /// <summary>
        /// Reads the whole file as text without parsing it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        bool   ReadFromXMLFile( String strFileName, out String strOutString);        

        /// <summary>
        /// Returns false while a previously shown box is still tracked as open.
        /// </summary>
        [System.Runtime.InteropServices.DispId(12)]
        bool ShowMyMsgBox(String pstrMsg, String pstrCaption);

        [System.Runtime.InteropServices.DispId(13)]
        bool KillMyMsgBox();

        /// <summary>
        /// Returns 1 for Yes, 2 for No and 0 when no answer is pending. A nonzero answer is cleared
        /// once it has been read.
        /// </summary>
        [System.Runtime.InteropServices.DispId(14)]
        int MyMsgBoxYesNo();

        [System.Runtime.InteropServices.DispId(15)] 
        void DbgEnable(bool flag, int iLevel);

        [System.Runtime.InteropServices.DispId(16)]
        void DbgWrite(int iLevel, String strMsg);

        //----------------------------------------------------
        // Methods for controlling the system remotely
        //----------------------------------------------------
        [System.Runtime.InteropServices.DispId(17)] 
        uint RemoteControlStart(String localIPAddress, String remoteAddress, int remotePortNumber);

        [System.Runtime.InteropServices.DispId(18)]
        void RemoteControlEnd();

        /// <summary>
        /// Waits for the device's first response after connecting. The timeout is in seconds.
        /// </summary>
        [System.Runtime.InteropServices.DispId(19)]
        uint RemoteControlConnectGetAck(uint timeout, out String s);

        /// <summary>
        /// Returns 0 on success or when there is nothing to send, 1 when the stream is not
        /// writable, 2 on an exception and 3 when no session is open.
        /// </summary>
        [System.Runtime.InteropServices.DispId(20)]
        uint RemoteControlSendCommand(String strDbg, String sCommand);

        /// <summary>
        /// Besides the usual codes, a reply containing "!!" is turned into a nonzero code.
        /// </summary>
        [System.Runtime.InteropServices.DispId(21)] 
        uint RemoteControlCommandAck(uint timeout, out String s);

    };

    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM clients reach this class only
    /// through IRenbetixECUtils.
    /// </summary>
    [Guid("4FECDA64-192E-45ee-B48F-CCB3903F7376")]
    [System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
    public sealed class ECUtils : IRenbetixECUtils
    {
        #region IntPtr to control console coloring
        /// <summary>
        /// Console handle used by the coloring methods. The constructor and ConsoleEnd set it to
        /// zero, and while it is zero those methods skip the native call and report true.
        /// </summary>
        IntPtr hConsole;
        /// <summary>
        /// The single RemoteControl owned by this object. Every RemoteControl* method forwards to
        /// it, so all of those calls share one serial or TCP session.
        /// </summary>
        RemoteControl oRemoteControl;

        /// <summary>
        /// SetLastError = true lets Marshal.GetLastWin32Error report why a call that returned false
        /// failed.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "SetConsoleTextAttribute",
            SetLastError = true)]
        static extern bool SetConsoleTextAttribute(
            IntPtr hConsoleOutput,
            CharacterAttributes wAttributes);

        // Constants
        enum CharacterAttributes
        {
            /// <summary>
            /// The attributes are bit flags that are combined with |. White is 7 because it is blue
            /// 1 | green 2 | red 4.
            /// </summary>
            FOREGROUND_WHITE = 7,
            FOREGROUND_BLUE = 1,
            FOREGROUND_GREEN = 2,
            FOREGROUND_RED = 4,
            FOREGROUND_INTENSITY = 8,
            BACKGROUND_BLUE = 16,
            BACKGROUND_GREEN = 32,
            BACKGROUND_RED = 64,
            BACKGROUND_INTENSITY = 128,
            COMMON_LVB_LEADING_BYTE = 256,
            COMMON_LVB_TRAILING_BYTE = 512,
            COMMON_LVB_GRID_HORIZONTAL = 1024,
            COMMON_LVB_GRID_LVERTICAL = 2048,
            COMMON_LVB_GRID_RVERTICAL = 4096,
            COMMON_LVB_REVERSE_VIDEO = 16384,
            COMMON_LVB_UNDERSCORE = 32768
        };


        /// Changing the color of text in a console window
        [DllImport("kernel32.dll")]
        static extern IntPtr GetStdHandle(int nStdHandle);
        #endregion

        #region Write Log
        /// <summary>
        /// Null means no log file is open. LogOpen creates the writer, LogClose closes it and sets
        /// it back to null, and LogWrite skips file output while it is null.
        /// </summary>
        StreamWriter m_oLog;
        #endregion

        #region Show Alert Message Box

        /// <summary>
        /// Window message id sent by KillMyMsgBox to close the message box window.
        /// </summary>
        const int WM_CLOSE = 0x0010;

        /// <summary>
        /// Worker thread that shows the box. It doubles as the busy flag: it is non-null while a
        /// box is considered open, and it is cleared by the thread itself when the user answers or
        /// by KillMyMsgBox.
        /// </summary>
        Thread hMyMsgBox;
        String strMsg;
        String strCaption;
        /// <summary>
        /// Answer shared between the worker thread and the caller: 0 means no answer, 1 means Yes
        /// and 2 means No.
        /// </summary>
        int iMyMsgBoxYesNo;

        /// <summary>
        /// The Unicode entry point is bound explicitly so that captions are matched as UTF-16 text.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowW", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wp, IntPtr lp);
        #endregion

        #region Ethernet IP Addresses
        #endregion

        public ECUtils()
        {
            hConsole = new IntPtr(0);
            oRemoteControl = new RemoteControl();
        }

        #region Text Coloring for console output Text
        /// <summary>
        /// Restores white text before dropping the handle. After this, the coloring methods do
        /// nothing and return true.
        /// </summary>
        public int ConsoleEnd()
        {
            if (IntPtr.Zero != hConsole)
            {
                SetConsoleTextAttribute(hConsole, CharacterAttributes.FOREGROUND_WHITE);
                hConsole = IntPtr.Zero;
            }
            return 0;
        }

        /// <summary>
        /// Returns true when no handle is held. Otherwise it returns the result of the native call.
        /// </summary>
        public bool ConsoleChangeColor()
        {
            bool retVal = true;
            if (IntPtr.Zero != hConsole)
            {
                // Red 4 | intensity 8 gives attribute 12, which is bright red text.
                retVal =  SetConsoleTextAttribute(hConsole, (CharacterAttributes)(CharacterAttributes.FOREGROUND_RED | CharacterAttributes.FOREGROUND_INTENSITY));
            }
            return retVal;
        }

        public bool ConsoleRestoreColor()
        {
            bool retVal = true;
            if (IntPtr.Zero != hConsole)
            {
                retVal = SetConsoleTextAttribute(hConsole, CharacterAttributes.FOREGROUND_WHITE);
            }
            return retVal;
        }
        #endregion

        #region Methods for writing to a Log file
        /// strName - Log file name
        public void LogOpen(String strName)
        {
            // Only the first call opens a file, and the false argument truncates any existing
            // content. A later call with a different name keeps writing to the file opened first.
            if (m_oLog == null)
            {
                m_oLog = new System.IO.StreamWriter(strName, false);
                // AutoFlush pushes each line to disk immediately, so the log survives even if
                // LogClose is never reached.
                m_oLog.AutoFlush = true;
            }
            // The header is written on every call, so opening twice writes it twice into the same
            // file.
            m_oLog.WriteLine("SMC Firmware Loader log file.");
        }

        /// <summary>
        /// Because the writer is set back to null, calling LogClose again does nothing.
        /// </summary>
        public void LogClose()
        {
            if (m_oLog != null)
            {
                m_oLog.Flush();
                m_oLog.Close();
                m_oLog = null;
            }
        }

        /// <summary>
        /// Write common information to log file
        /// </summary>
        /// <param name="level">output data level, upper than  LogLevel member, not output </param>
        /// <param name="str">[I] output string</param>
        public void LogWrite(int level, String str)
        {
            // Every message goes to debug output with a newline added, whatever its level. For
            // example, level 3 with LoggingLevel 2 reaches DbgWrite but not the file.
            DbgWrite(level, str + "\n" );
            if( (m_oLog != null) && (level <= Logging.Instance.LoggingLevel))
                m_oLog.WriteLine(str); 
        }
        #endregion

        #region Display a Meaage Box that has Yes/No buttons
        /// <summary>
        /// Runs on the worker thread, and MessageBox.Show blocks that thread until the box closes.
        /// Button2 as the default preselects No.
        /// </summary>
        private void MyMsgBoxThread()
        {
            DialogResult dlgR = MessageBox.Show(null, strMsg, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            // Any result other than Yes or No leaves the answer at 0, the value ShowMyMsgBox set.
            if (DialogResult.Yes == dlgR)
            {
                // User clicked the Yes button
                iMyMsgBoxYesNo = 1;
            }
            else if (DialogResult.No == dlgR)
            {
                // User clicked the No button
                iMyMsgBoxYesNo = 2;
            }
            // Clearing the thread reference lets ShowMyMsgBox start another box.
            hMyMsgBox = null;
        }
        #endregion

        #region Display a Meaage Box that has Yes/No buttons

        /// <summary>
        /// Display a MessageBox
        /// </summary>
        /// <returns> return due to process </returns>
        public bool ShowMyMsgBox(String pstrMsg, String pstrCaption)
        {
            // Only one box can be shown at a time. A second call while one is tracked returns
            // false and changes nothing.
            if (hMyMsgBox == null)
            {
                // These fields are copied before the thread starts because the thread reads them
                // when it calls MessageBox.Show.
                strMsg = pstrMsg;
                strCaption = pstrCaption;
                // The answer is reset before the thread starts so that a stale answer from an
                // earlier box is never returned.
                iMyMsgBoxYesNo = 0;         // None selcted =0


                hMyMsgBox = new Thread(new ThreadStart(this.MyMsgBoxThread));
                // A background thread does not keep the process alive if the box is still open at
                // exit.
                hMyMsgBox.IsBackground = true; //close background threadin close time
                hMyMsgBox.Start();  //Start thread
                return(true);
            }
            return (false);
        }

        /// <summary>
        /// Kill a MessageBox
        /// </summary>
        /// <returns>window exists or not</returns>
        public bool KillMyMsgBox()
        {
            // The window is located by the caption stored in ShowMyMsgBox. The method returns
            // false when no box is tracked or when no window with that caption is found.
            if (hMyMsgBox != null)
            {
                IntPtr winHandle = FindWindow(null, strCaption);
                if (IntPtr.Zero != winHandle)
                {
                    // No lParam and wParam is needed
                    SendMessage(winHandle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                    // Clears the answer and the busy flag at once, so a new box can be shown right
                    // away without waiting for the worker thread.
                    iMyMsgBoxYesNo = 0;         // None selcted =0
                    hMyMsgBox = null;
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Get return button of MessageBox
        /// </summary>
        /// <returns>Return Value: If 1 is returned, "Yes" input if 2 "No" input</returns>
        public int MyMsgBoxYesNo()
        {
            // Read-and-clear: a Yes or No is reported to exactly one call, and later polls return
            // 0 until a new answer arrives.
            int flag = iMyMsgBoxYesNo;
            if (flag != 0)
                iMyMsgBoxYesNo = 0;
            return flag;
        }

        #endregion

        #region Display Errors
        public void DisplayErr(uint err, String strErr, String strFnctionName, String strParam1, String strParam2, String strRawData)
        {
            // For example, DisplayErr(5, "bad", "Open", "a", "b", raw) logs "\nOpen( a, b ) FAILED
            // err= 5", then "bad", then raw at level 3.
            if (0 == err)
            {
                // strFnctionName, strParam1 and strParam2 must be non-null because ToString is
                // called on each of them.
                LogWrite(0, "\n" + strFnctionName.ToString() + "( " + strParam1.ToString() + ", " + strParam2.ToString() + " )  SUCCESS");
            }
            else
            {
                LogWrite(0, "\n" + strFnctionName.ToString() + "( " + strParam1.ToString() + ", " + strParam2.ToString() + " ) FAILED err= " + err.ToString());
                LogWrite(0, strErr);
            }
            // The raw data uses level 3, so it reaches the file only when LoggingLevel is 3 or
            // higher.
            LogWrite(3, strRawData);
        }
        #endregion

        #region Debugging
        public void DbgEnable(bool flag, int iLevel)
        {
            // The console flag is applied every time, whether it enables or disables console
            // output.
            Logging.Instance.LogConsole = flag;
            // The level is only ever raised. With LoggingLevel 4, DbgEnable(true, 2) leaves it at
            // 4, while DbgEnable(true, 6) raises it to 6.
            if (Logging.Instance.LoggingLevel <= iLevel)
                Logging.Instance.LoggingLevel = iLevel;
        }

        public void DbgWrite(int iLevel, String strMsg)
        {
            // Goes straight to the shared Logging singleton, with no check of the file log.
            Logging.Instance.Log(iLevel, strMsg);
        }
        #endregion

        #region Support for displaying the Local Ethernet IP Address

        /// <summary>
        /// Gets the IP Addresses of every IP enabled Network Interface Card whose address is shorter than 16 characters
        /// Returns a string containing the acquired addresses.
        /// </summary>
        public void GetLocalIPAddresses( out String strLocalIPAddresses)
        {
            // This default stays in place if the query returns no adapter address short enough to
            // qualify.
            strLocalIPAddresses = "0.0.0.0";

            bool bFirstAddr = true;
            try
            {
                // WMI query that returns one configuration object for each adapter that has IP
                // enabled.
                ManagementObjectSearcher p_oMOS = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
                ManagementObjectCollection p_oMOC = p_oMOS.Get();

                LogWrite(0, "Searching for Local IP addresses\r\n");
                foreach (ManagementObject mo in p_oMOC)
                {
                    // Logs one dot per adapter as a progress marker.
                    LogWrite(0, ".");
                    if (mo["IPAddress"] != null)
                    {
                        // The IPAddress property is a string array that can hold both IPv4 and
                        // IPv6 addresses for the adapter.
                        String[] p_oIPAddrs = (String[])mo["IPAddress"];
                        for (int ii = 0; ii < p_oIPAddrs.Length; ii++)
                        {
                            LogWrite(0,  " " + ii.ToString() + "= " + p_oIPAddrs[ii].ToString());
                            // Only show network cards whose IP address is less than 16 characters in length
                            if (p_oIPAddrs[ii].Length < 16)
                            {
                                if (bFirstAddr)
                                {
                                    bFirstAddr = false;
                                    strLocalIPAddresses = p_oIPAddrs[ii];
                                }
                                else if (!strLocalIPAddresses.Contains(p_oIPAddrs[ii]))
                                {
                                    strLocalIPAddresses += "," + p_oIPAddrs[ii];
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // The exception is rethrown after logging, so the caller still sees the failure.
                LogWrite(0, "ERROR: Searching for Local IP addresses " + e.Message + "\r\n");
                throw;
            }
        }
        #endregion

        #region Read from XML and Write To XML
        /// <summary>
        /// Returns the raw file text in strOutString, or an empty string and false after logging
        /// the exception message.
        /// </summary>
        public bool ReadFromXMLFile(String strFileName, out String strOutString)
        {
            strOutString = "";
            try
            {
                StreamReader poData = new System.IO.StreamReader(strFileName);
                strOutString = poData.ReadToEnd();
                poData.Close();
            }
            catch (Exception e)
            {
                LogWrite(0, e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses from the reader's current position and closes the XmlTextReader when done.
        /// </summary>
        public bool ReadFromXML(StreamReader poData, int iElementSkipCount, String strSearchElement, String strSearchAttribute, out String strOutString)
        {
            // Read opend are assumed to be started at the begining of the stream

            strOutString = "";
            XmlTextReader xmlRead = new XmlTextReader(poData);
            // With a null XmlResolver, external DTDs and entities referenced by the document are
            // not fetched.
            xmlRead.XmlResolver = null;

            bool bResult = ReadFromXML(xmlRead, iElementSkipCount, strSearchElement, strSearchAttribute, out strOutString);
            xmlRead.Close();
            return bResult;
        }


        /// <summary>
        /// An empty string returns false without parsing. pstrData must be non-null because its
        /// Length is read.
        /// </summary>
        public bool ReadFromXML(String pstrData, int iElementSkipCount, String strSearchElement, String strSearchAttribute, out String strOutString)
        {
            strOutString = "";
            if (pstrData.Length == 0)
                return false;

            StringReader oStream = new StringReader(pstrData);
            XmlTextReader xmlRead = new XmlTextReader(oStream);
            xmlRead.XmlResolver = null;

            bool bResult = ReadFromXML(xmlRead, iElementSkipCount, strSearchElement, strSearchAttribute, out strOutString);
            xmlRead.Close();
            oStream.Close();
            return bResult;
        }

        /// <summary>
        /// Shared scanner for both public overloads. It walks the nodes in document order and
        /// counts start tags named strSearchElement, skipping the first iElementSkipCount matches.
        /// With skip 1 and &lt;a&gt;x&lt;/a&gt;&lt;a&gt;y&lt;/a&gt; it returns "y". When an
        /// attribute is named, its value is returned, or false if the attribute is absent.
        /// Otherwise it returns the text of the first text node after the match.
        /// </summary>
        bool ReadFromXML(XmlTextReader pxmlRead, int iElementSkipCount, String strSearchElement, String strSearchAttribute, out String strOutString)
        {
           

            // True means keep scanning. Each stop condition sets it to false, and the loop ends
            // after the Read at the bottom of the loop.
            bool done = true;
            bool bElementFind = false;
            bool bDataFound = false;
            int iElementCount = 0;
            strOutString = "";

            while (done)
            {
                switch (pxmlRead.NodeType)
                {
                    case XmlNodeType.Element:
                        if (pxmlRead.Name == strSearchElement)
                        {
                            // The post-increment compares before counting, so a skip count of 0
                            // selects the first match and a skip count of 2 selects the third.
                            if (iElementCount++ >= iElementSkipCount)
                            {
                                // Find the Element
                                bElementFind = true;

                                // Find the attribute
                                if (strSearchAttribute != null && "" != strSearchAttribute)
                                {
                                    // Find the Attribute
                                    int count = pxmlRead.AttributeCount;
                                    // MoveToAttribute positions the reader on the attribute so
                                    // that ReadAttributeValue can walk its value nodes.
                                    if (count != 0 && pxmlRead.MoveToAttribute(strSearchAttribute))
                                    {
                                        // Read attribute value
                                        done = false;
                                        // The loop walks the attribute's value nodes and keeps the
                                        // last one. A plain value yields a single text node.
                                        while (pxmlRead.ReadAttributeValue())
                                        {
                                            strOutString = pxmlRead.Value;
                                            bDataFound = true;
                                        }
                                    }
                                    else
                                    {
                                        // If we did not find our attribute, just return without updating anything.
                                        done = false;
                                    }
                                }
                                // Check if this is an empty element
                                if (pxmlRead.IsEmptyElement)
                                {
                                    // An empty element such as <a/> has no text and no end tag, so
                                    // scanning stops here. The result is the attribute value if
                                    // one was read, otherwise false.
                                    done = false;
                                }

                            }
                        }
                        break;

                    case XmlNodeType.Text:
                        // Text is captured only after the target start tag has been matched. The
                        // first text node that follows is taken, even if it belongs to a nested
                        // child.
                        if (bElementFind)
                        {
                            done = false;
                            strOutString = pxmlRead.Value;
                            bDataFound = true;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // Reaching the matched element's end tag without any text, as in <a></a>,
                        // stops the scan with false.
                        if (pxmlRead.Name == strSearchElement)
                        {
                            if (bElementFind)
                            {
                                done = false;
                            }
                        }
                        break;


                    // No Data
                    case XmlNodeType.EndEntity:
                    case XmlNodeType.XmlDeclaration:

                    // Should not get here
                    default:
                        break;

                }
                // The read comes at the end of the loop, so the first pass looks at the reader's
                // initial node. The loop also ends when the input is exhausted.
                if (!pxmlRead.Read())
                    break;

            }
            return bDataFound;
        }

        #region WriteToXML
        /// <summary>
        /// WriteToXML data into the file bu using the stream reader
        /// </summary>
        /// <param name="poData">data stream reader</param>
        /// <param name="iElementSkipCount">match the number of element queried</param>
        /// <param name="strSearchParent">InSert highest hirerachy element</param>
        /// <param name="strSearchElement">Node of node of the element</param>
        /// <param name="strSearchAttribute">Attribute of the node of the element</param>
        /// <param name="strInString">stream of content</param>
        public void WriteToXML(StreamReader poData,
                                int iElementSkipCount,
                                String strSearchParent,
                                String strSearchElement,
                                String strSearchAttribute,
                                String strInString)
        {
            // Loads the document from the reader and applies the change in memory through the
            // XmlDocument overload.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            // Load the XmlDocument with the XML.
            xmlDoc.Load(poData);

            WriteToXML(xmlDoc, iElementSkipCount,
                                strSearchParent,
                                strSearchElement,
                                strSearchAttribute,
                                strInString);
        }

        /// <summary>
        /// WriteToXML the data in the file by using the stream string
        /// </summary>
        /// <param name="pstrData">The data of the stream.</param>
        /// <param name="iElementSkipCount">match the number of element queried</param>
        /// <param name="strSearchParent">InSert highest hirerachy element</param>
        /// <param name="strSearchElement">Node of node of the element</param>
        /// <param name="strSearchAttribute">Attribute of the node of the element</param>
        /// <param name="strInString">stream of content</param>
        public void WriteToXML(ref String  pstrData,
                                int iElementSkipCount,
                                String strSearchParent,
                                String strSearchElement,
                                String strSearchAttribute,
                                String strInString)
        {
            // Empty input is returned unchanged, with no parsing. pstrData must be non-null.
            if (pstrData.Length == 0)
                return ;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            // Load the XmlDocument with the XML.
            xmlDoc.Load(new StringReader(pstrData));

            WriteToXML(xmlDoc, iElementSkipCount,
                                strSearchParent,
                                strSearchElement,
                                strSearchAttribute,
                                strInString);

            // Saving to a StringWriter produces a declaration labelled utf-16, because that is the
            // writer's encoding.
            TextWriter oStream = new StringWriter();
            xmlDoc.Save(oStream);
            pstrData = oStream.ToString();

            // Relabels the declaration as utf-8. Replace rewrites every "utf-16" substring in the
            // text, not just the one in the declaration.
            pstrData = pstrData.Replace("utf-16", "utf-8");
        }


        /// <summary>
        /// WriteToXML the data in the file by using the stream string
        /// </summary>
        /// <param name="xmlDoc">file name</param>
        /// <param name="iElementSkipCount">match the number of element queried</param>
        /// <param name="strSearchParent">InSert highest hirerachy element</param>
        /// <param name="strSearchElement">Node of node of the element</param>
        /// <param name="strSearchAttribute">Attribute of the node of the element</param>
        /// <param name="strInString">stream of content</param>
        public void WriteToXML(XmlDocument xmlDoc,
                                int iElementSkipCount,
                                String strSearchParent,
                                String strSearchElement,
                                String strSearchAttribute,
                                String strInString)
        {
            // Decides in this order. If a named parent is absent, the parent is created and the
            // add path runs. Otherwise the existing matches are searched, and either the element
            // text or the attribute is set in place. Failing that, the loop below adds an element,
            // an attribute, or both.
            XmlNodeList parentXNL = null;
            XmlNodeList elementXNL = null;
            bool bParentMissing = false;
            bool bAddElement = true;

            // New elements go under the document root unless a matching parent is found later.
            XmlNode pnode = xmlDoc.DocumentElement;

            // Logged at level 4, so the file shows it only at high logging levels.
            LogWrite(4, "WriteToXML() Set Element_" + iElementSkipCount.ToString() + " of <" + strSearchElement + "> to " + strInString);

            // Check whether the parent element exists
            if ("" != strSearchParent)
            {
                // GetElementsByTagName searches the whole document, not just the root's children.
                parentXNL = xmlDoc.GetElementsByTagName(strSearchParent);
                if (parentXNL.Count == 0)
                    bParentMissing = true;
            }

            if (bParentMissing)
            {
                // Add parent element in Case where parent does not exist
                XmlElement parent = xmlDoc.CreateElement(strSearchParent);
                // The new parent is empty, so the search is skipped and the add loop below runs
                // with bAddElement still true.
                pnode.AppendChild(parent);
            }
            else
            {
                // Modify an existing element or attribute
                elementXNL = xmlDoc.GetElementsByTagName(strSearchElement);
                // iElementSkipCount is an index into all matching elements, and an index whose
                // parent has the wrong name is skipped by moving to the next one. For matches [x
                // under P, y under Q, z under P] with skip 1 and parent P, index 1 is skipped and
                // z is modified.
                while (iElementSkipCount < elementXNL.Count)
                {
                    if ("" != strSearchParent && elementXNL.Item(iElementSkipCount).ParentNode.Name != strSearchParent)
                    {
                        iElementSkipCount++;
                    }
                    else if ( strSearchAttribute == null )
                    {
                        // Modify Element Node
                        if (elementXNL != null)
                        {
                            // Setting InnerText replaces all of the element's children with a
                            // single text node.
                            elementXNL.Item(iElementSkipCount).InnerText = strInString;
                            return;
                        }
                        LogWrite(0, "Has No Element<" + strSearchElement.ToString() + "> ");
                        return;
                    }
                    else if ( elementXNL.Item(iElementSkipCount) != null &&
                              elementXNL.Item(iElementSkipCount).Attributes != null &&
                              elementXNL.Item(iElementSkipCount).Attributes[strSearchAttribute] != null )
                    {
                        // Modify Attribute
                        elementXNL.Item(iElementSkipCount).Attributes[strSearchAttribute].Value = strInString;
                        return;
                    }
                    else
                    {
                        // The element exists but has no such attribute, add it below
                        bAddElement = false;
                        break;
                    }
                }
            }

            // In element mode the loop adds one element and returns. In attribute mode it looks up
            // the target index, and if that index still does not exist it repeats and adds another
            // element. With no parent filter, one existing match and skip 2, the first pass makes
            // 2 matches and the second makes 3, and index 2 receives the attribute.
            while (true)
            {
                // Now Add Elements
                if (bAddElement)
                {
                    // When a matching parent exists, the new element goes under the first one.
                    // Otherwise it stays under the current pnode.
                    parentXNL = xmlDoc.GetElementsByTagName(strSearchParent);
                    if( parentXNL.Count > 0)
                        pnode = parentXNL.Item(0);

                    // Insert another node
                    XmlElement xmlElement = xmlDoc.CreateElement(strSearchElement);
                    // In attribute mode the new element is created empty, and the attribute is
                    // attached further down.
                    if( strSearchAttribute == null )
                        xmlElement.InnerText = strInString;
                    pnode.AppendChild(xmlElement);
                }
                // bAddElement is reset so that every later pass of the loop creates an element.
                bAddElement = true;

                // Insert an atrribute if needed
                if (strSearchAttribute == null)
                    return;

                // The list is fetched again so that it includes the element just appended.
                elementXNL = xmlDoc.GetElementsByTagName(strSearchElement);
                bool bElementFound = iElementSkipCount < elementXNL.Count;
                // Applies the same parent filter as the modify path, advancing the index past
                // matches whose parent has the wrong name.
                while (bElementFound && "" != strSearchParent && elementXNL.Item(iElementSkipCount).ParentNode.Name != strSearchParent)
                {
                    iElementSkipCount++;

                    if (iElementSkipCount >= elementXNL.Count)
                    {
                        bElementFound = false;
                        break;
                    }
                }

                if (bElementFound)
                {
                    // Create an attribute    
                    XmlAttribute attr = xmlDoc.CreateAttribute(strSearchAttribute);
                    // Setting an attribute's InnerText sets its value.
                    attr.InnerText = strInString;
                    // Append the attribute to the Element node
                    elementXNL.Item(iElementSkipCount).Attributes.Append(attr);
                    return;
                }
            }
        }
        #endregion
        #endregion

        #region Now for the remote control functions
        /// <summary>
        /// RemoteControlStart()
        /// </summary>
        /// <returns>success </returns>
        public uint RemoteControlStart(String localIPAddress, String remoteAddress, int remotePortNumber )
        {
            // Returns the session's code unchanged: 0, 2 or 10.
            return oRemoteControl.StartRemoteSession(localIPAddress, remoteAddress, remotePortNumber);
        }

        /// <summary>
        /// Close the TCP port channel to SMC
        /// </summary>
        public void RemoteControlEnd()
        {
            // Closes the serial port or the TCP stream and client, whichever are open.
            oRemoteControl.EndRemoteSession();
        }

        /// <summary>
        /// RemoteControlConnectGetAck()
        /// </summary>
        /// <returns>success </returns>
        public uint RemoteControlConnectGetAck(uint timeout, out String s)
        {
            // Forwards the timeout, in seconds, and returns the received text in s.
            return oRemoteControl.ReceiveConnectAck( timeout, out s );
        }


        // this function is used to send out the full packet
        // that includes label for dbg and sending out the command
        /// <summary>
        /// RemoteControlSendCommand()
        /// </summary>
        /// <returns>an error code or SUCCESS.</returns>
        public uint RemoteControlSendCommand( String strDbg, String sCommand)
        {
            // strDbg only prefixes the logged line and is not sent.
            return oRemoteControl.SendCommand(strDbg, sCommand);
        }

        public uint RemoteControlCommandAck(uint timeout, out String s)
        {
            // Returns the last non-empty reply line in s, plus a status code.
            return oRemoteControl.ReceiveAck(timeout, out s);
        }

        #endregion
    }



    // Creates a TCP Client or a Serial Port connection to Communiate With A Remote Instrument
    // Provides Member Functions For:
    //		Connecting To A Remote Instrument  
    //		Sending And Receive Data From A Remote Instrument
    /// <summary>
    /// This class is used to wrap the TCP port communication to SMC
    /// </summary>
    /// 
    class RemoteControl
    {
        # region Data Members
        /// <summary>
        /// TCP client, which is null when there is no TCP session. Both this and tcpDataStream must
        /// be set for TCP send and receive to proceed.
        /// </summary>
        public TcpClient		tcpDataChannel = null;

		/// <summary>
		/// Stream taken from the connected client and used for every TCP read and write.
		/// </summary>
		private NetworkStream	tcpDataStream = null;
		/// <summary>
		/// Fallback server used when StartRemoteSession receives an empty address.
		/// </summary>
		private String			remoteIPAddress = "";
		/// <summary>
		/// Fallback port used when StartRemoteSession receives a port of 0 or less.
		/// </summary>
		private int				remoteIPPort = 0;
        /// <summary>
        /// A non-null port means serial mode. The send and receive methods check it first, so
        /// serial takes precedence over TCP.
        /// </summary>
        private System.IO.Ports.SerialPort _serialPort;
        /// <summary>
        /// Set after the port opens and cleared in EndRemoteSession.
        /// </summary>
        public bool bSerialPortOpen = false;
		#endregion

		#region Public API Functions
        /// <summary>
        /// Gets TCP/IP server address where the client will connect to. 
        /// </summary>
        /// <returns>RemoteIPAddress</returns>
        public String RemoteIPAddress
		{
			get { return remoteIPAddress; }
			set { remoteIPAddress = value; }
		}

        /// <summary>
        /// Gets the TCP/IP server port  where the client will connect to. 
        /// </summary>
        /// <returns>RemoteIPPort</returns>
        public int RemoteIPPort
		{
			get { return remoteIPPort; }
			set { remoteIPPort = value; }
		}

        /// <summary>
        /// Routes output through the shared Logging singleton.
        /// </summary>
        private void DbgWrite(int iLevel, String strMsg)
        {
            Logging.Instance.Log(iLevel, strMsg);
            return;
        }


        /// <summary>
        /// Close the TCP port channel
        /// </summary>
        public void EndRemoteSession()
        {
            // Also serves as cleanup after a failed start. Every handle is set back to null, so a
            // repeated call finds nothing to close.
            if (_serialPort != null)
            {
                DbgWrite(0, "\n\nRemotely disconnecting with SMC via SerialPort: " + _serialPort.PortName + "\n");
                _serialPort.Close();
                _serialPort = null;
                bSerialPortOpen = false;
            }

            if (tcpDataStream != null)
            {
                tcpDataStream.Close();
                tcpDataStream = null;
                DbgWrite(0, "\n\nRemotely disconnecting with SMC via TCP/IP \n");
            }
            if (tcpDataChannel != null)
            {
                tcpDataChannel.Close();
                tcpDataChannel = null;
            }
            return ;
        }


        /// <summary>
        /// Open the connection to SMC via TCP port 
        /// </summary>
        /// <returns>communication result</returns>
        public uint StartRemoteSession(String localIPAddress, String remoteAddress, int remotePortNumber)
		{
			// Any remote address containing "COM" selects serial mode, and anything else is
			// treated as a TCP host. Returns 0 on success, 2 on a serial failure and 10 on a TCP
			// failure.
			String server;
			int port;

            // Test Serial Port
            if (remoteAddress.Contains("COM"))
            {
                try
                {
                    if (_serialPort == null)
                    {
                        // Create a new SerialPort object with default settings.
                        _serialPort = new System.IO.Ports.SerialPort();
                        _serialPort.PortName = remoteAddress;
                        _serialPort.BaudRate = 38400;
                        _serialPort.Parity = System.IO.Ports.Parity.None;
                        _serialPort.DataBits = 8;
                        _serialPort.StopBits = System.IO.Ports.StopBits.One;
                        _serialPort.Handshake = System.IO.Ports.Handshake.None;
                        // Set the read/write timeouts
                        _serialPort.ReadTimeout = 500;
                        _serialPort.WriteTimeout = 500;
                        // Open throws if the port name is unknown or the port cannot be opened.
                        // The catch below cleans up and returns 2.
                        _serialPort.Open();
                        bSerialPortOpen = true;
                        DbgWrite(0, "\n\nRemotely connecting to SMC via SerialPort: " + remoteAddress + "\n" );
                         return 0;
                    }
                }
                catch (Exception e)
                {
                    DbgWrite(0, "ERROR in RemoteAPI Opening SerialPort: " + e.Message );
                    EndRemoteSession();
                    return 2;
                }
            }

            // Assign the appropriate server address and port
            server = remoteAddress.Length > 0 ? remoteAddress : RemoteIPAddress;
            // An empty address or a port of 0 or less falls back to the properties, so ("", 0)
            // uses RemoteIPAddress and RemoteIPPort.
            port = remotePortNumber > 0 ? remotePortNumber : RemoteIPPort;


            // Attempt to Create and Connect the TCP/IP Client to the Remote Server
            DbgWrite(0, "\n\nRemotely Connecting to SMC via TCP/IP: " + remoteAddress + "\n" );

            // An existing client is reused, and only a missing client is created and connected.
            if (tcpDataChannel == null)
            {
                try
                {
                    // Create a New Client and Connect to a Server
                    IPEndPoint local;
                    if (localIPAddress == "0.0.0.0" || localIPAddress == "")
                    {
                        local = new IPEndPoint(IPAddress.Any, 0);
                    }
                    else
                    {
                        // IPAddress.Parse throws on malformed text. That failure ends in the catch
                        // below and returns 10.
                        local = new IPEndPoint(IPAddress.Parse(localIPAddress), 0);
                    }

                    
                    tcpDataChannel = new TcpClient(local);
                    tcpDataChannel.Connect(server, port);
                    // LingerOption(false, 1) disables lingering, so Close returns without waiting
                    // for unsent data. The 1-second value applies only when lingering is enabled.
                    LingerOption lingerOption = new LingerOption(false, 1);
                    tcpDataChannel.LingerState = lingerOption;
               }
                catch (Exception e)
                {
                    DbgWrite( 0, "ERROR in RemoteAPI exception Connecting to " + remoteAddress + " " + e.Message );
                    EndRemoteSession();
                    return 10;
                }
			}

            
            // Get The Network Stream Used for Reading and Writing
            if (tcpDataStream == null)
            {
                try
                {
                    // GetStream throws if the client is not connected. The failure is handled like
                    // a connect failure and returns 10.
                    tcpDataStream = tcpDataChannel.GetStream();
                }
                catch (Exception e)
                {
                    DbgWrite(0, "ERROR in RemoteAPI exception Connecting to " + remoteAddress + " " + e.Message);
                    EndRemoteSession();
                    return 10;
                }
            }
            return 0;  // SUCCESS;
        }
 
        /// <summary>
        /// Send out the command
        /// </summary>
        /// <returns>success</returns>
        public uint SendCommand(String strDbg, String sCommand)
        {
            // A null or empty command returns success and nothing is sent.
            if (sCommand == null || sCommand.Length == 0)
                return 0;  // Nothing to send

            if( _serialPort  != null )
            {
                // Newlines become carriage returns, and WriteLine then appends the port's NewLine,
                // so "AB\n" goes out as "AB\r" followed by NewLine.
                String sChgCR = sCommand.Replace("\n", "\r");
                DbgWrite(0, "\nSending: " + strDbg + sCommand );
                _serialPort.WriteLine(sChgCR);
                return (0);
            }

            // Make sure the data channel is already valid  and can write
			if (tcpDataChannel != null && tcpDataStream != null)
			{
				try
				{
					if (tcpDataStream.CanWrite)
					{
						// convert the string to a byte[] and write to the network stream
                        DbgWrite(0, "\nSending: " + strDbg + sCommand );
                        // Over TCP the UTF-8 bytes are sent as they are, with no terminator added,
                        // so the caller must include any line ending.
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(sCommand);
						tcpDataStream.Write(data, 0, data.Length);
					}
					else
					{
                        DbgWrite(0, "ERROR in RemoteAPI Access Denied" );
                        // Return codes for this path: 1 when the stream cannot write, 2 on an
                        // exception and 3 when no session exists.
                        return 1;
					}
				}
				catch(Exception e)
				{
                    DbgWrite(0, "ERROR in RemoteAPI exception Sending: " + e.Message);
                    return 2;
				}
			}
			else
			{
                DbgWrite(0, "ERROR in RemoteAPI not connected." );
                return 3;
			}
			return 0; // SUCCESS;

        }

        /// <summary>
        /// this function is used to receive the ACK for our send commands
        /// </summary>
        /// <returns>communication result</returns>
        public uint ReceiveConnectAck(uint puiTimeout, out String s)
        {
            // Holds up to 400 bytes. A longer reply is cut at 400 bytes by this single read.
            byte[] readData = new byte[400];
            long iTimeout = 0;
            s = "";


            if (_serialPort != null)
            {
                //send a CR before anything to wakeUp SMC
                _serialPort.WriteLine("\r");
                // Writes a carriage return, then waits 500 ms so that the device's reply can
                // arrive before the buffered byte count is taken.
                System.Threading.Thread.Sleep(500);

                // The timeout is in seconds and is converted to milliseconds, so 3 becomes 3000.
                _serialPort.ReadTimeout = (int)puiTimeout * 1000;
                // Only bytes already buffered at this moment are read. If none have arrived,
                // nothing is read and the method still returns 0.
                int bytesToRead = _serialPort.BytesToRead;
                int numOfBytesRead = 0;
                while (numOfBytesRead < bytesToRead)
                {
                    try
                    {
                        // Read may return fewer bytes than requested, so the offset advances by
                        // the count actually read.
                        numOfBytesRead += _serialPort.Read(readData, numOfBytesRead, bytesToRead - numOfBytesRead);
                    }
                    catch (Exception e)
                    {
                        DbgWrite(0, "ERROR in RemoteAPI SerialPort ReceiveConnectAck() exception: " + e.Message );
                        return 24; // Timeout
                    }
                     
                }
                
            }

            // Verify That Data Is Available To Be Read
            else if (tcpDataChannel != null && tcpDataStream != null)
            {
                try
                {
                    if (tcpDataStream.CanRead)
                    {
                        // Polls every 100 ms. The method gives up once the counter exceeds
                        // puiTimeout * 10, so a 2-second timeout allows 21 sleeps, about 2.1 s.
                        while (!tcpDataStream.DataAvailable)
                        {
                            System.Threading.Thread.Sleep(100);
                            if (iTimeout++ > (puiTimeout * 10))
                            {
                                DbgWrite(0, "ERROR in RemoteAPI TCP/IP ReceiveConnectAck() Timeout.");
                                return 24; // Timeout
                            }
                        }

                        // Read from the socket
                        tcpDataStream.Read(readData, 0, readData.Length);
                    }

                    else
                    {
                        // Returns 1 when the stream cannot read, 2 on an exception and 3 when no
                        // session exists. None of these codes is logged.
                        return 1;
                    }
                }
				catch (Exception e)
				{
                    DbgWrite(0, "ERROR in RemoteAPI exception: " + e.Message);
                    return 2;
				}
			}
			else
			{
				return 3;
			}

            // Turn the ASCII encoded bytes into a string
            s = System.Text.Encoding.ASCII.GetString(readData);

            // Remove NULL values and carriage return characters from the end of response
            String sResp = s;
            // Only the logged copy is trimmed. The out string s keeps the whole 400-character
            // decode, including trailing NUL characters.
            sResp = s.TrimEnd('\0', '\r');

            DbgWrite(0, "\rResponse: " + sResp + "\n");
            return 0;
        }




        /// <summary>
        /// this function is used to receive the ACK for our send commands
        /// </summary>
        /// <returns>communication result</returns>
        public uint ReceiveAck(uint puiTimeout, out String s)
		{
            // Same structure as ReceiveConnectAck, except that the serial branch polls for data
            // and the reply is reduced to its last line.
            byte[] readData = new byte[400];
            long iTimeout = 0;
            s = "";

            if (_serialPort != null)
            {
                int bytesToRead = 0;
                int numOfBytesRead = 0;

                // Waits up to puiTimeout * 10 polls of 100 ms for the first byte. With a timeout
                // of 0 the loop does not run and the check below returns 24 at once.
                while (bytesToRead == 0 && iTimeout++ < (puiTimeout * 10))
                {
                    System.Threading.Thread.Sleep(100);
                    bytesToRead = _serialPort.BytesToRead;
                }
                if (iTimeout >= (puiTimeout * 10))
                {
                    DbgWrite(0, "ERROR in RemoteAPI SerialPort Response Timeout.");
                    return 24;  //Serial Port File Error (Time-Out)						
                }
                // The remaining reads may block for up to the timeout in milliseconds.
                _serialPort.ReadTimeout = (int)puiTimeout * 1000;

                // Reads exactly the byte count seen when data first arrived. Bytes that arrive
                // later stay buffered for the next call.
                while (numOfBytesRead < bytesToRead)
                {
                    try
                    {
                        numOfBytesRead += _serialPort.Read(readData, numOfBytesRead, bytesToRead - numOfBytesRead);
                    }
                    catch( System.TimeoutException )
                    {
                        DbgWrite(0, "ERROR in RemoteAPI SerialPort Response Timeout.");
                        return 24; // Timeout
                    }
                }
            }

            // Verify That Data Is Available To Be Read
            else if (tcpDataChannel != null && tcpDataStream != null)
            {
                try
                {
                    if (tcpDataStream.CanRead)
                    {
                        // Uses the same 100 ms polling and timeout arithmetic as
                        // ReceiveConnectAck.
                        while (!tcpDataStream.DataAvailable)
                        {
                            System.Threading.Thread.Sleep(100);
                            if (iTimeout++ > (puiTimeout * 10))
                            {
                                DbgWrite(0, "ERROR in RemoteAPI TCP/IP Response Timeout.");
                                return 24; // Timeout
                            }
                        }
 
                        // Read from the socket
                        tcpDataStream.Read(readData, 0, readData.Length);
                    }
        
                    else
                    {
                        return 1;
                    }
				}
				catch (Exception e)
				{
                    DbgWrite(0, "ERROR in RemoteAPI exception: " + e.Message);
                    return 2;
				}
			}
			else
			{
                DbgWrite(0, "ERROR in RemoteAPI not connected.");
                return 3;
			}

            // Turn the ASCII encoded bytes into a string
            String r = System.Text.Encoding.ASCII.GetString(readData);

            // Remove NULL values and carriage return characters from the end of response
            String sResp = r;
            // Trailing NUL padding and carriage returns are removed before the text is split into
            // lines.
            sResp = r.TrimEnd('\0', '\r');

            // the response can contain more than one line,
            // take the last non-empty line and put it in the caller's buffer
            foreach (var line in sResp.Split('\n'))
            {
                // Each non-empty line overwrites s, so the last one wins. "OK\nDONE\r" is trimmed
                // to "OK\nDONE" and yields "DONE".
                if (line.Length > 0)
                    s = line.TrimStart('\r', '\n');
            }
            DbgWrite(0, "\rResponse: " + s + "\n");

            // A reply containing "!!" is treated as an error reported by the device and converted
            // into a return code.
            if (s.Contains("!!"))
            {
                String eStr = "ERROR Serial Port  ";
                uint retval = 0;

                // Code 209 maps to 24, the same as a local timeout. The other listed codes, and
                // any unlisted reply, map to 1, and unlisted replies log the raw line.
                switch (s)
                {
                    case "!!207\r":
                        eStr += "CannotOpenPort.";
                        retval = 1;
                        break;
                    case "!!208\r":
                        eStr += "PortNotOpen.";
                        retval = 1;
                        break;
                    case "!!209\r":
                        eStr += "Timeout.";
                        retval = 24;
                        break;
                    case "!!210\r":
                        eStr += "WrongPortNumber.";
                        retval = 1;
                        break;

                    default:
                        eStr += "code: " + s;
                        retval = 1;
                        break;
                }
                DbgWrite(0, eStr);
                return retval;
            }
            // A reply without "!!" counts as success, even when s is empty.
            return 0;
        }
 
		#endregion

    }
}
