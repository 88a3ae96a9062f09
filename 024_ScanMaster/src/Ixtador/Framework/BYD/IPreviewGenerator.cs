using System;
using System.Drawing;

namespace Ixtador.Framework.BYD {
    /// <summary>
    /// A preview generator of a plot file for the open dialog (VectorPreviewGenerator and ImagePreviewGenerator implement it): Generate makes
    /// the preview image PreviewImage for the device size, PreviewImageChanged tells that it changed, Stop stops it and
    /// ErrorMessage holds the last failure.
    /// </summary>
    internal interface IPreviewGenerator : IDisposable {
        event EventHandler PreviewImageChanged;

        String ErrorMessage { get; }

        Image PreviewImage { get; }

        void Generate(String filePath, Int32 width, Int32 height, Boolean reverse);

        void Stop();
    }
}
