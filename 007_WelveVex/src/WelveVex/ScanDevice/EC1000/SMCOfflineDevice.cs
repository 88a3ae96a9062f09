/*
 * Builds device job data from ScanningInformation with no device connected. StoreScanDocument
 * creates the data with JobDataCreator and returns it serialized as bytes. GetEstimatedCycleTime
 * creates the same data but serializes it with the static TimeEstimationState switched on, then
 * reads the estimated time from that state. Both methods replace the lookup table field before
 * calling Create, so the two never share entries.
 */
namespace WelveVex.ScanDevice.EC1000
{
    using System.Collections.Generic;
    using System.Security.Permissions;
    using WelveVex.ScanDevice.Base;
    using WelveVex.ScanDevice.ScanInterface;

    /// <summary>
    /// Defines the <see cref="SMCOfflineDevice" />.
    /// </summary>
    public class SMCOfflineDevice : IScanOfflineDevice
    {
        /// <summary>
        /// Defines the serialNumberSegmentScanTypeLookupTable.
        /// </summary>
        private Dictionary<int, Job.StreamedVectorImage> serialNumberSegmentScanTypeLookupTable;

        /// <summary>
        /// Initializes a new instance of the <see cref="SMCOfflineDevice"/> class.
        /// </summary>
        public SMCOfflineDevice()
        {
        }

        /// <summary>
        /// The StoreScanDocument.
        /// </summary>
        /// <param name="scanningInfo">The scanningInfo<see cref="ScanningInformation"/>.</param>
        /// <param name="scanDocumentEntry">The scanDocumentEntry<see cref="StoredScanDocumentEntry"/>.</param>
        /// <returns>The <see cref="byte[]"/>.</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public byte[] StoreScanDocument(ScanningInformation scanningInfo, StoredScanDocumentEntry scanDocumentEntry)
        {
            // A new table for each document, so streamed images from an earlier call never leak
            // into this one. Create fills it.
            this.serialNumberSegmentScanTypeLookupTable = new Dictionary<int, Job.StreamedVectorImage>();

            Job.SMC.JobDataCreator eC1000ExecutionDataProvider = new Job.SMC.JobDataCreator(scanningInfo.DistanceUnitType, scanningInfo.PreviewInfo);
            // Fifteen arguments in this order. The same call is repeated in GetEstimatedCycleTime,
            // so a change to one call needs the same change in the other.
            var scanDocData = eC1000ExecutionDataProvider.Create(scanningInfo.ScanningImages, scanningInfo.Scripts, scanningInfo.TransformMatrix, scanningInfo.AfterCompletion, scanningInfo.BeforeStart, scanningInfo.EmbeddedFonts, this.serialNumberSegmentScanTypeLookupTable, scanningInfo.LaserVariables, scanningInfo.SerialNumberVariables, scanningInfo.Iterations, scanningInfo.UserName, scanningInfo.ScanDocumentName, scanningInfo.IsSaveAndUseSerailNumberState, scanningInfo.SerailNumberStateSaveDataExpirationTime, scanningInfo.TraceAlignLaserParameters);
            // Passes the whole ScanningInformation again with a null second argument, and returns
            // the bytes as they come.
            var serializedData = scanDocData.Serialize(scanningInfo, null);

            return serializedData;
        }

        public float GetEstimatedCycleTime(ScanningInformation scanningInformation)
        {
            // Unlike StoreScanDocument, this call also passes Iterations to the constructor, in
            // addition to passing it to Create.
            Job.SMC.JobDataCreator eC1000ExecutionDataProvider = new Job.SMC.JobDataCreator(scanningInformation.DistanceUnitType, scanningInformation.PreviewInfo, scanningInformation.Iterations);
            // Replaced here too, so an estimate does not see table entries from an earlier
            // StoreScanDocument call on the same instance.
            this.serialNumberSegmentScanTypeLookupTable = new Dictionary<int, Job.StreamedVectorImage>();
            var scanDocData = eC1000ExecutionDataProvider.Create(scanningInformation.ScanningImages, scanningInformation.Scripts, scanningInformation.TransformMatrix, scanningInformation.AfterCompletion, scanningInformation.BeforeStart, scanningInformation.EmbeddedFonts, this.serialNumberSegmentScanTypeLookupTable, scanningInformation.LaserVariables, scanningInformation.SerialNumberVariables, scanningInformation.Iterations, scanningInformation.UserName, scanningInformation.ScanDocumentName, scanningInformation.IsSaveAndUseSerailNumberState, scanningInformation.SerailNumberStateSaveDataExpirationTime, scanningInformation.TraceAlignLaserParameters);

            // Switched on before Serialize, so that serialization runs in estimation mode.
            WelveVex.ScanDevice.EC1000.Job.TimeEstimationState.InitializeState(true);
            // These bytes are not returned or used. The result comes from TimeEstimationState once
            // this call has run.
            var serializedData = scanDocData.Serialize(scanningInformation, null);
            var time = WelveVex.ScanDevice.EC1000.Job.TimeEstimationState.EstimatedTime;

            // Switched off only after EstimatedTime has been read, so that later serializations do
            // not stay in estimation mode.
            WelveVex.ScanDevice.EC1000.Job.TimeEstimationState.InitializeState(false);

            return time;
        }
    }
}
