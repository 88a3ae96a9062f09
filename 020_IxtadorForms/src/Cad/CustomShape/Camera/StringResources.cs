using System;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// Messages of the image calibration.
    /// </summary>
    internal static class StringResources
    {
        internal static string InvalidImageCalibration()
        {
            return "The calibration image is not valid.";
        }

        internal static string GetMessage(Exception ex)
        {
            return ex.Message;
        }

        internal static string ImageCalibration_Unknown()
        {
            return "The calibration pattern could not be recognised.";
        }

        internal static string NullArgument()
        {
            return "The calibration document is null.";
        }

        internal static string LocationPicked()
        {
            return "The picked location is not on the calibration pattern.";
        }

        internal static string ErrorCalibration()
        {
            return "Calibration Error";
        }

        internal static string CannotConfigureCamera()
        {
            return "The camera cannot be configured: at least a 2 by 2 grid of circles is needed.";
        }
    }
}
