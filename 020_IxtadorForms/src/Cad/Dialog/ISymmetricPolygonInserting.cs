/*
 * Defines a modal dialog, seeded with a side count, that returns the chosen count and whether the
 * polygon is inscribed.
 */
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface ISymmetricPolygonInserting : ICanvasDialog
    {
        DialogResult ShowFormModal();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver, int numberOfSides);
        int NumberOfSides { get; }
        bool IsInscribePolygon { get; }
    }
}
