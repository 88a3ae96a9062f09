namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the marking order of outline and hatch.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum MarkingOrder
    {
        /// <summary>
        /// Mark hatch only.
        /// </summary>
        [SmapiCppIncluded]
        HatchOnly,
        /// <summary>
        /// Mark outline only.
        /// </summary>
        [SmapiCppIncluded]
        OutlineOnly,
        /// <summary>
        /// Mark hatch first and then outline.
        /// </summary>
        [SmapiCppIncluded]
        HatchBeforeOutline,
        /// <summary>
        /// Mark outline first and then hatch.
        /// </summary>
        [SmapiCppIncluded]
        OutlineBeforeHatch,
        AllVectorsFollowHatchPattern,
        BeforeOtherText,
        CharDot,
        HeadToTail,
        Raster,
        Follow,
        /// <summary>
        /// The linear barcode page's human-readable text order whose line hatch settings apply.
        /// </summary>
        FrameType,
    }
}
