using Ixtador.Forms.Cad.CustomShape.Camera;

namespace IxtadorDotNet.Forms
{
    /// <summary>
    /// A receiver linked to a <see cref="CameraCaptureDevice"/>: it gets each new frame while it is
    /// playing. Two links to the same receiver are equal.
    /// </summary>
    internal sealed class CameraCaptureDeviceLink
    {
        private readonly ICamera receiver;

        public CameraCaptureDeviceLink(ICamera receiver)
        {
            this.receiver = receiver;
        }

        public bool Enabled => receiver.IsPlaying;

        public void Invoke(VideoFrameData data)
        {
            receiver.OnFrameArrive(data);
        }

        public override bool Equals(object obj)
        {
            return obj is CameraCaptureDeviceLink link && ReferenceEquals(link.receiver, receiver);
        }

        public override int GetHashCode()
        {
            return receiver.GetHashCode();
        }
    }
}
