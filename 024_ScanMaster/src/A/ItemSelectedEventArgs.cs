using System;

namespace A
{
	/// <summary>
	/// Selected item changed but its state was not toggled. Signal the
	/// subscribers.
	/// </summary>
	internal class ItemSelectedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Carries no data. Subscribers read the selection from the control itself.
		/// </summary>
		public ItemSelectedEventArgs()
		{
		}
	}
}
