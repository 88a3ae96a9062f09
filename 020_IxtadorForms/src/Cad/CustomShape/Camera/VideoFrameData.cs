using System;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// One video frame in unmanaged memory: Stride pixels by FrameHeight rows of BitCount bits.
    /// </summary>
    public class VideoFrameData
    {
        public IntPtr Buffer { get; set; }

        public int BufferSize { get; set; }

        public int Stride { get; set; }

        public int FrameHeight { get; set; }

        public int BitCount { get; set; }
    }
}
