/*
 * Holds the state of deserializing scan information: a start index, the resulting object, the raw
 * bytes and a status. Beside it sits the list of scan shape version numbers, with the newest one
 * exposed as LatestVersion.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using Ixtador.Framework;

namespace WelveVex.ScanDevice
{
    internal class ScanDocumnetDeserializeDataHolder
    {
        public int ScanDocumentDataStartIndex { get; set; }
        public ScanningInformation ScanInformationData { get; set; }
        public ScanningInformationDeserializingStatus Status { get; set; }
        public byte[] ScanInformationDataBytes { get; set; }

        public ScanDocumnetDeserializeDataHolder()
        {
            // The defaults mean nothing has been read yet: the index is -1 as no position, there
            // is no data or bytes, and a holder that is never filled reports FileTypeMismatch.
            this.ScanDocumentDataStartIndex = -1;
            this.ScanInformationData = null;
            this.ScanInformationDataBytes = null;
            this.Status = ScanningInformationDeserializingStatus.FileTypeMismatch;
        }
    }

    internal static class ScanShapeVersion
    {
        /// <summary>
        /// Each name spells out the digits of its value, so Version3205 is 32.05f.
        /// </summary>
        public const float Version3100 = 31.00f;
        public const float Version3101 = 31.01f;
        public const float Version3102 = 31.02f;
        public const float Version3200 = 32.00f;
        public const float Version3201 = 32.01f;
        public const float Version3202 = 32.02f;
        public const float Version3203 = 32.03f;
        public const float Version3204 = 32.04f;
        public const float Version3205 = 32.05f;

        public static float LatestVersion
        {
            get
            {
                // Returns Version3205, the highest of the listed constants.
                return Version3205;
            }
        }
    }
}
