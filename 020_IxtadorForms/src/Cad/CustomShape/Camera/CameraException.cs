using System;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// A camera refused a setting or could not be driven.
    /// </summary>
    public class CameraException : Exception
    {
        public CameraException(string message) : base(message)
        {
        }

        public CameraException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A camera calibration file could not be read or does not fit the camera.
    /// </summary>
    public class CameraCalibrationException : Exception
    {
        public CameraCalibrationException(string message) : base(message)
        {
        }
    }
}
