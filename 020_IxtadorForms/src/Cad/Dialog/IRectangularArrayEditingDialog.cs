/*
 * Defines a modal dialog, initialized from an existing rectangular array. After ShowFormModal
 * returns, the host reads its angle, its row and column counts and offsets, and its two scanning
 * directions; these match the rectangular fields of the array-creating dialog.
 */
using Ixtador.Framework.Shapes;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IRectangularArrayEditingDialog : ICanvasDialog
    {
        void Initialize(IxtadorRectangularArray array, IActionReceiver actReceiver);
        DialogResult ShowFormModal();
        void CloseForm();
        float ArrayAngle { get; }
        float ColumnOffset { get; }
        int ColumnCount { get; }
        int RowCount { get; }
        float RowOffset { get; }
        RectangularArrayScanningDirection RectangularArrayScanningDirection { get; }
        RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection { get; }
    }
}
