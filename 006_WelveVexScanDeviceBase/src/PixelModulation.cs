namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the modulation kind of scan image pixel.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum PixelModulation
    {
        /// <summary>
        /// The laser power dose yet modulate by laser power modulator.
        /// </summary>
        [SmapiCppIncluded]
        PulseWidth,
        /// <summary>
        /// The laser power dose modulated by laser power modulator.
        /// </summary>
        [SmapiCppIncluded]
        Power,
        /// <summary>
        /// The laser on time.
        /// </summary>
        [SmapiCppIncluded]
        LaserOnTime,
        /// <summary>
        /// The laser jump and fire.
        /// </summary>
        [SmapiCppIncluded]
        JumpAndFire,
        None,
        /// <summary>
        /// The full modulation range, which a polygon scanning head sets on its raster images.
        /// </summary>
        FullRange,
    }
}
