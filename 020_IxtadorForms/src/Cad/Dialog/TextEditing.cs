using System;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// Edits the rich text of a text or path text shape; the layout values (box size, alignment,
    /// word wrap, line spacing) are taken from the shape and handed back unchanged.
    /// </summary>
    public class TextEditing : Form, ITextEditingDialog, ICanvasDialog
    {
        private readonly RichTextBox textBox = new RichTextBox();

        public TextEditing()
        {
            textBox.Dock = DockStyle.Fill;
            DialogForms.Layout(this, "Text", new Control[0], new string[0]);
            Panel panel = new Panel { Dock = DockStyle.Top, Height = 160 };
            panel.Controls.Add(textBox);
            Controls.Add(panel);
            ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + panel.Height);
            foreach (Control control in Controls)
            {
                if (control is Button)
                {
                    control.Top += panel.Height;
                }
            }
            HorizontalAlign = TextHorizontalAlign.Left;
            VerticalAlign = TextVerticalAlign.Top;
        }

        public float TextBoxWidth { get; private set; }

        public float TextBoxHeight { get; private set; }

        public TextHorizontalAlign HorizontalAlign { get; private set; }

        public TextVerticalAlign VerticalAlign { get; private set; }

        public bool WordWrap { get; private set; }

        public float LineSpace { get; private set; }

        public TextLineSpaceStyle LineSpaceStyle { get; private set; }

        public bool EnableMultilineSupport
        {
            get { return textBox.Multiline; }
            set { textBox.Multiline = value; }
        }

        public bool EnableTextReverseSupport { get; set; }

        public DialogResult ShowFormModal()
        {
            return this.ShowDialog(this.Owner) == DialogResult.OK ? DialogResult.OK : DialogResult.Cancel;
        }

        public void CloseForm()
        {
            this.Close();
        }

        public void Initialize(IActionReceiver actReceiver)
        {
        }

        public String GenerateRtf()
        {
            return textBox.Rtf;
        }

        public void SetWidthAndHeight(float textBoxWidth, float textBoxHeight)
        {
            TextBoxWidth = textBoxWidth;
            TextBoxHeight = textBoxHeight;
        }

        public void SetTextShape(IxtadorText text)
        {
            SetText(text.Text);
            SetWidthAndHeight(text.Width, text.Height);
            HorizontalAlign = text.HorizontalAlign;
            VerticalAlign = text.VerticalAlign;
            WordWrap = text.WordWrap;
            LineSpace = text.LineSpace;
            LineSpaceStyle = text.LineSpaceStyle;
        }

        public void SetTextShape(IxtadorPathText text)
        {
            SetText(text.Text);
            HorizontalAlign = text.HorizontalAlign;
            LineSpace = text.LineSpace;
            LineSpaceStyle = text.LineSpaceStyle;
        }

        /// <summary>
        /// Shape text is kept as RTF; plain text is taken as it is.
        /// </summary>
        private void SetText(string text)
        {
            if (text != null && text.StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                textBox.Rtf = text;
            }
            else
            {
                textBox.Text = text ?? string.Empty;
            }
        }

        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.TextEditing; }
        }
    }
}
