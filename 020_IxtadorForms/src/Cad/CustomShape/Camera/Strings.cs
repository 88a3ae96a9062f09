namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// Texts of the camera capture: filter names, pixel format names (the formats' FOURCC names)
    /// and error messages.
    /// </summary>
    internal static class Strings
    {
        internal static string VideoSource => "Video Source";

        internal static string SampleGrabber => "Sample Grabber";

        internal static string I420() => "I420";

        internal static string Iyuv() => "IYUV";

        internal static string Rgb24() => "RGB24";

        internal static string Rgb32() => "RGB32";

        internal static string Rgb555() => "RGB555";

        internal static string Rgb565() => "RGB565";

        internal static string Uyvy() => "UYVY";

        internal static string Y211() => "Y211";

        internal static string Y411() => "Y411";

        internal static string Y41p() => "Y41P";

        internal static string Yuy2() => "YUY2";

        internal static string Yuyv() => "YUYV";

        internal static string Yv12() => "YV12";

        internal static string Yvu9() => "YVU9";

        internal static string Yvyu() => "YVYU";

        internal static string UNKNOWN() => "Unknown";

        internal static string NoPermissions() => "No permission to use the camera.";

        internal static string MethodCallFailed() => "Method call failed: ";

        internal static string DirectXNotInstalled() => "DirectX is not installed.";

        internal static string NoVideoCapturingDevicesFound() => "No video capturing devices found.";

        internal static string NoFormatsFoundForCamera() => "No formats found for the camera.";

        internal static string InvalidVideoCapabilitiesStructure() => "Invalid video capabilities structure.";

        internal static string InvalidFormatType() => "Invalid format type.";

        internal static string InvalidType() => "Invalid type.";

        internal static string ErrorGettingCameraResolution() => "Error getting the camera resolution: ";

        internal static string ErrorSettingCameraRate() => "Error setting the camera frame rate: ";
    }
}
