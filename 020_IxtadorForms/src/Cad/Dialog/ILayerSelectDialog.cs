/*
 * Defines a modal layer dialog in which two flags choose between entering a new name in
 * EnteredTextValue and picking SelectedLayerName, and CanEnableCancelButton governs cancelling.
 */
using Ixtador.Framework.Shapes;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface ILayerSelectDialog : ICanvasDialog
    {
        bool NewLayerSelect { get; set; }
        bool ExistingLayerSelect { get; set; }
        string SelectedLayerName { get; set; }
        string EnteredTextValue { get; set; }
        bool CanEnableCancelButton { get; set; }
        void Initialize(IActionReceiver iActionReceiver);
        DialogResult ShowFormModal();
    }
}
