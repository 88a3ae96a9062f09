using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ScanMasterDesigner.Framework.Scanning
{
    /// <summary>
    /// The dialog a script's input box command shows: one row per input definition, in order,
    /// with OK and Cancel. The values are written back to <see cref="InputDefinition"/> on close.
    /// </summary>
    public class InputDialog : Form
    {
        private readonly List<InputBoxElementDefinition> inputDefinition = new List<InputBoxElementDefinition>();
        private readonly List<Control> inputControls = new List<Control>();
        private readonly Dictionary<string, FlowLayoutPanel> radioGroups = new Dictionary<string, FlowLayoutPanel>();
        private readonly FlowLayoutPanel rows = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill, WrapContents = false };

        public InputDialog(string title)
        {
            Text = title;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(rows);
            Controls.Add(buttons);
            FormClosed += (sender, e) => ReadValues();
        }

        /// <summary>
        /// True once the dialog was closed by <see cref="CancelDialog"/> rather than by the user.
        /// </summary>
        public bool Cancel { get; private set; }

        public IList<InputBoxElementDefinition> InputDefinition
        {
            get { return inputDefinition; }
        }

        /// <summary>
        /// The last argument is the definition's closing delimiter element; it is not shown.
        /// </summary>
        public void AddTextBox(string text, string initialValue, string groupName, string delimiter)
        {
            rows.Controls.Add(new Label { Text = text, AutoSize = true });
            Add(new InputBoxElementDefinition(UserInputCommand.TextBox, text, initialValue, groupName), new TextBox { Text = initialValue, Width = 300 }, rows);
        }

        /// <summary>
        /// Radio buttons of one group are laid out together and exclude each other; one without a
        /// group is never shown checked.
        /// </summary>
        public void AddRadioButton(string text, string initialValue, string groupName, string delimiter)
        {
            bool grouped = !string.IsNullOrEmpty(groupName);
            FlowLayoutPanel groupPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            if (grouped && !radioGroups.TryGetValue(groupName, out groupPanel))
            {
                groupPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
                radioGroups.Add(groupName, groupPanel);
            }
            if (groupPanel.Parent == null)
            {
                rows.Controls.Add(groupPanel);
            }
            RadioButton radioButton = new RadioButton { Text = text, AutoSize = true, Checked = grouped && initialValue == InputBoxElementDefinition.CheckedValue };
            Add(new InputBoxElementDefinition(UserInputCommand.RadioButton, text, initialValue, groupName), radioButton, groupPanel);
        }

        public void AddCheckBox(string text, string initialValue, string delimiter)
        {
            CheckBox checkBox = new CheckBox { Text = text, AutoSize = true, Checked = initialValue == InputBoxElementDefinition.CheckedValue };
            Add(new InputBoxElementDefinition(UserInputCommand.CheckBox, text, initialValue, null), checkBox, rows);
        }

        /// <summary>
        /// Closes the dialog from any thread, as when the job it was asked for has ended.
        /// </summary>
        public void CancelDialog()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(CancelDialog));
                return;
            }
            Cancel = true;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Add(InputBoxElementDefinition definition, Control control, Control parent)
        {
            inputDefinition.Add(definition);
            inputControls.Add(control);
            parent.Controls.Add(control);
        }

        private void ReadValues()
        {
            for (int i = 0; i < inputDefinition.Count; i++)
            {
                Control control = inputControls[i];
                if (control is TextBox)
                {
                    inputDefinition[i].Value = control.Text;
                }
                else
                {
                    bool isChecked = control is CheckBox ? ((CheckBox)control).Checked : ((RadioButton)control).Checked;
                    inputDefinition[i].Value = isChecked ? InputBoxElementDefinition.CheckedValue : string.Empty;
                }
            }
        }
    }
}
