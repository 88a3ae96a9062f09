using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace A
{
	/// <summary>
	/// Asks for the new name of a job file stored on a scan device; the current name is shown
	/// first. NewFileName holds the name entered.
	/// </summary>
	internal class RenameJobFileDialog : Office2007Form
	{
		private readonly TextBoxX nameTextBox;

		public RenameJobFileDialog(string fileName)
		{
			nameTextBox = new TextBoxX { Text = fileName, Dock = DockStyle.Top };
			var okButton = new ButtonX { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			var cancelButton = new ButtonX { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
			Controls.Add(nameTextBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			Text = fileName;
		}

		public string NewFileName => nameTextBox.Text;
	}
}
