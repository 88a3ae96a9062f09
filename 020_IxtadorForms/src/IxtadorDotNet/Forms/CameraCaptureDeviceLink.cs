using Ixtador.Forms.Cad.CustomShape.Camera;

namespace IxtadorDotNet.Forms
{
    /// <summary>
    /// A receiver linked to a <see cref="CameraCaptureDevice"/>; called with each new frame.
    /// </summary>
    internal delegate void CameraCaptureDeviceLink(VideoFrameData data);
}
