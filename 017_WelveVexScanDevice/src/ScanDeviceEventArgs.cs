using System;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Document scanning status changed event argument
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class DocumentScanningStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Get the scanning status of the document
        /// </summary>
        public DocumentScanningStatus ScanningStatus { get; private set; }

        /// <summary>
        /// Get the reason of the change
        /// </summary>
        public DocumentScanningStatusChangeReason ScanningStatusChangeReason { get; private set; }

        public DocumentScanningStatusEventArgs(DocumentScanningStatus scanningStatus, DocumentScanningStatusChangeReason scanningStatusChangeReason)
        {
            this.ScanningStatus = scanningStatus;
            this.ScanningStatusChangeReason = scanningStatusChangeReason;
        }
    }

    /// <summary>
    /// Device status changed event argument
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class DeviceStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Get device unique name
        /// </summary>
        public string DeviceUniqueName { get; private set; }

        /// <summary>
        /// Get the status categories that have changed
        /// </summary>
        public DeviceStatusCategories ChangedCategories { get; private set; }

        public DeviceStatusChangedEventArgs(string deviceUniqueName, DeviceStatusCategories changedCategories)
        {
            this.DeviceUniqueName = deviceUniqueName;
            this.ChangedCategories = changedCategories;
        }
    }

    /// <summary>
    /// Device gateway failed event argument
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class ScanDeviceGatewayFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Get the failure message
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Get the device class of the failed gateway
        /// </summary>
        public string DeviceClass { get; private set; }

        /// <summary>
        /// Get the exception behind the failure, if any
        /// </summary>
        public Exception Exception { get; private set; }

        public ScanDeviceGatewayFailedEventArgs(string message, string deviceClass, Exception exception)
        {
            this.Message = message;
            this.DeviceClass = deviceClass;
            this.Exception = exception;
        }
    }
}
