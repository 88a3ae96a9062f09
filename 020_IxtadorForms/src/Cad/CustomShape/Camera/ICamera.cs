namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// Receives the frames of a capture device.
    /// </summary>
    public interface ICamera
    {
        bool IsPlaying { get; }

        void OnFrameArrive(VideoFrameData frameBuffer);
    }
}
