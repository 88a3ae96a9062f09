/*
 * Two load modes, ControlPoints 0 and CSVFile 1, with no COM or SmapiCppIncluded attributes.
 */
namespace WelveVex.ScanDevice.Base
{
    public enum TablePatternLoadMode
    {
        ControlPoints,
        CSVFile
    }
}
