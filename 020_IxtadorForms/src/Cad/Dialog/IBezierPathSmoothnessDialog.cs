/*
 * Defines a modeless dialog for a Bézier path smoothing tolerance; it raises PreviewRequested for
 * trial runs and ValueEntered, Terminated or DialogClosed when the user finishes.
 */
using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IBezierPathSmoothnessDialog : ICanvasDialog
    {
        float Tolerance { get; set; }
        event EventHandler PreviewRequested;
        event EventHandler ValueEntered;
        event EventHandler Terminated;
        event EventHandler DialogClosed;
        void Initialize(IActionReceiver actReceiver);
        void ShowForm();
        void CloseForm();
        void HideForm();
    }
}
