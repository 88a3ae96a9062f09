using System;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// The report dialog: shows the reported exception's message and closes.
	/// </summary>
	internal class LAL : Form
	{
		internal AKK s;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			TextBox message = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Text = s?.az };
			Button close = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			Controls.Add(message);
			Controls.Add(close);
			AcceptButton = close;
		}
	}

	/// <summary>
	/// The same report dialog under the name the other reporter (OKK) uses.
	/// </summary>
	internal class XJK : LAL
	{
	}
}
