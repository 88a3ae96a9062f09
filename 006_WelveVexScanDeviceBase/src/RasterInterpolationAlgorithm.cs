namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the raster interpolation algorithm. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum RasterInterpolationAlgorithm
    {
        /// <summary>
        /// Use bicubic interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded] 
        Bicubic = 0,
        /// <summary>
        /// Use bilinear interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded] 
        Bilinear = 1,
        /// <summary>
        /// Use high quality bicubic interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded] 
        HighQualityBicubic = 2,
        /// <summary>
        /// Use high quality bilinear interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded] 
        HighQualityBilinear = 3,
        /// <summary>
        /// Use nearest neighbor interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded] 
        NearestNeighbor = 4,
        /// <summary>
        /// Use average interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Average = 5,
        /// <summary>
        /// Use Average16 interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Average16 = 6,
        /// <summary>
        /// Use average9 interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Average9 = 7,
        /// <summary>
        /// Use background interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Background = 8,
        /// <summary>
        /// Use blend interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Blend = 9,
        /// <summary>
        /// Use integer interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Integer = 10,
        /// <summary>
        /// Use mesh interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Mesh = 11,
        /// <summary>
        /// Use spine interpolation algorithm.
        /// </summary>
        [SmapiCppIncluded]
        Spline = 12,
        Area,
    }
}
