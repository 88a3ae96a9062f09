/*
 * Defines a modeless dialog that collects a joining tolerance and a closing option.
 * PreviewRequested asks for a trial result, while ValuesEntered, Terminated and WindowClosed end
 * the interaction.
 */
using System;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IJoiningToleranceDialog : ICanvasDialog
    {
        event EventHandler ValuesEntered;
        event EventHandler Terminated;
        event EventHandler PreviewRequested;
        event EventHandler WindowClosed;

        float JoiningTolerance { get; set; }
        ClosingOption ClosingOption { get; set; }

        void ShowForm();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver);
        void HideForm();
    }
}
