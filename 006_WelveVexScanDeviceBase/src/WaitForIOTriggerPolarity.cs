/*
 * Four COM-visible trigger polarities, Low 0, High 1, RisingEdge 2 and FallingEdge 3, each marked
 * SmapiCppIncluded.
 */
namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum WaitForIOTriggerPolarity
    {
        [SmapiCppIncluded]
        Low,
        [SmapiCppIncluded]
        High,
        [SmapiCppIncluded]
        RisingEdge,
        [SmapiCppIncluded]
        FallingEdge
    }
}
