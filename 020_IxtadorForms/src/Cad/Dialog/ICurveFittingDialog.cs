/*
 * Defines a curve-fitting dialog that reports edits through ErrorValueChanged; the host sends the
 * recomputed approximated point count back through UpdateResults, after giving the starting counts
 * to Initialize.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface ICurveFittingDialog : ICanvasDialog
    {
        event EventHandler ErrorValueChanged;
        event EventHandler ShowORHide;
        event EventHandler PressedOk;
        event EventHandler PressedCancel;

        void UpdateResults(int approximatedNoOfPoints);

        void Initialize(IList<IxtadorShape> selectedShapes, float errorValue, int initialNumberOfPoints, int approximatedNumberOfPoints, IActionReceiver actReceiver);
        void HideForm();
    }
}
