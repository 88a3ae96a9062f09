using System;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Defines arguments for scan status changes.
    /// </summary>
    public class ScanningStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the scanning status.
        /// </summary>
        public DeviceScanningStatus ScanningStatus { get; private set; }

        /// <summary>
        /// Gets or sets the scanning status change reason.
        /// </summary>
        public DeviceScanningStatusChangeReason ScanningStatusChangeReason { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanningStatusEventArgs" /> class.
        /// </summary>
        /// <param name="scanningStatus">The scanning status.</param>
        /// <param name="scanningStatusChangeReason">The scanning status change reason.</param>
        public ScanningStatusEventArgs(DeviceScanningStatus scanningStatus, DeviceScanningStatusChangeReason scanningStatusChangeReason) 
        {
            // Both values are fixed here; the private setters mean the event arguments cannot
            // change after they are raised.
            this.ScanningStatus = scanningStatus;
            this.ScanningStatusChangeReason = scanningStatusChangeReason;
        }
    }
}
