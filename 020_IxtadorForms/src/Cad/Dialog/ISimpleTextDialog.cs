/*
 * Defines a modal editor for a simple text shape: Initialize loads the shape, and the font face,
 * style, height and string pass through read-write properties.
 */
using System.Drawing;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface ISimpleTextDialog : ICanvasDialog
    {
        void Initialize(IxtadorSimpleText simpleText, IActionReceiver actReceiver);
        string FontFace { get; set; }
        FontStyle FontStyle { get; set; }
        float TextHeight { get; set; }
        string TextString { get; set; }
        DialogResult ShowFormModal();
        void CloseForm();
    }
}
