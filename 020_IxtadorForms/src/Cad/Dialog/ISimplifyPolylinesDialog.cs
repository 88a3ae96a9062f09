/*
 * Defines a modeless polyline simplification dialog driven by a tolerance. Besides the entry,
 * preview and close events, it reports when the user picks the segment-removing or the
 * segment-adding brush.
 */
using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface ISimplifyPolylinesDialog : ICanvasDialog
    {
        float SimplifyTolerance { get; set; }
        event EventHandler ValuesEntered;
        event EventHandler Terminated;
        event EventHandler PreviewRequested;
        event EventHandler SegmentRemoveBrushSelected;
        event EventHandler SegmentAddBrushSelected;
        event EventHandler DialogClosed;

        void ShowForm();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver);
        void HideForm();
    }
}
