/*
 * Defines a modeless dialog that gathers a subpart count and whether to break the original shapes.
 * Initialize receives whether the shapes can be divided, and the host reacts to the entry,
 * radio-change, accept, terminate and close events.
 */
using System;
using Ixtador.Framework.Shapes;
using System.Windows;
using Ixtador.Forms.Enums;
using System.Windows.Controls;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IDivideDialog : ICanvasDialog
    {
        event EventHandler ValueEntered;
        event EventHandler RadioButtonListChanged;
        event EventHandler DivideAccepted;
        event EventHandler Terminated;
        event EventHandler DialogClosed;
        int NumberOfSubparts { get; set; }
        bool BreakOriginalShapes { get; set; }

        void Initialize(bool canDivideShapes, IActionReceiver actReceiver);
        void ShowForm();
        void CloseDialog();
        void HideForm();
    }
}
