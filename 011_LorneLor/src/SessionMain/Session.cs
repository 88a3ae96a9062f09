/*
 * Holds one COM-exposed controller session. The constructor picks remote path defaults, reads
 * tuning values from the SMC registry key and seeds default mark and jump parameters. loginSession
 * and attachSession run internalLoginSession on another thread through Invoke with a timeout; the
 * arguments travel as a list stored in m_lstParameters under that thread's ID, and the result
 * comes back in m_uiInvokeStatus. A successful login opens two TCP channels, starts the event and
 * alive threads on the next two ports, marks the session active and sends an abort that tells the
 * controller whether to keep its jobs. logoutSession sends a logout abort, and then Dispose closes
 * the channels and stops both threads, which is also how a failed login cleans up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using LorneLor.CommonInteropLib.PInvoke;
using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;
using LorneLor.FTP;
using LorneLor.BroadcastMain;

namespace LorneLor.SessionMain
{
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("Renbetix.Session")]
  [Guid("9C5D0D5F-D613-4d4c-8E50-2E8E86D82C7C")]
  [ComSourceInterfaces(typeof(IRenbetixEvents))]
  public sealed partial class Session : IRenbetixSession
  {
    #region Winsock variables
    /// <summary>
    /// Each client is kept with its stream. TryConnect fills both through ref arguments, and
    /// Dispose closes and nulls them, stream before client.
    /// </summary>
    private System.Net.Sockets.TcpClient           tcpDataChannel;
    private System.Net.Sockets.NetworkStream       tcpDataStream;
    private System.Net.Sockets.TcpClient           tcpPriorityChannel;
    private System.Net.Sockets.NetworkStream       tcpPriorityStream;

    #endregion

    #region Private/Internal variables

    private uint                internalStateCode;
    private const  int jaDELETE          = 0;
    private const  int jaRENAME          = 1;
    private const  int Storage_Perm      = 0;
    private const  int Storage_Temp      = 1;
    private int IndexFlush = 0;
    private const int ev_EXTERNAL_START  = 65535;
    private const UInt32 ScriptJobDataOpCode = 164;
    private const UInt32 ScriptStreamDataOpCode = 165;

    /// <summary>
    /// The sizes are tied by arithmetic: 65 × 65 = 4225 points per axis, 4225 × 2 axes = 8450
    /// values, and 8450 × 2 = 16900 bytes. The stride of 1024 times the 64 gaps between 65 points
    /// gives 65536.
    /// </summary>
    private const int NUM_CAL_POINTS_PER_SIDE   = 65;
    private const int NUM_AXES_IN_FILE          = 2;
    private const int NUM_EACH_AXIS             = 4225;
    private const int NUM_VALUES_IN_CTB         = 8450;
    private const int NUM_BYTES_IN_CTB          = 16900;
    private const int NUM_POINTS_PER_SIDE       = 65536;
    private const int STRIDE_BETWEEN_CAL_POINTS = 1024;

    // Thread to wait for and process Events coming from the embedded application
    private RenbetixEventThread      m_oEventThread;
    private RenbetixAliveThread      m_oAliveThread;

    /// <summary>
    /// These are used when a login passes an empty username or password. internalLoginSession
    /// overwrites them only with non-empty values, so later logins reuse the last pair given.
    /// </summary>
    private string              m_strUsername = "EC1000_1_4_2";
    private string              m_strPassword = "<password>";

    public  ErrorCodes          ErrorCode = new ErrorCodes();

    /// <summary>
    /// These lists back FlashJobList, USBJobList, TempJobList and DataFileList. Those properties
    /// only read them and write one element per FileItem.
    /// </summary>
    private ArrayList           flashJobFileItemList = new ArrayList();
    private ArrayList           usbJobFileItemList = new ArrayList();
    private ArrayList           tempJobFileItemList = new ArrayList();
    private ArrayList           dataFileItemList = new ArrayList();

    private bool                m_bInteractive;

    /// <summary>
    /// This is set to Broadcast.Instance during login, just before the alive thread is built.
    /// </summary>
    private LorneLor.BroadcastMain.Broadcast broadcastMgr;
    private int                 nClientID = 0;
    private string              strFriendlyName;

    private int                 remoteIPPort = 0;

    /// <summary>
    /// logoutSession returns at once while this is false and clears it before calling Dispose.
    /// internalLoginSession sets it only after both threads have started.
    /// </summary>
    private bool m_bSessionActive = false;	// this bool is set true once login succeeds
    private AutoResetEvent LIISendReadEvent = new AutoResetEvent(false);

    private int sendStreamRefCount = 0;

    /// <summary>
    /// These are the defaults when the registry has no value. The constructor replaces an
    /// out-of-range registry value with 5 for the period and 200 for either timeout, not with these
    /// defaults.
    /// </summary>
    private UInt32              keepAliveTimeout = 20;
    private int                 keepAlivePeriod = 5;
    private UInt32              transmitTimeout = 90;

    private string              localIPAddress = "";
    private string              remoteIPAddress = "";

    /// <summary>
    /// The constructor uses only the EC_ set below when it resolves the remote paths.
    /// </summary>
    private readonly string SM_DeviceRootPath          = @"/mnt";
    private readonly string SM_ConfigDefaultPath       = @"/SMC/Config";
    private readonly string SM_JobDefaultInternalPath = @"/SMC/Jobs";
    private readonly string SM_JobDefaultExternalPath  = @"/USBFlash/SMC/Jobs";
    private readonly string SM_TempDefaultPath         = @"/var/volatile/tmp";
    private readonly string SM_DataDefaultPath         = @"/SMC/Data";

    private readonly string EC_DeviceRootPath          = @"\Disk";
    private readonly string EC_ConfigDefaultPath	   = @"\LEC\Config";
    private readonly string EC_JobDefaultInternalPath  = @"\LEC\Jobs";
    private readonly string EC_JobDefaultExternalPath  = @"\USBFlash\LEC\Jobs";
    private readonly string EC_TempDefaultPath         = @"\Temp";
    private readonly string EC_DataDefaultPath         = @"\Temp";

    private string              DeviceRootPath         = null;
    private string              ConfigRemotePath       = null;
    private string              JobRemoteInternalPath  = null;
    private string              JobRemoteExternalPath  = null;
    private string              JobRemoteTempPath      = null;
    private string              DataRemotePath         = null;
    
    private string              m_strJobFile           = "LocalJob.wlb";
    private string              strErrorMsg            = "No error";
    
    private CorrTableReader     oCurrentCorrTable1     = new CorrTableReader();
    private CorrTableReader     oCurrentCorrTable2     = new CorrTableReader();

    // Used to log Monitoring Data in XML format to a file
    private bool                bLogXmlJobs = false;
    private StreamWriter        m_oXmlLog                = null;
    private bool                bLogBinaryJobs = false;
    private BinaryWriter        m_oBinaryLog             = null;
    private UInt32              nLogXmlSeconds       = 30;

    // External thread safe Queues and Method for ExtLogMsgThread (RenbetixJobLog) to pull from
    private object              m_oXmlLogQueueLock = new object();
    private Queue<LogItem>      m_XmlLogQueue = new Queue<LogItem>();

    // A single Queue<T> object can support only one producer and one
    // consumer(non-thread-safe).

    // job post failure Debug Logging
    private string              strJobLogsPath = Path.GetDirectoryName(Application.ExecutablePath);
    private XmlBookmarkReader   oXmlBookmarkReader = new XmlBookmarkReader();

    /// <summary>
    /// loginSession sets this to false and attachSession sets it to true, each before Invoke; the
    /// value is copied into the argument list at index 7. internalLoginSession has a parameter of
    /// the same name that hides this field, so it acts on the value passed in.
    /// </summary>
    private bool                bRestartButKeepJobs;

    // Raster mode information
    internal UInt16             usRasterMode=0;
    internal bool               bRasterParamSet=false;
    internal double             dRasterParam=0;
    internal UInt16             rasterPixelDepth = 8;
    internal UInt32[]           uiPixelMap = new UInt32[256];
    internal int                laserModDelay1 = (int)0;
    internal int                laserModDelay2=(int)0;
    internal UInt16             usRasterModulationMode = (int)0;
    internal bool	            bRasterModulationMode = false;
    internal bool		        polygonEnabled = false;
    internal bool               polygonSingleFacetMode = false;
    internal UInt16             lineInsetInPercentage = 0;
    internal UInt16             selectedFacet = 0;
    internal int                atFacet = 0;
    /// <summary>
    /// The constructor fills this with defaults. internalLoginSession reads its ControllerType when
    /// it builds the event thread.
    /// </summary>
    internal GlobalMarkJumpParams oMarkJumpParams = new GlobalMarkJumpParams();
    internal bool               bPixelMapSet = false;

    internal double             sLastXDest = (double)0;
    internal double             sLastYDest = (double)0;
    internal double             sLastZDest = (double)0;

    private string              m_strData = "";
    /// <summary>
    /// Maps a managed thread ID to the ArrayList of arguments for the work on that thread.
    /// InvokeLoginSession looks up its list under its own ID, with the wait handle at index 0.
    /// </summary>
    private Hashtable           m_lstParameters = new Hashtable();

    /// <summary>
    /// InvokeLoginSession writes this result of the last threaded login. The public login methods
    /// return it when Invoke neither times out nor fails.
    /// </summary>
    private UInt32              m_uiInvokeStatus;
    private int                 m_threadCnt = 0;

    #endregion


    public Session()
    {
      DeviceRootPath          = EC_DeviceRootPath;
      // The device root is prefixed only to config, internal jobs and data. For example,
      // ConfigRemotePath becomes \Disk\LEC\Config and DataRemotePath becomes \Disk\Temp, while
      // JobRemoteTempPath stays \Temp and external jobs stay \USBFlash\LEC\Jobs.
      ConfigRemotePath        = DeviceRootPath + EC_ConfigDefaultPath;
      JobRemoteInternalPath   = DeviceRootPath + EC_JobDefaultInternalPath;
      JobRemoteExternalPath   = EC_JobDefaultExternalPath;	// for backwards compatibility
      JobRemoteTempPath       = EC_TempDefaultPath;
      DataRemotePath          = DeviceRootPath + EC_DataDefaultPath;

      // Without the SMC key all field defaults stay. Each value that is present overrides one
      // setting and is then range-checked.
      pinvRegistryKey  regSMC = pinvRegistry.LocalMachine.OpenSubKey(@"SOFTWARE\RENBETIX\SMC");
      if (regSMC != null)
      {
        object regValue = null;

        regValue = regSMC.GetValue("KeepAliveTransmitPeriod");
        if (regValue != null)
          KeepAlivePeriod = Convert.ToInt32(regValue);
        // A period of 0 or 70000 falls back to 5. Values from 1 to 65535 are kept.
        if (KeepAlivePeriod < 1 ||
            KeepAlivePeriod > 65535)
          KeepAlivePeriod = 5;
        Logging.Instance.Log(0, "\nHow often a HeartBeat package is sent to SMC.\n TransmitPeriod (in seconds)= " + KeepAlivePeriod.ToString() + "\n");

        regValue = regSMC.GetValue("KeepAliveTimeout");
        if (regValue != null)
          KeepAliveTimeout = Convert.ToUInt32(regValue);
        // There is no lower bound here, so 0 is kept. Anything above 65535 becomes 200.
        if (KeepAliveTimeout > 65535)
          KeepAliveTimeout = 200;
        Logging.Instance.Log(0, "How long to wait for an SMC HeartBeat Ack before Aborting connection.\n Keepalive (in seconds)= " + KeepAliveTimeout.ToString() + "\n");

        regValue = regSMC.GetValue("TransmitTimeout");
        if (regValue != null)
          TransmitTimeout = Convert.ToUInt32(regValue);
        // A value such as 3 or 70000 becomes 200, not the field default of 90.
        if (TransmitTimeout < 5 ||
            TransmitTimeout > 65535)
          TransmitTimeout = 200;
        Logging.Instance.Log(0, "How long to wait for an SMC Ack before sending next Stream Data.\n TransmitTimeout (in seconds)= " + TransmitTimeout.ToString() + "\n");

        regValue = regSMC.GetValue("DebugLogJobs");
        // Any non-zero registry value turns XML job logging on.
        if (regValue != null)
          bLogXmlJobs = (Convert.ToUInt32(regValue) == 0) ? (false) : (true);
        Logging.Instance.Log(0, "Do we log XML jobs to a file XmlJobs_date_time.log.\n flag = " + bLogXmlJobs.ToString() + "\n");

        regValue = regSMC.GetValue("LogXmlJobPeriod");
        if (regValue != null)
          nLogXmlSeconds = Convert.ToUInt32(regValue);
        // Zero stays zero and means disabled. Values from 1 to 4 rise to 5, for example 3 becomes
        // 5, and values above 65535 drop to 65535.
        if (nLogXmlSeconds == 0)
          nLogXmlSeconds = 0;	// Disabled
        else if (nLogXmlSeconds < 5)
          nLogXmlSeconds = 5;
        else if (nLogXmlSeconds > 65535)
          nLogXmlSeconds = 65535;

        regValue = regSMC.GetValue("LogFileSizeKb");
        // The value goes to the shared logger without a range check.
        if (regValue != null)
          Logging.Instance.LogFileSizeKb = Convert.ToUInt32(regValue);
        regValue = regSMC.GetValue("JobLogsPath");
        // This replaces the default, which is the directory of the running executable.
        if (regValue != null)
          strJobLogsPath = Convert.ToString(regValue);
        Logging.Instance.Log(0, "How long before an exception those job data to be logged.\n LogXmlJobPeriod (in seconds)= " + nLogXmlSeconds.ToString() + "\n");
        Logging.Instance.Log(0, "Job log path is: " + strJobLogsPath + "\n");

        Logging.Instance.Log(0, "\n");
      }

      // set default Mark/Jump params...
      oMarkJumpParams.sJumpDelay = 0;
      oMarkJumpParams.sMarkDelay = 0;
      oMarkJumpParams.bVariJumpDelayFlag = false;
      oMarkJumpParams.sVariJumpDelayLimit = 0;
      oMarkJumpParams.sVariJumpDelay = 0;
      oMarkJumpParams.sPolyDelay = 0;
      oMarkJumpParams.bVariPolyDelayFlag = false;
      oMarkJumpParams.Units = 0;
      oMarkJumpParams.JobActuatorUnits = ActuatorUnits.Millimeters;
      oMarkJumpParams.JobActuatorUnitsSetInJob = false;
      oMarkJumpParams.TableActuatorUnits = ActuatorUnits.Millimeters;

      oMarkJumpParams.CalFactors = new AtCalFactors();
      // Each of the six K factors starts at 128000, which is 128000000 / 1000, the same for X, Y
      // and Z on both sets.
      oMarkJumpParams.CalFactors.XKFactor1 = (float)128000000.0/(float)1000;
      oMarkJumpParams.CalFactors.YKFactor1 = (float)128000000.0/(float)1000;
      oMarkJumpParams.CalFactors.ZKFactor1 = (float)128000000.0/(float)1000;
      oMarkJumpParams.CalFactors.XKFactor2 = (float)128000000.0/(float)1000;
      oMarkJumpParams.CalFactors.YKFactor2 = (float)128000000.0/(float)1000;
      oMarkJumpParams.CalFactors.ZKFactor2 = (float)128000000.0/(float)1000;

      oMarkJumpParams.dOriginX = 0.0;
      oMarkJumpParams.dOriginY = 0.0;
      oMarkJumpParams.dOriginZ = 0.0;

      // The mark and jump step times and periods start at 10, the update interval at 100 and the
      // speed error at 5. Both MOTF cal factors start at 1.0.
      oMarkJumpParams.MarkStepTime = 10;
      oMarkJumpParams.JumpStepTime = 10;
      oMarkJumpParams.MarkStepPeriod = 10;
      oMarkJumpParams.JumpStepPeriod = 10;
      oMarkJumpParams.MaxUpdateInterval = 100;
      oMarkJumpParams.MaxSpeedError = 5;
      oMarkJumpParams.dfMotfCalFactor0 = 1.0;
      oMarkJumpParams.dfMotfCalFactor1 = 1.0;

      oMarkJumpParams.dOffsetX = 0.0;
      oMarkJumpParams.dOffsetY = 0.0;
      oMarkJumpParams.dOffsetZ = 0.0;

      // The 2 × 2 matrix starts as the identity, and the offsets above start at zero.
      oMarkJumpParams.dfMatrix11 = 1.0;
      oMarkJumpParams.dfMatrix12 = 0.0;
      oMarkJumpParams.dfMatrix21 = 0.0;
      oMarkJumpParams.dfMatrix22 = 1.0;

      oMarkJumpParams.dfHeadLxy = 0.0;
      oMarkJumpParams.dfHeadLcy = 0.0;

      // Wobble starts switched off, with LssLin as the pattern.
      oMarkJumpParams.wobbleMode = WobbleMode.WOBBLE_OFF;
      oMarkJumpParams.wobblePattern = WobblePattern.LssLin;

    }

    public void Dispose()
    {
      // Each reference is nulled after closing, so a second call, or a call after a partly built
      // login, skips what is already gone.
      if (tcpDataStream != null)
      {
        tcpDataStream.Close();
        tcpDataStream = null;
      }
      if (tcpDataChannel != null)
      {
        tcpDataChannel.Close();
        tcpDataChannel = null;
      }
      if (tcpPriorityStream != null)
      {
        tcpPriorityStream.Close();
        tcpPriorityStream = null;
      }
      if (tcpPriorityChannel != null)
      {
        tcpPriorityChannel.Close();
        tcpPriorityChannel = null;
      }

      // The threads are stopped after both channels are closed.
      if(m_oEventThread != null)
      {
        m_oEventThread.StopThread();
        m_oEventThread = null;
      }

      if (m_oAliveThread != null)
      {
        m_oAliveThread.StopThread();
        m_oAliveThread = null;
      }
    }

    #region  Events

    public event MessageEventHandler    OnMessageEvent;
    public event ConnectionEventHandler OnConnectionEvent;
    public event DataEventHandler       OnDataEvent;
    #endregion

    #region Public Properties

    /// <summary>
    /// These setters do no range checks; only the constructor's registry reads are clamped. The
    /// values are handed to the alive thread when it is built, so a change affects the next login.
    /// </summary>
    public UInt32 KeepAliveTimeout
    {
      get { return keepAliveTimeout; }
      set { keepAliveTimeout = value; }
    }

    public int KeepAlivePeriod
    {
      get { return keepAlivePeriod; }
      set { keepAlivePeriod = value; }
    }

    public UInt32 TransmitTimeout
    {
      get { return transmitTimeout; }
      set { transmitTimeout = value; }
    }

    /// <summary>
    /// internalLoginSession always overwrites this, even with an empty string. By contrast, the
    /// remote address and port change only when the new value is non-empty or positive.
    /// </summary>
    public string LocalIPAddress
    {
      get { return localIPAddress; }
      set	{	localIPAddress = value; }
    }
    public string RemoteIPAddress
    {
      get { return remoteIPAddress; }
      set	{ remoteIPAddress = value; }
    }

    public int RemoteIPPort
    {
      get { return remoteIPPort; }
      set	{ remoteIPPort = value; }
    }

    /// <summary>
    /// This is read-only; only internalLoginSession and logoutSession change it.
    /// </summary>
    public bool SessionActive
    {
      get { return m_bSessionActive; }
    }

    public string JobFile
    {
      get { return m_strJobFile; }
    }

    /// <summary>
    /// No XML declaration is written. A list holding \Disk\LEC\Jobs\A.wlb gives
    /// &lt;FlashJobList&gt;&lt;Job name="A.wlb" /&gt;&lt;/FlashJobList&gt;, and an empty list gives
    /// &lt;FlashJobList /&gt;.
    /// </summary>
    public string FlashJobList
    {
      get
      {

        StringWriter swJobXml = new StringWriter();
        XmlTextWriter jobXmlWriter = new XmlTextWriter(swJobXml);

        jobXmlWriter.WriteStartElement(null, "FlashJobList", null);

        foreach (FileItem item in flashJobFileItemList)
        {
          jobXmlWriter.WriteStartElement(null, "Job", null);
          jobXmlWriter.WriteAttributeString(null, "name", null, Path.GetFileName(item.FileTitle));
          jobXmlWriter.WriteEndElement();
        }

        jobXmlWriter.WriteEndElement();
        return (swJobXml.ToString());
      }
    }

    /// <summary>
    /// This has the same shape as FlashJobList, but it reads usbJobFileItemList under a USBJobList
    /// root.
    /// </summary>
    public string USBJobList
    {
      get
      {

        StringWriter swJobXml = new StringWriter();
        XmlTextWriter jobXmlWriter = new XmlTextWriter(swJobXml);

        jobXmlWriter.WriteStartElement(null, "USBJobList", null);

        foreach (FileItem item in usbJobFileItemList)
        {
          jobXmlWriter.WriteStartElement(null, "Job", null);
          jobXmlWriter.WriteAttributeString(null, "name", null, Path.GetFileName(item.FileTitle));
          jobXmlWriter.WriteEndElement();
        }

        jobXmlWriter.WriteEndElement();
        return (swJobXml.ToString());
      }
    }

    /// <summary>
    /// This has the same shape as FlashJobList, but it reads tempJobFileItemList under a
    /// TempJobList root.
    /// </summary>
    public string TempJobList
    {
      get
      {

        StringWriter swJobXml = new StringWriter();
        XmlTextWriter jobXmlWriter = new XmlTextWriter(swJobXml);

        jobXmlWriter.WriteStartElement(null, "TempJobList", null);

        foreach (FileItem item in tempJobFileItemList)
        {
          jobXmlWriter.WriteStartElement(null, "Job", null);
          jobXmlWriter.WriteAttributeString(null, "name", null, Path.GetFileName(item.FileTitle));
          jobXmlWriter.WriteEndElement();
        }

        jobXmlWriter.WriteEndElement();
        return (swJobXml.ToString());
      }
    }

    //Create a list of /smc/Data files
    public string DataFileList
    {
      // Here each item becomes a Data element rather than a Job element.
      get
      {
        StringWriter swJobXml = new StringWriter();
        XmlTextWriter jobXmlWriter = new XmlTextWriter(swJobXml);

        jobXmlWriter.WriteStartElement(null, "DataFileList", null);

        foreach (FileItem item in dataFileItemList)
        {
          jobXmlWriter.WriteStartElement(null, "Data", null);
          jobXmlWriter.WriteAttributeString(null, "name", null, Path.GetFileName(item.FileTitle));
          jobXmlWriter.WriteEndElement();
        }

        jobXmlWriter.WriteEndElement();
        return (swJobXml.ToString());
      }
    }

    /// <summary>
    /// Both internalLoginSession and logoutSession reset this to false before they do anything
    /// else.
    /// </summary>
    private bool WaitForAbort
    {
      get { return m_bWaitForAbort; }
      set { m_bWaitForAbort = value; }
    }

    private bool m_bWaitForAbort = false;

    #endregion

    #region Public Winsock communications methods

    public UInt32 loginSession(string strLocalAddress, string strRemoteAddress, int iRemotePortNumber, UInt32 uiTimeout)
    {
      // The empty username and password make internalLoginSession keep the stored credentials.
      return loginSession(strLocalAddress, strRemoteAddress, iRemotePortNumber, "", "", uiTimeout);
    }

    public UInt32 attachSession(string localAddress, string remoteAddress, int remotePortNumber, string strUsername, string strPassword, UInt32 uiTimeout)
    {
      // This is like loginSession but asks the controller to keep its jobs, and every result
      // passes through WriteQueuedXmlLogOnError with false.
      try
      {
        // The list order is what InvokeLoginSession unpacks: the event, then the local address,
        // remote address, port, username, password, timeout and keep-jobs flag.
        ManualResetEvent eventArg = new ManualResetEvent(false);

        ArrayList arrParam = new ArrayList();
        arrParam.Add(eventArg);
        arrParam.Add(localAddress);
        arrParam.Add(remoteAddress);
        arrParam.Add(remotePortNumber);
        arrParam.Add(strUsername);
        arrParam.Add(strPassword);
        arrParam.Add(uiTimeout);
        bRestartButKeepJobs = true;
        arrParam.Add(bRestartButKeepJobs);
        InvokeState isRet = Invoke(new ThreadStart(InvokeLoginSession), arrParam, eventArg, uiTimeout);
        // A timeout gives 24. InvokeFailed runs the login synchronously on this thread instead.
        // Otherwise the result left in m_uiInvokeStatus is returned.
        if (isRet == InvokeState.Timeout)
          return (WriteQueuedXmlLogOnError(24, false));		// TIMEOUT_ERROR
        else if (isRet == InvokeState.InvokeFailed)
          return (WriteQueuedXmlLogOnError(internalLoginSession(localAddress, remoteAddress, remotePortNumber, strUsername, strPassword, uiTimeout, bRestartButKeepJobs), false));
        else
          return (WriteQueuedXmlLogOnError(m_uiInvokeStatus, false));
      }
      catch (Exception exp)
      {
        Logging.Instance.Log(0, "SMCSession.LoginSession() - Error_Exception= \n" + exp.Message + "\n");
        return (WriteQueuedXmlLogOnError(23, false));
      }
    }

    // returns OKAY if login succeeds other valid ErrorCodes (see ErrorCodes.cs)
    public UInt32 loginSession( string strLocalAddress, string strRemoteAddress, 
                                int iRemotePortNumber,  string strUsername, 
                                string strPassword,     UInt32    uiTimeout)
    {
      // This builds the same argument list as attachSession but with bRestartButKeepJobs false. It
      // returns the codes directly, without WriteQueuedXmlLogOnError.
      try
      {
        ManualResetEvent eventArg = new ManualResetEvent(false);

        ArrayList arrParam = new ArrayList();
        arrParam.Add(eventArg);
        arrParam.Add(strLocalAddress);
        arrParam.Add(strRemoteAddress);
        arrParam.Add(iRemotePortNumber);
        arrParam.Add(strUsername);
        arrParam.Add(strPassword);
        arrParam.Add(uiTimeout);
        bRestartButKeepJobs = false;
        arrParam.Add(bRestartButKeepJobs); 

        LorneLor.CommonLib.General.Logging.Instance.Log(2, "LoginSession() Invoke(new ThreadStart(InvokeLoginSession)...) -- start new thread, and wait w/ timeout.\n");
        InvokeState isRet = Invoke(new ThreadStart(InvokeLoginSession), arrParam, eventArg, uiTimeout);
        LorneLor.CommonLib.General.Logging.Instance.Log(2, String.Format("LoginSession() Invoke(new ThreadStart(InvokeLoginSession)...) -- done with isRet: {0}.\n", isRet));
        // The results are the same three cases as in attachSession: 24 on timeout, a direct
        // synchronous login on InvokeFailed, or the stored status.
        if (isRet == InvokeState.Timeout)
          return (24);		// TIMEOUT_ERROR
        else if (isRet == InvokeState.InvokeFailed)
          return (internalLoginSession(strLocalAddress, strRemoteAddress, iRemotePortNumber, strUsername, strPassword, uiTimeout, bRestartButKeepJobs));
        else
          return m_uiInvokeStatus;
      }
      catch (Exception exp)
      {
        Logging.Instance.Log(0, "SMCSession.LoginSession() - Error_Exception= \n" + exp.Message + "\n");
        return (23);
      }
    }

    private void InvokeLoginSession()
    {
      // The indexes must match the order in which the public login methods fill the list.
      ArrayList arrParam = m_lstParameters[Thread.CurrentThread.ManagedThreadId] as ArrayList;
      ManualResetEvent eventArg = (ManualResetEvent)arrParam[0];
      String strLocalAddress = (String)arrParam[1];
      String strRemoteAddress = (String)arrParam[2];
      int iRemotePortNumber = (int)arrParam[3];
      String strUsername = (String)arrParam[4];
      String strPassword = (String)arrParam[5];
      UInt32 uiTimeout = (UInt32)arrParam[6];
      bool bAddOn = (bool)arrParam[7];
      
      uint nRetValue = internalLoginSession(strLocalAddress, strRemoteAddress, iRemotePortNumber, strUsername, strPassword, uiTimeout, bAddOn);
      // The status is stored before Set, so a caller woken by the event reads this run's result.
      m_uiInvokeStatus = nRetValue;
      eventArg.Set();
    }

    /// <summary>
    /// Connects the data channel on the remote port and the priority channel on the port + 1 (the
    /// ports the sends reconnect to), then starts the event thread (port + 2) and the alive thread
    /// (port + 3), in the reverse of Dispose's order. An empty address, user or password, or a
    /// port below 1, keeps the previous one. Returns 2 when a channel does not connect, 16 when a
    /// thread does not start, 23 on an exception.
    /// </summary>
    private UInt32 internalLoginSession(string localAddress, string remoteAddress, int remotePortNumber, string strUsername, string strPassword, UInt32 uiTimeout, bool bRestartButKeepJobs)
    {
      Logging.Instance.Log(2, "SMCSession.internalLoginSession() called.\n");
      try
      {
        // This assignment is unconditional, unlike the guarded updates below it.
        LocalIPAddress = localAddress;
        WaitForAbort = false;
        if (!String.IsNullOrEmpty(remoteAddress))
          RemoteIPAddress = remoteAddress;
        if (remotePortNumber > 0)
          RemoteIPPort = remotePortNumber;
        if (!String.IsNullOrEmpty(strUsername))
          m_strUsername = strUsername;
        if (!String.IsNullOrEmpty(strPassword))
          m_strPassword = strPassword;

        // With port 5000, data uses 5000, priority 5001, events 5002 and alive 5003. If the data
        // connect fails, the short-circuit skips the priority connect, and Dispose closes whatever
        // did open.
        if (!TryConnect(ref tcpDataChannel, ref tcpDataStream, LocalIPAddress, RemoteIPAddress, RemoteIPPort) ||
            !TryConnect(ref tcpPriorityChannel, ref tcpPriorityStream, LocalIPAddress, RemoteIPAddress, RemoteIPPort + 1))
        {
          Logging.Instance.Log(0, "SMCSession.internalLoginSession() - TCP connection FAILED.\n");
          Dispose();
          return (2);
        }

        // A thread that did not start is dropped before Dispose, which would wait for it to stop.
        m_oEventThread = new RenbetixEventThread(LocalIPAddress, RemoteIPAddress, RemoteIPPort + 2, oMarkJumpParams.ControllerType);
        m_oEventThread.OnEventNotify += new RenbetixEventThread.EventNotify(EventHandler_OnEventNotify);
        m_oEventThread.OnDataNotify += new RenbetixEventThread.DataNotify(EventHandler_OnDataNotify);
        if (!m_oEventThread.StartThread())
        {
          m_oEventThread = null;
          Dispose();
          return (16);
        }

        // The alive thread reports its connection through the broadcast list as it starts.
        broadcastMgr = LorneLor.BroadcastMain.Broadcast.Instance;
        m_oAliveThread = new RenbetixAliveThread(LocalIPAddress, RemoteIPAddress, RemoteIPPort + 3, KeepAliveTimeout, KeepAlivePeriod);
        m_oAliveThread.OnConnectionNotify += new ConnectionNotify(AliveHandler_OnConnectionNotify);
        if (!m_oAliveThread.StartThread())
        {
          m_oAliveThread = null;
          Dispose();
          return (16);
        }
        // This is set only once both threads are running.
        m_bSessionActive = true;

        // Tell the controller whether to keep its jobs (attachSession) or not (loginSession).
        AtAbort oAbort = new AtAbort();
        oAbort.Reason = bRestartButKeepJobs ? AbortReason.RestartButKeepJobs : AbortReason.DontKeepJobs;
        // The result of this send is not checked, so login reports 0 once both threads run.
        sendPriorityData(oAbort, uiTimeout);
        return (0);
      }
      catch (Exception exp)
      {
        Logging.Instance.Log(0, "SMCSession.internalLoginSession() - Error_Exception= \n" + exp.Message + "\n");
        return (23);
      }
    }

    /// <summary>
    /// Tells the controller the session ends, then closes the channels and stops the threads.
    /// Without an open session it does nothing and returns OK.
    /// </summary>
    public UInt32 logoutSession(UInt32 uiTimeout)
    {
      Logging.Instance.Log(2, "SMCSession.logoutSession() called.\n");
      try
      {
        // Without a session, nothing is sent or closed.
        if (!m_bSessionActive)
          return (0);

        WaitForAbort = false;
        AtAbort oAbort = new AtAbort();
        oAbort.Reason = AbortReason.Logout;
        // The logout abort must go out before Dispose closes the channels.
        sendPriorityData(oAbort, uiTimeout);

        // Cleared first, so the alive thread's disconnect notice does not log out again.
        m_bSessionActive = false;
        Dispose();
        // Success still passes through WriteQueuedXmlLogOnError, here with true and code 0.
        return (WriteQueuedXmlLogOnError(0, true));
      }
      catch (Exception exp)
      {
        Logging.Instance.Log(0, "SMCSession.logoutSession() - Error_Exception= \n" + exp.Message + "\n");
        return (WriteQueuedXmlLogOnError(23, true));
      }
    }

    #endregion
  }
}
