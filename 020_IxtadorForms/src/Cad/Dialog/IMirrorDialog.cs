/*
 * Defines a modeless mirroring dialog that exposes the mirroring type and whether to keep a copy;
 * Initialize is told whether the source may be removed.
 */
using System;
using Ixtador.Forms.Cad.Operation;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IMirrorDialog : ICanvasDialog
    {
        event EventHandler PreviewRequested;
        event EventHandler ValueEntered;
        event EventHandler Terminated;
        event EventHandler DialogClosed;
        MirroringType MirrorType { get; set; }
        bool MirrorWithACopy { get; set; }
        void Initialize(IActionReceiver actReceiver, bool canRemoveSource);
        void ShowForm();
        void CloseForm();
        void HideForm();
    }    
}
