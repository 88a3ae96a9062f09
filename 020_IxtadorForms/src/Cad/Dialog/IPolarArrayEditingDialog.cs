/*
 * Defines a modal dialog, initialized from an existing polar array, that returns the angle between
 * items, the item count, the center and base point as separate X and Y values, and the rotation
 * choice.
 */
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IPolarArrayEditingDialog : ICanvasDialog
    {
        float AngleBetweenItems {get;}

        int NumberOfItems {get;}

        float CenterX{get;}

        float CenterY{get;}

        float BasePointX{get;}
        
        float BasePointY{get;}

        bool RotateEachItem { get; }

        DialogResult ShowFormModal();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver, IxtadorPolarArray polarArray);
    }
}
