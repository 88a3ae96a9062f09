/*
 * Carries a changed item's name and an indeterminate flag as event data, both fixed in the
 * constructor; each getter hands any exception to QPK.A with this instance before rethrowing.
 */
using System;

namespace A
{
	/// <summary>
	/// The name and state of the changed item.
	/// </summary>
	internal class CheckedItemChangedEventArgs : System.EventArgs
	{
		private string itemName;
		private bool isIndeterminate;

		public CheckedItemChangedEventArgs(string name, bool indeterminate)
		{
			itemName = name;
			isIndeterminate = indeterminate;
		}

		public string ItemName
		{
			get
			{
				try
				{
					return itemName;
				}
				catch (Exception ex)
				{
					// The bare throw rethrows the same exception with its original stack trace
					// after QPK.A receives it.
					QPK.A(ex, this);
					throw;
				}
			}
		}

		public bool IsIndeterminate
		{
			get
			{
				try
				{
					return isIndeterminate;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}
	}
}
