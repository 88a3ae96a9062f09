// File: %PM_ProjectRoot%/NT/ScanningFrameworkEnums/ArcTextAlign.cs
// Revision %SYNERGY_MARKER_ARG_FILE_VERSION%

namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the justification to be used for text aligned along arc.
    /// </summary>
    [ComVisible(true)]
    public enum ArcTextAlign
    {
        /// <summary>
        /// Use the font (typeface) baseline to align the text.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("ArcTextAlign.Baseline")]
        Baseline = 0,

        /// <summary>
        /// Use the font (typeface) ascender height to align the text.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("ArcTextAlign.Ascender")]
        Ascender = 1,

        /// <summary>
        /// Use the font (typeface) descender height to align the text.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("ArcTextAlign.Descender")]
        Descender = 2,

        /// <summary>
        /// Use the font (typeface) center line to align the text.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("ArcTextAlign.Center")]
        Center = 3,
        Left = 4
    }
}
