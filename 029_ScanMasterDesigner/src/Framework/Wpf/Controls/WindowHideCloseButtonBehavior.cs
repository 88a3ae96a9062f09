/*
 * Attaches to a Window but adds nothing beyond the base Behavior.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class WindowHideCloseButtonBehavior : Behavior<System.Windows.Window>
	{
		public WindowHideCloseButtonBehavior()
		{
		}
	}
}
