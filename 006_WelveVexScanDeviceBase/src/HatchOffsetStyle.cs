/*
 * Gives the two hatch offset directions, with OutToInward as 0 and InwardToOut as 1.
 */
namespace WelveVex.ScanDevice.Base
{  
    /// <summary>
    /// HatchOffsetStyle Enumerator.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum HatchOffsetStyle
    {
        [SmapiCppIncluded] 
        OutToInward,
        [SmapiCppIncluded]
        InwardToOut,
    }
}
