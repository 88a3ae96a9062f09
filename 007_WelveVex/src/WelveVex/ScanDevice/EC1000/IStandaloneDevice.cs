using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.EC1000;

/// <summary>
/// Device that can run stored scan documents on its own
/// </summary>
internal interface IStandaloneDevice
{
    /// <summary>
    /// Returns a numeric result code from the device for the sent licence bytes.
    /// </summary>
    uint SendLicenseData(byte[] licenseData);

    /// <summary>
    /// Lists the scan documents stored on the device itself.
    /// </summary>
    StoredScanDocumentEntry[] GetStoredScanDocumentList();

    string DeviceClass { get; }
}
