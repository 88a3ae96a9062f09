using WelveVex.ScanDevice.Base;
using System;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Defines a common offline interface that needs to be implemented by all offline devices
    /// </summary>
    public interface IScanOfflineDevice
    {
        /// <summary>
        /// Stores the scan document of a scan job on the device. Scanned images which are still in scanning progress
        /// are not saved.
        /// </summary>
        /// <remarks>
        /// When the process for recording the TaskPack image fails, this call will abort and
        /// return TASKPACK_PROCESS_FAILURE error code.
        /// When the TaskPack image data fails the CRC check, this call should abort and return
        /// the TASKPACK_CHECKSUM_ERROR error code.
        /// </remarks>
        /// <param name="scanningInfo">The scanning information of the document to be stored.</param>
        /// <param name="scanDocumentEntry">The scan document entry which identifies the scan document in the storage device.</param>
        /// <returns>StoredScanDocumentOperationStatus</returns>
        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        Byte[] StoreScanDocument(ScanningInformation scanningInfo, StoredScanDocumentEntry scanDocumentEntry);

        /// <summary>
        /// Get estimated cycle time of the scanning information. This is being re-use by Simulated Scan Engine Connector. 
        /// The return value is in unit of milliseconds
        /// </summary>
        /// <returns>Float estimated cycle time, in unit of milliseconds. -1 is returned if there is any error on estimated cycle time calculation</returns>
        float GetEstimatedCycleTime(ScanningInformation scanningInformation);
    }
}
