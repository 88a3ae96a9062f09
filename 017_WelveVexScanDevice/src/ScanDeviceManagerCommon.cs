using System;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Defines all possible status "modes" the scanning ocument can be in
    /// </summary>
    [ComVisible(true)]
    public enum DocumentScanningStatus
    {
        /// <summary>
        /// The scanning document is currently scanning
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Scanning = 0,
        /// <summary>
        /// The scanning document is not scanning
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        NotScanning = 1,
        /// <summary>
        /// The scanning document has been paused
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Paused = 2,
        /// <summary>
        /// The name the designer gives the not scanning status.
        /// </summary>
        Stopped = NotScanning,
        /// <summary>
        /// The name the designer gives an idle (not scanning) device.
        /// </summary>
        Idle = NotScanning,
        /// <summary>
        /// No status reported yet.
        /// </summary>
        None = 3,
    }

    /// <summary>
    /// Defines all possible reasons for the change in the scanning document
    /// </summary>
    [ComVisible(true)]
    public enum DocumentScanningStatusChangeReason
    {
        /// <summary>
        /// The scanning document has no change
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        None = 0,
        /// <summary>
        /// The scanning document has completed its scanning operation normally
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Completed = 1,
        /// <summary>
        /// The scanning operation has been aborted
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Aborted = 2,
        /// <summary>
        /// The device has been disconnected during the scanning operation
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Disconnected = 3,
        /// <summary>
        /// The device has thrown an exception during the scanning operation
        /// and the scanning operation has been aborted to avoid any
        /// damage to the device.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        DeviceException = 4,
    }

    /// <summary>
    /// Defines all possible status connection
    /// </summary>
    [ComVisible(true)]
    public enum ConnectionStatus
    {
        /// <summary>
        /// The Scan device is connected
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Connected = 0,
        /// <summary>
        /// The Scan device is not connected
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        NotConnected = 1,
        /// <summary>
        /// The Scan device is not available for connection because it is already connected by someone else.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        NotAvailableForConnection = 2,
        /// <summary>
        /// The Scan device is connected with error. This status only happens in the case that the connection
        /// is handover from previous application.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        ConnectedWithError = 3,
        /// <summary>
        /// The scan device is not connected but with error. This is a special case that the connection is handover
        /// from a previous application which has unexpected exit (e.g. crashed). The connection can be either
        /// connected or not connected.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        NotConnectedInError = 4,
        /// <summary>
        /// The name the designer gives the not connected status.
        /// </summary>
        Disconnected = NotConnected,
        /// <summary>
        /// The connection to the scan device is being made.
        /// </summary>
        Connecting = 5,
        /// <summary>
        /// The connection to the scan device was lost.
        /// </summary>
        ConnectionLost = 6,
        /// <summary>
        /// The scan device is connected and locked by a user of it.
        /// </summary>
        Locked = 7,
        /// <summary>
        /// The scan device is connected and reports no fault; the designer counts it as available.
        /// </summary>
        ConnectedAndGood = 8,
    }

    /// <summary>
    /// Defines all possible shape types supported in xECO.
    /// </summary>
    [ComVisible(true)]
    public enum ScanShapeType
    {
        /// <summary>
        /// No shape type is defined.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        None = 0,
        /// <summary>
        /// A dot mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Dot = 1,
        /// <summary>
        /// A poly-line.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Polyline = 2,
        /// <summary>
        /// Arc mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Arc = 3,
        /// <summary>
        /// Circle mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Circle = 4,
        /// <summary>
        /// An ellipse mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Ellipse = 5,
        /// <summary>
        /// An ellipse arc mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        EllipticalArc = 6,
        /// <summary>
        /// A line mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Line = 7,
        /// <summary>
        /// A Degree3 Bezier mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        BezierPath = 8,
        /// <summary>
        /// Dynamic text.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        DynamicText = 9,
        /// <summary>
        /// Dynamic arc text.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        DynamicArcText = 10,
        /// <summary>
        /// A text mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Text = 11,
        /// <summary>
        /// A spiral mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Spiral = 12,
        /// <summary>
        /// A Data Matrix mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        DataMatrix = 13,
        /// <summary>
        /// A Linear Barcode mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        LinearBarcode = 14,
        /// <summary>
        /// A QR or UQR Barcode mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        QRBarcode = 15,
        /// <summary>
        /// A Micro QR Barcode mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        MicroQRBarcode = 16,
        /// <summary>
        /// A PDF417 Barcode mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        PdfBarcode = 17,
        /// <summary>
        /// A Macro PDF417 Barcode mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        MacroPDFBarcode = 18,
        /// <summary>
        /// A Drill mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        DrillShape = 19,
        /// <summary>
        /// A hatch pattern.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Hatch = 20,
        /// <summary>
        /// A raster image.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        RasterImage = 21,
        /// <summary>
        /// A delay mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        Delay = 22,
        /// <summary>
        /// A WaitForIO mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        WaitForIO = 23,
        /// <summary>
        /// A WritePort mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        WritePort = 24,
        /// <summary>
        /// A dash line mark.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        DashLine = 25,
        /// <summary>
        /// An Arc Text mark.
        /// </summary>
        ArcText = 26,
        /// <summary>
        /// A SEMI T-70516 Barcode mark.
        /// </summary>
        SemiT70516Barcode = 27,
        /// <summary>
        /// A group mark.
        /// </summary>
        GroupShape = 28
    }

    /// <summary>
    /// Barcode hatch pattern Type.
    /// </summary>
    [ComVisible(true)]
    [Base.SmapiCppIgnoredAttribute]
    public enum BarcodeHatchPatternType
    {
        /// <summary>
        /// Line hatch pattern.
        /// </summary>
        Line = 0,
        /// <summary>
        /// Helix hatch pattern.
        /// </summary>
        Helix = 1,
        /// <summary>
        /// Dot
        /// </summary>
        Dot = 2,
        /// <summary>
        /// Circle hatch pattern.
        /// </summary>
        Circle = 3,
        /// <summary>
        /// Dot and Circle hatch pattern.
        /// </summary>
        DotCircle = 4,
    }

    /// <summary>
    /// Pixel size, can ether be 8 or 16 bit.
    /// </summary>
    [ComVisible(true)]
    public enum PixelSize
    {
        /// <summary>
        /// Members with this attribute are exported to the Smapi C++ interface, and their numeric
        /// values are part of that contract.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        EightBit = 0,
        /// <summary>
        /// The enum value is 1 and the pixel size is 16 bits; the two numbers are not the same.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        SixteenBit = 1
    }

    /// <summary>
    /// Different Port numbers you can access for the
    /// WritePort
    /// </summary>
    [Obsolete("This enumeration is obsolete. Use WritePort enumeration instead.", false)]
    public enum DigitalPort
    {
        /// <summary>
        /// This digital port shows if the scanning job is in the
        /// active state.
        /// </summary>
        Aux_JobActive = 0,
        /// <summary>
        /// First General purpose output port from Auxiliary port
        /// </summary>
        Aux_Gpo1 = 1,
        /// <summary>
        /// Second General purpose output port from Auxiliary port
        /// </summary>
        Aux_Gpo2 = 2,
        /// <summary>
        /// Third General purpose output port from Auxiliary port
        /// </summary>
        Aux_Gpo3 = 3,
        /// <summary>
        /// Fourth General purpose output port from Auxiliary port
        /// </summary>
        Aux_Gpo4 = 4,
        /// <summary>
        /// This digital port shows if the scanning job is in the
        /// lasing state.
        /// </summary>
        Aux_Lasing = 5,
        /// <summary>
        /// This digital port shows if the scanning job is in the
        /// ready state.
        /// </summary>
        Aux_Ready = 6,
        /// <summary>
        /// This digital port shows if the scanning job is currently busy.
        /// </summary>
        Aux_Busy = 7,
        /// <summary>
        /// First Digital output port from Extended Input/Output board
        /// </summary>
        Ext_DOut0 = 16,
        /// <summary>
        /// Second Digital output port from Extended Input/Output board
        /// </summary>
        Ext_DOut1 = 17,
        /// <summary>
        /// Third Digital output port from Extended Input/Output board
        /// </summary>
        Ext_DOut2 = 18,
        /// <summary>
        /// Fourth Digital output port from Extended Input/Output board
        /// </summary>
        Ext_DOut3 = 19,
        /// <summary>
        /// Fifth Digital output port from Extended Input/Output board
        /// </summary>
        Ext_DOut4 = 20,
        /// <summary>
        /// Digital output port number 6 from Extended Input/Output board
        /// </summary>
        Ext_DOut5 = 21,
        /// <summary>
        /// Digital output port number 7 from Extended Input/Output board
        /// </summary>
        Ext_DOut6 = 22,
        /// <summary>
        /// Digital output port number 8 from Extended Input/Output board
        /// </summary>
        Ext_DOut7 = 23,
        /// <summary>
        /// Digital output port number 9 from Extended Input/Output board
        /// </summary>
        Ext_DOut8 = 24,
        /// <summary>
        /// Digital output port number 10 from Extended Input/Output board
        /// </summary>
        Ext_DOut9 = 25,
        /// <summary>
        /// Digital output port number 11 from Extended Input/Output board
        /// </summary>
        Ext_DOut10 = 26,
        /// <summary>
        /// Digital output port number 12 from Extended Input/Output board
        /// </summary>
        Ext_DOut11 = 27,
        /// <summary>
        /// Digital output port number 13 from Extended Input/Output board
        /// </summary>
        Ext_DOut12 = 28,
        /// <summary>
        /// Digital output port number 14 from Extended Input/Output board
        /// </summary>
        Ext_DOut13 = 29,
        /// <summary>
        /// Digital output port number 15 from Extended Input/Output board
        /// </summary>
        Ext_DOut14 = 30,
        /// <summary>
        /// Digital output port number 16 from Extended Input/Output board
        /// </summary>
        Ext_DOut15 = 31,
    };

    /// <summary>
    /// Port Groups that defines all possible port bit offset values
    /// defined in GEO.
    /// </summary>
    [Obsolete("This enumeration is obsolete. Use WritePort enumeration instead.", false)]
    public enum GroupPort
    {
        /// <summary>
        /// Port Group for System COntrol
        /// </summary>
        SystemControl = 100,
        /// <summary>
        /// Extended Input/Output board
        /// </summary>
        ExtendedIO = 101,
        /// <summary>
        /// Digital Power Icon
        /// </summary>
        DigitalPower = 102,
        /// <summary>
        /// Analog Power Icon
        /// </summary>
        AnalogPower = 103,
        /// <summary>
        /// Auxiliary Analog Output Icon
        /// </summary>
        AuxiliaryAnalogOutput = 104,
    }

    /// <summary>
    /// Defines the scanning document port status
    /// </summary>
    public enum PortStatus
    {
        /// <summary>
        /// Port is not active
        /// </summary>
        Clear = 0,
        /// <summary>
        /// Port is active
        /// </summary>
        Set = 1,
    }

    /// <summary>
    /// Defines the scanning document job execution
    /// </summary>
    public enum JobExecutionMode
    {
        /// <summary>
        /// Scanning job has to be executed only one time
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        ExecuteOnce = 0,
        /// <summary>
        /// Scanning job has to be executed continuously
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        ExecuteContinuous = 1,
    }

    #region Common Public Delegate/EventArg declarations

    /// <summary>
    /// Scan Document Status Changed Type
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">Status Change Event Args</param>
    public delegate void DocumentScanningStatusChangedEventHandler(object sender, DocumentScanningStatusEventArgs e);

    /// <summary>
    /// Scan Device Status Changed Type
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">Scan Device Status Event Args</param>
    public delegate void DeviceStatusChangedEventHandler(object sender, DeviceStatusChangedEventArgs e);

    /// <summary>
    /// Scan Device Interlock Triggered Type
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">Scan Device Interlock Triggered Event Args</param>
    public delegate void DeviceInterlockTriggeredEventHandler(object sender, DeviceInterlockEventArgs e);

    /// <summary>
    /// Scan Device Gateway failed Type
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">Scan device Gateway failed Event Args</param>
    public delegate void ScanDeviceGatewayFailedEventHandler(object sender, ScanDeviceGatewayFailedEventArgs e);

    /// <summary>
    /// Script Message Received Type
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">Script Message Event Args</param>
    public delegate void ScriptMessageReceivedEventHandler(object sender, Base.ScriptMessageEventArgs e);

    /// <summary>
    /// Script Command Received Type
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">Script Command Event Args</param>
    public delegate void ScriptCommandReceivedEventHandler(object sender, Base.ScriptCommandEventArgs e);

    #endregion

    #region Common Public Form Display Event Interface declarations

    /// <summary>
    /// Document Scanning Events interface
    /// </summary>
    [Guid("04A1E3A2-E9B8-4584-8251-E85DAB82A317")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IScanDocumentEvents
    {
        /// <summary>
        /// Scan Document Status Changed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Status Change Event Args</param>
        [DispId(1)]
        void DocumentScanningStatusChangedCom(object sender, DocumentScanningStatusEventArgs e);

        /// <summary>
        /// Script Message Received
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Message Event Args</param>
        [DispId(2)]
        void ScriptMessageReceivedCom(object sender, Base.ScriptMessageEventArgs e);

        /// <summary>
        /// Script Command Received
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Command Event Args</param>
        [DispId(3)]
        void ScriptCommandReceivedCom(object sender, Base.ScriptCommandEventArgs e);
    }

    /// <summary>
    /// Scan Device Manager Events interface
    /// </summary>
    [Guid("AFEC246E-B099-423B-ADAE-B8A14FB1C515")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IScanDeviceManagerEvents
    {
        /// <summary>
        /// Scan Device list is changed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event Args</param>
        [DispId(1)]
        void DeviceListChanged(object sender, EventArgs e);

        /// <summary>
        /// Scan Device Status has changed
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Scan Device Status Event Args</param>
        [DispId(2)]
        void DeviceStatusChangedCom(object sender, DeviceStatusChangedEventArgs e);

        /// <summary>
        /// Scan Device Interlock has Triggered
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Scan Device Interlock Triggered Event Args</param>
        [DispId(3)]
        void DeviceInterlockTriggeredCom(object sender, DeviceInterlockEventArgs e);

        /// <summary>
        /// Scan Device has Failed Gateway
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Scan Device Gateway Failed Event Args</param>
        [DispId(4)]
        void ScanDeviceGatewayFailedCom(object sender, ScanDeviceGatewayFailedEventArgs e);
    }

    #endregion
}
