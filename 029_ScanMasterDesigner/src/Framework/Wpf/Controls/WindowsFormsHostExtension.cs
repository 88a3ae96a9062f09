/*
 * A WindowsFormsHost that tears itself down when its hosted Windows Forms control is removed. The
 * constructor subscribes to ChildChanged. Replacing Child with another control does nothing.
 * Clearing Child to null detaches the old control, disposes an object read by reflection from
 * WindowsFormsHost, and then disposes the host itself.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class WindowsFormsHostExtension : WindowsFormsHost
	{
		public WindowsFormsHostExtension()
		{
			base.ChildChanged += new EventHandler<ChildChangedEventArgs>(this.WindowsFormsHostExtension_ChildChanged);
		}

		private void WindowsFormsHostExtension_ChildChanged(object sender, ChildChangedEventArgs e)
		{
			System.Reflection.BindingFlags bindingFlags = default(System.Reflection.BindingFlags);
			IDisposable disposable = null;
			try
			{
				// Only the change from a control to no control qualifies; the first assignment has
				// no previous child.
				if (e.PreviousChild != null && base.Child == null)
				{
					bindingFlags = (System.Reflection.BindingFlags)A.IDL.A(19448);
					object value = typeof(WindowsFormsHost).GetProperty(A.HDL.A(62040), bindingFlags).GetValue(this, null);
					((System.Windows.Forms.Control)e.PreviousChild).Parent = null;
					disposable = value as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
					base.Dispose();
				}
			}
			catch (Exception exception)
			{
				A.HEL.C(exception, this, sender, e, bindingFlags, disposable);
				throw;
			}
		}
	}
}
