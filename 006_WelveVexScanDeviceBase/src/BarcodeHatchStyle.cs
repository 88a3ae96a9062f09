// File: %PM_ProjectRoot%/NT/ScanningFrameworkEnums/BarcodeHatchStyle.cs
// Revision %SYNERGY_MARKER_ARG_FILE_VERSION%

namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the hatch type to use for barcode.
    /// </summary>
    [ComVisible(true)]
    [SmapiCppIgnored]
    public enum BarcodeHatchStyle
    {
        /// <summary>
        /// Horizontal scan pattern.
        /// </summary>
        Horizontal = 0,

        /// <summary>
        /// Vertical scan pattern.
        /// </summary>
        Vertical,

        /// <summary>
        /// Serpentine horizontal scan pattern.
        /// </summary>
        SerpentineHorizontal,

        /// <summary>
        /// Serpentine vertical scan pattern.
        /// </summary>
        SerpentineVertical,

        /// <summary>
        /// Cross hatch scan pattern.
        /// </summary>
        Cross,

        /// <summary>
        /// Helix hatch scan pattern.
        /// </summary>
        Helix,

        /// <summary>
        /// Dot hatch scan pattern.
        /// </summary>
        Dot,

        /// <summary>
        /// Merge cells hatch scan pattern.
        /// </summary>
        MergeCells,

        /// <summary>
        /// Circular hatch scan pattern.
        /// </summary>
        Circle,
    }
}
