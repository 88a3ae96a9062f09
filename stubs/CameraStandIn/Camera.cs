// Stands in for what the camera preference page asks of the camera hardware: the frame grabber
// behind the camera and the camera's calibration tool. A camera is a device, and this machine has
// neither a frame grabber nor a camera to calibrate.
using System.Windows.Forms;

namespace WelveVex.ScanDevice
{
    public static class CriticalClientInformation
    {
        /// <summary>
        /// The frame grabbers installed: none here, so the camera options stay closed.
        /// </summary>
        public static int GetFrameGrabber()
        {
            return 0;
        }
    }
}

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// The camera calibration dialog over the calibration file it is given. With no camera it
    /// only shows which file it would calibrate.
    /// </summary>
    public class CameraCalibration : Form
    {
        public CameraCalibration(string calibrationFilePath)
        {
            this.Text = "Camera calibration";
            this.StartPosition = FormStartPosition.CenterParent;
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.Text = calibrationFilePath;
            this.Controls.Add(label);
        }
    }
}
