/*
 * Six serial item kinds numbered FixedText 0 to TimeCode 5, each marked SmapiCppIncluded; this
 * enum has no ComVisible attribute.
 */
namespace WelveVex.ScanDevice.Base
{
    public enum SerialItemStyle
    {
        [SmapiCppIncluded]
        FixedText,
        [SmapiCppIncluded]
        UserName,
        [SmapiCppIncluded]
        NewLine,
        [SmapiCppIncluded]
        Number,
        [SmapiCppIncluded]
        DateCode,
        [SmapiCppIncluded]
        TimeCode,
    }
}
