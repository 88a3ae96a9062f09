/*
 * Defines a modeless overlap-removal dialog that takes a beam width and a corner-intersection
 * option. Besides the entry, preview and close events, it raises Abort. The host drives its
 * progress bar with ShowProgressBar and stops it at either zero or full progress.
 */
using System;
using System.Windows;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IOverlapRemoving : ICanvasDialog
    {
        event EventHandler ValuesEntered;
        event EventHandler PreviewRequested;
        event EventHandler Terminated;
        event EventHandler Abort;
        event EventHandler DialogClosed;

        float BeamWidth { get; }
        bool RemoveCornerIntersection { get; }

        void ShowForm();
        void CloseForm();
        void HideForm();
        void Initialize(IActionReceiver actReceiver);
        void ShowProgressBar();
        void StopProgressBarZeroProgress();
        void StopProgressBarHundredPercentProgress();
    }
}
