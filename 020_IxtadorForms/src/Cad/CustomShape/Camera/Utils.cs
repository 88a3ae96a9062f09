using System;
using System.Globalization;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// The calibration file's element names, its number format and number parsing.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Element names of the image calibration file; ImageCalibration writes and reads the same
        /// names.
        /// </summary>
        internal static class Strings
        {
            internal const string __ImageCalibration = "ImageCalibration";
            internal const string __Product = "Product";
            internal const string __CameraName = "CameraName";
            internal const string __VideoFormatInfo = "VideoFormatInfo";
            internal const string __Format = "Format";
            internal const string __Name = "Name";
            internal const string __Device = "Device";
            internal const string __IPLOriginLocation = "IPLOriginLocation";
            internal const string __OpenCVCameraIndex = "OpenCVCameraIndex";
            internal const string __CircleGap = "CircleGap";
            internal const string __NumberOfCirclesInXDirection = "NumberOfCirclesInXDirection";
            internal const string __XDirectionNumberOfCircles = "XDirectionNumberOfCircles";
            internal const string __YDirectionNumberOfCircles = "YDirectionNumberOfCircles";
            internal const string __Line = "Line";
            internal const string __Circle = "Circle";
            internal const string __X = "X";
            internal const string __Y = "Y";
        }

        internal static class NumberFormats
        {
            internal static readonly IFormatProvider GenericInvariant = CultureInfo.InvariantCulture;
        }

        internal static class Convert
        {
            internal static int ToInt32(string value, IFormatProvider provider)
            {
                return System.Convert.ToInt32(value, provider);
            }

            internal static float ToFloat(string value, IFormatProvider provider)
            {
                return System.Convert.ToSingle(value, provider);
            }
        }
    }
}
