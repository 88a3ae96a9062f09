using System;
using System.Drawing;

namespace Ixtador.Framework.BYD {
    /// <summary>
    /// A preview generator of a plot file for the open dialog (VectorPreviewGenerator and ImagePreviewGenerator implement it): C makes
    /// the preview image A for the device size, B tells that it changed, D stops it and
    /// ErrorMessage holds the last failure.
    /// </summary>
    internal interface IPreviewGenerator : IDisposable {
        event EventHandler B;

        String ErrorMessage { get; }

        Image A { get; }

        void C(String filePath, Int32 width, Int32 height, Boolean reverse);

        void D();
    }
}
