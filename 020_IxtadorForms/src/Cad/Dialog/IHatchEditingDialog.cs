/*
 * Defines a modal dialog that is initialized from an existing hatch and exposes a hatch pattern
 * list once ShowFormModal returns.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using System.Windows.Forms;
using Ixtador.Forms.Enums;
using System.Windows.Controls;
using Ixtador.Framework.Hatch;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IHatchEditingDialog : ICanvasDialog
    {
        void Initialize(IxtadorHatch hatch, IActionReceiver actReceiver);
        List<HatchPattern> PatternList { get; }
        DialogResult ShowFormModal();
        void CloseForm();
    }
}
