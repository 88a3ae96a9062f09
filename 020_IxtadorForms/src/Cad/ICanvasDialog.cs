/*
 * Lets a dialog report which CanvasDialogType it is.
 */
using System.Windows.Forms;

namespace Ixtador.Forms.Cad
{
    public interface ICanvasDialog
    {
        CanvasDialogType DialogType { get; }
    }
}
