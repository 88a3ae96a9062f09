/*
 * Lists the hatch corner styles, with implicit values Sharp 0, SmoothWithLines 1 and
 * SmoothWithArcs 2.
 */
namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the corner style.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum HatchCornerStyle
    {
        [SmapiCppIncluded]
        Sharp,
        [SmapiCppIncluded]
        SmoothWithLines,
        [SmapiCppIncluded]
        SmoothWithArcs,
    }
}
