/*
 * Lists the hatch line styles as a COM-visible enum whose implicit values run from Unidirectional
 * 0 to Alternate 6.
 */
namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the hatch line style. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum HatchLineStyle
    {
        [SmapiCppIncluded]
        Unidirectional,
        [SmapiCppIncluded]
        DoubleFill,
        [SmapiCppIncluded]
        Serpentine,
        [SmapiCppIncluded]
        SerpentineConnected,
        [SmapiCppIncluded]
        Hatch2Times,
        [SmapiCppIncluded]
        Hatch3Times,
        /// <summary>
        /// Alternate is the only member here without SmapiCppIncluded, and it takes value 6.
        /// </summary>
        Alternate,
    }
}
