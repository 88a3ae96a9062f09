using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the compaction mode for Pdf417.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum Pdf417CompactionMode
    {
        /// <summary>
        /// Default compaction mode.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417CompactionMode.TextMode")]
        TextMode = 0,
        /// <summary>
        /// Byte compaction mode.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417CompactionMode.ByteMode")]
        ByteMode = 1,
        /// <summary>
        /// Numeric compaction mode.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417CompactionMode.NumericMode")]
        NumericMode = 2,
    }
}
