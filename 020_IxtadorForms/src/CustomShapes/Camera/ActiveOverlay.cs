using Ixtador.Forms.Cad.CustomShape.Camera;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.CustomShapes.Camera
{
    /// <summary>
    /// A drawing surface that can draw a camera's video frame between two real points; the
    /// camera element draws its frame through it.
    /// </summary>
    public interface ActiveOverlay
    {
        void DrawVideoFrame(int videoSourceId, VideoFrameData frame, IxtadorPoint lowerLeftPoint, IxtadorPoint upperRightPoint);
    }
}
