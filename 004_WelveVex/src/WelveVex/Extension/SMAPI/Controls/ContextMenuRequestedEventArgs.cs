/*
 * Event data for a request to show a context menu: the items to offer, the control and point it
 * concerns, and a Handled flag that a subscriber sets to report it dealt with the request.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace WelveVex.Extension.SMAPI.Controls
{
	public class ContextMenuRequestedEventArgs : EventArgs
	{
		private IList<ContextMenuItemInfo> m_menus;

		private Control m_control;

		private bool m_handled;

		private Point m_point;

		public bool Handled
		{
			get
			{
				return this.m_handled;
			}
			set
			{
				this.m_handled = value;
			}
		}

		public Control Control => this.m_control;

		public Point Point => this.m_point;

		/// <summary>
		/// Returns the list passed to the constructor itself, so adding or removing items here
		/// changes what the raiser sees.
		/// </summary>
		public IList<ContextMenuItemInfo> Menus => this.m_menus;

		public ContextMenuRequestedEventArgs(IList<ContextMenuItemInfo> menuItems, Control control, Point point)
		{
			this.m_menus = menuItems;
			this.m_control = control;
			this.m_point = point;
		}
	}
}
