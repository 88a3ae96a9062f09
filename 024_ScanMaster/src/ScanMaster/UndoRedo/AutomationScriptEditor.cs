using System;
using System.Linq;
using System.Windows.Forms;
using A;
using ScanMaster.Data.Script;

namespace ScanMaster.Common
{
    /// <summary>
    /// The editor of an automation object's script: its tag name (the name its script stands
    /// under among the project's user scripts) and the script itself, shown with the script the
    /// project holds under the tag. OK accepts both.
    /// </summary>
    internal class AutomationScriptEditor : Form
    {
        private readonly TextBox tagNameBox;
        private readonly TextBox scriptBox;

        public AutomationScriptEditor(string tagName, TwoDScanProjectEditorVM scanProject, string seedName)
        {
            string name = string.IsNullOrEmpty(tagName) ? seedName : tagName;
            ScriptChunk chunk = scanProject.ScanProject.UserScripts.FirstOrDefault(item => item.Name == name);
            tagNameBox = new TextBox { Dock = DockStyle.Top, Text = name };
            scriptBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, Text = chunk?.Script ?? string.Empty };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(scriptBox);
            Controls.Add(tagNameBox);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = name;
        }

        public string TagName => tagNameBox.Text;

        public string Script => scriptBox.Text;
    }
}
