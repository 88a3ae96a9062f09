/*
 * Provides one process-wide logger that writes messages to a log file, to the console, or both,
 * filtered by a numeric level. Each overload that takes a level returns early when it exceeds
 * LoggingLevel, and most overloads without one use a fixed default level. The formatting overloads
 * all funnel into Log(int, string), which takes a lock, trims an oversized file, opens the writer
 * on first use and writes a time and thread-id prefix. LogBytes follows the same path to dump a
 * byte range as hex rows.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace LorneLor.CommonLib.General
{
    /// <summary>
    /// Reached through Instance; the protected constructor keeps outside code from creating another
    /// instance, though a derived class still can.
    /// </summary>
    public class Logging : IDisposable
    {
        private static readonly Logging instanceLogging = new Logging();

        /// <summary>
        /// Win32 call that sets the color of later console output on the given handle; used here
        /// only to show negative-level messages in red.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetConsoleTextAttribute(IntPtr hConsoleOutput, CharacterAttributes wAttributes);

        /// <summary>
        /// With STD_OUTPUT_HANDLE (-11) this returns the handle of the process's standard output.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetStdHandle(int nStdHandle);

        /// <summary>
        /// Reports the kind of device behind a handle; FILE_TYPE_CHAR (2) means a character device
        /// such as a real console, so color is applied only when output is not redirected to a file
        /// or pipe.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetFileType(IntPtr handle);

        /// <summary>
        /// Win32 console attribute bits that combine with |, e.g. FOREGROUND_RED |
        /// FOREGROUND_INTENSITY is 0x0C, bright red text.
        /// </summary>
        private enum CharacterAttributes
        {
            // 0000 0111
            FOREGROUND_WHITE = FOREGROUND_RED | FOREGROUND_GREEN | FOREGROUND_BLUE,
            // 0000 0001
            FOREGROUND_BLUE = 0x0001,
            // 0000 0010
            FOREGROUND_GREEN = 0x0002,
            // 0000 0100
            FOREGROUND_RED = 0x0004,
            // 0000 1000
            FOREGROUND_INTENSITY = 0x0008,
            // 0001 0000
            BACKGROUND_BLUE = 0x0010,
            // 0010 0000
            BACKGROUND_GREEN = 0x0020,
            // 0100 0000
            BACKGROUND_RED = 0x0040,
            // 1000 0000
            BACKGROUND_INTENSITY = 0x0080,
            // 0001 0000 0000
            COMMON_LVB_LEADING_BYTE    = 0x0100,
            // 0010 0000 0000
            COMMON_LVB_TRAILING_BYTE   = 0x0200,
            // 0100 0000 0000
            COMMON_LVB_GRID_HORIZONTAL = 0x0400,
            // 1000 0000 0000
            COMMON_LVB_GRID_LVERTICAL  = 0x0800,
            // 1 0000 0000 0000
            COMMON_LVB_GRID_RVERTICAL  = 0x1000,
            // 100 0000 0000 0000
            COMMON_LVB_REVERSE_VIDEO   = 0x4000,
            // 1000 0000 0000 0000
            COMMON_LVB_UNDERSCORE      = 0x8000,
        }

        private int STD_OUTPUT_HANDLE = -11;
        private int FILE_TYPE_CHAR = 0x0002;
        /// <summary>
        /// Filled on the first colored console write and then reused; being static, it lasts for
        /// the whole process.
        /// </summary>
        private static IntPtr hConsole = IntPtr.Zero;

        /// <summary>
        /// Guards the writer and the log file so that writes, trimming and the close notice from
        /// different threads do not interleave.
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Messages whose level is greater than this are dropped. It starts at 0, so only levels of
        /// 0 or below get through until a caller raises it.
        /// </summary>
        private int m_iLoggingLevel;
        /// <summary>
        /// Empty means no file logging; setting it back to empty makes the next Log call write a
        /// notice and close the open writer.
        /// </summary>
        private string m_strLogFile = "";
        private bool m_bLogConsole = false;
        private bool m_bLogStamp = false;
        private ISerialPortsMgr m_oSerialPortsMgr;
        /// <summary>
        /// Opened lazily by Log or LogBytes in append mode with AutoFlush, and reopened by
        /// TrimLogFileSize after each trim.
        /// </summary>
        private System.IO.StreamWriter m_oLog = null;
        /// <summary>
        /// Trim threshold in KB: once the file reaches LogFileSizeKb * 1024 bytes (1,024,000 by
        /// default), the next write first drops roughly the oldest tenth of it.
        /// </summary>
        public uint LogFileSizeKb { get; set; } = 1000; // Default about 1MB
        private const int DisplayByteSize = 16;
        /// <summary>
        /// Sixteen two-digit lowercase hex fields, one per byte of a full LogBytes row; byte 0x0A
        /// prints as 0a.
        /// </summary>
        private const string DisplayString = "{0:x2} {1:x2} {2:x2} {3:x2} {4:x2} {5:x2} {6:x2} {7:x2} {8:x2} {9:x2} {10:x2} {11:x2} {12:x2} {13:x2} {14:x2} {15:x2}";

        /// <summary>
        /// Filled by LogTemp without taking thisLock.
        /// </summary>
        private System.Collections.ArrayList stringArray = new System.Collections.ArrayList();

        /// <summary>
        /// Levels named on the logger itself, on the scale of LogLevel.
        /// </summary>
        public const int INFORM = LogLevel.INFO_LOG;
        /// <summary>
        /// These alias LogLevel values and are compared with LoggingLevel as plain ints.
        /// </summary>
        public const int LOG_INFO = LogLevel.INFO_LOG;
        public const int FINE = LogLevel.Detail;
        public const int LOG_DEBUG = LogLevel.DEBUG;
        public const int LOG_VERBOSE = LogLevel.Trace;
        /// <summary>The same levels as an enum (callers cast them to int).</summary>
        public enum TYPES { LOG_ERROR = LogLevel.ERROR, LOG_DEBUG = LogLevel.DEBUG }

        #region Constructors

        // Protect the default construtor to prevent any direct
        // instance creation outside of this class.
        protected Logging() { }
        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// The Single instance of the class
        /// </summary>
        public static Logging Instance
        {
            get
            {
                return instanceLogging;
            }
        }

        /// <summary>
        /// Only flushes the writer under the lock; the file stays open and later Log calls keep
        /// writing to it. Log also calls this from its catch block.
        /// </summary>
        public void Dispose()
        {
            lock (thisLock)
            {
                if (m_oLog != null)
                {
                    m_oLog.Flush();
                }
            }
        }


        public int LoggingLevel
        {
            get { return m_iLoggingLevel; }
            set { m_iLoggingLevel = value; }
        }

        /// <summary>
        /// Name of Log file.
        /// </summary>
        public string LogFile
        {
            get { return m_strLogFile; }
            set { m_strLogFile = value; }
        }

        public bool LogConsole
        {
            get { return m_bLogConsole; }
            set { m_bLogConsole = value; }
        }

        public bool LogStamp
        {
            get { return m_bLogStamp; }
            set { m_bLogStamp = value; }
        }

        public ISerialPortsMgr oSerialPortsMgr
        {
            get { return m_oSerialPortsMgr; }
            set { m_oSerialPortsMgr = value; }
        }

        /// <summary>
        /// Uses level 1; checking here first avoids the String.Format cost when level 1 is filtered
        /// out.
        /// </summary>
        public void Log(string pstrMessage, Int32 piParameter1)
        {
            if (1 > LoggingLevel)
                return;

            Log(1, pstrMessage, piParameter1);
        }

        public void Log(int piLevel, string pstrMessage, Int32 piParameter1)
        {
            if (piLevel > LoggingLevel)
                return;

            // Formatting runs before the try in Log(int, string), so a format string that names
            // {1} or higher with only one argument throws FormatException back to the caller.
            string messageOut = String.Format(pstrMessage, piParameter1);

            Log(piLevel, messageOut);

        }


        public void Log(string pstrMessage, Int32 piParameter1, Int32 piParameter2)
        {
            if (1 > LoggingLevel)
                return;

            Log(1, pstrMessage, piParameter1, piParameter2);
        }

        public void Log(int piLevel, string pstrMessage, Int32 piParameter1, Int32 piParameter2)
        {
            if (piLevel > LoggingLevel)
                return;

            string messageOut = String.Format(pstrMessage, piParameter1, piParameter2);

            Log(piLevel, messageOut);
        }


        public void Log(string pstrMessage, Int32 piParameter1, Int32 piParameter2, Int32 piParameter3)
        {
            if (1 > LoggingLevel)
                return;

            Log(1, pstrMessage, piParameter1, piParameter2, piParameter3);
        }

        public void Log(int piLevel, string pstrMessage, Int32 piParameter1, Int32 piParameter2, Int32 piParameter3)
        {
            if (piLevel > LoggingLevel)
                return;

            string messageOut = String.Format(pstrMessage, piParameter1, piParameter2, piParameter3);

            Log(piLevel, messageOut);
        }

        public void Log(string pstrMessage, Int32 piParameter1, Int32 piParameter2, Int32 piParameter3, Int32 piParameter4)
        {
            if (1 > LoggingLevel)
                return;

            Log(1, pstrMessage, piParameter1, piParameter2, piParameter3, piParameter4);
        }

        public void Log(int piLevel, string pstrMessage, Int32 piParameter1, Int32 piParameter2, Int32 piParameter3, Int32 piParameter4)
        {
            if (piLevel > LoggingLevel)
                return;

            string messageOut = String.Format(pstrMessage, piParameter1, piParameter2, piParameter3, piParameter4);

            Log(piLevel, messageOut);
        }

        /// <summary>
        /// A bare message defaults to level 2, one step above the formatting overloads' level 1, so
        /// it needs LoggingLevel of at least 2.
        /// </summary>
        public void Log(String pstrMessage)
        {
            if (2 > LoggingLevel)
                return;

            Log(2, pstrMessage);
        }

        /// <summary>
        /// Level 1 by default, like the formatting overloads.
        /// </summary>
        public void LogBytes(byte[] pbyteData, Int32 piStart, Int32 piLength)
        {
            if (1 > LoggingLevel)
                return;

            LogBytes(1, pbyteData, piStart, piLength);
        }

        /// <summary>
        /// Only records into the in-memory list when piLevel passes; nothing goes to the file or
        /// console.
        /// </summary>
        public void LogTemp(int piLevel, string opCode, int intValue)
        {
            if (piLevel > LoggingLevel)
                return;

            LogTemp(opCode, intValue);
        }

        /// <summary>
        /// Writes one message: builds a time and thread-id prefix, then under the lock trims the
        /// file if needed, opens the writer on first use, writes the prefixed line to the file, and
        /// writes to the console with an optional prefix and red color for negative levels.
        /// Exceptions inside the try are not rethrown; the writer is flushed and the error is
        /// reported only when console logging is on.
        /// </summary>
        public void Log(int piLevel, string pstrMessage)
        {
            // Returns when the level is filtered out or no output is configured; a null LogFile
            // makes this check throw NullReferenceException, outside the try.
            if (piLevel > LoggingLevel || // If level if higher than current setting or
                (m_strLogFile.Length == 0 &&  // no file to log to and
                !m_bLogConsole && // no console to log to and
                m_oSerialPortsMgr == null)) // no serial ports to log
                return;  // Go away - nothing to do

            try
            {
                // Built outside the lock, so the time is when the call began rather than when the
                // line was written; DateTime.ToString uses the current culture's format.
                string strPreFix =
                    DateTime.Now.ToString() + ":" +
                    Thread.CurrentThread.ManagedThreadId + " ";

                lock (thisLock)
                {
                    // Runs before any opening or writing, so the line lands in the already trimmed
                    // file; the lock is reentrant, so TrimLogFileSize can take it again.
                    TrimLogFileSize();
                    if (m_strLogFile.Length > 0)
                    {
                        if (m_oLog == null)
                        {
                            try
                            {
                                // true appends to an existing file instead of overwriting it.
                                m_oLog = new StreamWriter(m_strLogFile, true);
                            }
                            catch (System.Exception ex)
                            {
                                // Access is denied or file not found. log to a unique .log file.
                                if (m_strLogFile.Length > 0)
                                {
                                    Console.WriteLine("Attempting to log to " + m_strLogFile + " failed. Exception thrown.");
                                }
                                Console.WriteLine("Logging.Log - Exception = " + ex.Message + "\nOpening a different log file.");
                                // The fallback name is SMCAPI_ plus the short date and the whole
                                // milliseconds since midnight, with / and : turned into _; e.g.
                                // 12:34:56.123 gives 45296123. The new name replaces LogFile, so
                                // later calls keep using it, and if this open also fails the outer
                                // catch takes over.
                                string datePart = DateTime.Now.Date.ToShortDateString();
                                string msPart = Convert.ToInt32(DateTime.Now.TimeOfDay.TotalMilliseconds).ToString();
                                string safeFilename = "_" + datePart + "_" + msPart;
                                safeFilename = safeFilename.Replace("/", "_");
                                safeFilename = safeFilename.Replace(":", "_");
                                m_strLogFile = "SMCAPI" + safeFilename + ".log";
                                m_oLog = new StreamWriter(m_strLogFile, true);
                            }
                            // Each WriteLine reaches the file at once, which also keeps the
                            // FileInfo length read in TrimLogFileSize current.
                            m_oLog.AutoFlush = true;
                        }

                        m_oLog.WriteLine(strPreFix + pstrMessage);

                    }
                    else if (m_oLog != null)
                    // LogFile == "" but Logger is saved - Close logfile since 
                    // when LogFile is empty no logging should be done.
                    {
                        // The notice goes to the old file before it closes; m_oLog becomes null so
                        // LogBytes and TrimLogFileSize see no writer.
                        m_oLog.WriteLine(strPreFix + "LogFile was closed by user");
                        m_oLog.Flush();
                        m_oLog.Close();
                        m_oLog = null;
                    }

                    if (m_bLogConsole)
                    {
                        // Fetched once and cached in the static field.
                        if (IntPtr.Zero == hConsole)
                        {
                            hConsole = GetStdHandle(STD_OUTPUT_HANDLE);
                        }

                        // Negative levels mark errors; coloring is skipped when standard output is
                        // not a character device, such as when it is redirected.
                        if (0 > piLevel && FILE_TYPE_CHAR == GetFileType(hConsole))
                        {
                            // Error - display in red.
                            SetConsoleTextAttribute(
                                hConsole,
                                CharacterAttributes.FOREGROUND_RED | CharacterAttributes.FOREGROUND_INTENSITY);
                        }

                        // LogStamp only affects the console, since file lines always carry the
                        // prefix. Console.Write adds no newline, so console messages must bring
                        // their own.
                        if (LogStamp)
                            Console.Write(strPreFix + pstrMessage);
                        else
                            Console.Write(pstrMessage);


                        // Resets to attribute 7, plain white foreground with no background bits.
                        if (0 > piLevel && FILE_TYPE_CHAR == GetFileType(hConsole))
                        {
                            // Restore the normal color.
                            SetConsoleTextAttribute(
                                hConsole,
                                CharacterAttributes.FOREGROUND_WHITE);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Flushes whatever is buffered; the exception is not rethrown.
                Dispose();

                if (m_bLogConsole)
                {
                    if (m_strLogFile.Length > 0)
                    {
                        Console.WriteLine("Attempting to log to " + m_strLogFile + " failed. Exception thrown.");
                    }
                    Console.WriteLine("Logging.Log - Exception = " + e.Message);
                }
            }
        }

        /// <summary>
        /// Logs a size header, then the bytes from piStart to piStart + piLength - 1 as hex rows of
        /// 16, each indented 16 spaces; a zero length prints only the header. Unlike Log, a failed
        /// open has no fallback file and goes straight to the catch.
        /// </summary>
        public void LogBytes(int piLevel, byte[] pbyteData, Int32 piStart, Int32 piLength)
        {


            if (piLevel > LoggingLevel || // If level if higher than current setting or
                (m_strLogFile.Length == 0 &&  // no file to log to and
                !m_bLogConsole && // no console to log to and
                m_oSerialPortsMgr == null)) // no serial ports to log
                return;  // Go away - nothing to do

            try
            {


                string strPreFix =
                    DateTime.Now.ToString() + ":" +
                    System.Threading.Thread.CurrentThread.ManagedThreadId + " ";

                lock (thisLock)
                {
                    TrimLogFileSize();
                    if (m_strLogFile.Length > 0)
                    {
                        if (m_oLog == null)
                        {
                            m_oLog = new StreamWriter(m_strLogFile, true);
                            m_oLog.AutoFlush = true;
                        }

                        m_oLog.WriteLine(strPreFix + " FPGA data size = " + piLength.ToString() + ":");
                    }

                    if (m_bLogConsole)
                    {
                        Console.WriteLine(strPreFix + " FPGA data size = " + piLength.ToString() + ":");
                    }

                    // Collects formatted rows; it is written out and replaced whenever its length
                    // reaches piLength characters.
                    var it = new System.Text.StringBuilder(piLength);
                    object[] dispValues = new object[DisplayByteSize];

                    // End points check to avoid buffer overrun.
                    for (Int32 iCount = piStart;
                        iCount < (piStart + piLength);
                        iCount += DisplayByteSize)
                    {

                        // A full row is taken only while more than 16 bytes remain, so the last 1
                        // to 16 bytes always go to the else branch. E.g. start 0, length 20:
                        // iCount 0 takes a full row since 16 < 20, then iCount 16 formats the last
                        // 4 bytes; with length 16 the only row goes through the else branch.
                        if (iCount + DisplayByteSize < (System.Int32)(piStart + piLength))
                        {
                            for (int iIndex = 0; iIndex < DisplayByteSize; iIndex++)
                            {
                                dispValues[iIndex] = (int)pbyteData[iCount + iIndex];
                            }

                            // Uses the writer's NewLine when a file is open, otherwise CRLF.
                            it.Append(string.Format(
                                "                " + DisplayString +
                                (m_oLog != null ? m_oLog.NewLine : "\r\n")
                                , dispValues));
                        }
                        else
                        {
                            // Only the last row reaches here, so shrinking dispValues cannot
                            // affect a later row; for 3 remaining bytes the built format is {0:x2}
                            // {1:x2} {2:x2}.
                            dispValues = new object[(piStart + piLength) - iCount];

                            var blanketStr = "{0:x2}";
                            dispValues[0] = (int)pbyteData[iCount];

                            for (Int32 i = iCount + 1; i < (piStart + piLength); i++)
                            {
                                blanketStr += " {" + (i - iCount).ToString() + ":x2}";
                                dispValues[i - iCount] = (int)pbyteData[i];
                            }
                            it.Append(string.Format(
                                "                " + blanketStr +
                                (m_oLog != null ? m_oLog.NewLine : "\r\n")
                                , dispValues));
                        }

                        // A full row with a CRLF newline is 65 characters (16 indent, 47 of hex
                        // and spaces, 2 newline), so for piLength 100 the buffer is written after
                        // every second row; text grows about four characters per byte, so output
                        // goes out in chunks rather than once at the end.
                        if (it.Length >= piLength)
                        {
                            if (m_oLog != null)
                            {
                                m_oLog.Write(it.ToString());
                            }

                            if (m_bLogConsole)
                            {
                                Console.Write(it.ToString());
                            }

                            it = new System.Text.StringBuilder(piLength);
                        }
                    }

                    // Writes whatever the last chunk left in the buffer.
                    if (it.Length > 0)
                    {
                        if (m_oLog != null)
                        {
                            m_oLog.Write(it.ToString());
                        }

                        if (m_bLogConsole)
                        {
                            Console.Write(it.ToString());
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Reports to the console only; unlike Log this catch does not flush the writer.
                if (m_bLogConsole)
                {
                    if (m_strLogFile.Length > 0)
                    {
                        Console.WriteLine("Attempting to log to " + m_strLogFile + " failed. Exception thrown.");
                    }
                    Console.WriteLine("Logging.LogBytes - Exception = " + e.Message);
                }
            }
        }

        /// <summary>
        /// Appends "opCode:  value" to the in-memory list with no level check and no lock.
        /// </summary>
        public void LogTemp(string opCode, Int32 intValue)
        {
            stringArray.Add(opCode + ":  " + intValue.ToString());
        }

        public void ForceLog()
        {

        }

        /// <summary>
        /// Called with thisLock already held by Log and LogBytes. When a writer is open and the
        /// file has reached the limit, it closes the writer, reads from 10% into the file, drops
        /// the rest of that partial line, rewrites the file with what follows and reopens it for
        /// append. E.g. a 1,100,000-byte file is read from byte 110,000, so a little over a tenth
        /// is removed. Returns true only when the file was rewritten.
        /// </summary>
        private bool TrimLogFileSize()
        {
            bool isTrimmed = false;
            lock (thisLock)
            {
                // No trimming happens while no writer is open, e.g. on the first write before the
                // file is opened.
                if (m_oLog != null && m_strLogFile.Length > 0)
                {
                    double fileByteLen = (new FileInfo(m_strLogFile)).Length;

                    if (fileByteLen < (LogFileSizeKb * 1024))
                    {
                        return false;
                    }

                    string outputStr = null;

                    m_oLog.Close();
                    m_oLog = null;
                    using (var rdr = new StreamReader(m_strLogFile))
                    {
                        long bytesToRemove = (long)(fileByteLen * 0.1);
                        // Seeking the base stream before any read works because the reader has
                        // buffered nothing yet; the position may land mid-line or mid-character,
                        // which the next ReadLine discards.
                        rdr.BaseStream.Position = bytesToRemove;

                        // complete the current line that may have been chopped off
                        // before locating the line feed.
                        rdr.ReadLine();
                        outputStr = rdr.ReadToEnd();
                    }


                    if (outputStr != null)
                    {
                        System.IO.File.WriteAllText(m_strLogFile, outputStr);
                        isTrimmed = true;
                    }

                    m_oLog = new StreamWriter(m_strLogFile, true);
                    m_oLog.AutoFlush = true;
                }
            }

            return isTrimmed;
        }

        #region Static Constructor
        // Specifying explicit static constructor due to
        // beforefieldinit enabling the Singleton instance
        // to get created too early before all of the Initialization 
        // requirements are met...necessary evil for static Singleton class.

        static Logging()
        {
        }

        #endregion // Static Constructor
        #endregion // Public Properties
    }
}
