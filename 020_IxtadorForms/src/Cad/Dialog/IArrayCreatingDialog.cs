/*
 * Describes a modeless dialog that collects parameters for copying shapes into a rectangular or
 * polar array. Initialize takes the shapes, the array kind to start with, and whether removing the
 * source may be offered. The host then shows the form and listens for ValuesEntered, Terminated
 * and DialogClosed. IsPolarArray tells the host which of the two property groups below to read.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IArrayCreatingDialog : ICanvasDialog
    {
        event EventHandler ValuesEntered;
        event EventHandler Terminated;
        event EventHandler DialogClosed;
        void Initialize(IList<IxtadorShape> shapeList, bool startWithPolarArray, IActionReceiver actReceiver, bool canRemoveSource);
        void ShowForm();
        void CloseForm();
        void HideForm();

        // rectangular array params
        bool IsPolarArray { get; }
        float RectangularRowOffset { get; }
        int RectangularRowCount { get; }
        float RectangularColumnOffset { get; }
        int RectangularColumnCount { get; }
        float RectangularArrayAngle { get; }
        RectangularArrayScanningDirection RectangularArrayScanningDirection { get; }
        RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection { get; }

        // polar array params
        IxtadorPoint BasePoint { get; }
        IxtadorPoint Center { get; }
        float StartingAngle { get; }
        float AngleBetweenItems { get; }
        int NumberOfItems { get; }
        bool RotateEachItem { get; }
        bool RemoveSource { get; }
    }
}
