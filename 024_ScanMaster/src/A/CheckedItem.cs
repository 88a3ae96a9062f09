/*
 * Holds a display text together with a Windows Forms check state, both read and written freely
 * through plain properties.
 */
using System.Windows.Forms;

namespace A
{
	internal class CheckedItem
	{
		private CheckState state;

		private string text;

		public CheckedItem()
		{
		}

		public CheckState State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}
	}
}
