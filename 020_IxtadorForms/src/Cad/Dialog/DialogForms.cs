using System.Drawing;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// Lays out and shows the plain value dialogs: a labelled field per row, then OK and Cancel.
    /// </summary>
    internal static class DialogForms
    {
        internal static void Layout(Form form, string title, Control[] fields, string[] labels)
        {
            int y = 12;
            for (int i = 0; i < fields.Length; i++)
            {
                form.Controls.Add(new Label { Text = labels[i], Location = new Point(10, y + 3), AutoSize = true });
                fields[i].Location = new Point(130, y);
                fields[i].Width = 120;
                form.Controls.Add(fields[i]);
                y += 28;
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, y + 4) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, y + 4) };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.Text = title;
            form.ClientSize = new Size(262, y + 38);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Shows the form until it is cancelled or its fields are valid; any result other than OK
        /// is reported as Cancel.
        /// </summary>
        internal static DialogResult ShowModal(Form form, params NumericTextBox[] fields)
        {
            while (form.ShowDialog(form.Owner) == DialogResult.OK)
            {
                if (NumericTextBox.ValidateTextBoxesAndShowError(fields))
                {
                    return DialogResult.OK;
                }
            }
            return DialogResult.Cancel;
        }
    }
}
