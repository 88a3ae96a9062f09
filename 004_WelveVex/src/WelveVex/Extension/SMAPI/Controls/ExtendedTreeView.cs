using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace WelveVex.Extension.SMAPI.Controls;

/// <summary>
/// Tree view that hands back an HFONT built from its own Font when a specific window message with a
/// specific lParam arrives.
/// </summary>
internal class ExtendedTreeView : TreeView
{
	[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		if (m.Msg == 20416)
		{
			IntPtr lParam = m.LParam;
			// The reply is set only when wParam is non-zero; otherwise the message is passed on to the
			// base handler.
			if (lParam.ToInt32() == 20420 && m.WParam != IntPtr.Zero)
			{
				m.Result = Font.ToHfont();
				return;
			}
		}
		base.WndProc(ref m);
	}
}
