/*
 * Defines a modal rich-text editing dialog. The host loads either a text shape or a path text
 * shape through SetTextShape. It may preset the box size with SetWidthAndHeight and switch on
 * multiline or reversed text. After ShowFormModal it reads the layout properties and calls
 * GenerateRtf to get the content.
 */
using System;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface ITextEditingDialog : ICanvasDialog
    {
        DialogResult ShowFormModal();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver);
        String GenerateRtf();

        float TextBoxWidth { get; }
        float TextBoxHeight { get; }
        TextHorizontalAlign HorizontalAlign { get; }
        TextVerticalAlign VerticalAlign { get; }
        bool WordWrap { get; }
        float LineSpace { get; }
        TextLineSpaceStyle LineSpaceStyle { get; }

        void SetWidthAndHeight(float textBoxWidth, float textBoxHeight);
        void SetTextShape(IxtadorText text);
        void SetTextShape(IxtadorPathText text);

        bool EnableMultilineSupport { get; set; }
        bool EnableTextReverseSupport { get; set; }
    }
}
