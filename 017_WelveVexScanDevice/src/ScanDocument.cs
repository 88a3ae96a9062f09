using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Drawing;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using StringResources = WelveVex.ScanDevice.LocalizingResources;
using TeldenoNonLocalizingResources = WelveVex.ScanDevice.NonLocalizingResources;

namespace WelveVex.ScanDevice
  {
/// <summary>
/// Used to create, modify and delete the scan objects,</summary>
[ClassInterface(ClassInterfaceType.None)]  
[ComSourceInterfaces(typeof(IScanDocumentEvents))]
[ComVisible(true), Guid("A17A5F75-DE8A-4410-86BC-E2FEB7FF4374")]
public class ScanDocument : IDisposable, _ScanDocument
  {
    #region Private Members
    // there is an external customer that uses the object model - so lets make sure this signature doesn't change!

    // Backing store for DocumentScanningStatusChanged event is not quite safe for multiple handlers in a ScanDocument class, but we only expect to have a single handler anyway
    /// <summary>
    /// document scanning status changed event for internal use. This event gets raised for status changed events occurring in the device. 
    /// Scan head x,y location data is not sent in this event to avoid having to marshal data across the thread boundaries.
    /// </summary>    
    public event EventHandler<DocumentScanningStatusEventArgs> DocumentScanningStatusChanged;

    /// <summary>
    /// COM interop wrapper event for the <see cref="DocumentScanningStatusChanged"/>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public event DocumentScanningStatusChangedEventHandler DocumentScanningStatusChangedCom
    {
        // Wraps the COM delegate in an EventHandler<T>, so COM clients are called from the same
        // raise as .NET subscribers.
        add { DocumentScanningStatusChanged += new EventHandler<DocumentScanningStatusEventArgs>(value.Invoke); }
        remove { DocumentScanningStatusChanged -= new EventHandler<DocumentScanningStatusEventArgs>(value.Invoke); }
    }


    // Backing store for ScriptMessageReceived event is not quite safe for multiple handlers in a ScanDocument class, but we only expect to have a single handler anyway
    /// <summary>
    /// document script message received event for internal use. This event gets raised for script messages received from the device.
    /// </summary>
    public event EventHandler<ScriptMessageEventArgs> ScriptMessageReceived;
    /// <summary>
    /// COM interop wrapper event for the <see cref="ScriptMessageReceived"/>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public event ScriptMessageReceivedEventHandler ScriptMessageReceivedCom
    {
        add { ScriptMessageReceived += new EventHandler<ScriptMessageEventArgs>(value.Invoke); }
        remove { ScriptMessageReceived -= new EventHandler<ScriptMessageEventArgs>(value.Invoke); }
    }


    // Backing store for ScriptCommandReceived event is not quite safe for multiple handlers in a ScanDocument class, but we only expect to have a single handler anyway
    /// <summary>
    /// document script command received event for internal use. Indicates a scanning script command received from the device.
    /// </summary>
    public event EventHandler<ScriptCommandEventArgs> ScriptCommandReceived;
    /// <summary>
    /// COM interop wrapper event for the <see cref="ScriptCommandReceived"/>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public event ScriptCommandReceivedEventHandler ScriptCommandReceivedCom
    {
        add { ScriptCommandReceived += new EventHandler<ScriptCommandEventArgs>(value.Invoke); }
        remove { ScriptCommandReceived -= new EventHandler<ScriptCommandEventArgs>(value.Invoke); }
    }


    // Backing store for TimeEstimationDataRecieved event is not quite safe for multiple handlers in a ScanDocument class, but we only expect to have a single handler anyway
    /// <summary>
    /// document cycle time estimation data received event for internal use. Indicates a cycle time estimation data command received from the device.
    /// </summary>
    public event EventHandler<CycleTimeEstimationDataEventArgs> CycleTimeEstimationDataReceived;
    /// <summary>
    /// COM interop wrapper event for the <see cref="CycleTimeEstimationDataReceived"/>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public event TimeEstimationDataEventHandler TimeEstimationDataRecieved
    {
        // This COM-facing name and delegate type are part of the published interface and differ
        // from CycleTimeEstimationDataReceived. Renaming them would change what COM clients bind
        // to.
        add { CycleTimeEstimationDataReceived += new EventHandler<CycleTimeEstimationDataEventArgs>(value.Invoke); }
        remove { CycleTimeEstimationDataReceived -= new EventHandler<CycleTimeEstimationDataEventArgs>(value.Invoke); }
    }

    //To store scripts and embedded font list, to be stuffed inside ScanningInformation object when required

    /// <summary>
    /// Positive number less than or equal to float.MaxValue.
    /// </summary>
    private static float Version1000 = 10.0f;
    /// <summary>
    /// Written after the marker in every container header. Version1000, the same 10.0f, is written
    /// at the start of each document block.
    /// </summary>
    private static float LsjFileVersion1000 = 10.0f;

    private List<ScanningScriptChunk> scripts;
    private IScanDevice scanningDevice;
    /// <summary>
    /// Set only by the offline constructor; scanningDevice is set only by the others. An offline
    /// document may have a null offline device, in which case stores serialize the
    /// ScanningInformation directly.
    /// </summary>
    private IScanOfflineDevice scanningOfflineDevice; 
    private DistanceUnit distanceUnit;
    private List<VectorImage> vectorImages;
    private PreviewInfo previewInfo;
    private TransformMatrix2D transformMatrix2D; //To specify X/Y transform
    private OffsetVector offset;
    private bool isDisposed;
    private bool isOffline;
    private ScanDocumentDataType scanDocumentDataType;
    private byte[] storedDocumentData;
    /// <summary>
    /// Set by the constructor in DeviceTypeIndependentRawData mode. Offline stores overwrite it
    /// with a newly built object.
    /// </summary>
    private ScanningInformation scanningInformation;
    private List<Lorderia.Hardware.ScanDevice.ScanInterface.EmbeddedFont> embeddedFonts;
    private System.Collections.ObjectModel.Collection<LaserParameters> laserVariables;
    private System.Collections.ObjectModel.Collection<SerialNumber> serialNumberVariables;
    private int iterations;
    private string userName;
    private float serailizationStateSaveDataExpirationTime;
    private bool isSaveAndUseSerailizationState; //Enable Saving and Using Serailization State

    private ScanningCompletionState afterCompletion;
    private ScanningStartingState beforeStart;

    private System.Threading.Thread scriptEventProcessingThread;
    private System.Threading.Semaphore scriptEventSemaphore;
    /// <summary>
    /// Recreated on each StartScanning(). The device event handlers fill it and the worker thread
    /// drains it.
    /// </summary>
    private Queue<EventArgs> scriptEvents;
    private bool abortScriptEventProcessingThread;

    /// <summary>
    ///Magic number beginning to determine valid scan document marker.
    /// </summary>
    private const uint MagicNumber = 4253927250;

    private Dictionary<String, string> metaData;

    private LaserParameters traceAlignLaserParameters;

    #endregion Private Members
    #region Public Properties

    /// <summary>
    /// Returns the PreviewInfo object associated with the ScanDocument object.
    /// </summary>
    [SmapiCppIncluded]
    public PreviewInfo PreviewInfo
    {
        get { return this.previewInfo; }
        set { this.previewInfo = value; }
    }

    /// <summary>
    /// Returns the TransformMatrix2D object associated with the ScanDocument object.
    /// </summary>
    [SmapiCppIncluded]
    public TransformMatrix2D TransformMatrix2D
    {
        get { return this.transformMatrix2D; }
        set { this.transformMatrix2D = value; }
    }

    /// <summary>
    /// Returns the OffsetVector object associated with the ScanDocument object.
    /// </summary>
    [SmapiCppIncluded]
    public OffsetVector Offset
    {
        get { return this.offset; }
        set { this.offset = value; }
    }

    /// <summary>
    /// Returns the ScanningCompletionState object associated with the ScanDocument object.
    /// </summary>
    [SmapiCppIncluded]
    public ScanningCompletionState AfterCompletion
    {
        get { return this.afterCompletion; }
        set { this.afterCompletion = value; }
    }
    /// <summary>
    /// Returns the ScanningStartingState object associated with the ScanDocument object.
    /// </summary>
    [SmapiCppIncluded]
    public ScanningStartingState BeforeStart
    {
        get { return this.beforeStart; }
        set { this.beforeStart = value; }
    }
    /// <summary>
    /// Returns the type of data associated with the ScanDocument object.
    /// </summary>
    [SmapiCppIgnored]
    public ScanDocumentDataType DataType
    {
        get { return this.scanDocumentDataType; }
    }

    /// <summary>
    /// Returns a read only collection of the embedded scripts in the ScanDocument.
    /// </summary>
    [SmapiCppIgnored]
    public ICollection<ScanningScriptChunk> Scripts
    {
        // Returns the backing list itself, so Add and Clear through this property change the
        // document's scripts; AddScript relies on this.
        get { return this.scripts; }
    }

    /// <summary>
    /// Returns the iterations associated with the ScanDocument.
    /// </summary>
    [SmapiCppIncluded]
    public int Iterations
      {
        get { return this.iterations; }
        set { this.iterations = value; }
      }
    /// <summary>
    /// Returns the user name associated with the ScanDocument.
    /// </summary>
    [SmapiCppIncluded]
    public string UserName
      {
        get { return this.userName; }
        private set { this.userName = value; }
      }

    /// <summary>
    /// The SerailizationStateSaveDataExpirationTime in minutes to save and use serailized number state controls.
    /// Default value is 30 minutes.
    /// Can be set when <see cref="IsSaveAndUseSerailizationState"/> is True.
    /// Value range is from 30 to max float value.
    /// </summary>
    [SmapiCppIncluded]
    public float SerailizationStateSaveDataExpirationTime
    {
        get { return this.serailizationStateSaveDataExpirationTime; }
        // Stored as given, with no range check.
        set { this.serailizationStateSaveDataExpirationTime = value; }
    }     
    /// <summary>
    /// <para>
    /// Set to True if the ScanDocument has serial numbers to enable saving serailized number state.
    /// </para>
    /// <para>
    /// If True, serialized number state is allowed to be used when executing a Job.<br />
    /// If False, serialized number state is ignored and its behavior is simlar to older devices that doesn't support this feature.
    /// </para>
    /// <para>
    /// Default value is False.
    /// </para>
    /// </summary>
    [SmapiCppIncluded]
    public bool IsSaveAndUseSerailizationState 
    {
        get { return this.isSaveAndUseSerailizationState; }
        set { this.isSaveAndUseSerailizationState = value; }
    }
    /// <summary>
    /// ScanDocument Name.
    /// </summary>
    [SmapiCppIncluded]
    public string ScanDocumentName { get; private set; }
    /// <summary>
    /// The laser parameters to use when the trace-alignment feature is enabled.
    /// </summary>
    [Obsolete("This property is obsolete. Use TraceAlignLaserParameters property instead.", false)]
    public LaserParameters TraceAligneLaserParameters
    {
        get { return traceAlignLaserParameters; }
        set { traceAlignLaserParameters = value; }
    }
    /// <summary>
    /// The laser parameters to use when the trace-alignment feature is enabled.
    /// </summary>
    [SmapiCppIncluded]
    public LaserParameters TraceAlignLaserParameters
    {
        get { return traceAlignLaserParameters; }
        set { traceAlignLaserParameters = value; }
    }

    #endregion Public Properties
    #region Internal Properties
    /// <summary>
    /// Latest scan document version.
    /// </summary>
    [SmapiCppIncluded]
    public static float LatestVersion
    {
        // Written as the first field of every document block, and passed back to the readers of
        // that block.
        get { return Version1000; }
    }

    /// <summary>
    /// Device's default distance unit.
    /// </summary>
    [SmapiCppIgnored]
    public DistanceUnit DistanceUnit
    {
        get { return distanceUnit; }
    }

    /// <summary>
    /// Flag indicating if the scan shapes should be saved.
    /// </summary>
    internal bool KeepScanShapes { get; set; }


    #endregion Internal Properties
    #region Device Event Handling

    /// <summary>
    /// Builds a new ScanningInformation from the current state on every call, with nothing cached,
    /// so later edits appear in the next call. Images are converted in list order.
    /// </summary>
    private ScanningInformation CreateScanningInformation()
    {
        DistanceUnit distanceUnits = this.distanceUnit;
        
        ScanningInformation scanInformation = new ScanningInformation();

        foreach (ScanningScriptChunk script in this.scripts)
        {
            scanInformation.Scripts.Add(script);
        }

        scanInformation.DistanceUnitType = distanceUnits;

        scanInformation.PreviewInfo = this.previewInfo;

        scanInformation.EmbedFonts(this.embeddedFonts);
        // Laser parameters and serial numbers are handed over as wrapper objects created per item
        // by Select. The sequence is lazy and is evaluated when the receiving method enumerates
        // it.
        scanInformation.EmbedLaserParameterVariables(laserVariables.Select(e => new ScanInterface.LaserVariable(e) { }));
        scanInformation.EmbedSerialNumberVariables(serialNumberVariables.Select(e => new SerialNumber(e) { }));
                
        foreach (VectorImage vectorImage in this.vectorImages)
        {
            ScanInterface.ScanningImage scanningImage = vectorImage.CreateScanningImage();
            scanInformation.AddScanningImage(scanningImage);
            
        }

        // The transform elements and offsets are copied value by value into the
        // ScanningInformation's own matrix.
        scanInformation.TransformMatrix.TransformElement00 = this.transformMatrix2D.M00;
        scanInformation.TransformMatrix.TransformElement01 = this.transformMatrix2D.M01;
        scanInformation.TransformMatrix.TransformElement10 = this.transformMatrix2D.M10;
        scanInformation.TransformMatrix.TransformElement11 = this.transformMatrix2D.M11;
        
        scanInformation.TransformMatrix.OffsetX = this.offset.X;
        scanInformation.TransformMatrix.OffsetY = this.offset.Y;
        scanInformation.TransformMatrix.OffsetZ = this.offset.Z;

        scanInformation.AfterCompletion.BeamHomeEnabled = this.afterCompletion.BeamHomeEnabled;
        scanInformation.AfterCompletion.DisableLaser = this.afterCompletion.DisableLaser;
        scanInformation.AfterCompletion.BeamHomePosition.Copy(this.afterCompletion.BeamHomePosition);
        scanInformation.AfterCompletion.SetLaserOn = this.afterCompletion.SetLaserOn;


        scanInformation.BeforeStart.ResetLaserOn = this.beforeStart.ResetLaserOn;

        scanInformation.Iterations = this.iterations;
        scanInformation.UserName = userName;
        scanInformation.ScanDocumentName = this.ScanDocumentName;

        scanInformation.IsSaveAndUseSerailNumberState = this.isSaveAndUseSerailizationState;
        scanInformation.SerailNumberStateSaveDataExpirationTime = this.serailizationStateSaveDataExpirationTime;
   
        // MetaData is a non-public instance property reached through reflection. If it is renamed
        // or removed, GetProperty returns null and SetValue throws NullReferenceException. This
        // document's own dictionary is passed to the setter.
        var ninfo = scanInformation.GetType().GetProperty("MetaData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        ninfo.SetValue(scanInformation, this.metaData, null);

        scanInformation.TraceAlignLaserParameters = this.traceAlignLaserParameters;

        return scanInformation;
    }

    private void scanningDevice_ScriptMessageReceived(object sender, ScriptMessageEventArgs e)
    {
        // Enqueue and Release happen under the same lock, so any count released here always has
        // its item queued first. These handlers rely on StartScanning() having created
        // scriptEvents and scriptEventSemaphore.
        lock (((System.Collections.ICollection)this.scriptEvents).SyncRoot)
        {
            this.scriptEvents.Enqueue(e);
            this.scriptEventSemaphore.Release();
        }
    }

    /// <summary>
    /// Cycle time data goes through the same queue and worker as script messages and commands, so
    /// handlers see all three kinds in arrival order.
    /// </summary>
    private void scanningDevice_CycleTimeEstimationDataReceived(object sender, CycleTimeEstimationDataEventArgs e)
    {
        lock (((System.Collections.ICollection)this.scriptEvents).SyncRoot)
        {
            this.scriptEvents.Enqueue(e);
            this.scriptEventSemaphore.Release();
        }
    }

    private void scanningDevice_ScanningStatusChanged(object sender, ScanInterface.ScanningStatusEventArgs e)
    {
        // With no subscriber, every status change is dropped, but the delayed release after
        // NotScanning still runs. Statuses other than the three below are ignored. The run's
        // semaphore is taken before the status goes out, since a start made on that status
        // replaces it.
        Semaphore semaphore = this.scriptEventSemaphore;
        if (DocumentScanningStatusChanged != null)
        {
            if (e.ScanningStatus == ScanInterface.DeviceScanningStatus.Scanning)
            {
                RaiseDocumentScanningStatusChanged(e);
            }            
            else if (e.ScanningStatus == ScanInterface.DeviceScanningStatus.NotScanning)
            {
                RaiseDocumentScanningStatusChanged(e);
            }
            else if (e.ScanningStatus == ScanInterface.DeviceScanningStatus.Paused)
            {
                RaiseDocumentScanningStatusChanged(e);
            }
        }
        if (e.ScanningStatus == ScanInterface.DeviceScanningStatus.NotScanning && semaphore != null)
        {
            // The delayed release runs on its own thread so the device's status callback is
            // not held for the one-second wait. A document never started has no worker to end.
            Thread threadCall = new Thread(() => WaitAndSendAbortSignalCall(semaphore));
            threadCall.Name = TeldenoNonLocalizingResources.ThreadName_ScanDocumet_AbortScriptMessageReceiveThread;
            threadCall.Start();
        }
    }
    private void WaitAndSendAbortSignalCall(Semaphore semaphore)
    {
        // Dispose may close the semaphore during this one-second wait. Release on a closed
        // semaphore throws ObjectDisposedException, which is caught so this short-lived thread
        // ends quietly.
        Thread.Sleep(1000);
        try
        {
            // The abort flag is set first, so this wake-up with no queued item ends the worker's
            // loop, unless a new start made its own semaphore and worker during the wait.
            if (semaphore == this.scriptEventSemaphore)
            {
                this.abortScriptEventProcessingThread = true;
            }
            semaphore.Release();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private void scanningDevice_ScriptCommandReceived(object sender, ScriptCommandEventArgs e)
    {
        lock (((System.Collections.ICollection)this.scriptEvents).SyncRoot)
        {
            this.scriptEvents.Enqueue(e);
            this.scriptEventSemaphore.Release();
        }
    }

    private void RaiseDocumentScanningStatusChanged(ScanInterface.ScanningStatusEventArgs scanningStatusEventArgs)
    {
        // Device values that have no case below leave these defaults, NotScanning and None.
        DocumentScanningStatus documentScanningStatus = DocumentScanningStatus.NotScanning;
        DocumentScanningStatusChangeReason documentScanningStatusChangeReason = DocumentScanningStatusChangeReason.None;

        switch (scanningStatusEventArgs.ScanningStatus)
        {
            case ScanInterface.DeviceScanningStatus.NotScanning:
                documentScanningStatus = DocumentScanningStatus.NotScanning;
                break;
            case ScanInterface.DeviceScanningStatus.Scanning:
                documentScanningStatus = DocumentScanningStatus.Scanning;
                break;
            case ScanInterface.DeviceScanningStatus.Paused:
                documentScanningStatus = DocumentScanningStatus.Paused;
                break;
        }

        switch (scanningStatusEventArgs.ScanningStatusChangeReason)
        {
            case ScanInterface.DeviceScanningStatusChangeReason.None:
                documentScanningStatusChangeReason = DocumentScanningStatusChangeReason.None;
                break;
            case ScanInterface.DeviceScanningStatusChangeReason.Completed:
                documentScanningStatusChangeReason = DocumentScanningStatusChangeReason.Completed;
                break;
            case ScanInterface.DeviceScanningStatusChangeReason.Aborted:
                documentScanningStatusChangeReason = DocumentScanningStatusChangeReason.Aborted;
                break;
            case ScanInterface.DeviceScanningStatusChangeReason.Disconnected:
                documentScanningStatusChangeReason = DocumentScanningStatusChangeReason.Disconnected;
                break;
            case ScanInterface.DeviceScanningStatusChangeReason.DeviceException:
                documentScanningStatusChangeReason = DocumentScanningStatusChangeReason.DeviceException;
                break;
        }

        // Each status change is raised on a new thread, so the device callback returns at once.
        // Two changes in quick succession run on separate threads and may reach handlers in either
        // order or at the same time.
        Thread notifyThread = new Thread(() =>
        {
            if (this.DocumentScanningStatusChanged != null)
            {
                this.DocumentScanningStatusChanged(this, new DocumentScanningStatusEventArgs(documentScanningStatus, documentScanningStatusChangeReason));
            }
        });
        notifyThread.Name = TeldenoNonLocalizingResources.ThreadName_ScanDocumet_DocumentScanningStatusChangeNotifyThread;
        notifyThread.Start();
    }

    #endregion Device Event Handling
    #region Private Methods

    /// <summary>
    /// Only settings are copied into the document. Images, fonts, laser variables, serial numbers
    /// and trace-align parameters stay in scanningInformation, which is what
    /// DeviceTypeIndependentRawData sends and stores.
    /// </summary>
    private void UpdateScanDocumentFromScanningInformation()
    {
        this.transformMatrix2D.M00 = this.scanningInformation.TransformMatrix.TransformElement00;
        this.transformMatrix2D.M01 = this.scanningInformation.TransformMatrix.TransformElement01;
        this.transformMatrix2D.M10 = this.scanningInformation.TransformMatrix.TransformElement10;
        this.transformMatrix2D.M11 = this.scanningInformation.TransformMatrix.TransformElement11;

        this.offset.X = this.scanningInformation.TransformMatrix.OffsetX;
        this.offset.Y = this.scanningInformation.TransformMatrix.OffsetY;
        this.offset.Z = this.scanningInformation.TransformMatrix.OffsetZ;

        this.previewInfo.Enabled = this.scanningInformation.PreviewInfo.Enabled;
        this.previewInfo.Speed = this.scanningInformation.PreviewInfo.Speed;
        this.previewInfo.UseSpeedOverride = this.scanningInformation.PreviewInfo.UseSpeedOverride;

        this.afterCompletion.BeamHomeEnabled = this.scanningInformation.AfterCompletion.BeamHomeEnabled;
        this.afterCompletion.BeamHomePosition.X = this.scanningInformation.AfterCompletion.BeamHomePosition.X;
        this.afterCompletion.BeamHomePosition.Y = this.scanningInformation.AfterCompletion.BeamHomePosition.Y;
        this.afterCompletion.BeamHomePosition.Z = this.scanningInformation.AfterCompletion.BeamHomePosition.Z;
        this.afterCompletion.DisableLaser = this.scanningInformation.AfterCompletion.DisableLaser;
        this.afterCompletion.SetLaserOn = this.scanningInformation.AfterCompletion.SetLaserOn;


        this.beforeStart.ResetLaserOn = this.scanningInformation.BeforeStart.ResetLaserOn;

        // AddRange appends, so the scripts list must be empty on entry. The constructor calls
        // SetDefaultValues just before this.
        this.scripts.AddRange(this.scanningInformation.Scripts);

        // The as cast yields null if the property holds anything other than Dictionary<string,
        // string>. This is the only place metaData is set for the constructor that loads a
        // ScanningInformation.
        this.metaData = this.scanningInformation.GetType().GetProperty("MetaData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(this.scanningInformation, null) as Dictionary<string, string>;
        this.iterations = this.scanningInformation.Iterations;
        this.userName = this.scanningInformation.UserName;
        this.ScanDocumentName = this.scanningInformation.ScanDocumentName;

        this.isSaveAndUseSerailizationState = this.scanningInformation.IsSaveAndUseSerailNumberState;
        this.serailizationStateSaveDataExpirationTime = this.scanningInformation.SerailNumberStateSaveDataExpirationTime; 
    }

    /// <summary>
    /// Writes the editable settings back before a start. Images, fonts, laser variables, serial
    /// numbers and trace-align parameters in scanningInformation are left as loaded.
    /// </summary>
    private void UpdateScanningInformationFromScanDocument()
    {
        this.scanningInformation.TransformMatrix.TransformElement00 = this.transformMatrix2D.M00;
        this.scanningInformation.TransformMatrix.TransformElement01 = this.transformMatrix2D.M01;
        this.scanningInformation.TransformMatrix.TransformElement10 = this.transformMatrix2D.M10;
        this.scanningInformation.TransformMatrix.TransformElement11 = this.transformMatrix2D.M11;

        this.scanningInformation.TransformMatrix.OffsetX = this.offset.X;
        this.scanningInformation.TransformMatrix.OffsetY = this.offset.Y;
        this.scanningInformation.TransformMatrix.OffsetZ = this.offset.Z;

        this.scanningInformation.PreviewInfo.Enabled = this.previewInfo.Enabled;
        this.scanningInformation.PreviewInfo.Speed = this.previewInfo.Speed;
        this.scanningInformation.PreviewInfo.UseSpeedOverride = this.previewInfo.UseSpeedOverride;

        this.scanningInformation.AfterCompletion.BeamHomeEnabled = this.afterCompletion.BeamHomeEnabled;
        this.scanningInformation.AfterCompletion.BeamHomePosition.X = this.afterCompletion.BeamHomePosition.X;
        this.scanningInformation.AfterCompletion.BeamHomePosition.Y = this.afterCompletion.BeamHomePosition.Y;
        this.scanningInformation.AfterCompletion.BeamHomePosition.Z = this.afterCompletion.BeamHomePosition.Z;
        this.scanningInformation.AfterCompletion.DisableLaser = this.afterCompletion.DisableLaser;
        // Cleared first so that repeated starts do not append the scripts a second time.
        this.scanningInformation.Scripts.Clear();
        foreach (ScanningScriptChunk script in this.scripts)
        {
            this.scanningInformation.Scripts.Add(script);
        }
        this.scanningInformation.AfterCompletion.SetLaserOn = this.afterCompletion.SetLaserOn;

        this.scanningInformation.BeforeStart.ResetLaserOn = this.beforeStart.ResetLaserOn;

        var ninfo = this.scanningInformation.GetType().GetProperty("MetaData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        ninfo.SetValue(this.scanningInformation, this.metaData, null);
        this.scanningInformation.Iterations = this.iterations;
        this.scanningInformation.UserName = this.userName;
        this.scanningInformation.ScanDocumentName = this.ScanDocumentName;

        this.scanningInformation.IsSaveAndUseSerailNumberState = this.isSaveAndUseSerailizationState;
        this.scanningInformation.SerailNumberStateSaveDataExpirationTime = this.serailizationStateSaveDataExpirationTime;
    }

    private void ScriptMessageReceiveThread()
    {
        // The flag is read only at the top of each pass. Setting it must therefore be followed by
        // a Release, otherwise the thread stays blocked in WaitOne.
        Semaphore semaphore = this.scriptEventSemaphore;
        while (this.abortScriptEventProcessingThread == false)
        {
            EventArgs eventArg = null;
            // Each semaphore count gives one wake-up. Counts released without a queued item leave
            // eventArg null and nothing is raised. Such releases come from the delayed NotScanning
            // release, a failed start or Dispose. After that, the loop tests the abort flag again.
            // A worker whose semaphore a later start has replaced leaves the queue to the new one.
            semaphore.WaitOne();
            if (semaphore != this.scriptEventSemaphore)
            {
                break;
            }
            lock (((System.Collections.ICollection)this.scriptEvents).SyncRoot)
            {
                // The count check keeps those empty wake-ups from calling Dequeue on an empty
                // queue, which would throw InvalidOperationException.
                if (this.scriptEvents.Count > 0)
                {
                    eventArg = this.scriptEvents.Dequeue();
                }
            }

            // Events are dispatched by runtime type, and any other EventArgs type is dropped.
            // Handlers run on this worker thread one at a time, so a slow handler delays every
            // later event.
            ScriptCommandEventArgs commandEventArg = eventArg as ScriptCommandEventArgs;
            if (commandEventArg != null)
            {
                if (this.ScriptCommandReceived != null)
                {
                    this.ScriptCommandReceived(this, commandEventArg);
                }
            }
            else
            {
                ScriptMessageEventArgs scriptEventArg = eventArg as ScriptMessageEventArgs;
                if (scriptEventArg != null)
                {
                    if (this.ScriptMessageReceived != null)
                    {
                        this.ScriptMessageReceived(this, scriptEventArg);
                    }
                }
                else
                {
                    var timeEstimationDataEventArg = eventArg as CycleTimeEstimationDataEventArgs;
                    if (timeEstimationDataEventArg != null)
                    {
                        if (this.CycleTimeEstimationDataReceived != null)
                        {
                            this.CycleTimeEstimationDataReceived(this, timeEstimationDataEventArg);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every constructor calls this, so any value set before the call is overwritten. metaData is
    /// not set here; each constructor assigns it.
    /// </summary>
    private void SetDefaultValues()
      {
        this.vectorImages = new List<VectorImage>();
        this.transformMatrix2D = new TransformMatrix2D();
        this.offset = new OffsetVector();
        this.embeddedFonts = new List<Lorderia.Hardware.ScanDevice.ScanInterface.EmbeddedFont>();
        this.previewInfo = new PreviewInfo();
        this.afterCompletion = new ScanningCompletionState();
        this.beforeStart = new ScanningStartingState();
        this.scripts = new List<ScanningScriptChunk>();
        this.laserVariables = new System.Collections.ObjectModel.Collection<LaserParameters>();
        this.serialNumberVariables = new System.Collections.ObjectModel.Collection<SerialNumber>();
        this.iterations = 1; //By default when a new ScanDocument is created, iterations = one permanently
        this.userName = String.Empty;
        this.ScanDocumentName = String.Empty;
        this.traceAlignLaserParameters = new LaserParameters();
        this.KeepScanShapes = false;
      }

    private void AddShapes(ScanLayer layer, LaserParameters laserParameters, VectorImage vectorImage)
    {
        LaserParameters layerLaserParameters = laserParameters;
        if (layer.LaserParameters != null)
        {
            layerLaserParameters = layer.LaserParameters;
        }
        ScanDocumentHelper.AddShapes(layer.ShapeList, layerLaserParameters, vectorImage);
    }
    #endregion Private Methods
    #region Constructors

    /// <summary>
    /// <para>This constructor is used when a .Net client application(like SCU) wants to contruct
    /// the scan document from scratch</para>
    /// <para>This constructor is invoked internally by the Stratix SDK, when the Client calls the 
    /// ScanDeviceManager.CreateOfflineScanningJob() method.</para>
    /// </summary>
    /// <param name="scanningOfflineDevice">Indicates the offline device to be used in the ScanDocument object</param>
    /// <param name="distanceUnit">Indicates the device distanceUnit to be used in the ScanDocument object.</param>
    internal ScanDocument(IScanOfflineDevice scanningOfflineDevice, DistanceUnit distanceUnit)
      {
        this.scanDocumentDataType = ScanDocumentDataType.ApiData;

        // Offline documents keep scanningDevice null. The scanning methods test isOffline before
        // using it.
        this.isOffline = true;
        this.scanningOfflineDevice = scanningOfflineDevice;
        this.distanceUnit = distanceUnit;
        this.metaData = new Dictionary<string, string>();
        this.SetDefaultValues();
      }

    /// <summary>
    /// <para>This constructor is used when a .Net client application(like SCU) wants to contruct
    /// the scanDocument from scratch</para>
    /// <para>This constructor is invoked internally by the Stratix SDK, when the client calls the 
    /// ScanDeviceManager.CreateScanningJob() method.</para>
    /// </summary>
    /// <param name="scanningDevice">Indicates the device to be used in the ScanDocument object</param>
    /// <param name="distanceUnit">Indicates the device distanceUnit to be used in the ScanDocument object.</param>
    internal ScanDocument(IScanDevice scanningDevice, DistanceUnit distanceUnit)
    {
        this.scanDocumentDataType = ScanDocumentDataType.ApiData;
        this.scanningDevice = scanningDevice;
        this.distanceUnit = distanceUnit;
        this.metaData = new Dictionary<string, string>();
        scanningDevice.ScanningStatusChanged += new EventHandler<ScanInterface.ScanningStatusEventArgs>(this.scanningDevice_ScanningStatusChanged);
        scanningDevice.ScriptMessageReceived += new EventHandler<ScriptMessageEventArgs>(this.scanningDevice_ScriptMessageReceived);
        scanningDevice.ScriptCommandReceived += new EventHandler<ScriptCommandEventArgs>(this.scanningDevice_ScriptCommandReceived);
        scanningDevice.CycleTimeEstimationDataReceived += new EventHandler<CycleTimeEstimationDataEventArgs>(this.scanningDevice_CycleTimeEstimationDataReceived);
        this.SetDefaultValues();
    }

    /// <summary>
    /// <para>This constructor is used when .Net client application(like scu) will instantiate a ScanDocument object
    /// when an already existing job is opened using the OpenScanJob() method passing the ScanDocument Bytes.</para>
    /// <para>This constructor is invoked internally by the Stratix SDK, when the Client calls the 
    /// ScanDeviceManager.OpenScanningJob() method passing the ScanDocument Bytes</para>
    /// <param name="storedDocumentData">The ScanDocument Bytes</param> 
    /// </summary>
    internal ScanDocument(IScanDevice scanningDevice, byte[] storedDocumentData)
      {
        // The bytes are kept as given. They are sent unchanged, and stored unchanged apart from
        // the container wrapping. EmbedFont refuses changes because the data type is not ApiData.
        this.storedDocumentData = storedDocumentData;
        this.scanDocumentDataType = ScanDocumentDataType.DeviceTypeSpecificRawData;
        this.scanningDevice = scanningDevice;
        this.metaData = new Dictionary<string, string>();

        scanningDevice.ScanningStatusChanged += new EventHandler<ScanInterface.ScanningStatusEventArgs>(this.scanningDevice_ScanningStatusChanged);
        scanningDevice.ScriptMessageReceived += new EventHandler<ScriptMessageEventArgs>(this.scanningDevice_ScriptMessageReceived);
        scanningDevice.ScriptCommandReceived += new EventHandler<ScriptCommandEventArgs>(this.scanningDevice_ScriptCommandReceived);
        scanningDevice.CycleTimeEstimationDataReceived += new EventHandler<CycleTimeEstimationDataEventArgs>(this.scanningDevice_CycleTimeEstimationDataReceived);

        this.SetDefaultValues();
      }

    /// <summary>
    /// <para>This constructor is used when .Net client application(like scu) will instantiate a ScanDocument object
    /// when an already existing job is opened using the OpenScanningJob() method passing the ScanDocument.</para>
    /// <para>This constructor is invoked internally by the Stratix SDK, when the Client calls the 
    /// ScanDeviceManager.OpenScanningJob() method passing the ScanDocument Bytes</para>
    /// <param name="scanningInformation">ScanDocument itself</param> 
    /// </summary>
    internal ScanDocument(IScanDevice scanningDevice, ScanningInformation scanningInformation)
    {
        this.scanningInformation = scanningInformation;
        this.scanDocumentDataType = ScanDocumentDataType.DeviceTypeIndependentRawData;
        this.scanningDevice = scanningDevice;


        scanningDevice.ScanningStatusChanged += new EventHandler<ScanInterface.ScanningStatusEventArgs>(this.scanningDevice_ScanningStatusChanged);
        scanningDevice.ScriptMessageReceived += new EventHandler<ScriptMessageEventArgs>(this.scanningDevice_ScriptMessageReceived);
        scanningDevice.ScriptCommandReceived += new EventHandler<ScriptCommandEventArgs>(this.scanningDevice_ScriptCommandReceived);
        scanningDevice.CycleTimeEstimationDataReceived += new EventHandler<CycleTimeEstimationDataEventArgs>(this.scanningDevice_CycleTimeEstimationDataReceived);

        this.SetDefaultValues();           
        this.laserVariables = new System.Collections.ObjectModel.Collection<LaserParameters>();
        this.serialNumberVariables = new System.Collections.ObjectModel.Collection<SerialNumber>();
        this.previewInfo = new PreviewInfo();

        // Must run after SetDefaultValues, which creates the objects this method writes into.
        this.UpdateScanDocumentFromScanningInformation();
    }
    #endregion Constructors
    #region OM API Implementation

    #region Scanning
    /// <summary>
    /// <para>Method for starting the scanning.</para>
    /// <para>This call will be rejected if scanning is already in progress i.e <see cref="WelveVex.ScanDevice.Base.DeviceScanningStatus.Scanning" />
    /// or the device has not been initialized i.e <see cref="WelveVex.ScanDevice.Base.DeviceConnectionStatus.Disconnected" /></para>
    /// </summary>
    [SmapiCppIncluded]
    public void StartScanning(StorageLocation localJobLocation, string localJobName, JobExecutionMode executionMode = JobExecutionMode.ExecuteOnce)
    {
         if (this.isOffline)
          {
            throw new NotSupportedException(StringResources.ErrorMsg_ScanningNotSupported);
          }

        if (this.isDisposed)
          {
            throw new ObjectDisposedException(TeldenoNonLocalizingResources.ErrorMsgObject_ScanDocument_ScanDocument, StringResources.ErrorMsg_ScanDocument_DisposedInstance);
          }

        if (this.scanningDevice.ConnectionStatus != ScanInterface.DeviceConnectionStatus.Connected)
        {
            throw new DeviceNotConnectedException(StringResources.ErrorMsg_ScanDocument_MarkingFailedNotConnected);
        }
        
        ScanInterface.StartScanningStatus startScanningStatus = ScanInterface.StartScanningStatus.Success;
        // This overload starts no worker thread and sends no document data. The device runs the
        // job stored at localJobLocation under localJobName, and the abort flag is left set.
        this.scriptEvents = new Queue<EventArgs>();
        this.abortScriptEventProcessingThread = true;
        this.scriptEventSemaphore = new Semaphore(0, Int32.MaxValue);

        try
        {
            ScanInterface.JobExecutionStyle jobExecutionStyle = ScanInterface.JobExecutionStyle.ExecuteOnce;
            // Any executionMode without a case here falls back to ExecuteOnce.
            switch (executionMode)
            {
                case JobExecutionMode.ExecuteOnce:
                    jobExecutionStyle = ScanInterface.JobExecutionStyle.ExecuteOnce;
                    break;
                case JobExecutionMode.ExecuteContinuous:
                    jobExecutionStyle = ScanInterface.JobExecutionStyle.ExecuteContinuous;
                    break;
                default:
                    break;
            }
            startScanningStatus = this.scanningDevice.StartScanning(localJobLocation, localJobName, jobExecutionStyle);
        }
        catch (Exception ex)
        {
            throw new DeviceFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_ScanDocument_MarkingFailedReason, this.scanningDevice.FriendlyName, ex.Message), this.scanningDevice.FriendlyName, ex.Message, ex);
        }
        
        // A null status counts as success. Only the two failure values throw.
        if (startScanningStatus != null)
        {
            switch (startScanningStatus.StartScanningCallStatus)
            {
                case ScanInterface.StartScanningCallStatus.DeviceCommunicationFailure: //Represents a failure notified through a status of StartScanning call. i.e a communication error has occurred when processing the markJob command.
                    throw new DeviceCommunicationFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_ScanDocument_MarkingFailedReason, this.scanningDevice.FriendlyName, startScanningStatus.Message), this.scanningDevice.FriendlyName, startScanningStatus.Message);
                case ScanInterface.StartScanningCallStatus.DeviceFailure: //Represents a failure notified through a status of StartScanning call. i.e A general operation error has occurred when processing the markJob command
                    throw new DeviceFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_ScanDocument_MarkingFailedReason, this.scanningDevice.FriendlyName, startScanningStatus.Message), this.scanningDevice.FriendlyName, startScanningStatus.Message); 
            }
        }
    }
    
    /// <summary>
    /// <para>Method for starting the scanning.</para>
    /// </summary>
    [SmapiCppIncluded]
    public void StartScanning()
      {        
        if (this.isOffline)
          {
            throw new NotSupportedException(StringResources.ErrorMsg_ScanningNotSupported);
          }

        if (this.isDisposed)
          {
            throw new ObjectDisposedException(TeldenoNonLocalizingResources.ErrorMsgObject_ScanDocument_ScanDocument, StringResources.ErrorMsg_ScanDocument_DisposedInstance);
          }

        if (this.scanningDevice.ConnectionStatus != ScanInterface.DeviceConnectionStatus.Connected)
        {
            throw new DeviceNotConnectedException(StringResources.ErrorMsg_ScanDocument_MarkingFailedNotConnected);
        }

        ScanInterface.StartScanningStatus startScanningStatus = ScanInterface.StartScanningStatus.Success;
        
        // The queue, flag and semaphore are recreated on each start. They must exist before the
        // device call, because the device handlers write to them as soon as events arrive. The
        // worker is started before the call so that queued events get dispatched.
        this.scriptEvents = new Queue<EventArgs>();
        this.abortScriptEventProcessingThread = false;
        // The initial count of 0 makes the worker block until the first event. The maximum of
        // Int32.MaxValue keeps Release from throwing SemaphoreFullException however many events
        // pile up.
        this.scriptEventSemaphore = new Semaphore(0, Int32.MaxValue);
        this.scriptEventProcessingThread = new Thread(this.ScriptMessageReceiveThread);
        this.scriptEventProcessingThread.Name = TeldenoNonLocalizingResources.ThreadName_ScanDocumet_ScriptMessageReceiveThread;
        this.scriptEventProcessingThread.Start();
                        

        try
        {
            // ApiData builds a new ScanningInformation from the current objects on every start.
            // DeviceTypeIndependentRawData first writes the edited settings into the loaded
            // ScanningInformation. DeviceTypeSpecificRawData sends the stored bytes as they are,
            // so edits made through this object do not reach the device.
            switch (this.scanDocumentDataType)
            {
                case ScanDocumentDataType.ApiData:
                    ScanInterface.ScanningInformation scanningInformation = CreateScanningInformation();
                    
                    startScanningStatus = this.scanningDevice.StartScanning(scanningInformation);
                    break;
                case ScanDocumentDataType.DeviceTypeIndependentRawData:
                    UpdateScanningInformationFromScanDocument();

                    startScanningStatus = this.scanningDevice.StartScanning(this.scanningInformation);
                    break;
                case ScanDocumentDataType.DeviceTypeSpecificRawData:
                    startScanningStatus = this.scanningDevice.StartScanning(this.storedDocumentData);
                    break;
            }
        }
        catch (Exception ex)
        {
            // The flag is set before the Release so the woken worker leaves its loop instead of
            // blocking again. The same pairing is repeated for each failure status below.
            this.abortScriptEventProcessingThread = true;
            this.scriptEventSemaphore.Release();
            throw new DeviceFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_ScanDocument_MarkingFailedReason, this.scanningDevice.FriendlyName, ex.Message), this.scanningDevice.FriendlyName, ex.Message, ex);
        }
        
        // A null status counts as success. Only the two failure values stop the worker and throw,
        // and any other value returns normally.
        if (startScanningStatus != null)
        {
            switch (startScanningStatus.StartScanningCallStatus)
            {
                case ScanInterface.StartScanningCallStatus.DeviceCommunicationFailure: //Represents a failure notified through a status of StartScanning call. i.e a communication error has occurred when processing the markJob command.
                    this.abortScriptEventProcessingThread = true;
                    this.scriptEventSemaphore.Release();
                    throw new DeviceCommunicationFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_ScanDocument_MarkingFailedReason, this.scanningDevice.FriendlyName, startScanningStatus.Message), this.scanningDevice.FriendlyName, startScanningStatus.Message);
                case ScanInterface.StartScanningCallStatus.DeviceFailure: //Represents a failure notified through a status of StartScanning call. i.e A general operation error has occurred when processing the markJob command
                    this.abortScriptEventProcessingThread = true;
                    this.scriptEventSemaphore.Release();
                    throw new DeviceFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_ScanDocument_MarkingFailedReason, this.scanningDevice.FriendlyName, startScanningStatus.Message), this.scanningDevice.FriendlyName, startScanningStatus.Message);      
            }
        }
    }

    
    /// <summary>
    /// <para>Stops the document currently being scanned</para>
    /// <para>This call will be ignored if the device is not scanning</para>
    /// </summary>
    [SmapiCppIncluded]
    public void StopScanning()
      {
        if (this.isOffline)
          {
            throw new NotSupportedException(StringResources.ErrorMsg_ScanningNotSupported);
          }

        this.scanningDevice.StopScanning();
      }

    /// <summary>
    /// <para>Pauses the document being scanned</para>
    /// <para>This call will be ignored if the device is not scanning</para>
    /// </summary>
    [SmapiCppIncluded]
    public void PauseScanning()
      {
        if (this.isOffline)
          {
            throw new NotSupportedException(StringResources.ErrorMsg_ScanningNotSupported);
          }

        this.scanningDevice.PauseScanning();
      }

    /// <summary>
    /// <para>Resume the document being scanned</para>
    /// <para>This call will be ignored if the device is paused</para>
    /// </summary>
    [SmapiCppIncluded]
    public void ResumeScanning()
      {
        if (this.isOffline)
          {
            throw new NotSupportedException(StringResources.ErrorMsg_ScanningNotSupported);
          }

        this.scanningDevice.ResumeScanning();
      }
    #endregion Scanning
    #region Embedding
    /// <summary>
    /// <para>This method allows embedding binary data for specifed font inside the scan document file.</para>
    /// <para>On successive calls of this method, the specifed unicode values will be added to the the existing font data.</para>
    /// </summary>
    /// <param name="fontName">
    /// <para>A <see cref="P:System.Drawing.Font.Name">string</see> that represents the name of the font. If the font is not available
    /// on this device, this parameter specifies a default font on the device.</para>
    /// <para>This method does not check if a another font with the same name as in <paramref name="fontName" /> is already embedded.</para>
    /// </param>
    /// <param name="fontStyle">A <see cref="T:System.Drawing.FontStyle">FontStyle</see> that represents the style information for
    /// the new <see cref="T:System.Drawing.Font">Font</see>.</param>
    /// <param name="unicodeRanges">A <see cref="T:System.Collections.Generic.IEnumerable`1">List</see> of <see cref="T:WelveVex.ScanDevice.Base.UnicodeRange">UnicodeRange</see> objects representing the character ranges to be embedded.</param>
    /// <exception cref="T:System.InvalidOperationException">This exception will be thrown if this ScanDocument was constructed to
    /// directly represent actual scan document data.</exception>
    /// <exception cref="T:WelveVex.ScanDevice.FontNotSupportedException">If the specified font has been only installed in a memory file.</exception>
    /// <exception cref="T:System.Exception">Also, this method rethrows exceptions encountered when accessing the list of available fonts on the current Stratix installation.</exception>
    /// <remarks>
    /// <para>The <c>fontName</c> parameter represents the <b>actual</b> font name and <b>not</b> the <b>GDI Family Name</b>.</para>
    /// <para>Embedding fonts is necessary when document text was entered using a custom script.</para>
    /// <para>For example: Using the TrueTypeText.Add scripting function on-device or the <see cref="M:WelveVex.ScanDevice.ScanLayer.AddTrueTypeText(System.String,WelveVex.ScanDevice.Base.OffsetVector,System.Single,System.Drawing.FontStyle,System.Drawing.Font,WelveVex.ScanDevice.Base.PointF,WelveVex.ScanDevice.Base.OffsetVector,WelveVex.ScanDevice.ScanLayer.TextAlignment,WelveVex.ScanDevice.ScanLayer.SubTextStringReplaceCriteria,WelveVex.ScanDevice.Base.LaserParameters)">ScanLayer.AddTrueTypeText API</see> in the SDK - in this helper method also fonts are automatically embedded!</para>
    /// </remarks>
    [SmapiCppIncluded]
    public void EmbedFont(string fontName, FontStyle fontStyle, IEnumerable<UnicodeRange> unicodeRanges)
      {
        if (this.scanDocumentDataType != ScanDocumentDataType.ApiData)
          {
            throw new InvalidOperationException(StringResources.ErrorMsg_ScanDocument_BinaryEmbeddedFontsCannotBeChanged);
          }

        string baseFontName = fontName;
        // The check may replace baseFontName through the ref parameter, and the replaced name is
        // what gets matched and stored. When the check returns false, nothing is embedded and no
        // error is raised.
        if (ScanDeviceSupportiveFunctions.CheckFontIsValidAndThrowException(fontName, ref baseFontName)) //this might throw an exception which is fine - see method
          {
            foreach (var embeddedFont in this.embeddedFonts)
              {
                // A match needs the same font name, ignoring case, and exactly the same style, so
                // Bold and Bold|Italic are separate entries.
                if (String.Compare(embeddedFont.FontName, baseFontName, StringComparison.OrdinalIgnoreCase) == 0
                    && embeddedFont.FontStyle == fontStyle)
                  {
                    //add only the new unicode ranges to the existing font resource
                    foreach (var ur in unicodeRanges)
                      {
                        // Ranges are appended without checking for overlap, so embedding the same
                        // range twice lists it twice.
                        embeddedFont.UnicodeRanges.Add(ur);
                      }
                    return;
                  }
              }
            this.embeddedFonts.Add(new Lorderia.Hardware.ScanDevice.ScanInterface.EmbeddedFont(baseFontName, fontStyle, unicodeRanges));
          }
      }

    /// <summary>
    /// <para>This method allows embedding binary data for specifed font inside the scan document file.</para>
    /// <para>On successive calls of this method, the specifed unicode values will be added to the the existing font data.</para>
    /// </summary>
    /// <param name="fontName">
    /// <para>A <see cref="P:System.Drawing.Font.Name">string</see> that represents the name of the font. If the font is not available
    /// on this device, this parameter specifies a default font on the device.</para>
    /// <para>This method does not check if a another font with the same name as in <paramref name="fontName" /> is already embedded.</para>
    /// </param>
    /// <param name="fontStyle">A <see cref="T:System.Drawing.FontStyle">FontStyle</see> that represents the style information for
    /// the new <see cref="T:System.Drawing.Font">Font</see>.</param>
    /// <param name="unicodeRanges">The <see cref="T:WelveVex.ScanDevice.Base.UnicodeRange">UnicodeRange</see> object representing the character ranges to be embedded.</param>
    /// <exception cref="T:System.InvalidOperationException">This exception will be thrown if this ScanDocument was constructed to
    /// directly represent actual scan document data.</exception>
    /// <exception cref="T:WelveVex.ScanDevice.FontNotSupportedException">If the specified font has been only installed in a memory file.</exception>
    /// <exception cref="T:System.Exception">Also, this method rethrows exceptions encountered when accessing the list of available fonts on the current Stratix installation.</exception>
    /// <remarks>
    /// <para>The <c>fontName</c> parameter represents the <b>actual</b> font name and <b>not</b> the <b>GDI Family Name</b>.</para>
    /// <para>Embedding fonts is necessary when document text was entered using a custom script.</para>
    /// <para>For example: Using the TrueTypeText.Add scripting function on-device or the <see cref="M:WelveVex.ScanDevice.ScanLayer.AddTrueTypeText(System.String,WelveVex.ScanDevice.Base.OffsetVector,System.Single,System.Drawing.FontStyle,System.Drawing.Font,WelveVex.ScanDevice.Base.PointF,WelveVex.ScanDevice.Base.OffsetVector,WelveVex.ScanDevice.ScanLayer.TextAlignment,WelveVex.ScanDevice.ScanLayer.SubTextStringReplaceCriteria,WelveVex.ScanDevice.Base.LaserParameters)">ScanLayer.AddTrueTypeText API</see> in the SDK - in this helper method also fonts are automatically embedded!</para>
    /// </remarks>
    [SmapiCppIncluded]
    public void EmbedFont(string fontName, int fontStyle, UnicodeRange unicodeRanges)
    {
        if (this.scanDocumentDataType != ScanDocumentDataType.ApiData)
        {
            throw new InvalidOperationException(StringResources.ErrorMsg_ScanDocument_BinaryEmbeddedFontsCannotBeChanged);
        }

        string baseFontName = fontName;
        //this might throw an exception which is fine - see method
        if (ScanDeviceSupportiveFunctions.CheckFontIsValidAndThrowException(fontName, ref baseFontName)) 
        {
            foreach (var embeddedFont in this.embeddedFonts)
            {
                if (String.Compare(embeddedFont.FontName, baseFontName, StringComparison.OrdinalIgnoreCase) == 0
                    && (int)embeddedFont.FontStyle == fontStyle)
                {                    
                    embeddedFont.UnicodeRanges.Add(unicodeRanges);                    
                    return;
                }
            }
            // The int is cast to FontStyle unchecked, and values outside the FontStyle flags are
            // stored as they are.
            this.embeddedFonts.Add(new Lorderia.Hardware.ScanDevice.ScanInterface.EmbeddedFont(baseFontName, (FontStyle)fontStyle, unicodeRanges));
        }
    }
    #endregion Embedding

    #region Variable
    /// <summary>
    /// Sets the collection of LaserParameters variables used in creating VectorImage objects using
    /// the CreateVectorImage function.
    /// </summary>
    /// <param name="laserParametersCollection">collection of laser parameter variables</param>
    [SmapiCppIncluded]
    public void SetLaserPropertyVariableList(System.Collections.ObjectModel.Collection<LaserParameters> laserParametersCollection)
    {
        // Appends to the existing list rather than replacing it, unlike
        // SetSerialNumberVariableList. A null collection throws NullReferenceException.
        foreach(LaserParameters laserParameter in laserParametersCollection)
        {
            laserVariables.Add(laserParameter);
        }
    }

    /// <summary>
    /// Adds a LaserParameters variable used in creating VectorImage objects using
    /// the CreateVectorImage function.
    /// </summary>
    /// <param name="laserParameter">laser parameter variable</param>
    [SmapiCppIncluded]
    public void AddLaserPropertyVariable(LaserParameters laserParameter)
    {
            laserVariables.Add(laserParameter);
    }

    /// <summary>
    /// Adds a LaserParameters variable used in creating VectorImage objects using
    /// the CreateVectorImage function.
    /// </summary>
    /// <param name="fileName">file path of the Laser Properties Definition XML file</param>
    [SmapiCppIncluded]
    public void AddLaserPropertyVariable(string fileName)
    {
        // A null or empty path is ignored without error, and so is a null result from
        // CreateLaserParameters.
        if (!string.IsNullOrEmpty(fileName))
        {
            try
            {
                LaserParameters laserParameter = LaserParameters.CreateLaserParameters(fileName);
                if (laserParameter != null)
                {
                    laserVariables.Add(laserParameter);
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace.
                throw;
            }
        }
    }

    /// <summary>
    /// <para>This method allows you to define a series of serial numbers used when marking rasers by using SerialNumber script line.</para>
    /// </summary>
    /// <param name="serialNumberVariableCollection">The <see cref="P:System.Collections.Generic.KeyValuePair`2.Key">Key</see> represents
    /// a string that is in the form ABC##DEF, where ABC is the prefix, ## is the numeric part, and DEF is the suffix of the serial number. 
    /// The <see cref="P:System.Collections.Generic.KeyValuePair`2.Value">Value</see> is the fill character used to left-padding for 
    /// the numeric part of the serial number.</param>
    [SmapiCppIncluded]
    public void SetSerialNumberVariableList(System.Collections.ObjectModel.Collection<SerialNumber> serialNumberVariableCollection)
    {
        // Clears first, then copies. Passing the document's own collection therefore leaves it
        // empty, since it is cleared before it is read.
        this.serialNumberVariables.Clear();

        foreach (SerialNumber serialNumberVariable in serialNumberVariableCollection)
        {
            this.serialNumberVariables.Add(serialNumberVariable);
        }
    }

    /// <summary>
    /// <para>This method adds a serial number that is used when marking rasers by using SerialNumber script line.</para>
    /// </summary>
    [SmapiCppIncluded]
    public void AddSerialNumberVariable(SerialNumber serialNumberVariable)
    {
        this.serialNumberVariables.Add(serialNumberVariable);
    }

    #endregion Variable

    #region Iterations
    /// <summary>
    /// Sets the number of iterations the VectorImages in the ScanDocument will be scanned.
    /// Setting Iterations as infinite ('0') means the device will scan the ScanDocument objects 
    /// continuously.
    /// </summary>
    /// <param name="iterations">number of iterations to be scanned - 0 means repeat document infinitely</param>
    [SmapiCppIncluded]
    public void SetIterations(int iterations)
      {
        // Stored without range checks. 0 means repeat indefinitely, and negative values pass
        // through unchanged.
        this.iterations = iterations;
      } 
    #endregion Iterations
    /// <summary>
    /// Method to set the user name for files created for scan image created by the ScanDocument after each job execution.
    /// </summary>
    /// <param name="userName">user name to be used for files created by the ScanDevice</param>
    [SmapiCppIncluded]
    public void SetUserName(string userName)
      {
        this.userName = userName;
      }

    /// <summary>
    /// Method to set the user name for files created for scan image created by the ScanDocument after each job execution.
    /// </summary>
    /// <param name="scanDocumentName">user name to be used for files created by the ScanDevice</param>
    [SmapiCppIncluded]
    public void SetScanDocumentName(string scanDocumentName)
    {
        this.ScanDocumentName = scanDocumentName;
    }

    /// <summary>
    /// Adds a named scanning script to the ScanDocument.
    /// </summary>
    /// <param name="name">name of the script</param>
    /// <param name="script">script text</param>
    [SmapiCppIncluded]
    public void AddScript(string name, string script)
    {
        this.Scripts.Add(new ScanningScriptChunk(name, script));
    }
    
    #region Store Scan Document

    /// <summary>
    /// Stores the ScanDocument contents in the specified .lsj file in the specified drive in the StratixLT device
    /// </summary>
    /// <param name="scanDocumentEntry">Indicates the drive and the .lsj file to store the ScanDocument contents.</param>
    /// <exception cref="StoredScanDocumentOperationFailedException">Thrown when an error occurs during storing the ScanDocument contents.</exception>
    /// <exception cref="DeviceFailureException">Thrown when a device failure occurs during storing the ScanDocument contents.</exception>
    /// <example>
    /// In C#
    /// <code language="C#">
    /// using System;
    /// using WelveVex.ScanDevice;
    ///
    /// public class SampleClass
    /// {
    ///     static void Main()
    ///     {
    /// 
    ///         //Initialize the ScanDeviceManager
    ///         ScanDeviceManager deviceManager = new ScanDeviceManager(DeviceEnumerationMethods.SearchForOnlyFirstDevice);
    ///         // create a scan document
    ///         ScanDocument sd = deviceManager.CreateScanningJob();
    ///
    ///         // add a scan layer
    ///         ScanLayer scanLayer = new ScanLayer();
    ///         
    ///         // add a line shape
    ///         scanLayer.AddLine(new WelveVex.ScanDevice.Base.OffsetVector(2, 0, 0), new WelveVex.ScanDevice.Base.OffsetVector(0, 0, 0));
    ///         
    ///         // create a new vector image (DistanceUnit.NotYetSet means use the value set in the DistanceUnit property of the current device)
    ///         VectorImage vectorImage = sd.CreateVectorImage("Shapes", scanLayer, DistanceUnit.Millimeters);
    ///
    ///         // open the link to the device
    ///         deviceManager.Open();
    ///         
    ///         // store the scan document
    ///         StoredScanDocumentEntry entry = new StoredScanDocumentEntry(StorageLocation.DeviceMemoryFlash, "SAMPLE10", "MARKING TEST");
    ///         sd.StoreScanDocument(entry);
    ///         
    ///         // close the link to the device
    ///         deviceManager.Close();
    ///     }
    /// }
    /// </code>
    ///
    /// In VB.NET
    /// <code language="VB">
    /// Module Module1
    /// 
    ///     Sub Main()
    ///         
    ///         'Initialize the ScanDeviceManager
    ///         Dim scanDeviceManager As New ScanDeviceManager(DeviceEnumerationMethods.SearchForOnlyFirstDevice)
    ///         
    ///         'create a scan document here
    ///         Dim sd As ScanDocument = scanDeviceManager.CreateScanningJob()
    ///         's.To represent one line segment(Length = 2 mm) vector in the scanning device add the 2 OffsetVector objects in the ScanLayer.AddLine method
    ///         Dim scanLayer As New ScanLayer()
    ///         scanLayer.AddLine(New WelveVex.ScanDevice.Base.OffsetVector(2, 0, 0), New WelveVex.ScanDevice.Base.OffsetVector(0, 0, 0))
    ///         Dim vectorImage As VectorImage = sd.CreateVectorImage("Shapes", scanLayer, DistanceUnit.Millimeters)
    ///         
    ///         'Open the Device for communication
    ///         scanDeviceManager.Open()
    ///         
    ///         'store the scan document.
    ///         Dim entry As New StoredScanDocumentEntry(StorageLocation.DeviceMemoryFlash, "SAMPLE10", "Marking Test")
    ///         sd.StoreScanDocument(entry)
    ///         
    ///         'Close Device..
    ///         scanDeviceManager.Close()
    ///         
    ///     End Sub
    /// 
    /// End Module
    /// </code>
    /// </example>
    [SmapiCppIncluded]
    public void StoreScanDocument(StoredScanDocumentEntry scanDocumentEntry)
      {
        // Offline documents may target only TempOnDevice. This check runs before any file is
        // created.
        if (this.isOffline 
            && scanDocumentEntry.StorageLocation != StorageLocation.TempOnDevice)
          {
            throw new ArgumentException(StringResources.ErrorMsg_OfflineScanDocumentStoreInCard, "scanDocumentEntry");
          }

        ScanInterface.StoredScanDocumentOperationStatus status = null;

        //Serialize the ScanDocument based on ScanDocumentDataType
        if (this.isOffline)
          {
            // With no offline device, the ScanningInformation itself is serialized into the
            // container; with one, the device's bytes are embedded instead. FileName is used as a
            // local path, and FileMode.Create truncates an existing file.
            if (this.scanningOfflineDevice == null)
              {
                try
                  {
                    FileStream outputFile = File.Open(scanDocumentEntry.FileName, FileMode.Create, FileAccess.Write);
                    BinaryWriter writer = new BinaryWriter(outputFile);

                    //Create the scanning information object and serialize it
                    this.scanningInformation = this.CreateScanningInformation();
                    SaveScanShapeDataAndScanInformation(writer, this.scanningInformation);

                    writer.Close();
                    outputFile.Close();
                  }
                catch (Exception ex)
                  {
                    throw new StoredScanDocumentOperationFailedException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_StoreDocumentError, ex.Message), ex);
                  }
              }
            else
              {
                try
                  {
                    //Create the scanning information object and serialize it
                    this.scanningInformation = this.CreateScanningInformation();
                    FileStream outputFile = File.Open(scanDocumentEntry.FileName, FileMode.Create, FileAccess.Write);
                    BinaryWriter writer = new BinaryWriter(outputFile);
                    // The file has already been created when the device is called, so a device
                    // failure leaves an empty or partial file at FileName.
                    byte[] documentData = this.scanningOfflineDevice.StoreScanDocument(this.scanningInformation, scanDocumentEntry);
                    SaveScanShapeDataAndScanInformation(writer, documentData);

                    writer.Close();
                    outputFile.Close();
                  }
                catch (Exception ex)
                  {
                    throw new DeviceFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_JobStoringError, ex.Message), ex);
                  }
              }
          }
        else
          {
            try
              {
                // ApiData sends a new ScanningInformation plus this document's Serialize block.
                // DeviceTypeIndependentRawData sends the loaded ScanningInformation with an empty
                // document block. DeviceTypeSpecificRawData sends the stored bytes, wrapped in the
                // container if they lack the marker.
                switch (this.scanDocumentDataType)
                  {
                    case ScanDocumentDataType.ApiData:
                      ScanInterface.ScanningInformation scanningInformation = this.CreateScanningInformation();
                      byte[] documentData = this.GetScanDocumentDataBytes(this);
                      status = this.scanningDevice.StoreScanDocument(scanningInformation, documentData, scanDocumentEntry);
                      break;
                    case ScanDocumentDataType.DeviceTypeIndependentRawData:
                      // this should only occur if the scan document was originally opened from a jobfile
                      // no changes should be made to the scan document if this was done, so serialize the scanningInformation directly
                      byte[] documentData1 = this.GetScanDocumentDataBytes(null);  // no scan shapes in StratixLT Software, so just pass null
                      // The null argument yields only the version and a false flag, so no document
                      // settings travel with this store.
                      status = this.scanningDevice.StoreScanDocument(this.scanningInformation, documentData1, scanDocumentEntry);
                      break;
                    case ScanDocumentDataType.DeviceTypeSpecificRawData:
                      byte[] documentData2 = this.GetScanDocumentDataAndJobDataBytes(this.storedDocumentData);
                      status = this.scanningDevice.StoreScanDocument(documentData2, scanDocumentEntry);
                      break;
                  }
              }
            catch (Exception ex)
              {
                throw new DeviceFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_JobStoringError, ex.Message), ex);
              }

            // A device that reports failure without throwing surfaces as
            // StoredScanDocumentOperationFailedException carrying the device's message.
            if (!status.Success)
            {
                throw new StoredScanDocumentOperationFailedException(status.FailMessage);
            }

          }
      }

    /// <summary>
    /// Stores the ScanDocument contents in the given <see cref="T:System.IO.Stream"/>.
    /// </summary>
    /// <param name="stream">The <see cref="T:System.IO.Stream">Stream</see> used to store the ScanDocument contents.</param>
    /// <exception cref="T:System.InvalidOperationException">Thrown when this method is called on a ScanDocument instance created
    /// using <see cref="M:WelveVex.ScanDevice.ScanDeviceManager.CreateScanningJob"/> because StratixLT device can marks directly from an instance
    /// of this for performance. Calling this method in such cases would be a waste of time.</exception>
    /// <exception cref="T:System.ArgumentNullException">Thrown when the <paramref name="stream">stream</paramref> is null.</exception>
    /// <exception cref="StoredScanDocumentOperationFailedException">Thrown if there is an error storing the document in the given stream.</exception>
    [SmapiCppIncluded]
    public void StoreScanDocument(Stream stream)
      {
        if (stream == null)
          {
            throw new ArgumentNullException(StringResources.ErrorMsg_ScanDocument_Exception_Stream);
          }

        // Only offline documents can be written to a stream. Online ones throw before anything is
        // written.
        if (!this.isOffline)
          {
            throw new InvalidOperationException(StringResources.ErrorMsg_ScanDocument_Exception_StoringOnlyForStreams);
          }

        //Serialize the ScanDocument based on ScanDocumentDataType
        if (this.isOffline)
          {
            // Everything is built in a MemoryStream first. The trailer offsets then start at 0
            // whatever the caller's stream position, and the caller's stream is written in one
            // call only after serialization succeeds.
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);

            //Create the scanning information object and serialize it
            this.scanningInformation = this.CreateScanningInformation();
            if (this.scanningOfflineDevice == null)
              {
                try
                  {
                    SaveScanShapeDataAndScanInformation(writer, this.scanningInformation);
                  }
                catch (Exception ex)
                  {
                    throw new StoredScanDocumentOperationFailedException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_StoreDocumentError, ex.Message), ex);
                  }
              }
            else
              {
                try
                  {
                    // There is no StoredScanDocumentEntry when writing to a stream, so null is
                    // passed.
                    byte[] documentData = this.scanningOfflineDevice.StoreScanDocument(this.scanningInformation, null);
                    SaveScanShapeDataAndScanInformation(writer, documentData);
                  }
                catch (Exception ex)
                  {
                    throw new DeviceFailureException(string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.ErrorMsg_JobStoringError, ex.Message), ex);
                  }
              }

            byte[] data = memoryStream.ToArray();
            // The caller's stream is neither flushed nor closed here.
            stream.Write(data, 0, data.Length);

            writer.Close();
            memoryStream.Close();
          }

        //no actual code is implemented to store a scan document on non-Offline STX-LT device PCs
        //this code would be here and an adjustment in scanningDevice needed to support this    
      }
    #endregion Store Scan Document

    #region VectorImage CRUD
    /// <summary>
    /// <para>Creates a ScanLayer and a VectorImage with the specified parameters and adds it to the ScanDocument.</para>
    /// </summary>
    /// <param name="name">A string that specifies the name of the VectorImages and ScanLayers.</param>
    /// <param name="distanceUnits">A DistanceUnit value which specifies the units of the ScanDocument and all of its contents.</param>
    /// <returns>Returns a VectorImage object with the specified property list.</returns>
    [SmapiCppIncluded]
    public VectorImage CreateVectorImage(string name, DistanceUnit distanceUnits)
    {
        // The name may come back with a 'T' prefix. The image is created under the adjusted name,
        // so callers should read VectorImage.Name rather than reuse their own string.
        UpdateVectorImageName(ref name);

        VectorImage vectorImage = new VectorImage(name, this.laserVariables, distanceUnits);
        // The list holds the same object that is returned. Later edits made through it are
        // included the next time a ScanningInformation is built.
        this.vectorImages.Add(vectorImage);

        return vectorImage;
    }

    /// <summary>
    /// <para>Creates a VectorImage with the specified layer list and parameters and adds it to the ScanDocument.</para>
    /// </summary>
    /// <param name="name">A string that specifies the name of the VectorImage.</param>
    /// <param name="layerList">A list of ScanLayer objects that specifies the drawing order of an ordered set of layers that comprise the scan image.</param>
    /// <param name="distanceUnits">A DistanceUnit value which specifies the units of the VectorImage and all of its contents.</param>
    /// <returns></returns>
    [SmapiCppIncluded]
    public VectorImage CreateVectorImage(string name, IList<ScanLayer> layerList, DistanceUnit distanceUnits)
    {
        UpdateVectorImageName(ref name);

        VectorImage vectorImage = new VectorImage(name, layerList, this.laserVariables, null, distanceUnits);
        this.vectorImages.Add(vectorImage);

        return vectorImage;
    }

    /// <summary>
    /// <para>Creates a VectorImage with the specified layer list and parameters and adds
    /// it to the ScanDocument. Marking information is supplied with this function to setup 
    /// laser and scanner settings for operating.
    /// </para>
    /// </summary>
    /// <param name="name">A string that specifies the name of the VectorImage.</param>
    /// <param name="layerList">A list of ScanLayer objects that specifies the drawing order of an ordered set of layers that comprise the scan image.</param>
    /// <param name="laserParameters">A LaserParameters object that specifies the prameters for the laser used to scan the image.</param>
    /// <param name="distanceUnits">A DistanceUnit value which specifies the units of the VectorImage and all of its contents.</param>
    /// <returns></returns>
    [SmapiCppIncluded]
    public VectorImage CreateVectorImage(string name, IList<ScanLayer> layerList, LaserParameters laserParameters, DistanceUnit distanceUnits)
    {
        UpdateVectorImageName(ref name);

        VectorImage vectorImage = new VectorImage(name, layerList, this.laserVariables, laserParameters, distanceUnits);
        this.vectorImages.Add(vectorImage);

        return vectorImage;
    }

    /// <summary>
    /// <para>Creates a VectorImage with the specified ScanLayer and adds it to the ScanDocument.</para>
    /// </summary>
    /// <param name="name">A string that specifies the name of the VectorImage.</param>
    /// <param name="layer">A ScanLayer object that specifies the drawing order of the one layer that comprise the scan image.</param>
    /// <param name="distanceUnits">A DistanceUnit value which specifies the units of the VectorImage and all of its contents.</param>
    /// <returns></returns>
    [SmapiCppIncluded]
    public VectorImage CreateVectorImage(string name, ScanLayer layer, DistanceUnit distanceUnits)
    {
        UpdateVectorImageName(ref name);

        VectorImage vectorImage = new VectorImage(name, layer, this.laserVariables, null, distanceUnits);
        this.vectorImages.Add(vectorImage);

        return vectorImage;
    }


    /// <summary>
    /// <para>Creates a VectorImage with a ScanLayer made out of the specified ScanShape list using specified parameters and adds it to the ScanDocument.</para>
    /// </summary>
    /// <param name="name">A string that specifies the name of the Vector Image.</param>
    /// <param name="shapeList">A list of ScanShapes that will form the image. Note: this argument overrides all other laserParameters and will be put into a single ScanLayer.</param>
    /// <param name="laserParameters">The parameters for the laser to be used to scan the VectorImage.</param>
    /// <param name="distanceUnits">A DistanceUnit value which specifies the units of the VectorImage and all of its contents.</param>
    /// <returns></returns>
    [SmapiCppIncluded]
    public VectorImage CreateVectorImage(string name, IList<ScanShape> shapeList, LaserParameters laserParameters, DistanceUnit distanceUnits)
    {
        UpdateVectorImageName(ref name);
  
        VectorImage vectorImage = new VectorImage(name, shapeList, this.laserVariables, laserParameters, distanceUnits);
        this.vectorImages.Add(vectorImage);

        return vectorImage;
    }

    /// <summary>
    /// <para>Creates a VectorImage with a ScanLayer made out of the specified ScanShape list using specified parameters and adds it to the ScanDocument.</para>
    /// </summary>
    /// <param name="name">A string that specifies the name of the Vector Image.</param>
    /// <param name="shape">A ScanShape that will form the image. Note: this argument overrides all other laserParameters and will be put into a single ScanLayer.</param>
    /// <param name="distanceUnits">A DistanceUnit value which specifies the units of the VectorImage and all of its contents.</param>
    /// <returns></returns>
    [SmapiCppIncluded]
    public VectorImage CreateVectorImage(string name, ScanShape shape, DistanceUnit distanceUnits)
    {
        UpdateVectorImageName(ref name);

        VectorImage vectorImage = new VectorImage(name, shape, this.laserVariables, null, distanceUnits);
        this.vectorImages.Add(vectorImage);

        return vectorImage;
    }

    /// <summary>
    /// Updating the ScanDocument clears the VectorImages in the ScanDocument and remades them using the various
    /// Create VectorImage method signatures. This structure is used by the device to create an optimized
    /// scan mark list that can be scanning the image.
    /// </summary>
    [SmapiCppIncluded]
    public void ClearVectorImages()
      {
        // Scripts are cleared along with the images. Fonts, laser variables, serial numbers and
        // metadata stay.
        this.vectorImages.Clear();
        this.scripts.Clear();
      }
    #endregion VectorImage CRUD
    /// <summary>
    /// Sends the command passed in the first argument and associated parameter data passed in the
    /// second argument to the device to execute.
    /// The command must be a supported command by the device being used. The command must have
    /// been already enlisted by the client application by calling the EnlistCanExecuteCommand -
    /// of the ScanDeviceManager class. Enlisting the command will return the total 
    /// number of parameters the command requires to properly execute for the given device.
    /// This return value should match the number of elements in the second argument passed
    /// to this function ( args.Length ). If not, an exception is thrown.
    /// </summary>
    /// <param name="command">Mandatory - command to execute</param>
    /// <param name="args">Mandatory - array containing the number of required parameters for the 
    /// particular command</param>
    [SmapiCppIncluded]
    public void SendCommand(string command, string[] args)
    {
        // Sent only while Scanning or Paused. When NotScanning, the call returns without sending
        // anything and without an error.
        if (this.scanningDevice.ScanningStatus != ScanInterface.DeviceScanningStatus.NotScanning)
        {
            this.scanningDevice.SendCommand(command, args);
        }
    }

    /// <summary>
    /// Sends the given bytes as stream data to the scanning device.
    /// </summary>
    /// <param name="commandBytes">An array of byte values that specify the sequential serial bytes to send to the scanning device.</param>
    public void SendStreamData(byte[] commandBytes)
    {
        // Like SendCommand, this is dropped without error when the device is NotScanning.
        if (this.scanningDevice.ScanningStatus != ScanInterface.DeviceScanningStatus.NotScanning)
        {
            this.scanningDevice.SendDataCommand(commandBytes);
        }
    }

    /// <summary>
    /// Sends the given float values as stream data to the scanning device.
    /// </summary>
    /// <param name="commandFloats">An array of float values that specify the sequential serial bytes to send to the scanning device.</param>
    public void SendStreamData(float[] commandFloats)
    {
        if (this.scanningDevice.ScanningStatus != ScanInterface.DeviceScanningStatus.NotScanning)
        {
            this.scanningDevice.SendDataCommand(commandFloats);
        }
    }

    /// <summary>
    /// Provides a cycle time estimate for the current ScanDocument marking task in seconds.
    /// 
    /// Note: the client application needs to estimate all the 
    /// stimuli/response settling times of the external hardware such as shutter delay,
    /// hatch delay etc. and use those along with the estimate obtained with this function to 
    /// provide the full cycle time.
    /// </summary>
    /// <returns>The estimated cycle time in seconds including iterations but not the time needed to execute estimated settling delay.</returns>
    [SmapiCppIncluded]
    public float GetEstimatedCycleTime()
      {
        // Per-image estimates are summed: images of 1.5 s and 2.0 s give 3.5 s. When raster shapes
        // were found, the device's estimate is added as well, so a device estimate of 4.0 s makes
        // 7.5 s.
        float totalEstimateValue = 0.0f, vectorImageCycleTimeEstimate = 0.0f;
        
        //get estimated cycle time
        if (this.vectorImages != null)
          {
            foreach (var vectorImage in this.vectorImages)
              {
                vectorImageCycleTimeEstimate = vectorImage.GetEstimatedCycleTimeOfVectorImage();

                //no need to add iteration here and iteration has to be from scan device not in client
                totalEstimateValue += vectorImageCycleTimeEstimate;
              }
          }

        //getting cycle time ESTIMATE (with or without knowing raster shapes)
        if (CycleTimeEstimator.RasterShapeFound)
          {
              // RasterShapeFound is a static flag on CycleTimeEstimator, shared by all documents
              // in the process. When neither device is set, 0 is added.
              ScanInterface.ScanningInformation scanningInformation = this.CreateScanningInformation();
          
              float cycleTimeEstimate = 0;
              if (this.scanningDevice != null)
              {
                  cycleTimeEstimate = this.scanningDevice.GetEstimatedCycleTime(scanningInformation);
              }
              else if (this.scanningOfflineDevice != null)
              {
                  cycleTimeEstimate = this.scanningOfflineDevice.GetEstimatedCycleTime(scanningInformation);
              }

              totalEstimateValue += cycleTimeEstimate;
          }
        
        return totalEstimateValue; 
      }

    private void AddMetaData(string key, string value)
    {
        // Repeated keys accumulate comma-joined values: "A" then "B" under one key gives "A,B".
        // Values that themselves contain commas cannot be told apart afterwards.
        if (this.metaData.ContainsKey(key))
        {
            this.metaData[key] = this.metaData[key] + "," + value;
        }
        else
        {
            this.metaData.Add(key, value);
        }
    }

    #endregion OM API Implementation
    #region Get/Set VectorImages
    // This is a Function instead of get Property because this can be a read-only property that goes through the entire
    // ScanDocument and pull out the vectorImages.
    /// <summary>
    /// Returns a list of VectorImages that make up the ScanDocument.
    /// </summary>
    /// <returns></returns>
    public IList<VectorImage> GetVectorImages()
      {
        return this.vectorImages;
      }

    /// <summary>
    /// Sets the VectorImages that make up the ScanDocument. This is used to adjust parameters such as
    /// speed, power, pulse rates or to setup the layer/shape array.
    /// This function discards any VectorImage objects that were previously associated with the
    /// ScanDocument.
    /// </summary>
    /// <param name="vectorImageList"></param>
    [SmapiCppIncluded]
    public void SetVectorImages(IList<VectorImage> vectorImageList)
      {
        List<VectorImage> vectorImages = new List<VectorImage>();

        foreach (VectorImage image in vectorImageList)
          {
            // Images are matched by Name with ordinal, case-sensitive comparison. A match keeps
            // the existing object and its other settings and only takes the new layer list.
            VectorImage outImage = this.vectorImages.Find(delegate(VectorImage var) { return (var.Name == image.Name); });
            if (outImage != null)
              {
                outImage.LayerList = image.LayerList;
                vectorImages.Add(outImage);
              }
            else
              {
                // Unmatched images are rebuilt from their name, layers, default laser properties
                // and unit, bound to this document's laser variables. Their names are not passed
                // through UpdateVectorImageName here.
                VectorImage vecImage = new VectorImage(image.Name, image.LayerList, this.laserVariables, image.DefaultLaserProperties, image.DistanceUnit);
                vectorImages.Add(vecImage);
              }
          }

        // Images not named in vectorImageList are dropped.
        this.vectorImages = vectorImages;
        // After the switch to ApiData, the next start or store builds a new ScanningInformation
        // from this object. Any loaded ScanningInformation or stored bytes are no longer used.
        this.scanDocumentDataType = ScanDocumentDataType.ApiData;
      }
    #endregion Get/Set VectorImages
    /// <summary>
    /// <para>This method copies scan document setting or metadata from specifed source scan document.</para>
    /// <para>It does not copy scan images from source scan document.</para>
    /// <para>The values to be copied are Laser Properties, PreviewInfo, TransformMatrix2D, Offset, Laser Properties Definition XML files list in embedded scripts and TraceAligneLaserParameters.</para>
    /// </summary>
    /// <param name="source">ScanDocument Source</param>
    [SmapiCppIncluded]
    public void CopyNonScanningParameters(ScanDocument source)
        {
            // clear out some values
            this.SetLaserPropertyVariableList(new System.Collections.ObjectModel.Collection<Base.LaserParameters>());
            // When source is this document, the clears empty the very lists being copied from.
            // Scripts, fonts, laser variables and serial numbers then end up empty.
            this.Scripts.Clear();
            
            // copy over the new values
            this.PreviewInfo = source.PreviewInfo;
            this.TransformMatrix2D = source.TransformMatrix2D;
            this.Offset = source.Offset;
            
            foreach (var script in source.Scripts)
              {                
                this.Scripts.Add(script);
              }
        
            //Laser Properties Definition XML files list in embedded scripts
            this.TraceAlignLaserParameters = source.TraceAlignLaserParameters;

            //user name
            this.SetUserName(source.UserName);
            //Migration Support
            this.SerailizationStateSaveDataExpirationTime = source.SerailizationStateSaveDataExpirationTime;
            //Migration Support
            this.IsSaveAndUseSerailizationState = source.IsSaveAndUseSerailizationState;
            this.AfterCompletion = source.AfterCompletion;
            this.BeforeStart = source.BeforeStart;
            // iterations
            this.SetIterations(source.Iterations);

            this.KeepScanShapes = source.KeepScanShapes;
            this.distanceUnit = source.DistanceUnit;

            // embedded fonts
            this.embeddedFonts.Clear();
            // EmbedFont throws InvalidOperationException unless this document's data type is
            // ApiData, and by then the font list has already been cleared.
            foreach (var ef in source.embeddedFonts)
              {
                this.EmbedFont(ef.FontName, ef.FontStyle, ef.UnicodeRanges);
              }

            // laser variables
            this.laserVariables.Clear();
            // Cleared just before, because SetLaserPropertyVariableList appends.
            this.SetLaserPropertyVariableList(source.laserVariables);

            this.serialNumberVariables.Clear();
            this.SetSerialNumberVariableList(source.serialNumberVariables);

            // scan document metadata
            this.metaData = source.metaData;

            // The metadata assignment above makes both documents refer to one dictionary, so
            // AddMetaData on either changes both.
            this.ScanDocumentName = source.ScanDocumentName;
        }

    #region IDispose implementation
    /// <summary>
    /// <para>Disposes the ScanDocument object and any related resources</para>
    /// </summary>
    public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

    /// <summary>
    /// <para>Disposes the ScanDocument object and any related resources</para>
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
      {
        if (!this.isDisposed)
          {
            // The flag is set first and Release follows, so a blocked worker wakes and leaves its
            // loop. The semaphore is closed right after, which the delayed NotScanning thread
            // tolerates by catching ObjectDisposedException.
            this.abortScriptEventProcessingThread = true;
            if (this.scriptEventSemaphore != null)
              {
                scriptEventSemaphore.Release();
                this.scriptEventSemaphore.Close();
              }

            if (this.scriptEventProcessingThread != null && this.scriptEventProcessingThread.IsAlive)
              {
                // Join waits for whichever handler the worker is running. Calling Dispose from
                // inside such a handler would make the thread wait on itself.
                this.scriptEventProcessingThread.Join();
              }

            if (this.scanningDevice != null)
              {
                // These are new delegate instances, but delegates compare equal by target and
                // method, so the handlers added in the constructor are removed.
                scanningDevice.ScanningStatusChanged -= new EventHandler<ScanInterface.ScanningStatusEventArgs>(this.scanningDevice_ScanningStatusChanged);
                scanningDevice.ScriptMessageReceived -= new EventHandler<ScriptMessageEventArgs>(this.scanningDevice_ScriptMessageReceived);
                scanningDevice.ScriptCommandReceived -= new EventHandler<ScriptCommandEventArgs>(this.scanningDevice_ScriptCommandReceived);
                scanningDevice.CycleTimeEstimationDataReceived -= new EventHandler<CycleTimeEstimationDataEventArgs>(this.scanningDevice_CycleTimeEstimationDataReceived);
                this.scanningDevice = null;
              }
            this.scanningOfflineDevice = null;
            // Set last. A second call finds it true and does nothing.
            this.isDisposed = true;
          }

      }

    /// <summary>
    /// <para>Destructor for the ScanDocument</para>
    /// </summary>
    ~ScanDocument()
      {
        Dispose(false);
      }
      #endregion IDispose implementation

    #region Save And Open Support
    /// <summary>
    /// Validate the VectorImage Name
    /// </summary>
    /// <param name="name"></param>
    private void UpdateVectorImageName(ref string name)
      {
        // Spaces, periods, hyphens and most punctuation are rejected. Letters, digits and
        // underscores are accepted.
        Char[] invalidNameChars = new Char[] { '`', '~', '!', '@', '#', '$', '%', '^', '&', '*', ';', '\"', '/', ',', '?', '\\', '(', ')', '{', '}', '[', ']', '.', '\'', '"', '<', '>', '+', '-', '=', '|', ':', ' ' };
        if (String.IsNullOrEmpty(name))
          {
            throw new System.ArgumentException(StringResources.ErrorMsg_ScanDeviceManager_VectorImageNameEmpty, "name");
          }
        else if (name.IndexOfAny(invalidNameChars) < 0) // indexOfAny returns -1 if nothing found, and 0 to strinng length as position of invalids
          {
            // Char.IsNumber is true for any Unicode numeric character, not only 0 to 9. A name
            // starting with one gets a 'T' prefix, so "123" becomes "T123", and the adjusted name
            // is returned through ref.
            if (Char.IsNumber(name[0]))
              {
                name = 'T' + name;
              }
          }
        else
          {
            StringBuilder chars = new StringBuilder();
            chars.AppendLine(StringResources.ErrorMsg_ScanDocument_VectorImageNameInvalidChars);
            for (int i = 0; i < invalidNameChars.Length; i++)
              {
                chars.Append('\'');
                chars.Append(invalidNameChars[i]);
                chars.Append("', ");
              }

            // The error text lists every rejected character, followed by the first offending
            // character and its index.
            int indexWhereCharFound = name.IndexOfAny(invalidNameChars);
            string badChar = string.Empty;
            if (indexWhereCharFound < name.Length)
              {
                badChar = name[indexWhereCharFound].ToString();
              }
            string marker = string.Format(System.Globalization.CultureInfo.CurrentCulture, "\n'name'={0} contains invalid character '{1}' at index {2}", name, badChar, indexWhereCharFound);
            chars.Append(marker);
            throw new ArgumentException(chars.ToString(), "name");
          }

        // The duplicate check uses the adjusted name with ordinal, case-sensitive comparison. "1A"
        // therefore collides with an existing "T1A", while "shapes" and "Shapes" can coexist.
        foreach (var vecImg in this.vectorImages) //check for duplicate name
          {
            if (vecImg.Name == name)
              {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}\n" + "Duplicated 'name'={1}.", StringResources.ErrorMsg_ScanDocument_DuplicatedVectorImageNames, name),
                                            TeldenoNonLocalizingResources.ErrorMsgObject_ScanDocument_Name);
              }
          }
      }

    /// <summary>
    /// hardcoded magic values to determine valid jobfile
    /// </summary>
    /// <param name="writer"></param>
    private void SaveMajicNumberAndLsjFileVersion(BinaryWriter writer)
      {
        // The container starts with the 4-byte uint marker followed by the 4-byte float file
        // version, 8 bytes in all. Readers recognise a job file only by finding this marker at
        // offset 0.
        writer.Write(MagicNumber);   //To ensure a valid job file
        writer.Write(LsjFileVersion1000); 
      }

    /// <summary>
    /// write the contents of ScanDocumnet.DeviceTypeIndependentRawData OR ScanDocumnet.DeviceTypeSpecificRawData to a binary file
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="scanInformation"></param>
    private void SaveScanShapeDataAndScanInformation(BinaryWriter writer, ScanInterface.ScanningInformation scanInformation)
    {
        this.SaveMajicNumberAndLsjFileVersion(writer);
        
        // The trailer offsets come from BaseStream.Position. They are absolute only because every
        // caller passes a writer on a stream that starts at position 0: a new FileStream opened
        // with FileMode.Create, or a new MemoryStream. Writing after other data would shift every
        // stored offset.
        int scanDocumentDataStartIndex = (int)writer.BaseStream.Position;
        scanInformation.Serialize(writer);
        // This holds a length, not an end offset: the position after the block minus its start.
        // With the 8-byte header, a 100-byte ScanningInformation block gives start 8 and length
        // 100.
        int scanDocumentDataDataEndIndex = ((int)writer.BaseStream.Position) - scanDocumentDataStartIndex;

        // The document block begins right where the ScanningInformation block ended. Continuing
        // the example, it starts at 108.
        int scanShapesStartIndex = (int)writer.BaseStream.Position;
        this.Serialize(writer);
        int scanShapesEndIndex = ((int)writer.BaseStream.Position) - scanShapesStartIndex;

        // The four int32 values form a fixed 16-byte trailer at the very end, in the order start,
        // length, start, length. The readers seek 16 bytes back from the end and read them in this
        // order, so neither the order nor the width may change. Continuing the example with a
        // 50-byte document block, the trailer spans bytes 158 to 173 and the file is 174 bytes
        // long.
        writer.Write(scanDocumentDataStartIndex);
        writer.Write(scanDocumentDataDataEndIndex);
        writer.Write(scanShapesStartIndex);
        writer.Write(scanShapesEndIndex);
    }

    /// <summary>
    /// write the contents of ScanDocumnet.DeviceTypeIndependentRawData OR ScanDocumnet.DeviceTypeSpecificRawData to a binary file
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="jobData"></param>
    private void SaveScanShapeDataAndScanInformation(BinaryWriter writer, byte[] jobData)
    {
        this.SaveMajicNumberAndLsjFileVersion(writer);

        int scanDocumentDataStartIndex = (int)writer.BaseStream.Position;
        // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix. Their length is
        // recovered only from the trailer.
        writer.Write(jobData);
        int scanDocumentDataDataEndIndex = ((int)writer.BaseStream.Position) - scanDocumentDataStartIndex;

        int scanShapesStartIndex = (int)writer.BaseStream.Position;
        this.Serialize(writer);
        int scanShapesEndIndex = ((int)writer.BaseStream.Position) - scanShapesStartIndex;

        writer.Write(scanDocumentDataStartIndex);
        writer.Write(scanDocumentDataDataEndIndex);
        writer.Write(scanShapesStartIndex);
        writer.Write(scanShapesEndIndex);
    }

    /// <summary>
    /// The field order here is the file format. Deserialize reads the same fields in the same
    /// order, so any change must be made in both methods.
    /// </summary>
    private void Serialize(BinaryWriter writer)
      {
        //Write version and files
        writer.Write(ScanDocument.LatestVersion);

        // Without KeepScanShapes the block is only the float version and false, 5 bytes, and none
        // of the document's settings, images or variables are saved. KeepScanShapes starts false
        // in SetDefaultValues.
        if (this.KeepScanShapes)
          {
            writer.Write(true);

            //write ScanDocument name
            Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, ScanDocumentName);
            
            writer.Write((int)this.distanceUnit);
            
            this.previewInfo.Serialize(writer);

            this.transformMatrix2D.Serialize(writer);

            writer.Write(this.offset.X);
            writer.Write(this.offset.Y);
            writer.Write(this.offset.Z);

            //Write the scripts
            if (this.scripts != null)
              {
                writer.Write(this.scripts.Count);
                foreach (var script in this.scripts)
                  {
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, script.Name); //Write Name of the Script
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, script.Script); //Write output script
                  }
              }
            else
              {
                // A null list is written as a zero count, so the reader always finds an int here.
                writer.Write(0);
              }

            //Write Embedded Fonts
            if (this.embeddedFonts != null)
              {
                writer.Write(embeddedFonts.Count);
                foreach (var embeddedFont in embeddedFonts)
                  {
                    embeddedFont.Serialize(writer);
                  }
              }
            else
              {
                writer.Write(0);
              }

            //Write Laser Variables
            if (this.laserVariables != null)
              {
                writer.Write(laserVariables.Count);
                foreach (var laserVariable in laserVariables)
                  {
                    laserVariable.Serialize(writer);
                  }
              }
            else
              {
                writer.Write(0);
              }

            //Write Trace-Aligne LaserParameters
            if (this.traceAlignLaserParameters != null)
            {
                // A presence flag comes before the parameters. A reader that finds false keeps its
                // current value.
                writer.Write(true);
                this.traceAlignLaserParameters.Serialize(writer);
            }
            else
                writer.Write(false);
            
            //Write images
            if (this.vectorImages != null)
              {
                writer.Write(this.vectorImages.Count);
                foreach (var vectorImage in this.vectorImages)
                  {
                    vectorImage.Serialize(writer);
                  }

              }
            else
              {
                writer.Write(0);
              }

            //Write user name
            Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, userName);

            //Migration Support
            writer.Write(this.serailizationStateSaveDataExpirationTime);

            //Migration Support
            writer.Write(this.IsSaveAndUseSerailizationState);

            //Write Serail numbers
            if (this.serialNumberVariables != null)
            {
                writer.Write(this.serialNumberVariables.Count);
                foreach (var serialNumberVariable in serialNumberVariables)
                {
                    serialNumberVariable.Serialize(writer);
                }
            }
            else
            {
                writer.Write(0);
            }

            //Post-Marking setting          
                writer.Write(this.afterCompletion.DisableLaser);
                //ScanningCompletionState
                writer.Write(this.afterCompletion.BeamHomeEnabled);
                writer.Write(this.afterCompletion.BeamHomePosition.X);
                writer.Write(this.afterCompletion.BeamHomePosition.Y);
                writer.Write(this.afterCompletion.BeamHomePosition.Z);
                writer.Write(this.afterCompletion.SetLaserOn);

                //ScanningStartingState
                writer.Write(this.beforeStart.ResetLaserOn);

                //Write metaData
                if (this.metaData != null)
                  {
                      writer.Write(this.metaData.Count);
                      foreach (KeyValuePair<string, string> item in this.metaData)
                      {
                          Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, item.Key);
                          Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, item.Value);                          
                      }
                  }
                else
                  {
                      writer.Write(0);
                  }

               // write iterations
               writer.Write(this.iterations);
          }
        else // don't keep actual scan shapes
          {
            writer.Write(false);
          }
      }

    /// <summary>
    /// This function attempts to deserialize a scan document.  An unsuccessful
    /// attemp will have a return value of null.  An existing document will have
    /// a value of DeserializeStatusSuccess.
    /// </summary>
    /// <param name="data">scan document data</param>
    /// <returns></returns>
    internal static ScanDocumnetDeserializeDataHolder DeserializeScanShapesAndScanInformation(byte[] data)
    {
        ScanDocumnetDeserializeDataHolder documentDataHoler = null;
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(memoryStream))
            {
                // Requires more than 4 bytes before the marker is read. Shorter or empty input
                // skips the block and the method returns null. A null array throws from the
                // MemoryStream constructor.
                if (reader.BaseStream.Position < (reader.BaseStream.Length - sizeof(uint)) &&
                    reader.ReadUInt32() == MagicNumber)
                {
                    // Reading the version moves the position to 8. The check below then needs more
                    // than 24 bytes in total, so that the 16-byte trailer cannot overlap the
                    // header. Input that has the marker but fails this check also yields null.
                    float lsjFileVersion = reader.ReadSingle();
                    if (reader.BaseStream.Position < (reader.BaseStream.Length - 16))
                    {
                        // ReadBytes returns fewer bytes than requested when a stored length
                        // reaches past the end of the data, and seeking to a negative start throws
                        // IOException.
                        reader.BaseStream.Seek(-16, SeekOrigin.End);
                        int scanDocumentStartIndex = reader.ReadInt32();
                        int scanDocumentDataLength = reader.ReadInt32();
                        int scanShapesLoggedDataStartIndex = reader.ReadInt32();
                        int scanShapesLoggedDataLength = reader.ReadInt32();

                        
                        reader.BaseStream.Seek(scanDocumentStartIndex, SeekOrigin.Begin);
                        byte[] scanDocumentData = reader.ReadBytes(scanDocumentDataLength);

                        
                        documentDataHoler = new ScanDocumnetDeserializeDataHolder();
                        // Despite the property name, this receives the start of the document block
                        // written by Serialize, not the start of the ScanningInformation block.
                        documentDataHoler.ScanDocumentDataStartIndex = scanShapesLoggedDataStartIndex;
                        
                        ScanInterface.ScanningInformation scanInformation = new ScanInterface.ScanningInformation();
                        // A non-success status is passed back in the holder rather than thrown, so
                        // callers must check Status.
                        ScanInterface.ScanningInformationDeserializingStatus status = scanInformation.Deserialize(scanDocumentData);
                        documentDataHoler.ScanInformationData = scanInformation;
                        documentDataHoler.Status = status;                        
                    }
                }
            }
        }
        return documentDataHoler;
    }
    
    /// <summary>
    /// This function attempts to deserialize a scan document.  An unsuccessful
    /// attemp will have a return value of null.  An existing document will have
    /// a value of DeserializeStatusSuccess.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    internal static byte[] DeserializeScanShapesAndJobData(byte[] data, ref int scanDocumentDataStartIndex)
    {
        // Input without the marker, or too short to hold both header and trailer, is returned
        // unchanged, and scanDocumentDataStartIndex keeps the value the caller passed in.
        byte[] jobData = data;
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(memoryStream))
            {
                if (reader.BaseStream.Position < (reader.BaseStream.Length - sizeof(uint)) &&
                    reader.ReadUInt32() == MagicNumber)
                {
                    float lsjFileVersion = reader.ReadSingle();
                    if (reader.BaseStream.Position < (reader.BaseStream.Length - 16))
                    {
                        reader.BaseStream.Seek(-16, SeekOrigin.End);
                        int startIndex = reader.ReadInt32();
                        int length = reader.ReadInt32();
                        int loggedDataStartIndex = reader.ReadInt32();
                        int loggedDataLength = reader.ReadInt32();

                        // Set to the start of the document block, so the caller can read the
                        // Serialize output from that offset.
                        scanDocumentDataStartIndex = loggedDataStartIndex;

                        reader.BaseStream.Seek(startIndex, SeekOrigin.Begin);
                        // Only the job data block is returned. The document block after it is left
                        // for the caller to read at the offset above.
                        jobData = reader.ReadBytes(length);
                    }
                }
            }
        }
        return jobData;
    }

    /// <summary>
    /// Deserializes the scanning scripts and embedded fonts into the scandocument from
    /// the .lsj file that is being opened.
    /// </summary>
    /// <param name="reader"></param>
    internal void Deserialize(BinaryReader reader)
      {
        // The block version is passed on to the transform and image readers, which take it as a
        // parameter.
        float lsjFileVersion = reader.ReadSingle();
        bool containsScanImages = reader.ReadBoolean();
        // A false flag means the block holds no document data, and the document is left unchanged.
        if (containsScanImages)
          {
            //clear existing lists
            this.vectorImages.Clear();
            // Only images, laser variables and scripts are cleared. Fonts, serial numbers and
            // metadata read below are added to whatever those lists already hold.
            this.laserVariables.Clear();
            this.scripts.Clear();
            

            List<LaserParameters> laserParameters = new List<LaserParameters>();

            //Read name of ScanDocument
            this.ScanDocumentName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
            
            // Any int is accepted and cast as is, with no check against the defined DistanceUnit
            // values.
            this.distanceUnit = (DistanceUnit)reader.ReadInt32();

            this.previewInfo = new PreviewInfo();
            this.previewInfo.Deserialize(reader);

            this.transformMatrix2D = new TransformMatrix2D();
            this.transformMatrix2D.Deserialize(reader, lsjFileVersion);

            this.offset = new OffsetVector();
            this.offset.X = reader.ReadSingle();
            this.offset.Y = reader.ReadSingle();
            this.offset.Z = reader.ReadSingle();

            //Read scripts
            int scriptCount = reader.ReadInt32();
            for (int i = 0; i < scriptCount; i++)
              {
                string name = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                string script = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);

                // Entries with an empty name or script are skipped. Both strings are still read,
                // so the stream stays aligned.
                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(script))
                  {
                    scripts.Add(new ScanningScriptChunk(name, script));
                  }
              }

            //Read EmbeddedFonts
            int embeddedFontCount = reader.ReadInt32();
            for (int i = 0; i < embeddedFontCount; i++)
              {
                var eFont = new Lorderia.Hardware.ScanDevice.ScanInterface.EmbeddedFont();
                eFont.Deserialize(reader);
                this.embeddedFonts.Add(eFont);
              }

            //Read LaserParameters
            int laserVariableCount = reader.ReadInt32();
            for (int i = 0; i < laserVariableCount; i++)
              {
                LaserParameters newLaserVariable = new LaserParameters();
                newLaserVariable.Deserialize(reader);
                this.laserVariables.Add(newLaserVariable);
              }

            //Read Trace-Aligne LaserParameters
            var flagStatus = reader.ReadBoolean();
            // When the flag is false, traceAlignLaserParameters keeps its current value.
            if (flagStatus == true)
            {
                this.traceAlignLaserParameters = new LaserParameters();
                this.traceAlignLaserParameters.Deserialize(reader);
            }

            //Read scan images
            int imageCount = reader.ReadInt32();
            for (int i = 0; i < imageCount; i++)
              {
                VectorImage image = new VectorImage(String.Empty, laserParameters, DistanceUnit.Millimeters);
                image.Deserialize(reader, lsjFileVersion);
                vectorImages.Add(image);
              }
            
            //Read user name
            this.userName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);

            //Migration Support
            this.SerailizationStateSaveDataExpirationTime = reader.ReadSingle();

            //Migration Support
            this.IsSaveAndUseSerailizationState = reader.ReadBoolean();

            //Read Serail numbers
            int serialNumberCount = reader.ReadInt32();
            for (int i = 0; i < serialNumberCount; i++)
            {
                SerialNumber serialNumber = new SerialNumber(string.Empty);
                serialNumber.Deserialize(reader);
                this.serialNumberVariables.Add(serialNumber);
            }
           

            //Read Use Post Marking Setting
                // read post-settings  
                this.afterCompletion.DisableLaser = reader.ReadBoolean();
                // ScanningCompletionState
                this.afterCompletion.BeamHomeEnabled = reader.ReadBoolean();
                this.afterCompletion.BeamHomePosition.X = reader.ReadSingle();
                this.afterCompletion.BeamHomePosition.Y = reader.ReadSingle();
                this.afterCompletion.BeamHomePosition.Z = reader.ReadSingle();
                this.afterCompletion.SetLaserOn = reader.ReadBoolean();
                
                // ScanningStartingState
                this.beforeStart.ResetLaserOn = reader.ReadBoolean();

            //Read metaData
                var metaDataCount = reader.ReadInt32();
                for (int i = 0; i < metaDataCount; i++)
                {
                    var key = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    var value = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);

                    // A key that is already present keeps its existing value, and the value from
                    // the file is dropped.
                    if (!this.metaData.ContainsKey(key))
                        this.metaData.Add(key, value);
                }

           
            // read iterations
            this.iterations = reader.ReadInt32();
          }
      }

    /// <summary>
    /// If currentState is null, then we will deal with an empty ScanDocumnet.
    /// </summary>
    private byte[] GetScanDocumentDataBytes(ScanDocument scanDocumentToSerialize)
    {
        MemoryStream memoryStream = new MemoryStream();
        // Encoding.ASCII affects only BinaryWriter's own string and char writes.
        BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.ASCII);
        if (scanDocumentToSerialize != null)
        {
            scanDocumentToSerialize.Serialize(writer);
        }
        else
        {
            // With no document this writes the same 5-byte block Serialize produces when
            // KeepScanShapes is false: the version, then false.
            writer.Write(LatestVersion);
            writer.Write(false);
        }

        byte[] data = memoryStream.ToArray();
        writer.Close();
        memoryStream.Close();
        return data;
    }

    /// <summary>
    /// job file may not have metadata
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private byte[] GetScanDocumentDataAndJobDataBytes(byte[] data)
    {
        byte[] outArray = data;
        bool containsScanImages = false;

        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(memoryStream))
            {
                // Data longer than 4 bytes that already starts with the marker is returned
                // unchanged. Anything else is treated as raw job data.
                if (reader.BaseStream.Position < (reader.BaseStream.Length - sizeof(uint)) &&
                    reader.ReadUInt32() == MagicNumber)
                {
                    containsScanImages = true;
                    outArray = data;
                }
            }
        }

        if (!containsScanImages)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.ASCII);
            // Raw data is wrapped as the header, the raw bytes, this document's Serialize block,
            // then the trailer. The new MemoryStream starts at 0, so the trailer offsets are
            // absolute.
            this.SaveScanShapeDataAndScanInformation(writer, data);
            outArray = memoryStream.ToArray();
            writer.Close();
            memoryStream.Close();
        }

        return outArray;
    }
      #endregion Save And Open Support
  }
  }
