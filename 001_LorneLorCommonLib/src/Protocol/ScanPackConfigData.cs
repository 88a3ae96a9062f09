namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// The scan-pack configuration the session requests as fixed data (type 33); it is read
    /// through ScanPackConfigReader.
    /// </summary>
    public class ScanPackConfigData : ScanPackConfigReader
    {
    }
}
