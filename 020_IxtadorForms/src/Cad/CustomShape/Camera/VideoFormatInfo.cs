namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// One video format (capability) a camera offers: its index, pixel format name and frame
    /// size, and the values that identify it in a calibration file.
    /// </summary>
    public class VideoFormatInfo
    {
        public int CapabilityNumber { get; set; }

        public int iIndex { get; set; }

        public string SubFormat { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int AllocLimitBase { get; set; }

        public string MD5 { get; set; }

        public int BytesPerPixel { get; set; }

        /// <summary>
        /// Format name, device index, image origin and capture index as the calibration file
        /// stores them beside the format index.
        /// </summary>
        public string FormatName { get; set; }

        public int DeviceIndex { get; set; }

        public int IplOriginLocation { get; set; }

        public int OpenCVCameraIndex { get; set; }
    }
}
