/*
 * Defines a modal dialog, seeded with a side count, that returns the number of sides chosen.
 */
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface ISymmetricPolylineNoOfSides : ICanvasDialog
    {
        DialogResult ShowFormModal();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver, int numberOfSides);
        int NumberOfSides { get; }
    }
}
