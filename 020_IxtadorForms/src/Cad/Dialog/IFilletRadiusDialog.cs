/*
 * Defines a modal dialog whose FilletRadius is read once ShowFormModal returns its DialogResult.
 */
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IFilletRadiusDialog : ICanvasDialog
    {
        float FilletRadius { get; set; }
        DialogResult ShowFormModal();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver);
    }
}
